/*
 * Base external application of an add-in. OnStartup sets up a logger named after the add-in's
 * assembly, hooks assembly resolution for the app domain, and then lets the subclass build its
 * ribbon through AddRibbonPanel. OnShutdown unhooks the resolver again. Subclasses call
 * SetupRibbonPushButton once per button, and it also writes the command type into a static
 * property of the ribbon command class.
 */
using System;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.UI;
using Brimeto.AuthAPI;
using Brimeto.Ribbon.Resources;

namespace TordeLin
{
    /// <summary>
    /// Base of the external application of a NORRALIN app: sets up logging and assembly resolving, then its ribbon
    /// </summary>
    public abstract class AbstractNORRALINApp : IExternalApplication
    {
        public virtual string TabTitle => LocalisedTexts.TabTitle;

        public abstract string PanelTitle { get; }

        public abstract string StartupButtonName { get; }

        public abstract void AddRibbonPanel(UIControlledApplication application);

        public Result OnStartup(UIControlledApplication application)
        {
            // GetType() is the concrete subclass, so the logger takes the add-in assembly's name
            // rather than this base library's.
            NORRALINLoggerManager.SetupLogger(GetType().Assembly.GetName().Name);
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
            AddRibbonPanel(application);
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            AppDomain.CurrentDomain.AssemblyResolve -= ResolveAssembly;
            return Result.Succeeded;
        }

        private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            return AssemblyResolver.ResolveBrimetoAssembly(args);
        }

        /// <summary>
        /// Adds the button to its panel (creating the tab and the panel when missing) and hands the command type to the ribbon command
        /// </summary>
        public PushButton SetupRibbonPushButton(UIControlledApplication application, NORRALINRibbonButtonData data)
        {
            try
            {
                // Any Revit ArgumentException here is taken to mean the tab exists, so several
                // apps can share one tab name.
                application.CreateRibbonTab(data.TabName);
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException)
            {
                // the tab is already there
            }

            // Panels are matched by name, so buttons sharing a PanelTitle land in one panel.
            RibbonPanel panel = application.GetRibbonPanels(data.TabName).FirstOrDefault(p => p.Name == data.PanelTitle)
                ?? application.CreateRibbonPanel(data.TabName, data.PanelTitle);

            var buttonData = new PushButtonData(data.ButtonName, data.ButtonText, data.Assembly.Location, data.RibbonCommandType.FullName)
            {
                ToolTip = data.ButtonToolTip,
                LargeImage = data.BigImage,
                Image = data.SmallImage,
                AvailabilityClassName = data.AvailabilityType?.FullName,
            };
            if (data.ContextualHelp != null) buttonData.SetContextualHelp(data.ContextualHelp);

            // Command is a public static property, so every button using the same ribbon command
            // type shares one value and the last call wins. A type without that property makes
            // GetProperty give null, and this line then throws.
            data.RibbonCommandType.GetProperty("Command", BindingFlags.Public | BindingFlags.Static).SetValue(null, data.CommandType);

            // The cast gives null if the added item is not a push button.
            return panel.AddItem(buttonData) as PushButton;
        }
    }
}
