/*
 * Looks for installed AutoCAD products in the 64-bit view of the local machine registry and picks
 * the newest one of a requested kind. GetLatest walks each R-named release key and each ACAD-
 * product key under it, reading ProductName and AcadLocation. It keeps a product only when
 * VariantOf maps its name to the requested variant and acad.exe exists in its folder. The kept
 * product with the highest release version wins, and no match gives null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace OwnACCL
{
    /// <summary>
    /// An AutoCAD (or an AutoCAD based product) installed on this machine
    /// </summary>
    public class AutoCADInstallation
    {
        /// <summary>
        /// The values that AutoCAD's /Product switch takes for its verticals
        /// </summary>
        public static class Variants
        {
            public const string Civil3D = "C3D";
        }

        public AutoCADInstallation(Version release, string productName, string variant, string acadLocation)
        {
            Release = release;
            ProductName = productName;
            Variant = variant;
            AcadLocation = acadLocation;
        }

        public Version Release { get; private set; }

        public string ProductName { get; private set; }

        /// <summary>
        /// Empty for plain AutoCAD
        /// </summary>
        public string Variant { get; private set; }

        public string AcadLocation { get; private set; }

        public string AcadExe => Path.Combine(AcadLocation, "acad.exe");

        internal static string VariantOf(string productName)
        {
            // "AutoCAD Civil 3D 2024" gives C3D, because this test comes first. Exactly "AutoCAD
            // 2024" gives the empty plain variant. Any other name, such as "AutoCAD LT 2024",
            // gives null, which never equals a request because GetLatest turns a null request into
            // "".
            if (productName.Contains("Civil 3D")) return Variants.Civil3D;
            if (Regex.IsMatch(productName, @"^AutoCAD \d{4}$")) return "";
            return null;
        }
    }

    /// <summary>
    /// Finds the AutoCADs installed on this machine from their product keys (SOFTWARE\Autodesk\AutoCAD\R{release}\ACAD-{id}:{lang})
    /// </summary>
    public static class AutoCADFinder
    {
        const string AutoCADKey = @"SOFTWARE\Autodesk\AutoCAD";

        public static AutoCADInstallation GetLatest(string variant)
        {
            variant = variant ?? "";
            var installations = new List<AutoCADInstallation>();
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var autocad = hklm.OpenSubKey(AutoCADKey))
            {
                if (autocad == null) return null;
                foreach (var releaseName in autocad.GetSubKeyNames().Where(n => n.StartsWith("R", StringComparison.OrdinalIgnoreCase)))
                {
                    // A release key R24.3 parses to version 24.3. R24 alone fails, because Version
                    // needs at least two parts, and it is skipped like any other unparsable name.
                    if (!Version.TryParse(releaseName.Substring(1), out Version release)) continue;
                    using (var releaseKey = autocad.OpenSubKey(releaseName))
                    {
                        foreach (var productName in releaseKey.GetSubKeyNames().Where(n => n.StartsWith("ACAD-", StringComparison.OrdinalIgnoreCase)))
                        {
                            using (var product = releaseKey.OpenSubKey(productName))
                            {
                                var name = product?.GetValue("ProductName") as string ?? "";
                                var location = product?.GetValue("AcadLocation") as string;
                                if (string.IsNullOrWhiteSpace(location) || AutoCADInstallation.VariantOf(name) != variant) continue;
                                var acad = new AutoCADInstallation(release, name, variant, location);
                                if (File.Exists(acad.AcadExe)) installations.Add(acad);
                            }
                        }
                    }
                }
            }
            // Versions compare part by part, so R25.0 beats R24.3; with no match, FirstOrDefault
            // gives null.
            return installations.OrderByDescending(a => a.Release).FirstOrDefault();
        }
    }
}
