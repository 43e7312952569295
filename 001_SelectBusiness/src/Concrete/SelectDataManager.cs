/*
 * Exposes the selection catalogue through ISelectDataManager by handing every call to the
 * ISelectData object given to the constructor. The class keeps no data of its own besides that one
 * reference. Each property read, the flag setter and each lookup or filter call go straight
 * through, with the same arguments and return value. Whatever the wrapped object holds at the
 * moment of the call is what callers see.
 */
using System.Collections.Generic;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// Adds no checks, caching or conversion, so each result, null or exception comes from the
    /// wrapped ISelectData.
    /// </summary>
    public class SelectDataManager:ISelectDataManager
    {
        /// <summary>
        /// Set only in the constructor and not null-checked, so a null passed in fails on the first
        /// member used, not at construction.
        /// </summary>
        private ISelectData _selectData;

        public SelectDataManager(ISelectData selectData)
        {
            _selectData = selectData;
        }

        /// <summary>
        /// Both accessors use the wrapped object, so setting the flag here also changes it for any
        /// other code holding the same ISelectData.
        /// </summary>
        public bool SuccessfullyLoaded
        {
            get { return _selectData.SuccessfullyLoaded; }
            set { _selectData.SuccessfullyLoaded = value; }
        }


        /// <summary>
        /// Returns the wrapped object's list as it is given, with no copy made here, so changes a
        /// caller makes to it reach that object.
        /// </summary>
        public List<Compressor> Compressors
        {
            get { return _selectData.Compressors; }
        }

        public List<CondensingUnit> CondensingUnits
        {
            get { return _selectData.CondensingUnits; }
        }

        public List<EnvelopeType> EnvelopeTypes
        {
            get { return _selectData.EnvelopeTypes; }
        }

        public List<Family> Families
        {
            get { return _selectData.Families; }
        }

        public List<PowerSupply> PowerSupplies
        {
            get { return _selectData.PowerSupplies; }
        }

        public List<Refrigerant> Refrigerants
        {
            get { return _selectData.Refrigerants; }
        }

        public List<MotorCode> MotorCodes
        {
            get { return _selectData.MotorCodes; }
        }

        public List<TechHeader> TechnicalData
        {
            get { return _selectData.TechnicalData; }
        }

        /// <summary>
        /// The families array and model filter are passed through without checks, so a null or
        /// empty array means whatever ISelectData makes of it.
        /// </summary>
        public List<BaseModel> GetCompressors(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ModelFilterOptions models)
        {
            return _selectData.GetCompressors(refrigerant, powerSupply, families, models);
        }
        /// <summary>
        /// Calls the wrapped object's own two-argument overload rather than filling in default
        /// families or filters here.
        /// </summary>
        public List<BaseModel> GetCompressors(Refrigerant refrigerant, PowerSupply powerSupply)
        {
            return _selectData.GetCompressors(refrigerant, powerSupply);
        }

        /// <summary>
        /// Each of the three GetCondensingUnits overloads calls the matching ISelectData overload,
        /// adding one more filter argument at each step.
        /// </summary>
        public List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families)
        {
            return _selectData.GetCondensingUnits(refrigerant, powerSupply, families);
        }

        public List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ErpFilterOptions erpFilter)
        {
            return _selectData.GetCondensingUnits(refrigerant, powerSupply, families, erpFilter);
        }

        public List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ErpFilterOptions erpFilter, ModelFilterOptions modelFilter)
        {
            return _selectData.GetCondensingUnits(refrigerant, powerSupply, families, erpFilter, modelFilter);
        }

        /// <summary>
        /// The condensingUnitView flag is passed unchanged, so the choice between condensing units
        /// and compressors is made by ISelectData.
        /// </summary>
        public List<BaseModel> GetBaseModels(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, bool condensingUnitView)
        {
            return _selectData.GetBaseModels(refrigerant, powerSupply, families, condensingUnitView);
        }

        /// <summary>
        /// Looks up by the integer id as given, and the result for an unknown id is whatever
        /// ISelectData returns.
        /// </summary>
        public BaseModel GetCondensingUnitByIndex(int condensingUnitId)
        {
            return _selectData.GetCondensingUnitByIndex(condensingUnitId);
        }

        public BaseModel GetCondensingUnitByName(string condensingUnitName, Refrigerant refrigerant, PowerSupply powerSupply)
        {
            return _selectData.GetCondensingUnitByName(condensingUnitName, refrigerant, powerSupply);
        }
        public BaseModel GetBaseModelByName(string modelName, Refrigerant refrigerant, PowerSupply powerSupply)
        {
            return _selectData.GetBaseModelByName(modelName, refrigerant, powerSupply);
        }
        /// <summary>
        /// The nullable index is passed as it is, so handling a null index is left to ISelectData.
        /// </summary>
        public BaseModel GetBaseModelByIndex(int? index, bool isCondensingUnit)
        {
            return _selectData.GetBaseModelByIndex(index, isCondensingUnit);
        }

        /// <summary>
        /// This overload takes a name only and the next one adds a power supply, each calling the
        /// matching ISelectData overload.
        /// </summary>
        public List<Compressor> GetCompressorsByName(string compressorName)
        {
            return _selectData.GetCompressorsByName(compressorName);
        }

        public List<Compressor> GetCompressorsByName(string compressorName, PowerSupply powerSupply)
        {
            return _selectData.GetCompressorsByName(compressorName, powerSupply);
        }

        public List<CondensingUnit> GetCondensingUnitsByName(string condUnitName, PowerSupply powerSupply)
        {
            return _selectData.GetCondensingUnitsByName(condUnitName, powerSupply);
        }

        public Compressor GetCompressorByName(string compressorName, Refrigerant refrigerant, PowerSupply powerSupply)
        {
            return _selectData.GetCompressorByName(compressorName, refrigerant, powerSupply);
        }

        public Compressor GetCompressorByIndex(int compressorIndex)
        {
            return _selectData.GetCompressorByIndex(compressorIndex);
        }

        public List<PowerSupply> GetPowerSupplies(PowerFrequency frequency)
        {
            return _selectData.GetPowerSupplies(frequency);
        }

        public PowerSupply GetPowerSupplyByName(string powerSupplyName)
        {
            return _selectData.GetPowerSupplyByName(powerSupplyName);
        }

        public PowerSupply GetPowerSupplyByIndex(int powerSupplyIndex)
        {
            return _selectData.GetPowerSupplyByIndex(powerSupplyIndex);
        }

        public Refrigerant GetRefrigerantByDisplayName(string refrigerantDisplayName)
        {
            return _selectData.GetRefrigerantByDisplayName(refrigerantDisplayName);
        }

        public Refrigerant GetRefrigerantByIndex(int refrigerantIndex)
        {
            return _selectData.GetRefrigerantByIndex(refrigerantIndex);
        }

        public Family GetFamilyByName(string familyName)
        {
            return _selectData.GetFamilyByName(familyName);
        }

        public Family GetFamilyByIndex(int familyIndex)
        {
            return _selectData.GetFamilyByIndex(familyIndex);
        }


        /// <summary>
        /// Read straight from the wrapped object on each access, so a later reload of that object
        /// shows up here.
        /// </summary>
        public DataVersionInfo VersionInfo { get { return _selectData.VersionInfo; } }

        /// <summary>
        /// Returns the wrapped object's path string unchanged.
        /// </summary>
        public string ThePath
        {
            get { return _selectData.ThePath; }
        }

        /// <summary>
        /// Passes the view flag through so ISelectData decides how the base model maps to a
        /// compressor.
        /// </summary>
        public Compressor BaseModelCompressor(BaseModel baseModel, bool isCondensingUnitView)
        {
            return _selectData.BaseModelCompressor(baseModel, isCondensingUnitView);
        }

        public string GetUnitForParam(Params param, ProjectModel project)
        {
            return _selectData.GetUnitForParam(param, project);
        }

        /// <summary>
        /// The sort column and direction are passed along, so the returned list's order is set by
        /// ISelectData.
        /// </summary>
        public SelectionList GetSelectionList(ProjectModel project, List<CustomFamilyModel> availableCustomFamilies, SelectionListColumn sortColumn, bool descending)
        {
            return _selectData.GetSelectionList(project, availableCustomFamilies, sortColumn, descending);
        }

        public decimal MaxSpeedHzForCompressorIndex(int index)
        {
            return _selectData.MaxSpeedHzForCompressorIndex(index);
        }

        /// <summary>
        /// The extra loading argument picks the ISelectData overload that takes it, and the index
        /// and loading are passed through unchanged.
        /// </summary>
        public decimal MaxSpeedHzForCompressorIndex(int index, int loading)
        {
            return _selectData.MaxSpeedHzForCompressorIndex(index, loading);
        }


        /// <summary>
        /// Like the other list properties, gives the wrapped object's list itself.
        /// </summary>
        public List<DayNightRecord> DayNightRecords
        {
            get { return _selectData.DayNightRecords; }
        }

        public DayNightRecord GetDayNightRecordByLocationName(string locationName)
        {
            return _selectData.GetDayNightRecordByLocationName(locationName);
        }

        /// <summary>
        /// Each string array comes from ISelectData, and what its positions hold is not set here.
        /// </summary>
        public List<string[]> GetCurrencyData()
        {
            return _selectData.GetCurrencyData();
        }
    }
}
