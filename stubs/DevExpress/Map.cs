// Stand-in for DevExpress.Xpf.Map: the map control, its layers, providers and vector items, with no
// tiles. Layers convert between screen and geographic points with the Web Mercator projection of
// their map's centre and zoom level; the map draws the vector layers' visible items as plain shapes
// at those points and raises an item's mouse events when the pointer is on it (CalcHitInfo).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Map
{
    public struct GeoPoint
    {
        public GeoPoint(double latitude, double longitude) : this()
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        public static bool operator ==(GeoPoint a, GeoPoint b) { return a.Latitude == b.Latitude && a.Longitude == b.Longitude; }
        public static bool operator !=(GeoPoint a, GeoPoint b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is GeoPoint && this == (GeoPoint)obj; }
        public override int GetHashCode() { return Latitude.GetHashCode() ^ Longitude.GetHashCode(); }
    }

    [ContentProperty("Layers")]
    public class MapControl : Control
    {
        public static readonly DependencyProperty CenterPointProperty = DependencyProperty.Register("CenterPoint", typeof(GeoPoint), typeof(MapControl),
            new FrameworkPropertyMetadata(new GeoPoint(), FrameworkPropertyMetadataOptions.AffectsRender));
        public static readonly DependencyProperty ZoomLevelProperty = DependencyProperty.Register("ZoomLevel", typeof(double), typeof(MapControl),
            new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsRender));

        private MapItem _itemUnderMouse;

        public MapControl()
        {
            Layers = new LayerCollection(this);
        }

        public GeoPoint CenterPoint { get { return (GeoPoint)GetValue(CenterPointProperty); } set { SetValue(CenterPointProperty, value); } }
        public double ZoomLevel { get { return (double)GetValue(ZoomLevelProperty); } set { SetValue(ZoomLevelProperty, value); } }
        public LayerCollection Layers { get; private set; }

        /// <summary>The dots, lines and shapes of the vector layers found at the point.</summary>
        public MapHitInfo CalcHitInfo(Point point)
        {
            var hit = new MapHitInfo();
            foreach (var layer in Layers.OfType<VectorLayer>().Reverse())
            {
                foreach (var item in layer.Items.OfType<MapShape>().Reverse())
                {
                    if (item.Visible && layer.Contains(item, point))
                        hit.Add(item);
                }
            }
            return hit;
        }

        /// <summary>The background takes the mouse; each vector layer's visible items are drawn in order.</summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Background ?? Brushes.Transparent, null, new Rect(RenderSize));
            foreach (var layer in Layers.OfType<VectorLayer>())
            {
                foreach (var item in layer.Items.OfType<MapShape>().Where(i => i.Visible))
                {
                    var points = item.GeoPoints().Select(layer.GeoToScreenPoint).ToList();
                    // HighlightStroke and HighlightStrokeStyle are never used in drawing here, so
                    // an item under the pointer looks the same as the others, unlike DevExpress.
                    var pen = item.Stroke == null ? null : new Pen(item.Stroke, item.StrokeStyle != null ? item.StrokeStyle.Thickness : 1);
                    var dot = item as MapDot;
                    if (dot != null && dot.ShapeKind == MapDotShapeKind.Rectangle)
                        drawingContext.DrawRectangle(dot.Fill, pen, new Rect(points[0].X - dot.Size / 2, points[0].Y - dot.Size / 2, dot.Size, dot.Size));
                    else if (dot != null)
                        drawingContext.DrawEllipse(dot.Fill, pen, points[0], dot.Size / 2, dot.Size / 2);
                    else if (item is MapRectangle)
                    {
                        var rectangle = (MapRectangle)item;
                        drawingContext.DrawRoundedRectangle(item.Fill, pen, new Rect(points[0], points[1]), rectangle.RadiusX, rectangle.RadiusY);
                        // Only a rectangle's Text attribute is drawn as its title here, and
                        // TitleOptions.Pattern is ignored, unlike DevExpress, which formats titles
                        // by that pattern.
                        var text = item.Attributes["Text"];
                        if (text != null && item.TitleOptions.Visible)
                            drawingContext.DrawText(new FormattedText(Convert.ToString(text.Value), System.Globalization.CultureInfo.CurrentUICulture, FlowDirection,
                                new Typeface(FontFamily, FontStyle, FontWeight, FontStretch), FontSize, Foreground ?? Brushes.Black), points[0]);
                    }
                    else if (points.Count > 0)
                    {
                        var geometry = new StreamGeometry();
                        using (var context = geometry.Open())
                        {
                            context.BeginFigure(points[0], item is MapPolygon, item is MapPolygon);
                            context.PolyLineTo(points.Skip(1).ToList(), true, false);
                        }
                        drawingContext.DrawGeometry(item is MapPolygon ? item.Fill : null, pen, geometry);
                    }
                }
            }
        }

        // The item on top at the point, a dot before the shape it lies on, as CalcHitInfo finds them.
        private MapItem ItemAt(Point point)
        {
            var hit = CalcHitInfo(point);
            return (MapItem)hit.MapDot ?? hit.Item;
        }

        // An item's events come before the map's own handlers, which do not run when an item's handler sets Handled.
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e) { RaiseOnItemAt(MouseLeftButtonDownEvent, e); }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e) { RaiseOnItemAt(MouseLeftButtonUpEvent, e); }

        protected override void OnMouseRightButtonUp(MouseButtonEventArgs e) { RaiseOnItemAt(MouseRightButtonUpEvent, e); }

        /// <summary>
        /// Mouse input here only reaches items and redraws the map; dragging or the wheel never
        /// pans or zooms it, unlike DevExpress's MapControl.
        /// </summary>
        private void RaiseOnItemAt(RoutedEvent kind, MouseButtonEventArgs e)
        {
            var item = ItemAt(e.GetPosition(this));
            if (item != null)
                item.RaiseMouseEvent(kind, e);
            InvalidateVisual();
        }

        /// <summary>Raises MouseLeave on the item the pointer left and MouseEnter on the one it came onto.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            var item = ItemAt(e.GetPosition(this));
            if (item != _itemUnderMouse)
            {
                if (_itemUnderMouse != null)
                    _itemUnderMouse.RaiseMouseEvent(MouseLeaveEvent, e);
                _itemUnderMouse = item;
                if (item != null)
                    item.RaiseMouseEvent(MouseEnterEvent, e);
            }
            InvalidateVisual();
        }
    }

    public class LayerCollection : Collection<LayerBase>
    {
        private readonly MapControl _map;

        public LayerCollection(MapControl map) { _map = map; }

        protected override void InsertItem(int index, LayerBase item)
        {
            item.Map = _map;
            base.InsertItem(index, item);
        }
    }

    public abstract class LayerBase : FrameworkElement
    {
        internal const double KilometresPerDegree = 6378.137 * Math.PI / 180;

        public MapControl Map { get; internal set; }

        private const double TileSize = 256;

        private double WorldSize { get { return TileSize * Math.Pow(2, Map != null ? Map.ZoomLevel : 1); } }

        private Point Project(GeoPoint point)
        {
            double sin = Math.Sin(point.Latitude * Math.PI / 180);
            return new Point((point.Longitude + 180) / 360 * WorldSize, (0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI)) * WorldSize);
        }

        private Point ScreenCentre { get { return Map != null ? new Point(Map.ActualWidth / 2, Map.ActualHeight / 2) : new Point(); } }

        public Point GeoToScreenPoint(GeoPoint point)
        {
            Point centre = Project(Map != null ? Map.CenterPoint : new GeoPoint());
            Point projected = Project(point);
            return new Point(projected.X - centre.X + ScreenCentre.X, projected.Y - centre.Y + ScreenCentre.Y);
        }

        public GeoPoint ScreenToGeoPoint(Point point)
        {
            Point centre = Project(Map != null ? Map.CenterPoint : new GeoPoint());
            double x = (point.X - ScreenCentre.X + centre.X) / WorldSize - 0.5;
            double y = 0.5 - (point.Y - ScreenCentre.Y + centre.Y) / WorldSize;
            return new GeoPoint(90 - 360 * Math.Atan(Math.Exp(-y * 2 * Math.PI)) / Math.PI, 360 * x);
        }

        /// <summary>The size in kilometres of a span of degrees at the point.</summary>
        public Size GeoToKilometersSize(GeoPoint anchorPoint, Size size)
        {
            return new Size(size.Width * KilometresPerDegree * Math.Cos(anchorPoint.Latitude * Math.PI / 180), size.Height * KilometresPerDegree);
        }
    }

    public class ImageTilesLayer : LayerBase
    {
        public static readonly DependencyProperty DataProviderProperty = DependencyProperty.Register("DataProvider", typeof(MapDataProviderBase), typeof(ImageTilesLayer));

        public MapDataProviderBase DataProvider { get { return (MapDataProviderBase)GetValue(DataProviderProperty); } set { SetValue(DataProviderProperty, value); } }

        /// <summary>
        /// Nothing in this stub raises ViewportChanged, unlike DevExpress, which raises it when the
        /// visible area changes.
        /// </summary>
        public event ViewportChangedEventHandler ViewportChanged;
    }

    public delegate void ViewportChangedEventHandler(object sender, ViewportChangedEventArgs e);

    public class ViewportChangedEventArgs : EventArgs
    {
    }

    public class InformationLayer : LayerBase
    {
        public static readonly DependencyProperty DataProviderProperty = DependencyProperty.Register("DataProvider", typeof(InformationDataProviderBase), typeof(InformationLayer));

        public InformationDataProviderBase DataProvider { get { return (InformationDataProviderBase)GetValue(DataProviderProperty); } set { SetValue(DataProviderProperty, value); } }
    }

    [ContentProperty("Items")]
    public class VectorLayer : LayerBase
    {
        public VectorLayer()
        {
            Items = new MapItemCollection();
            // Only adding or removing items redraws the map here; changing a shown item's
            // properties, such as Fill, Visible or Location, or its Points list, does not, unlike
            // DevExpress.
            Items.CollectionChanged += (s, e) => { if (Map != null) Map.InvalidateVisual(); };
        }

        public MapItemCollection Items { get; private set; }

        internal bool Contains(MapShape item, Point point)
        {
            var dot = item as MapDot;
            if (dot != null)
            {
                Point centre = GeoToScreenPoint(dot.Location);
                return (centre - point).Length <= dot.Size / 2;
            }
            var points = item.GeoPoints().Select(GeoToScreenPoint).ToList();
            if (item is MapRectangle)
                return new Rect(points[0], points[1]).Contains(point);
            if (item is MapPolygon && points.Count > 0)
                points.Add(points[0]);
            // within a few pixels of a segment; a polygon anywhere inside its ring too
            double reach = Math.Max(3, item.StrokeStyle != null ? item.StrokeStyle.Thickness / 2 : 0);
            bool inside = false;
            for (int i = 1; i < points.Count; i++)
            {
                Point a = points[i - 1], b = points[i];
                Vector ab = b - a;
                double along = ab.LengthSquared > 0 ? Math.Max(0, Math.Min(1, Vector.Multiply(point - a, ab) / ab.LengthSquared)) : 0;
                if ((a + along * ab - point).Length <= reach)
                    return true;
                if ((a.Y > point.Y) != (b.Y > point.Y) && point.X < a.X + (point.Y - a.Y) * ab.X / ab.Y)
                    inside = !inside;
            }
            return inside && item is MapPolygon;
        }
    }

    public enum BingMapKind
    {
        Area,
        Road,
        Hybrid
    }

    public abstract class MapDataProviderBase : DependencyObject
    {
    }

    public class BingMapDataProvider : MapDataProviderBase
    {
        public static readonly DependencyProperty KindProperty = DependencyProperty.Register("Kind", typeof(BingMapKind), typeof(BingMapDataProvider));
        public static readonly DependencyProperty BingKeyProperty = DependencyProperty.Register("BingKey", typeof(string), typeof(BingMapDataProvider));

        public BingMapKind Kind { get { return (BingMapKind)GetValue(KindProperty); } set { SetValue(KindProperty, value); } }
        public string BingKey { get { return (string)GetValue(BingKeyProperty); } set { SetValue(BingKeyProperty, value); } }
    }

    public abstract class InformationDataProviderBase : DependencyObject
    {
    }

    /// <summary>The stand-in reaches no search service, so no search completes.</summary>
    public class BingSearchDataProvider : InformationDataProviderBase
    {
        public static readonly DependencyProperty BingKeyProperty = DependencyProperty.Register("BingKey", typeof(string), typeof(BingSearchDataProvider));

        public string BingKey { get { return (string)GetValue(BingKeyProperty); } set { SetValue(BingKeyProperty, value); } }

        public event BingSearchCompletedEventHandler SearchCompleted;
    }

    public delegate void BingSearchCompletedEventHandler(object sender, BingSearchCompletedEventArgs e);

    public class BingSearchCompletedEventArgs : EventArgs
    {
        public SearchRequestResult RequestResult { get; set; }
    }

    public class SearchRequestResult
    {
        public List<LocationInformation> SearchResults { get; set; }
        public LocationInformation SearchRegion { get; set; }
    }

    public class LocationInformation
    {
        public GeoPoint Location { get; set; }
    }

    public class MapHitInfo
    {
        internal void Add(MapShape item)
        {
            if (Item == null) Item = item;
            if (item is MapDot && MapDot == null) MapDot = (MapDot)item;
            else if (item is MapLine && MapLine == null) MapLine = (MapLine)item;
            else if (item is MapPolyline && MapPolyline == null) MapPolyline = (MapPolyline)item;
            else if (item is MapPolygon && MapPolygon == null) MapPolygon = (MapPolygon)item;
        }

        /// <summary>The first item found: the one on top.</summary>
        internal MapShape Item { get; private set; }
        public MapDot MapDot { get; private set; }
        public MapLine MapLine { get; private set; }
        public MapPolyline MapPolyline { get; private set; }
        public MapPolygon MapPolygon { get; private set; }
        public bool InMapDot { get { return MapDot != null; } }
        public bool InMapLine { get { return MapLine != null; } }
        public bool InMapPolyline { get { return MapPolyline != null; } }
        public bool InMapPolygon { get { return MapPolygon != null; } }
    }

    public class MapDependencyObjectCollectionBase<T> : ObservableCollection<T> where T : DependencyObject
    {
    }

    public class MapItemAttribute : DependencyObject
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class MapItemAttributeCollection : MapDependencyObjectCollectionBase<MapItemAttribute>
    {
        public MapItemAttribute this[string name] { get { return this.FirstOrDefault(a => a.Name == name); } }
    }

    public class MapItemCollection : MapDependencyObjectCollectionBase<MapItem>
    {
    }

    public abstract class MapItem : DependencyObject
    {
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.Register("Visible", typeof(bool), typeof(MapItem), new PropertyMetadata(true));

        protected MapItem()
        {
            Attributes = new MapItemAttributeCollection();
        }

        public MapItemAttributeCollection Attributes { get; private set; }
        public bool Visible { get { return (bool)GetValue(VisibleProperty); } set { SetValue(VisibleProperty, value); } }

        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event MouseButtonEventHandler MouseRightButtonUp;
        public event MouseEventHandler MouseEnter;
        public event MouseEventHandler MouseLeave;

        internal void RaiseMouseEvent(RoutedEvent kind, MouseEventArgs e)
        {
            MouseEventHandler handler = kind == UIElement.MouseEnterEvent ? MouseEnter : kind == UIElement.MouseLeaveEvent ? MouseLeave : null;
            MouseButtonEventHandler buttonHandler = kind == UIElement.MouseLeftButtonDownEvent ? MouseLeftButtonDown
                : kind == UIElement.MouseLeftButtonUpEvent ? MouseLeftButtonUp : kind == UIElement.MouseRightButtonUpEvent ? MouseRightButtonUp : null;
            if (handler != null)
                handler(this, e);
            if (buttonHandler != null)
                buttonHandler(this, (MouseButtonEventArgs)e);
        }
    }

    public class StrokeStyle : DependencyObject
    {
        public static readonly DependencyProperty ThicknessProperty = DependencyProperty.Register("Thickness", typeof(double), typeof(StrokeStyle), new PropertyMetadata(1.0));

        public double Thickness { get { return (double)GetValue(ThicknessProperty); } set { SetValue(ThicknessProperty, value); } }
    }

    public class ShapeTitleOptions : DependencyObject
    {
        public static readonly DependencyProperty PatternProperty = DependencyProperty.Register("Pattern", typeof(string), typeof(ShapeTitleOptions));
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.RegisterAttached("Visible", typeof(bool), typeof(ShapeTitleOptions), new PropertyMetadata(true));

        public string Pattern { get { return (string)GetValue(PatternProperty); } set { SetValue(PatternProperty, value); } }
        public bool Visible { get { return (bool)GetValue(VisibleProperty); } set { SetValue(VisibleProperty, value); } }
    }

    public abstract class MapShape : MapItem
    {
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(MapShape));
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(MapShape));
        public static readonly DependencyProperty StrokeStyleProperty = DependencyProperty.Register("StrokeStyle", typeof(StrokeStyle), typeof(MapShape));
        public static readonly DependencyProperty HighlightStrokeProperty = DependencyProperty.Register("HighlightStroke", typeof(Brush), typeof(MapShape));
        public static readonly DependencyProperty HighlightStrokeStyleProperty = DependencyProperty.Register("HighlightStrokeStyle", typeof(StrokeStyle), typeof(MapShape));
        public static readonly DependencyProperty TitleOptionsProperty = DependencyProperty.Register("TitleOptions", typeof(ShapeTitleOptions), typeof(MapShape));

        public Brush Fill { get { return (Brush)GetValue(FillProperty); } set { SetValue(FillProperty, value); } }
        public Brush Stroke { get { return (Brush)GetValue(StrokeProperty); } set { SetValue(StrokeProperty, value); } }
        public StrokeStyle StrokeStyle { get { return (StrokeStyle)GetValue(StrokeStyleProperty); } set { SetValue(StrokeStyleProperty, value); } }
        public Brush HighlightStroke { get { return (Brush)GetValue(HighlightStrokeProperty); } set { SetValue(HighlightStrokeProperty, value); } }
        public StrokeStyle HighlightStrokeStyle { get { return (StrokeStyle)GetValue(HighlightStrokeStyleProperty); } set { SetValue(HighlightStrokeStyleProperty, value); } }

        public ShapeTitleOptions TitleOptions
        {
            get
            {
                var options = (ShapeTitleOptions)GetValue(TitleOptionsProperty);
                if (options == null)
                    SetValue(TitleOptionsProperty, options = new ShapeTitleOptions());
                return options;
            }
            set { SetValue(TitleOptionsProperty, value); }
        }

        internal abstract IEnumerable<GeoPoint> GeoPoints();
    }

    public enum MapDotShapeKind
    {
        Circle,
        Rectangle
    }

    public class MapDot : MapShape
    {
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location", typeof(GeoPoint), typeof(MapDot));
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register("Size", typeof(double), typeof(MapDot), new PropertyMetadata(5.0));
        public static readonly DependencyProperty ShapeKindProperty = DependencyProperty.Register("ShapeKind", typeof(MapDotShapeKind), typeof(MapDot));

        public GeoPoint Location { get { return (GeoPoint)GetValue(LocationProperty); } set { SetValue(LocationProperty, value); } }
        public double Size { get { return (double)GetValue(SizeProperty); } set { SetValue(SizeProperty, value); } }
        public MapDotShapeKind ShapeKind { get { return (MapDotShapeKind)GetValue(ShapeKindProperty); } set { SetValue(ShapeKindProperty, value); } }

        internal override IEnumerable<GeoPoint> GeoPoints() { yield return Location; }
    }

    public class MapLine : MapShape
    {
        public static readonly DependencyProperty Point1Property = DependencyProperty.Register("Point1", typeof(GeoPoint), typeof(MapLine));
        public static readonly DependencyProperty Point2Property = DependencyProperty.Register("Point2", typeof(GeoPoint), typeof(MapLine));

        public GeoPoint Point1 { get { return (GeoPoint)GetValue(Point1Property); } set { SetValue(Point1Property, value); } }
        public GeoPoint Point2 { get { return (GeoPoint)GetValue(Point2Property); } set { SetValue(Point2Property, value); } }

        internal override IEnumerable<GeoPoint> GeoPoints() { return new[] { Point1, Point2 }; }
    }

    public abstract class MapShapeWithPoints : MapShape
    {
        protected MapShapeWithPoints()
        {
            Points = new List<GeoPoint>();
        }

        public List<GeoPoint> Points { get; private set; }

        internal override IEnumerable<GeoPoint> GeoPoints() { return Points; }
    }

    public class MapPolyline : MapShapeWithPoints
    {
    }

    public class MapPolygon : MapShapeWithPoints
    {
    }

    public class MapRectangle : MapShape
    {
        public static readonly DependencyProperty LocationProperty = DependencyProperty.Register("Location", typeof(GeoPoint), typeof(MapRectangle));

        public GeoPoint Location { get { return (GeoPoint)GetValue(LocationProperty); } set { SetValue(LocationProperty, value); } }
        public double RadiusX { get; set; }
        public double RadiusY { get; set; }
        /// <summary>In kilometres.</summary>
        public double Width { get; set; }
        /// <summary>In kilometres.</summary>
        public double Height { get; set; }

        /// <summary>The top-left corner and the opposite one, its kilometres turned back into degrees.</summary>
        internal override IEnumerable<GeoPoint> GeoPoints()
        {
            yield return Location;
            yield return new GeoPoint(Location.Latitude - Height / LayerBase.KilometresPerDegree,
                Location.Longitude + Width / (LayerBase.KilometresPerDegree * Math.Cos(Location.Latitude * Math.PI / 180)));
        }
    }
}
