using AerialMeasurement.Data;
using AerialMeasurement.Utilities;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Map;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace AerialMeasurement
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        // Member Variables

        private FigureType _currentFigureDrawn; // holds the current shape which is selected on the menu
        private MapShape _shapeBeingDrawn; // holds the last Shape which is being drawn
        private MapDot _lastMapDot;// holds the last MapDot which was drawn
        private MapShape _shapeBeingMoved; // holds the last shape which its move initiated 
        private Point moveInitialPoint; // holds the point when the move of the shape was intiated

        private ActionType _currentActionTaken; // holds the current action taken on the map
        private ActionType previousActionTaken = ActionType.None; // holds the last action taken on the map
        private Stopwatch mapMouseClickTimer = new Stopwatch(); // timer for single and double mouse clicks on the map
        private ContextMenu contextMenu;
        private string shapeNameToDelete; // used for storing which shape should be deleted (for stopping the changing value of 'shape as ApplicationShape' due to hovering)

        MapRectangle lblEndDrawing;

        private Stopwatch polygonInsideLeftClickTimer = new Stopwatch();
        private bool isDotDrawnInsidePolygon = false;

        private Cursor previousCursor = Cursors.Arrow; // holds the cursor before the last mode began
        private int lastUsedFigureNumber = 1; // number used for naming the next figure

        // Properties

        public ActionType CurrentActionTaken
        {
            get { return _currentActionTaken; }
            set
            {
                _currentActionTaken = value;

                // The cursor follows the mode: a cross for Draw, a hand for Delete and an arrow
                // otherwise.
                if (_currentActionTaken == ActionType.DrawingShape)
                    Cursor = Cursors.Cross;
                else if (_currentActionTaken == ActionType.Delete)
                    Cursor = Cursors.Hand;
                else
                    Cursor = Cursors.Arrow;

                RaisePropertyChanged("FigureMenuItemOpacity");
                RaisePropertyChanged("DeleteMenuItemOpacity");
            }
        }

        public double FigureMenuItemOpacity
        {
            get
            {
                // Figure is dimmed to half opacity while drawing or moving.
                if (_currentActionTaken != ActionType.DrawingShape && _currentActionTaken != ActionType.Move)
                    return 1;
                return 0.5;
            }
        }

        public double DeleteMenuItemOpacity
        {
            get
            {
                // Edit is dimmed to half opacity only in Delete mode.
                if (_currentActionTaken != ActionType.Delete)
                    return 1;
                return 0.5;
            }
        }

        ResourceManager resourceManager =
            new ResourceManager("AerialMeasurement.Properties.Resources",
            System.Reflection.Assembly.GetExecutingAssembly());

        // Event Handlers for window 

        public MainWindow()
        {
            InitializeComponent();
            DataContext = this;
        }

        private void AerialMeasurement_Loaded(object sender, RoutedEventArgs e)
        {
            // The unit is taken from the culture resource only when no saved settings could be
            // loaded.
            if(!Config.LoadSettings())
                Config.UnitType = (UnitType)Enum.Parse(typeof(UnitType), resourceManager.GetCultureStringValue("SETTINGS_UNIT"), true);

            speWidth.Value = Config.LineThickness;
            cpiColor.Color = Config.LineFillColor;
            cmbUnits.SelectedItem = Config.UnitType;
            _currentFigureDrawn = Config.LastDrawingFigureType;

            AddEndDrawingLabel();
            // Drawing mode is resumed with the figure type saved at the last close.
            BeginMode(ActionType.DrawingShape, _currentFigureDrawn);
        }

        // store last figure drawn on the window close
        private void AerialMeasurement_Closing(object sender, CancelEventArgs e)
        {
            // The figure type is saved on close so that the next start can resume it.
            Config.LastDrawingFigureType = _currentFigureDrawn;
            Config.SaveSettings();
        }

        // Event Handlers for map
        
        // create context menu for the map

        private void mapControl_Loaded(object sender, RoutedEventArgs e)
        {
            contextMenu = new System.Windows.Controls.ContextMenu();
            System.Windows.Controls.MenuItem menuItem = new System.Windows.Controls.MenuItem();
            menuItem.Click += miDelete_Click;
            menuItem.Name = "miDelete";
            menuItem.Header = "Delete";           
            contextMenu.Items.Add(menuItem);
        }

        // start timer for successful click

        private void mapControl_MouseDownClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // This only starts the timer in Draw mode; setting the property again re-applies the
            // cross cursor and menu opacity.
            if (_currentActionTaken == ActionType.DrawingShape)
            {
                CurrentActionTaken = ActionType.DrawingShape;

                mapMouseClickTimer.Reset();
                mapMouseClickTimer.Start();
            }
        }

        // end the draw mode on mouse right button down

        private void mapControl_MouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            EndMode(ActionType.None);
        }
        
        // double click event for undoing last step

        private void mapControl_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (_shapeBeingDrawn != null)
            {
                UndoLastStep();
                EndMode(ActionType.DrawingShape);

                //set the cursor to cross again (edit mode is lasted since it was on the menu but the draw mode is ended on the map left mouse up)
                _currentActionTaken = ActionType.DrawingShape;
                Cursor = Cursors.Cross; 
            }

        }

        // remove the last dot of the shape being drawn, or the whole shape if it has no more points to give up

        private void UndoLastStep()
        {
            string shapeName = _shapeBeingDrawn.Name();

            // Dots are filtered out because they carry their own Name attribute; SingleOrDefault
            // throws if two non-dot items share a name.
            MapItem shapeItem = (vectorLayer.Items.Where(i => i.GetType() != typeof(MapDot)))
                .SingleOrDefault(o => o.Attributes["Name"].Value.ToString() == shapeName);

            if (shapeItem != null)
            {
                if (shapeItem.GetType() == typeof(MapPolygon))
                {
                    MapPolygon polygon = shapeItem as MapPolygon;

                    // A shape with one point has no vertex left to remove, so the whole shape and
                    // its dots are deleted instead.
                    if (polygon.Points.Count > 1)
                    {
                        // Remove(Points[Count - 1]) removes the first point equal to the last one,
                        // which is a different vertex when the shape contains a repeated location.
                        polygon.Points.Remove(polygon.Points[polygon.Points.Count - 1]);
                        (vectorLayer.Items as MapItemCollection).Remove(_lastMapDot);
                        // This keeps the shape's dot list in step with the layer, so that a later
                        // DeleteShape does not try to remove a dot that is already gone.
                        MapDetail.ShapeDotMappings[shapeName].Remove(_lastMapDot.Name());
                        CalculateShapeSpecs(polygon);
                    }
                    else
                        DeleteShape(shapeName);
                }
                else if (shapeItem.GetType() == typeof(MapPolyline))
                {
                    MapPolyline polyline = shapeItem as MapPolyline;

                    if (polyline.Points.Count > 1)
                    {
                        polyline.Points.Remove(polyline.Points[polyline.Points.Count - 1]);
                        (vectorLayer.Items as MapItemCollection).Remove(_lastMapDot);
                        MapDetail.ShapeDotMappings[shapeName].Remove(_lastMapDot.Name());
                        CalculateShapeSpecs(polyline);
                    }
                    else
                        DeleteShape(shapeName);
                }
                else if (shapeItem.GetType() == typeof(MapLine))
                {
                    DeleteShape(shapeName);
                }
            }
            else
                (vectorLayer.Items as MapItemCollection).Remove(_lastMapDot);
        }

        // mouse up on map actions
        private void mapControl_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {          
            if (_currentActionTaken == ActionType.Move && _shapeBeingMoved != null)
            { 
                DoShapeMove(e);
                CalculateShapeSpecs(_shapeBeingMoved);
                EndMode();
            }
            
            // timer is started on the mouse down and checked here when mouse gets up to return whether it is a click or not (click is successful when under 200 milisecond, allowing small movements)
            // if the successful click happened after edit menu (_currentActionTaken has just changed to Draw) then don't draw the shape, just return control to user
     
            else if (mapMouseClickTimer.IsRunning && _currentActionTaken == ActionType.DrawingShape)
            { 
                mapMouseClickTimer.Stop();

                // A click counts only when the button is held for at most 200 ms, so a longer
                // press, such as a drag to pan the map, adds no dot.
                if (mapMouseClickTimer.ElapsedMilliseconds <= 200)
                    DrawShape(e);
            }
            else // e.g. if user was in move mode and dragged the mouse over a shape, end the move mode on mouse up
                EndMode();
        }

        // mouse move on map actions

        private void mapControl_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // move a shape when left mouse button is hold down and being dragged
            if (e.LeftButton == MouseButtonState.Pressed && _currentActionTaken == ActionType.Move && _shapeBeingMoved != null)
            {
                DoShapeMove(e);
                
                // redefine the initial point so the shape can be moved continously
                moveInitialPoint = e.GetPosition(mapControl);

                // hide the label if the shape which flashing label belongs moved by replacing it with another
                popLabel.IsOpen = false;
            }
        }

        // method for move desired shape when left mouse is down and move

        private void DoShapeMove(MouseEventArgs e)
        {
            GeoPoint geoPoint = vectorLayer.ScreenToGeoPoint(e.GetPosition(mapControl));

            if (_shapeBeingMoved.GetType() == typeof(MapDot))
            {
                MoveAssosiatedShapeForDot(geoPoint, _shapeBeingMoved as MapDot); // changed the location of dot

                (_shapeBeingMoved as MapDot).Location = geoPoint;
            }
            else if (_shapeBeingMoved.GetType() == typeof(MapPolygon))
            {
                MapPolygon mapPolygon = _shapeBeingMoved as MapPolygon;

                for (int i = 0; i < mapPolygon.Points.Count; i++)
                {
                    MapDot mapDot = GetDotFromVectorLayerUsingLocation(mapPolygon.Points[i]);

                    // The dot is looked up by the vertex's old location before the vertex is
                    // changed, so the lookup must come first; reversing the two lines would search
                    // for a location no dot has yet.
                    mapPolygon.Points[i] = CalculateNewGeoPoint(mapPolygon.Points[i], e.GetPosition(mapControl));
                    mapDot.Location = mapPolygon.Points[i];
                }

                // Points[1] is read here, so this throws for a polygon with a single point; the
                // same holds for the polyline branch below.
                UpdateEndDrawingLabelLocation(mapPolygon.Points[0], mapPolygon.Points[1]);
            }
            else if (_shapeBeingMoved.GetType() == typeof(MapPolyline))
            {
                MapPolyline mapPolyline = _shapeBeingMoved as MapPolyline;

                for (int i = 0; i < mapPolyline.Points.Count; i++)
                {
                    MapDot mapDot = GetDotFromVectorLayerUsingLocation(mapPolyline.Points[i]);
                    mapPolyline.Points[i] = CalculateNewGeoPoint(mapPolyline.Points[i], e.GetPosition(mapControl));
                    mapDot.Location = mapPolyline.Points[i];
                }

                UpdateEndDrawingLabelLocation(mapPolyline.Points[0], mapPolyline.Points[1]);
            }
            else if (_shapeBeingMoved.GetType() == typeof(MapLine))
            {
                MapLine mapLine = _shapeBeingMoved as MapLine;

                MapDot mapDot1 = GetDotFromVectorLayerUsingLocation(mapLine.Point1);
                mapLine.Point1 = CalculateNewGeoPoint(mapLine.Point1, e.GetPosition(mapControl));
                mapDot1.Location = mapLine.Point1;

                MapDot mapDot2 = GetDotFromVectorLayerUsingLocation(mapLine.Point2);
                mapLine.Point2 = CalculateNewGeoPoint(mapLine.Point2, e.GetPosition(mapControl));
                mapDot2.Location = mapLine.Point2;
            }
        }

        // provider event handlers

        // after the first search for preliminary is completed, flyto this position on the map

        private void BingSearchDataProvider_SearchCompleted(object sender, BingSearchCompletedEventArgs e)
        {
            if (e.RequestResult.SearchResults.Count != 0)
                mapControl.CenterPoint = e.RequestResult.SearchRegion.Location;

            // The zoom is set even when the search finds nothing, so the map keeps its centre but
            // still zooms in.
            mapControl.ZoomLevel = 20;
        }
       
        // resize the end drawing label according to the viewport change

        private void imageTilesLayer_ViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            SetEndDrawingLabelWidthHeight();
        }

        // Event Handlers for Tile Bar

        // cancel the delete or draw mode when a main menu button is clicked

        private void tbiSettings_Click(object sender, EventArgs e)
        {
            EndMode();
        }

        // menu options of figures
        private void PolygonTileBarItem_Click(object sender, EventArgs e)
        {
            BeginMode(ActionType.DrawingShape, FigureType.Polygon);
        }

        private void LineTileBarItem_Click(object sender, EventArgs e)
        {
            BeginMode(ActionType.DrawingShape, FigureType.Line);
        }

        private void PolylineTileBarItem_Click(object sender, EventArgs e)
        {
            BeginMode(ActionType.DrawingShape, FigureType.Polyline);
        }

        // clear all figures with confirmation popup
        private void tbiClearAll_Click(object sender, EventArgs e)
        {
            tbMenu.CloseFlyout();

            MessageBoxResult result = DXMessageBox.Show(resourceManager.GetCultureStringValue("WINDOW_CONFIRMATION_DELETEALL"),
                resourceManager.GetCultureStringValue("WINDOW_HEADER_DELETEALL"),
                MessageBoxButton.YesNo);

            if (result == MessageBoxResult.Yes)
            {
                (vectorLayer.Items as MapItemCollection).Clear();
                (endDrawingVectorLayer.Items as MapItemCollection).Clear();

                MapDetail.ShapeDotMappings.Clear();
                MapDetail.ShapeLabelMappings.Clear();
            }
        }

        // exit the application with confirmation popup
        private void tbiExit_Click(object sender, EventArgs e)
        {          
            MessageBoxResult result = DXMessageBox.Show(resourceManager.GetCultureStringValue("WINDOW_CONFIRMATION_EXIT"),
                resourceManager.GetCultureStringValue("WINDOW_HEADER_EXIT"), MessageBoxButton.YesNo);

            if (result == MessageBoxResult.Yes)
                Application.Current.Shutdown();
        }

        // open popup for color edit
        private void tbiColor_Click(object sender, EventArgs e)
        {
            popColor.IsOpen = true;
        }


        // open popup for width edit (of line and polygon border)
        private void tbiWidth_Click(object sender, EventArgs e)
        {
            popWidth.IsOpen = true;
        }

         // OK and Cancel button for width popup 

        private void btnWidthOK_Click(object sender, RoutedEventArgs e)
        {
            Config.LineThickness = Convert.ToInt32(speWidth.Value);
            Config.SaveSettings();
            popWidth.IsOpen = false;

            tbMenu.CloseFlyout();
        }

        private void btnWidthCancel_Click(object sender, RoutedEventArgs e)
        {
            popWidth.IsOpen = false;
            tbMenu.CloseFlyout();
        }


        // OK and Cancel button for color popup
        private void btnColorOK_Click(object sender, RoutedEventArgs e)
        {
            Config.LineFillColor = cpiColor.Color;
            Config.SaveSettings();
            popColor.IsOpen = false;

            tbMenu.CloseFlyout();
        }

        private void btnColorCancel_Click(object sender, RoutedEventArgs e)
        {
            popColor.IsOpen = false;
            tbMenu.CloseFlyout();
        }


        // delete menu option
        private void tbiDelete_Click(object sender, EventArgs e)
        {
            EndMode();
            tbMenu.CloseFlyout();
            BeginMode(ActionType.Delete);
        }

        // open popup for unit edit
        private void tbiUnit_Click(object sender, EventArgs e)
        {
            popUnit.IsOpen = true;
        }

        
        // OK and Cancel buttons for unit popup

        private void btnUnitOK_Click(object sender, RoutedEventArgs e)
        {
            // Parsing with ignoreCase true accepts the enum names from the combo box whatever
            // their case; nothing is selected, a null SelectedItem throws here.
            Config.UnitType = (UnitType)Enum.Parse(typeof(UnitType), cmbUnits.SelectedItem.ToString(), true);

            // Each item is cast to MapShape; MapDot shares this layer and is skipped by the type
            // check below.
            foreach (MapShape shape in vectorLayer.Items as MapItemCollection)
            {
                if (shape.GetType() == typeof(MapLine) || shape.GetType() == typeof(MapPolygon) || shape.GetType() == typeof(MapPolyline))
                {
                    CalculateShapeSpecs(shape); // change the label text regarding with the Unit type selected
                }
            }

            Config.SaveSettings();
            popUnit.IsOpen = false;

            tbMenu.CloseFlyout();
        }

        private void btnUnitCancel_Click(object sender, RoutedEventArgs e)
        {
            popUnit.IsOpen = false;
            tbMenu.CloseFlyout();
        }
        
        // Event Handlers for Context Menu

        // delete single shape on context menu

        private void miDelete_Click(object sender, RoutedEventArgs e)
        {
            // The backing field is set directly, so the cursor and menu opacity are not updated
            // here.
            _currentActionTaken = ActionType.Delete;
            DeleteShape(shapeNameToDelete);
        }

        // Logic Methods

        private void DrawShape(System.Windows.Input.MouseButtonEventArgs e)
        {           
            MapDot mapDot = AddMapDot(e); // get the mapdot on the screen click position and set similar shape type

            _lastMapDot = mapDot;

            // for every shape, after adding a dot on the screen, call respective method. if the shape is just beginning to be drawn then isAdd is trur
            // in this case create a shape otherwise add a new dot to the shape's location collection and refresh the shape

            if (_currentFigureDrawn == FigureType.Line)
            {
                if (_shapeBeingDrawn != null && _shapeBeingDrawn.GetType() == typeof(MapLine))
                {
                    AddEditMapLine(mapDot, false);
                    // A line is complete after two dots, so draw mode ends at once; polylines and
                    // polygons go on until a right click or double click.
                    EndMode();
                }
                else
                {
                    _shapeBeingDrawn = AddEditMapLine(mapDot, true);
                }
            }
            else if (_currentFigureDrawn == FigureType.Polyline)
            {
                if (_shapeBeingDrawn != null && _shapeBeingDrawn.GetType() == typeof(MapPolyline))
                {
                    AddEditPolyline(mapDot, false);                  
                }
                else
                {
                    _shapeBeingDrawn = AddEditPolyline(mapDot, true);
                }
            }
            else if (_currentFigureDrawn == FigureType.Polygon)
            {
                if (_shapeBeingDrawn != null && _shapeBeingDrawn.GetType() == typeof(MapPolygon))
                {
                    AddEditPolygon(mapDot, false);
                }
                else
                {
                    _shapeBeingDrawn = AddEditPolygon(mapDot, true);
                }
            }
        }

        private MapDot AddMapDot(System.Windows.Input.MouseButtonEventArgs e)
        {
            GeoPoint geoPoint = vectorLayer.ScreenToGeoPoint(e.GetPosition(mapControl));

            MapDot mapDot = new MapDot() { Size = Config.DotSize, ShapeKind = Config.DotKind};
            mapDot.Fill = new SolidColorBrush(Config.DotFillColor);
            mapDot.StrokeStyle = new StrokeStyle { Thickness = 2 };
            mapDot.Stroke = new SolidColorBrush(Colors.White);

            (mapDot.Attributes as MapDependencyObjectCollectionBase<MapItemAttribute>).Add(GetMapShapeNameAttribute(FigureType.Dot));

            mapDot.Location = geoPoint;
            mapDot.MouseLeftButtonDown += shape_MouseLeftButtonDown;         
            mapDot.MouseRightButtonUp += shape_MouseRightButtonUp;
            mapDot.MouseEnter += shape_MouseEnter;
            mapDot.MouseLeave += shape_MouseLeave;            

            (vectorLayer.Items as MapItemCollection).Add(mapDot);

            return mapDot;
        }

        private MapLine AddEditMapLine(MapDot mapDot, bool isAdd)
        {
            MapLine mapLine = null;

            if (isAdd) 
            {
                mapLine = new MapLine(); // begin drawing the shape (after the first user's click)

                // The line starts with both ends on the first dot and gets its style, events and
                // length only on the second click, so a one-click line cannot be hovered or
                // dragged.
                mapLine.Point1 = mapLine.Point2 = mapDot.Location;
                (mapLine.Attributes as MapDependencyObjectCollectionBase<MapItemAttribute>).Add(GetMapShapeNameAttribute(FigureType.Line));
                (vectorLayer.Items as MapItemCollection).Add(mapLine);               
            }
            else
            {
                mapLine = _shapeBeingDrawn as MapLine; // update the shape (after the second user's click)

                mapLine.StrokeStyle = new StrokeStyle() { Thickness = Config.LineThickness }; ;
                mapLine.Stroke = new SolidColorBrush(Config.LineFillColor);
                mapLine.HighlightStrokeStyle = new StrokeStyle() { Thickness = Config.LineHighlightThickness };
                mapLine.HighlightStroke = new SolidColorBrush(Config.LineHighlightColor);
                mapLine.Point2 = mapDot.Location;                

                mapLine.MouseLeftButtonDown += shape_MouseLeftButtonDown;
                mapLine.MouseRightButtonUp += shape_MouseRightButtonUp;
                mapLine.MouseEnter += shape_MouseEnter;
                mapLine.MouseLeave += shape_MouseLeave;

                CalculateShapeSpecs(mapLine);

            }

            AddShapeDotMapping(mapLine, mapDot);

            return mapLine;
        }

        private MapPolyline AddEditPolyline(MapDot mapDot, bool isAdd) 
        {
            MapPolyline mapPolyline = null;

            if (isAdd)
            {
                mapPolyline = new MapPolyline(); // begin drawing the shape (after the first user's click)

                (mapPolyline.Attributes as MapDependencyObjectCollectionBase<MapItemAttribute>).Add(GetMapShapeNameAttribute(FigureType.Polyline));
                mapPolyline.StrokeStyle = new StrokeStyle() { Thickness = Config.LineThickness }; ;
                mapPolyline.Stroke = new SolidColorBrush(Config.LineFillColor);
                mapPolyline.HighlightStrokeStyle = new StrokeStyle() { Thickness = Config.LineHighlightThickness };
                mapPolyline.HighlightStroke = new SolidColorBrush(Config.LineHighlightColor);
                mapPolyline.MouseLeftButtonDown += shape_MouseLeftButtonDown;
                
                mapPolyline.Points.Add(mapDot.Location);

                mapPolyline.MouseRightButtonUp += shape_MouseRightButtonUp;
                mapPolyline.MouseEnter += shape_MouseEnter;
                mapPolyline.MouseLeave += shape_MouseLeave;

                (vectorLayer.Items as MapItemCollection).Add(mapPolyline);
                // This sets the Specifications attribute even for a single point; the measurement
                // text stays empty until there is a second point.
                CalculateShapeSpecs(mapPolyline);

            }
            else
            {
                mapPolyline = _shapeBeingDrawn as MapPolyline; // update the shape (after the second user's click)

                mapPolyline.Points.Add(mapDot.Location);
                CalculateShapeSpecs(mapPolyline);
                UpdateEndDrawingLabelLocation(mapPolyline.Points[0], mapPolyline.Points[1]);
            }

            AddShapeDotMapping(mapPolyline, mapDot);

            return mapPolyline;
        }

        private MapPolygon AddEditPolygon(MapDot mapDot, bool isAdd)
        {
            MapPolygon mapPolygon = null;

            if (isAdd)
            {
                mapPolygon = new MapPolygon(); // begin drawing the shape (after the first user's click)

                (mapPolygon.Attributes as MapDependencyObjectCollectionBase<MapItemAttribute>).Add(GetMapShapeNameAttribute(FigureType.Polygon));
                mapPolygon.StrokeStyle = new StrokeStyle() { Thickness = Config.LineThickness };;
                mapPolygon.Stroke = new SolidColorBrush(Config.LineFillColor);
                mapPolygon.HighlightStrokeStyle = new StrokeStyle() { Thickness = Config.LineHighlightThickness };
                mapPolygon.HighlightStroke = new SolidColorBrush(Config.LineHighlightColor);
                mapPolygon.Fill = new SolidColorBrush(Config.PolygonFillColor);

                mapPolygon.Points.Add(mapDot.Location);
                mapPolygon.MouseLeftButtonDown += shape_MouseLeftButtonDown;
                mapPolygon.MouseLeftButtonUp += polygon_MouseLeftButtonUp; // polygon has the same properties with other shapes but there are mapdots drawn inside it.
                mapPolygon.MouseRightButtonUp += shape_MouseRightButtonUp; // since mapdots have the eventhandler for shape_mouselefttbuttondown and mouserightbuttonup
                mapPolygon.MouseEnter += shape_MouseEnter; // methods when right button is down on the mapdot:delete and left button down on the mapdot: move
                mapPolygon.MouseLeave += shape_MouseLeave; // these methods should be overidden if another shape is being on the screen
                
                (vectorLayer.Items as MapItemCollection).Add(mapPolygon);
                CalculateShapeSpecs(mapPolygon);

            }
            else
            {
                mapPolygon = _shapeBeingDrawn as MapPolygon; // update the shape (after the second user's click)

                mapPolygon.Points.Add(mapDot.Location);
                CalculateShapeSpecs(mapPolygon);
                UpdateEndDrawingLabelLocation(mapPolygon.Points[0], mapPolygon.Points[1]);
            }

            AddShapeDotMapping(mapPolygon, mapDot);

            return mapPolygon;
        }

        // if dot is drawn inside polygon,the event is bubbled up to polygon since it is nearer the drawing area, 
        //so when the polygon is already drawn but the user wants to continue drawing, instead of continuining, it allows to move it since polygon's shape_mouseleftbuttondown is triggered.
        // fix this given problem where the polygon hijacks others'events. if dot is drawn inside polygon, leave it for being disctinct stop for a while then click again. If timer fires, make this method stops the trigger.

        private void polygon_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (isDotDrawnInsidePolygon && polygonInsideLeftClickTimer.IsRunning)
            {
                polygonInsideLeftClickTimer.Stop();

                // A release within 100 ms of the press inside a polygon is taken as a drawing
                // click; a longer hold is left to the move handling instead.
                if (polygonInsideLeftClickTimer.ElapsedMilliseconds < 100) // the stop is less than 0.1 sec, 
                {
                    DrawShape(e);
                    isDotDrawnInsidePolygon = false;
                    EndMode();

                    // Marking the event handled keeps it from bubbling to mapControl_MouseUp,
                    // which would otherwise treat the same release again.
                    e.Handled = true; // stop the method caller event from being bubbled
                }
            }
        }

        // method for calculate specs of a shape during editing 

        private void CalculateShapeSpecs(MapShape shape)
        {
            if (shape.GetType() == typeof(MapPolygon))
                CalculatePolygonArea(shape as MapPolygon);

            else if (shape.GetType() == typeof(MapPolyline))
                CalculatePolylineLength(shape as MapPolyline);

            else if (shape.GetType() == typeof(MapLine))
                CalculateLineLength(shape as MapLine);
        }

        // add the dictionary of shape names(including shapes, labels and dots) with its mapshape reference for later use

        private void AddShapeDotMapping(MapShape shape, MapDot dot)
        {
            string shapeName = Convert.ToString(shape.Name());
            string dotName = Convert.ToString(dot.Name());

            if (MapDetail.ShapeDotMappings.ContainsKey(shapeName))
                MapDetail.ShapeDotMappings[shapeName].Add(dotName);
            else
                MapDetail.ShapeDotMappings.Add(shapeName, new List<string> { dotName });
        }

        private void AddShapeLabelMapping(MapShape shape, MapRectangle label)
        {
            string shapeName = Convert.ToString(shape.Name());
            string labelName = Convert.ToString(label.Name());

            if (MapDetail.ShapeLabelMappings.ContainsKey(shapeName))
                MapDetail.ShapeLabelMappings[shapeName] = labelName;
            else
                MapDetail.ShapeLabelMappings.Add(shapeName, labelName);
        }        

        // method for add popup label to the beginning of drawing
        // only a label for string of "first draw" text exists
        // set it location on the first mouseclick on the map as the average of two coordinates
        private void AddEndDrawingLabel()
        {
            lblEndDrawing = new MapRectangle();
            lblEndDrawing.RadiusX = 5;
            lblEndDrawing.RadiusY = 5;

            (lblEndDrawing.Attributes as MapDependencyObjectCollectionBase<MapItemAttribute>).Add(GetMapShapeNameAttribute(FigureType.Label, "lblEndDrawing"));

            lblEndDrawing.Fill = new SolidColorBrush(Colors.DeepSkyBlue);
            
            lblEndDrawing.AddEditAttribute("Text", resourceManager.GetCultureStringValue("TEXT_ENDDRAWING"));

            object titleOptions = this.FindResource("titleOptions");
            lblEndDrawing.SetValue(MapShape.TitleOptionsProperty, titleOptions);

            lblEndDrawing.Visible = false;
            lblEndDrawing.SetValue(ShapeTitleOptions.VisibleProperty, false);
            lblEndDrawing.TitleOptions.Visible = false;

            lblEndDrawing.MouseLeftButtonDown += lblEndDrawing_MouseLeftButtonDown;
            lblEndDrawing.MouseEnter += lblEndDrawing_MouseEnter;
            lblEndDrawing.MouseLeave += lblEndDrawing_MouseLeave;

            (endDrawingVectorLayer.Items as MapItemCollection).Add(lblEndDrawing);
        }

        // method for end popup label events

        private void lblEndDrawing_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // end popup label should be clickable
            e.Handled = true;
        }

        private void lblEndDrawing_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // go back to draw mode when mouse out end popup label
            Cursor = Config.LastCursorType;
        }

        private void lblEndDrawing_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // set cursor arrow when mouse hovers end popup label
            Config.LastCursorType = Cursor;
            // The cursor is saved before switching to the arrow, so that leaving the label returns
            // to the draw or move cursor.
            Cursor = Cursors.Arrow;
        }


        // method for update end-drawing rectangle label location

        private void UpdateEndDrawingLabelLocation(GeoPoint point1, GeoPoint point2)
        {
            if (_currentActionTaken == ActionType.DrawingShape || _currentActionTaken == ActionType.Move)
            {
                // This is the midpoint of the first edge. For example, (10, 20) and (12, 24) give
                // (11, 22).
                lblEndDrawing.Location = new GeoPoint((point1.Latitude + point2.Latitude) / 2,
                                                  (point1.Longitude + point2.Longitude) / 2);

                if(_currentActionTaken == ActionType.DrawingShape)
                {
                    lblEndDrawing.TitleOptions.Visible = true;
                    lblEndDrawing.Visible = true;
                    lblEndDrawing.SetValue(ShapeTitleOptions.VisibleProperty, true);
                }

                SetEndDrawingLabelWidthHeight();
            }            
        }

        private void SetEndDrawingLabelWidthHeight()
        {
            if (lblEndDrawing != null)
            {
                Point screenPoint = vectorLayer.GeoToScreenPoint(lblEndDrawing.Location);

                Point labelEndPoint = new Point();

                if (resourceManager != null)
                {
                    // The width grows with the text length: the initial width is spread over 13
                    // characters. For example, a 26-character text gives twice the initial width.
                    double labelWidth = Constants.ENDDRAWING_LABEL_INITIAL_WIDTH / 13 * resourceManager.GetCultureStringValue("TEXT_ENDDRAWING").Length; // increase the width number of characters have been added
                    labelEndPoint = new Point(screenPoint.X + labelWidth, screenPoint.Y + Constants.ENDDRAWING_LABEL_INITIAL_HEIGHT); // create a marking screen point based on the size of map corresponding to a square (labelWidth * labelHeight)
                }
                else
                    labelEndPoint = new Point(screenPoint.X + Constants.ENDDRAWING_LABEL_INITIAL_WIDTH, screenPoint.Y + Constants.ENDDRAWING_LABEL_INITIAL_HEIGHT); // create a marking screen point based on the size of map corresponding to a square (labelWidth * labelHeight)


                // The label is sized in screen pixels, then turned into kilometres so that it
                // keeps the same pixel size at every zoom level; the viewport handler calls this
                // again for that reason.
                GeoPoint labelGeoPoint = vectorLayer.ScreenToGeoPoint(labelEndPoint); // convert the square to GeoPoint

                // calculate the size of that square in coordinates
                Size geoPointSize = new Size(Math.Abs(labelGeoPoint.Longitude - lblEndDrawing.Location.Longitude), // width
                                             Math.Abs(labelGeoPoint.Latitude - lblEndDrawing.Location.Latitude)); // height

                // calculate the size of that square in kilometers
                Size labelSize = vectorLayer.GeoToKilometersSize(lblEndDrawing.Location, geoPointSize);

                // The same label is shared by all shapes, so it shows only for the shape being
                // drawn or moved.
                lblEndDrawing.Height = labelSize.Height;
                lblEndDrawing.Width = labelSize.Width;
            }
        }
        
        // Event Handlers for Map Shapes

        // Mouse Eneter and Leave makes a popup label show the shape specs

        private void shape_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // In Move and Delete modes the popup and cursor are left alone, so a drag or delete
            // keeps its own cursor.
            if (_currentActionTaken != ActionType.Move && _currentActionTaken != ActionType.Delete)
            {
                popLabel.IsOpen = false;
                Cursor = Config.LastCursorType;
            }
        }

        private void shape_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (_currentActionTaken != ActionType.Move && _currentActionTaken != ActionType.Delete)
            {
                MapShape mapShape = sender as MapShape;

                popLabel.Placement = System.Windows.Controls.Primitives.PlacementMode.Relative;
                Point p = e.GetPosition(mapControl);
                popLabel.HorizontalOffset = p.X - 100;
                popLabel.VerticalOffset = p.Y - 150;

                if (mapShape.Attributes.SingleOrDefault(a => a.Name == "Specifications") != null)
                {
                    txtPopLabel.Text = Convert.ToString(mapShape.Attributes["Specifications"].Value);
                    popLabel.IsOpen = true;
                }

                // The cursor is saved before being replaced, so that shape_MouseLeave can restore
                // it.
                Config.LastCursorType = Cursor;
                Cursor = Cursors.Arrow;
            }
        }

        // Mouse Left Button Down makes the shape moving around the map

        private void shape_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (_currentActionTaken == ActionType.Delete)
            {
                MessageBoxResult result = DXMessageBox.Show(resourceManager.GetCultureStringValue("WINDOW_CONFIRMATION_DELETESHAPE"),
                resourceManager.GetCultureStringValue("WINDOW_HEADER_DELETEALL"), MessageBoxButton.YesNo);

                if (result == MessageBoxResult.Yes)
                {
                    DeleteShape((sender as MapShape).Name());
                }
               
                EndMode();
            }
            else
            {
                BeginMove(sender as MapShape, e);

                // MoveShape returns true only for a hit on a polygon body; that starts the timer
                // that polygon_MouseLeftButtonUp checks to tell a click from a drag.
                bool isDotDrawnInsidePolygon = MoveShape(sender, e);

                if (isDotDrawnInsidePolygon)
                {
                    this.isDotDrawnInsidePolygon = true;
                    polygonInsideLeftClickTimer.Reset();
                    polygonInsideLeftClickTimer.Start();
                }

            }

            // Marking the event handled keeps the map from also starting its click timer or
            // panning for the same press.
            e.Handled = true;
        }

        // Mouse Right Button Up makes the context menu opened.

        private void shape_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // shapeNameToDelete holds the clicked shape's name until Delete is chosen, so moving
            // the mouse over other shapes in between does not change the target.
            contextMenu.IsOpen = true;

            // if the shape is dot then it may have more than one name for its parent shatpe name

            if ((sender as MapShape).GetType() == typeof(MapDot))
                shapeNameToDelete = MapDetail.ShapeDotMappings.Single(m => m.Value.Contains((sender as MapShape).Name())).Key;
            else
                shapeNameToDelete = (sender as MapShape).Name();

            e.Handled = true;
        }

        // Method for Move a shape event 

        // make the selected shape movable
        // if the shape is mapdot and in any shape then allow bubbling because it gives enough time to manipulate dot

        private bool MoveShape(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MapHitInfo hitInfo = mapControl.CalcHitInfo(e.GetPosition(mapControl));

            if (hitInfo.InMapDot)
            {
                _shapeBeingMoved = hitInfo.MapDot;              
            }
            else if (hitInfo.InMapLine)
            {
                _shapeBeingMoved = hitInfo.MapLine;
            } 
            else if (hitInfo.InMapPolyline)
            {
                 _shapeBeingMoved = hitInfo.MapPolyline;
            }
            else if(hitInfo.InMapPolygon)
            {
                // Only a polygon body returns true, because dots drawn inside a polygon are hit
                // through it; dots, lines and polylines always return false.
                _shapeBeingMoved = hitInfo.MapPolygon;
                return true;
            }

            return false;
        }

        // change the location of shape associated with mapdot by the new location of mapdot which is being moved

        private void MoveAssosiatedShapeForDot(GeoPoint newGeoPoint, MapDot dot)
        {
            MapShape mapShape = GetShapeFromVectorLayerUsingDotName(dot.Name()) as MapShape;

            if(mapShape != null)
            {
                if (mapShape.GetType() == typeof(MapPolygon))
                {
                    MapPolygon mapPolygon = mapShape as MapPolygon;

                    for (int i = 0; i < mapPolygon.Points.Count; i++)
                    {
                        // Only the first vertex at the dot's old location moves, so duplicate
                        // vertices stay behind.
                        if (mapPolygon.Points[i] == dot.Location)
                        {
                            mapPolygon.Points[i] = newGeoPoint;
                            break;
                        }
                    }

                    CalculatePolygonArea(mapPolygon);
                    // The label needs two points, so it is not moved while the shape has only one.
                    if(mapPolygon.Points.Count > 1)
                        UpdateEndDrawingLabelLocation(mapPolygon.Points[0], mapPolygon.Points[1]);
                }
                else if (mapShape.GetType() == typeof(MapPolyline))
                {
                    MapPolyline mapPolyline = mapShape as MapPolyline;

                    for (int i = 0; i < mapPolyline.Points.Count; i++)
                    {
                        if (mapPolyline.Points[i] == dot.Location)
                        {
                            mapPolyline.Points[i] = newGeoPoint;
                            break;
                        }
                    }

                    CalculatePolylineLength(mapPolyline);
                    if (mapPolyline.Points.Count > 1)
                        UpdateEndDrawingLabelLocation(mapPolyline.Points[0], mapPolyline.Points[1]);
                }
                else if (mapShape.GetType() == typeof(MapLine))
                {
                    MapLine mapLine = mapShape as MapLine;

                    // An end is moved only when it matches the dot's location exactly; if both
                    // ends share that location only Point1 moves.
                    if (mapLine.Point1 == dot.Location)
                    {
                        mapLine.Point1 = newGeoPoint;
                    }
                    else if (mapLine.Point2 == dot.Location)
                    {
                        mapLine.Point2 = newGeoPoint;
                    }

                    CalculateLineLength(mapLine);
                }
            }
        }

        // keep the mouse point where the move starts and switch to move mode with the figure type of the shape

        private void BeginMove(MapShape mapShape, System.Windows.Input.MouseButtonEventArgs e)
        {
            FigureType figureType = FigureType.No;

            if (mapShape.GetType() == typeof(MapDot))
                figureType = FigureType.Dot;
            else if (mapShape.GetType() == typeof(MapLine))
                figureType = FigureType.Line;
            else if (mapShape.GetType() == typeof(MapPolyline))
                figureType = FigureType.Polyline;
            else if (mapShape.GetType() == typeof(MapPolygon))
                figureType = FigureType.Polygon;

            moveInitialPoint = e.GetPosition(mapControl);
            BeginMode(ActionType.Move, figureType);
        }
        
        // methods for begin and end mode 

        private void BeginMode(ActionType actionTaken, FigureType figureType = FigureType.Dot)
        {
            // The previous action and cursor are recorded here but are not read anywhere in this
            // class.
            previousActionTaken = _currentActionTaken;
            previousCursor = Cursor;

            tbMenu.CloseFlyout();

            _currentActionTaken = actionTaken;

            if (actionTaken == ActionType.DrawingShape)
            {
                _currentFigureDrawn = figureType;
                Cursor = Cursors.Cross;
            }
            else if (actionTaken == ActionType.Delete)
            {
                Cursor = Cursors.Hand;
            }
            else if (actionTaken == ActionType.Move)
            {
                popLabel.IsOpen = false;
                // The target is cleared here; MoveShape sets it again straight after from the hit
                // test.
                _shapeBeingMoved = null;
            }

            // Only the figure item opacity is raised here, so the Edit item opacity does not
            // update when the mode changes through this method.
            RaisePropertyChanged("FigureMenuItemOpacity");
        }

        private void EndMode(ActionType actionType = ActionType.None)
        {
            popLabel.IsOpen = false;

            // actionType == Draw forces the draw cleanup even when the current mode is something
            // else, as the double-click undo needs.
            if (_currentActionTaken == ActionType.DrawingShape || actionType == ActionType.DrawingShape)
            {
                // Clearing this makes the next click start a new shape instead of adding to the
                // old one.
                _shapeBeingDrawn = null; // set the reference to null so the next click on the screen will consider as first click for new shape drawing

                lblEndDrawing.Visible = false;
                lblEndDrawing.SetValue(ShapeTitleOptions.VisibleProperty, false);
                lblEndDrawing.TitleOptions.Visible = false;
            }
            else if (_currentActionTaken == ActionType.Delete)
            {
                // Delete and Move always fall back to Draw, so after Delete or Move the map is
                // always back in Draw mode.
                _currentActionTaken = ActionType.DrawingShape;
                Cursor = Cursors.Cross;
            }
            else if (_currentActionTaken == ActionType.Move)
            {
                _currentActionTaken = ActionType.DrawingShape;
                Cursor = Cursors.Cross;
            }
        }

        // Other methods

        private void DeleteShape(string shapeName)
        {
            MapItem item = (vectorLayer.Items.Where(i => i.GetType() != typeof(MapDot)))
                .SingleOrDefault(o => o.Attributes["Name"].Value.ToString() == shapeName); // if the name found is associated with a dot, it won't be found for vectorlayer (only mapline, mappolygon or mappolyline)

            // A name that belongs to a dot, or is null from the context menu, finds no item, so
            // nothing is deleted and the mode is kept.
            if (item != null) // check whether null for not being encountered overriding shape delete with mapdot delete since it is not the main caller
            {
                (vectorLayer.Items as MapItemCollection).Remove(item);

                // The shape name must still be in ShapeDotMappings here, or the indexer throws;
                // the mapping is removed only after its dots are gone.
                GetMapDotsUsingShapeName(shapeName).ForEach(d => (vectorLayer.Items as MapItemCollection).Remove(d));

                // ShapeLabelMappings is not cleared for the deleted shape.
                MapDetail.ShapeDotMappings.Remove(shapeName);

                EndMode();
            }
        }

        private GeoPoint CalculateNewGeoPoint(GeoPoint shapeInitialPoint, Point mouseCurrentPoint)
        {
            double shiftInX = mouseCurrentPoint.X - moveInitialPoint.X;
            double shiftInY = mouseCurrentPoint.Y - moveInitialPoint.Y; 

            double newScreenPointX, newScreenPointY;
            Point geoPointScreenPoint = vectorLayer.GeoToScreenPoint(shapeInitialPoint);
            newScreenPointX = geoPointScreenPoint.X + shiftInX;

            // Each point keeps its own screen offset and only the mouse shift is added, so the
            // whole shape keeps its form. For example, a vertex at screen (300, 200) with the
            // mouse moved from (100, 100) to (110, 95) goes to (310, 195).
            newScreenPointY = vectorLayer.GeoToScreenPoint(shapeInitialPoint).Y + shiftInY;

            return vectorLayer.ScreenToGeoPoint(new Point(newScreenPointX, newScreenPointY));
        }

        private MapDot GetDotFromVectorLayerUsingLocation(GeoPoint location)
        {
              // Matches by exact location, so a moved shape's dots must be kept at the same
              // GeoPoint as its vertex; if two dots share a location the first one wins, and if
              // none matches First throws.
              return vectorLayer.Items.First(i => i.GetType() == typeof(MapDot) && (i as MapDot).Location == location) as MapDot;
        }

        private MapItem GetShapeFromVectorLayerUsingDotName(string dotName)
        {
            // A dot name belongs to exactly one shape's list; when no shape lists it, the key is
            // null and the following Single throws, because no item has that name.
            string shapeName = MapDetail.ShapeDotMappings.SingleOrDefault(i => i.Value.Contains(dotName)).Key;
            // Single throws if no item or more than one item has the name, so shape names must be
            // unique on the vector layer.
            return vectorLayer.Items.Single(i => i.Name() == shapeName);
        }

        private List<MapDot> GetMapDotsUsingShapeName(string shapeName)
        {
            List<MapDot> mapDots = new List<MapDot>();

            foreach (string dotName in MapDetail.ShapeDotMappings[shapeName])
            {
                // A dot that has already been removed becomes a null entry here; removing null
                // from the collection is then attempted.
                mapDots.Add(vectorLayer.Items.SingleOrDefault(i => i.Name() == dotName) as MapDot);
            }

            return mapDots;
        }

        private MapRectangle GetLabelFromVectorLayerUsingShapeName(string shapeName)
        {
            string labelName = MapDetail.ShapeLabelMappings.Single(i => i.Key == shapeName).Value;
            return vectorLayer.Items.Single(i => i.Name() == labelName) as MapRectangle;
        }

        private MapItemAttribute GetMapShapeNameAttribute(FigureType figureType, string name = null)
        {
            string shapeName;

            if (name == null)
            {
                if (figureType == FigureType.Line || figureType == FigureType.Polygon || figureType == FigureType.Polyline)
                    shapeName = resourceManager.GetCultureStringValue("TEXT_FIGURE") + "_" + lastUsedFigureNumber++;
                else
                    shapeName = figureType.ToString() + "_" + Guid.NewGuid().ToString("N");
            }
            else
            {
                shapeName = name;
            }

            return new MapItemAttribute() { Name = "Name", Value = shapeName };
        }

        // operation for calculate properties of shape

        private void CalculatePolygonArea(MapPolygon polygon)
        {
            string specs = string.Empty;

            if (polygon != null && polygon.Points.Count > 1)
            {
                IList<MapPoint> mapPoints = new List<MapPoint>();

                for (int i = 0; i < polygon.Points.Count; i++)
                    mapPoints.Add(new MapPoint { Latitude = polygon.Points[i].Latitude, Longitude = polygon.Points[i].Longitude });

                // The area unit and the length unit below depend on the zoom at the moment of
                // calculation, so labels drawn at other zooms can be in different units.
                string area = PolygonHelper.Area(mapPoints, GetAreaUnit());
                specs = resourceManager.GetCultureStringValue("TEXT_AREA") + " " + area;

                double perimoter = 0;
                // Consecutive edges are summed in kilometres ('K'); the closing edge is added only
                // from three points on, so a two-point polygon is not counted twice.
                for (int i = 0; i < polygon.Points.Count - 1; i++) 
                {
                    perimoter += LineHelper.Distance(polygon.Points[i].Latitude, polygon.Points[i].Longitude,
                                                        polygon.Points[i + 1].Latitude, polygon.Points[i + 1].Longitude, 'K');
                }

                if (polygon.Points.Count > 2) // close the polygon with the edge from the last point back to the first
                    perimoter += LineHelper.Distance(polygon.Points[polygon.Points.Count - 1].Latitude, polygon.Points[polygon.Points.Count - 1].Longitude,
                                                        polygon.Points[0].Latitude, polygon.Points[0].Longitude, 'K');
         
                specs += "\n" + resourceManager.GetCultureStringValue("TEXT_PERIMETER") + " " + LineHelper.CorrectUnit(GetLengthUnit(), perimoter);
            }

            UpdateLabelText(polygon, specs);
        }

        private MetricUnit GetAreaUnit()
        {
            if (Config.UnitType == UnitType.Kilometer)
            {
                // At zoom 16 or more a smaller unit is used: Kilometer shows square metres and
                // Meter shows square millimetres.
                if (mapControl.ZoomLevel >= 16)
                    return MetricUnit.SquareMeter;

                return MetricUnit.SquareKm;
            }
            else if (Config.UnitType == UnitType.Meter)
            {
                if (mapControl.ZoomLevel >= 16)
                    return MetricUnit.SquareMillimeter;

                return MetricUnit.SquareCentimeter;
            }

            // This fallback applies only to a UnitType value other than the two handled above.
            return MetricUnit.SquareMillimeter;
        }

        private MetricUnit GetLengthUnit()
        {
            if (Config.UnitType == UnitType.Kilometer)
            {
                if (mapControl.ZoomLevel >= 16)
                    return MetricUnit.Meter;

                return MetricUnit.Km;
            }
            else if (Config.UnitType == UnitType.Meter)
            {
                if (mapControl.ZoomLevel >= 16)
                    return MetricUnit.Centimeter;

                return MetricUnit.Millimeter;
            }

            return MetricUnit.Centimeter;
        }

        private void CalculatePolylineLength(MapPolyline polyline)
        {
            string specs = string.Empty;

            if (polyline != null && polyline.Points.Count > 1)
            {

                double distance = 0;
                for (int i = 0; i < polyline.Points.Count - 1; i++)
                {
                    distance += LineHelper.Distance(polyline.Points[i].Latitude, polyline.Points[i].Longitude,
                                                         polyline.Points[i + 1].Latitude, polyline.Points[i + 1].Longitude, 'K');
                }

                specs = resourceManager.GetCultureStringValue("TEXT_DISTANCE") + ": " + LineHelper.CorrectUnit(GetLengthUnit(), distance);
            }

            UpdateLabelText(polyline, specs);
        }

        private void CalculateLineLength(MapLine line)
        {
            string distance = string.Empty;

            if (line != null)
            {
                double _distance;

                GeoPoint point1 = line.Point1;
                // The length is taken in kilometres ('K') and then converted with CorrectUnit into
                // the unit that matches the zoom.
                _distance = LineHelper.Distance(point1.Latitude, line.Point1.Longitude, line.Point2.Latitude, line.Point2.Longitude, 'K');

                distance = resourceManager.GetCultureStringValue("TEXT_DISTANCE") + ": " + LineHelper.CorrectUnit(GetLengthUnit(), _distance);
            }

            UpdateLabelText(line, distance);
        }

        private void UpdateLabelText(MapShape shape, string specs)
        {
            // The text always begins with the shape name, so even a shape with no measurement
            // shows its name in the popup.
            shape.AddEditAttribute("Specifications", shape.Name() + "\n" + specs);
        }
        
        // Events handling Dependency Property 


        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
