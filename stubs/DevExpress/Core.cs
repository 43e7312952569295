// Stand-in for DevExpress.Xpf.Core: windows, tabs and message boxes on their WPF counterparts.
using System.Windows;
using System.Windows.Controls;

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

    public class TabControlSelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public delegate void TabControlSelectionChangedEventHandler(object sender, TabControlSelectionChangedEventArgs e);

    public class DXTabControl : TabControl
    {
        public DXTabItem SelectedTabItem { get { return SelectedItem as DXTabItem; } set { SelectedItem = value; } }

        public new event TabControlSelectionChangedEventHandler SelectionChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectionChanged != null && e.OriginalSource == this)
                SelectionChanged(this, new TabControlSelectionChangedEventArgs());
        }
    }

    public class DXTabItem : TabItem
    {
        public object Icon { get; set; }
    }

    public static class DXMessageBox
    {
        /// <summary>
        /// Shows the plain WPF MessageBox, unlike DevExpress's DXMessageBox, which draws its own
        /// themed dialog.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(messageBoxText, caption, button);
        }
    }
}
