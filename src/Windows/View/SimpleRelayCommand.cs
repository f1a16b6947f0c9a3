/*
 * Wraps a delegate as a WPF ICommand that can always execute and passes the command parameter
 * straight to the delegate.
 */
using System;
using System.Windows.Input;

namespace Brimeto.AuthAPI.View
{
    public class SimpleRelayCommand : ICommand
    {
        private readonly Action<object> _action;
        public SimpleRelayCommand(Action<object> action)
        {
            _action = action;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Subscriptions are ignored, since CanExecute never changes.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public void Execute(object parameter)
        {
            _action.Invoke(parameter);
        }
    }
}
