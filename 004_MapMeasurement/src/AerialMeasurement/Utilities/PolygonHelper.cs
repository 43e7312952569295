/*
 * Estimates the area enclosed by a ring of map points on a sphere with Earth's equatorial radius,
 * giving square metres, and formats that area in a chosen unit rounded to two decimals. Area
 * closes the ring by repeating the first point and then passes it to CalculatePolygonArea, which
 * expects an already closed ring.
 */
using AerialMeasurement.Data;
using System;
using System.Collections.Generic;

namespace AerialMeasurement.Utilities
{
    /// <summary>
    /// Calculate Area from Locations
    /// </summary>
    public static class PolygonHelper
    {


        private static double CalculatePolygonArea(IList<MapPoint> coordinates)
        {
            double area = 0.0;

            // After Area closes the ring, this needs at least two distinct inputs. For two points
            // A, B, the ring A, B, A gives edge terms that cancel to 0.
            if (coordinates.Count > 2)
            {
                for (int i = 0; i < coordinates.Count - 1; i++)
                {
                    MapPoint p1 = coordinates[i];
                    MapPoint p2 = coordinates[i + 1];
                    // Each edge adds its longitude span in radians times (2 + sin lat1 + sin
                    // lat2). Summed over the closed ring, this is twice the signed area on a unit
                    // sphere.
                    area += ConvertToRadian(p2.Longitude - p1.Longitude) * (2 + Math.Sin(ConvertToRadian(p1.Latitude)) + Math.Sin(ConvertToRadian(p2.Latitude)));
                }

                // The sum is scaled by the squared radius in metres and halved. The sign depends
                // on the winding direction, so the absolute value makes clockwise and
                // counter-clockwise rings both positive.
                area = area * 6378137.0 * 6378137.0 / 2.0;
            }

            return Math.Abs(area);
        }

        private static double ConvertToRadian(double input)
        {
            return input * Math.PI / 180;
        }

        /// <summary>
        /// Mutates the caller's list by appending the first point to close the ring; an empty list
        /// throws here. A unit that is not an area gives an empty string.
        /// </summary>
        public static string Area(IList<MapPoint> points, MetricUnit unit)
        {
            points.Add(points[0]);
            double calculatedArea = (CalculatePolygonArea(points));
            string convertedArea = string.Empty;

            if (unit == MetricUnit.SquareFeet)
            {
                convertedArea = string.Format("{0} {1}", Math.Round(calculatedArea * 10.7639, 2), "Sq. Feet");
            }
            else if (unit == MetricUnit.SquareKm)
            {
                convertedArea = string.Format("{0} {1}", Math.Round(calculatedArea / 1000000, 2), "Sq. Km");
            }
            else if (unit == MetricUnit.Acre)
            {
                // There are 4046.856422 square metres per acre, so 5000 m² gives "1.24 Acre".
                convertedArea = string.Format("{0} {1}", Math.Round(calculatedArea / 4046.856422, 2), "Acre");
            }
            else if (unit == MetricUnit.SquareMeter)
            {
                convertedArea = string.Format("{0} {1}", Math.Round(calculatedArea, 2), "Sq. Mt.");
            }
            else if (unit == MetricUnit.SquareCentimeter)
            {
                convertedArea = string.Format("{0} {1}", Math.Round(calculatedArea * 10000, 2), "Sq. Cm.");
            }
            else if (unit == MetricUnit.SquareMillimeter)
            {
                convertedArea = string.Format("{0} {1}", Math.Round(calculatedArea * 1000000, 2), "Sq. Mm.");
            }

            return convertedArea;
        }
    }
}
