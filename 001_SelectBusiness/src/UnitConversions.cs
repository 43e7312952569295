/*
 * Translates performance values between SI, the base every conversion pivots on, and the Imperial
 * and KCal display systems, and supplies the unit label for each parameter. ConvertFromSI and
 * ConvertToSI switch on the same parameter groups with reciprocal factors, so converting one way
 * and back with the same Params and MeasurementUnits returns the starting value up to
 * floating-point rounding. GetUnitForParam picks labels from small per-group dictionaries keyed by
 * MeasurementUnits. ConvertCapacityUnit chains both conversions through SI, and the remaining
 * helpers give unit-dependent filter limits and a Hz/RPM scaling that depends on an inverter flag.
 */
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.SelectObjects;

namespace SelectBusiness
{
    /// <summary>
    /// Holds no state; every method is a pure function of its arguments, so calls can be made in
    /// any order.
    /// </summary>
    public static class UnitConversions
    {
        /// <summary>
        /// Converts a value into the requested unit
        /// </summary>
        /// <param name="dataValue">The value to be converted</param>
        /// <param name="dataParam">The parameter of the data value</param>
        /// <param name="conversionUnits">The units to convert the value into</param>
        /// <returns></returns>
        public static double ConvertFromSI(double dataValue, Params dataParam, MeasurementUnits conversionUnits)
        {
            // Parameters are grouped by physical quantity. Any Params value not named in a case,
            // and any unit a group does not handle, falls through to return dataValue unchanged,
            // so SI output always equals the input.
            switch (dataParam)
            {
                case Params.Capacity:
                case Params.HeatRejection:
                case Params.HeatingCapacity:
                case Params.SystemCapacity:
                case Params.SubcoolerCapacity:
                    // Example: 10 in SI becomes 34.1214 for Imperial and 8.596 for KCal.
                    switch (conversionUnits)
                    {
                        case MeasurementUnits.Imperial:
                            return dataValue * 3.41214;
                        case MeasurementUnits.KCal:
                            return dataValue * 0.8596;
                        default:
                            return dataValue;
                    }
                // COP has only an Imperial factor; KCal output equals the SI value, which matches
                // the blank label CopUnits gives KCal.
                case Params.COP:
                case Params.HeatingCOP:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        return dataValue * 3.41214;
                    }
                    else
                    {
                        return dataValue;
                    }
                // KCal divides by 1000, so 500 becomes 0.5, in step with MassFlowUnits labelling
                // SI as g/s and KCal as kg/s.
                case Params.MassFlow:
                case Params.InjectionMassFlow:
                    switch (conversionUnits)
                    {
                        case MeasurementUnits.Imperial:
                            return dataValue * 7.93656;
                        case MeasurementUnits.KCal:
                            return dataValue / 1000;
                        default:
                            return dataValue;
                    }
                case Params.CondTemp:
                case Params.DischargeTemp:
                case Params.LiquidTemp:
                case Params.TsiBubble:
                case Params.TsiDew:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // Absolute temperatures need an offset as well as a scale: 100 gives (100
                        // + 40) * 1.8 - 40 = 212, and -40 maps to itself. KCal keeps the SI value.
                        return (dataValue + 40) * 1.8 - 40;
                    }
                    else
                    {
                        return dataValue;
                    }
                // A temperature difference has no offset, only the 1.8 scale: 10 becomes 18.
                case Params.TempDiff:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        return dataValue * 1.8;
                    }
                    else
                    {
                        return dataValue;
                    }
                // All three pressure parameters share one factor: 2 becomes 29.
                case Params.PressureDiff:
                case Params.EvapPressure:
                case Params.CondPressure:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        return dataValue * 14.5;
                    }
                    else
                    {
                        return dataValue;
                    }
                // Only Volume is scaled here; SweptVol and Displacement reach the default branch
                // unchanged. Example: 2 becomes 23.
                case Params.Volume:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        return dataValue * 11.5;
                    }
                    else
                    {
                        return dataValue;
                    }
                default:
                    return dataValue;
            }
        }

        /// <summary>
        /// Converts a value from the specified unit back to SI
        /// </summary>
        /// <param name="dataValue">The value to be converted</param>
        /// <param name="dataParam">The parameter of the data value</param>
        /// <param name="conversionUnits">The units the value is currently in</param>
        /// <returns></returns>
        public static double ConvertToSI(double dataValue, Params dataParam, MeasurementUnits conversionUnits)
        {
            // Mirror of ConvertFromSI: the same case groups, with each multiplication replaced by
            // a division and each division by a multiplication, so the two are inverses for any
            // matching Params and MeasurementUnits. Unlisted parameters and SI input come back
            // unchanged.
            switch (dataParam)
            {
                case Params.Capacity:
                case Params.HeatRejection:
                case Params.HeatingCapacity:
                case Params.SystemCapacity:
                case Params.SubcoolerCapacity:
                    // Example: 34.1214 in Imperial becomes 10, and 8.596 in KCal becomes 10.
                    switch (conversionUnits)
                    {
                        case MeasurementUnits.Imperial:
                            return dataValue / 3.41214;
                        case MeasurementUnits.KCal:
                            return dataValue / 0.8596;
                        default:
                            return dataValue;
                    }
                case Params.COP:
                case Params.HeatingCOP:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        return dataValue / 3.41214;
                    }
                    else
                    {
                        return dataValue;
                    }
                case Params.MassFlow:
                case Params.InjectionMassFlow:
                    switch (conversionUnits)
                    {
                        case MeasurementUnits.Imperial:
                            return dataValue / 7.93656;
                        case MeasurementUnits.KCal:
                            // KCal multiplies by 1000 here, undoing the division in ConvertFromSI:
                            // 0.5 becomes 500.
                            return dataValue * 1000;
                        default:
                            return dataValue;
                    }
                case Params.CondTemp:
                case Params.DischargeTemp:
                case Params.LiquidTemp:
                case Params.TsiBubble:
                case Params.TsiDew:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        // Inverse of the offset formula: 212 gives (212 + 40) / 1.8 - 40 = 100.
                        // TableObject goes through this group via Params.CondTemp when it fills
                        // its SI column and row values from custom table headers.
                        return (dataValue + 40) / 1.8 - 40;
                    }
                    else
                    {
                        return dataValue;
                    }
                case Params.TempDiff:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        return dataValue / 1.8;
                    }
                    else
                    {
                        return dataValue;
                    }
                case Params.PressureDiff:
                case Params.EvapPressure:
                case Params.CondPressure:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        return dataValue / 14.5;
                    }
                    else
                    {
                        return dataValue;
                    }
                case Params.Volume:
                    if (conversionUnits == MeasurementUnits.Imperial)
                    {
                        return dataValue / 11.5;
                    }
                    else
                    {
                        return dataValue;
                    }
                default:
                    return dataValue;
            }
        }

        /// <summary>
        /// Gets a unit given the parameter and the output units
        /// </summary>
        /// <param name="dataParam">The parameter being checked</param>
        /// <param name="conversionUnits">The output units</param>
        /// <returns></returns>
        /// <remarks>
        /// Currently this is hard coded, but if SELECT ever gets expanded to work in other unit base's this will need to change
        /// </remarks>
        public static string GetUnitForParam(Params dataParam, MeasurementUnits conversionUnits, string defaultUnit)
        {
            // The unit-dependent groups follow the same grouping as the conversion methods.
            // Parameters with a fixed label ignore conversionUnits, and defaultUnit is returned
            // only for parameters not listed.
            switch (dataParam)
            {
                case Params.Capacity:
                case Params.HeatRejection:
                case Params.HeatingCapacity:
                case Params.SystemCapacity:
                case Params.SubcoolerCapacity:
                    // The dictionary indexer throws KeyNotFoundException for any MeasurementUnits
                    // value other than SI, Imperial or KCal, because each lookup table holds just
                    // those three keys.
                    return CapacityUnits[conversionUnits];
                case Params.COP:
                case Params.HeatingCOP:
                    return CopUnits[conversionUnits];
                case Params.MassFlow:
                case Params.InjectionMassFlow:
                    return MassFlowUnits[conversionUnits];
                case Params.CondTemp:
                case Params.DischargeTemp:
                case Params.LiquidTemp:
                case Params.TsiBubble:
                case Params.TsiDew:
                    return TemperatureUnits[conversionUnits];
                case Params.TempDiff:
                    return TempDiffUnits[conversionUnits];
                case Params.PressureDiff:
                case Params.EvapPressure:
                case Params.CondPressure:
                    return PressureUnits[conversionUnits];
                // These labels are the same for every unit system, so callers get them even when
                // conversionUnits is Imperial or KCal.
                case Params.SweptVol:
                case Params.Volume:
                case Params.Displacement:
                    return "m3/h";
                case Params.VolEfficiency:
                case Params.IsenEfficiency:
                    return "%";
                case Params.Power:
                    return "kW";
                case Params.Current:
                    return "A";
                // defaultUnit is passed back exactly as given, including null.
                default:
                    return defaultUnit;
            }
        }

        /// <summary>
        /// Each lookup property builds a new three-entry dictionary on every access, so nothing is
        /// cached and a caller that alters a returned dictionary cannot change the labels other
        /// callers see.
        /// </summary>
        private static Dictionary<MeasurementUnits, string> CapacityUnits
        {
            get
            {
                Dictionary<MeasurementUnits, string> c = new Dictionary<MeasurementUnits, string>();
                c[MeasurementUnits.SI] = "kW";
                c[MeasurementUnits.Imperial] = "kBtu/h";
                c[MeasurementUnits.KCal] = "MCal/h";
                return c;
            }
        }

        /// <summary>
        /// COP is treated as unitless for SI and KCal, which get a single-space label; only
        /// Imperial gets a named unit.
        /// </summary>
        private static Dictionary<MeasurementUnits, string> CopUnits
        {
            get
            {
                Dictionary<MeasurementUnits, string> c = new Dictionary<MeasurementUnits, string>();
                c[MeasurementUnits.SI] = " ";
                c[MeasurementUnits.Imperial] = "Btu/h/W";
                c[MeasurementUnits.KCal] = " ";
                return c;
            }
        }

        /// <summary>
        /// Temperature labels are HTML character references rather than plain text, so they show
        /// the intended symbol only where the output is rendered as HTML. KCal shares the SI label
        /// because ConvertFromSI leaves temperatures unchanged for KCal.
        /// </summary>
        private static Dictionary<MeasurementUnits, string> TemperatureUnits
        {
            get
            {
                Dictionary<MeasurementUnits, string> c = new Dictionary<MeasurementUnits, string>();
                c[MeasurementUnits.SI] = "&#176;C";
                c[MeasurementUnits.Imperial] = "&#176;F";
                c[MeasurementUnits.KCal] = "&#176;C";
                return c;
            }
        }

        private static Dictionary<MeasurementUnits, string> TempDiffUnits
        {
            get
            {
                Dictionary<MeasurementUnits, string> c = new Dictionary<MeasurementUnits, string>();
                c[MeasurementUnits.SI] = "K";
                c[MeasurementUnits.Imperial] = "&#176;F";
                c[MeasurementUnits.KCal] = "K";
                return c;
            }
        }

        private static Dictionary<MeasurementUnits, string> MassFlowUnits
        {
            get
            {
                Dictionary<MeasurementUnits, string> c = new Dictionary<MeasurementUnits, string>();
                c[MeasurementUnits.SI] = "g/s";
                c[MeasurementUnits.Imperial] = "lb/h";
                c[MeasurementUnits.KCal] = "kg/s";
                return c;
            }
        }

        private static Dictionary<MeasurementUnits, string> PressureUnits
        {
            get
            {
                Dictionary<MeasurementUnits, string> c = new Dictionary<MeasurementUnits, string>();
                c[MeasurementUnits.SI] = "bar";
                c[MeasurementUnits.Imperial] = "psi";
                c[MeasurementUnits.KCal] = "bar";
                return c;
            }
        }

        /// <summary>
        /// Converts a capacity measurement from one unit to another
        /// </summary>
        /// <param name="capacity">The value to convert</param>
        /// <param name="sourceUnits">The source units</param>
        /// <param name="targetUnits">The units to convert to</param>
        /// <returns></returns>
        public static double ConvertCapacityUnit(double capacity, MeasurementUnits sourceUnits, MeasurementUnits targetUnits)
        {
            // Going through SI means each unit system needs only its own factor. Example: 10
            // Imperial becomes 10 / 3.41214 ≈ 2.9307 SI, then × 0.8596 ≈ 2.5192 KCal; equal source
            // and target units return the input up to rounding.
            return ConvertFromSI(ConvertToSI(capacity, Params.Capacity, sourceUnits), Params.Capacity, targetUnits);
        }

        /// <summary>
        /// Returns the max allowed value for the pack required capacity filter depending on the units
        /// </summary>
        /// <param name="units">The current unit</param>
        /// <returns>The max allowed value</returns>
        public static decimal PackRequiredCapacityMax(MeasurementUnits units)
        {
            // The same limit of 1000 is returned for every unit, and the units argument is not
            // read.
            return 1000;
        }

        /// <summary>
        /// Returns the max allowed value for the pack minimum capacity filter depending on the units
        /// </summary>
        /// <param name="units">The current unit</param>
        /// <returns>The max allowed value</returns>
        public static decimal PackMinimumCapacityMax(MeasurementUnits units)
        {
            // SI caps at 10; Imperial, KCal and any other value cap at 1000.
            switch (units)
            {
                case MeasurementUnits.SI:
                    return 10;
                default:
                    return 1000;
            }
        }

        /// <summary>
        /// Converts from Hz to RPM
        /// </summary>
        /// <param name="hz">The value in Hz</param>
        /// <param name="isInverter">Whether the system we're doing this for is an inverter or not</param>
        /// <returns>The value in RPM</returns>
        public static double ConvertHzToRpm(double hz, bool isInverter)
        {
            // The non-inverter case uses 60 RPM per Hz and the inverter case 30, so 50 Hz gives
            // 3000 or 1500 respectively.
            if (!isInverter)
            {
                return hz * 60;
            }
            else
            {
                return hz * 30;
            }
        }

        /// <summary>
        /// Converts from RPM to Hz
        /// </summary>
        /// <param name="rpm">The value in RPM</param>
        /// <param name="isInverter">Whether the system we're doing this for is an inverter or not</param>
        /// <returns></returns>
        public static double ConvertRpmToHz(double rpm, bool isInverter)
        {
            // Exact inverse of ConvertHzToRpm for the same isInverter flag: 3000 RPM gives 50 Hz
            // without an inverter and 100 Hz with one.
            if (!isInverter)
            {
                return rpm / 60;
            }
            else
            {
                return rpm / 30;
            }
        }
    }
}
