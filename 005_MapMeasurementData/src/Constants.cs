/*
 * Holds starting width and height values for shape labels and end-drawing labels as static fields.
 */
namespace MapMeasurement.Data
{
    public static class Constants
    {
        public static double SHAPE_LABEL_INITIAL_HEIGHT = 8000;
        public static double SHAPE_LABEL_INITIAL_WIDTH = 27000;

        public static double ENDDRAWING_LABEL_INITIAL_HEIGHT = 25;
        public static double ENDDRAWING_LABEL_INITIAL_WIDTH = 100;
    }
}
