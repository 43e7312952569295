/*
 * Runs the desktop program's selection jobs end to end through a Chain of business objects. Each
 * test first puts the current project of the Chain's user into a state, such as a selected base
 * model, a preset or the condensing unit view. It then reads a view model, table, pack or bitmap
 * built from that state. Expected numbers come from the data set's polynomials, worked by hand in
 * the comments below. Images are checked only for their size and for enough pixels that differ
 * from the background.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SelectBusiness;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests
{
    /// <summary>
    /// The selection jobs of the desktop program, through the business objects as MainViewModel
    /// joins them, on the shipped data set (polynomials of model 1: capacity
    /// 16000 + 520 te - 130 tc + 6 te² - 2 te tc W; power 400 - 12 te + 55 tc + 0.3 te tc + 0.2 tc² W).
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// xUnit builds a new JobTests object for every test, so each test gets its own Chain and
        /// reads back its project through the same user id.
        /// </summary>
        readonly Chain chain = new Chain();

        /// <summary>
        /// Samples every second column and every second row, about a quarter of the image: a 400 by
        /// 300 image gives 200 × 150 = 30000 samples. Colours are compared by ToArgb because Color
        /// equality also weighs whether a colour is named, and GetPixel returns unnamed colours.
        /// </summary>
        static int ColouredPixels(Bitmap bitmap, Color background)
        {
            int count = 0;
            for (int x = 0; x < bitmap.Width; x += 2)
                for (int y = 0; y < bitmap.Height; y += 2)
                    if (bitmap.GetPixel(x, y).ToArgb() != background.ToArgb()) count++;
            return count;
        }

        /// <summary>
        /// Each read builds a new 8-point generic sans-serif font for the bitmap generators.
        /// </summary>
        static Font Font => new Font(FontFamily.GenericSansSerif, 8);

        /// <summary>
        /// Switches the project to the condensing unit view, limits it to family 101 and only then
        /// selects a base model by index. The report tests repeat these three calls in the same
        /// order before making the SEPR report.
        /// </summary>
        void SelectCondensingUnit(int index)
        {
            chain.ProjectManager.SetCurrentProjectCondensingUnitView(chain.UserId, true);
            chain.ProjectManager.SetCondensingUnitFamilies(chain.UserId, new List<int> { 101 });
            chain.ProjectManager.SetSelectedBaseModel(chain.UserId, index);
        }

        [Fact]
        public void CapacityTablesHoldThePolynomialsOverEvaporatingAndCondensingTemperatures()
        {
            chain.ProjectManager.SetSelectedBaseModel(chain.UserId, 1);

            var tables = chain.ViewModelFactory.GetTablesForCurrentProject(chain.UserId).Tables;

            // Finds one parameter's table, its row by the condensing header and its column by the
            // position of the evaporating header. The headers must therefore match the formatted
            // strings exactly, as in "45.0" and "-10.0".
            string Cell(string parameter, string condensing, string evaporating)
            {
                var table = tables.Single(t => t.ViewParameter == parameter);
                return table.RowData.Single(r => r.Header == condensing).RowValues[table.ColumnHeaders.IndexOf(evaporating)];
            }
            // Capacity at te -10, tc 45 is 16000 - 5200 - 5850 + 600 + 900 = 6450 W, shown in kW
            // as 6.45.
            Assert.Equal("6.45", Cell("Capacity", "45.0", "-10.0"));
            // At tc 25 the terms are 16000 - 5200 - 3250 + 600 + 500 = 8650 W.
            Assert.Equal("8.65", Cell("Capacity", "25.0", "-10.0"));
            // Power at te -10, tc 45 is 400 + 120 + 2475 - 135 + 405 = 3265 W, which the table
            // shows as 3.26.
            Assert.Equal("3.26", Cell("Power", "45.0", "-10.0"));
        }

        [Fact]
        public void EnvelopeViewModelAndImage()
        {
            chain.ProjectManager.SetSelectedBaseModel(chain.UserId, 1);

            var envelopes = chain.ViewModelFactory.GetEnvelopesForCurrentProject(chain.UserId);

            // EnvMin and EnvMax hold boundary points with X as evaporating and Y as condensing
            // temperature. The upper boundary runs at evaporating 10 C from condensing 20 to 65 C,
            // and the lower boundary runs at -40 C.
            var envelope = Assert.Single(envelopes.Envelopes);
            Assert.True(envelopes.ConditionsInsideEnvelope);
            Assert.Equal(new[] { -40f, -40f }, envelope.EnvMin.Select(p => p.X));
            Assert.Equal(new[] { 10f, 10f }, envelope.EnvMax.Select(p => p.X));
            Assert.Equal(new[] { 20f, 65f }, envelope.EnvMax.Select(p => p.Y));

            var background = Color.White;
            // The image must come back at the requested 400 by 300 size, with over 100 sampled
            // pixels drawn on the white background, and the using block disposes it.
            using (var image = chain.EnvelopeBitmapGenerator.GetEnvelopeImageForCurrentProject(chain.UserId, 400, 300, background,
                Font, new Bitmap(8, 8), true, new Dictionary<int, bool>()))
            {
                Assert.Equal(new Size(400, 300), image.Size);
                Assert.True(ColouredPixels(image, background) > 100);
            }
        }

        [Fact]
        public void OperatingConditionPresetsSetTheProjectsConditions()
        {
            // The preset's values are written into the stored project, so the test reads them back
            // from the repository rather than from the manager.
            chain.ProjectManager.SetOpCondsToPreset(DefaultOperatingConditions.EnLowTemp, chain.UserId, MeasurementUnits.SI);
            var project = chain.ProjectRepository.GetCurrentProject(chain.UserId);

            Assert.Equal(OpCondsPresetManager.EnLowTempPresets.EvapTemp, project.EvaporatingTemp);
            Assert.Equal(OpCondsPresetManager.EnLowTempPresets.CondTemp, project.CondensingTemp);
            Assert.Equal(OpCondsPresetManager.EnLowTempPresets.SuctGasReturn, project.SGR);
            // The low preset must match the low-temperature check only, not the medium one.
            Assert.True(chain.ProjectManager.IsLowTempDefaults(project, MeasurementUnits.SI));
            Assert.False(chain.ProjectManager.IsMedTempDefaults(project, MeasurementUnits.SI));

            chain.ProjectManager.SetOpCondsToPreset(DefaultOperatingConditions.EnMediumTemp, chain.UserId, MeasurementUnits.SI);
            project = chain.ProjectRepository.GetCurrentProject(chain.UserId);

            Assert.Equal(OpCondsPresetManager.EnMedTempPresets.EvapTemp, project.EvaporatingTemp);
            Assert.True(chain.ProjectManager.IsMedTempDefaults(project, MeasurementUnits.SI));

            // in other units a field that the preset leaves empty keeps its stored SI value
            var kept = new OpConditions { CondensingTemperature = 40 };
            // kept is passed by ref so the call writes its results into it. The Imperial preset's
            // 14 F is stored as (14 - 32) × 5 / 9 = -10 C.
            chain.ProjectManager.SetOpCondsToPreset(ref kept, new OpCondsPreset { EvapTemp = 14 }, MeasurementUnits.Imperial);
            Assert.Equal(-10, kept.EvaporatingTemperature, 6);
            Assert.Equal(40, kept.CondensingTemperature);
        }

        [Fact]
        public void PackSelectionMeetsTheRequiredCapacity()
        {
            // the models carry the performance that the selection list, shown before, calculated
            chain.ViewModelFactory.GetSelectionListForCurrentProject(chain.UserId, 0, false);
            // Asks for a capacity of 20 from three compressors. Model 1's row carries 6.45, the
            // same value the tables give at -10/45.
            var pack = chain.ViewModelFactory.GetPackForCurrentProject(chain.UserId, 20, 5, 3, 2);

            Assert.True(pack.IsValidPack);
            Assert.Equal(3, pack.Models.Sum(m => m.NumberInPack));
            Assert.Equal(new[] { "ZS21K4E-TFD", "ZS30K4E-TFD" }, pack.Models.Select(m => m.Name));
            Assert.Equal(6.45, pack.Models[0].Capacity, 2);
            // Sums capacity times count over the rows. Three units of 6.45 would give only 19.35,
            // short of 20, so the pack also needs the larger model.
            Assert.True(pack.Models.Sum(m => m.Capacity * m.NumberInPack) >= 20);
        }

        [Fact]
        public void SeprResultsOfACondensingUnit()
        {
            // Index 2 now refers to the condensing unit list of family 101.
            SelectCondensingUnit(2);

            var sepr = chain.ViewModelFactory.GetSeprResultsForCurrentProject(chain.UserId);

            // The SEPR view keeps a low-temperature and a medium-temperature column, and both must
            // be filled.
            Assert.True(sepr.HasLt && sepr.HasMt);
            // Each helper finds the first row by its untranslated key and returns one column as a
            // display string.
            string Lt(string item) => sepr.Items.First(i => i.Item == item).LtValue;
            string Mt(string item) => sepr.Items.First(i => i.Item == item).MtValue;
            Assert.Equal("-35", Lt("[key.EvaporatingTemperature]"));
            foreach (var side in new System.Func<string, string>[] { Lt, Mt })
            {
                // Chain.Number turns a displayed value into a number so that signs and sizes can
                // be compared.
                Assert.True(Chain.Number(side("[key.SeasonalEnergyPerformanceRatio]")) > 0);
                Assert.True(Chain.Number(side("[key.AnnualElectricityConsumption]")) > 0);
            }
            // at the lower ambient of point B the unit gives more capacity for less power
            Assert.True(Chain.Number(Lt("[key.DeclaredCoolingCapacity]")) > Chain.Number(Lt("[key.RatedCoolingCapacity]")));
            Assert.True(Chain.Number(Lt("[key.DeclaredPowerInput]")) < Chain.Number(Lt("[key.RatedPowerInput]")));
        }

        [Fact]
        public void AnnualRunningCostDetailsComparisonAndDiagram()
        {
            chain.ProjectManager.SetSelectedBaseModel(chain.UserId, 1);

            // By the January and July rows below, 10 is the rise of condensing over ambient and 25
            // is its floor.
            var details = chain.ViewModelFactory.GetAnnualRunningCostDetailsForCurrentProject(chain.UserId, 10, 25, 5, 50);
            // The comparison takes the same four values plus three more, and its yearly day input
            // must come out lower than the details'.
            var comparison = chain.ViewModelFactory.GetAnnualRunningCostComparisonForCurrentProject(chain.UserId, 10, 25, 5, 50, -10, 0, 2);

            Assert.False(details.IsError);
            // The details hold one row per month.
            Assert.Equal(12, details.Details.Count);
            // January in the first location: ambient 5 C, condensing held at the 25 C minimum
            Assert.Equal(5, details.Details[0].AmbientTemperature);
            Assert.Equal(25, details.Details[0].CondensingTemperature);
            // Capacity at condensing 25 and evaporating -10 is 8.65, as in the tables test.
            Assert.Equal(8.65, details.Details[0].Capacity, 2);
            // July: 19 C + 10 K
            Assert.Equal(29, details.Details[6].CondensingTemperature);
            // The total column's day input is the sum of the twelve monthly rows, to six places.
            Assert.Equal(details.Details.Sum(d => d.DayInputKWH), details.TotalColumn.DayInputKWH, 6);
            Assert.False(comparison.IsError);
            Assert.True(comparison.TotalColumn.DayInputKWH < details.TotalColumn.DayInputKWH);

            var background = Color.White;
            using (var image = chain.AnnualRunningCostBitmapGenerator.GenerateDayNightTemperatureDiagram(chain.UserId, 400, 300, background,
                Font, 10, 25, 25, RunningCostPeriod.Day, true))
            {
                Assert.True(ColouredPixels(image, background) > 100);
            }
        }

        [Fact]
        public void PolynomialsAreFittedBackFromThePerformance()
        {
            chain.ProjectManager.SetSelectedBaseModel(chain.UserId, 1);

            // Fits polynomials back from the calculated performance of model 1.
            var polynomials = chain.ViewModelFactory.GetPolynomialsForCurrentProject(chain.UserId, false, false);

            Assert.Equal("ZS21K4E-TFD", polynomials.ModelName);
            Assert.Equal(new[] { "Capacity", "Power", "Current", "MassFlow" }, polynomials.CoefficientRows.Select(r => r.Title));
            var capacity = polynomials.CoefficientRows[0].Coefficients;
            // The capacity row is in kW, so the data set's W coefficients appear divided by 1000
            // (16000 as 16, 520 as 0.52), in the order constant, te, tc, te², te·tc. Rounding to
            // six places removes fitting noise.
            Assert.Equal(new[] { 16, 0.52, -0.13, 0.006, -0.002 }, capacity.Take(5).Select(c => System.Math.Round(c, 6)));
            // Power's third coefficient, the tc term of 55 W, appears as 0.055.
            Assert.Equal(0.055, polynomials.CoefficientRows[1].Coefficients[2], 6);
        }

        [Fact]
        public void TechnicalDataAccessoriesAndMotorCodesOfTheSelectedModel()
        {
            // Model 2 has one electrical and one mechanical entry, one included and one optional
            // accessory, and one motor code.
            chain.ProjectManager.SetSelectedBaseModel(chain.UserId, 2);

            var tech = chain.ViewModelFactory.GetTechnicalDataForCurrentProject(chain.UserId);
            var accessories = chain.ViewModelFactory.GetAccessoriesForCurrentProject(chain.UserId);
            var motorCode = Assert.Single(chain.ViewModelFactory.GetMotorCodesForCurrentProject(chain.UserId));

            Assert.Equal("10", Assert.Single(tech.ElectricalData).Value);
            Assert.Equal("30", Assert.Single(tech.MechanicalData).Value);
            Assert.Single(accessories.AccessoriesIncluded);
            Assert.Single(accessories.AccessoriesOptional);
            Assert.Equal("TFD", motorCode.MotorCode);
            Assert.Equal("400", motorCode.NominalVoltage);
        }
    }
}
