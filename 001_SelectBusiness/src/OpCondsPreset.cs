/*
 * Holds one set of refrigeration operating conditions as nullable values plus flags, and converts
 * the numeric values between SI and a chosen unit system in place. ConvertToUnits and
 * ConvertFromUnits are inverse passes over the same eleven doubles, each tied to a conversion key.
 * The temperatures, including Ambient, use Params.CondTemp, the pressures use Params.EvapPressure,
 * and Subcooling and the two superheats use Params.TempDiff. RoundedPreset chains these with Round
 * to snap SI values to whole imperial ones. A null value stays null through every step, and the
 * boolean flags are never touched.
 */
using System;
using SelectBusiness.SelectObjects;

using Omu.ValueInjecter;

namespace SelectBusiness
{
	[Serializable]
	public class OpCondsPreset
	{
		public double? EvapTemp { get; set; }

		public double? EvapPressure { get; set; }

		public bool? UseEvapTemp { get; set; }

		public double? CondTemp { get; set; }

		public double? CondPressure { get; set; }

		public bool? UseCondTemp { get; set; }

		public double? SuctGasReturn { get; set; }

		public double? SuctSuperheat { get; set; }

		public bool? UseSGR { get; set; }

		public double? LiqTemp { get; set; }
		
		public double? Subcooling { get; set; }

		public double? CoolGasTemp { get; set; }

		public bool? UseLiqTemp { get; set; }

		public double? Ambient { get; set; }

		public double? UsefulSuperheat { get; set; }

		public bool? UseAll { get; set; }

		public bool RequireDewPoint { get; set; }

		/// <summary>
		/// For Imperial, InjectFrom copies the properties onto a fresh instance, so this one stays
		/// unchanged. The copy is converted from SI to imperial, rounded, then converted back. The
		/// result is still in SI but sits on whole imperial values: an SI temperature equal to 40.4
		/// °F comes back as the SI value of 40 °F. For any other units it returns this same
		/// instance unrounded, so changing the result changes the original.
		/// </summary>
		public OpCondsPreset RoundedPreset(MeasurementUnits units)
		{
			if (MeasurementUnits.Imperial == units)
			{
				OpCondsPreset roundedPreset =
					((OpCondsPreset)new OpCondsPreset().InjectFrom(this));
				// The order matters: rounding before converting would round whole SI units rather
				// than whole imperial ones. Skipping the last conversion would leave the copy in
				// imperial, while the non-imperial branch returns SI values.
				roundedPreset.ConvertToUnits(MeasurementUnits.Imperial);
				roundedPreset.Round(MeasurementUnits.Imperial);
				roundedPreset.ConvertFromUnits(MeasurementUnits.Imperial);
				return roundedPreset;
			}
			else
			{
				return this;
			}
		}

		/// <summary>
		/// Converts every non-null value in place, treating the stored values as SI. A second call
		/// converts already-converted values again, so each call must be paired with
		/// ConvertFromUnits.
		/// </summary>
		public void ConvertToUnits(MeasurementUnits units)
		{
			Ambient = Ambient.HasValue ? (double?)UnitConversions.ConvertFromSI(Ambient.Value, Params.CondTemp, units) : null;
			CondPressure = CondPressure.HasValue ? (double?)UnitConversions.ConvertFromSI(CondPressure.Value, Params.EvapPressure, units) : null;
			CondTemp = CondTemp.HasValue ? (double?)UnitConversions.ConvertFromSI(CondTemp.Value, Params.CondTemp, units) : null;
			CoolGasTemp = CoolGasTemp.HasValue ? (double?)UnitConversions.ConvertFromSI(CoolGasTemp.Value, Params.CondTemp, units) : null;
			EvapPressure = EvapPressure.HasValue ? (double?)UnitConversions.ConvertFromSI(EvapPressure.Value, Params.EvapPressure, units) : null;
			EvapTemp = EvapTemp.HasValue ? (double?)UnitConversions.ConvertFromSI(EvapTemp.Value, Params.CondTemp, units) : null;
			LiqTemp = LiqTemp.HasValue ? (double?)UnitConversions.ConvertFromSI(LiqTemp.Value, Params.CondTemp, units) : null;
			Subcooling = Subcooling.HasValue ? (double?)UnitConversions.ConvertFromSI(Subcooling.Value, Params.TempDiff, units) : null;
			SuctGasReturn = SuctGasReturn.HasValue ? (double?)UnitConversions.ConvertFromSI(SuctGasReturn.Value, Params.CondTemp, units) : null;
			SuctSuperheat = SuctSuperheat.HasValue ? (double?)UnitConversions.ConvertFromSI(SuctSuperheat.Value, Params.TempDiff, units) : null;
			UsefulSuperheat = UsefulSuperheat.HasValue ? (double?)UnitConversions.ConvertFromSI(UsefulSuperheat.Value, Params.TempDiff, units) : null;
		}

