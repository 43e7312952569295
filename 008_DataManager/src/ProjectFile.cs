/*
 * Holds one project's saved state as a flat set of auto-properties with no logic: identity and
 * save flags, customer contact details, selected product indexes, operating-point values, product
 * filter toggles, panel visibility flags, speed settings and energy costs. The class is marked for
 * runtime serialization, so the backing field of every property is written and read, and the
 * stored member names follow the property names. Renaming a property or changing its type
 * therefore stops older saved data from filling it.
 */
using System;
using System.Runtime.Serialization;
using SelectBusiness.SelectObjects;

namespace DataManager
{
    /// <summary>
    /// Runtime formatters serialize only types that carry this attribute, and without it
    /// serializing a ProjectFile throws.
    /// </summary>
    [Serializable]
    public class ProjectFile
    {
        /// <summary>
        /// Id is a plain Guid and IsAutoSave a plain bool, so both always hold a value, unlike the
        /// nullable members further down.
        /// </summary>
        public Guid Id { get; set; }
        public string Title { get; set; }
        public bool IsAutoSave { get; set; }
        public DateTime LastUpdate { get; set; }

        // Customer Info
        public string ContactName { get; set; }
        public string CompanyName { get; set; }
        public string PhoneNumber { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string Postcode { get; set; }
        public string Country { get; set; }
        public string EmailAddress { get; set; }

        // Project info
        public Guid? UserId { get; set; }
        public int? CompressorIndex { get; set; }
        public int? CondensingUnitIndex { get; set; }
        public int? RefrigerantIndex { get; set; }
        public string SelectedRefrigerantIndexes { get; set; }
        public int? PowerSupplyIndex { get; set; }
        public string CompressorFamilyIndexes { get; set; }
        public string CondensingUnitFamilyIndexes { get; set; }

        // State of sliders / state indicator buttons
        public bool EvapIsTemp { get; set; }
        public bool CondIsTemp { get; set; }
        /// <summary>
        /// These doubles are nullable so that an unset reading stays null rather than reading as 0.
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
        public bool UseSgr { get; set; }
        public bool UseLiq { get; set; }
        /// <summary>
        /// The field: target puts OptionalField on the backing field of the auto-property. When
        /// data written without this member is read, the formatter leaves it at its default (false
        /// here, or null for the nullable doubles below) instead of failing on the missing field.
        /// </summary>
        [field: OptionalField]
        public bool UseAll { get; set; }
        [field: OptionalField]
        public bool Advanced { get; set; }
        [field: OptionalField]
        public double? UsefulSuperheat { get; set; }
        [field: OptionalField]
        public double? SuctionLinePd { get; set; }
        [field: OptionalField]
        public double? DischargeLinePd { get; set; }
        [field: OptionalField]
        public double? EviLiquidLineTempRise { get; set; }
        /// <summary>
        /// This is non-nullable, so a new ProjectFile starts at 0 here rather than null.
        /// </summary>
        public int PowerFrequency { get; set; }

        // EU Product Selection
        public string SelectionListColumns { get; set; }
        public string CuSelectionListColumns { get; set; }
        public bool ShowScrolls { get; set; }
        public bool ShowSemiHermetics { get; set; }
        public bool ShowScrollAirCon { get; set; }
        public bool ShowScrollRefrigeration { get; set; }
        public bool ShowScrollHeating { get; set; }
        public bool ShowScrollCompetitors { get; set; }
        public bool ShowScrollOthers { get; set; }
        public bool ShowSemiHermeticStream { get; set; }
        /// <summary>
        /// It is marked optional for the same reason as the members above, so older data that lacks
        /// it reads as false.
        /// </summary>
        [field: OptionalField]
        public bool ShowSemiHermeticValrerix { get; set; }
        public bool ShowSemiHermeticSC { get; set; }
        public bool ShowSemiHermeticPreviousGen { get; set; }
        public bool ShowSemiHermeticCompetitors { get; set; }
        public bool ShowSemiHermeticOthers { get; set; }
        public bool ShowCondensingUnitScroll { get; set; }
        public bool ShowCondensingUnitEasyCool { get; set; }
        public bool ShowCondensingUnitDWM { get; set; }
        public bool ShowUnitScrollIndoor { get; set; }
        public bool ShowUnitScrollHLR { get; set; }
        public bool ShowUnitScrollOther { get; set; }
        public bool ShowUnitEazyCoolOutdoor { get; set; }
        public bool ShowUnitEazyCoolOutdoorNetwork { get; set; }
        public bool ShowUnitEazyCoolOther { get; set; }
        public bool ShowUnitSemiIndoor { get; set; }
        public bool ShowUnitSemiOther { get; set; }
        public bool ManualSelection { get; set; }
        public double? Requirement { get; set; }
        public string Region { get; set; }

        public bool ShowAccessories { get; set; }
        public bool ShowDrawing { get; set; }
        public bool ShowEnvelope { get; set; }
        public bool ShowMotorCodes { get; set; }
        public bool ShowPerformance { get; set; }
        public bool ShowSelectionList { get; set; }
        public bool ShowTables { get; set; }
        public bool ShowTechnicalData { get; set; }

        public Guid? LastSaveId { get; set; }

        // shared properties
        public int SelectedProduct { get; set; }
        public bool ARISelected { get; set; }
        public bool IsCondensingUnitView { get; set; }
        public int ModelFilterIndex { get; set; }
        public int ErpFilterIndex { get; set; }
        /// <summary>
        /// RpmSpeed is an int that defaults to 0, while SpeedHz is nullable and may be absent.
        /// </summary>
        public int RpmSpeed { get; set; }
        public double? SpeedHz { get; set; }
        public int SpeedTypeIndex { get; set; }
        public int PercentLoaded { get; set; }
        public string DisplayTabId { get; set; }
        public bool UseMidPointForGlide { get; set; }
        public string CustomFamilyIndexes { get; set; }
        public bool ShowCustomFamilies { get; set; }
        public string Location { get; set; }

        /// <summary>
        /// Decimal keeps base-10 cost amounts exact, and null means no cost was given.
        /// </summary>
        public decimal? DayElectricityCost { get; set; }
        public decimal? NightElectricityCost { get; set; }
        public string Currency { get; set; }
        public string TableColumnWidths { get; set; }
        public string SelectionListColumnWidths { get; set; }
    }
}
