/*
 * Builds one shared NLog factory that writes each application's log to a daily file under the
 * user's ApplicationData folder, and hands out loggers named after the calling class. SetupLogger
 * only stores the application name. The factory is built lazily on the first use of Instance or
 * ClassLogger, so the name must be set before then, or "unknown" becomes the target, folder and
 * file name. The file header names the application and this assembly, and the footer adds a dump
 * of host and loaded assemblies from NORRALINAssemblyContext.
 */
using NLog;
using NLog.Layouts;
using NLog.LayoutRenderers;
using NLog.Targets;
using NLog.Config;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Brimeto.AuthAPI
{
    /// <summary>
    /// Simple layout renderer to gather extra info from assembly of calling class,
    /// whilst also bypassing NLogs naming convention for renderers.
    /// </summary>
    [LayoutRenderer("norralin-assembly-context")]
    public class NORRALINAssemblyContext : LayoutRenderer
    {
        /// <summary>
        /// Writes the host application, then this library's referenced assemblies and every
        /// assembly loaded in the AppDomain, each list sorted by full name, between separator
        /// lines; the log footer uses it.
        /// </summary>
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            builder.AppendLine().AppendLine("--------------------").AppendLine();
            builder.AppendLine("[Host app Info]");
            builder.AppendLine(GetHostAppInfo());
            builder.AppendLine().AppendLine("--------------------").AppendLine();
            var consumingAssembly = Assembly.GetExecutingAssembly();
            builder.AppendLine("[Assembly Info]");
            builder.AppendLine().AppendLine("--------------------").AppendLine();
            builder.AppendLine("[Referenced Assemblies]").AppendLine();

            foreach (AssemblyName assem in consumingAssembly.GetReferencedAssemblies().OrderBy(a => a.FullName))
            {
                builder.AppendLine(FormatAssembly(assem));
            }
            builder.AppendLine().AppendLine("--------------------").AppendLine();
            builder.AppendLine("[AppDomain loaded Assemblies]").AppendLine();
            foreach (AssemblyName assem in AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName()).OrderBy(a => a.FullName))
            {
                builder.AppendLine(FormatAssembly(assem));
            }
            builder.AppendLine().AppendLine("------------------------------").AppendLine();
        }

        internal static string GetHostAppInfo()
        {
            // GetEntryAssembly is null when managed code runs inside an unmanaged host process;
            // the fallback then reports the assembly that defines ControlledApplication.
            var appName = Assembly.GetEntryAssembly()?.GetName();

            if (appName != null)
            {
                return FormatAssembly(appName);
            }

            var app = Assembly.GetAssembly(typeof(Autodesk.Revit.ApplicationServices.ControlledApplication))?.GetName();
            return FormatAssembly(app);
        }

        internal static string FormatAssembly(AssemblyName assem)
        {
            // Null becomes ??? so a missing host assembly still yields footer text.
            if (assem == null)
            {
                return "???";
            }

            return assem.FullName;
        }

    }

    /// <summary>
    /// Basic logger setup.
    /// Simply call SetupLogger("Application name here") early on.
    /// Get a logger that "knows" the name of the class you're logging in inside your class:
    /// 
    ///     class MyClass {
    ///         static NLog.Logger Log = NORRALINLoggerManager.ClassLogger();
    ///     }
    /// </summary>
    public class NORRALINLoggerManager
    {
        public static LogFactory Instance { get { return _instance.Value; } }

        static LogFactory BuildLogFactory()
        {
            var consumingAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            // Append assembly info
            string assemblyInfo = NORRALINAssemblyContext.FormatAssembly(consumingAssembly.GetName());
            var factory = LogManager.Setup()
                            .SetupExtensions(e => e.RegisterLayoutRenderer<NORRALINAssemblyContext>("norralin-assembly-context"))
                            .LoadConfiguration(builder =>
                            {
                                // Each ${{newline}} becomes NLog's ${newline} renderer, and the
                                // footer calls the custom renderer registered above. The header is
                                // left out when appending to a file that already has content.
                                var fileTarget = new FileTarget(AppName)
                                {
                                    FileName = AppLogFileName,
                                    Header = $"**********************************************************************${{newline}}"
                                            + $"Begin logging for {AppName}: {assemblyInfo} ${{newline}}"
                                            + $"**********************************************************************",
                                    Footer = $"**********************************************************************${{newline}}"
                                            + $"${{norralin-assembly-context}}${{newline}}"
                                            + $"End logging for {AppName}: {assemblyInfo} ${{newline}}"
                                            + $"**********************************************************************",
                                    WriteHeaderWhenInitialFileNotEmpty = false
                                };
                                builder.Configuration.AddTarget(AppName, fileTarget);
                                builder.ForLogger().WriteTo(fileTarget);
                            })
                            .SetupLogFactory(fac => {
                                fac.SetTimeSourcAccurateUtc();
                            });
            return factory.LogFactory;
        }
        public static string AppLogDir
        {
            get => Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "Brimeto", "Logs", AppName
            );
        }

        public static string AppLogFileName
        {
            // ${shortdate} is an NLog renderer, so a new file is started each day.
            get => Path.Combine(
                AppLogDir, AppName + "_${shortdate}.log"
            );
        }
        public static string AppName = "unknown";

        /// <summary>
        /// Lazy builds the factory once, on first access to Instance.
        /// </summary>
        static Lazy<LogFactory> _instance = new Lazy<LogFactory>(() => BuildLogFactory());

        public static void SetupLogger(string appName)
        {
            AppName = appName;
        }

        public static Logger ClassLogger()
        {
            // Frame 0 is ClassLogger itself. The first later frame whose type lies outside the
            // core library, skipping frames such as Lazy's, is taken, so a call from a static
            // field initializer names the declaring class.
            var className = new StackTrace().GetFrames().Skip(1).Select(f => f.GetMethod().DeclaringType).First(t => t.Assembly != typeof(Lazy<>).Assembly).FullName;
            return Instance.GetLogger(className);
        }
    }
}
