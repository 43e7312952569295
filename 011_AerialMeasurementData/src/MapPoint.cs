/*
 * Holds one map position as public longitude and latitude doubles.
 */
namespace AerialMeasurement.Data
{
	public class MapPoint
	{
		public double Longitude;

		public double Latitude;
	}
}
