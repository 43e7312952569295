// Stand-in for DevExpress.Xpf.WindowsUI: the navigation frame on WPF's Frame (back on the
// browse-back command: Backspace, Alt+Left), navigation buttons that show a new page of the given
// type in the frame that holds them, and the page adorner: its header beside a back button.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using DevExpress.Xpf.Core.Native;

namespace DevExpress.Xpf.WindowsUI
{
    public enum BackNavigationMode
    {
        PreviousScreen,
        Root
    }

    public class NavigationFrame : Frame
    {
        public NavigationFrame()
        {
            NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden;
            CommandBindings.Add(new CommandBinding(NavigationCommands.BrowseBack, (s, e) => GoBack()));
        }

        private object _root;

        public BackNavigationMode BackNavigationMode { get; set; }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            if (_root == null)
                _root = newContent;
        }

        /// <summary>Back one page, or to the first page in the Root mode.</summary>
        public new void GoBack()
        {
            // Root mode calls Navigate with the first content object this frame ever showed, so
            // the journal gains a new entry and that same page instance is shown again.
            if (BackNavigationMode == BackNavigationMode.Root && _root != null)
                Navigate(_root);
            else if (CanGoBack)
                base.GoBack();
        }
    }

    public class NavigationButton : Button
    {
        public Type NavigateTo { get; set; }

        protected override void OnClick()
        {
            base.OnClick();
            var frame = LayoutHelper.FindParentObject<NavigationFrame>(this);
            if (frame != null && NavigateTo != null)
                frame.Navigate(Activator.CreateInstance(NavigateTo));
        }
    }

    public class PageAdornerControl : HeaderedContentControl
    {
        public PageAdornerControl()
        {
            var back = new FrameworkElementFactory(typeof(Button));
            back.SetValue(ContentProperty, "\u2190");
            back.SetValue(MarginProperty, new Thickness(0, 0, 10, 0));
            back.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) =>
            {
                var frame = LayoutHelper.FindParentObject<NavigationFrame>(this);
                if (frame != null)
                    frame.GoBack();
            }));
            var header = new FrameworkElementFactory(typeof(ContentPresenter));
            header.SetValue(ContentPresenter.ContentSourceProperty, "Header");
            var top = new FrameworkElementFactory(typeof(StackPanel));
            top.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            top.SetValue(DockPanel.DockProperty, Dock.Top);
            top.AppendChild(back);
            top.AppendChild(header);
            var page = new FrameworkElementFactory(typeof(DockPanel));
            page.AppendChild(top);
            page.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            Template = new ControlTemplate(typeof(PageAdornerControl)) { VisualTree = page };
        }
    }
}

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelper
    {
        /// <summary>The nearest element of the type up the visual, then logical, parents.</summary>
        public static T FindParentObject<T>(DependencyObject child) where T : DependencyObject
        {
            // The walk starts at the child itself, so an element that already is a T is returned
            // unchanged; the logical parent is used only where there is no visual parent.
            while (child != null && !(child is T))
                child = (child is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(child) : null) ?? LogicalTreeHelper.GetParent(child);
            return child as T;
        }
    }
}