		/// <summary>
		/// Inverse of ConvertToUnits, with each field mapped by the same key it used there. A field
		/// given a different key in one method would no longer round-trip to its starting value.
		/// </summary>
		public void ConvertFromUnits(MeasurementUnits units)
		{
			// Go to SI.
			Ambient = Ambient.HasValue ? (double?)UnitConversions.ConvertToSI(Ambient.Value, Params.CondTemp, units) : null;
			CondPressure = CondPressure.HasValue ? (double?)UnitConversions.ConvertToSI(CondPressure.Value, Params.EvapPressure, units) : null;
			CondTemp = CondTemp.HasValue ? (double?)UnitConversions.ConvertToSI(CondTemp.Value, Params.CondTemp, units) : null;
			CoolGasTemp = CoolGasTemp.HasValue ? (double?)UnitConversions.ConvertToSI(CoolGasTemp.Value, Params.CondTemp, units) : null;
			EvapPressure = EvapPressure.HasValue ? (double?)UnitConversions.ConvertToSI(EvapPressure.Value, Params.EvapPressure, units) : null;
			EvapTemp = EvapTemp.HasValue ? (double?)UnitConversions.ConvertToSI(EvapTemp.Value, Params.CondTemp, units) : null;
			LiqTemp = LiqTemp.HasValue ? (double?)UnitConversions.ConvertToSI(LiqTemp.Value, Params.CondTemp, units) : null;
			Subcooling = Subcooling.HasValue ? (double?)UnitConversions.ConvertToSI(Subcooling.Value, Params.TempDiff, units) : null;
			SuctGasReturn = SuctGasReturn.HasValue ? (double?)UnitConversions.ConvertToSI(SuctGasReturn.Value, Params.CondTemp, units) : null;
			SuctSuperheat = SuctSuperheat.HasValue ? (double?)UnitConversions.ConvertToSI(SuctSuperheat.Value, Params.TempDiff, units) : null;
			UsefulSuperheat = UsefulSuperheat.HasValue ? (double?)UnitConversions.ConvertToSI(UsefulSuperheat.Value, Params.TempDiff, units) : null;
		}

		/// <summary>
		/// Rounds each non-null value to a whole number, sending midpoints away from zero. For
		/// example, 32.5 becomes 33 and -2.5 becomes -3, where the default even rounding gives 32
		/// and -2. For any units other than Imperial it changes nothing.
		/// </summary>
		public void Round(MeasurementUnits units)
		{
			if (MeasurementUnits.Imperial == units)
			{
				Ambient = Ambient.HasValue ? (double?)Math.Round(Ambient.Value, 0, MidpointRounding.AwayFromZero) : null;
				CondPressure = CondPressure.HasValue ? (double?)Math.Round(CondPressure.Value, 0, MidpointRounding.AwayFromZero) : null;
				CondTemp = CondTemp.HasValue ? (double?)Math.Round(CondTemp.Value, 0, MidpointRounding.AwayFromZero) : null;
				CoolGasTemp = CoolGasTemp.HasValue ? (double?)Math.Round(CoolGasTemp.Value, 0, MidpointRounding.AwayFromZero) : null;
				EvapPressure = EvapPressure.HasValue ? (double?)Math.Round(EvapPressure.Value, 0, MidpointRounding.AwayFromZero) : null;
				EvapTemp = EvapTemp.HasValue ? (double?)Math.Round(EvapTemp.Value, 0, MidpointRounding.AwayFromZero) : null;
				LiqTemp = LiqTemp.HasValue ? (double?)Math.Round(LiqTemp.Value, 0, MidpointRounding.AwayFromZero) : null;
				Subcooling = Subcooling.HasValue ? (double?)Math.Round(Subcooling.Value, 0, MidpointRounding.AwayFromZero) : null;
				SuctGasReturn = SuctGasReturn.HasValue ? (double?)Math.Round(SuctGasReturn.Value, 0, MidpointRounding.AwayFromZero) : null;
				SuctSuperheat = SuctSuperheat.HasValue ? (double?)Math.Round(SuctSuperheat.Value, 0, MidpointRounding.AwayFromZero) : null;
				UsefulSuperheat = UsefulSuperheat.HasValue ? (double?)Math.Round(UsefulSuperheat.Value, 0, MidpointRounding.AwayFromZero) : null;
			}
		}
	}
}
