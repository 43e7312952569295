/*
 * Keeps map state shared across the program in static fields.
 */
using System.Collections.Generic;

namespace MapMeasurement.Data
{
    public static class MapDetail
    {
        /// <summary>
        /// Starts null until assigned.
        /// </summary>
        public static IList<MapFigure> Figures;

        /// <summary>
        /// Starts empty; each string key maps to a list of strings.
        /// </summary>
        public static Dictionary<string,IList<string>> ShapeDotMappings = new Dictionary<string, IList<string>>();
    }
}
