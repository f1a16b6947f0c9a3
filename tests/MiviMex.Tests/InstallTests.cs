/*
 * Checks the installer side of the add-ins against the real user profile and registry. The tests
 * cover Revit.ini template lists, ZwCAD command keys, Office template folders and install
 * detection. Each test builds fake versions under guid-based or out-of-range names, calls the
 * updater, reads back what it wrote, and removes everything in finally through Cleanup.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Brimeto.AuthAPI;
using Brimeto.Utils;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MiviMex.Tests
{
    /// <summary>
    /// Joining the "Machine" collection runs these tests one after another with the other registry
    /// and AppData tests, with the TestRun logger already set up.
    /// </summary>
    [Collection("Machine")]
    public class InstallTests
    {
        /// <summary>
        /// Each call makes a fresh folder with a guid in its name, so runs never share one; the
        /// caller deletes it.
        /// </summary>
        private static string TempFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "MiviMexInstall" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void RevitTemplatesGoToTheFrontOfEachVersionsDefaultTemplates()
        {
            // Guid-based version names keep the fake Revit profile folders apart from real
            // installs and earlier runs; the Empty version checks that a blank Revit.ini is left
            // blank.
            string version = "Test" + Guid.NewGuid().ToString("N"), emptyVersion = version + "Empty";
            string revitDir = Path.Combine(Cleanup.AppData, "Autodesk", "Revit", "Autodesk Revit " + version);
            string emptyDir = Path.Combine(Cleanup.AppData, "Autodesk", "Revit", "Autodesk Revit " + emptyVersion);
            string templates = TempFolder();
            try
            {
                Directory.CreateDirectory(revitDir);
                Directory.CreateDirectory(emptyDir);
                string ini = Path.Combine(revitDir, "Revit.ini"), emptyIni = Path.Combine(emptyDir, "Revit.ini");
                // Revit.ini is written as UTF-16 and read back the same way, so the updater must
                // keep that encoding. "Old plan" points at another Plan.rte and is expected to be
                // replaced, while Other stays.
                File.WriteAllText(ini, "[Directories]\r\nDefaultTemplate=Old plan=/old/Plan.rte, Other=/other/Other.rte\r\n", Encoding.Unicode);
                File.WriteAllText(emptyIni, "");
                foreach (string v in new[] { version, emptyVersion })
                {
                    Directory.CreateDirectory(Path.Combine(templates, v));
                    File.WriteAllText(Path.Combine(templates, v, "Plan.rte"), "");
                    // The .name file gives the display name, and its spaces and newline are
                    // expected to be trimmed to "Brimeto plan".
                    File.WriteAllText(Path.Combine(templates, v, "Plan.name"), " Brimeto plan \n");
                }

                // Templates sit in one subfolder per Revit version, named like the version in the
                // profile folder name.
                RevitUpdater.RegisterRevitTemplatesFromDir(templates);

                string plan = Path.Combine(templates, version, "Plan.rte");
                // Expected: the new entry first, the old Plan.rte entry gone, Other kept after it.
                Assert.Equal(new[] { "[Directories]", "DefaultTemplate=Brimeto plan=" + plan + ", Other=/other/Other.rte" },
                    File.ReadAllLines(ini, Encoding.Unicode));
                // A Revit.ini with no content gets no DefaultTemplate line added; its length stays
                // 0.
                Assert.Equal(0, new FileInfo(emptyIni).Length);

                // registering again changes nothing; a template without a .name file is named after its file
                File.WriteAllText(Path.Combine(templates, version, "Section.rte"), "");
                RevitUpdater.RegisterRevitTemplatesFromDir(templates);
                // The new Section entry goes first and the earlier ones keep their order, with
                // Brimeto plan listed once, not twice.
                Assert.Equal("DefaultTemplate=Section=" + Path.Combine(templates, version, "Section.rte") + ", Brimeto plan=" + plan + ", Other=/other/Other.rte",
                    File.ReadAllLines(ini, Encoding.Unicode)[1]);
            }
            finally
            {
                // Cleanup.Folder also removes the Autodesk\Revit parents if they are left empty.
                Cleanup.Folder(revitDir);
                Cleanup.Folder(emptyDir);
                Directory.Delete(templates, true);
            }
        }

        [Fact]
        public void ZwCADCommandsAreRegisteredForEachVersionWhosePluginIsInTheBundle()
        {
            string bundle = TempFolder();
            // Forward-slash path that Cleanup.Key later removes under Registry.CurrentUser; 2099
            // and 2098 are versions no real ZwCAD uses.
            const string zwcad = "Software/ZWSOFT/ZWCAD";
            try
            {
                // Both version keys exist, but only 2099 gets a plugin folder below. This checks
                // that a version without a folder gets no values.
                RegistryHelper.GetRegistryKey(zwcad + "/2099/en-US", true).Close();
                RegistryHelper.GetRegistryKey(zwcad + "/2098/en-US", true).Close();
                // The folder Contents/Windows/zwcad2099 ties the dll to version 2099; the file
                // only has to exist.
                string loader = Path.Combine(bundle, "Contents", "Windows", "zwcad2099", "Tool.dll");
                Directory.CreateDirectory(Path.GetDirectoryName(loader));
                File.WriteAllText(loader, "");
                // The second plugin has no dll and is expected to get no key.
                var app = JObject.Parse(@"{ ""full_name"": ""Tool for ZwCAD"", ""zwcad_plugins"": [ { ""name"": ""TOOL"", ""dll"": ""Tool.dll"" }, { ""name"": ""NODLL"" } ] }");

                ZwCADUpdater.RegisterZwCADCommands(app, bundle);

                using (var key = RegistryHelper.GetRegistryKey(zwcad + "/2099/en-US/Applications/TOOL"))
                {
                    // Assert.Equal compares these as boxed ints, so the values must read back as
                    // integers; a string "2" would fail.
                    Assert.Equal(2, key.GetValue("LOADCTRLS"));
                    Assert.Equal(1, key.GetValue("MANAGED"));
                    Assert.Equal("Tool for ZwCAD", key.GetValue("DESCRIPTION"));
                    Assert.Equal(loader, key.GetValue("LOADER"));
                }
                using (var key = RegistryHelper.GetRegistryKey(zwcad + "/2098/en-US/Applications/TOOL"))
                    Assert.Empty(key.GetValueNames());
                Assert.Null(RegistryHelper.GetRegistryKey(zwcad + "/2099/en-US/Applications/NODLL"));
            }
            finally
            {
                // Deleting the ZWCAD tree also drops ZWSOFT if nothing else is left in it.
                Cleanup.Key(Registry.CurrentUser, zwcad);
                Directory.Delete(bundle, true);
            }
        }

        [Fact]
        public void OfficeTemplateLocationsAreThePersonalTemplatesOfEachVersion()
        {
            const string office = "Software/Microsoft/Office";
            string personal = TempFolder();
            string defaultFolder = Path.Combine(Cleanup.AppData, "Microsoft", "Custom Templates");
            // Recorded so cleanup deletes the default folder only if this test created it.
            bool defaultExisted = Directory.Exists(defaultFolder);
            var culture = CultureInfo.CurrentCulture;
            try
            {
                // Version 98.0 has its own PersonalTemplates and 97.0 has none. Common is not a
                // version key and must contribute nothing.
                using (var options = RegistryHelper.GetRegistryKey(office + "/98.0/Excel/Options", true))
                    options.SetValue("PersonalTemplates", personal);
                RegistryHelper.GetRegistryKey(office + "/97.0/Excel/Options", true).Close();
                RegistryHelper.GetRegistryKey(office + "/Common", true).Close();

                // Sets are compared, so order and duplicates don't matter; the version without a
                // setting is expected to give the default folder.
                Assert.Equal(new[] { defaultFolder, personal }.ToHashSet(), OfficeUpdater.GetOfficeTemplateLocations().ToHashSet());
                // the version keys are read the same under a culture whose decimal separator is not a dot
                CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
                Assert.Equal(new[] { defaultFolder, personal }.ToHashSet(), OfficeUpdater.GetOfficeTemplateLocations().ToHashSet());
                // A read without configure writes nothing back.
                using (var options = RegistryHelper.GetRegistryKey(office + "/97.0/Excel/Options"))
                    Assert.Null(options.GetValue("PersonalTemplates"));

                // With configure set, the missing setting is written with the default folder, and
                // that folder is created.
                OfficeUpdater.GetOfficeTemplateLocations(configure: true);
                using (var options = RegistryHelper.GetRegistryKey(office + "/97.0/Excel/Options"))
                    Assert.Equal(defaultFolder, options.GetValue("PersonalTemplates"));
                Assert.True(Directory.Exists(defaultFolder));
            }
            finally
            {
                // The culture is restored first, so a failing cleanup step cannot leave fr-FR
                // behind for later tests.
                CultureInfo.CurrentCulture = culture;
                Cleanup.Key(Registry.CurrentUser, office + "/98.0");
                Cleanup.Key(Registry.CurrentUser, office + "/97.0");
                Cleanup.Key(Registry.CurrentUser, office + "/Common");
                if (!defaultExisted) Cleanup.Folder(defaultFolder);
                Directory.Delete(personal, true);
            }
        }

        [Fact]
        public void InstallDetectionFindsTheBundleOrTheUninstallEntry()
        {
            // The first eight hex digits of the uuid make the app name unique to this run.
            string uuid = Guid.NewGuid().ToString(), name = "MiviMexTestApp" + uuid.Substring(0, 8);
            string bundle = Path.Combine(Cleanup.AppData, "Autodesk", "ApplicationPlugins", name + ".bundle");
            const string uninstall = "Software/Microsoft/Windows/CurrentVersion/Uninstall";
            // Two uninstall entries are added in turn below: the {uuid}_is1 key, and a key named
            // after the app that is found through its DisplayName.
            string inno = uninstall + "/{" + uuid + "}_is1", vsto = uninstall + "/" + name + "Vsto";
            try
            {
                // Makes sure the Uninstall key exists before detection reads it.
                RegistryHelper.GetRegistryKey(uninstall, true).Close();
                var info = new AppInstallInformation(uuid, name);
                // Nothing is installed yet, so no silent uninstall command is known.
                Assert.False(info.IsInstalled);
                Assert.Null(info.UninstallSilent);

                Directory.CreateDirectory(bundle);
                // The bundle's PackageContents.xml carries the uuid as ProductCode. Reload is
                // called after each change so the object picks the change up.
                File.WriteAllText(Path.Combine(bundle, "PackageContents.xml"), "<ApplicationPackage ProductCode=\"" + uuid + "\" />");
                info.Reload();
                Assert.Equal(bundle, info.BundleDir);
                Assert.True(info.IsInstalled);

                using (var key = RegistryHelper.GetRegistryKey(vsto, true))
                {
                    key.SetValue("DisplayName", name + " for Excel");
                    key.SetValue("UninstallString", "VSTOInstaller.exe /Uninstall file:///C:/Apps/" + name + ".vsto");
                }
                info.Reload();
                // Case is ignored when comparing; this entry is found through its DisplayName,
                // since its key name has no uuid.
                Assert.Equal(name + "Vsto", info.RegistryKeyName, ignoreCase: true);

                using (var key = RegistryHelper.GetRegistryKey(inno, true))
                {
                    key.SetValue("UninstallString", "unins000.exe");
                    key.SetValue("QuietUninstallString", "unins000.exe /SILENT");
                }
                info.Reload();
                // Once the {uuid}_is1 key exists it is chosen over the name-matched one, and its
                // QuietUninstallString becomes the silent uninstall.
                Assert.Equal("{" + uuid + "}_is1", info.RegistryKeyName);
                Assert.Equal("unins000.exe /SILENT", info.UninstallSilent);
            }
            finally
            {
                Cleanup.Key(Registry.CurrentUser, inno);
                Cleanup.Key(Registry.CurrentUser, vsto);
                Cleanup.Folder(bundle);
            }
        }
    }
}
