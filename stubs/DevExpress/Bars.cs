// Stand-in for DevExpress.Xpf.Bars: bar items held by the BarManager, shown through links that are
// buttons (a split button's link opens its popup control; a check item's link toggles it).
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace DevExpress.Xpf.Bars
{
    public class ItemClickEventArgs : RoutedEventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; private set; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class BarManager : ContentControl
    {
        private static readonly List<BarManager> Managers = new List<BarManager>();
        private readonly System.Collections.ObjectModel.ObservableCollection<BarItem> _items = new System.Collections.ObjectModel.ObservableCollection<BarItem>();

        /// <summary>The items are logical children, so their bindings see the window's data context.</summary>
        public BarManager()
        {
            Managers.Add(this);
            _items.CollectionChanged += (s, e) => { foreach (BarItem item in e.NewItems ?? new BarItem[0]) AddLogicalChild(item); };
        }

        public IList Items { get { return _items; } }

        /// <summary>The item of that name in the managers created so far.</summary>
        public static BarItem FindItem(string name)
        {
            return Managers.SelectMany(m => m._items).FirstOrDefault(i => i.Name == name);
        }
    }

    public class BarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(BarItem));

        public object Content { get { return GetValue(ContentProperty); } set { SetValue(ContentProperty, value); } }

        public event ItemClickEventHandler ItemClick;

        public virtual void PerformClick()
        {
            if (ItemClick != null)
                ItemClick(this, new ItemClickEventArgs(this));
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    public class BarStaticItem : BarItem
    {
    }

    public class BarCheckItem : BarItem
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(BarCheckItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool? IsChecked { get { return (bool?)GetValue(IsCheckedProperty); } set { SetValue(IsCheckedProperty, value); } }

        public override void PerformClick()
        {
            IsChecked = IsChecked != true;
            base.PerformClick();
        }
    }

    public interface IPopupControl
    {
        void ClosePopup();
    }

    public class BarSplitButtonItem : BarItem
    {
        private IPopupControl _popupControl;

        /// <summary>Held in a popup that is the item's logical child.</summary>
        public IPopupControl PopupControl
        {
            get { return _popupControl; }
            set
            {
                _popupControl = value;
                if (value is UIElement)
                    AddLogicalChild(new Popup { Child = (UIElement)value, StaysOpen = false });
            }
        }
    }

    public class PopupControlContainer : ContentControl, IPopupControl
    {
        public void ClosePopup()
        {
            PopupHost.Close(this);
        }
    }

    public class PopupMenu : ItemsControl, IPopupControl
    {
        public void ClosePopup()
        {
            PopupHost.Close(this);
        }
    }

    internal static class PopupHost
    {
        public static void Open(UIElement child, UIElement target)
        {
            var popup = LogicalTreeHelper.GetParent(child) as Popup ?? new Popup { Child = child, StaysOpen = false };
            popup.PlacementTarget = target;
            popup.IsOpen = true;
        }

        public static void Close(DependencyObject child)
        {
            var popup = LogicalTreeHelper.GetParent(child) as Popup;
            if (popup != null)
                popup.IsOpen = false;
        }
    }

    public class BarItemLink : Button
    {
        public string BarItemName { get; set; }

        protected BarItem Item { get; private set; }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            Loaded += (s, a) =>
            {
                Item = Item ?? BarManager.FindItem(BarItemName);
                if (Item != null)
                    SetBinding(ContentProperty, new Binding("Content") { Source = Item });
            };
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (Item != null)
                Item.PerformClick();
        }
    }

    public class BarButtonItemLink : BarItemLink
    {
    }

    public class BarCheckItemLink : BarItemLink
    {
    }

    public class BarStaticItemLink : BarItemLink
    {
    }

    public class BarSplitButtonItemLink : BarItemLink
    {
        /// <summary>
        /// Each click raises the item's ItemClick and then opens its popup. In DevExpress, a split
        /// button opens its popup from its arrow part, while its main part only raises ItemClick.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            var item = Item as BarSplitButtonItem;
            if (item != null && item.PopupControl is UIElement)
                PopupHost.Open((UIElement)item.PopupControl, this);
        }
    }
}
