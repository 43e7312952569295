/*
 * Supplies named sets of default operating conditions, stored in SI, and hands them out converted
 * to the caller's units. Each preset property builds a new OpCondsPreset on every read, and its
 * Use flags say which field of a pair is filled, such as SuctGasReturn against SuctSuperheat.
 * AllOpCondsPresets runs fifteen presets through ConvertPresetToUnits, which converts each
 * non-null field in place and then calls RoundPreset. RoundPreset rounds to whole numbers only for
 * Imperial units. Conversion overwrites the object it is given, so a preset must come new from its
 * property before each conversion, or its values would be converted twice.
 */
namespace SelectBusiness
{
    using System.Collections.Generic;
    using SelectBusiness.SelectObjects;

    /// <summary>
    /// This static class provides pre-defined operating conditions presets that are used in various screens
    /// </summary>
    public static class OpCondsPresetManager
    {
        /// <summary>
        /// Gets the Countertrol low temp presets.
        /// </summary>
        public static OpCondsPreset CuLowTempPresets
        {
            // Because a new object is built on each read, ConvertPresetToUnits can overwrite its
            // fields without changing what the next caller gets. The Cu presets set Ambient and no
            // condensing temperature, while the En presets do the reverse.
            get
            {
                // UseSGR true goes with a SuctGasReturn value; presets with UseSGR false set
                // SuctSuperheat instead, as CuHighTempPresets does.
                return new OpCondsPreset
                    {
                        UseEvapTemp = true,
                        EvapTemp = -35,
                        UseSGR = true,
                        SuctGasReturn = 20,
                        Ambient = 32
                    };
            }
        }

        /// <summary>
        /// Gets the Countertrol medium temp presets.
        /// </summary>
        public static OpCondsPreset CuMedTempPresets
        {
            get
            {
                // Differs from the low preset only in EvapTemp, -10 against -35; SuctGasReturn and
                // Ambient are the same.
                return new OpCondsPreset
                    {
                        UseEvapTemp = true,
                        EvapTemp = -10,
                        UseSGR = true,
                        SuctGasReturn = 20,
                        Ambient = 32
                    };
            }
        }

        /// <summary>
        /// Gets the Countertrol high temp presets.
        /// </summary>
        public static OpCondsPreset CuHighTempPresets
        {
            get
            {
                // With superheat chosen, SuctGasReturn is not set, and conversion leaves it null.
                return new OpCondsPreset
                    {
                        UseEvapTemp = true,
                        EvapTemp = 5,
                        UseSGR = false,
                        SuctSuperheat = 10,
                        Ambient = 32
                    };
            }
        }

        /// <summary>
        /// Gets the Ecomax low temp presets.
        /// </summary>
        public static OpCondsPreset EnLowTempPresets
        {
            get
            {
                // The En presets fix CondTemp and leave Ambient unset. UseLiqTemp false goes with
                // a Subcooling of 0 rather than a liquid temperature.
                return new OpCondsPreset
                    {
                        UseEvapTemp = true,
                        EvapTemp = -35,
                        UseSGR = true,
                        SuctGasReturn = 20,
                        UseCondTemp = true,
                        CondTemp = 40,
                        UseLiqTemp = false,
                        Subcooling = 0
                    };
            }
        }

        /// <summary>
        /// Gets the Ecomax medium temp presets.
        /// </summary>
        public static OpCondsPreset EnMedTempPresets
        {
            get
            {
                // CondTemp steps from 40 to 45 to 50 across the low, medium and high En presets,
                // while EvapTemp follows the same -35, -10 and 5 as the Cu presets.
                return new OpCondsPreset
                    {
                        UseEvapTemp = true,
                        EvapTemp = -10,
                        UseSGR = true,
                        SuctGasReturn = 20,
                        UseCondTemp = true,
                        CondTemp = 45,
                        UseLiqTemp = false,
                        Subcooling = 0
                    };
            }
        }

        /// <summary>
        /// Gets the Ecomax high temp presets.
        /// </summary>
        public static OpCondsPreset EnHighTempPresets
        {
            get
            {
                return new OpCondsPreset
                    {
                        UseEvapTemp = true,
                        EvapTemp = 5,
                        UseSGR = false,
                        SuctSuperheat = 10,
                        UseCondTemp = true,
                        CondTemp = 50,
                        UseLiqTemp = false,
                        Subcooling = 0
                    };
            }
        }

