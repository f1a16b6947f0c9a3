/*
 * User control whose constructor merges the shared theme into its resources before
 * InitializeComponent, so resource lookups made while its XAML loads can find the theme. It also
 * declares a ShownFromApp attached boolean, false by default, which the static accessors read and
 * write.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Brimeto.AuthAPI;

namespace Brimeto.AuthAPI.View
{
	public partial class BrimetoAppCard : UserControl
	{
		public BrimetoAppCard ()
		{
            NORRALINResources.InitialiseResources (this.Resources);
            
            this.InitializeComponent ();
		}
        public static readonly DependencyProperty ShownFromAppProperty = DependencyProperty.RegisterAttached ("ShownFromApp", typeof (Boolean), typeof (BrimetoAppCard), new PropertyMetadata (false));
        public static void SetShownFromApp (UIElement element, Boolean value)
        {
            element.SetValue (BrimetoAppCard.ShownFromAppProperty, value);
        }
        public static Boolean GetShownFromApp (UIElement element)
        {
            return (Boolean) element.GetValue (BrimetoAppCard.ShownFromAppProperty);
        }
	}
}
