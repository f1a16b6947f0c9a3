/*
 * Links a window to a lease manager so that lease state changes reach the user. On NoAuth it runs
 * the command that asks for a person. On Outdated it marks the application as needing an update
 * and shows the update prompt. The constructor subscribes and handles the current state at once;
 * closing the window removes both subscriptions.
 */
using System.ComponentModel;
using System.Windows;
namespace Brimeto.AuthAPI
{
	public class LeaseManagerGUIHelper
	{
        public LeaseManager LeaseManager { get; private set; }
        public Window Window { get; private set; }

		public LeaseManagerGUIHelper(LeaseManager leaseManager, Window window)
		{
            this.LeaseManager = leaseManager;
            this.Window = window;

            window.Closing += this.Window_Closing;
            this.LeaseManager.PropertyChanged += this.LeaseManager_PropertyChanged;
            // Handles the current state right away instead of waiting for the next change.
            this.LeaseManager_PropertyChanged(this, new PropertyChangedEventArgs(nameof(LeaseManager.LeaseState)));
		}

        void LeaseManager_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Nothing happens until the license has been checked, and that includes the first call
            // from the constructor.
            if(LeaseManager.LicenseChecked==false) return;

            if (e.PropertyName == nameof(LeaseManager.LeaseState))
            {
                try {
                    if (LeaseManager.LeaseState == LeaseState.NoAuth)
                    {
						UserStatus.Status.EnsurePersonCommand.Execute(Window);
                    }
                    else if (LeaseManager.LeaseState == LeaseState.Outdated)
                    {
                        LeaseManager.Application.AppNeedsUpdate = true;
                        UserStatus.Status.AppNeedsUpdate(this.Window, LeaseManager.Application);
                    }
                } catch {
                    //Year old shity interaction check (Permissions, w/e)
                }
            }
        }

        void Window_Closing(object sender, CancelEventArgs e)
        {
            //Unsuscribe when window close
            LeaseManager.PropertyChanged -= LeaseManager_PropertyChanged;
            Window.Closing -= Window_Closing;
            // Clearing both references means the helper holds neither object once the window has
            // closed.
            Window = null;
            LeaseManager = null;
        }

        public static void LowResolutionScreensFix(Window window)
		{
            double height = SystemParameters.PrimaryScreenHeight;
            double width = SystemParameters.PrimaryScreenWidth;
            // Example: a 1366×720 screen is under 768 pixels high, so the window is maximized.
            if (height < 768 || width < 1024)
            {
                window.WindowState = WindowState.Maximized;
            }
        }
	}
}