        /// <summary>
        /// Gets the AHRI low temperature presets.
        /// </summary>
        public static OpCondsPreset AhriLowTempPresets
        {
            get
            {
                // The AHRI values are the Fahrenheit points in the notes, written in Celsius to
                // two places. In Imperial units, rounding after conversion brings them back to
                // whole degrees. In Metric they keep their decimals, because RoundPreset changes
                // nothing there.
                return new OpCondsPreset
                {
                    UseEvapTemp = true,
                    EvapTemp = -31.67, // -25 F
                    UseSGR = true,
                    SuctGasReturn = 18.33, // 65 F
                    UseCondTemp = true,
                    CondTemp = 40.56, // 105 F
                    UseLiqTemp = false,
                    Subcooling = 0
                };
            }
        }

        /// <summary>
        /// Gets the AHRI medium temperature presets.
        /// </summary>
        public static OpCondsPreset AhriMedTempPresets
        {
            get
            {
                return new OpCondsPreset
                {
                    UseEvapTemp = true,
                    EvapTemp = -6.67, // 20 F
                    UseSGR = true,
                    SuctGasReturn = 18.33, // 65 F
                    UseCondTemp = true,
                    CondTemp = 48.89, // 120 F
                    UseLiqTemp = false,
                    Subcooling = 0
                };
            }
        }

        /// <summary>
        /// Gets the AHRI high temperature presets.
        /// </summary>
        public static OpCondsPreset AhriHighTempPresets
        {
            get
            {
                // The difference fields follow the notes by a factor of 1.8 with no 32 offset:
                // 11.11 × 1.8 ≈ 20 and 8.33 × 1.8 ≈ 15. For this reason they convert with TempDiff
                // rather than as absolute temperatures.
                return new OpCondsPreset
                {
                    UseEvapTemp = true,
                    EvapTemp = 7.22, // 45 F
                    UseSGR = false,
                    SuctSuperheat = 11.11, // 20 F
                    UseCondTemp = true,
                    CondTemp = 54.44, // 130 F
                    UseLiqTemp = false,
                    Subcooling = 8.33 // 15 F
                };
            }
        }

        /// <summary>
        /// Gets the R744 low temperature presets.
        /// </summary>
        public static OpCondsPreset R744LowTempPresets
        {
            get
            {
                // R744 low sets CondTemp to -5. The medium and high presets below turn UseCondTemp
                // off and give CondPressure and CoolGasTemp instead.
                return new OpCondsPreset
                    {
                        UseEvapTemp = true,
                        EvapTemp = -35,
                        UseSGR = false,
                        SuctSuperheat = 10,
                        UseCondTemp = true,
                        CondTemp = -5,
                        UseLiqTemp = false,
                        Subcooling = 0
                    };
            }
        }

        /// <summary>
        /// Gets the R744 medium temperature presets.
        /// </summary>
        public static OpCondsPreset R744MedTempPresets
        {
            get
            {
                // With UseCondTemp false, the condensing side is given as CondPressure 90 and
                // CoolGasTemp 35, and CondTemp stays null.
                return new OpCondsPreset
                    {
                        UseEvapTemp = true,
                        EvapTemp = -10,
                        UseSGR = false,
                        SuctSuperheat = 10,
                        UseCondTemp = false,
                        CondPressure = 90,
                        CoolGasTemp = 35
                    };
            }
        }

        /// <summary>
        /// Gets the R744 high temperature presets.
        /// </summary>
        public static OpCondsPreset R744HighTempPresets
        {
            get
            {
                // Same as the medium preset apart from EvapTemp, -5 instead of -10.
                return new OpCondsPreset
                    {
                        UseEvapTemp = true,
                        EvapTemp = -5,
                        UseSGR = false,
                        SuctSuperheat = 10,
                        UseCondTemp = false,
                        CondPressure = 90,
                        CoolGasTemp = 35
                    };
            }
        }

        /// <summary>
        /// Gets the Asercom air conditioning presets.
        /// </summary>
        public static OpCondsPreset AsercomAirConPresets
        {
            get
            {
                // The Asercom presets set no evaporating or condensing values and set
                // RequireDewPoint instead; those fields stay null through conversion and rounding.
                return new OpCondsPreset
                    {
                        UseSGR = false,
                        SuctSuperheat = 10,
                        UseLiqTemp = false,
                        Subcooling = 0,
                        RequireDewPoint = true
                    };
            }
        }

        /// <summary>
        /// Gets the Asercom refrigerator presets.
        /// </summary>
        public static OpCondsPreset AsercomRefPresets
        {
            get
            {
                // Differs from the air conditioning preset only in using SuctGasReturn 20 in place
                // of SuctSuperheat 10.
                return new OpCondsPreset
                    {
                        UseSGR = true,
                        SuctGasReturn = 20,
                        UseLiqTemp = false,
                        Subcooling = 0,
                        RequireDewPoint = true
                    };
            }
        }

