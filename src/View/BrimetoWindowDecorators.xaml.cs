/*
 * User control that merges the shared theme into its resources before InitializeComponent loads
 * its XAML. It also declares a ShowLicenseStatus attached boolean.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Brimeto.AuthAPI;

namespace Brimeto.AuthAPI.View
{
	public partial class BrimetoWindowDecorators : UserControl
	{
		public BrimetoWindowDecorators ()
		{
            NORRALINResources.InitialiseResources (this.Resources);
            
            this.InitializeComponent ();
		}
        /// <summary>
        /// Defaults to true, so an element that never sets it reports true from
        /// GetShowLicenseStatus.
        /// </summary>
        public static readonly DependencyProperty ShowLicenseStatusProperty = DependencyProperty.RegisterAttached ("ShowLicenseStatus", typeof (Boolean), typeof (BrimetoWindowDecorators), new PropertyMetadata (true));
        public static void SetShowLicenseStatus (UIElement element, Boolean value)
        {
            element.SetValue (BrimetoWindowDecorators.ShowLicenseStatusProperty, value);
        }
        public static Boolean GetShowLicenseStatus (UIElement element)
        {
            return (Boolean) element.GetValue (BrimetoWindowDecorators.ShowLicenseStatusProperty);
        }
	}
}
