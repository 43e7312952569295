/*
 * Declares the same members with the same signatures as ISelectData. They differ only in the
 * parameter name of GetUnitForParam, so one class can implement both with a single set of members.
 * Parameter names play no part in interface matching. They do matter for named arguments: a call
 * written param: against this interface will not compile against ISelectData, which names it
 * isenEfficiency.
 */
using System.Collections.Generic;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Abstract
{
   public interface ISelectDataManager
   {
      /// <summary>
      /// The flag is settable through the interface, so whoever holds a reference can change it.
      /// </summary>
      bool SuccessfullyLoaded { get; set; }
      List<Compressor> Compressors { get; }
      List<CondensingUnit> CondensingUnits { get; }
      List<EnvelopeType> EnvelopeTypes { get; }
      List<Family> Families { get; }
      List<PowerSupply> PowerSupplies { get; }
      List<Refrigerant> Refrigerants { get; }
      List<MotorCode> MotorCodes { get; }
      List<TechHeader> TechnicalData { get; }

      List<BaseModel> GetCompressors(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ModelFilterOptions models);
      List<BaseModel> GetCompressors( Refrigerant refrigerant, PowerSupply powerSupply);
      /// <summary>
      /// Each longer overload adds one filter: first ErpFilterOptions, then ModelFilterOptions
      /// after it.
      /// </summary>
      List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families);
      List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ErpFilterOptions erpFilter);
      List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ErpFilterOptions erpFilter, ModelFilterOptions modelFilter);
      /// <summary>
      /// As with any optional parameter on an interface, the default of false applies only to calls
      /// made through this interface type.
      /// </summary>
      List<BaseModel> GetBaseModels(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, bool condensingUnitView = false);
      BaseModel GetCondensingUnitByIndex(int condensingUnitId);
      BaseModel GetCondensingUnitByName(string condensingUnitName, Refrigerant refrigerant, PowerSupply powerSupply);
      BaseModel GetBaseModelByName(string modelName, Refrigerant refrigerant, PowerSupply powerSupply);
      BaseModel GetBaseModelByIndex(int? index, bool isCondensingUnit);
      /// <summary>
      /// Returns a List, which allows more than one match for a name. GetCompressorByName also
      /// takes a refrigerant and a power supply and returns a single Compressor.
      /// </summary>
      List<Compressor> GetCompressorsByName(string compressorName);
      List<Compressor> GetCompressorsByName(string compressorName, PowerSupply powerSupply);
      List<CondensingUnit> GetCondensingUnitsByName(string condUnitName, PowerSupply powerSupply);
      Compressor GetCompressorByName(string compressorName, Refrigerant refrigerant, PowerSupply powerSupply);
      Compressor GetCompressorByIndex(int compressorIndex);
      List<PowerSupply> GetPowerSupplies(PowerFrequency frequency);
      PowerSupply GetPowerSupplyByName(string powerSupplyName);
      PowerSupply GetPowerSupplyByIndex(int powerSupplyIndex);
      Refrigerant GetRefrigerantByDisplayName(string refrigerantDisplayName);
      Refrigerant GetRefrigerantByIndex(int refrigerantIndex);
      Family GetFamilyByName(string familyName);
      Family GetFamilyByIndex(int familyIndex);
      DataVersionInfo VersionInfo { get; }
      string ThePath { get; }

      /// <summary>
      /// Maps a BaseModel to a Compressor, with the condensing-unit view flag passed alongside.
      /// </summary>
      Compressor BaseModelCompressor(BaseModel baseModel, bool isCondensingUnitView);
      string GetUnitForParam(Params param, ProjectModel project);

      /// <summary>
      /// Sorting is chosen by a SelectionListColumn and a descending flag, and custom families are
      /// passed in as a list.
      /// </summary>
      SelectionList GetSelectionList(ProjectModel project, List<CustomFamilyModel> availableCustomFamilies, SelectionListColumn sortColumn, bool descending);

      decimal MaxSpeedHzForCompressorIndex(int index);
      decimal MaxSpeedHzForCompressorIndex(int index, int loading);

      List<DayNightRecord> DayNightRecords { get; }
      DayNightRecord GetDayNightRecordByLocationName(string locationName);

      List<string[]> GetCurrencyData();
   }
}
