namespace MapMeasurement.Data
{
    /// <summary>
    /// Enums for actions, figure kinds, measurement units and unit systems, each with explicit
    /// integer values starting at 0.
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// Being 0, None is the default ActionType.
        /// </summary>
        None =0,
        DrawingShape = 1,
        Move = 2,
        Delete = 3,
        EndDrawing = 4,        
    }
    public enum FigureType
    {
        /// <summary>
        /// Being 0, Dot is the default FigureType.
        /// </summary>
        Dot = 0,
        Polygon = 1,
        Line = 2,
        Polyline = 3,
        Rectangle = 4,
        Elipse = 5,
        Path = 6,
        Pushpin = 7,
    }
    public enum MetricUnit
    {
        /// <summary>
        /// Area units take values 0 to 3; length units take 4 to 7.
        /// </summary>
        SquareMeter = 0,
        SquareKm = 1,
        SquareFeet = 2,
        Acre = 3,
        Km = 4,
        Meter = 5,
        Feet = 6,
        Mile = 7,
    }
    public enum UnitType
    {
        Imperial = 0,
        Metric = 1,
    }
}