        /// <summary>
        /// Gets the Asercom for the R744 subcritical presets.
        /// </summary>
        public static OpCondsPreset AsercomR744SubcriticalPresets
        {
            get
            {
                // Has the same field values as AsercomAirConPresets. AllOpCondsPresets adds
                // neither this preset nor the transcritical one, so callers read them from their
                // properties, and they are not converted on the way.
                return new OpCondsPreset
                    {
                        UseSGR = false,
                        SuctSuperheat = 10,
                        UseLiqTemp = false,
                        Subcooling = 0,
                        RequireDewPoint = true
                    };
            }
        }

        /// <summary>
        /// Gets the Asercom for the R744 transcritical presets.
        /// </summary>
        public static OpCondsPreset AsercomR744TranscriticalPresets
        {
            get
            {
                // Sets CoolGasTemp without setting UseCondTemp, so that flag keeps whatever
                // default OpCondsPreset gives it.
                return new OpCondsPreset
                {
                    UseSGR = false,
                    SuctSuperheat = 10,
                    CoolGasTemp = 35,
                    RequireDewPoint = true
                };
            }
        }

        /// <summary>
        /// Gets the Asercom condensing unit presets.
        /// </summary>
        public static OpCondsPreset AsercomCUPresets
        {
            get
            {
                // Only the suction side is set; the liquid and condensing fields stay null.
                return new OpCondsPreset
                    {
                        UseSGR = true,
                        SuctGasReturn = 20,
                        RequireDewPoint = true
                    };
            }
        }

        /// <summary>
        /// Gets the all op conds presets.
        /// </summary>
        /// <returns>Dictionary of presets, key is the Name of the property used for the label.</returns>
        public static Dictionary<string, OpCondsPreset> AllOpCondsPresets(MeasurementUnits units)
        {
            // A new dictionary and new presets are built on every call, so callers may change the
            // results. The keys are the property names without the Presets suffix.
            var opCondsPresets = new Dictionary<string, OpCondsPreset>();

            // Assigning through the indexer rather than Add means a repeated key would overwrite
            // the earlier entry instead of throwing.
            opCondsPresets["CuLowTemp"] = ConvertPresetToUnits(CuLowTempPresets, units);
            opCondsPresets["CuMedTemp"] = ConvertPresetToUnits(CuMedTempPresets, units);
            opCondsPresets["CuHighTemp"] = ConvertPresetToUnits(CuHighTempPresets, units);
            opCondsPresets["EnLowTemp"] = ConvertPresetToUnits(EnLowTempPresets, units);
            opCondsPresets["EnMedTemp"] = ConvertPresetToUnits(EnMedTempPresets, units);
            opCondsPresets["EnHighTemp"] = ConvertPresetToUnits(EnHighTempPresets, units);
            opCondsPresets["AhriLowTemp"] = ConvertPresetToUnits(AhriLowTempPresets, units);
            opCondsPresets["AhriMedTemp"] = ConvertPresetToUnits(AhriMedTempPresets, units);
            opCondsPresets["AhriHighTemp"] = ConvertPresetToUnits(AhriHighTempPresets, units);
            opCondsPresets["AsercomRef"] = ConvertPresetToUnits(AsercomRefPresets, units);
            opCondsPresets["AsercomAirCon"] = ConvertPresetToUnits(AsercomAirConPresets, units);
            opCondsPresets["AsercomCU"] = ConvertPresetToUnits(AsercomCUPresets, units);
            opCondsPresets["R744LowTemp"] = ConvertPresetToUnits(R744LowTempPresets, units);
            opCondsPresets["R744MedTemp"] = ConvertPresetToUnits(R744MedTempPresets, units);
            opCondsPresets["R744HighTemp"] = ConvertPresetToUnits(R744HighTempPresets, units);

            return opCondsPresets;
        }

