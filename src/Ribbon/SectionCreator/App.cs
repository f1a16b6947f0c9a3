/*
 * Registers one ribbon push button on a panel whose title comes from LocalisedTexts.
 * AddRibbonPanel fills a single NORRALINRibbonButtonData with the tab and panel titles, the
 * localised caption and tooltip, a URL help entry, two icons and the three types to load for the
 * button. It then passes that data to SetupRibbonPushButton.
 */
using System;
using System.Reflection;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Brimeto.Ribbon.Resources;
using static TordeLin.NORRALINRibbonButtonData;

namespace Brimeto.Ribbon.SectionCreator
{
    class App : TordeLin.AbstractNORRALINApp
    {
        public override string PanelTitle => LocalisedTexts.CreatePanelTitle; // Panel Title

        /// <summary>
        /// The same literal appears as the assembly name in the icon pack URIs below.
        /// </summary>
        public override string StartupButtonName => "MiviMex"; // Class Name for RibbonCommand

        /// <summary>
        /// The icons load through WPF pack URIs from the Resources folder of the assembly named
        /// MiviMex, so that assembly must embed icon32.png and icon16.png. The help entry opens the
        /// localised docs link as a URL.
        /// </summary>
        public override void AddRibbonPanel(UIControlledApplication application)
        {
            // Add button to Ribbon
            TordeLin.NORRALINRibbonButtonData btnSectionCreatorData = new TordeLin.NORRALINRibbonButtonData()
            {
                TabName = this.TabTitle,
                PanelTitle = this.PanelTitle,
                ButtonName = this.StartupButtonName,
                ButtonText = LocalisedTexts.BtnTitleSectionCreator,
                ButtonToolTip = LocalisedTexts.BtnTooltipSectionCreator,
                Assembly = Assembly.GetExecutingAssembly(),
                RibbonCommandType = typeof(RibbonCommand),
                AvailabilityType = typeof(Availability),
                CommandType = typeof(Command),
                ContextualHelp = new ContextualHelp(ContextualHelpType.Url, LocalisedTexts.SectionCreatorDocsLink),
                BigImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/MiviMex;component/Resources/icon32.png")),
                SmallImage = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/MiviMex;component/Resources/icon16.png")),
            };

            SetupRibbonPushButton(application, btnSectionCreatorData);
        }
    }

    /// <summary>
    /// Has no members of its own; all availability logic is inherited from
    /// TordeLin.Availability.AnyDocOpen.
    /// </summary>
    public class Availability : TordeLin.Availability.AnyDocOpen { }

    /// <summary>
    /// Manual mode means Revit opens no transaction around the command, so any model change must
    /// start its own transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    class RibbonCommand : TordeLin.AbstractRibbonCommand { 
        public static System.Type Command { get; set; }
    }

}
