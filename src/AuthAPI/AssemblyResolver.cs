/*
 * Finds an assembly the runtime could not bind by trying a fixed list of name prefixes against the
 * folder and the embedded resources of both the calling and the executing assembly. For each
 * prefix, the candidate file name is the prefix, then the requested simple name, then ".dll". It
 * is looked for first on disk next to the assembly, then as a manifest resource. The first hit is
 * returned, optionally after its satellite assemblies are loaded, and null means nothing matched.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;


namespace Brimeto.AuthAPI {
    public class AssemblyResolver {
        /// <summary>
        /// Prefixes are tried in this order, so for a request for "Foo" the bare "Foo.dll" is tried
        /// before "Brimeto.Foo.dll".
        /// </summary>
        static readonly string[] namespaces = new[] {
            "", 
            "Brimeto.", 
            "RefMan.", 
            "Brimeto.RefMan.", 
            "AppRepo.", 
            "Brimeto.AppRepo.", 
            "BrimetoRibbon.", 
            "MaterialDesignThemes.", 
            "MaterialDesignThemes.Wpf",
        };

        public static Assembly ResolveBrimetoAssembly(ResolveEventArgs args, bool loadSatellites = false) {
            // search both the calling and the executing assemblies
            Assembly[] assemblies = new[] { (Assembly.GetCallingAssembly()), (Assembly.GetExecutingAssembly()), };

            // Parsing the display name keeps only the simple name, so version, culture and public
            // key token play no part in the search.
            AssemblyName assemblyName = new AssemblyName(args.Name);
            Assembly resolved = null;

            foreach (string prefix in namespaces) {
                string asmname = prefix + assemblyName.Name + ".dll";
                foreach (Assembly asm in assemblies) {
                    // try to locate an adjacent file
                    string asmlocation = asm.Location;
                    // Assemblies loaded from bytes have an empty Location, so they have no folder
                    // and only their resources are searched.
                    string asmfolder = String.IsNullOrWhiteSpace(asmlocation) ? null :
                    Path.GetDirectoryName(asmlocation);

                    if (!string.IsNullOrWhiteSpace(asmfolder) && Directory.Exists(asmfolder)) {
                        string asmpath = Path.Combine(asmfolder, asmname);
                        if (File.Exists(asmpath))
                            resolved = Assembly.LoadFrom(asmpath);
                    }

                    // try to access an embedded assembly resource
                    if (resolved == null) {
                        byte[] data = null;

                        var resnames = asm.GetManifestResourceNames();
                        if (resnames.Contains(asmname)) {
                            using (Stream stream = asm.GetManifestResourceStream(asmname)) {
                                data = new byte[stream.Length];
                                stream.Read(data, 0, data.Length);
                            }
                        }

                        if (data != null)
                            resolved = Assembly.Load(data);
                    }

                    // Returning on the first hit means that, for the same prefix, the calling
                    // assembly wins over the executing one.
                    if (resolved != null) {
                        if (loadSatellites)
                            LoadSatelliteAssemblies(resolved);

                        return resolved;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Every culture but the invariant one is probed. GetSatelliteAssembly throws where no
        /// satellite exists, and the empty catch skips that culture.
        /// </summary>
        public static IEnumerable<Assembly> LoadSatelliteAssemblies(Assembly assembly) {
            List<Assembly> assemblies = new List<Assembly>();
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.AllCultures).Except(new[] { CultureInfo.InvariantCulture })) {
                try {
                    Assembly satellite = assembly.GetSatelliteAssembly(culture);
                    if (satellite != null)
                        assemblies.Add(satellite);
                } catch {
                }
            }
            return assemblies;
        }
    }
}
