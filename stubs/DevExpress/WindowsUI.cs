// Stand-in for DevExpress.Xpf.WindowsUI: the navigation frame on WPF's Frame, navigation buttons
// that show a new page of the given type in the frame that holds them, and the page adorner.
using System;
using System.Windows;
using System.Windows.Controls;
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
    }
}

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelper
    {
        /// <summary>The nearest element of the type up the visual, then logical, parents.</summary>
        public static T FindParentObject<T>(DependencyObject child) where T : DependencyObject
        {
            while (child != null && !(child is T))
                child = (child is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(child) : null) ?? LogicalTreeHelper.GetParent(child);
            return child as T;
        }
    }
}
