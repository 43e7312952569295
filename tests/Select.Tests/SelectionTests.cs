/*
 * Tests drive a Chain fixture's view-model factory, project manager and select data, and check
 * what they produce. The tests cover the current project's selection list, how it moves models to
 * the error list when the operating point changes, its sort by capacity, and a chosen model's
 * performance figures against values worked out by hand from its polynomials.
 */
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests
{
    public class SelectionTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each fact, so every test starts from its own
        /// Chain, and temperature or model changes in one test do not carry into another.
        /// </summary>
        readonly Chain chain = new Chain();

        [Fact]
        public void SelectionListHoldsTheFamilysModelsAndFlagsAPointOutsideTheEnvelope()
        {
            var list = chain.ViewModelFactory.GetSelectionListForCurrentProject(chain.UserId, 0, false);

            Assert.Equal(new[] { "ZS21K4E-TFD", "ZS30K4E-TFD" }, list.ValidCompressors.Select(c => c.BaseModelName));
            Assert.Empty(list.ErrorCompressors);
            // displacement in m3/h: the data set's 14 m3/h scaled 1 and 1.4
            int displacement = list.DataColumnHeaders.FindIndex(h => h.Contains("Displacement"));
            Assert.Equal(new[] { 14.0, 19.6 }, list.ValidCompressors.Select(c => Chain.Number(c.RowData[displacement])));

            // With -10 evaporating and 80 condensing, both models leave the valid list and each is
            // flagged as a fatal error.
            chain.ProjectManager.SetEvapTempAndCondTemp(chain.UserId, -10, 80, MeasurementUnits.SI);
            list = chain.ViewModelFactory.GetSelectionListForCurrentProject(chain.UserId, 0, false);

            Assert.Empty(list.ValidCompressors);
            Assert.Equal(2, list.ErrorCompressors.Count);
            Assert.All(list.ErrorCompressors, c => Assert.True(c.IsFatalError));
        }

        [Fact]
        public void SelectionListIsSortedByTheChosenColumn()
        {
            // gathered by refrigerant: R134a's models (capacity scaled 0.8 and 1.1), then R404A's (1 and 1.4)
            var project = chain.ProjectRepository.GetCurrentProject(chain.UserId);
            project.SelectedRefrigerants = new List<Refrigerant> { chain.SelectData.GetRefrigerantByDisplayName("R134a"), chain.SelectData.GetRefrigerantByDisplayName("R404A") };
            var capacity = new SelectionListColumn(Params.Capacity);

            var list = chain.SelectData.GetSelectionList(project, new List<CustomFamilyModel>(), capacity, true);

            var capacities = list.CompressorData.Select(c => c.GetSortValue(capacity)).ToList();
            Assert.Equal(4, capacities.Count);
            // Comparing against OrderByDescending of the same values checks that passing true gave
            // descending capacity across both refrigerants.
            Assert.Equal(capacities.OrderByDescending(c => c), capacities);
        }

        [Fact]
        public void PerformanceOfTheSelectedModelComesFromItsPolynomials()
        {
            chain.ProjectManager.SetSelectedBaseModel(chain.UserId, 2);

            var performance = chain.ViewModelFactory.GetPerformanceForCurrentProject(chain.UserId);

            // Single throws unless exactly one entry's name starts with the given key.
            string Value(string name) => performance.PerformanceData.Single(p => p.Name.StartsWith(name)).Value;
            Assert.Equal("ZS30K4E-TFD", Value("[key.Compressor]"));
            // -10/45 C with the data set's polynomials for this model (capacity scaled 1.4, power and current 1.3)
            Assert.Equal(1.4 * (16000 - 5200 - 5850 + 600 + 900) / 1000, Chain.Number(Value("[key.Capacity]")), 2);
            Assert.Equal(1.3 * (400 + 120 + 2475 - 135 + 405) / 1000, Chain.Number(Value("[key.Power]")), 2);
            Assert.Equal(1.3 * (2.5 + 0.2 + 4.05), Chain.Number(Value("[key.CurrentAt]")), 0.01);
            // mass flow = capacity / enthalpy difference (gas at -10 C + 10 K superheat, liquid at 45 C)
            var refrigerant = chain.SelectData.GetRefrigerantByDisplayName("R404A");
            double dh = refrigerant.p1_h_V(0, refrigerant.p1_p_D(-10)) - refrigerant.p1_h_L(45, refrigerant.p1_p_B(45));
            // This reuses the scaled capacity of 1.4 × 6.45 and divides it by dh; the 0.5
            // tolerance allows for rounding in the displayed text.
            Assert.Equal(1.4 * 6.45 / dh * 1000, Chain.Number(Value("[key.MassFlow]")), 0.5);
        }
    }
}
