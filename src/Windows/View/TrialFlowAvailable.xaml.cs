/*
 * Code-behind for the trial view: it passes its resources to NORRALINResources, then loads its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Brimeto.AuthAPI.View
{
    public partial class TrialFlowAvailable : UserControl
    {
		public TrialFlowAvailable()
		{
			NORRALINResources.InitialiseResources(Resources);
			
			InitializeComponent();
		}
	}
}