        /// <summary>
        /// Converts each field in place and returns the same object after rounding. Temperatures
        /// use Params.CondTemp, pressures use Params.EvapPressure and differences use
        /// Params.TempDiff, so the unit kind comes from the Params member passed in, not from the
        /// field.
        /// </summary>
        private static OpCondsPreset ConvertPresetToUnits(OpCondsPreset preset, MeasurementUnits units)
        {
            // Each field is tested for null before the cast to double, because that cast throws on
            // null; unset fields stay null.
            preset.Ambient = preset.Ambient == null
                ? (double?)null
                : UnitConversions.ConvertFromSI((double)preset.Ambient, Params.CondTemp, units);
            preset.CondPressure = preset.CondPressure == null
                ? (double?)null
                : UnitConversions.ConvertFromSI((double)preset.CondPressure, Params.EvapPressure, units);
            preset.CondTemp = preset.CondTemp == null
                ? (double?)null
                : UnitConversions.ConvertFromSI((double)preset.CondTemp, Params.CondTemp, units);
            preset.CoolGasTemp = preset.CoolGasTemp == null
                ? (double?)null
                : UnitConversions.ConvertFromSI((double)preset.CoolGasTemp, Params.CondTemp, units);
            preset.EvapPressure = preset.EvapPressure == null
                ? (double?)null
                : UnitConversions.ConvertFromSI((double)preset.EvapPressure, Params.EvapPressure, units);
            preset.EvapTemp = preset.EvapTemp == null
                ? (double?)null
                : UnitConversions.ConvertFromSI((double)preset.EvapTemp, Params.CondTemp, units);
            preset.LiqTemp = preset.LiqTemp == null
                ? (double?)null
                : UnitConversions.ConvertFromSI((double)preset.LiqTemp, Params.CondTemp, units);
            preset.Subcooling = preset.Subcooling == null
                ? (double?)null
                : UnitConversions.ConvertFromSI((double)preset.Subcooling, Params.TempDiff, units);
            preset.SuctGasReturn = preset.SuctGasReturn == null
                ? (double?)null
                : UnitConversions.ConvertFromSI((double)preset.SuctGasReturn, Params.CondTemp, units);
            preset.SuctSuperheat = preset.SuctSuperheat == null
                ? (double?)null
                : UnitConversions.ConvertFromSI((double)preset.SuctSuperheat, Params.TempDiff, units);
            preset.UsefulSuperheat = preset.UsefulSuperheat == null
                ? (double?)null
                : UnitConversions.ConvertFromSI((double)preset.UsefulSuperheat, Params.TempDiff, units);

            // Rounding comes after conversion, so the whole numbers are in the target units rather
            // than in SI.
            return RoundPreset(preset, units);
        }

        /// <summary>
        /// Changes and returns the passed preset. For any units other than Imperial it returns the
        /// preset unchanged, so Metric values keep decimals such as -31.67.
        /// </summary>
        public static OpCondsPreset RoundPreset(OpCondsPreset preset, MeasurementUnits units)
        {
            if (units == MeasurementUnits.Imperial)
            {
                // Rounds to zero decimals with AwayFromZero, so 2.5 becomes 3 and -2.5 becomes -3,
                // where the default banker's rounding would give 2 and -2.
                preset.Ambient = preset.Ambient == null
                ? (double?)null
                : System.Math.Round((double)preset.Ambient, 0, System.MidpointRounding.AwayFromZero);
                preset.CondPressure = preset.CondPressure == null
                    ? (double?)null
                    : System.Math.Round((double)preset.CondPressure, 0, System.MidpointRounding.AwayFromZero);
                preset.CondTemp = preset.CondTemp == null
                    ? (double?)null
                    : System.Math.Round((double)preset.CondTemp, 0, System.MidpointRounding.AwayFromZero);
                preset.CoolGasTemp = preset.CoolGasTemp == null
                    ? (double?)null
                    : System.Math.Round((double)preset.CoolGasTemp, 0, System.MidpointRounding.AwayFromZero);
                preset.EvapPressure = preset.EvapPressure == null
                    ? (double?)null
                    : System.Math.Round((double)preset.EvapPressure, 0, System.MidpointRounding.AwayFromZero);
                preset.EvapTemp = preset.EvapTemp == null
                    ? (double?)null
                    : System.Math.Round((double)preset.EvapTemp, 0, System.MidpointRounding.AwayFromZero);
                preset.LiqTemp = preset.LiqTemp == null
                    ? (double?)null
                    : System.Math.Round((double)preset.LiqTemp, 0, System.MidpointRounding.AwayFromZero);
                preset.Subcooling = preset.Subcooling == null
                    ? (double?)null
                    : System.Math.Round((double)preset.Subcooling, 0, System.MidpointRounding.AwayFromZero);
                preset.SuctGasReturn = preset.SuctGasReturn == null
                    ? (double?)null
                    : System.Math.Round((double)preset.SuctGasReturn, 0, System.MidpointRounding.AwayFromZero);
                preset.SuctSuperheat = preset.SuctSuperheat == null
                    ? (double?)null
                    : System.Math.Round((double)preset.SuctSuperheat, 0, System.MidpointRounding.AwayFromZero);
                preset.UsefulSuperheat = preset.UsefulSuperheat == null
                    ? (double?)null
                    : System.Math.Round((double)preset.UsefulSuperheat, 0, System.MidpointRounding.AwayFromZero);
            }

            return preset;
        }

    }
}
