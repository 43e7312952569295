/*
 * Rounds double results for display: one method picks how many decimal places a parameter keeps,
 * and another snaps a value to a step size and then trims it to those places. The step depends on
 * which group the parameter falls in and on how large the value is, so small values keep finer
 * steps than large ones. RoundTo does the same two-stage rounding with a step and place count
 * given by the caller.
 */
using System;
using SelectBusiness.SelectObjects;

namespace SelectBusiness
{
    public static class Rounding
    {
        /// <summary>
        /// Returns 1 decimal place for the listed temperature-like parameters and 2 for every other
        /// parameter.
        /// </summary>
        public static int Precision(this SelectObjects.Params param)
        {
            int ret;

            if (param == Params.CondTemp || param == Params.CondTemp || param == Params.DischargeTemp ||
                param == Params.TempDiff || param == Params.TsiDew || param == Params.LiquidTemp ||
                param == Params.TsiBubble || param == Params.TVI)
            {
                ret = 1;
            }
            else
            {
                ret = 2;
            }

            return ret;
        }

        /// <summary>
        /// Snaps the value to a step chosen by parameter group and magnitude, then rounds to the
        /// places from Precision. Example for Capacity = 12.34: the value is at most 20, so the
        /// step is 0.05; 12.34 / 0.05 = 246.8, which rounds to 247, giving 12.35 with 2 places.
        /// Example for CondTemp = 45.37: the parameter is in no listed group and the value is under
        /// 75, so the step is 0.1, giving 45.4 with 1 place.
        /// </summary>
        public static double KRound(this double value, SelectObjects.Params param)
        {
            // Starting step, kept only if no branch below assigns one.
            double scale = 0.01;
            int digits = Precision(param);

            if (param == Params.COP || param == Params.VolEfficiency || param == Params.IsenEfficiency ||
                param == Params.Current || param == Params.HeatingCOP || param == Params.PressureDiff ||
                param == Params.CondPressure)
            {
                scale = 0.01;
            }
            else if (param == Params.Capacity || param == Params.Power || param == Params.HeatRejection ||
                     param == Params.SystemCapacity || param == Params.HeatingCapacity || param == Params.SubcoolerCapacity)
            {
                // Capacity and power-like values use finer steps, from 0.0001 up to 1, as the
                // value grows; negative values also land in this first band.
                if (value < 0.075)
                {
                    scale = 0.0001;
                }
                else if (value < 0.15)
                {
                    scale = 0.0005;
                }
                else if (value <= 1.00)
                {
                    scale = 0.001;
                }
                else if (value <= 2.00)
                {
                    scale = 0.005;
                }
                else if (value <= 10.00)
                {
                    scale = 0.01;
                }
                else if (value <= 20.00)
                {
                    scale = 0.05;
                }
                else if (value <= 100.00)
                {
                    scale = 0.1;
                }
                else if (value <= 200.00)
                {
                    scale = 0.5;
                }
                else
                {
                    scale = 1;
                }
            }
            else if (value < 75)
            {
                // All other parameters use coarser steps, from 0.1 up to 1000; negative values
                // also land in this first band.
                scale = 0.1;
            }
            else if (value < 150)
            {
                scale = 0.5;
            }
            else if (value <= 1000.00)
            {
                scale = 1;
            }
            else if (value <= 2000.00)
            {
                scale = 5;
            }
            else if (value <= 10000.00)
            {
                scale = 10;
            }
            else if (value <= 20000.00)
            {
                scale = 50;
            }
            else if (value <= 100000.00)
            {
                scale = 100;
            }
            else if (value <= 200000.00)
            {
                scale = 500;
            }
            else
            {
                scale = 1000;
            }

            // Math.Round without a mode rounds halves to even, so 0.5 of a step goes to the even
            // multiple.
            double returnValue = Math.Round(value/scale)*scale;
            // Second rounding strips the floating-point noise left by the multiply, e.g.
            // 12.350000000000001 becomes 12.35.
            returnValue = Math.Round(returnValue, digits, MidpointRounding.ToEven);

            return returnValue;
        }

        /// <summary>
        /// Same two-stage rounding as KRound, but the caller supplies the step and the decimal
        /// places directly; a roundTo of 0 divides by zero.
        /// </summary>
        public static double RoundTo(double value, double roundTo, int decimalPlaces)
        {
            double returnValue = Math.Round(value / roundTo) * roundTo;
            returnValue = Math.Round(returnValue, decimalPlaces, MidpointRounding.ToEven);

            return returnValue;
        }
    }
}
