/*
 * Code-behind for the email step. After loading its XAML, it redirects focus to the email text box
 * whenever the control or anything inside it gains focus.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Brimeto.AuthAPI.View
{
    public partial class LoginFlowStep1Email : UserControl
    {
        public LoginFlowStep1Email()
        {
            NORRALINResources.InitialiseResources(Resources);
            InitializeComponent();

            GotFocus += LoginFlowStep1Email_GotFocus;
        }

        private void LoginFlowStep1Email_GotFocus(object sender, RoutedEventArgs e)
        {
            FocusManager.SetFocusedElement(FocusManager.GetFocusScope(this), LoginFlowStep1EmailTextBox);
        }
    }
}
