/*
 * Estimates the area of a latitude/longitude polygon on a sphere of radius 6378137 metres and
 * formats it in a chosen unit with a localized label. Area closes the ring and passes it to
 * CalculatePolygonArea, whose square-metre result is converted and rounded to two decimals.
 */
using System;
using System.Collections.Generic;

namespace MapMeasurement.Utilities
{
    public static class PolygonHelper
    {
        public static double CalculatePolygonArea(IList<Data.MapPoint> coordinates)
        {
            double area = 0;
            // With fewer than three points no area is computed and 0 is returned; the loop sums
            // consecutive pairs only, so the list must repeat its first point at the end.
            if (coordinates.Count > 2)
            {
                for (int i = 0; i < coordinates.Count - 1; i++)
                {
                    var p1 = coordinates[i];
                    var p2 = coordinates[i + 1];

                    area += ConvertToRadian(p2.Longitude - p1.Longitude) * (2 + Math.Sin(ConvertToRadian(p1.Latitude)) + Math.Sin(ConvertToRadian(p2.Latitude)));
                }

                area = area * 6378137 * 6378137 / 2;
            }

            // Abs makes the result the same whether the points run clockwise or counter-clockwise.
            return Math.Abs(area);
        }

		/// <summary>
		/// Converts to radian.
		/// </summary>
		/// <returns>The to radian.</returns>
		/// <param name="input">Input.</param>
        private static double ConvertToRadian(double input)
		{
			return input * Math.PI / 180;
		}

        public static string Area(IList<Data.MapPoint> points, Data.MetricUnit unit, System.Resources.ResourceManager resourceManager)
		{
            // Appends the first point to the caller's own list to close the ring.
            points.Add(points[0]);
			//calculate the polygon area!
			double areaPolygon = PolygonHelper.CalculatePolygonArea(points);

			//Specify your output type here.
			//0 = m2
			//1 = km2
			//2 = ft2
			//3 = acre
			string area = string.Empty;

			// Conversions start from square metres, so 2,000,000 m² gives 21,527,800 square feet,
			// 2 km² or 494.21 acres; an unmatched unit returns the empty string.
			if (unit == Data.MetricUnit.SquareFeet)
			{
                area = string.Format("{0} {1}", Math.Round(areaPolygon * 10.7639, 2), resourceManager.GetCultureStringValue("TEXT_AREA_SQUARE_FEET"));
			}
			else if (unit == Data.MetricUnit.SquareKm)
			{
				var kmArea = (areaPolygon / 1000000);
                area = string.Format("{0} {1}", Math.Round(kmArea, 2), resourceManager.GetCultureStringValue("TEXT_AREA_SQUARE_KILOMETER"));
			}
			else if (unit == Data.MetricUnit.Acre)
			{
                area = string.Format("{0} {1}", Math.Round((areaPolygon / 4046.856422), 2), resourceManager.GetCultureStringValue("TEXT_AREA_ACRE"));
			}
			else if (unit == Data.MetricUnit.SquareMeter)
			{
                area = string.Format("{0} {1}", Math.Round(areaPolygon, 2), resourceManager.GetCultureStringValue("TEXT_AREA_SQUARE_METER"));
			}

			return area;
		}
    }
}
