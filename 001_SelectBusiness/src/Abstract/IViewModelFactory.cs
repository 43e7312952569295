/*
 * Returns view models from a user id, catalogue indexes or explicit option values. Most members
 * take a Guid userId and are named ForCurrentProject or ForUser. The DataSheet variants add an
 * isAhri flag and otherwise take the same arguments as the plain member. Several members come as
 * overload pairs where the longer form adds one input: a parameter list for tables, a column count
 * for selection lists, an ISystemDiagramViewModel for diagram and refrigerant details, or a data
 * path for countries.
 */
using System;
using System.Collections.Generic;
using SelectBusiness.Models;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Abstract
{
   public interface IViewModelFactory
   {
      /// <summary>
      /// This is settable state on the factory instance, so a value assigned by one caller is seen
      /// by later calls on the same instance. The contract fixes no format for it.
      /// </summary>
      string DecimalSeparator { get; set; }

      TechnicalDataViewModel GetTechnicalDataForCurrentProject(Guid userId);

      List<MotorCodeViewModel> GetMotorCodesForCurrentProject(Guid userId);

      AccessoriesViewModel GetAccessoriesForCurrentProject(Guid userId);

      DrawingViewModel GetDrawingForCurrentProject(Guid userId);

      PerformanceViewModel GetPerformanceForCurrentProject(Guid userId);

      /// <summary>
      /// Unlike GetPerformanceForCurrentProject, this also names a base model by index alongside
      /// the user.
      /// </summary>
      PerformanceViewModel GetPerformanceForBaseModelUsingCurrentProject(Guid userId, int baseModelIndex);

      TablesViewModel GetTablesForCurrentProject(Guid userId);

      TablesViewModel GetDataSheetTablesForCurrentProject(Guid userId, bool isAhri);

      TablesViewModel GetTablesForCurrentProject(Guid userId, List<ParamViewModel> tableParams);

      SelectionListViewModel GetSelectionListForCurrentProject(Guid userId, int sortColumn, bool useCustomColumns);

      /// <summary>
      /// Adds an int columnCount between sortColumn and useCustomColumns, so positional calls must
      /// keep that order.
      /// </summary>
      SelectionListViewModel GetSelectionListForCurrentProject(Guid userId, int sortColumn, int columnCount, bool useCustomColumns);

      SelectionListViewModel GetSelectionListForCurrentProjectWithAllColumns(Guid userId, int sortColumn);

      SelectionListColumnsViewModel GetSelectionListColumnsForCurrentProject(Guid userId);

      SelectionListColumnsViewModel GetSelectionListColumnsForCurrentProject(Guid userId, int numberOfColumns);

      EnvelopeKeyViewModel GetEnvelopeKeyForCurrentProject(Guid userId);

      EnvelopeKeyViewModel GetDataSheetEnvelopeKeyForCurrentProject(Guid userId, bool isAhri);

      EnvelopeCollectionViewModel GetEnvelopesForCurrentProject(Guid userId);

      EnvelopeCollectionViewModel GetDataSheetEnvelopesForCurrentProject(Guid userId, bool isAhri);

      SelectionHeaderViewModel GetSelectionHeaderForCurrentProject(Guid userId, int selectionListSortColumn);

      ConditionsSettingsViewModel GetConditionsSettingsForCurrentProject(Guid userId);

      ConditionsSettingsViewModel GetDataSheetConditionsSettingsForCurrentProject(Guid userId, bool isAhri);

      FamilySettingsViewModel GetFamilySettingsForCurrentProject(Guid userId);

      BaseModelViewModel GetSelectedBaseModelForCurrentProject(Guid userId);

      /// <summary>
      /// The capacities are doubles and the counts are ints, in the order required, minimum,
      /// compressors, models.
      /// </summary>
      PackViewModel GetPackForCurrentProject(Guid userId, double requiredCapacity, double minCapacity, int numberOfCompressors, int numberOfModels);

      SelectionListTableViewModel GetSelectionListTableForCurrentProject(Guid userId, int sortColumn, bool useCustomColumns);

      /// <summary>
      /// isAhri comes before isCustom, and since both are bool, swapping them still compiles.
      /// </summary>
      PolynomialsViewModel GetPolynomialsForCurrentProject(Guid userId, bool isAhri, bool isCustom);

      List<ParamViewModel> GetDefaultExportParamsForCurrentProject(Guid userId);

      DiagramSettingsViewModel GetDiagramSettingsForCurrentProject(Guid userId);
      
      /// <summary>
      /// ISystemDiagramViewModel carries the decimal diagram values, while the overload without it
      /// takes only the user id.
      /// </summary>
      DiagramSettingsViewModel GetDiagramSettingsForCurrentProject(Guid userId, ISystemDiagramViewModel system);

      RefrigerantDetailsViewModel GetRefrigerantDetailsForCurrentProject(Guid userId);

      RefrigerantDetailsViewModel GetRefrigerantDetailsForCurrentProject(Guid userId, ISystemDiagramViewModel system);

      List<CurrencyViewModel> GetAvailableCurrencies();

      List<RefrigerantViewModel> GetAvailableRefrigerants();

      List<PowerSupplyViewModel> GetAvailablePowerSuppliesForFrequency(PowerFrequency frequency);

      List<PowerSupplyViewModel> GetAvailablePowerSupplies();

      List<BaseModelViewModel> GetAvailableBaseModelsForCurrentProject(Guid userId);

      /// <summary>
      /// The arguments line up with IWebProjectSettings members: FamilyData, CustomFamilyData,
      /// RefrigerantIndexes, PowerSupplyIndex, IsCondensingUnit and ModelFilterIndex. A class
      /// implementing both IWebProjectSettings and IVisibleFamilies can be passed for
      /// visibleFamilies, since the Show members match name for name.
      /// </summary>
      List<BaseModelViewModel> GetAvailableBaseModels(Guid userId, string familyData, string customFamilyData, int[] refrigerantIndexes, int powerSupplyIndex, bool isCondensingUnitView, int modelFilterIndex, IVisibleFamilies visibleFamilies);

      /// <summary>
      /// Takes a single refrigerantIndex and no user, family data or filter, unlike the array-based
      /// overload.
      /// </summary>
      List<BaseModelViewModel> GetAvailableBaseModels(int refrigerantIndex, int powerSupplyIndex, bool isCondensingUnitView);

      /// <summary>
      /// The model is named by string here and by index in the next overload. Both also take a
      /// power supply index and the condensing-unit flag.
      /// </summary>
      List<BaseModelViewModel> GetAlternateVersionsOfModel(string modelName, int powerSupplyIndex, bool isCondensingUnit);

      List<BaseModelViewModel> GetAlternateVersionsOfModel(int modelIndex, int powerSupplyIndex, bool isCondensingUnit);

      List<MeasurementUnitViewModel> GetAvailableUnits();

      FamilyOptionsViewModel GetFamilyOptions();

      BaseModelViewModel GetBaseModel(int index, bool isCondensingUnit);

      ProjectDetailsViewModel GetProjectDetailsForCurrentProject(Guid userId);

      CustomFamilyViewModel GetCustomFamily(Guid userId, Guid customFamilyId);
      List<CustomFamilyViewModel> GetCustomFamiliesForUser(Guid userId);
      CustomTableViewModel GetCustomTable(Guid userId, Guid customTableId);
      CustomTablesViewModel GetCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable);
      /// <summary>
      /// Takes the same parameters as GetCustomTablesForUser, and the two differ only by name in
      /// this contract.
      /// </summary>
      CustomTablesViewModel GetAllCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable);

      List<string> GetAvailableLocations();

      DayNightViewModel GetTemperatureDataForCurrentProject(Guid userId, RunningCostPeriod timePeriod, double condOverAmbient, double minCondensing, double comparisonMinCondensing);
      /// <summary>
      /// This is the flat-load form: one load plus nightLoadPercentage. The overloads taking
      /// ICustomLoadInterval[] replace both with per-interval loads.
      /// </summary>
      AnnualRunningCostViewModel GetAnnualRunningCostDetailsForCurrentProject(Guid userId, double condAboveAmbient, double minCond, double load, double nightLoadPercentage);
      /// <summary>
      /// The comparison model is given either as a BaseModelViewModel or as an int index. In every
      /// comparison form, evapTemp and subcooling follow the load arguments.
      /// </summary>
      AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(Guid userId, double condAboveAmbient, double minCond, double load, double nightLoadPercentage, double evapTemp, double subcooling, BaseModelViewModel comparisonModel);
      AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(Guid userId, double condAboveAmbient, double minCond, double load, double nightLoadPercentage, double evapTemp, double subcooling, int comparisonModelIndex);
      /// <summary>
      /// Takes default day and night loads as doubles alongside the user id.
      /// </summary>
      CustomLoadsViewModel GetCustomLoadsForCurrentProject(Guid userId, double defaultDayLoad, double defaultNightLoad);
      AnnualRunningCostViewModel GetAnnualRunningCostDetailsForCurrentProject(Guid userId, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads);
      AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(Guid userId, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads, double evapTemp, double subcooling, BaseModelViewModel comparisonModel);
      AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(Guid userId, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads, double evapTemp, double subcooling, int comparisonModelIndex);

      SeprCalculationViewModel GetSeprResultsForCurrentProject(Guid userId);

      VersionStatusViewModel GetInvalidDataFileStatuses();

      List<CountryViewModel> GetListOfCountries();

      /// <summary>
      /// The overload adds a dataPath string, and the parameterless form takes none.
      /// </summary>
      List<CountryViewModel> GetListOfCountries( string dataPath );
   }
}
