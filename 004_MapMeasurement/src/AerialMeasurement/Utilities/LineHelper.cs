/*
 * Computes the great-circle distance between two latitude/longitude points in statute miles, with
 * optional conversion to kilometres or nautical miles, and formats a distance as a rounded string
 * in a chosen length unit. Distance and CorrectUnit do not call each other. CorrectUnit treats its
 * input as kilometres, which matches Distance called with 'K'.
 */
using AerialMeasurement.Data;
using System;

namespace AerialMeasurement.Utilities
{
    public static class LineHelper
    {
        public static double Distance(double lat1, double lon1, double lat2, double lon2, char unit)
        {
            var theta = lon1 - lon2;
            // Spherical law of cosines; rounding can push this slightly above 1 for identical
            // points, so it is held at 1 (a distance of 0) before Acos.
            var distance = Math.Sin(deg2rad(lat1)) * Math.Sin(deg2rad(lat2)) + Math.Cos(deg2rad(lat1)) * Math.Cos(deg2rad(lat2)) * Math.Cos(deg2rad(theta));
            distance = Math.Acos(Math.Min(1d, distance));

            distance = rad2deg(distance);
            // The central angle in degrees times 60 gives nautical miles, and times 1.1515 gives
            // statute miles; for example, 1 degree gives 60 × 1.1515 = 69.09 miles.
            distance = distance * 60d * 1.1515;

            // Any unit other than 'K' or 'N' leaves the result in statute miles.
            switch (unit)
            {
                case 'K':
                    distance *= 1.609344;
                    break;
                case 'N':
                    distance *= 0.8684;
                    break;
            }
           
            return distance;
        }
        private static double deg2rad(double deg)
        {
            return (deg * Math.PI / 180d);
        }

        private static double rad2deg(double rad)
        {
            return rad / Math.PI * 180d;
        }
   
        public static string CorrectUnit(MetricUnit unit, double distance)
        {
            // If the unit matches none of the length branches, including the area units, the empty
            // string is returned.
            var convertedDistance = string.Empty;

            if (unit == MetricUnit.Feet)
            {
                // Kilometres times 3280.84 gives feet, so 1.5 km becomes "4921.26 Feet".
                convertedDistance = string.Format("{0} {1}", Math.Round(distance * 3280.84, 2), "Feet");
            }
            else if (unit == MetricUnit.Km)
            {
                convertedDistance = string.Format("{0} {1}", Math.Round(distance, 2), "Km");
            }
             else if (unit == MetricUnit.Mile)
            {
                 convertedDistance = string.Format("{0} {1}", Math.Round((distance * 0.621371), 2), "Mile");
            }
             else if (unit == MetricUnit.Meter)
            {
                convertedDistance = string.Format("{0} {1}", Math.Round((distance * 1000), 2), "Meter");
            }
            else if (unit == MetricUnit.Centimeter)
            {
                convertedDistance = string.Format("{0} {1}", Math.Round((distance * 100000), 2), "Centimeter");
            }
            else if (unit == MetricUnit.Millimeter)
            {
                convertedDistance = string.Format("{0} {1}", Math.Round((distance * 1000000), 2), "Millimeter");
            }

            return convertedDistance;
        }
    }
}
