/*
 * Checks that the launchers find a fake Revit or Civil 3D in the machine registry and start it
 * with the expected arguments, and that the Excel template launcher refuses to start without its
 * template. Each test registers an executable script, starts a launcher, then waits for the
 * script's args.txt and compares its content.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Brimeto.AuthAPI;
using Brimeto.Launcher;
using Microsoft.Win32;
using Xunit;

namespace MiviMex.Tests
{
    // Registers fake Autodesk products in the (Mono emulated) machine registry; the executables are scripts that write their arguments
    [Collection("Machine")]
    public class LauncherTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "MiviMexLauncher" + Guid.NewGuid().ToString("N"));
        private readonly string argsFile;
        /// <summary>
        /// The uninstall key is unique per instance, but the AutoCAD key is fixed, so the Machine
        /// collection keeps two tests from using it at once.
        /// </summary>
        private readonly string revitKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\MiviMexTestRevit" + Guid.NewGuid().ToString("N");
        private const string AcadKey = @"SOFTWARE\Autodesk\AutoCAD\R99.1";

        public LauncherTests()
        {
            Directory.CreateDirectory(dir);
            argsFile = Path.Combine(dir, "args.txt");
        }

        /// <summary>
        /// Runs after each test. It removes both keys, with any empty parents, and the folder.
        /// </summary>
        public void Dispose()
        {
            Cleanup.Key(Registry.LocalMachine, revitKey);
            Cleanup.Key(Registry.LocalMachine, AcadKey);
            Directory.Delete(dir, true);
        }

        private void Executable(string name)
        {
            string path = Path.Combine(dir, name);
            // The script overwrites args.txt with its arguments, so the file holds the last
            // launch.
            File.WriteAllText(path, "#!/bin/sh\necho \"$@\" > '" + argsFile + "'\n");
            // The script only runs once it is marked executable, which is why chmod is awaited
            // here.
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
        }

        private string WaitForArgs()
        {
            // Polls up to 100 times at 50 ms, 5 s in all; the extra sleep gives the script time to
            // finish writing. If the file never appears, ReadAllText throws.
            for (int i = 0; i < 100 && !File.Exists(argsFile); i++) Thread.Sleep(50);
            Thread.Sleep(50);
            return File.ReadAllText(argsFile).Trim();
        }

        [Fact]
        public void OpenAppStartsTheNewestRevitWithTheRunSwitch()
        {
            // GetAppLauncher looks through every type of the assembly, which Mono cannot do for the WPF ones: start the launcher it would find
            var launcher = new SectionCreatorLauncher();
            // No Revit is registered yet, so Start returns false.
            Assert.False(launcher.Start());

            Executable("Revit.exe");
            using (var key = Registry.LocalMachine.CreateSubKey(revitKey))
            {
                // The display name carries the version 2099, and InstallLocation points at the
                // folder holding Revit.exe.
                key.SetValue("DisplayName", "Autodesk Revit 2099");
                key.SetValue("InstallLocation", dir);
            }
            Assert.True(launcher.Start());
            Assert.Equal("-- /NORRALINRun:SectionCreator", WaitForArgs());
        }

        [Fact]
        public void Civil3DLauncherPassesItsProductVariant()
        {
            Executable("acad.exe");
            // ACAD-9900:409 is a product key under release R99.1, pointing at the fake acad.exe.
            using (var key = Registry.LocalMachine.CreateSubKey(AcadKey + @"\ACAD-9900:409"))
            {
                key.SetValue("ProductName", "Autodesk Civil 3D 2099");
                key.SetValue("AcadLocation", dir);
            }
            // An empty product string finds nothing, even though a Civil 3D is registered.
            Assert.Null(OwnACCL.AutoCADFinder.GetLatest(""));

            Assert.True(new PSEDLauncher().Start());
            Assert.Equal("/Product C3D -- /NORRALINRun:PSED", WaitForArgs());
        }

        [Fact]
        public void ExcelTemplateLauncherNeedsItsTemplateInAnOfficeTemplateFolder()
        {
            const string office = "Software/Microsoft/Office/99.0";
            // Excel's personal templates point at the temp folder, which holds no template file,
            // so Start must return false.
            using (var options = Brimeto.Utils.RegistryHelper.GetRegistryKey(office + "/Excel/Options", true))
                options.SetValue("PersonalTemplates", dir);
            try
            {
                Assert.False(new AttManLauncher().Start());
            }
            finally
            {
                Cleanup.Key(Registry.CurrentUser, office);
            }
        }
    }
}
