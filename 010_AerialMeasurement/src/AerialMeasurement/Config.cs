/*
 * Holds the drawing and measurement settings as static fields shared across the application.
 * SaveSettings writes line thickness, line color, unit type and last figure type to application
 * settings as strings. LoadSettings parses them back, and the other fields keep their initial
 * values each run.
 */
namespace AerialMeasurement
{
    using AerialMeasurement.Data;
    using DevExpress.Xpf.Map;
    using System;
    using System.Windows.Input;
    using System.Windows.Media;
    public static class Config
    {
        public static FigureType LastDrawingFigureType = FigureType.Line;
        public static int LineThickness = 3;
        public static int DotSize = 20;
        public static MapDotShapeKind DotKind = MapDotShapeKind.Circle;
        public static Color LineFillColor = Colors.DeepSkyBlue;
        public static Color DotFillColor = Colors.DeepSkyBlue;
        public static Color DotHighlightFill = Colors.Green;
        /// <summary>
        /// An alpha of 10 out of 255 makes polygon fills almost fully transparent blue.
        /// </summary>
        public static Color PolygonFillColor = Color.FromArgb(10, 0, 0, 255);
        /// <summary>
        /// Has no initializer, so it holds the enum's zero value until LoadSettings succeeds.
        /// </summary>
        public static UnitType UnitType;
        public static int LineHighlightThickness = 5;
        public static Color LineHighlightColor = Colors.White;
        /// <summary>
        /// Shared with the tile mouse handlers in App, which store and restore the override cursor
        /// here.
        /// </summary>
        public static Cursor LastCursorType = Cursors.Arrow;

        public static void SaveSettings()
        {
            Properties.Settings.Default.LineThickness = LineThickness.ToString();
            // Color.ToString produces a hex string such as #FF00BFFF, which ColorConverter can
            // parse back in LoadSettings.
            Properties.Settings.Default.LineFillColor = LineFillColor.ToString();
            Properties.Settings.Default.UnitType = UnitType.ToString();
            Properties.Settings.Default.LastDrawingFigureType = LastDrawingFigureType.ToString();

            Properties.Settings.Default.Save();
        }

        public static bool LoadSettings()
        {
            try
            {
                // An empty thickness is taken to mean nothing was ever saved, and the method
                // returns false.
                if (!String.IsNullOrEmpty(Properties.Settings.Default.LineThickness))
                {
                    LineThickness = Convert.ToInt32(Properties.Settings.Default.LineThickness);
                    LineFillColor = (Color)System.Windows.Media.ColorConverter.ConvertFromString(Properties.Settings.Default.LineFillColor);
                    // Parsing ignores case, so a stored name matches even if its casing differs.
                    UnitType = (UnitType)Enum.Parse(typeof(UnitType), Properties.Settings.Default.UnitType, true);
                    LastDrawingFigureType = (FigureType)Enum.Parse(typeof(FigureType), Properties.Settings.Default.LastDrawingFigureType, true);

                    return true;
                }
            }
            catch (Exception)
            {
            }
            // Also reached when any parse throws. Fields assigned before the failure keep their
            // new values. For example, "5" followed by an unparsable color leaves LineThickness at
            // 5 and returns false.
            return false;
        }
    }
}
