using System.Windows;
using System.Windows.Controls;

using MaterialDesignExtensions.Controls;

namespace Brimeto.AuthAPI.View
{
    public partial class ProgressDialog : MaterialWindow
    {
        /// <summary>
        /// Instantiates a progress dialog with an empty model
        /// </summary>
        public ProgressDialog()
        {
            // Resources must be merged before InitializeComponent for the XAML to resolve them.
            NORRALINResources.InitialiseResources(this.Resources);
            InitializeComponent();
            // Set Model
            DataContext = new ProgressModel();
        }
        /// <summary>
        /// The model shown by the dialog
        /// </summary>
        public ProgressModel Model => DataContext as ProgressModel;
    }
}
