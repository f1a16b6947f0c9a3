/*
 * Code-behind that hands the control's resources to NORRALINResources, then loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Brimeto.AuthAPI.View
{
	public partial class FlowProcessing : UserControl
    {
		public FlowProcessing()
		{
			NORRALINResources.InitialiseResources(Resources);
			InitializeComponent();
		}
	}
}
