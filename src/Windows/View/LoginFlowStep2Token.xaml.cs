/*
 * Code-behind that hands the control's resources to NORRALINResources, then loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Brimeto.AuthAPI.View
{
    public partial class LoginFlowStep2Token : UserControl
	{
		public LoginFlowStep2Token()
		{
			NORRALINResources.InitialiseResources(Resources);
			InitializeComponent();
		}
	}
}
