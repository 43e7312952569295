/*
 * Declares an empty figure class and a point type that stores longitude and latitude as public
 * doubles.
 */
namespace MapMeasurement.Data
{
    #region Map Figure Details

    public class MapFigure
    {
        #region Variables
        #endregion

        #region Properties
        #endregion

        #region Public Methods
        #endregion

        #region Private Methods
        #endregion
    }

    public class MapPoint
    {
        #region Properties

        /// <summary>
        /// Left unset, both coordinates default to 0.
        /// </summary>
        public double Longitude;

        public double Latitude;

        #endregion
    }

    #endregion
}
