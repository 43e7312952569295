/*
 * Computes great-circle distances between latitude/longitude points, and formats a distance given
 * in kilometres as rounded text with a localized unit label. Distance uses the spherical law of
 * cosines with private degree/radian helpers, and CorrectUnit gets its label through the
 * GetCultureStringValue extension.
 */
using System;

namespace MapMeasurement.Utilities
{
    public static class LineHelper
    {
        /// <summary>
        /// Returns the two points distance
        /// </summary>
        /// <returns>The distance.</returns>
        /// <param name="lat1">Lat1.</param>
        /// <param name="lon1">Lon1.</param>
        /// <param name="lat2">Lat2.</param>
        /// <param name="lon2">Lon2.</param>
        /// <param name="unit">Unit.</param>
        public static double Distance(double lat1, double lon1, double lat2, double lon2, char unit)
        {
            double theta = lon1 - lon2;
            double dist = Math.Sin(deg2rad(lat1)) * Math.Sin(deg2rad(lat2)) + Math.Cos(deg2rad(lat1)) * Math.Cos(deg2rad(lat2)) * Math.Cos(deg2rad(theta));
            // Rounding can push the cosine slightly outside [-1, 1], where Acos returns NaN, so it
            // is clamped first.
            dist = Math.Acos(Math.Max(-1.0, Math.Min(1.0, dist)));
            dist = rad2deg(dist);
            // Degrees of arc times 60 gives nautical miles, and times 1.1515 gives statute miles;
            // for example, one degree gives 69.09 miles, or about 111.19 km with 'K'.
            dist = dist * 60 * 1.1515;
            // Any unit other than 'K' or 'N' leaves the result in statute miles.
            if (unit == 'K')
            {
                dist = dist * 1.609344;
            }
            else if (unit == 'N')
            {
                dist = dist * 0.8684;
            }

            return dist;
        }

		private static double deg2rad(double deg)
		{
			return deg * Math.PI / 180.0;
		}
			
		private static double rad2deg(double rad)
		{
			return rad / Math.PI * 180.0;
		}

        public static string CorrectUnit(Data.MetricUnit unit, double distance, System.Resources.ResourceManager resourceManager)
        {
			string resultDistance = string.Empty;

			// The input is taken as kilometres, so 1.5 becomes 1500 meters, 4921.26 feet or 0.93
			// miles, each rounded to two decimals; an unmatched unit returns the empty string.
			if (unit == Data.MetricUnit.Feet)
			{
                resultDistance = string.Format("{0} {1}", Math.Round(distance * 3280.84, 2), resourceManager.GetCultureStringValue("TEXT_LENGTH_FEET"));
			}
			else if (unit == Data.MetricUnit.Km)
			{
                resultDistance = string.Format("{0} {1}", Math.Round(distance, 2), resourceManager.GetCultureStringValue("TEXT_LENGTH_KILOMETER"));
			}
			else if (unit == Data.MetricUnit.Mile)
			{
                resultDistance = string.Format("{0} {1}", Math.Round(distance * 0.621371, 2), resourceManager.GetCultureStringValue("TEXT_LENGTH_MILE"));
			}
			else if (unit == Data.MetricUnit.Meter)
			{
                resultDistance = string.Format("{0} {1}", Math.Round(distance * 1000, 2), resourceManager.GetCultureStringValue("TEXT_LENGTH_METER"));
            }

			return resultDistance;
		}
	}
}
