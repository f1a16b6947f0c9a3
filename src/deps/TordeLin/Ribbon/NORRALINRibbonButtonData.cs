using System;
using System.Reflection;
using System.Windows.Media;
using Autodesk.Revit.UI;

namespace TordeLin
{
    /// <summary>
    /// What a ribbon push button of a NORRALIN app is made of
    /// </summary>
    public class NORRALINRibbonButtonData
    {
        public string TabName { get; set; }
        public string PanelTitle { get; set; }
        public string ButtonName { get; set; }
        public string ButtonText { get; set; }
        public string ButtonToolTip { get; set; }
        public Assembly Assembly { get; set; }
        /// <summary>
        /// The class Revit creates on a click; it declares a static Command property
        /// </summary>
        public Type RibbonCommandType { get; set; }
        public Type AvailabilityType { get; set; }
        /// <summary>
        /// The command that the ribbon command runs
        /// </summary>
        public Type CommandType { get; set; }
        public ContextualHelp ContextualHelp { get; set; }
        public ImageSource BigImage { get; set; }
        public ImageSource SmallImage { get; set; }
    }
}
