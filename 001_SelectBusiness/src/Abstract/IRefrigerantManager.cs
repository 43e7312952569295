using System.Linq;
using System.Diagnostics.CodeAnalysis;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// Conversions come in inverse pairs, take double and depend on MeasurementUnits. A value must
    /// be converted back with the same units it was produced in.
    /// </summary>
    public interface IRefrigerantManager
    {
        /// <summary>
        /// Converts the specified temperature to a pressure using the specified refrigerant (slip, glide not impacted)
        /// </summary>
        /// <param name="refrigerantIndex">The index of the refrigerant to use in conversion</param>
        /// <param name="temp">The temperature to convert to pressure</param>
        /// <param name="units">The measurement units</param>
        /// <returns>The pressure for the specified temperature</returns>
        double TempToPressureForRefrigerant(int refrigerantIndex, double temp, MeasurementUnits units);

        /// <summary>
        /// Converts the specified pressure to a temperature using the specified refrigerant (slip, glide not impacted)
        /// </summary>
        /// <param name="refrigerantIndex">The index of the refrigerant to use in conversion</param>
        /// <param name="pressure">The pressure to convert to temperature</param>
        /// <param name="units">The measurment units</param>
        /// <returns>The temperature for the specified pressure</returns>
        double PressureToTempForRefrigerant(int refrigerantIndex, double pressure, MeasurementUnits units);

        /// <summary>
        /// Converts the specified condensing temperature to a pressure using the specified refrigerant and midpoint settings
        /// </summary>
        /// <param name="refrigerantIndex">The index of the refrigerant to use in conversion</param>
        /// <param name="temp">The condensing temperature to convert to pressure</param>
        /// <param name="isMidPoint">True to use midpoint, false to use dewpoint</param>
        /// <param name="units">The measurment units</param>
        /// <returns>The condensing pressure for the specified temperature</returns>
        double CondTempToPressureForRefrigerant(int refrigerantIndex, double temp, bool isMidPoint, MeasurementUnits units);

        /// <summary>
        /// Converts the specified condensing pressure to a temperature using the specified refrigerant and midpoint settings
        /// </summary>
        /// <param name="refrigerantIndex">The index of the refrigerant to use in conversion</param>
        /// <param name="pressure">The condensing pressure to convert to temperature</param>
        /// <param name="isMidPoint">True to use midpoint, false to use dewpoint</param>
        /// <param name="units">The measurement units</param>
        /// <returns>The temperature for the specified condensing pressure</returns>
        double CondPressureToTempForRefrigerant(int refrigerantIndex, double pressure, bool isMidPoint, MeasurementUnits units);

        /// <summary>
        /// Converts the specified evap temperature to a pressure using the specified refrigerant including slip or glide and midpoint settings
        /// </summary>
        /// <param name="refrigerantIndex">The index of the refrigerant to use in conversion</param>
        /// <param name="evapTemp">The evap temperature to convert to pressure</param>
        /// <param name="condTemp">The condensing temperature to use in calculating the slip or glide</param>
        /// <param name="subcooling">The subcooling to use with midpoint</param>
        /// <param name="isMidPoint">True to use midpoint, false to use dewpoint</param>
        /// <param name="units">The measurement units</param>
        /// <returns>The evap pressure for the specified temperature</returns>
        double EvapTempToPressureForRefrigerant(int refrigerantIndex, double evapTemp, double condTemp, double subcooling, bool isMidPoint, MeasurementUnits units);

        /// <summary>
        /// Converts the specified evap pressure to a temperature using the specified refrigerant including slip or glide and midpoint settings
        /// </summary>
        /// <param name="refrigerantIndex">The index of the refrigerant to use in conversion</param>
        /// <param name="evapPressure">The evap pressure to convert to temperature</param>
        /// <param name="condPressure">The condensing pressure to use in calculating the slip or glide</param>
        /// <param name="subcooling">The subcooling to use with midpoint</param>
        /// <param name="isMidPoint">True to use midpoint, false to use dewpoint</param>
        /// <param name="units">The measurement units</param>
        /// <returns>The evap temperature for the specified pressure</returns>
        double EvapPressureToTempForRefrigerant(int refrigerantIndex, double evapPressure, double condPressure, double subcooling, bool isMidPoint, MeasurementUnits units);

        /// <summary>
        /// Returns the converted SGR to superheat using the specified refrigerant and evap
        /// </summary>
        /// <param name="refrigerantIndex">The index of the refrigerant to use in conversion</param>
        /// <param name="sgr">The SGR to convert</param>
        /// <param name="evap">The evaporating temperature or pressure</param>
        /// <param name="evapIsTemp">True if the evap specified is a temperature, false if pressure</param>
        /// <param name="units">The measurement units</param>
        /// <returns>The resultant suction superheat from the specified SGR</returns>
        double SgrToSuperheatForRefrigerant(int refrigerantIndex, double sgr, double evap, bool evapIsTemp, MeasurementUnits units);

        /// <summary>
        /// Returns the converted suction superheat to the equivalent SGR using the specified refrigerant and evap
        /// </summary>
        /// <param name="refrigerantIndex">The index of the refrigerant to use in conversion</param>
        /// <param name="superheat">The suction superheat to convert</param>
        /// <param name="evap">The evaporating temperature or pressure</param>
        /// <param name="evapIsTemp">True if the evap specified is a temperature, false if pressure</param>
        /// <param name="units">The measurement units</param>
        /// <returns>The resultant SGR from the specified superheat</returns>
        double SuperheatToSgrForRefrigerant(int refrigerantIndex, double superheat, double evap, bool evapIsTemp, MeasurementUnits units);

        /// <summary>
        /// Returns the converted Liq Temp to subcooling using the specified refrigerant and cond
        /// </summary>
        /// <param name="refrigerantIndex">The index of the refrigerant to use in conversion</param>
        /// <param name="liqTemp">The Liq Temp to convert</param>
        /// <param name="cond">The condensing temperature or pressure</param>
        /// <param name="condIsTemp">True if the cond specified is a temperature, false if pressure</param>
        /// <param name="units">The measurement units</param>
        /// <returns>The resultant subcooling from the specified Liq Temp</returns>
        double LiqTempToSubcoolingForRefrigerant(int refrigerantIndex, double liqTemp, double cond, bool condIsTemp, MeasurementUnits units);

        /// <summary>
        /// Returns the Liq Temp to subcooling using the specified refrigerant and cond
        /// </summary>
        /// <param name="refrigerantIndex">The index of the refrigerant to use in conversion</param>
        /// <param name="subcooling">The subcooling to convert</param>
        /// <param name="cond">The condensing temperature or pressure</param>
        /// <param name="condIsTemp">True if the cond specified is a temperature, false if pressure</param>
        /// <param name="units">The measurement units</param>
        /// <returns>The resultant Liquid Temp from the specified subcooling</returns>
        double SubcoolingToLiqTempForRefrigerant(int refrigerantIndex, double subcooling, double cond, bool condIsTemp, MeasurementUnits units);
    }
}
