/*
 * Read-write settings for one project as held by the web layer. They cover the unit view, family
 * visibility, refrigerant and power choices, operating conditions, running-cost inputs and
 * optional diagram values. The nine Show members match IVisibleFamilies name for name, but this
 * interface does not extend it.
 */
namespace SelectBusiness.Abstract
{
   public interface IWebProjectSettings
   {
      bool IsCondensingUnit { get; set; }

      bool ShowScrolls { get; set; }

      bool ShowScrollAirCon { get; set; }

      bool ShowScrollRefrigeration { get; set; }

      bool ShowScrollHeating { get; set; }

      bool ShowSemiHermetics { get; set; }

      bool ShowCuScroll { get; set; }

      bool ShowCuEasyCool { get; set; }

      bool ShowCuDwm { get; set; }

      bool ShowCustomFamilies { get; set; }

      string FamilyData { get; set; }

      string CustomFamilyData { get; set; }

      /// <summary>
      /// An array, so several refrigerant indexes can be held at once, unlike the single
      /// PowerSupplyIndex.
      /// </summary>
      int[] RefrigerantIndexes { get; set; }

      int PowerSupplyIndex { get; set; }

      /// <summary>
      /// Held as an int here, while GetAvailablePowerSuppliesForFrequency takes a PowerFrequency
      /// value.
      /// </summary>
      int PowerFrequency { get; set; }

      int ModelFilterIndex { get; set; }

      bool UseRequirement { get; set; }

      double Requirement { get; set; }

      /// <summary>
      /// Nullable, so having no model selected is representable. ISelectData.GetBaseModelByIndex
      /// accepts int? directly.
      /// </summary>
      int? SelectedModelIndex { get; set; }

      int Speed { get; set; }

      int PercentLoaded { get; set; }

      int ErpFilterIndex { get; set; }

      bool AhriSelected { get; set; }

      OpCondsPreset OpConds { get; set; }

      bool UseMidPoint { get; set; }

      string Location { get; set; }

      decimal DayElectricityCost { get; set; }

      decimal NightElectricityCost { get; set; }

      bool? UseAll { get; set; }

      /// <summary>
      /// These four are nullable doubles, while ISystemDiagramViewModel holds the same names as
      /// non-null decimals. Copying across needs an explicit cast, and casting a null value throws
      /// InvalidOperationException.
      /// </summary>
      double? UsefulSuperheat { get; set; }

      double? SuctionLinePd { get; set; }

      double? DischargeLinePd { get; set; }

      double? EviLiquidLineTempRise { get; set; }
   }
}
