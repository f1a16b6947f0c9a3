using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Brimeto.AuthAPI;
using Brimeto.AuthAPI.View;
using Brimeto.Utils;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MiviMex.Tests
{
    [Collection("Machine")]
    public class AppSettingsTests
    {
        /// <summary>
        /// Each call takes a fresh uuid, so every test gets its own registry key and config folder;
        /// the name is "MiviMexTest" plus the uuid's first 8 characters.
        /// </summary>
        private static NORRALINApplication App(out string name)
        {
            string uuid = Guid.NewGuid().ToString();
            name = "MiviMexTest" + uuid.Substring(0, 8);
            var app = new NORRALINApplication(uuid);
            // The registry settings are read back under this name, so it has to be set before any
            // setting is touched.
            app.UpdateFromJson(JObject.FromObject(new { name, uuid }));
            return app;
        }

        [Fact]
        public void BetaChannelIsStoredPerAppAndItsTooltipFollows()
        {
            var app = App(out string name);
            var changed = new List<string>();
            app.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            try
            {
                Assert.False(app.OnBetaChannel);
                Assert.Equal(Texts.OnStableChannel, app.UpdateChannelToolTip);

                app.OnBetaChannel = true;
                Assert.Equal("beta", new RegistryHelper(name).GetProductSetting("UpdateChannel"));
                Assert.True(app.OnBetaChannel);
                Assert.Equal(Texts.OnBetaChannel, app.UpdateChannelToolTip);
                Assert.Contains(nameof(NORRALINApplication.UpdateChannelToolTip), changed);

                app.OnBetaChannel = false;
                // The stable channel is stored as no value at all, so the setting reads back null
                // rather than a word.
                Assert.Null(new RegistryHelper(name).GetProductSetting("UpdateChannel"));
                Assert.Equal(Texts.OnStableChannel, app.UpdateChannelToolTip);
            }
            finally
            {
                // Cleanup.Key turns the '/' into registry separators and also drops the Brimeto
                // parent if this test left it empty.
                Cleanup.Key(Registry.CurrentUser, "Software/Brimeto/" + name);
            }
        }

        [Fact]
        public void LocalConfigsAreTheFoldersWithAVersionFile()
        {
            var app = App(out _);
            try
            {
                Directory.CreateDirectory(app.SpecificAppConfigFolder("Standards"));
                File.WriteAllText(app.SpecificAppConfigVersionFile("Standards"), "3");
                // A folder without a version file is not a local config, so only Standards is
                // listed.
                Directory.CreateDirectory(app.SpecificAppConfigFolder("Unfinished"));

                Assert.Equal(new Dictionary<string, string> { { "Standards", "3" } }, app.ReadLocalConfigs());
                // Names that climb out of the config folder, and the empty name, are refused
                // before any path is built.
                Assert.Throws<ArgumentException>(() => app.SpecificAppConfigFolder(".." + Path.DirectorySeparatorChar + "Other"));
                Assert.Throws<ArgumentException>(() => app.SpecificAppConfigFolder(""));
            }
            finally
            {
                Cleanup.Folder(app.AppConfigFolder);
            }
        }
    }

    [Collection("Machine")]
    public class LoggingTests
    {
        [Fact]
        public void ClassLoggerWritesToTheAppsLogFile()
        {
            string folder = NORRALINLoggerManager.AppLogDir;
            Assert.EndsWith(Path.Combine("Brimeto", "Logs", TestRun.AppName), folder);

            // a class logger is named after the class that asks for it, from a static field or through a Lazy
            Assert.Equal(typeof(StaticFieldLogging).FullName, StaticFieldLogging.Log.Name);
            Assert.Equal(typeof(NORRALINApplication).FullName, NORRALINApplication.Logger.Name);
            NORRALINApplication.Logger.Info("logging test");
            NORRALINLoggerManager.Instance.Flush();

            // Log files are named after the app plus "_" and a suffix; the first match is enough
            // because the folder is removed after each run.
            string file = Directory.GetFiles(folder, TestRun.AppName + "_*.log")[0];
            // The logger may still hold the file open, so it is read with sharing that allows
            // other writers and deletion.
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
            {
                string log = reader.ReadToEnd();
                Assert.Contains("Begin logging for " + TestRun.AppName + ": MiviMex,", log);
                Assert.Contains("logging test", log);
            }
        }
    }

    internal class StaticFieldLogging
    {
        /// <summary>
        /// The logger takes the name of the class that declares this field, as the test above
        /// checks.
        /// </summary>
        public static readonly NLog.Logger Log = NORRALINLoggerManager.ClassLogger();
    }

    [Collection("Machine")]
    public class AssemblyResolverTests
    {
        [Fact]
        public void ResolvesADllBesideTheCallerUnderABrimetoPrefix()
        {
            string name = "ResolverProbe" + Guid.NewGuid().ToString("N");
            string folder = Path.GetDirectoryName(typeof(AssemblyResolverTests).Assembly.Location);
            string file = "Brimeto." + name + ".dll";
            // The dll is saved beside the test assembly under a "Brimeto." prefix, while its
            // assembly name has no prefix: that is the pair the resolver has to join.
            AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, folder);
            builder.DefineDynamicModule(name, file);
            builder.Save(file);
            try
            {
                // Only the simple name counts; the version part of the requested name does not
                // stop the match.
                Assembly resolved = AssemblyResolver.ResolveBrimetoAssembly(new ResolveEventArgs(name + ", Version=1.0.0.0"));
                Assert.Equal(name, resolved.GetName().Name);
                Assert.Null(AssemblyResolver.ResolveBrimetoAssembly(new ResolveEventArgs("NoSuchAssembly" + name)));
            }
            finally
            {
                File.Delete(Path.Combine(folder, file));
            }
        }
    }
}
