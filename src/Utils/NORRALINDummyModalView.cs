using System;
using System.Windows;

namespace Brimeto.AuthAPI.View
{
    /// <summary>
    /// A Dummy view to avoid forcing the creation of a Window on the calling process
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class NORRALINDummyModalView<T>:ICMLView<T>
    {
        /// <summary>
        /// Modal unless a subclass overrides; nothing here opens a window in either case.
        /// </summary>
        public virtual bool IsModal => true;
        #region Forwarders
        public T Model { get; set; }
        public void ExecuteOnClick() { }
        /// <summary>
        /// OK
        /// </summary>
        public void Show() { }
        /// <summary>
        /// OK
        /// </summary>
        /// <returns></returns>
        public bool? ShowDialog()
        {
            // Reports the dialog as accepted so callers continue as if the user confirmed.
            return true;
        }
        public bool Focus()
        {
            return true;
        }
        public bool IsClosed { get; set; }
        /// <summary>
        /// Defaults to true, so flows that check it go on unless a caller clears it.
        /// </summary>
        public bool ContinueExecution { get; set; } = true;
        #endregion
        #region Additions
        public WindowState WindowState { get; set; }
        public Object DataContext { get; set; }
        
        
        
        #endregion
    }
    public class NORRALINDummyModelessView<T>:NORRALINDummyModalView<T>
    {
        /// <summary>
        /// Only the modal flag differs; every other member is inherited unchanged.
        /// </summary>
        public override bool IsModal => false;
    }
}
