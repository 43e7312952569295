/*
 * Checks the rules beneath the selection jobs directly, without the Chain. It covers where a point
 * lies against hand-built envelope boundaries, the minimum evaporating temperature interpolated
 * along a lower boundary, SI to Imperial conversion in both directions, and KRound's rounding.
 */
using SelectBusiness;
using SelectBusiness.SelectObjects;
using Xunit;

namespace Select.Tests
{
    /// <summary>
    /// The rules the selection jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Each out-of-range case crosses one side of the rectangle: condensing 80 &gt; 65 or 10
        /// &lt; 20, evaporating -50 &lt; -40 or 20 &gt; 10.
        /// </summary>
        [Theory]
        [InlineData(40, -10, ErrorCode.NoError)]
        [InlineData(80, -10, ErrorCode.HighCond)]
        [InlineData(10, -10, ErrorCode.LowCond)]
        [InlineData(40, -50, ErrorCode.LowEvap)]
        [InlineData(40, 20, ErrorCode.HighEvap)]
        public void EnvelopeTellsWhereAPointLies(double condensing, double evaporating, ErrorCode expected)
        {
            // the data set's rectangle: evaporating -40..10 C, condensing 20..65 C
            var envelope = new Envelope(new EnvelopeType("Standard", 1, 1, false, 10, 0), 0);
            // The first argument is condensing and the second evaporating. True marks the points
            // of the lower boundary at -40 C.
            envelope.add(new EnvPoint(20, -40, true, 'N', 0, 0));
            envelope.add(new EnvPoint(65, -40, true, 'N', 0, 0));
            envelope.add(new EnvPoint(20, 10, false, 'N', 0, 0));
            envelope.add(new EnvPoint(65, 10, false, 'N', 0, 0));

            Assert.Equal(expected, envelope.inside(condensing, evaporating, 'N'));
        }

        [Fact]
        public void MinimumEvaporatingFollowsTheLowerBoundary()
        {
            // three points below, two above
            var envelope = new Envelope(new EnvelopeType("Standard", 1, 1, false, 10, 0), 0);
            envelope.add(new EnvPoint(20, -40, true, 'N', 0, 0));
            envelope.add(new EnvPoint(40, -30, true, 'N', 0, 0));
            envelope.add(new EnvPoint(65, -30, true, 'N', 0, 0));
            envelope.add(new EnvPoint(20, 10, false, 'N', 0, 0));
            envelope.add(new EnvPoint(65, 10, false, 'N', 0, 0));

            // At condensing 30 the lower boundary lies halfway between (20, -40) and (40, -30),
            // which gives -35. At 50 it lies on the flat part from (40, -30) to (65, -30).
            Assert.Equal(-35, envelope.getMinEvap(30, 'N'), 6);
            Assert.Equal(-30, envelope.getMinEvap(50, 'N'), 6);
        }

        /// <summary>
        /// Temperature converts as 35 × 9/5 + 32 = 95 F, while a 10 K difference takes no offset:
        /// 10 × 9/5 = 18. Capacity uses 3.41214 per kW.
        /// </summary>
        [Theory]
        [InlineData(Params.CondTemp, 35, 95)]
        [InlineData(Params.TempDiff, 10, 18)]
        [InlineData(Params.EvapPressure, 10, 145)]
        [InlineData(Params.Capacity, 10, 34.1214)]
        [InlineData(Params.MassFlow, 100, 793.656)]
        public void ImperialConversionsGoBothWays(Params param, double si, double imperial)
        {
            Assert.Equal(imperial, UnitConversions.ConvertFromSI(si, param, MeasurementUnits.Imperial), 6);
            Assert.Equal(si, UnitConversions.ConvertToSI(imperial, param, MeasurementUnits.Imperial), 6);
            // Converting from SI to SI returns the value unchanged.
            Assert.Equal(si, UnitConversions.ConvertFromSI(si, param, MeasurementUnits.SI));
        }

        /// <summary>
        /// 6.4449 lands on 6.44 while 12.34 lands on 12.35, which no single fixed step gives. So
        /// the step depends on the size of the value and on the parameter.
        /// </summary>
        [Theory]
        [InlineData(12.34, Params.Capacity, 12.35)]
        [InlineData(6.4449, Params.Capacity, 6.44)]
        [InlineData(150.2, Params.Capacity, 150.0)]
        [InlineData(85.26, Params.MassFlow, 85.5)]
        [InlineData(44.96, Params.CondTemp, 45.0)]
        [InlineData(2.126, Params.COP, 2.13)]
        public void KRoundSnapsToAStepThatGrowsWithTheValue(double value, Params param, double expected)
        {
            Assert.Equal(expected, value.KRound(param));
        }
    }
}
