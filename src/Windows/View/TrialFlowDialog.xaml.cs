/*
 * Binds the dialog to the shared trial-flow model and fills its resources before building its XAML
 * content.
 */
using System.Windows.Controls;

namespace Brimeto.AuthAPI.View
{
    public partial class TrialFlowDialog : UserControl
    {
        public TrialFlowDialog()
        {
            DataContext = TrialFlowModel.Model;
            NORRALINResources.InitialiseResources(Resources);
            InitializeComponent();
        }
    }
}
