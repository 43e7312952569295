/*
 * Holds map state in static fields shared process-wide: a figure list plus two string-keyed lookup
 * tables.
 */
using System.Collections.Generic;


namespace AerialMeasurement.Data
{
	public static class MapDetail
	{
		#region Fields
		/// <summary>
		/// Null until some code assigns it.
		/// </summary>
		public static IList<MapFigure> Figures;

		public static Dictionary<string, IList<string>> ShapeDotMappings = new Dictionary<string, IList<string>>();

		public static Dictionary<string, string> ShapeLabelMappings = new Dictionary<string, string>();
		#endregion
	}
}
