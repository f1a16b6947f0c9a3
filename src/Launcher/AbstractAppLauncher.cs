/*
 * Maps an app name to a launcher object and starts that app, either inside the latest installed
 * host program or by opening a template file. GetAppLauncher uses reflection to create each
 * concrete subclass in the executing assembly and returns the first whose AppName matches; the
 * caller then invokes Start. Host-based launchers find an executable and route through
 * StartWithExe, which appends a "--" separator and a /NORRALINRun: marker carrying the AppName.
 * Each concrete class at the end only supplies an AppName and inherits its start behaviour from
 * its base.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Brimeto.AuthAPI;

namespace Brimeto.Launcher
{
    internal abstract class AbstractAppLauncher
    {
        internal abstract string AppName { get; }

        internal abstract AppType AppType { get; }

        /// <summary>
        /// Launchers that do not override this, including those deriving only from
        /// AbstractWindowsAppLauncher, report false.
        /// </summary>
        internal virtual bool Start(string[] args = null) => false;

        internal bool StartWithExe(string exe, IEnumerable<string> args = null)
        {
            // A null or blank exe, as when a finder found no installation, returns false without
            // starting anything.
            if (!string.IsNullOrWhiteSpace(exe))
            {
                var startArgs = new List<string>();
                if (args != null && args.Count() > 0)
                {
                    startArgs.AddRange(args);
                }
                // A "--" is added only if the caller's list lacks one, so the marker always
                // follows a separator. With AppName PlotMan and the list /Product ACAD -- a, the
                // command line is "/Product ACAD -- a /NORRALINRun:PlotMan".
                if (!startArgs.Contains("--")) startArgs.Add("--");
                startArgs.Add($"/NORRALINRun:{this.AppName}");
                var processStartInfo = new ProcessStartInfo(exe, string.Join(" ", startArgs)) { UseShellExecute = false };
                // The process is not awaited, so true means only that a start was requested; a
                // failed start throws from Process.Start instead of returning false.
                Process.Start(processStartInfo);
                return true;
            }
            else return false;
        }

        internal static AbstractAppLauncher GetAppLauncher(string appName)
        {
            // A blank name yields no candidates, so the method returns null. Nulls are filtered
            // because GetTypes may return a partial array.
            var launcherTypes = !string.IsNullOrWhiteSpace(appName)
                ? GetTypes(Assembly.GetExecutingAssembly())
                    .Where(t => t != null && !t.IsAbstract && typeof(AbstractAppLauncher).IsAssignableFrom(t))
                : null;
            if (launcherTypes != null)
            {
                foreach (var launcherType in launcherTypes)
                {
                    // Each candidate needs a parameterless constructor; instances are created one
                    // by one until a match.
                    var launcher = Activator.CreateInstance(launcherType) as AbstractAppLauncher;
                    // Only the text before the first '-' counts, with the case-sensitive substring
                    // NORRALIN removed, compared ignoring case: "NORRALINPlotMan-x" becomes
                    // "PlotMan" and matches PlotManLauncher. Duplicate AppNames resolve to
                    // whichever type reflection lists first.
                    if (launcher.AppName.ToLower() == appName.Split('-').First().Replace("NORRALIN", "").ToLower())
                    {
                        return launcher;
                    }
                }
            }
            return null;
        }

        internal static IEnumerable<Type> GetTypes(Assembly assembly)
        {
            Type[] assemblyTypes;
            try
            {
                assemblyTypes = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // On partial load failure the exception still carries the loaded types, with null
                // entries for the failures.
                assemblyTypes = ex.Types;
            }
            return assemblyTypes;
        }
    }

    internal abstract class AbstractWindowsAppLauncher : AbstractAppLauncher
    {
        internal override AppType AppType => AppType.Windows;
    }

    internal abstract class AbstractAutoCADAppLauncher : AbstractAppLauncher
    {
        /// <summary>
        /// Empty means the plain product: GetLatest gets the empty variant and /Product gets ACAD.
        /// </summary>
        internal virtual string AcadVariant => "";

        internal override AppType AppType => AppType.AutoCAD;

        internal override bool Start(string[] args = null)
        {
            var acad = OwnACCL.AutoCADFinder.GetLatest(this.AcadVariant);
            var startArgs = new List<string>() { "/Product", string.IsNullOrWhiteSpace(AcadVariant) ? "ACAD" : this.AcadVariant };
            // Caller args go after "--", so StartWithExe reuses it and appends the marker after
            // them.
            if (args?.Length > 0)
            {
                startArgs.Add("--");
                startArgs.AddRange(args);
            }
            // If no installation is found, acad is null, so the exe is null and Start returns
            // false.
            return this.StartWithExe(acad?.AcadExe, startArgs);
        }
    }

    internal abstract class AbstractRevitAppLauncher : AbstractAppLauncher
    {
        internal override AppType AppType => AppType.Revit;

        internal override bool Start(string[] args = null)
        {
            var revit = OwnACCL.RevitFinder.GetLatest();
            // Args pass unchanged; with null args the command line is "-- /NORRALINRun:" plus
            // AppName.
            return this.StartWithExe(revit?.RevitExe, args);
        }
    }

    internal abstract class AbstractCivil3DAppLauncher : AbstractAutoCADAppLauncher
    {
        /// <summary>
        /// Both the installation lookup and the /Product value then use this variant.
        /// </summary>
        internal override string AcadVariant => OwnACCL.AutoCADInstallation.Variants.Civil3D;
        internal override AppType AppType => AppType.Civil3D;
    }

    internal abstract class AbstractExcelTemplateAppLauncher : AbstractAppLauncher
    {
        internal abstract string TemplateName { get; }

        internal override AppType AppType => AppType.ExcelTemplate;

        internal override bool Start(string[] args = null)
        {
            // Locations are tried in order and the first existing template wins; args are ignored
            // and no marker is passed.
            var locations = OfficeUpdater.GetOfficeTemplateLocations(false, false);
            foreach (var location in locations)
            {
                var file = Path.Combine(location, TemplateName);
                if (File.Exists(file))
                {
                    // Shell execution lets the operating system open the template with its
                    // associated program.
                    var processStartInfo = new ProcessStartInfo(file) { UseShellExecute = true };
                    Process.Start(processStartInfo);
                    return true;
                }
            }
            return false;
        }
    }

    internal class AttManLauncher : AbstractExcelTemplateAppLauncher
    {
        internal override string AppName => "AttMan";

        internal override string TemplateName => "attman.xltx";
    }

    internal class BlockSwapperLauncher : AbstractAutoCADAppLauncher
    {
        internal override string AppName => "BlockSwapper";
    }

    internal class CodifyLauncher : AbstractAutoCADAppLauncher
    {
        internal override string AppName => "Codify";
    }

    internal class DWGridLauncher : AbstractAutoCADAppLauncher
    {
        internal override string AppName => "DWGrid";
    }

    internal class PlotManLauncher : AbstractAutoCADAppLauncher
    {
        internal override string AppName => "PlotMan";
    }

    internal class RefManLauncher : AbstractAutoCADAppLauncher
    {
        internal override string AppName => "RefMan";
    }

    internal class faCADesLauncher : AbstractAutoCADAppLauncher
    {
        internal override string AppName => "faCADes";
    }

    internal class XYTLauncher : AbstractAutoCADAppLauncher
    {
        internal override string AppName => "XYT";
    }

    internal class PSEDLauncher : AbstractCivil3DAppLauncher
    {
        internal override string AppName => "PSED";
    }

    internal class _3DMeasureLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "3DMeasure";
    }

    internal class CDC_PrefabLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "CDC_Prefab";
    }

    internal class LeGenLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "LeGen";
    }

    internal class OverRideLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "OverRide";
    }

    internal class SectionCreatorLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "SectionCreator";
    }
    internal class CommandFinderLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "CommandFinder";
    }

    internal class DynaOneLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "DynaOne";
    }

    internal class HolmesLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "Holmes";
    }

    internal class InternalLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "Internal";
    }

    internal class QuickFamilyLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "QuickFamily";
    }

    internal class SheeetsLauncher : AbstractRevitAppLauncher
    {
        internal override string AppName => "Sheeets";
    }
}
