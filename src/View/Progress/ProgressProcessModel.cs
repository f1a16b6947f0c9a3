/*
 * Holds the state of one progress display and raises PropertyChanged with the property name
 * whenever a setter changes a value. Each setter compares first and returns early on an equal
 * value, so bindings get no event for a repeated assignment. Value is not limited to the range
 * from Minimum to Maximum.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Brimeto.AuthAPI.View
{
    /// <summary>
    /// An underlying raw class that represents the progress of a calculation
    /// </summary>
    public class ProgressProcessModel : INotifyPropertyChanged
    {
        string _description;
        string _detail;
        /// <summary>
        /// A new instance reports Value 0 in a range of 0 to 100, and it starts indeterminate and
        /// visible.
        /// </summary>
        long _value = 0;
        long _minimum = 0;
        long _maximum = 100;
        bool _isIndeterminate = true;
        bool _isVisible = true;
        public event PropertyChangedEventHandler PropertyChanged;
        public string Description
        {
            get => _description;
            set
            {
                // Ordinal comparison, so a value that differs only in case still counts as a
                // change and raises the event. Assigning null when the field is already null
                // raises nothing.
                if (string.Equals(_description,value,StringComparison.Ordinal))
                    return;
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }
        
        public string Detail
        {
            get => _detail;
            set
            {
                if (string.Equals(_detail,value,StringComparison.Ordinal))
                    return;
                _detail = value;
                OnPropertyChanged(nameof(Detail));
            }
        }
        
        
        public long Value
        {
            get => _value;
            set
            {
                // Setting 50 twice raises one event, because the second assignment returns here.
                if (_value == value)
                    return;
                _value = value;
                OnPropertyChanged(nameof(Value));
            }
        }
        
        public long Minimum
        {
            get => _minimum;
            set
            {
                if (_minimum == value)
                    return;
                _minimum = value;
                OnPropertyChanged(nameof(Minimum));
            }
        }

        public long Maximum
        {
            get => _maximum;
            set
            {
                if (_maximum == value)
                    return;
                _maximum = value;
                OnPropertyChanged(nameof(Maximum));
            }
        }

        public bool IsIndeterminate
        {
            get => _isIndeterminate;
            set
            {
                if (_isIndeterminate == value)
                    return;
                _isIndeterminate = value;
                OnPropertyChanged(nameof(IsIndeterminate));
            }
        }
        
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (_isVisible == value)
                    return;
                _isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // Null-conditional call, so with no subscribers a change only stores the field.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
