/*
 * Finds installed CAD product entries in the registry and registers plugin commands for each of
 * them. GetZwCADVersions walks two levels of subkeys under the install key and returns the
 * version, product and full path of each entry. RegisterZwCADCommands reads the plugin list from
 * the app JSON. It writes one Applications entry for each pair of plugin and installation whose
 * loader DLL exists in the bundle.
 */
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Security.Claims;
using Brimeto.Utils;
using Autodesk.Revit.DB;
using NLog;
namespace Brimeto.AuthAPI
{
    internal class ZwCADUpdater
    {
        /// <summary>
        /// Reads registry and collects existing ZwCAD versions
        /// </summary>
        /// <returns></returns>
        internal static List<Tuple<string,string,string>> GetZwCADVersions()
        {
            var ret = new List<Tuple<string, string, string>>();
            string installPath = "Software/ZWSOFT/ZWCAD";
            using RegistryKey zwcadKey = RegistryHelper.GetRegistryKey(installPath, false);
            if (zwcadKey != null)
            {
                string[] versions = zwcadKey.GetSubKeyNames();
                foreach (string version in versions)
                {
                    using RegistryKey subKey = zwcadKey.OpenSubKey(version);
                    if (subKey != null)
                    {
                        var productKeys = subKey.GetSubKeyNames();
                        foreach (var key in productKeys)
                        {
                            using RegistryKey productKey = subKey.OpenSubKey(key);
                            if (productKey != null)
                            {
                                // Item1 is the version subkey name, Item2 the product subkey name
                                // and Item3 the joined path; version V and product P give
                                // ".../ZWCAD/V/P". Item1 later selects the per-version folder in
                                // the bundle.
                                ret.Add(new Tuple<string, string, string>(version, key, $"{installPath}/{version}/{key}"));
                            }
                        }
                    }
                }
            }
            return ret;
        }
        internal static void RegisterZwCADCommands(JObject jsonApp, string bundleDir)
        {
            var versions = GetZwCADVersions();

            string name = "";
            if (jsonApp.ContainsKey("full_name"))
                name = (string)jsonApp["full_name"];
            foreach (JToken token in (JArray)jsonApp["zwcad_plugins"])
            {
                var plugin = token as JObject;
                // Tokens that are not objects, or that lack either "name" or "dll", are skipped,
                // and the rest of the list is still processed.
                if (plugin == null || (new string[] { "name", "dll" }).Any(x => !plugin.ContainsKey(x)))
                    continue;
                var cmdName = (string)plugin["name"];
                var dll = (string)plugin["dll"];
                foreach (Tuple<string,string,string> zw in versions)
                {
                    var regPath = $"{zw.Item3}/Applications/{cmdName}";
                    using RegistryKey regKey = RegistryHelper.GetRegistryKey(regPath, true);
                    // Example: bundleDir B, version V and dll D give B/Contents/Windows/zwcadV/D.
                    var loader = Path.Combine(bundleDir, "Contents", "Windows", $"zwcad{zw.Item1}", dll);
                    // When no DLL exists for this version, no values are written for it.
                    if (!File.Exists(loader))
                        continue;

                    regKey.SetValue("LOADCTRLS", 2, RegistryValueKind.DWord);
                    regKey.SetValue("MANAGED", 1, RegistryValueKind.DWord);
                    // Uses the app's full_name when the JSON has one.
                    regKey.SetValue("DESCRIPTION", name, RegistryValueKind.String);
                    regKey.SetValue("LOADER", loader, RegistryValueKind.String);
                }
            }
        }

    }
}
