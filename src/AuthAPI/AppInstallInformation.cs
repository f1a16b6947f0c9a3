/*
 * Works out whether an application, known by a UUID and a display name, is installed. It looks for
 * a plugin bundle folder whose package file mentions the UUID, and for a matching uninstall entry
 * in the registry. Reload fills BundleDir and RegistryKeyName. IsInstalled runs Reload only on its
 * first read, so later reads reuse that result until Reload is called again. RegistryKey and
 * UninstallSilent both depend on RegistryKeyName, so they return null until a registry match is
 * found.
 */
using System;
using System.IO;
using System.ComponentModel;
using Microsoft.Win32;
using Brimeto.Utils;
using System.Linq;

namespace Brimeto.AuthAPI
{
    public class AppInstallInformation : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private AppInstallInformation() { }

        public AppInstallInformation(string uuid, string name) : this()
        {
            this.Uuid = uuid;
            this.Name = name;
        }

        public string Uuid { get; private set; }

        public string Name { get; private set; }

        public bool IsInstalled
        {
            get
            {
                if (IsInstalled_read == false) this.Reload();
                // Either source is enough: a bundle folder with no registry entry, or the reverse,
                // still counts as installed.
                return string.IsNullOrWhiteSpace(BundleDir) == false || string.IsNullOrWhiteSpace(RegistryKeyName) == false;
            }
        }

        public string BundleDir { get; private set; } = null;

        public string RegistryKeyName { get; private set; } = null;

        /// <summary>
        /// Reload sets this flag, not the getter, so calling Reload directly also stops the getter
        /// from searching again.
        /// </summary>
        bool IsInstalled_read = false;

        /// <summary>
        /// Opens a fresh read-only key on each access; the caller owns it and must dispose it.
        /// </summary>
        public RegistryKey RegistryKey
        {
            get
            {
                if (string.IsNullOrWhiteSpace(RegistryKeyName)) return null;
                return RegistryHelper.GetRegistryKey(@"Software/Microsoft/Windows/CurrentVersion/Uninstall/"+RegistryKeyName, false);
            }
        }

        public string UninstallSilent
        {
            get
            {
                using var key = RegistryKey;
                if (key == null) return null;
                // The quiet command is preferred; if QuietUninstallString is missing or blank,
                // UninstallString is used, and that may be null too.
                var str = (string)key.GetValue("QuietUninstallString", null);
                if (!string.IsNullOrWhiteSpace(str)) return str;
                else
                {
                    str = (string)key.GetValue("UninstallString", null);
                    return str;
                }
            }
        }

        public void Reload()
        {
            IsInstalled_read = true;

            BundleDir = null;
            var parent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Autodesk", "ApplicationPlugins");

            if (Directory.Exists(parent))
            {
                foreach (var dir in Directory.EnumerateDirectories(parent))
                {
                    string pcf = Path.Combine(dir, "PackageContents.xml");
                    if (File.Exists(pcf))
                    {
                        try
                        {
                            // This is a plain substring test on the whole file, and the first
                            // folder in enumeration order that matches wins. Unreadable files are
                            // skipped so that one bad folder does not stop the scan.
                            if (File.ReadAllText(pcf).Contains(Uuid))
                            {
                                BundleDir = dir;
                                break;
                            }
                        } catch { /* Permission error, File in use, fs corrupted lol */ }
                    }
                }
            }

            RegistryKeyName = null;
            using (var uninstall = RegistryHelper.GetRegistryKey(@"Software/Microsoft/Windows/CurrentVersion/Uninstall", false))
            {
                var subKeyNames = uninstall.GetSubKeyNames();
                /// Inno Installer
                var innoKey = string.Format("{{{0}}}_is1", Uuid);
                // Example: Uuid "1234" gives the key name "{1234}_is1"; the doubled braces in the
                // format string produce literal braces.
                if (subKeyNames.Contains(innoKey))
                {
                    RegistryKeyName = innoKey;
                }
                else
                {
                    //Check regualr installs
                    foreach (var subKey in subKeyNames)
                    {
                        using (var key = uninstall.OpenSubKey(subKey))
                        {
                            var name = (string)key.GetValue("DisplayName");
                            var uninstaller = (string)key.GetValue("UninstallString");
                            // Both tests must pass: DisplayName contains Name, and UninstallString
                            // contains "Name.vsto". So for Name "Foo", an uninstaller containing
                            // "Foo.vsto" matches. The first such subkey wins.
                            if (string.IsNullOrWhiteSpace(name) == false && name.Contains(Name)
                                 && string.IsNullOrWhiteSpace(uninstaller) == false && uninstaller.Contains(string.Format("{0}.vsto", Name)))
                            {
                                RegistryKeyName = subKey;
                                break;
                            }
                        }
                    }
                }
            }
        }
    }   
}
