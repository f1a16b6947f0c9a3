/*
 * Wraps a MaterialDesign DialogHost so callers can show dialog content and read or set its open
 * state from any thread; DialogHost must be assigned before any member is used.
 */
using System.Threading.Tasks;
using MaterialDesignThemes.Wpf;

namespace Brimeto.AuthAPI
{
    public class NORRALINDialogHost
    {
        internal DialogHost DialogHost { get; set; }

        public async Task ShowDialog(object content)
        {
            await DialogHost.ShowDialog(content);
        }

        public bool IsOpen
        {
            get
            {
                // Off the UI thread, Dispatcher.Invoke runs the access synchronously on the
                // dispatcher thread.
                if (!DialogHost.Dispatcher.CheckAccess()) {
                    return DialogHost.Dispatcher.Invoke(() => DialogHost.IsOpen);
                } else {
                    return DialogHost.IsOpen;
                }

            }
            set
            {
                if (!DialogHost.Dispatcher.CheckAccess()) {
                    DialogHost.Dispatcher.Invoke(() => DialogHost.IsOpen = value);
                } else {
                    DialogHost.IsOpen = value;
                }
            }
        }
    }
}
