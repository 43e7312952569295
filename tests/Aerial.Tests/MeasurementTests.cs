/*
 * Checks the strings produced by LineHelper.CorrectUnit and PolygonHelper.Area from
 * LineHelper.Distance in kilometres, using a one-degree step along the equator and a 0.001-degree
 * square. Kilometres sums segments the way the measurement code joins points. Every expected
 * string assumes en-US formatting, and one test also shows that Area closes the caller's list in
 * place.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using AerialMeasurement.Data;
using AerialMeasurement.Utilities;
using Xunit;

namespace Aerial.Tests
{
    /// <summary>
    /// The measurements of MainWindow's CalculateLineLength, CalculatePolylineLength and
    /// CalculatePolygonArea, made as it makes them: lengths in kilometres ('K') put into the unit
    /// that GetLengthUnit picks, areas in the unit that GetAreaUnit picks.
    /// </summary>
    public class MeasurementTests
    {
        public MeasurementTests()
        {
            // xUnit builds a new instance for each test, so the culture is set before each one.
            // The expected texts use "." as the decimal separator.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }

        // a square of 0.001 degrees at the equator, as MainWindow copies a polygon's points
        static List<MapPoint> Square() => new List<MapPoint>
        {
            new MapPoint { Latitude = 0, Longitude = 0 },
            new MapPoint { Latitude = 0, Longitude = 0.001 },
            new MapPoint { Latitude = 0.001, Longitude = 0.001 },
            new MapPoint { Latitude = 0.001, Longitude = 0 },
        };

        // the sum of the segments in kilometres, with the closing segment for a polygon
        static double Kilometres(List<MapPoint> points, bool closed)
        {
            double kilometres = 0;
            // Joins consecutive points only. The square has three segments open and four when
            // closed.
            for (int i = 0; i < points.Count - 1; i++)
                kilometres += LineHelper.Distance(points[i].Latitude, points[i].Longitude, points[i + 1].Latitude, points[i + 1].Longitude, 'K');
            // The closing segment runs from the last point back to the first.
            if (closed)
                kilometres += LineHelper.Distance(points[points.Count - 1].Latitude, points[points.Count - 1].Longitude, points[0].Latitude, points[0].Longitude, 'K');
            return kilometres;
        }

        [Theory]
        [InlineData(MetricUnit.Km, "111.19 Km")]
        [InlineData(MetricUnit.Meter, "111189.58 Meter")]
        [InlineData(MetricUnit.Centimeter, "11118957.7 Centimeter")]
        [InlineData(MetricUnit.Millimeter, "111189576.96 Millimeter")]
        public void LineLengthInEachUnitMainWindowPicks(MetricUnit unit, string text)
        {
            // One degree of longitude on the equator is about 111.19 km. The expected texts are
            // this value scaled by 1000, 100000 and 1000000 and shown with at most two decimals,
            // so 11118957.70 prints as "11118957.7".
            double kilometres = LineHelper.Distance(0, 0, 0, 1, 'K');

            Assert.Equal(text, LineHelper.CorrectUnit(unit, kilometres));
        }

        [Fact]
        public void PolylineLengthIsTheSumOfItsSegments()
        {
            // Three sides of about 111.19 m each give 333.57 m.
            Assert.Equal("333.57 Meter", LineHelper.CorrectUnit(MetricUnit.Meter, Kilometres(Square(), false)));
        }

        [Theory]
        [InlineData(MetricUnit.SquareKm, "0.01 Sq. Km")]
        [InlineData(MetricUnit.SquareMeter, "12392.03 Sq. Mt.")]
        [InlineData(MetricUnit.SquareCentimeter, "123920290.3 Sq. Cm.")]
        [InlineData(MetricUnit.SquareMillimeter, "12392029030.03 Sq. Mm.")]
        public void PolygonAreaInEachUnitMainWindowPicks(MetricUnit unit, string text)
        {
            // The same area in each unit. 12392.03 m² gives 0.01 km² at two decimals.
            Assert.Equal(text, PolygonHelper.Area(Square(), unit));
        }

        [Fact]
        public void TwoClicksOnOneSpotMeasureNothing()
        {
            // at 12 degrees the cosine's rounding lands just above 1
            Assert.Equal("0 Km", LineHelper.CorrectUnit(MetricUnit.Km, LineHelper.Distance(12, 5, 12, 5, 'K')));
        }

        [Fact]
        public void PolygonPerimeterClosesTheRing()
        {
            // The closing side adds a fourth 111.19 m: 4 × 111.19 = 444.76.
            Assert.Equal("444.76 Meter", LineHelper.CorrectUnit(MetricUnit.Meter, Kilometres(Square(), true)));
        }

        [Fact]
        public void DistanceIsInMilesUnlessKilometresOrNauticalMilesAreAsked()
        {
            double miles = LineHelper.Distance(0, 0, 0, 1, 'M');

            // Without 'K' or 'N', the result is in miles: 69.09 for one equatorial degree.
            Assert.Equal(69.09, miles, 2);
            // Kilometres and nautical miles are the mile value times a fixed factor, compared to
            // nine decimals.
            Assert.Equal(miles * 1.609344, LineHelper.Distance(0, 0, 0, 1, 'K'), 9);
            Assert.Equal(miles * 0.8684, LineHelper.Distance(0, 0, 0, 1, 'N'), 9);
        }

        [Fact]
        public void UnitsOfTheOtherKindGiveNoValue()
        {
            // A length unit passed to Area, or an area unit passed to CorrectUnit, yields an empty
            // string, not a number.
            Assert.Equal(string.Empty, LineHelper.CorrectUnit(MetricUnit.SquareMeter, 1));
            Assert.Equal(string.Empty, PolygonHelper.Area(Square(), MetricUnit.Meter));
        }

        [Fact]
        public void AreaClosesTheCallersRing()
        {
            var points = Square();

            PolygonHelper.Area(points, MetricUnit.SquareMeter);

            // Area appends the first point to the list it is given, so the square grows from four
            // points to five.
            Assert.Equal(5, points.Count);
            // The added point is the same object, not a copy, and a caller that reuses the list
            // sees the closed ring.
            Assert.Same(points[0], points.Last());
        }
    }
}
