/*
 * Holds the settings that describe operating conditions: refrigerant, power supply, speed, model
 * choice, operating values, unit strings, location, currency and electricity prices. The
 * constructor initialises only SelectedRefrigerantIndexes. Nullable indexes and values start as
 * null, so an unset choice can be told apart from a real zero.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class ConditionsSettingsViewModel : ViewModelBase
    {
        public bool IsCondensingUnitView { get; set; }
        /// <summary>
        /// Null until assigned, unlike SelectedRefrigerantIndexes, which the constructor always
        /// creates.
        /// </summary>
        public int? RefrigerantIndex { get; set; }
        public RefrigerantViewModel PrimaryRefrigerant { get; set; }
        /// <summary>
        /// Created empty by the constructor, so it is not null on a new instance unless a caller
        /// reassigns it.
        /// </summary>
        public List<int> SelectedRefrigerantIndexes { get; set; }
        public string RefrigerantNames { get; set; }
        public bool IsTranscrit { get; set; }
        public bool UseMidPoint { get; set; }
        public int PowerFrequency { get; set; }
        public int? PowerSupplyIndex { get; set; }
        public string PowerSupplyName { get; set; }
        public int ModelFilterIndex { get; set; }
        public int ErpFilterIndex { get; set; }
        public double PercentLoaded { get; set; }
        /// <summary>
        /// Speed is stored both as rpm and as Hz, each with its own maximum. Nothing in this class
        /// keeps the two pairs consistent with each other or with SpeedTypeIndex.
        /// </summary>
        public double RpmSpeed { get; set; }
        public double SpeedHz { get; set; }
        public int SpeedTypeIndex { get; set; }
        public double MaxSpeedRpm { get; set; }
        public double MaxSpeedHz { get; set; }
        public double? Requirement { get; set; }
        public bool IsManualSelection { get; set; }
        public BaseModelViewModel BaseModel { get; set; }
        public int? BaseModelIndex { get; set; }
        public string BaseModelName { get; set; }
        public int? CompressorIndex { get; set; }
        public int? CondensingUnitIndex { get; set; }
        public string CompressorName { get; set; }
        public string CondensingUnitName { get; set; }
        public bool AsercomPresetAvailable { get; set; }
        public bool ValidForAsercomPreset { get; set; }
        public bool OpCondsInAsercomEnvelope { get; set; }
        public bool IsErpCompliant { get; set; }
        public bool IsAHRI { get; set; }

        /// <summary>
        /// These flags sit beside both temperature and pressure fields for the evaporating and
        /// condensing sides. The class stores both and does not itself pick which one applies.
        /// </summary>
        public bool EvapIsTemp { get; set; }
        public bool CondIsTemp { get; set; }
        public bool UseSgr { get; set; }
        public bool UseLiq { get; set; }
        public bool UseUsefulSuperheat { get; set; }

        /// <summary>
        /// The operating values below are nullable doubles that start as null rather than 0.
        /// </summary>
        public double? LiquidTemp { get; set; }
        public double? Subcooling { get; set; }
        public double? CoolGasTemp { get; set; }
        public double? EvaporatingTemp { get; set; }
        public double? EvaporatingPressure { get; set; }
        public double? EvapSuperheat { get; set; }
        public double? CondensingTemp { get; set; }
        public double? CondensingPressure { get; set; }
        public double? Superheat { get; set; }
        public double? SGR { get; set; }
        public double? Ambient { get; set; }
        public double? UsefulSuperheat { get; set; }
        public double? SuctionLinePd { get; set; }
        public double? DischargeLinePd { get; set; }
        public double? LiquidLineTempRise { get; set; }
        public bool SystemView { get; set; }
        /// <summary>
        /// Unlike the nullable operating values, these two pressures are non-nullable and start at
        /// 0.
        /// </summary>
        public double DischargePressure { get; set; }
        public double SuctionPressure { get; set; }
        public bool FamiliesAreSelected { get; set; }

        public bool MatchesLowTempPresets { get; set; }
        public bool MatchesMedTempPresets { get; set; }
        public bool MatchesHighTempPresets { get; set; }

        // Units
        public string TemperatureUnit { get; set; }
        /// <summary>
        /// The unit strings, Location and Currency are null until set; the constructor gives them
        /// no empty defaults.
        /// </summary>
        public string TempDiffUnit { get; set; }
        public string PressureUnit { get; set; }
        public string CapacityUnit { get; set; }

        // Location
        public string Location { get; set; }

        // Currency
        public string Currency { get; set; }

        // Electricity
        public decimal DayElectricityCost { get; set; }
        /// <summary>
        /// Both electricity costs are decimals that start at 0.
        /// </summary>
        public decimal NightElectricityCost { get; set; }

        public SpeedLabel SpeedLabelKey { get; set; }

        public ConditionsSettingsViewModel()
        {
            this.SelectedRefrigerantIndexes = new List<int>();
        }
    }
}
