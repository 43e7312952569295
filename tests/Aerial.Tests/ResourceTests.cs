/*
 * Reads resource texts through GetCultureStringValue under en-US and checks the first-run unit and
 * the distance, perimeter and area labels built with CorrectUnit.
 */
using System;
using System.Globalization;
using System.Threading;
using AerialMeasurement;
using AerialMeasurement.Data;
using AerialMeasurement.Utilities;
using Xunit;
using Resources = AerialMeasurement.Properties.Resources;

namespace Aerial.Tests
{
    /// <summary>
    /// The program's texts, read as MainWindow reads them (GetCultureStringValue).
    /// </summary>
    public class ResourceTests
    {
        public ResourceTests()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        }

        [Fact]
        public void FirstRunTakesItsUnitFromTheResources()
        {
            // MainWindow's Loaded handler, when no settings were saved
            var unit = (UnitType)Enum.Parse(typeof(UnitType), Resources.ResourceManager.GetCultureStringValue("SETTINGS_UNIT"), true);

            Assert.Equal(UnitType.Kilometer, unit);
        }

        [Fact]
        public void LabelTextsOfTheMeasurements()
        {
            string distance = Resources.ResourceManager.GetCultureStringValue("TEXT_DISTANCE") + ": " + LineHelper.CorrectUnit(MetricUnit.Km, 1.5);
            // TEXT_PERIMETER already ends with its colon, so only a space is added. CorrectUnit
            // turns 1.5 km into "1500 Meter".
            string perimeter = Resources.ResourceManager.GetCultureStringValue("TEXT_PERIMETER") + " " + LineHelper.CorrectUnit(MetricUnit.Meter, 1.5);

            Assert.Equal("Distance: 1.5 Km", distance);
            Assert.Equal("Perimeter: 1500 Meter", perimeter);
            Assert.Equal("Area:", Resources.ResourceManager.GetCultureStringValue("TEXT_AREA"));
        }
    }
}
