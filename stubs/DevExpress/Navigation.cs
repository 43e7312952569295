// Stand-in for DevExpress.Xpf.Navigation: the tile bar on ItemsControl, its items on ContentControl;
// an item's flyout shows its FlyoutContentTemplate in a popup under the tile.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace DevExpress.Xpf.Navigation
{
    public class TileBar : ItemsControl
    {
        public static readonly DependencyProperty ItemSpacingProperty = DependencyProperty.Register("ItemSpacing", typeof(double), typeof(TileBar));

        public double ItemSpacing { get { return (double)GetValue(ItemSpacingProperty); } set { SetValue(ItemSpacingProperty, value); } }

        /// <summary>Closes the flyout of every item of the bar.</summary>
        public void CloseFlyout()
        {
            // Only entries of Items that are themselves TileBarItem objects are closed; items that
            // come from a bound ItemsSource are data objects, not tiles, and are skipped.
            foreach (var item in Items)
            {
                var tile = item as TileBarItem;
                if (tile != null)
                    tile.IsFlyoutOpen = false;
            }
        }
    }

    public class TileBarItem : ContentControl
    {
        public static readonly DependencyProperty FlyoutContentTemplateProperty = DependencyProperty.Register("FlyoutContentTemplate", typeof(DataTemplate), typeof(TileBarItem));
        public static readonly DependencyProperty TileGlyphProperty = DependencyProperty.Register("TileGlyph", typeof(ImageSource), typeof(TileBarItem));

        public DataTemplate FlyoutContentTemplate { get { return (DataTemplate)GetValue(FlyoutContentTemplateProperty); } set { SetValue(FlyoutContentTemplateProperty, value); } }
        public ImageSource TileGlyph { get { return (ImageSource)GetValue(TileGlyphProperty); } set { SetValue(TileGlyphProperty, value); } }
        private Popup _flyout;

        /// <summary>Opens or closes the popup under the tile, held as the item's logical child.</summary>
        public bool IsFlyoutOpen
        {
            get { return _flyout != null && _flyout.IsOpen; }
            set
            {
                if (value && _flyout == null)
                {
                    // The popup is built once, at the first opening, and reads
                    // FlyoutContentTemplate only then, so a template set or changed after that
                    // first opening is not shown.
                    _flyout = new Popup { Child = new ContentPresenter { ContentTemplate = FlyoutContentTemplate }, PlacementTarget = this, Placement = PlacementMode.Bottom, StaysOpen = false };
                    AddLogicalChild(_flyout);
                }
                if (_flyout != null)
                    _flyout.IsOpen = value;
            }
        }

        public event EventHandler Click;

        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            IsFlyoutOpen = FlyoutContentTemplate != null && !IsFlyoutOpen;
            if (Click != null)
                Click(this, EventArgs.Empty);
        }
    }
}
