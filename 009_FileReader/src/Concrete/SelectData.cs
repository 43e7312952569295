/*
 * Builds one shared in-memory catalogue of compressors, condensing units, refrigerants, power
 * supplies, families, technical headers and day/night records, and answers filtered lookups over
 * it. Construction loads two native libraries with LoadLibrary, passes a folder to
 * Refrigerant.initialise, fills a DataStore through a SelectReader, and records whether that load
 * succeeded. Dispose frees the libraries again. Each list property copies the store's values on
 * every read, and GetSelectionList combines the filter methods with custom-family indexes to build
 * a sorted SelectionList for a project. Callers reach the shared object through Instance or
 * GetInstance, and whichever runs first decides which constructor and which paths are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SelectConfiguration;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.Resources;
using SelectBusiness.SelectObjects;
using SelectBusiness.SelectObjects.Interfaces;

namespace FileReader.Concrete
{
    public sealed class SelectData : IDisposable,ISelectData
    {
        /// <summary>
        /// The Win32 LoadLibrary returns a module handle, or zero when loading fails; the handle is
        /// kept here as an Int32.
        /// </summary>
        [DllImport("KERNEL32.DLL")]
        private static extern Int32 LoadLibrary([MarshalAs(UnmanagedType.LPStr)] string lpModuleName);

        /// <summary>
        /// Called only from Dispose, and only with handles that are nonzero.
        /// </summary>
        [DllImport("KERNEL32.DLL")]
        private static extern Int32 FreeLibrary(int libraryPointer);
       
        /// <summary>
        /// Both handles are zero until LoadLibrary succeeds and are set back to zero by Dispose.
        /// Dispose treats zero as nothing to free, so a second Dispose call does no work.
        /// </summary>
        private int _libraryPointer;
        private int _co2LibraryPointer;
        /// <summary>
        /// Holds the folder that was handed to SelectReader, which ThePath exposes.
        /// </summary>
        private string thePath;
        /// <summary>
        /// Every list property and every ...ByIndex lookup reads from this store's keyed
        /// collections. The ByIndex methods look entries up by model index.
        /// </summary>
        private IDataContainer RawData { get; set; }
        public bool SuccessfullyLoaded { get; set; }
        public List<string[]> Currencies { get; set; }
        /// <summary>
        /// Each read copies the store's values into a new List. A loop such as GetCompressorsByName
        /// therefore works on a fresh copy each call, and adding to or removing from the returned
        /// list leaves the store unchanged.
        /// </summary>
        public List<Compressor> Compressors { get { return RawData.Compressors.Values.ToList(); } }
        public List<CondensingUnit> CondensingUnits { get { return RawData.CondensingUnits.Values.ToList(); } }
        public List<EnvelopeType> EnvelopeTypes { get { return RawData.EnvelopeTypes.Values.ToList(); } }
        public List<Family> Families { get { return RawData.Families.Values.ToList(); } }
        public List<PowerSupply> PowerSupplies { get { return RawData.PowerSupplies.Values.ToList(); } }
        /// <summary>
        /// Sorted by SortOrder, so GetRefrigerantByDisplayName returns the matching refrigerant
        /// with the lowest SortOrder.
        /// </summary>
        public List<Refrigerant> Refrigerants { get { return RawData.Refrigerants.Values.OrderBy(r => r.SortOrder).ToList(); } }
        public List<MotorCode> MotorCodes { get { return RawData.MotorCodes.Values.ToList(); } }
        public List<TechHeader> TechnicalData { get { return RawData.TechHeaders.Values.ToList(); } }
        
        public string ThePath { get { return thePath; } }

        #region singleton
        /// <summary>
        /// Shared by Instance and GetInstance. The first one called creates the object, and later
        /// calls return it without looking at their arguments.
        /// </summary>
        private static SelectData _instance = null;

        public static SelectData Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Uses the parameterless constructor, which works out its folders from
                    // configuration settings.
                    _instance = new SelectData();
                }
                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// The arguments matter only if no instance exists yet. exePath is passed as the
        /// constructor's first parameter, which is the one used for the native libraries and
        /// Refrigerant.initialise.
        /// </summary>
        public static SelectData GetInstance(string dataPath, string exePath)
        {
            if (_instance == null)
            {
                _instance = new SelectData(exePath, dataPath);
            }
            return _instance;
        }

        public SelectData()
        {
            RawData = new DataStore();
            string theExePath;
            string theDataPath;
            // String == is case-sensitive, so only the exact setting "true" selects the common
            // application data folder; "True" falls back to the install directory.
            bool usingAppData = SelectConfiguration.Config.GetSetting("AllowUpdates") == "true";
            string appdataPath = usingAppData ? SelectConfiguration.Config.GetSetting("AppDataPath") : SelectConfiguration.Config.GetSetting("AppDataInstallPath");

            // If updates are disabled, then read from install path instead
            string basePath = usingAppData ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) : AppDomain.CurrentDomain.BaseDirectory;
            // For a non-Standard build the configuration name and a backslash are appended; for
            // example, a setting of "Sel\" in build configuration X becomes "Sel\X\".
            // String.Format renders a null argument as empty text, so after this step the null
            // check below can only fire in Standard builds.
            if (SelectConfiguration.Config.BuildConfiguration != BuildVersion.Standard)
            {
                appdataPath = String.Format("{0}{1}\\", appdataPath, SelectConfiguration.Config.BuildConfiguration);
            }

            if (appdataPath == null)
            {
                throw new Exception("Unable to load data");
            }

            // An empty setting falls back to a Data folder under the application base directory.
            // In this constructor the data path and the exe path are always the same.
            if (appdataPath.Length > 0)
            {
                theDataPath = basePath + appdataPath;
                theExePath = basePath + appdataPath;
            }
            else
            {
                theDataPath = AppDomain.CurrentDomain.BaseDirectory + "\\Data\\";
                theExePath = AppDomain.CurrentDomain.BaseDirectory + "\\Data\\";
            }
            // The handles are not checked here. A zero from a failed load is stored as is and
            // skipped by Dispose. Both libraries are loaded before Refrigerant.initialise and the
            // reader run.
            _libraryPointer = LoadLibrary(theDataPath + "\\Aserep32.dll");
            _co2LibraryPointer = LoadLibrary(theDataPath + "\\CO2_LIB32.dll");

            Refrigerant.initialise(theDataPath);

            // Fetch all of the data that is relevant to the product range
            SelectDataLoader reader = new SelectReader(theExePath);
            // A false result does not throw, so callers need to check SuccessfullyLoaded before
            // relying on the lists.
            SuccessfullyLoaded = reader.LoadData(RawData);
            thePath = theExePath;

            Currencies = ResourceReader.GetCurrencyData();

        }

        /// <summary>
        /// Unlike the parameterless constructor, this one keeps two folders apart. The native
        /// libraries and Refrigerant.initialise use exePath, while the reader and ThePath use
        /// dataPath.
        /// </summary>
        public SelectData(string exePath, string dataPath)
        {
            RawData = new DataStore();
            _libraryPointer = LoadLibrary(exePath + "\\Aserep32.dll");
            _co2LibraryPointer = LoadLibrary(exePath + "\\CO2_LIB32.dll");

            Refrigerant.initialise(exePath);

            // Fetch all of the data that is relevant to the product range
            SelectDataLoader reader = new SelectReader(dataPath);
            SuccessfullyLoaded = reader.LoadData(RawData);
            thePath = dataPath;

            Currencies = ResourceReader.GetCurrencyData();

        }

        /// <summary>
        /// A compressor must match the refrigerant and the power supply, belong to one of the given
        /// families and pass the application-range filter. An empty families array yields an empty
        /// list, and a null array makes Enumerable.Contains throw.
        /// </summary>
        public List<BaseModel> GetCompressors(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ModelFilterOptions models)
        {
            return Compressors.Where(compressor => compressor.refrigerant == refrigerant &&
                                            compressor.powerSupply == powerSupply &&
                                            families.Contains(compressor.family) && compressor.ApplicationRangeIsInFilterSet(models)).Select(compressor => (BaseModel)compressor).ToList();
        }

        /// <summary>
        /// Filters only on refrigerant and power supply, with no family or application-range check.
        /// </summary>
        public List<BaseModel> GetCompressors(Refrigerant refrigerant, PowerSupply powerSupply)
        {
            return Compressors.Where(compressor => compressor.refrigerant == refrigerant &&
                                            compressor.powerSupply == powerSupply).Select(compressor => (BaseModel)compressor).ToList();
        }

        public List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families)
        {
            List<CondensingUnit> condUnits = CondensingUnits.Where(condensingUnit => condensingUnit.refrigerant == refrigerant &&
                                                                                     condensingUnit.powerSupply == powerSupply &&
                                                                                     families.Contains(condensingUnit.family)).ToList();

            return condUnits.Select(condensingUnit => (BaseModel)condensingUnit).ToList();
        }

        public List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ErpFilterOptions erpFilter)
        {
            // A unit passes the ERP filter when its SeprStatus is positive, when the filter is
            // AllModels, or when it is an HLR unit.
            List<CondensingUnit> condUnits = CondensingUnits.Where(condensingUnit => condensingUnit.refrigerant == refrigerant &&
                                                                                     condensingUnit.powerSupply == powerSupply &&
                                                                                     families.Contains(condensingUnit.family) &&
                                                                                     (condensingUnit.SeprStatus > 0 || erpFilter == ErpFilterOptions.AllModels || condensingUnit.isHlr)).ToList();

            return condUnits.Select(condensingUnit => (BaseModel)condensingUnit).ToList();
        }

        /// <summary>
        /// Applies the same ERP rule as the overload above, plus the application-range filter; the
        /// selection list's condensing-unit view uses this overload.
        /// </summary>
        public List<BaseModel> GetCondensingUnits(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, ErpFilterOptions erpFilter, ModelFilterOptions modelFilter)
        {
            List<CondensingUnit> condUnits = CondensingUnits.Where(condensingUnit => condensingUnit.refrigerant == refrigerant &&
                                                                                     condensingUnit.powerSupply == powerSupply &&
                                                                                     families.Contains(condensingUnit.family) &&
                                                                                     (condensingUnit.SeprStatus > 0 || erpFilter == ErpFilterOptions.AllModels || condensingUnit.isHlr) &&
                                                                                     condensingUnit.ApplicationRangeIsInFilterSet(modelFilter)).ToList();

            return condUnits.Select(condensingUnit => (BaseModel)condensingUnit).ToList();
        }

        /// <summary>
        /// In condensing-unit view this returns each matching unit's comp rather than the unit
        /// itself, so there is one entry per matching unit.
        /// </summary>
        public List<BaseModel> GetBaseModels(Refrigerant refrigerant, PowerSupply powerSupply, Family[] families, bool condensingUnitView = false)
        {
            if (condensingUnitView == false)
            {
                return Compressors.Where(compressor => compressor.refrigerant == refrigerant &&
                                                       compressor.powerSupply == powerSupply &&
                                                       families.Contains(compressor.family)).Select(compressor => (BaseModel)compressor).ToList();
            }
            
            List<CondensingUnit> condUnits = CondensingUnits.Where(condensingUnit => condensingUnit.refrigerant == refrigerant &&
                                                                                     condensingUnit.powerSupply == powerSupply &&
                                                                                     families.Contains(condensingUnit.family)).ToList();

            return condUnits.Select(condensingUnit => (BaseModel)condensingUnit.comp).ToList();
        }

        /// <summary>
        /// The enum is cast to int and compared with the stored frequency number.
        /// </summary>
        public List<PowerSupply> GetPowerSupplies(PowerFrequency frequency)
        {
            return PowerSupplies.Where(powerSupply => powerSupply.frequency == (int)frequency).ToList();
        }

        /// <summary>
        /// Matching uses an exact, case-sensitive comparison of ToString text. It returns null when
        /// nothing matches.
        /// </summary>
        public Refrigerant GetRefrigerantByDisplayName(string refrigerantDisplayName)
        {
            return Refrigerants.FirstOrDefault(refrigerant => refrigerant.ToString() == refrigerantDisplayName);
        }

        public Family GetFamilyByName(string familyName)
        {
            return Families.FirstOrDefault(family => family.name == familyName);
        }

        public PowerSupply GetPowerSupplyByName(string powerSupplyName)
        {
            return PowerSupplies.FirstOrDefault(powerSupply => powerSupply.ToString() == powerSupplyName);
        }

        /// <summary>
        /// Returns every compressor whose ToString text matches, across all refrigerants and power
        /// supplies. The list is empty when none match.
        /// </summary>
        public List<Compressor> GetCompressorsByName(string compressorName)
        {
            List<Compressor> compressors = new List<Compressor>();

            foreach (Compressor compressor in Compressors)
            {
                if (compressor.ToString() == compressorName)
                {
                    compressors.Add(compressor);
                }
            }

            return compressors;
        }

        /// <summary>
        /// The input is trimmed before it is compared with modelName, and power supplies are
        /// compared by index rather than by object. Because &amp;&amp; short-circuits, powerSupply
        /// is only dereferenced for compressors whose name already matches.
        /// </summary>
        public List<Compressor> GetCompressorsByName(string compressorName, PowerSupply powerSupply)
        {
            if (compressorName == null)
            {
                return new List<Compressor>();
            }

            return Compressors.Where(c => c.modelName == compressorName.Trim() && c.powerSupply.index == powerSupply.index).ToList();
        }

        public List<CondensingUnit> GetCondensingUnitsByName(string condUnitName, PowerSupply powerSupply)
        {
            if (condUnitName == null)
            {
                return new List<CondensingUnit>();
            }

            return CondensingUnits.Where(c => c.modelName == condUnitName.Trim() && c.powerSupply.index == powerSupply.index).ToList();
        }

        /// <summary>
        /// Returns the first compressor in Compressors order that matches on ToString text,
        /// refrigerant and power supply, or null.
        /// </summary>
        public Compressor GetCompressorByName(string compressorName, Refrigerant refrigerant, PowerSupply powerSupply)
        {
            foreach (Compressor compressor in Compressors)
            {
                if (compressor.ToString() == compressorName &&
                    compressor.refrigerant == refrigerant &&
                    compressor.powerSupply == powerSupply)
                {
                    return compressor;
                }
            }

            return null;
        }

        public void Dispose()
        {
            if (_libraryPointer != 0)
            {
                FreeLibrary(_libraryPointer);
                _libraryPointer = 0;
            }
            if (_co2LibraryPointer != 0)
            {
                FreeLibrary(_co2LibraryPointer);
                _co2LibraryPointer = 0;
            }
        }

        /// <summary>
        /// Returns null for an unknown index.
        /// </summary>
        public Compressor GetCompressorByIndex(int compressorIndex)
        {
            if (RawData.Compressors.ContainsKey(compressorIndex))
            {
                return RawData.Compressors[compressorIndex];
            }
            return null;
        }

        /// <summary>
        /// Unlike the compressor and condensing-unit lookups, this returns the store's first
        /// refrigerant for an unknown index, so it gives null only when the store is empty. The
        /// fallback comes from raw store order, not SortOrder.
        /// </summary>
        public Refrigerant GetRefrigerantByIndex(int refrigerantIndex)
        {
            if (RawData.Refrigerants.ContainsKey(refrigerantIndex))
            {
                return RawData.Refrigerants[refrigerantIndex];
            }
            return RawData.Refrigerants.Values.FirstOrDefault();
        }
        /// <summary>
        /// An unknown index falls back to the store's first power supply, as with refrigerants.
        /// </summary>
        public PowerSupply GetPowerSupplyByIndex(int powerSupplyIndex)
        {
            if (RawData.PowerSupplies.ContainsKey(powerSupplyIndex))
            {
                return RawData.PowerSupplies[powerSupplyIndex];
            }
            return RawData.PowerSupplies.Values.FirstOrDefault();
        }

        /// <summary>
        /// An unknown index falls back to the store's first family.
        /// </summary>
        public Family GetFamilyByIndex(int familyIndex)
        {
            if (RawData.Families.ContainsKey(familyIndex))
            {
                return RawData.Families[familyIndex];
            }
            return RawData.Families.Values.FirstOrDefault();
        }

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public BaseModel GetCondensingUnitByIndex(int condensingUnitId)
        {
            if (RawData.CondensingUnits.ContainsKey(condensingUnitId))
            {
                return RawData.CondensingUnits[condensingUnitId];
            }
            return null;
        }

        public BaseModel GetCondensingUnitByName(string condensingUnitName, Refrigerant refrigerant, PowerSupply powerSupply)
        {
            foreach (CondensingUnit condensingUnit in CondensingUnits)
            {
                if (condensingUnit.ToString() == condensingUnitName &&
                    condensingUnit.refrigerant == refrigerant &&
                    condensingUnit.powerSupply == powerSupply)
                {
                    return condensingUnit;
                }
            }

            return null;
        }
        /// <summary>
        /// Compressors take precedence, and a condensing unit with the same name is found only when
        /// no compressor matches. The cast gives both sides of ?? the BaseModel type.
        /// </summary>
        public BaseModel GetBaseModelByName(string modelName, Refrigerant refrigerant, PowerSupply powerSupply)
        {
            return (BaseModel)GetCompressorByName(modelName, refrigerant, powerSupply) ?? GetCondensingUnitByName(modelName, refrigerant, powerSupply);
        }
        /// <summary>
        /// A null index gives null. Otherwise isCondensingUnit decides which collection the index
        /// is looked up in.
        /// </summary>
        public BaseModel GetBaseModelByIndex(Int32? index, bool isCondensingUnit)
        {
            if (index != null)
            {
                return isCondensingUnit ? GetCondensingUnitByIndex(index.Value) : GetCompressorByIndex(index.Value);
            }
            return null;
        }

        public DataVersionInfo VersionInfo
        {
            get
            {
                return RawData.VersionInfo;
            }
        }
        /// <summary>
        /// In condensing-unit view this returns the unit's comp, or null if baseModel is not a
        /// CondensingUnit. Outside that view it returns null unless baseModel is a Compressor.
        /// </summary>
        public Compressor BaseModelCompressor(BaseModel baseModel, bool isCondensingUnitView)
        {
            if (baseModel == null)
            {
                return null;
            }
            if (isCondensingUnitView)
            {
                CondensingUnit condensingUnit = baseModel as CondensingUnit;
                if (condensingUnit != null)
                {
                    return condensingUnit.comp;
                }
                return null;
            }

            return baseModel as Compressor;
        }

        /// <summary>
        /// Maps a parameter to the unit text shown next to its values. Any parameter not listed in
        /// the switch gets an empty string.
        /// </summary>
        public string GetUnitForParam(Params param, ProjectModel project)
        {
            string result = string.Empty;

            switch (param)
            {
                case Params.Capacity:
                case Params.NetCapacity:
                case Params.Power:
                case Params.GrossNetCapacity:
                    result = "kW";
                    break;
                case Params.PercentLoaded:
                    result = "%";
                    break;
                case Params.MassFlow:
                    result = "g/s";
                    break;
                case Params.Superheat:
                    // This is an HTML entity, so it shows as a degree sign only where the text is
                    // rendered as HTML.
                    result = "&deg;C";
                    break;
                case Params.Current:
                    // When the project's base model index does not resolve to a model, the text
                    // stays empty. If getVNom returns 400, the text is "400V, A".
                    BaseModel baseModel = GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
                    if (baseModel != null)
                    {
                        result = String.Format("{0}{1}, {2}", baseModel.getVNom(), "V", "A");
                    }
                    break;
                case Params.PressureDrop:
                    result = "bar";
                    break;
                case Params.WaterVolume:
                case Params.TotalWaterVolume:
                    result = "m3/h";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Builds the selection list for the project's view. It collects models per selected
        /// refrigerant, adds custom-family models in compressor view, wraps each model with the
        /// project's operating conditions and column visibility, and then sorts.
        /// </summary>
        public SelectionList GetSelectionList(ProjectModel project, List<CustomFamilyModel> availableCustomFamilies, SelectionListColumn sortColumn, bool descending)
        {
            List<SelectionListCompressor> comp = new List<SelectionListCompressor>();
            List<Refrigerant> refrigerants = new List<Refrigerant>();
            List<BaseModel> compressors = new List<BaseModel>();
            refrigerants.AddRange(project.SelectedRefrigerants);

            // Condensing-unit view uses the ERP and model filters and never adds custom-family
            // models.
            if (project.IsCondensingUnitView)
            {
                foreach (Refrigerant refrigerant in refrigerants)
                {
                    compressors.AddRange(GetCondensingUnits(refrigerant, project.PowerSupply, project.AvailableCondensingUnitFamilies, project.ErpFilter, project.ModelFilter));
                }
            }
            else
            {
                foreach (Refrigerant refrigerant in refrigerants)
                {
                    compressors.AddRange(GetCompressors(refrigerant, project.PowerSupply, project.AvailableCompressorFamilies, project.ModelFilter));
                }
                // In compressor view, models from the project's selected custom families are added
                // on top of the family filter. For example, selected custom families holding
                // indexes {5,7} and {7,9} give {5,7,9} after Distinct, and if 7 already came from
                // the filter, only 5 and 9 remain to add.
                var selectedFamilies = project.GetCustomFamilyIndexes();
                var selectedCustomFamilies = availableCustomFamilies.Where(customFamily => selectedFamilies.Contains(customFamily.ID))
                    .ToList();
                List<int> indexesToAdd = new List<int>();
                foreach (var family in selectedCustomFamilies)
                {
                    indexesToAdd.AddRange(family.BaseModelIndexes);
                }

                indexesToAdd = indexesToAdd.Distinct().ToList();

                //Remove any duplicates
                foreach (var foo in compressors)
                {
                    if (indexesToAdd.Contains(foo.index))
                    {
                        indexesToAdd.Remove(foo.index);
                    }
                }
                // Each remaining index is resolved as a compressor and added only for the
                // refrigerant whose index matches its own, and only when its power supply index
                // matches the project's. Indexes that do not resolve are skipped, and a model is
                // added once per matching entry in the refrigerant list.
                foreach (var refrigerant in refrigerants)
                {
                    foreach (var id in indexesToAdd)
                    {
                        var model = GetBaseModelByIndex(id, false);
                        if (model != null && model.refrigerant.index == refrigerant.index &&
                            model.powerSupply.index == project.PowerSupply.index)
                        {
                            compressors.Add(model);
                        }
                    }
                }
            }

            OpConditions opConditions = project.OperatingConditions;
            foreach (BaseModel compressor in compressors)
            {
                SelectionListCompressor newComp = new SelectionListCompressor(compressor, opConditions);
                // The column set depends on the view, and each row's visibility is set from it
                // before the list is sorted.
                var columns = project.IsCondensingUnitView ? project.CondensingUnitSelectionListDataColumns : project.CompressorSelectionListDataColumns;
                newComp.SetVisibility(columns);
                comp.Add(newComp);

            }

            // Sorted ascending by the chosen column, then reversed for a descending list.
            comp = comp.OrderBy(c => c.GetSortValue(sortColumn)).ToList();
            // OrderBy is stable, so rows with equal sort values keep their collection order;
            // Reverse then flips that tie order as well.
            if (descending)
            {
                comp.Reverse();
            }
            return new SelectionList(comp);
        }

        /// <summary>
        /// Returns 117 for a variable-speed screw compressor and 70 for anything else, including an
        /// index that finds no compressor.
        /// </summary>
        public decimal MaxSpeedHzForCompressorIndex(int index)
        {
            Compressor comp = GetCompressorByIndex(index);
            if (comp != null && comp.isVariableSpeed() && comp.data.comp_typ == CompressorType.SCREW)
            {
                return 117;
            }
            return 70;
        }

        /// <summary>
        /// For a variable-speed screw compressor, returns the largest maxSpeed among the
        /// VariableEnvelope entries for the given loading. Envelopes flagged useRPM are converted
        /// to Hz first; for example, with one envelope at 90 Hz and another in RPM, the RPM value
        /// is converted and the larger of the two wins.
        /// </summary>
        public decimal MaxSpeedHzForCompressorIndex(int index, int loading)
        {
            Compressor comp = GetCompressorByIndex(index);
            if (comp != null && comp.isVariableSpeed() && comp.data.comp_typ == CompressorType.SCREW)
            {
                decimal result = -1;
                List<VariableEnvelope> envelopes = comp.EnvelopeList(loading).OfType<VariableEnvelope>().ToList();
                foreach (VariableEnvelope envelope in envelopes)
                {
                    decimal speedHz = (decimal) envelope.maxSpeed;
                    if (envelope.useRPM)
                    {
                        speedHz = (decimal) UnitConversions.ConvertRpmToHz((double) speedHz, comp.isInverter());
                    }

                    if (speedHz > result)
                    {
                        result = speedHz;
                    }
                }
                // -1 stays only when the loading has no VariableEnvelope at all, and then the
                // fixed 117 is used.
                if (result == -1)
                {
                    result = 117;
                }

                return result;
            }
            return 70;

        }

        #region day/night records
        /// <summary>
        /// Sorted by Name on every read, and each read returns a new list.
        /// </summary>
        public List<DayNightRecord> DayNightRecords
        {
            get
            {
                return RawData.DayNightRecords.OrderBy(d => d.Name).ToList();
            }
        }

        /// <summary>
        /// Equals is an exact, case-sensitive match. The method returns null when no record has
        /// that name.
        /// </summary>
        public DayNightRecord GetDayNightRecordByLocationName(string locationName)
        {
            return RawData.DayNightRecords.Where(d => d.Name.Equals(locationName)).FirstOrDefault();
        }
        #endregion


        /// <summary>
        /// Returns the list object read once at construction, so a change made by one caller is
        /// seen by every later caller.
        /// </summary>
        public List<string[]> GetCurrencyData()
        {
            return Currencies;
        }
    }
}
