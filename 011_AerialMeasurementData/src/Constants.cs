/*
 * Holds starting height and width for shape labels and end-drawing labels.
 */
namespace AerialMeasurement.Data
{
	public static class Constants
	{
		/// <summary>
		/// Writable statics, not constants.
		/// </summary>
		public static double SHAPE_LABEL_INITIAL_HEIGHT = 8000;
		public static double SHAPE_LABEL_INITIAL_WIDTH = 27000;
		public static double ENDDRAWING_LABEL_INITIAL_HEIGHT = 25;
		public static double ENDDRAWING_LABEL_INITIAL_WIDTH = 100;
	}
}
