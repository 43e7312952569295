using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// One flat settings contract for a desktop project: family selections, show flags, operating
    /// conditions, power, currency and running-cost inputs.
    /// </summary>
    public interface IDesktopProjectSettings
    {
        /// <summary>
        /// The scroll refrigeration families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> ScrollRefrigerationFamilies { get; set; }

        /// <summary>
        /// The scroll air-conditioning families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> ScrollAirConFamilies { get; set; }

        /// <summary>
        /// The scroll heating families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> ScrollHeatingFamilies { get; set; }

        /// <summary>
        /// The scroll competitor families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> ScrollCompetitorFamilies { get; set; }

        /// <summary>
        /// The scroll Other compressor families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> ScrollOtherFamilies { get; set; }

        /// <summary>
        /// The semi-hermetic stream families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> SemiHermeticStreamFamilies { get; set; }

        /// <summary>
        /// The semi-hermetic Valrerix families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> SemiHermeticValrerixFamilies { get; set; }

        /// <summary>
        /// The semi-hermetic SC families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> SemiHermeticSCFamilies { get; set; }

        /// <summary>
        /// The semi-hermetic previous generation families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> SemiHermeticPreviousGenFamilies { get; set; }

        /// <summary>
        /// The semi-hermetic competitor families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> SemiHermeticCompetitorFamilies { get; set; }

        /// <summary>
        /// The semi-hermetic other families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> SemiHermeticOtherFamilies { get; set; }

        /// <summary>
        /// The unit scroll indoor unit families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> UnitScrollIndoorFamilies { get; set; }

        /// <summary>
        /// The unit scroll HLR families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> UnitScrollHLRFamilies { get; set; }

        /// <summary>
        /// The unit scroll Other families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> UnitScrollOtherFamilies { get; set; }

        /// <summary>
        /// The unit EazyCool outdoor unit families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> UnitEazyCoolOutdoorFamilies { get; set; }

        /// <summary>
        /// The EazyCool outdoor units with network card families
        /// </summary>
        IEnumerable<IFamilyViewModel> UnitEazyCoolOutdoorNetworkFamilies { get; set; }

        /// <summary>
        /// The unit EazyCool Other families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> UnitEazyCoolOtherFamilies { get; set; }

        /// <summary>
        /// The unit semi-hermetic indoor families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> UnitSemiIndoorFamilies { get; set; }

        /// <summary>
        /// The unit semi-hermetic indoor Other families selected for this project
        /// </summary>
        IEnumerable<IFamilyViewModel> UnitSemiOtherFamilies { get; set; }

        /// <summary>
        /// If false we will not do scroll compressor selections
        /// </summary>
        bool ShowScrolls { get; set; }

        /// <summary>
        /// If false, we will not do any semi-hermetic selections
        /// </summary>
        bool ShowSemiHermetics { get; set; }

        /// <summary>
        /// If false, we will not do any scroll Air-conditioning compressor selections
        /// </summary>
        bool ShowScrollAirCon { get; set; }

        /// <summary>
        /// If false, we will not do any scroll Refrigeration compressor selections
        /// </summary>
        bool ShowScrollRefrigeration { get; set; }

        /// <summary>
        /// If false, we will not do any scroll Heating compressor selections
        /// </summary>
        bool ShowScrollHeating { get; set; }

        /// <summary>
        /// If false, we will not do any scroll Competitor compressor selections
        /// </summary>
        bool ShowScrollCompetitors { get; set; }

        /// <summary>
        /// If false, we will not do any scroll Other compressor selections
        /// </summary>
        bool ShowScrollOthers { get; set; }

        /// <summary>
        /// If false, we will not do any semi-hermetic Stream compressor selections
        /// </summary>
        bool ShowSemiHermeticStream { get; set; }

        /// <summary>
        /// If false, we will not do any semi-hermetic Valrerix compressor selections
        /// </summary>
        bool ShowSemiHermeticValrerix { get; set; }

        /// <summary>
        /// If false, we will not do any semi-hermetic SC compressor selections
        /// </summary>
        bool ShowSemiHermeticSC { get; set; }

        /// <summary>
        /// If false, we will not do any semi-hermetic previous generation compressor selections
        /// </summary>
        bool ShowSemiHermeticPreviousGen { get; set; }

        /// <summary>
        /// If false, we will not do any semi-hermetic competitor compressor selections
        /// </summary>
        bool ShowSemiHermeticCompetitors { get; set; }

        /// <summary>
        /// If false, we will not do any semi-hermetic other compressor selections
        /// </summary>
        bool ShowSemiHermeticOthers { get; set; }

        /// <summary>
        /// If false, we will not do any selections for the scroll unit families
        /// </summary>
        bool ShowUnitScrollFamilies { get; set; }

        /// <summary>
        /// If false, we will not do any selections for the EasyCool unit families
        /// </summary>
        bool ShowUnitEasyCoolFamilies { get; set; }

        /// <summary>
        /// If false, we will not do any selections for the DWM unit families
        /// </summary>
        bool ShowUnitDwmFamilies { get; set; }

        /// <summary>
        /// If false, we will not do any selections for the scroll indoor unit families
        /// </summary>
        bool ShowUnitScrollIndoor { get; set; }

        /// <summary>
        /// If false, we will not do any selections for the scroll HLR unit families
        /// </summary>
        bool ShowUnitScrollHLR { get; set; }

        /// <summary>
        /// If false, we will not do any selections for the scroll other unit families
        /// </summary>
        bool ShowUnitScrollOther { get; set; }

        /// <summary>
        /// If false, we will not do any selections for the EazyCool outdoor unit families
        /// </summary>
        bool ShowUnitEazyCoolOutdoor { get; set; }

        /// <summary>
        /// If false, we will not do any selections for the EazyCool outdoor with network unit families
        /// </summary>
        bool ShowUnitEazyCoolOutdoorNetwork { get; set; }

        /// <summary>
        /// If false, we will not do any selections for the EazyCool other unit families
        /// </summary>
        bool ShowUnitEazyCoolOther { get; set; }

        /// <summary>
        /// If false, we will not do any selections for the semi-hermetic indoor unit families
        /// </summary>
        bool ShowUnitSemiIndoor { get; set; }

        /// <summary>
        /// If false, we will not do any selections for the semi-hermetic other unit families
        /// </summary>
        bool ShowUnitSemiOther { get; set; }

        /// <summary>
        /// If false, we will not do any selections for custom families
        /// </summary>
        bool ShowCustomFamilies { get; set; }

        /// <summary>
        /// The custom compressor families selected for this project
        /// </summary>
        IEnumerable<ICustomFamilyViewModel> CustomFamilies { get; set; }

        /// <summary>
        /// Set to true if we are inspecting the available Condensing Unit View
        /// Set to false otherwise
        /// </summary>
        bool IsCondensingUnitView { get; set; }

        /// <summary>
        /// Returns the collection of refrigerants as remembered in the the projected
        /// If null or empty, should be populated by the entire database list
        /// </summary>
        IEnumerable<IRefrigerantListItem> RefrigerantList { get; set; }

        /// <summary>
        /// Returns true if we should use midpoint for glide
        /// </summary>
        bool UseMidPoint { get; set; }

        /// <summary>
        /// The power frequency that the user has selected
        /// </summary>
        PowerFrequency SelectedPowerFrequency { get; set; }

        /// <summary>
        /// The power supply that the user has selected
        /// </summary>
        ViewModels.PowerSupplyViewModel SelectedPowerSupply { get; set; }

        /// <summary>
        /// The filter selection for models
        /// </summary>
        int ModelsFilterSelection { get; set; }

        /// <summary>
        /// The filter selection for ERP
        /// </summary>
        int ErpFilterIndex { get; set; }

        /// <summary>
        /// Returns the true cooling requirement
        /// </summary>
        bool UseRequirement { get; set; }

        /// <summary>
        /// Returns the selected cooling requirement
        /// </summary>
        decimal Requirement { get; set; }

        /// <summary>
        /// The compressor that has been selected by the user
        /// </summary>
        ViewModels.SelectionListRowViewModel SelectedCompressor { get; set; }

        /// <summary>
        /// The condensing unit that has been selected by the user
        /// </summary>
        ViewModels.SelectionListRowViewModel SelectedCondensingUnit { get; set; }

        /// <summary>
        /// True if the region is Ahri, false otherwise
        /// </summary>
        bool RegionIsAhri { get; set; }

        /// <summary>
        /// True if we are looking at the evap as a temperature
        /// </summary>
        bool EvapIsTemp { get; set; }

        /// <summary>
        /// The evaporating temperature for the project
        /// </summary>
        decimal EvaporatingTemperature { get; set; }

        /// <summary>
        /// The evaporating pressure for the project
        /// </summary>
        decimal EvaporatingPressure { get; set; }

        /// <summary>
        /// True if we are looking at the cond as a temperature
        /// </summary>
        bool CondIsTemp { get; set; }

        /// <summary>
        /// The condensing temperature for the project
        /// </summary>
        decimal CondensingTemperature { get; set; }

        /// <summary>
        /// The condensing pressure for the project
        /// </summary>
        decimal CondensingPressure { get; set; }

        /// <summary>
        /// True if we are to use a value for suction gas return
        /// </summary>
        bool UseSGR { get; set; }

        /// <summary>
        /// The suction gas return value for the project
        /// </summary>
        decimal SuctionGasReturn { get; set; }

        /// <summary>
        /// The suction superheat value for the project
        /// </summary>
        decimal SuctionSuperheat { get; set; }

        /// <summary>
        /// True if we are to use a value for subcooling
        /// </summary>
        bool UseSubcooling { get; set; }

        /// <summary>
        /// The subcooling value for the project
        /// </summary>
        decimal Subcooling { get; set; }

        /// <summary>
        /// The liquid temperature value for the project
        /// </summary>
        decimal LiquidTemperature { get; set; }

        /// <summary>
        /// The cool gas temperature value for the project
        /// </summary>
        decimal CoolGasTemp { get; set; }

        /// <summary>
        /// The ambient temperature for the project
        /// (only used in cond unit selections)
        /// </summary>
        decimal Ambient { get; set; }

        /// <summary>
        /// The evaporator superheat for the project
        /// (only used in cond unit selections)
        /// </summary>
        decimal EvaporatorSuperheat { get; set; }

        /// <summary>
        /// The useful superheat for the project
        /// (only used in cond unit selections)
        /// </summary>
        decimal UsefulSuperheat { get; set; }

        /// <summary>
        /// True if use Useful Superheat should be in the system
        /// (only used in cond unit selections)
        /// </summary>
        bool UseUsefulSuperheat { get; set; }

        /// <summary>
        /// The pressure drop in the discharge line for the project
        /// (only used in cond unit selections)
        /// </summary>
        decimal DischargeLinePd { get; set; }

        /// <summary>
        /// The pressure drop in the suction line for the project
        /// (only used in cond unit selections)
        /// </summary>
        decimal SuctionLinePd { get; set; }

        /// <summary>
        /// The liquid line temperature rise for the project
        /// (only used in cond unit selections)
        /// </summary>
        decimal LiquidLineTempRise { get; set; }

        /// <summary>
        /// True if the UI view is to be performance angle
        /// (only used in cond unit selections)
        /// </summary>
        bool SystemView { get; set; }

        /// <summary>
        /// The speed defined for a compressor
        /// (only used in semi-hermetic selections)
        /// </summary>
        decimal Speed { get; set; }

        /// <summary>
        /// The percentage loaded defined for a compressor
        /// (only used in semi-hermetic selections)
        /// </summary>
        decimal PercentLoaded { get; set; }

        /// <summary>
        /// The type of speed source selected
        /// (only used in semi-hermetic selections)
        /// </summary>
        int SpeedTypeIndex { get; set; }

        /// <summary>
        /// True if the UI view is to show the speed entry area
        /// (only used in semi-hermetic selections)
        /// </summary>
        bool ShowSpeed { get; set; }

        /// <summary>
        /// True if the UI view is to show the percent loaded entry area
        /// (only used in semi-hermetic selections)
        /// </summary>
        bool ShowPercentLoaded { get; set; }

        /// <summary>
        /// The identifier of the current location
        /// (only used in annual running cost)
        /// </summary>
        string Location { get; set; }

        /// <summary>
        /// The day electricity cost for the current location
        /// (only used in running cost)
        /// </summary>
        decimal DayElectricityCost { get; set; }

        /// <summary>
        /// The night electricity cost for the current location
        /// (only used in running cost)
        /// </summary>
        decimal NightElectricityCost { get; set; }

        /// <summary>
        /// The currency to display in for the current project
        /// </summary>
        ViewModels.CurrencyViewModel SelectedCurrency { get; set; }

        /// <summary>
        /// True if the current project operating conditions represents the low temp preset
        /// </summary>
        bool IsLowTempPreset { get; }

        /// <summary>
        /// True if the current project operating conditions represents the medium temp preset
        /// </summary>
        bool IsMediumTempPreset { get; }

        /// <summary>
        /// True if the current project operating conditions represents the high temp preset
        /// </summary>
        bool IsHighTempPreset { get; }

        /// <summary>
        /// True if the evap has been updated with a value from a third party source
        /// </summary>
        bool EvapIsUpdated { get; set; }

        /// <summary>
        /// True if the cond has been updated with a value from a third party source
        /// </summary>
        bool CondIsUpdated { get; set; }

        /// <summary>
        /// True if the suction gas return has been updated with a value from a third party source
        /// </summary>
        bool SuctionIsUpdated { get; set; }

        /// <summary>
        /// True if the subcooling or liquid temperature has been updated with a value from a third party source
        /// </summary>
        bool SubcoolingOrLiqTempIsUpdated { get; set; }
    }
}
