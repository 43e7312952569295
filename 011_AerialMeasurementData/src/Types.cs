using System;

namespace AerialMeasurement.Data
{
    /// <summary>
    /// Type for a open action
    /// </summary>
    public enum ActionType
    {
        /// <summary>
        /// None is the default value, so an uninitialised ActionType reads as None.
        /// </summary>
        None,
        DrawingShape,
        Move,
        Delete,
        EndDrawing
    }

    public enum FigureType
    {
        Dot,
        Polygon,
        Line,
        Polyline,
        Rectangle,
        Elipse,
        Path,
        Pushpin,
        /// <summary>
        /// No figure.
        /// </summary>
        No,
        /// <summary>
        /// A text label on the map.
        /// </summary>
        Label
    }
    /// <summary>
    /// Unit of measurement for a figure.
    /// </summary>
    public enum UnitType
    {
        /// <summary>
        /// Imperial is value zero, so it is the default UnitType.
        /// </summary>
        Imperial,
        Metric,
        Kilometer,
        Meter
    }

    /// <summary>
    /// detail unit type of a UnitType.
    /// </summary>
    public enum MetricUnit
    {
        /// <summary>
        /// Area and length units share this enum; callers must pick one matching the measurement
        /// kind.
        /// </summary>
        SquareMeter,
        SquareKm,
        SquareFeet,
        Acre,
        Km,
        Meter,
        Feet,
        Mile,
        SquareCentimeter,
        SquareMillimeter,
        Centimeter,
        Millimeter
    }
}
