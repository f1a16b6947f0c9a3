/*
 * Finds the newest Revit from the uninstall entries in the 64-bit view of the local machine
 * registry. GetLatest keeps each entry whose DisplayName fits the Revit pattern, whose
 * InstallLocation is set and whose folder holds Revit.exe. It then returns the entry with the
 * highest year, or null when none qualifies.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace OwnACCL
{
    /// <summary>
    /// A Revit installed on this machine
    /// </summary>
    public class RevitInstallation
    {
        public RevitInstallation(int year, string installLocation)
        {
            Year = year;
            InstallLocation = installLocation;
        }

        public int Year { get; private set; }

        public string InstallLocation { get; private set; }

        public string RevitExe => Path.Combine(InstallLocation, "Revit.exe");
    }

    /// <summary>
    /// Finds the Revits installed on this machine from their uninstall entries
    /// </summary>
    public static class RevitFinder
    {
        const string UninstallKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
        /// <summary>
        /// Matches "Autodesk Revit 2024" and "Revit 2024" but not "Revit 2024 Update"; group 2
        /// holds the year.
        /// </summary>
        static readonly Regex RevitDisplayName = new Regex(@"^(Autodesk )?Revit (\d{4})$");

        public static RevitInstallation GetLatest()
        {
            var installations = new System.Collections.Generic.List<RevitInstallation>();
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            using (var uninstall = hklm.OpenSubKey(UninstallKey))
            {
                if (uninstall == null) return null;
                foreach (var name in uninstall.GetSubKeyNames())
                {
                    using (var key = uninstall.OpenSubKey(name))
                    {
                        var match = RevitDisplayName.Match(key?.GetValue("DisplayName") as string ?? "");
                        var location = key?.GetValue("InstallLocation") as string;
                        if (!match.Success || string.IsNullOrWhiteSpace(location)) continue;
                        // The year group is exactly four digits, so int.Parse cannot fail here.
                        var revit = new RevitInstallation(int.Parse(match.Groups[2].Value), location);
                        if (File.Exists(revit.RevitExe)) installations.Add(revit);
                    }
                }
            }
            return installations.OrderByDescending(r => r.Year).FirstOrDefault();
        }
    }
}
