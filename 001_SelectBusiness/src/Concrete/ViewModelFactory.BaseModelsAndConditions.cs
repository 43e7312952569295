/*
 * Builds view models for choosing base models and for showing a project's operating conditions and
 * settings. Model lists start from _selectData's standard families, filtered by refrigerant, power
 * supply and model filters, and then gain base models from the user's custom families, skipping
 * any index already in the list. The conditions view model is filled in stages: operating
 * conditions converted into the user's units, then base model details, then refrigerant details.
 * When a CO2 project is transcritical, its conditions are adjusted and, if it has a user, written
 * back through _projectRepository. The data sheet variant reuses that result and replaces the
 * conditions with standard rating values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// Creates models for the view layer to use. 
    /// </summary>
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Gets a list of base models available according to the set of filters passed in:
        /// This list will include base models from the Select Families table
        /// as well as base models from user-inputted custom families.
        /// </summary>
        /// <param name="userId">The logged in user's ID</param>
        /// <param name="familyData">Standard family indexes</param>
        /// <param name="customFamilyData">Custom family GUIDs</param>
        /// <param name="refrigerantIndexes">Refrigerant indexes</param>
        /// <param name="powerSupplyIndex">Power Supply index</param>
        /// <param name="isCondensingUnitView">Whether we're looking for Condensing Units or not</param>
        /// <param name="modelFilterIndex">(Filter Out Models with that will Trip or No)</param>
        public List<BaseModelViewModel> GetAvailableBaseModels(
            Guid userId,
            string familyData,
            string customFamilyData,
            int[] refrigerantIndexes,
            int powerSupplyIndex,
            bool isCondensingUnitView,
            int modelFilterIndex,
            IVisibleFamilies visibleFamilies)
        {
            // Without any refrigerant indexes the whole lookup is skipped, so an empty array
            // returns an empty list even when custom families are given.
            var models = new List<BaseModelViewModel>();
            if (refrigerantIndexes.Length > 0)
            {
                // Entries are comma separated and empty entries are dropped. For example "3,,x,7"
                // gives "3", "x" and "7"; "x" then fails to parse and is skipped, so only families
                // 3 and 7 are looked up.
                var familyIndexes = familyData.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                var families = new List<Family>();
                foreach (var index in familyIndexes)
                {
                    int i = 0;
                    if (int.TryParse(index, out i))
                    {
                        var f = _selectData.GetFamilyByIndex(i);
                        // A family is kept only when the index resolves to a family and
                        // FamilyIsAvailable accepts it for the given visibility settings. Unknown
                        // indexes are skipped without raising an error.
                        if (f != null && FamilyIsAvailable(f, visibleFamilies))
                        {
                            families.Add(f);
                        }
                    }
                }
                // The standard family query runs only when at least one family survived, but
                // custom families below are still searched when none did.
                if (families.Count > 0)
                {
                    // The power supply is resolved once and shared by every refrigerant's query.
                    var powerSupply = _selectData.GetPowerSupplyByIndex(powerSupplyIndex);
                    //Get Base Models in the Select Families Table
                    foreach (int refrigerantId in refrigerantIndexes)
                    {
                        // Each selected refrigerant gets its own query, so with two refrigerants
                        // the results of both queries are added one after the other.
                        var refrigerant = _selectData.GetRefrigerantByIndex(refrigerantId);
                        List<BaseModel> baseModels;
                        if (isCondensingUnitView)
                        {
                            // In this overload the ERP filter is always ErpCompliantModels rather
                            // than a caller-supplied value. modelFilterIndex is cast straight to
                            // ModelFilterOptions; a C# enum cast does not check that the number is
                            // a defined member.
                            baseModels = _selectData.GetCondensingUnits(
                                refrigerant,
                                powerSupply,
                                families.ToArray(),
                                ErpFilterOptions.ErpCompliantModels,
                                (ModelFilterOptions)modelFilterIndex);
                        }
                        else
                        {
                            baseModels = _selectData.GetCompressors(
                                refrigerant,
                                powerSupply,
                                families.ToArray(),
                                (ModelFilterOptions)modelFilterIndex);
                        }
                        // No duplicate check is made among standard family results; de-duplication
                        // applies only to models taken from custom families.
                        foreach (var model in baseModels)
                        {
                            models.Add(GetViewModelForBaseModel(model));
                        }
                    }
                }

                //Get Base models from user's custom families
                var baseModelIndexes = new List<int>();
                // Collects the indexes already listed so that custom families cannot add the same
                // base model a second time.
                foreach (var modelViewModel in models)
                {
                    baseModelIndexes.Add(modelViewModel.Index);
                }
                // Custom family entries are GUID strings split the same way as the family indexes;
                // any entry that fails Guid.TryParse is skipped.
                var customFamilyIndexes = customFamilyData.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                var customFamilies = new List<CustomFamilyModel>();
                foreach (var index in customFamilyIndexes)
                {
                    Guid g;
                    if (Guid.TryParse(index, out g))
                    {
                        var f = _customData.GetCustomFamily(userId, g);
                        // If visibleFamilies.ShowCustomFamilies is false, no custom family is
                        // kept, so only standard family models are returned.
                        if (f != null && visibleFamilies.ShowCustomFamilies)
                        {
                            customFamilies.Add(f);
                        }
                    }
                }
                foreach (var customFamily in customFamilies)
                {
                    foreach (var baseModelId in customFamily.BaseModelIndexes)
                    {
                        //Make sure we haven't already added the base model from a normal family
                        if (!baseModelIndexes.Contains(baseModelId))
                        {
                            // A custom family model is added only if it resolves, its refrigerant
                            // is one of the requested ones and its power supply index equals
                            // powerSupplyIndex. Its index is then recorded, so a model shared by
                            // two custom families appears once.
                            var baseModel = _selectData.GetBaseModelByIndex(baseModelId, false);
                            if (baseModel != null && refrigerantIndexes.Contains(baseModel.refrigerant.index) && baseModel.powerSupply.index == powerSupplyIndex)
                            {
                                models.Add(GetViewModelForBaseModel(baseModel));
                                baseModelIndexes.Add(baseModel.index);
                            }
                        }
                    }
                }
            }
            return models;
        }

        /// <summary>
        /// Returns every non-HLR condensing unit or compressor whose refrigerant and power supply
        /// indexes both match exactly, sorted by display name. No family or model filter is applied
        /// here.
        /// </summary>
        public List<BaseModelViewModel> GetAvailableBaseModels(
            int refrigerantIndex,
            int powerSupplyIndex,
            bool isCondensingUnitView
            )
        {
            var models = new List<BaseModelViewModel>();
            
            var baseModels = new List<BaseModel>();
            if (isCondensingUnitView)
            {
                var condensingUnits = _selectData.CondensingUnits.Where(cu => !cu.isHlr);
                baseModels.AddRange(condensingUnits);
            }
            else
            {
                var compressors = _selectData.Compressors.Where(c => !c.isHlr);
                baseModels.AddRange(compressors);
            }
            foreach (var baseModel in baseModels)
            {
                // Models with no refrigerant or power supply are skipped before their indexes are
                // compared.
                if (baseModel.refrigerant != null &&
                    baseModel.powerSupply != null &&
                    baseModel.refrigerant.index == refrigerantIndex &&
                    baseModel.powerSupply.index == powerSupplyIndex)
                {
                    models.Add(GetViewModelForBaseModel(baseModel));
                }
            }
            // OrderBy keeps the original order for equal names, and ToList returns a new list.
            return models.OrderBy(m => m.Name).ToList();
        }

        /// <summary>
        /// Finds every condensing unit or compressor with the given model name for the requested
        /// power supply. An unknown power supply index yields an empty list.
        /// </summary>
        public List<BaseModelViewModel> GetAlternateVersionsOfModel(string modelName, int powerSupplyIndex, bool isCondensingUnit)
        {
            var models = new List<BaseModelViewModel>();
            var powerSupply = _selectData.GetPowerSupplyByIndex(powerSupplyIndex);
            if (powerSupply != null)
            {

                if (isCondensingUnit)
                {
                    var condensingUnits = _selectData.GetCondensingUnitsByName(modelName, powerSupply);
                    foreach (var condensingUnit in condensingUnits)
                    {
                        models.Add(GetViewModelForBaseModel(condensingUnit));
                    }
                }
                else
                {
                    var compressors = _selectData.GetCompressorsByName(modelName, powerSupply);
                    foreach (var compressor in compressors)
                    {
                        models.Add(GetViewModelForBaseModel(compressor));
                    }
                }
            }
            return models;
        }

        /// <summary>
        /// Resolves the model's name from its index and then runs the name-based lookup. The power
        /// supply passed on is the caller's, not the one the found model has, so other supply
        /// variants of the same name can be returned. If the index is not found, an empty list is
        /// returned.
        /// </summary>
        public List<BaseModelViewModel> GetAlternateVersionsOfModel(int modelIndex, int powerSupplyIndex, bool isCondensingUnit)
        {
            var baseModel = _selectData.GetBaseModelByIndex(modelIndex, isCondensingUnit);
            if (baseModel != null)
            {
                return this.GetAlternateVersionsOfModel(baseModel.modelName, powerSupplyIndex, isCondensingUnit);
            }
            return new List<BaseModelViewModel>();
        }

        /// <summary>
        /// Creates a display list of all measurement units available within the application.
        /// </summary>
        /// <returns></returns>
        public List<MeasurementUnitViewModel> GetAvailableUnits()
        {
            // A new list is built on each call, always with the same three entries in this order:
            // SI, Imperial, KCal.
            return new List<MeasurementUnitViewModel>()
            {
                new MeasurementUnitViewModel() { DisplayName = "S.I.", Units = MeasurementUnits.SI},
                new MeasurementUnitViewModel() {DisplayName = "Imperial", Units= MeasurementUnits.Imperial},
                new MeasurementUnitViewModel() {DisplayName = "KCal", Units = MeasurementUnits.KCal}
            };
        }

        /// <summary>
        /// Gets a list of base models available within the selected refrigerants and power supply of the project provided.
        /// This list will include base models from the Select Families table
        /// as well as base models from user-inputted custom families.
        /// </summary>
        private List<BaseModelViewModel> GetAvailableBaseModelsForProject(ProjectModel project, List<CustomFamilyModel> customFamilies)
        {
            // A null project yields an empty list.
            var models = new List<BaseModelViewModel>();
            if (project != null)
            {
                //Get Base Models in the Select Families Table
                var baseModels = new List<BaseModel>();
                // Uses the project's own stored families, ERP filter and model filter. The
                // compressor branch passes no ERP filter.
                if (project.IsCondensingUnitView)
                {
                    foreach (var refrigerant in project.SelectedRefrigerants)
                    {
                        baseModels.AddRange(_selectData.GetCondensingUnits(
                            refrigerant, 
                            project.PowerSupply, 
                            project.AvailableCondensingUnitFamilies,
                            project.ErpFilter,
                            project.ModelFilter));
                    }
                }
                else
                {
                    foreach (var refrigerant in project.SelectedRefrigerants)
                    {
                        baseModels.AddRange(_selectData.GetCompressors(
                            refrigerant, 
                            project.PowerSupply, 
                            project.AvailableCompressorFamilies,
                            project.ModelFilter));
                    }
                }
                // Every standard model is listed and its index recorded, so the custom family pass
                // below can skip indexes already present.
                var baseModelIndexes = new List<int>();
                foreach (var model in baseModels)
                {
                    models.Add(GetViewModelForBaseModel(model));
                    baseModelIndexes.Add(model.index);
                }

                //Get Base models from user's custom families
                var projectCustomFamilyIndexes = project.GetCustomFamilyIndexes();
                foreach (var customFamily in customFamilies)
                {
                    // Only custom families whose ID the project has selected are used;
                    // customFamilies may hold more families than that.
                    if (projectCustomFamilyIndexes.Contains(customFamily.ID))
                    {
                        foreach (var baseModelId in customFamily.BaseModelIndexes)
                        {
                            //Make sure we haven't already added the base model from a normal family
                            if (!baseModelIndexes.Contains(baseModelId))
                            {
                                var baseModel = _selectData.GetBaseModelByIndex(baseModelId,false);
                                // A custom family model must share the project's power supply
                                // index and match at least one selected refrigerant by index to be
                                // included.
                                if (baseModel != null && baseModel.powerSupply.index == project.PowerSupply.index && project.SelectedRefrigerants.Count(x => x.index == baseModel.refrigerant.index) > 0)
                                {
                                    models.Add(GetViewModelForBaseModel(baseModel));
                                    baseModelIndexes.Add(baseModel.index);
                                }
                            }
                        }
                    }
                }
            }
            return models;
        }

        /// <summary>
        /// Gets a View Model with all of the project's conditions and settings available.
        /// </summary>
        public ConditionsSettingsViewModel GetConditionsSettingsForCurrentProject(Guid userId)
        {
            // The user's stored measurement units decide how the returned values are converted.
            // Building the view model can also update the stored current project when it is
            // transcritical.
            var project = this.GetCurrentProject(userId);
            var user = _userRepository.GetUserDetails(userId);
            return GetConditionsSettingsForProject(project, user.Units);
        }

        /// <summary>
        /// Gets a View Model with the provided project's conditions and settings available.
        /// </summary>
        private ConditionsSettingsViewModel GetConditionsSettingsForProject(ProjectModel project, MeasurementUnits units)
        {
            // A null project returns an empty view model with default values.
            var viewModel = new ConditionsSettingsViewModel();
            if (project != null)
            {
                // opConditions is changed below, and the same object is later given to the base
                // model calculation and the view model fields.
                var opConditions = project.GetCurrentOperationConditions();
                if (project.Refrigerant != null)
                {
                    // Transcritical means a CO2 refrigerant whose condensing point lies above
                    // critical, checked on temperature when useCondTemp is set and on pressure
                    // otherwise. For example, with useCondTemp false, a condensing pressure above
                    // critPress counts; a non-CO2 refrigerant never does.
                    var isTranscrit = (project.Refrigerant.isCO2 &&
                        (opConditions.useCondTemp && opConditions.CondensingTemperature > project.Refrigerant.critTemp ||
                        !opConditions.useCondTemp && opConditions.CondensingPressure > project.Refrigerant.critPress));
                    if (isTranscrit)
                    {
                        viewModel.IsTranscrit = true;
                        //Sanity Check - In some instances, the Condensing Temperature is the only valid unit of measure,
                        //however we need SC as Condensing Pressure and that pressure is set to the default of true/temp.
                        //We need to convert our Condensing Temperature to Condensing Pressure.
                        //All improper/incomplete values should have already been converted upon load/save but just in case
                        //we forgot something we'll double check>
                        if (opConditions.useCondTemp)
                        {
                            opConditions.useCondTemp = false;
                            // Switching to pressure and placing it 0.01 above critPress keeps the
                            // conditions transcritical once the temperature is no longer used. For
                            // example, a critPress of 73.77 gives 73.78.
                            opConditions.CondensingPressure = project.Refrigerant.critPress + 0.01;
                        }

                        // Flags must be set before calculateCycle so the cycle is recalculated
                        // with them. The result is stored on the project and saved only when the
                        // project has a UserId.
                        opConditions.useLiq = true;
                        opConditions.calculateCycle(project.Refrigerant);
                        project.OperatingConditions = opConditions;
                        if (project.UserId != null)
                        {
                            _projectRepository.UpdateCurrentProject(project, project.UserId.Value);
                        }
                    }
                }
                // Converts the SI operating conditions into the requested units before anything
                // else is added.
                SetConditionsSettingsFromOpConds(ref viewModel, opConditions, units);

                viewModel.IsCondensingUnitView = project.IsCondensingUnitView;
                viewModel.BaseModelIndex = project.BaseModelIndex;
                // The label defaults to compressor speed and switches to drive frequency only for
                // a base model whose family category value is between 10 and 19 inclusive.
                viewModel.SpeedLabelKey = SpeedLabel.CompressorSpeed;
                // Stays false unless a base model is found, and it changes how Hz values are
                // converted to rpm below.
                bool inverter = false;
                if (project.BaseModelIndex != null)
                {
                    var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
                    if (baseModel != null)
                    {
                        // The calculation runs on the current operating conditions using the
                        // product class that matches the view.
                        baseModel.calculate(opConditions, project.IsCondensingUnitView ? ProductClass.CondUnit : ProductClass.Compressor);
                        if (baseModel.family.CategoryValue >= 10 && baseModel.family.CategoryValue <= 19)
                        {
                            viewModel.SpeedLabelKey = SpeedLabel.DriveFrequency;
                        }
                        if (project.IsCondensingUnitView)
                        {
                            // In condensing unit view the base model is cast to CondensingUnit; it
                            // counts as ERP compliant when SeprStatus is above zero.
                            viewModel.IsErpCompliant = ((CondensingUnit)baseModel).SeprStatus > 0;
                        }
                        inverter = baseModel.isInverter();
                    }
                    // Called whenever a base model index is set, even if the lookup returned null;
                    // that method then leaves the Asercom envelope flag false.
                    SetConditionsSettingsFromBaseModel(
                        ref viewModel,
                        baseModel,
                        project.UseMidPointForGlide,
                        opConditions
                        );
                
                }
                viewModel.ValidForAsercomPreset = project.ValidForAsercomPreset;
                viewModel.DayElectricityCost = project.DayElectricityCost ?? 0;
                viewModel.NightElectricityCost = project.NightElectricityCost ?? 0;
                viewModel.ModelFilterIndex = project.ModelFilterIndex;
                viewModel.ErpFilterIndex = project.ErpFilterIndex;
                viewModel.IsManualSelection = project.ManualSelection;
                viewModel.IsAHRI = project.ARISelected;
                // A missing requirement becomes 0 before it is converted from SI capacity into the
                // user's units.
                viewModel.Requirement = UnitConversions.ConvertFromSI(project.Requirement ?? 0, Params.Capacity, units);
                viewModel.RpmSpeed = UnitConversions.ConvertHzToRpm(project.SpeedHz ?? 0, inverter);
                viewModel.SpeedHz = project.SpeedHz ?? 0;
                viewModel.SpeedTypeIndex = project.SpeedTypeIndex;
                if (!viewModel.IsCondensingUnitView)
                {
                    // CompressorIndex is filled by SetConditionsSettingsFromBaseModel. When it was
                    // never set, GetValueOrDefault passes 0 to the maximum speed lookup.
                    viewModel.MaxSpeedHz = (double)_selectData.MaxSpeedHzForCompressorIndex(viewModel.CompressorIndex.GetValueOrDefault(), opConditions.percentLoaded);
                }
                else
                {
                    // Condensing units always get this fixed maximum speed instead of a
                    // per-compressor lookup.
                    viewModel.MaxSpeedHz = 70;
                }
                // Converted after MaxSpeedHz is chosen, using the same inverter flag as RpmSpeed.
                viewModel.MaxSpeedRpm = UnitConversions.ConvertHzToRpm(viewModel.MaxSpeedHz, inverter);
                viewModel.PercentLoaded = project.PercentLoaded;
                viewModel.PowerFrequency = project.PowerFrequency;
                viewModel.PowerSupplyIndex = project.PowerSupplyIndex;
                if (project.PowerSupply != null)
                {
                    viewModel.PowerSupplyName = project.PowerSupply.ToString();
                }
                // True when the project holds at least one standard family; custom families are
                // not counted.
                viewModel.FamiliesAreSelected = project.Families.Length > 0;
                // The primary refrigerant is the project's own refrigerant when an index is set;
                // otherwise it is the first selected refrigerant, and if neither exists
                // PrimaryRefrigerant is left unset.
                if (project.RefrigerantIndex != null)
                {
                    this.SetConditionsSettingsFromRefrigerant(ref viewModel, project.Refrigerant);
                }
                else if (project.SelectedRefrigerants.Count > 0)
                {
                    this.SetConditionsSettingsFromRefrigerant(ref viewModel, project.SelectedRefrigerants[0]);
                }
                viewModel.UseMidPoint = project.UseMidPointForGlide;
                // Each preset check is made separately against the project in the user's units, so
                // more than one of these flags can be true.
                viewModel.MatchesHighTempPresets = _projectManager.IsHighTempDefaults(project, units);
                viewModel.MatchesMedTempPresets = _projectManager.IsMedTempDefaults(project, units);
                viewModel.MatchesLowTempPresets = _projectManager.IsLowTempDefaults(project, units);
                // Each unit label is looked up for the user's units, with the SI label given as
                // the third argument.
                viewModel.TemperatureUnit = UnitConversions.GetUnitForParam(Params.CondTemp, units, "&deg;C");
                viewModel.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");
                viewModel.PressureUnit = UnitConversions.GetUnitForParam(Params.EvapPressure, units, "bar");
                viewModel.CapacityUnit = UnitConversions.GetUnitForParam(Params.Capacity, units, "kW");
                // Adds every selected refrigerant index and joins the names with ", ", for example
                // "A, B" for two refrigerants, without a trailing separator.
                var refrigerantNames = new StringBuilder();
                foreach (var refrigerant in project.SelectedRefrigerants)
                {
                    viewModel.SelectedRefrigerantIndexes.Add(refrigerant.index);
                    if (refrigerantNames.Length > 0) refrigerantNames.Append(", ");
                    refrigerantNames.Append(refrigerant.name);
                }
                viewModel.RefrigerantNames = refrigerantNames.ToString();
                // Without a stored location, the first day/night record's name is shown. If there
                // are no records, the null location is kept.
                if (project.Location == null && this._selectData.DayNightRecords.Count > 0)
                {
                    viewModel.Location = this._selectData.DayNightRecords[0].Name;
                }
                else
                {
                    viewModel.Location = project.Location;
                }
                // A project without a currency is shown as "EUR".
                viewModel.Currency = project.Currency ?? "EUR";
            }
            return viewModel;
        }

        /// <summary>
        /// Gets a View Model with all of the project's conditions and settings available, at standard conditions.
        /// </summary>
        public ConditionsSettingsViewModel GetDataSheetConditionsSettingsForCurrentProject(Guid userId, bool isAhri)
        {
            // The user's units are used for the final conversion, while the standard condition
            // calculation itself runs in SI.
            var user = _userRepository.GetUserDetails(userId);
            return this.GetDataSheetConditionsSettingsForProject(GetCurrentProject(userId), isAhri, user.Units);
        }

        /// <summary>
        /// Sets the SC/SH and other settings to standard values as defined by Select.
        /// </summary>
        private void SetOpCondsToStandardConditions(ref OpConditions opConditions, int stdCond, bool isAhri, bool isCO2)
        {
            // Only the first decimal digit of stdCond is kept; for example 21 becomes 2 and 4
            // stays 4. Values whose first digit is not 1, 2 or 4 leave opConditions unchanged,
            // except the AHRI CO2 branch, which ignores stdCond.
            stdCond = int.Parse(stdCond.ToString().Substring(0, 1));
            if (isAhri)
            {
                //AHRI Standards
                if (isCO2)
                {
                    opConditions.useLiq = false;
                    opConditions.useSGR = false;
                    opConditions.Subcooling = 0;
                    opConditions.Superheat = 11;
                }
                else
                {
                    // Standard 1 fixes the suction gas return temperature instead of superheat,
                    // and subcooling is zero.
                    if (stdCond == 1)
                    {
                        opConditions.useLiq = false;
                        opConditions.useSGR = true;
                        opConditions.Subcooling = 0;
                        opConditions.SuctionGasReturnTemperature = 18;
                    }
                    else if (stdCond == 2 || stdCond == 4)
                    {
                        // Standards 2 and 4 share one setting: superheat plus 8 K subcooling under
                        // AHRI.
                        opConditions.useLiq = false;
                        opConditions.useSGR = false;
                        opConditions.Subcooling = 8;
                        opConditions.Superheat = 11;
                    }
                }
            }
            else
            {
                //International Standards
                if (isCO2)
                {
                    // International CO2 standard 1 uses superheat with no subcooling.
                    if (stdCond == 1)
                    {
                        opConditions.useLiq = false;
                        opConditions.useSGR = false;
                        opConditions.Subcooling = 0;
                        opConditions.Superheat = 10;
                    }
                    else if (stdCond == 2 || stdCond == 4)
                    {
                        // Standards 2 and 4 for CO2 fix the gas cooler outlet temperature through
                        // useLiq rather than subcooling.
                        opConditions.useLiq = true;
                        opConditions.useSGR = false;
                        opConditions.CoolGasTemperature = 35;
                        opConditions.Superheat = 10;
                    }
                }
                else
                {
                    // International non-CO2 standard 1 matches the AHRI case but with a return gas
                    // temperature of 20 instead of 18.
                    if (stdCond == 1)
                    {
                        opConditions.useLiq = false;
                        opConditions.useSGR = true;
                        opConditions.Subcooling = 0;
                        opConditions.SuctionGasReturnTemperature = 20;
                    }
                    else if (stdCond == 2 || stdCond == 4)
                    {
                        // Standards 2 and 4 use superheat with zero subcooling.
                        opConditions.useLiq = false;
                        opConditions.useSGR = false;
                        opConditions.Subcooling = 0;
                        opConditions.Superheat = 10;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a View Model with the provided project's conditions and settings available, at standard conditions.
        /// </summary>
        private ConditionsSettingsViewModel GetDataSheetConditionsSettingsForProject(ProjectModel project, bool isAhri, MeasurementUnits units)
        {
            var viewModel = new ConditionsSettingsViewModel();
            if (project != null)
            {
                // The base model is resolved with the project's view type, and it supplies both
                // the standard code and the refrigerant for the cycle.
                var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
                // Filled in SI first, so that every field not overwritten below keeps the
                // project's settings. The fields set from opConditions are then replaced in the
                // user's units.
                viewModel = GetConditionsSettingsForProject(project, MeasurementUnits.SI);
                var opConditions = project.GetCurrentOperationConditions();
                // Turning off the advanced view and setting useAll makes UsefulSuperheat equal
                // Superheat once the values are copied.
                opConditions.advanced = false;
                opConditions.useAll = true;
                // The CO2 flag comes from the project's refrigerant, or the base model's when the
                // project has none, but the cycle below is calculated with the base model's refrigerant.
                if (baseModel != null)
                {
                    SetOpCondsToStandardConditions(ref opConditions, baseModel.stdCond, isAhri, (project.Refrigerant ?? baseModel.refrigerant).isCO2);
                    opConditions.calculateCycle(baseModel.refrigerant);
                }
                // When the base model was not found, the project's conditions are copied without
                // standard values or a recalculated cycle.
                SetConditionsSettingsFromOpConds(ref viewModel, opConditions, units);

                viewModel.DayElectricityCost = project.DayElectricityCost ?? 0;
                viewModel.NightElectricityCost = project.NightElectricityCost ?? 0;
                // Data sheet values always use 50 Hz and full load, whatever the project stores.
                viewModel.SpeedHz = 50;
                viewModel.PercentLoaded = 100;
                viewModel.TemperatureUnit = UnitConversions.GetUnitForParam(Params.CondTemp, units, "&deg;C");
                viewModel.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");
                viewModel.PressureUnit = UnitConversions.GetUnitForParam(Params.EvapPressure, units, "bar");
                viewModel.CapacityUnit = UnitConversions.GetUnitForParam(Params.Capacity, units, "kW");
            }
            return viewModel;
        }

        /// <summary>
        /// Puts the Operating Conditions from a project into its appropriate spot within the ViewModel provided.
        /// </summary>
        private void SetConditionsSettingsFromOpConds(ref ConditionsSettingsViewModel viewModel, OpConditions opConditions, MeasurementUnits units)
        {
            // Temperatures are converted as condensing temperatures, both pressures as evaporating
            // pressures, and temperature differences as TempDiff, so the same unit rule applies to
            // every value of one kind.
            viewModel.Ambient = UnitConversions.ConvertFromSI(opConditions.ambient, Params.CondTemp, units);
            viewModel.CondensingPressure = UnitConversions.ConvertFromSI(opConditions.CondensingPressure, Params.EvapPressure, units);
            viewModel.CondensingTemp = UnitConversions.ConvertFromSI(opConditions.CondensingTemperature, Params.CondTemp, units);
            viewModel.CondIsTemp = opConditions.useCondTemp;
            viewModel.CoolGasTemp = UnitConversions.ConvertFromSI(opConditions.CoolGasTemperature, Params.CondTemp, units);
            viewModel.EvapIsTemp = opConditions.useEvapTemp;
            viewModel.EvaporatingPressure = UnitConversions.ConvertFromSI(opConditions.EvaporatingPressure, Params.EvapPressure, units);
            viewModel.EvaporatingTemp = UnitConversions.ConvertFromSI(opConditions.EvaporatingTemperature, Params.CondTemp, units);
            viewModel.LiquidTemp = UnitConversions.ConvertFromSI(opConditions.LiquidTemperature, Params.CondTemp, units);
            viewModel.SGR = UnitConversions.ConvertFromSI(opConditions.SuctionGasReturnTemperature, Params.CondTemp, units);
            viewModel.Subcooling = UnitConversions.ConvertFromSI(opConditions.Subcooling, Params.TempDiff, units);
            viewModel.Superheat = UnitConversions.ConvertFromSI(opConditions.Superheat, Params.TempDiff, units);
            viewModel.EvapSuperheat = UnitConversions.ConvertFromSI(opConditions.EvapSuperheat, Params.TempDiff, units);
            viewModel.UseLiq = opConditions.useLiq;
            viewModel.UseSgr = opConditions.useSGR;
            viewModel.UseUsefulSuperheat = opConditions.useAll;
            // With useAll set, useful superheat copies the already converted superheat, or 0 when
            // Superheat is null, instead of converting its own value.
            if (opConditions.useAll)
            {
                viewModel.UsefulSuperheat = viewModel.Superheat.GetValueOrDefault();
            }
            else
            {
                viewModel.UsefulSuperheat = UnitConversions.ConvertFromSI(opConditions.UsefulSuperheat, Params.TempDiff, units);
            }
            viewModel.SystemView = opConditions.advanced;
            // These line and pressure values are copied as stored, without unit conversion.
            viewModel.SuctionLinePd = opConditions.slpd;
            viewModel.DischargeLinePd = opConditions.dlpd;
            viewModel.LiquidLineTempRise = opConditions.heatgain;
            viewModel.SuctionPressure = opConditions.pressSuc;
            viewModel.DischargePressure = opConditions.pressDis;
        }

        /// <summary>
        /// Puts the Base Model from a project into its appropriate spot within the ViewModel provided.
        /// </summary>
        private void SetConditionsSettingsFromBaseModel(ref ConditionsSettingsViewModel viewModel, BaseModel baseModel, bool useMidPointForGlide, OpConditions opConditions)
        {
            // Reset first so the flag stays false when there is no base model or no compressor.
            viewModel.OpCondsInAsercomEnvelope = false;
            viewModel.BaseModel = GetViewModelForBaseModel(baseModel);
            if (baseModel != null)
            {
                viewModel.BaseModelName = baseModel.modelName;
                // For a condensing unit this looks up the compressor it is built on; for a
                // compressor the second argument is false.
                var compressor = _selectData.BaseModelCompressor(baseModel, (baseModel is CondensingUnit));
                if (baseModel is CondensingUnit)
                {
                    viewModel.CondensingUnitIndex = ((CondensingUnit)baseModel).index;
                    viewModel.CondensingUnitName = ((CondensingUnit)baseModel).modelName;
                }
                if (compressor != null)
                {
                    viewModel.CompressorIndex = compressor.index;
                    viewModel.CompressorName = compressor.modelName;
                    if (baseModel is CondensingUnit)
                    {
                        // A certified condensing unit can use the Asercom preset when its
                        // compressor has an envelope for the current load. A compressor view
                        // instead needs both the model and the compressor to be certified.
                        viewModel.AsercomPresetAvailable = baseModel.isCert() && compressor.GetAsercomEnvelope(opConditions.percentLoaded) != null;
                    }
                    else
                    {
                        viewModel.AsercomPresetAvailable = baseModel.isCert() && compressor.isCert();
                    }
                    // The envelope for the current percent loaded decides whether the conditions
                    // lie inside it.
                    var asercomEnvelope = compressor.GetAsercomEnvelope(opConditions.percentLoaded);
                    viewModel.OpCondsInAsercomEnvelope = OpCondsInAsercomEnvelope(asercomEnvelope,baseModel, opConditions);
                }
            }
        }

        /// <summary>
        /// Returns false when there is no envelope or base model. Otherwise the condensing point
        /// and evaporating temperature are tested against the envelope, and the result is true only
        /// when inside returns ErrorCode.NoError.
        /// </summary>
        private bool OpCondsInAsercomEnvelope(Envelope asercomEnvelope, BaseModel baseModel, OpConditions opConditions)
        {
            if (asercomEnvelope != null && baseModel != null)
            {
                if (opConditions.isTranscrit(baseModel.refrigerant))
                {
                    // Transcritical conditions are tested on condensing pressure; a condensing
                    // unit supplies its own calculated value, while a compressor uses the
                    // operating conditions.
                    double condPressure = baseModel is CondensingUnit ? ((CondensingUnit)baseModel).getValue(Params.CondPressure) : opConditions.CondensingPressure;
                    return asercomEnvelope.inside(condPressure, opConditions.EvaporatingTemperature, baseModel.refrigerant.glide) == ErrorCode.NoError;
                }
                else
                {
                    // Below critical, condensing temperature is used, chosen by the same
                    // unit-or-conditions rule as the pressure.
                    double condTemp = baseModel is CondensingUnit ? ((CondensingUnit)baseModel).getValue(Params.CondTemp) : opConditions.CondensingTemperature;
                    return asercomEnvelope.inside(condTemp, opConditions.EvaporatingTemperature, baseModel.refrigerant.glide) == ErrorCode.NoError;
                }
            }
            return false; 
        }

        /// <summary>
        /// Puts the primary refrigerant from a project into its appropriate spot within the ViewModel provided.
        /// </summary>
        private void SetConditionsSettingsFromRefrigerant(ref ConditionsSettingsViewModel viewModel, Refrigerant refrigerant)
        {
            // A new view model replaces any earlier PrimaryRefrigerant, so a second call leaves
            // only the last refrigerant.
            viewModel.PrimaryRefrigerant = new RefrigerantViewModel();
            viewModel.PrimaryRefrigerant.Index = refrigerant.index;
            viewModel.PrimaryRefrigerant.Name = refrigerant.name;
            viewModel.PrimaryRefrigerant.IsCO2 = refrigerant.isCO2;
            // Glide is reported for every glide value whose string form is not "N".
            viewModel.PrimaryRefrigerant.IsGlide = refrigerant.glide.ToString() != "N";
            viewModel.PrimaryRefrigerant.CritPress = refrigerant.critPress;
            viewModel.PrimaryRefrigerant.CritTemp = refrigerant.critTemp;
        }

        /// <summary>
        /// Gets a view model containing all possible options of system configurations.
        /// </summary>
        public FamilyOptionsViewModel GetFamilyOptions()
        {
            var familiesViewModel = new FamilyOptionsViewModel();

            // One FamilyViewModel is added for each family, in _selectData's order.
            foreach (var family in _selectData.Families)
            {
                var familyViewModel = new FamilyViewModel();
                familyViewModel.Index = family.index;
                familyViewModel.Name = family.name;
                familyViewModel.CategoryType = family.CategoryType;
                familyViewModel.FamilyKind = family.FamilyKind;
                familyViewModel.SetIndex = family.SetIndex;
                // For HLR Compressors, we'll need to do the checking so we can respond appropriately.
                if (family.FamilyKind == FamilyKind.Compressor && family.SetIndex == 10)
                {
                    familyViewModel.IsUniqueSelection = true;
                    familyViewModel.IsHlr = true;
                }
                familiesViewModel.AllFamilies.Add(familyViewModel);
            }
            // These steps run after AllFamilies is complete, in this order, each working on the
            // same view model by reference.
            SetUpFamilyLists(ref familiesViewModel);
            SplitOutScrollTypes(ref familiesViewModel);
            SplitOutSemiHermeticTypes(ref familiesViewModel);
            SplitOutUnitTypes(ref familiesViewModel);
            return familiesViewModel;
        }
    }
}
