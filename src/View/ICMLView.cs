/*
 * Describes a window-like view bound to a model of type T, with WPF Window-style show, focus,
 * state and data-context members plus flags for modality, closing and continuing.
 */
using System;
using System.Windows;

namespace Brimeto.AuthAPI.View
{
    public interface ICMLView<T>
    {
        T Model { get; set; }

        void Show();

        /// <summary>
        /// The nullable result follows WPF's ShowDialog, where null means no dialog result was set.
        /// </summary>
        Nullable<bool> ShowDialog();

        bool Focus();

        WindowState WindowState { get; set; }

        object DataContext { get; set; }

        bool ContinueExecution { get; set; }

        bool IsModal { get; }
        void ExecuteOnClick();
        bool IsClosed { get; set; }
    }
}
