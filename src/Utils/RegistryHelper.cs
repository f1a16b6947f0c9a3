/*
 * Reads, writes and deletes string values under HKCU Software\Brimeto\<product>. A setting is a
 * slash- or backslash-separated path that is split into a parent key path and a value name.
 * GetRegistryKey walks the path one segment at a time from the current-user hive and creates
 * missing segments only when a writable key is requested. Every other method reaches the registry
 * through it.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;


namespace Brimeto.Utils {
    /// <summary>Class that handles app product specific settings in the Windows registry
    /// <para>/// Creates/opens a helper base registry key under Soft­ware\Brimeto\<product name><br>
    /// /// Offers product setting methods to Get/Set/Delete value keys in the registry</para>
    /// </summary>
    public sealed class RegistryHelper {
        public RegistryHelper(string product) {
            Product = product;
        }

        public string Product { get; private set; }

        /// <summary>
        /// Get registry key for a product setting
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public string GetProductSetting(string setting) {
            if (setting == null)
                return null;

            // For example, "Ui/Theme" gives parent "Ui" and value name "Theme", while a bare
            // "Theme" is read from the product key itself.
            string path = GetParentPath(setting);
            string basename = GetBasename(setting);
            // The key is opened read-only, so an absent key yields null and nothing is created by
            // a read.
            var parent_lkey = GetProductSettingKey(Product, path, false);
            if(parent_lkey == null)
            {
                return null;
            }
            string value = (string)parent_lkey.GetValue(basename, null);
            parent_lkey.Close();
            return value;
        }

        /// <summary>
        /// Set registry key for a product setting
        /// </summary>
        /// <param name="setting"></param>
        /// <param name="value"></param>
        public void SetProductSetting(string setting, string value) {
            if (setting == null)
                return;

            string path = GetParentPath(setting);
            string basename = GetBasename(setting);
            RegistryKey parent_rkey = GetProductSettingKey(Product, path, true);
            // A null value deletes the value name instead of writing it, and a value that is
            // already missing raises no error.
            if (parent_rkey != null && value == null) {
                parent_rkey.DeleteValue(basename, false);
            } else {
                parent_rkey.SetValue(basename, value, RegistryValueKind.String);
            }
            parent_rkey.Close();
        }

        public bool DeleteProductSetting(string setting) {
            return DeleteProductSettingKey(Product, setting);
        }

        private static bool DeleteProductSettingKey(string product, string setting = "") {
            if(setting == null)
                setting = "";

            // For an empty setting the path becomes "Software/Brimeto/<product>", with parent
            // "Software/Brimeto", so the whole product key is the one deleted.
            setting = setting.Replace('\\', '/').TrimEnd('/');
            string path = $"Software/Brimeto/{product}/{setting}";
            path = path.TrimEnd('/');
            string subpath = GetParentPath(path);
            string basename = GetBasename(path);

            var rkey = GetRegistryKey(subpath, false);
            // Here found is true when the key is absent, either because the parent is missing or
            // because it has no such subkey. In that case false is returned and nothing is opened
            // writable.
            bool found = rkey == null || !rkey.GetSubKeyNames().Contains(basename);
            rkey?.Close();
            if (found)
                return false;

            rkey = GetRegistryKey(subpath, true);
            rkey.DeleteSubKeyTree(basename, false);
            rkey.Close();
            return true;
        }

        public RegistryKey GetSettingKey(string setting = "", bool writable = false) {
            return GetProductSettingKey(Product, setting, writable);
        }

        private static RegistryKey GetProductSettingKey(string product, string setting = "", bool writable = false) {
            string path = $"Software/Brimeto/{product}/{setting}";
            return GetRegistryKey(path, writable);
        }

        /// <summary>
        /// A trailing separator makes the whole path the parent: "a/b/" gives "a/b" with basename
        /// "", while "a//b" collapses to parent "a".
        /// </summary>
        private static string GetParentPath(string path) {
            List<string> parts = path.Replace('\\', '/').Split('/').ToList();
            string last = parts.Last();
            parts.RemoveAll(s => string.IsNullOrWhiteSpace(s));
            if (string.IsNullOrWhiteSpace(last)) parts.Add("");
            if (parts.Count > 0) parts.RemoveAt(parts.Count - 1);
            return string.Join("/", parts);
        }

        private static string GetBasename(string path) {
            return path.Replace('\\', '/').Split('/').Last();
        }

        /// <summary>
        /// A null path yields the HKCU root itself. Segments are matched against existing subkey
        /// names case-insensitively, and each step closes the previous handle, so only the returned
        /// key stays open and the caller must close it.
        /// </summary>
        public static RegistryKey GetRegistryKey(string path, bool writable = false) {
            string[] parts = new string[0];

            path = path?.Replace('\\', '/').TrimEnd('/');
            if(path != null) parts = path.Split('/');

            RegistryKey parent = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Default);
            RegistryKey current = parent;
            foreach (string key in parts) {
                var subkeys = current.GetSubKeyNames().Select(x => x.ToUpperInvariant());
                bool found = subkeys.Contains(key.ToUpperInvariant());
                if (!found) {
                    if (!writable) { current.Close(); return null; }
                    current.CreateSubKey(key).Close();
                }
                var key2 = current.OpenSubKey(key, writable);
                current.Close();
                current = key2;
            }

            return current;
        }
    }
}
