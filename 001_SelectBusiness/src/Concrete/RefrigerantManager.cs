using SelectBusiness.SelectObjects;
using SelectBusiness.Abstract;

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// Converts between saturated temperatures and pressures, between SGR and superheat, and
    /// between liquid temperature and subcooling. Each method converts input to SI, applies the
    /// refrigerant's functions, and converts the result back to the caller's units. If no
    /// refrigerant is found for the index, the input is returned unchanged.
    /// </summary>
    public class RefrigerantManager : IRefrigerantManager
    {
        /// <summary>
        /// Gets the SelectDataManager for this object.
        /// </summary>
        private ISelectDataManager _selectData;

        public RefrigerantManager(ISelectDataManager selectDataManager) {
            _selectData = selectDataManager;
        }

        /// <summary>
        /// Converts a temp to pressure for saturated evaporating values.
        /// </summary>
        /// <param name="refrigerantIndex">The refrigerant to convert with.</param>
        /// <param name="temp">The temp to convert.</param>
        /// <param name="units">The units of the value.</param>
        /// <returns>The converted value if the refrigerant is found, or the input value.</returns>
        public double TempToPressureForRefrigerant(int refrigerantIndex, double temp, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
            
            if (refrigerant != null)
            {
                // Every method converts temperatures with Params.CondTemp and pressures with
                // Params.EvapPressure, whether the value is evaporating or condensing.
                double tempInSI = UnitConversions.ConvertToSI(temp, Params.CondTemp, units);
                double pressInSI = refrigerant.p1_p_D(tempInSI);

                return UnitConversions.ConvertFromSI(pressInSI, Params.EvapPressure, units);
            }

            // No refrigerant found: the input temperature is returned as it came in.
            return temp;
        }
        /// <summary>
        /// Converts a pressure to a temp for saturated evaporating values.
        /// </summary>
        /// <param name="refrigerantIndex">The refrigerant to convert with.</param>
        /// <param name="pressure">The pressure to convert.</param>
        /// <param name="units">The units of the value.</param>
        /// <returns>The converted value if the refrigerant is found, or the input value.</returns>
        public double PressureToTempForRefrigerant(int refrigerantIndex, double pressure, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if (refrigerant != null)
            {
                double pressInSI = UnitConversions.ConvertToSI(pressure, Params.EvapPressure, units);
                double tempInSI = refrigerant.p1_t_D(pressInSI);

                return UnitConversions.ConvertFromSI(tempInSI, Params.CondTemp, units);
            }

            return pressure;
        }
        /// <summary>
        /// Converts a temp to pressure for saturated condensing values.
        /// </summary>
        /// <param name="refrigerantIndex">The refrigerant to convert with.</param>
        /// <param name="temp">The temp to convert.</param>
        /// <param name="isMidPoint">Is this temperature a midpoint temperature?</param>
        /// <param name="units">The units of the value.</param>
        /// <returns>The converted value if the refrigerant is found, or the input value.</returns>
        public double CondTempToPressureForRefrigerant(int refrigerantIndex, double temp, bool isMidPoint, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if (refrigerant != null)
            {
                double pressInSI;
                // Midpoint values go through getPressFromMid; otherwise p1_p_D is used, just as
                // for evaporating values.
                if (isMidPoint)
                {
                    refrigerant.getPressFromMid(UnitConversions.ConvertToSI(temp, Params.CondTemp, units), out pressInSI);
                    return UnitConversions.ConvertFromSI(pressInSI, Params.EvapPressure, units);
                }
                else
                {
                    pressInSI = refrigerant.p1_p_D(UnitConversions.ConvertToSI(temp, Params.CondTemp, units));
                    return UnitConversions.ConvertFromSI(pressInSI, Params.EvapPressure, units);
                }
            }

            return temp;
        }
        /// <summary>
        /// Converts a pressure to a temp for saturated condensing values.
        /// </summary>
        /// <param name="refrigerantIndex">The refrigerant to convert with.</param>
        /// <param name="pressure">The pressure to convert.</param>
        /// <param name="isMidPoint">Is this temperature a midpoint temperature?</param>
        /// <param name="units">The units of the value.</param>
        /// <returns>The converted value if the refrigerant is found, or the input value.</returns>
        public double CondPressureToTempForRefrigerant(int refrigerantIndex, double pressure, bool isMidPoint, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if (refrigerant != null)
            {   
                double tempInSI;
                // Midpoint values go through getMidFromPress; otherwise p1_t_D is used.
                if (isMidPoint)
                {
                    refrigerant.getMidFromPress(UnitConversions.ConvertToSI(pressure, Params.EvapPressure, units), out tempInSI);
                    return UnitConversions.ConvertFromSI(tempInSI, Params.CondTemp, units);
                }
                else
                {
                    tempInSI = refrigerant.p1_t_D(UnitConversions.ConvertToSI(pressure, Params.EvapPressure, units));
                    return UnitConversions.ConvertFromSI(tempInSI, Params.CondTemp, units);
                }
            }

            return pressure;
        }
        /// <summary>
        /// Converts an evaporating temp to pressure value.
        /// </summary>
        /// <param name="refrigerantIndex">The refrigerant to convert with.</param>
        /// <param name="evapTemp">The evap temp to convert</param>
        /// <param name="condTemp">Condensing temp to convert</param>
        /// <param name="subcooling">Subcooling to convert.</param>
        /// <param name="isMidPoint">Is this evaporating temp a midpoint temperature?</param>
        /// <param name="units">The units of the values.</param>
        /// <returns>The converted value if the refrigerant is found, or the input value.</returns>
        public double EvapTempToPressureForRefrigerant(int refrigerantIndex, double evapTemp, double condTemp, double subcooling, bool isMidPoint, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if (refrigerant != null)
            {
                double condPressInSI;
                double evapPressInSI;
                // Only the midpoint path reads condTemp and subcooling. The condensing pressure it
                // returns is not used.
                if (isMidPoint)
                {
                    refrigerant.getPressFromMid(UnitConversions.ConvertToSI(evapTemp, Params.CondTemp, units),
                                                UnitConversions.ConvertToSI(condTemp,Params.CondTemp,units), 
                                                UnitConversions.ConvertToSI(subcooling,Params.TempDiff, units), 
                                                out evapPressInSI,
                                                out condPressInSI);
                    return UnitConversions.ConvertFromSI(evapPressInSI,Params.EvapPressure, units);
                }
                else
                {
                    evapPressInSI = refrigerant.p1_p_D(UnitConversions.ConvertToSI(evapTemp, Params.CondTemp, units));
                    return UnitConversions.ConvertFromSI(evapPressInSI, Params.EvapPressure, units);
                }
            }

            return evapTemp;
        }
        /// <summary>
        /// Converts an evaporating pressure to temp value.
        /// </summary>
        /// <param name="refrigerantIndex">The refrigerant to convert with.</param>
        /// <param name="evapPressure">The evap pressure to convert</param>
        /// <param name="condPressure">Condensing pressure to convert</param>
        /// <param name="subcooling">Subcooling to convert.</param>
        /// <param name="isMidPoint">Is this evaporating pressure a midpoint pressure?</param>
        /// <param name="units">The units of the values.</param>
        /// <returns>The converted value if the refrigerant is found, or the input value.</returns>
        public double EvapPressureToTempForRefrigerant(int refrigerantIndex, double evapPressure, double condPressure, double subcooling, bool isMidPoint, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if (refrigerant != null)
            {
                double condTempInSI;
                double evapTempInSI;
                // Only the midpoint path reads condPressure and subcooling. The condensing
                // temperature it returns is not used.
                if (isMidPoint)
                {
                    refrigerant.getMidFromPress(UnitConversions.ConvertToSI(evapPressure, Params.EvapPressure, units),
                                                UnitConversions.ConvertToSI(condPressure,Params.EvapPressure,units), 
                                                UnitConversions.ConvertToSI(subcooling,Params.TempDiff, units), 
                                                out evapTempInSI,
                                                out condTempInSI);
                    return UnitConversions.ConvertFromSI(evapTempInSI, Params.CondTemp, units);
                }
                else
                {
                    evapTempInSI = refrigerant.p1_t_D(UnitConversions.ConvertToSI(evapPressure, Params.EvapPressure, units));
                    return UnitConversions.ConvertFromSI(evapTempInSI, Params.CondTemp, units);
                }
            }

            return evapPressure;
        }
        /// <summary>
        /// Converts SGR to superheat value.
        /// </summary>
        /// <param name="refrigerantIndex">The refrigerant to convert with.</param>
        /// <param name="sgr">The SGR to convert</param>
        /// <param name="evap">Evaporating Temp/Pressure to convert.</param>
        /// <param name="evapIsTemp">Is the evaporating value provided a temp or a pressure?</param>
        /// <param name="units">The units of the values.</param>
        /// <returns>The converted value if the refrigerant is found, or the input value.</returns>
        public double SgrToSuperheatForRefrigerant(int refrigerantIndex, double sgr, double evap, bool evapIsTemp, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if (refrigerant != null)
            {
                // A pressure is first turned into its saturation temperature with p1_t_D.
                if (!evapIsTemp)
                {
                    evap = refrigerant.p1_t_D(UnitConversions.ConvertToSI(evap, Params.EvapPressure, units));
                }
                else
                {
                    evap = UnitConversions.ConvertToSI(evap, Params.CondTemp, units);
                }
                sgr = UnitConversions.ConvertToSI(sgr, Params.CondTemp, units);
                // Two absolute temperatures are subtracted, so the result is converted back as a
                // temperature difference. Example: SGR 20 at -10 gives superheat 30.
                return UnitConversions.ConvertFromSI(sgr - evap, Params.TempDiff, units);
            }

            return sgr;
        }
        /// <summary>
        /// Converts superheat to SGR value.
        /// </summary>
        /// <param name="refrigerantIndex">The refrigerant to convert with.</param>
        /// <param name="superheat">The superheat to convert</param>
        /// <param name="evap">Evaporating Temp/Pressure to convert.</param>
        /// <param name="evapIsTemp">Is the evaporating value provided a temp or a pressure?</param>
        /// <param name="units">The units of the values.</param>
        /// <returns>The converted value if the refrigerant is found, or the input value.</returns>
        public double SuperheatToSgrForRefrigerant(int refrigerantIndex, double superheat, double evap, bool evapIsTemp, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if (refrigerant != null)
            {
                if (!evapIsTemp)
                {
                    evap = refrigerant.p1_t_D(UnitConversions.ConvertToSI(evap, Params.EvapPressure, units));
                }
                else
                {
                    evap = UnitConversions.ConvertToSI(evap, Params.CondTemp, units);
                }
                // Superheat is a difference and the sum is an absolute temperature, hence TempDiff
                // on the way in and CondTemp on the way out. Example: superheat 10 at -10 gives
                // SGR 0.
                superheat = UnitConversions.ConvertToSI(superheat, Params.TempDiff, units);
                return UnitConversions.ConvertFromSI(superheat + evap, Params.CondTemp, units);
            }

            return superheat;
        }
        /// <summary>
        /// Converts the liquid temp to subcooling.
        /// </summary>
        /// <param name="refrigerantIndex">The refrigerant to convert with.</param>
        /// <param name="liqTemp">Liquid temp to convert.</param>
        /// <param name="cond">Condensing temp/pressure.</param>
        /// <param name="condIsTemp">Is the condensing passed in a temp or a pressure.</param>
        /// <param name="units">The units for the values.</param>
        /// <returns>The converted value if the refrigerant is found, or the input value.</returns>
        public double LiqTempToSubcoolingForRefrigerant(int refrigerantIndex, double liqTemp, double cond, bool condIsTemp, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if (refrigerant != null)
            {
                liqTemp = UnitConversions.ConvertToSI(liqTemp, Params.CondTemp, units);
                double condTemp;
                double pressure;
                if (condIsTemp)
                {
                    condTemp = UnitConversions.ConvertToSI(cond, Params.CondTemp, units);
                    pressure = refrigerant.p1_p_D(condTemp);
                }
                else
                {
                    pressure = UnitConversions.ConvertToSI(cond, Params.EvapPressure, units);
                    condTemp = refrigerant.p1_t_D(pressure);
                }
                double temp = 0d;
                // When glide is 'N', or CO2 is above its critical point, the reference is the
                // condensing temperature itself. Otherwise the reference is p1_t_B of the
                // pressure.
                if (refrigerant.glide == 'N' || IsTranscrit(refrigerant, condTemp, pressure))
                {
                    temp = condTemp;
                }
                else
                {
                    temp = refrigerant.p1_t_B(pressure);
                }
                // Example: reference 40 and liquid 35 give subcooling 5. Above the critical point,
                // subcooling is reported as 0.
                if (!IsTranscrit(refrigerant, condTemp, pressure))
                {
                    return UnitConversions.ConvertFromSI(temp - liqTemp, Params.TempDiff, units);
                }
                else { return 0d; }
            }

            // No refrigerant found: the liquid temperature, already converted to SI above, is
            // returned.
            return liqTemp;
        }
        /// <summary>
        /// Converts the subcooling to a liq temp value.
        /// </summary>
        /// <param name="refrigerantIndex">The refrigerant to convert with.</param>
        /// <param name="subcooling">Subcooling to convert.</param>
        /// <param name="cond">Condensing temp/pressure.</param>
        /// <param name="condIsTemp">Is the condensing passed in a temp or a pressure.</param>
        /// <param name="units">The units for the values.</param>
        /// <returns>The converted value if the refrigerant is found, or the input value.</returns>
        public double SubcoolingToLiqTempForRefrigerant(int refrigerantIndex, double subcooling, double cond, bool condIsTemp, MeasurementUnits units)
        {
            Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);

            if (refrigerant != null)
            {
                subcooling = UnitConversions.ConvertToSI(subcooling, Params.TempDiff, units);
                double condTemp;
                double pressure;
                if (condIsTemp)
                {
                    condTemp = UnitConversions.ConvertToSI(cond, Params.CondTemp, units);
                    pressure = refrigerant.p1_p_D(condTemp);
                }
                else
                {
                    pressure = UnitConversions.ConvertToSI(cond, Params.EvapPressure, units);
                    condTemp = refrigerant.p1_t_D(pressure);
                }
                double temp = 0d;
                if (refrigerant.glide == 'N' || IsTranscrit(refrigerant, condTemp, pressure))
                {
                    temp = condTemp;
                }
                else
                {
                    temp = refrigerant.p1_t_B(pressure);
                }
                // Example: reference 40 and subcooling 5 give liquid 35. Above the critical point,
                // a fixed 35 is returned without any unit conversion.
                if (!IsTranscrit(refrigerant, condTemp, pressure))
                {
                    return UnitConversions.ConvertFromSI(temp - subcooling, Params.CondTemp, units);
                }
                else { return 35d; }
            }

            // No refrigerant found: the subcooling, already converted to SI above, is returned.
            return subcooling;
        }

        /// <summary>
        /// Only CO2 counts as transcritical here. Either the temperature or the pressure above its
        /// critical value is enough.
        /// </summary>
        private bool IsTranscrit(Refrigerant refrig, double condTemp, double condPressure)
        {
            return refrig.isCO2 && (condTemp > refrig.critTemp || condPressure > refrig.critPress);
        }
    }
}
