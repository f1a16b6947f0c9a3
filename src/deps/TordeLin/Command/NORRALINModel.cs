using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace TordeLin
{
    /// <summary>
    /// The model of a command: what it does once the licence and the view let it run
    /// </summary>
    public abstract class NORRALINModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public abstract Result Process(ExternalCommandData commandData, ref string message, ElementSet elements);
    }
}
