// Stand-in for DevExpress.Xpf.Core: windows and message boxes on their WPF counterparts.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class ApplicationThemeHelper
    {
        /// <summary>Themes are not drawn by the stand-in: the default WPF look stays.</summary>
        public static void UpdateApplicationThemeName()
        {
        }
    }

    public class DXWindow : Window
    {
    }

    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(messageBoxText, caption, button);
        }
    }
}
