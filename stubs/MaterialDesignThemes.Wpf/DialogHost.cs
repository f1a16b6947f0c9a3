// Stand-in for MaterialDesignThemes.Wpf (not its maker's code): a dialog host that shows its dialog content
// over the panel it sits in while it is open.
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MaterialDesignThemes.Wpf
{
    public class DialogHost : ContentControl
    {
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            nameof(IsOpen), typeof(bool), typeof(DialogHost), new PropertyMetadata(false, OnIsOpenChanged));

        private TaskCompletionSource<object> closed;

        public DialogHost()
        {
            Background = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0));
            HorizontalContentAlignment = HorizontalAlignment.Center;
            VerticalContentAlignment = VerticalAlignment.Center;
            Visibility = Visibility.Collapsed;
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public bool CloseOnClickAway { get; set; }

        public Task<object> ShowDialog(object content)
        {
            closed = new TaskCompletionSource<object>();
            // This stub puts the dialog into Content and collapses the whole host while it is
            // closed. MaterialDesignThemes' DialogHost instead keeps its Content shown and holds
            // the dialog in DialogContent.
            Content = content;
            IsOpen = true;
            return closed.Task;
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            if (CloseOnClickAway && ReferenceEquals(e.OriginalSource, this)) IsOpen = false;
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var host = (DialogHost)d;
            host.Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
            if (!(bool)e.NewValue)
            {
                host.Content = null;
                host.closed?.TrySetResult(null);
            }
        }
    }
}
