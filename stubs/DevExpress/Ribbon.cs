// Stand-in for DevExpress.Xpf.Ribbon: the ribbon as a tab control whose first tab opens the
// application menu; pages are tabs, groups are rows of item links; the status bar is two link rows.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Ribbon
{
    public class DXRibbonWindow : DXWindow
    {
    }

    [ContentProperty("Categories")]
    public class RibbonControl : TabControl
    {
        private readonly ToggleButton _menuButton = new ToggleButton { Content = "File" };
        private readonly Popup _menuPopup = new Popup { StaysOpen = false };

        public RibbonControl()
        {
            Categories = new ObservableCollection<RibbonDefaultPageCategory>();
            _menuPopup.PlacementTarget = _menuButton;
            _menuButton.Click += (s, e) => _menuPopup.IsOpen = _menuButton.IsChecked == true;
            _menuPopup.Closed += (s, e) => _menuButton.IsChecked = false;
            // The menu's "File" button occupies tab index 0, unlike the library's ribbon, where
            // the application menu button is not a page; Items and SelectedIndex count it here.
            Items.Add(new TabItem { Header = _menuButton, Focusable = false });
            AddLogicalChild(_menuPopup);
        }

        public ObservableCollection<RibbonDefaultPageCategory> Categories { get; private set; }

        public ApplicationMenu ApplicationMenu
        {
            get { return (ApplicationMenu)_menuPopup.Child; }
            set { _menuPopup.Child = value; }
        }

        /// <summary>
        /// Pages are copied into Items only once, at initialization, so pages added to Categories
        /// afterwards never show as tabs.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            foreach (var category in Categories)
                foreach (var page in category.Pages)
                    Items.Add(page);
            // With one or more pages, index 1 selects the first page; with none, the menu tab at
            // index 0 stays selected.
            SelectedIndex = Items.Count > 1 ? 1 : 0;
        }
    }

    [ContentProperty("Pages")]
    public class RibbonDefaultPageCategory : FrameworkContentElement
    {
        public RibbonDefaultPageCategory()
        {
            Pages = new Collection<RibbonPage>();
        }

        public Collection<RibbonPage> Pages { get; private set; }
    }

    [ContentProperty("Groups")]
    public class RibbonPage : TabItem
    {
        private readonly StackPanel _groups = new StackPanel { Orientation = Orientation.Horizontal };

        public RibbonPage()
        {
            Content = _groups;
        }

        public string Caption { get { return Header as string; } set { Header = value; } }

        public IList Groups { get { return _groups.Children; } }
    }

    [ContentProperty("ItemLinks")]
    public class RibbonPageGroup : ItemsControl
    {
        public IList ItemLinks { get { return Items; } }
    }

    [ContentProperty("ItemLinks")]
    public class ApplicationMenu : ContentControl
    {
        private readonly ItemsControl _links = new ItemsControl();
        private readonly ContentControl _rightPane = new ContentControl();

        public ApplicationMenu()
        {
            var panel = new DockPanel();
            panel.Children.Add(_links);
            panel.Children.Add(_rightPane);
            Content = panel;
        }

        public IList ItemLinks { get { return _links.Items; } }

        public object RightPane { get { return _rightPane.Content; } set { _rightPane.Content = value; } }

        public void ClosePopup()
        {
            // This works only while the menu is the popup's Child, as the ApplicationMenu setter
            // makes it.
            var popup = Parent as Popup;
            if (popup != null)
                popup.IsOpen = false;
        }
    }

    public class RibbonStatusBarControl : DockPanel
    {
        private readonly ItemsControl _left = new ItemsControl();
        private readonly ItemsControl _right = new ItemsControl();

        public RibbonStatusBarControl()
        {
            var row = new FrameworkElementFactory(typeof(StackPanel));
            row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            _left.ItemsPanel = _right.ItemsPanel = new ItemsPanelTemplate(row);
            // The right row is added first and docked right, so the left row, added last, fills
            // the rest of the bar.
            SetDock(_right, Dock.Right);
            Children.Add(_right);
            Children.Add(_left);
        }

        public IList LeftItemLinks { get { return _left.Items; } }

        public IList RightItemLinks { get { return _right.Items; } }
    }
}
