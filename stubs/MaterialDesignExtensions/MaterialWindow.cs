// Stand-in for MaterialDesignExtensions (not its maker's code): the window class that the progress dialog derives from.
using System.Windows;

namespace MaterialDesignExtensions.Controls
{
    public class MaterialWindow : Window
    {
    }
}
