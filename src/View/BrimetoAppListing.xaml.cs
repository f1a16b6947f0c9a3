/*
 * User control that merges the shared theme into its resources before loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Brimeto.AuthAPI;

namespace Brimeto.AuthAPI.View
{
	public partial class BrimetoAppListing : UserControl
	{
		public BrimetoAppListing ()
		{
            NORRALINResources.InitialiseResources (this.Resources);
            
            this.InitializeComponent ();
		}
	}
}
