/*
 * Removal helpers called from the tests' finally blocks and fixture disposal: each deletes its
 * target, then climbs toward the root, deleting parents only while they are empty.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace MiviMex.Tests
{
    // Tests leave no registry keys or files behind: these remove what a test made, and the parents it left empty
    internal static class Cleanup
    {
        public static string AppData => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public static void Key(RegistryKey root, string path)
        {
            // Slashes become backslashes so the tests' "Software/..." paths match registry
            // separators, and LastIndexOf below can find each level.
            path = path.Replace('/', '\\');
            root.DeleteSubKeyTree(path, false);
            // Each pass cuts off one level. The climb stops at the first parent that is missing or
            // still holds subkeys or values. When no backslash is left, LastIndexOf returns -1 and
            // the loop ends, so the top segment, such as Software, is never deleted.
            for (int i = path.LastIndexOf('\\'); i > 0; i = path.LastIndexOf('\\'))
            {
                path = path.Substring(0, i);
                using (var key = root.OpenSubKey(path))
                    if (key == null || key.SubKeyCount > 0 || key.ValueCount > 0) return;
                root.DeleteSubKey(path, false);
            }
        }

        public static void Folder(string path)
        {
            if (Directory.Exists(path)) Directory.Delete(path, true);
            // The length check keeps the climb below AppData, so AppData and the folders above it
            // are never deleted; GetDirectoryName returns null at a root, which also ends the
            // loop.
            for (var parent = Path.GetDirectoryName(path); parent != null && parent.Length > AppData.Length; parent = Path.GetDirectoryName(parent))
            {
                if (!Directory.Exists(parent) || Directory.EnumerateFileSystemEntries(parent).Any()) return;
                Directory.Delete(parent);
            }
        }
    }
}
