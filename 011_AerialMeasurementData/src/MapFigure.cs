/*
 * Defines a map figure type with no members beyond its constructor.
 */
namespace AerialMeasurement.Data
{
	public class MapFigure
	{
		public MapFigure()
		{
		}
	}
}
