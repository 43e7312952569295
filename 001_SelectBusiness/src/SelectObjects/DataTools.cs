/*
 * Converts engineering values between SI and the Imperial or KCal display units, chosen per
 * parameter, and formats numbers to a fixed count of decimals. convertToSI reverses convertFromSI
 * for capacities, temperatures, pressures and temperature differences; COP, mass flow and volume
 * are only converted outward. Any parameter not listed, or any unit not tested for a parameter,
 * passes through unchanged.
 */
using System;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.SelectObjects
{
    public class DataTools
    {

        /// <summary>
        /// Example: an Imperial capacity of 3412.14 becomes 1000, and an Imperial temperature of 32
        /// becomes ((32 + 40) / 1.8) - 40 = 0.
        /// </summary>
        public static double convertToSI(double value, Params param, MeasurementUnits units)
        {
            double result = value;

            switch (param)
            {
                case Params.Capacity :
                case Params.HeatRejection:
                case Params.HeatingCapacity:
                case Params.SystemCapacity:
                case Params.SubcoolerCapacity :
                    if (units == MeasurementUnits.Imperial)
                        result /= 3.41214;
                    else if (units == MeasurementUnits.KCal)
                        result /= 0.8596;
                    break;
                // Every parameter in this group, including IntermediatePressure and TsiBubble,
                // uses the offset formula. Adding 40 before scaling works because -40 maps to
                // itself.
                case Params.CondTemp:
                case Params.DischargeTemp:
                case Params.LiquidTemp:
                case Params.IntermediatePressure:
                case Params.TsiBubble:
                    if (units == MeasurementUnits.Imperial)
                        result = ((result + 40.0) / 1.8) - 40.0;
                    break;
                case Params.PressureDiff:
                case Params.EvapPressure: 
                case Params.CondPressure:
                    if (units == MeasurementUnits.Imperial)
                        result /= 14.5;
                    break;
                case Params.TempDiff:
                    if (units == MeasurementUnits.Imperial)
                        result /= 1.8;
                    break;
                case Params.Volume:
                    break;
                case Params.TechData:
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Example: an SI capacity of 1000 becomes 3412.14 Imperial or 859.6 KCal, and a
        /// temperature of 0 becomes 32 Imperial.
        /// </summary>
        public static double convertFromSI(double value, Params param, MeasurementUnits units)
        {
            double result = value;

            switch (param)
            {
                case Params.Capacity:
                case Params.HeatRejection:
                case Params.HeatingCapacity:
                case Params.SystemCapacity:
                case Params.SubcoolerCapacity:
                    if (units == MeasurementUnits.Imperial)
                        result *= 3.41214;
                    // This is not an else-if, but units cannot be both Imperial and KCal, so at
                    // most one factor applies.
                    if (units == MeasurementUnits.KCal)
                        result *= 0.8596;
                    break;
                case Params.COP:
                     if (units == MeasurementUnits.Imperial)
                        result *= 3.41214;
                     break;
                // For KCal, mass flow is divided by 1000 rather than multiplied by a factor.
                case Params.MassFlow:
                case Params.InjectionMassFlow:
                    if (units == MeasurementUnits.Imperial)
                        result *= 7.93656;
                    else if (units == MeasurementUnits.KCal)
                        result /= 1000.0;
                    break;
                case Params.CondTemp:
                case Params.DischargeTemp:
                case Params.LiquidTemp:
                case Params.IntermediatePressure:
                case Params.TsiBubble:
                    if (units == MeasurementUnits.Imperial)
                        result = ((result + 40.0) * 1.8) - 40.0;
                    break;
                case Params.PressureDiff:
                case Params.EvapPressure:
                case Params.CondPressure:
                    if (units == MeasurementUnits.Imperial)
                        result *= 14.5;
                    break;
                case Params.TempDiff:
                    if (units == MeasurementUnits.Imperial)
                        result *= 1.8;
                    break;
                // Imperial volume is multiplied by 11.5, that is 4 × 2.875.
                case Params.Volume:
                    if (units == MeasurementUnits.Imperial)
                        result *= (4 * 2.875);
                    break;
                default:
                    break;
            }



            return result;
        }

        /// <summary>
        /// Clamps a negative decimal count to zero and formats with the F specifier in the current
        /// culture. For example, 2.345 gives "2.3" with 1 decimal and "2" with -1.
        /// </summary>
        public static string formatNumber(double z, int dps)
        {
            if (dps < 0)
                dps = 0;

            string format = "{0:F" + dps + "}";
            String resultString = String.Format(format, z).Trim();
            //drop any trailing whitespace
            if (resultString.Length == 0)
            {
                // If formatting yields an empty string, zero is written with the requested
                // decimals, for example "0.00" for 2.
                if (dps == 0)
                    resultString = "0";
                else
                {
                    resultString = "0.";
                    for (int i = 0; i < dps; i++)
                        resultString += "0";
                }
            }
            return resultString;
        }
    }
}
