/*
 * Code-behind for a dialog control that passes its resource dictionary to NORRALINResources, then
 * loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Brimeto.AuthAPI.View
{
	using System.Windows;
	using System.Windows.Controls;

	public partial class AppIsOutdatedDialog : UserControl
	{
		public AppIsOutdatedDialog()
		{
			NORRALINResources.InitialiseResources(Resources);
			InitializeComponent();
		}
	}
}
