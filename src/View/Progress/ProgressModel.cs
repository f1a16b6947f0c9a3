using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brimeto.AuthAPI.View
{
    /// <summary>
    /// A highlevel Model that represents the progress of a long process to the user
    /// </summary>
    public class ProgressModel : INotifyPropertyChanged
    {
        string _windowTitle;
        LeaseManager _appLeaseManager;
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler FlowEnding;
        /// <summary>
        /// Initialises an empty model without a lease manager
        /// </summary>
        public ProgressModel() : this(null){ }
        /// <summary>
        /// iniitalises and sets an owner for the long process
        /// </summary>
        /// <param name="leaseManager"></param>
        public ProgressModel(LeaseManager leaseManager)
        {
            // Set through the properties, but no handler can be attached yet, so no listener sees
            // these changes.
            WindowTitle = Texts.LongProcess;
            AppLeaseManager = leaseManager;
        }
        /// <summary>
        /// The title shown in the progress window
        /// </summary>
        public string WindowTitle
        {
            get => _windowTitle;
            set
            {
                // Ordinal comparison means only an exact text change raises PropertyChanged; null
                // and empty count as different.
                if (string.Equals(_windowTitle, value, StringComparison.Ordinal))
                    return;
                _windowTitle = value;
                OnPropertyChanged(nameof(WindowTitle));
            }
        }
        
        /// <summary>
        /// The underlying process status
        /// </summary>
        public ProgressProcessModel MainProcess { get; private set; } = new ProgressProcessModel();
        /// <summary>
        /// The secondary process status, hidden by default
        /// </summary>
        public ProgressProcessModel Subprocess { get; private set; } = new ProgressProcessModel()
        {
            IsVisible = false,
        };
        /// <summary>
        /// The Current Brimeto Lease Manager 
        /// </summary>
        public LeaseManager AppLeaseManager
        {
            get => _appLeaseManager;
            // Set only by the constructor in this class, so it stays fixed for the model's
            // lifetime.
            private set
            {
                // Uses the instance's Equals, so a manager that compares equal to the current one
                // raises no notification.
                if (Equals(_appLeaseManager, value))
                    return;
                _appLeaseManager = value;
                OnPropertyChanged(nameof(AppLeaseManager));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        
    }
}
