/*
 * Plain data holders: a version string with a beta flag that defaults to false, and a help entry
 * that pairs a title, tooltip and callback with an icon defaulting to a question mark.
 */
#nullable disable
using System;
using System.ComponentModel;
using Autodesk.Revit.UI;
using MaterialDesignThemes.Wpf;
using Brimeto.AuthAPI;

namespace Brimeto.AuthAPI
{
    public class CandidateVersion : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Version { get; set; }

        public bool Beta { get; set; } = false;
    }

    public class AppHelpEntry : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; set; }

        public string ToolTip { get; set; }

        public Action Action { get; set; }

        public PackIconKind Icon { get; set; } = PackIconKind.QuestionMark;
    }
}
