/*
 * Turns selection data into view models for base models, family options, compressor packs and
 * operating envelopes. The public methods take a user id, load that user's current project through
 * GetCurrentProject, and pass it to private builders that read from _selectData.
 * GetViewModelForBaseModel fills the flags, application-range code and documentation URL for one
 * compressor or condensing unit. The pack builder runs once per selected refrigerant and the
 * caller keeps the smallest pack that meets the required capacity. The envelope builder works out
 * a test point from the operating conditions, then collects drawable envelopes, graph bounds and
 * whether that point falls inside any of them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using SelectConfiguration;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Looks the model up by index in either the condensing-unit or the compressor data, then
        /// converts it. A failed lookup still returns a view model, because
        /// GetViewModelForBaseModel returns an empty one when given null.
        /// </summary>
        public BaseModelViewModel GetBaseModel(int index, bool isCondensingUnit)
        {
            return GetViewModelForBaseModel(_selectData.GetBaseModelByIndex(index, isCondensingUnit));
        }

        #region Private methods to help create base models for selection

        /// <summary>
        /// Maps a numeric application range to a short code, for example 6 gives "MT" and 8 gives
        /// "HP"; any value not listed, such as 5, gives an empty string.
        /// </summary>
        private string GetAppRange(int appRange)
        {
            var range = String.Empty;

            switch (appRange)
            {
                case 4: range = "AC"; break;
                case 8: range = "HP"; break;
                case 1: range = "LT"; break;
                case 2:
                case 3:
                case 6:
                case 9: range = "MT"; break;
            }

            return range;
        }

        /// <summary>
        /// Builds a documentation query string whose base comes from a configuration setting picked
        /// by model type and family category. The section is "c" for compressors and "u" for
        /// condensing units, so the result reads as
        /// setting&amp;prodid=index&amp;prod=c&amp;ar=MT&amp;title=name.
        /// </summary>
        private string GetDocumentationURL(BaseModel baseModel, string appRange)
        {
            var documentKey = String.Empty;
            var section = String.Empty;
            // Category values 10 to 19 all share the semi-hermetic key, which matches the range
            // that GetViewModelForBaseModel uses for IsSemi.
            if (baseModel is Compressor)
            {
                section = "c";
                switch (baseModel.family.CategoryValue)
                {
                    case 1: documentKey = "DocumentationLinkScrollAc"; break;
                    case 2: documentKey = "DocumentationLinkScrollRef"; break;
                    case 3: documentKey = "DocumentationLinkScrollHeating"; break;
                    case 8: documentKey = "DocumentationLinkOthers"; break;
                    case 9: documentKey = "DocumentationLinkCompetitors"; break;
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                        documentKey = "DocumentationLinkSemiHermetic"; break;
                }
            }

            // This check runs separately from the compressor check, so a model that is neither
            // type leaves both documentKey and section at their initial values.
            if (baseModel is CondensingUnit)
            {
                section = "u";
                switch (baseModel.family.CategoryValue)
                {
                    case 1:
                        documentKey = "DocumentationLinkUnitsIndoorScroll";
                        break;
                    // In category 11, family indexes 30 and 33 take the ZX key and every other
                    // index takes the OM key. In category 12, those two indexes leave documentKey
                    // unset.
                    case 11:
                        if (baseModel.family.index == 30 || baseModel.family.index == 33)
                            documentKey = "DocumentationLinkUnitsOutdoorEazyCoolZX";
                        else
                            documentKey = "DocumentationLinkUnitsOutdoorEazyCoolOM";
                        break;
                    case 12:
                        if (!(baseModel.family.index == 30 || baseModel.family.index == 33))
                            documentKey = "DocumentationLinkUnitsOutdoorEazyCoolOM";
                        break;
                    case 21:
                        documentKey = "DocumentationLinkUnitsIndoorSemis";
                        break;
                    case 102: documentKey = "DocumentationLinkUnitsHLR"; break;
                }
            }

            // The key and section are worked out first, but competitor and other categories get no
            // URL at all, whatever model type they belong to.
            if (baseModel.family.CategoryType == CategoryType.Competitor || baseModel.family.CategoryType == CategoryType.Other)
                return String.Empty;

            return String.Format("{0}&prodid={1}&prod={2}&ar={3}&title={4}",
                Config.GetSetting(documentKey), baseModel.index, section, appRange, baseModel.modelName);
        }

        /// <summary>
        /// Copies shared fields, then the type-specific flags. Anything that is not a Compressor is
        /// cast to CondensingUnit and takes its application range and EVI flag from the unit's
        /// compressor. Last, it adds the documentation URL, which needs ApplicationRange to be set
        /// before it runs.
        /// </summary>
        private BaseModelViewModel GetViewModelForBaseModel(BaseModel baseModel)
        {
            var result = new BaseModelViewModel();
            if (baseModel != null)
            {
                result.Name = baseModel.modelName;
                result.Index = baseModel.index;
                result.Brand = baseModel.family.brand.ToString();
                if (baseModel is Compressor)
                {
                    var compressor = (Compressor)baseModel;
                    result.FamilyType = compressor.family.CategoryType.ToString();
                    result.IsDigital = compressor.isDigital();
                    result.IsVariableSpeed = compressor.isVariableSpeed();
                    result.IsVapourInjection = compressor.isEVI();
                    // GetAppRange may return an empty string here. That empty value is also what
                    // goes into the documentation URL's ar parameter.
                    result.ApplicationRange = GetAppRange(compressor.appRange);
                }
                else
                {
                    var cond = (CondensingUnit)baseModel;
                    result.ApplicationRange = GetAppRange(cond.comp.appRange);
                    result.FamilyType = String.Empty;
                    result.IsDigital = false;
                    result.IsVariableSpeed = false;
                    result.IsVapourInjection = cond.comp.isEVI();
                    // Condensing units report digital and variable speed as false. ERP compliance
                    // is true for any SeprStatus above zero.
                    result.IsErpCompliant = cond.SeprStatus > 0;
                    result.IsCo2Unit = cond.Type == CuType.CO2;
                }
                result.IsCert = baseModel.isCert();
                result.IsHLR = baseModel.isHlr;
                result.DocumentationURL = GetDocumentationURL(baseModel, result.ApplicationRange);
                result.SparePartsKey = baseModel.SparePartsKey;
                // Inclusive range, so category 10 and category 19 both count as semi-hermetic.
                result.IsSemi = (baseModel.family.CategoryValue >= 10 && baseModel.family.CategoryValue <= 19);
                // Refrigerant stays unset when the model has none. PowerSupplyIndex below reads
                // powerSupply with no null check.
                if (baseModel.refrigerant != null)
                {
                    result.Refrigerant = GetViewModelForRefrigerant(baseModel.refrigerant);
                }
                result.PowerSupplyIndex = baseModel.powerSupply.index;
                result.IsInverter = baseModel.isInverter();
            }
            return result;
        }

        /// <summary>
        /// Sorts AllFamilies into the section lists by kind and SetIndex. The SplitOut methods read
        /// the lists filled here, so this must run first.
        /// </summary>
        private void SetUpFamilyLists(ref FamilyOptionsViewModel viewModel)
        {
            foreach (var family in viewModel.AllFamilies)
            {
                if (family.FamilyKind != FamilyKind.CondensingUnit)
                {
                    // Compressor families with SetIndex 10 go to UnitScrollFamilies, the same list
                    // as condensing-unit families with SetIndex 0. A SetIndex that no case lists
                    // leaves the family out of every section.
                    switch (family.SetIndex)
                    {
                        case 0: viewModel.ScrollFamilies.Add(family); break;
                        case 1: viewModel.SemiFamilies.Add(family); break;
                        case 10: viewModel.UnitScrollFamilies.Add(family); break;
                    }
                }
                else
                {
                    switch (family.SetIndex)
                    {
                        case 0: viewModel.UnitScrollFamilies.Add(family); break;
                        case 1: viewModel.UnitEasyCoolFamilies.Add(family); break;
                        case 2: viewModel.UnitDwmFamilies.Add(family); break;
                    }
                }
            }
        }

        /// <summary>
        /// Splits each unit section by category type. A default branch catches every other type, so
        /// each family in these three lists lands in exactly one sub-list.
        /// </summary>
        private void SplitOutUnitTypes(ref FamilyOptionsViewModel viewModel)
        {
            foreach (var family in viewModel.UnitScrollFamilies)
            {
                switch (family.CategoryType)
                {
                    case CategoryType.Indoor: viewModel.UnitScrollIndoorFamilies.Add(family); break;
                    case CategoryType.HLR: viewModel.UnitScrollHLRFamilies.Add(family); break;
                    default: viewModel.UnitScrollOtherFamilies.Add(family); break;
                }
            }
            foreach (var family in viewModel.UnitEasyCoolFamilies)
            {
                switch (family.CategoryType)
                {
                    case CategoryType.Outdoor: viewModel.UnitEazyCoolOutdoorFamilies.Add(family); break;
                    case CategoryType.OutdoorNetwork: viewModel.UnitEazyCoolOutdoorNetworkFamilies.Add(family); break;
                    default: viewModel.UnitEazyCoolOtherFamilies.Add(family); break;
                }
            }
            foreach (var family in viewModel.UnitDwmFamilies)
            {
                switch (family.CategoryType)
                {
                    case CategoryType.Indoor: viewModel.UnitSemiIndoorFamilies.Add(family); break;
                    default: viewModel.UnitSemiOtherFamilies.Add(family); break;
                }
            }
        }

        /// <summary>
        /// There is no default branch here, so a scroll family whose category type is not one of
        /// these five goes into no sub-list.
        /// </summary>
        private void SplitOutScrollTypes(ref FamilyOptionsViewModel viewModel)
        {
            foreach (var family in viewModel.ScrollFamilies)
            {
                switch (family.CategoryType)
                {
                    case CategoryType.AirCon: viewModel.ScrollAcFamilies.Add(family); break;
                    case CategoryType.Refrigeration: viewModel.ScrollRefrigFamilies.Add(family); break;
                    case CategoryType.Heating: viewModel.ScrollHeatFamilies.Add(family); break;
                    case CategoryType.Competitor: viewModel.ScrollCompetitorFamilies.Add(family); break;
                    case CategoryType.Other: viewModel.ScrollOtherFamilies.Add(family); break;
                }
            }
        }

        /// <summary>
        /// As with scrolls, a semi-hermetic family whose category type is not listed is dropped
        /// from every sub-list.
        /// </summary>
        private void SplitOutSemiHermeticTypes(ref FamilyOptionsViewModel viewModel)
        {
            foreach (var family in viewModel.SemiFamilies)
            {
                switch (family.CategoryType)
                {
                    case CategoryType.Stream: viewModel.SemiHermeticStreamFamilies.Add(family); break;
                    case CategoryType.Valrerix: viewModel.SemiHermeticValrerixFamilies.Add(family); break;
                    case CategoryType.ServiceCompressor: viewModel.SemiHermeticSCFamilies.Add(family); break;
                    case CategoryType.PreviousGen: viewModel.SemiHermeticPreviousGenFamilies.Add(family); break;
                    case CategoryType.Competitor: viewModel.SemiHermeticCompetitorFamilies.Add(family); break;
                    case CategoryType.Other: viewModel.SemiHermeticOtherFamilies.Add(family); break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the project's visibility toggles and family selections, with no dependence on
        /// any selected model.
        /// </summary>
        public FamilySettingsViewModel GetFamilySettingsForCurrentProject(Guid userId)
        {
            var project = GetCurrentProject(userId);
            return GetFamilySettingsForProject(project);
        }

        public BaseModelViewModel GetSelectedBaseModelForCurrentProject(Guid userId)
        {
            var project = GetCurrentProject(userId);
            return GetSelectedBaseModelForProject(project);
        }

        /// <summary>
        /// A project with no base model index asks for index 0.
        /// </summary>
        private BaseModelViewModel GetSelectedBaseModelForProject(ProjectModel project)
        {
            return GetBaseModel(project.BaseModelIndex ?? 0, project.IsCondensingUnitView);
        }

        /// <summary>
        /// Copies each Show flag from the project. The top-level section flags are not taken from
        /// the project.
        /// </summary>
        private FamilySettingsViewModel GetFamilySettingsForProject(ProjectModel project)
        {
            var result = new FamilySettingsViewModel();

            result.IsCondensingUnitView = project.IsCondensingUnitView;

            //Settings
            result.ShowScrollAirCon = project.ShowScrollAirCon;
            result.ShowScrollHeating = project.ShowScrollHeating;
            result.ShowScrollRefrigeration = project.ShowScrollRefrigeration;
            result.ShowScrollCompetitors = project.ShowScrollCompetitors;
            result.ShowScrollOthers = project.ShowScrollOthers;
            result.ShowSemiHermeticStream = project.ShowSemiHermeticStream;
            result.ShowSemiHermeticValrerix = project.ShowSemiHermeticValrerix;
            result.ShowSemiHermeticSC = project.ShowSemiHermeticSC;
            result.ShowSemiHermeticPreviousGen = project.ShowSemiHermeticPreviousGen;
            result.ShowSemiHermeticCompetitors = project.ShowSemiHermeticCompetitors;
            result.ShowSemiHermeticOthers = project.ShowSemiHermeticOthers;

            // Always true, so no project can hide a whole compressor or unit section. Only the
            // sub-category flags copied above and below vary.
            result.ShowScrolls = true;
            result.ShowSemiHermetics = true;

            result.ShowCondensingUnitDWM = true;
            result.ShowCondensingUnitEasyCool = true;
            result.ShowCondensingUnitScroll = true;
            result.ShowUnitEazyCoolOther = project.ShowUnitEazyCoolOther;
            result.ShowUnitEazyCoolOutdoor = project.ShowUnitEazyCoolOutdoor;
            result.ShowUnitEazyCoolOutdoorNetwork = project.ShowUnitEazyCoolOutdoorNetwork;
            result.ShowUnitScrollHLR = project.ShowUnitScrollHLR;
            result.ShowUnitScrollIndoor = project.ShowUnitScrollIndoor;
            result.ShowUnitScrollOther = project.ShowUnitScrollOther;
            result.ShowUnitSemiIndoor = project.ShowUnitSemiIndoor;
            result.ShowUnitSemiOther = project.ShowUnitSemiOther;

            //Selected
            foreach (var family in project.Families)
            {
                // Keeps only the indexes, in the order the project lists its families.
                result.SelectedFamilyIndexes.Add(family.index);
            }

            result.ShowCustomFamilies = project.ShowCustomFamilies;
            result.SelectedCustomFamilyIndexes = project.GetCustomFamilyIndexes();

            return result;
        }

        /// <summary>
        /// Builds one pack per selected refrigerant and keeps the smallest one whose total capacity
        /// reaches requiredCapacity. With totals of 8, 12 and 15 and a requirement of 10, it
        /// returns 12. With a requirement of 20, none qualify and it returns 15.
        /// </summary>
        public PackViewModel GetPackForCurrentProject(Guid userId, double requiredCapacity, double minCapacity, int numberOfCompressors, int numberOfModels)
        {
            var user = _userRepository.GetUserDetails(userId);
            var project = GetCurrentProject(userId);
            var packs = new List<PackViewModel>();

            // Every call receives the user's measurement units, so the capacities passed in here
            // are read in those units rather than in SI.
            foreach (var refrigerant in project.SelectedRefrigerants)
            {
                packs.Add(GetPackForProject(project, refrigerant, requiredCapacity, minCapacity, numberOfCompressors, numberOfModels, user.Units));
            }

            var result = packs.Where(p => p.TotalPackageCapacity >= requiredCapacity)
                .OrderBy(p => p.TotalPackageCapacity)
                .FirstOrDefault();

            //If we didn't find one quite large enough, just return the biggest one
            if (result == null)
            {
                // No selected refrigerants means no packs, and the caller gets an empty
                // PackViewModel instead of null.
                if (packs.Count > 0)
                {
                    result = packs.OrderByDescending(p => p.TotalPackageCapacity).FirstOrDefault();
                }
                else
                {
                    result = new PackViewModel();
                }
            }

            return result;
        }

        /// <summary>
        /// Gathers compressors for each selected refrigerant using the project's power supply,
        /// available families and model filter. It returns only models whose primary value is above
        /// zero, sorted in ascending order.
        /// </summary>
        private List<BaseModel> GetPackBaseModelsForProject(ProjectModel project)
        {
            var result = new List<BaseModel>();

            foreach (var refrigerant in project.SelectedRefrigerants)
            {
                result.AddRange(_selectData.GetCompressors(refrigerant, project.PowerSupply, project.AvailableCompressorFamilies, project.ModelFilter));
            }

            // The primary value is read for the condensing-unit class or the compressor class,
            // depending on the project's current view.
            var productClass = project.IsCondensingUnitView ? ProductClass.CondUnit : ProductClass.Compressor;

            foreach (var model in result)
            {
                // Resets the suggested count on every collected model. Any model that the pack
                // suggestion leaves alone then reports 0 in the pack view model.
                model.SuggestedPackNumber = 0;
            }

            // Models with a primary value of zero or below are removed, so they never appear in
            // the pack list.
            result = result.Where(m => m.getPrimaryValue(productClass) > 0)
                .OrderBy(m => m.getPrimaryValue(productClass))
                .ToList();
            return result;
        }

        /// <summary>
        /// Bounds are inclusive and apply to SI values: capacity 0 to 1000, minimum 0 to 10, 1 to 3
        /// models and 1 to 99 compressors. For example, numberOfModels = 4 fails the check.
        /// </summary>
        private bool PackParametersAreValid(double requiredCapacity, double minCapacity, int numberOfCompressors, int numberOfModels)
        {
            //Check the for any issues with the parameters
            if (requiredCapacity < 0 || requiredCapacity > 1000
                || minCapacity < 0 || minCapacity > 10
                || numberOfModels < 1 || numberOfModels > 3
                || numberOfCompressors < 1 || numberOfCompressors > 99)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Converts the inputs to SI and, when they pass validation, runs Pack.SuggestPack on the
        /// models for this one refrigerant. It then lists every collected model, whatever its
        /// refrigerant, with capacity and power converted back to the user's units.
        /// </summary>
        private PackViewModel GetPackForProject(ProjectModel project, Refrigerant refrigerant, double requiredCapacity, double minCapacity, int numberOfCompressors, int numberOfModels, MeasurementUnits units)
        {
            var result = new PackViewModel();

            // Gets the capacity unit label for the user's units, passing "kW" to GetUnitForParam.
            result.CapacityUnit = UnitConversions.GetUnitForParam(Params.Capacity, units, "kW");

            var allModels = GetPackBaseModelsForProject(project);
            var opCons = project.OperatingConditions;
            var prodClass = project.IsCondensingUnitView ? ProductClass.CondUnit : ProductClass.Compressor;

            var requiredCapacityInSI = UnitConversions.ConvertToSI(requiredCapacity, Params.Capacity, units);
            var minCapacityInSI = UnitConversions.ConvertToSI(minCapacity, Params.Capacity, units);

            // Invalid parameters skip the suggestion, and IsValidPack stays false. The model list
            // below is still filled.
            if (PackParametersAreValid(requiredCapacityInSI, minCapacityInSI, numberOfCompressors, numberOfModels))
            {
                // The filtered list is passed by ref to SuggestPack. The later loop reads
                // SuggestedPackNumber from allModels.
                var models = allModels.Where(m=>m.refrigerant.index == refrigerant.index ).ToList();
                Pack.SuggestPack(ref models, requiredCapacityInSI, minCapacityInSI, numberOfModels, numberOfCompressors, opCons, prodClass);

                result.IsValidPack = true;
            }

            foreach (var model in allModels)
            {
                var packModel = new PackCompressorViewModel();
                packModel.Index = model.index;
                packModel.Name = model.modelName;
                // Each value is converted from SI to the user's units first and then rounded for
                // its parameter.
                packModel.Capacity = Rounding.KRound(UnitConversions.ConvertFromSI(model.getValue(Params.Capacity), Params.Capacity, units), Params.Capacity);
                packModel.PowerInput = Rounding.KRound(UnitConversions.ConvertFromSI(model.getValue(Params.Power), Params.Power, units), Params.Power);
                packModel.NumberInPack = model.SuggestedPackNumber;
                packModel.IsEvi = model.isEVI();
                packModel.Refrigerant = GetViewModelForRefrigerant(model.refrigerant);

                result.Models.Add(packModel);
            }

            result.RequiredCapacity = requiredCapacity;
            result.MinimumCapacity = minCapacity;

            // Read after Models is filled. With more than one model, the upper limit depends on
            // the units; otherwise it is 1000.
            result.MinimumCapacityMax = result.TotalNumberOfModels > 1
                ? UnitConversions.PackMinimumCapacityMax(units)
                : 1000;

            return result;
        }

        /// <summary>
        /// A user with no current project gets an empty collection.
        /// </summary>
        public EnvelopeCollectionViewModel GetEnvelopesForCurrentProject(Guid userId)
        {
            var project = GetCurrentProject(userId);
            if (project != null)
            {
                return GetEnvelopesForProject(project, project.OperatingConditions);
            }
            return new EnvelopeCollectionViewModel();
        }

        /// <summary>
        /// Fixes the operating conditions to a preset point before building envelopes: it turns
        /// advanced mode off, sets useAll, applies a preset, and fixes the speed at 50 Hz and the
        /// load at 100 percent.
        /// </summary>
        public EnvelopeCollectionViewModel GetDataSheetEnvelopesForCurrentProject(Guid userId, bool isAhri)
        {
            var project = GetCurrentProject(userId);
            if (project != null)
            {
                var opCons = project.OperatingConditions;
                // These changes are made to the object returned by project.OperatingConditions.
                opCons.advanced = false;
                opCons.useAll = true;

                // The AHRI request wins over the refrigerant check, so a CO2 project that asks for
                // AHRI gets the AHRI presets. Every preset is applied in SI.
                if (isAhri)
                {
                    _projectManager.SetOpCondsToPreset(ref opCons, OpCondsPresetManager.AhriMedTempPresets, MeasurementUnits.SI);
                }
                else if (project.Refrigerant.isCO2)
                {
                    _projectManager.SetOpCondsToPreset(ref opCons, OpCondsPresetManager.R744MedTempPresets, MeasurementUnits.SI);
                }
                else
                {
                    _projectManager.SetOpCondsToPreset(ref opCons, OpCondsPresetManager.EnMedTempPresets, MeasurementUnits.SI);
                }
                
                opCons.SpeedHz = (double)50;
                opCons.percentLoaded = 100;

                return GetEnvelopesForProject(project, opCons);
            }
            return new EnvelopeCollectionViewModel();
        }

        /// <summary>
        /// Works out one test point, checks it against each envelope, and widens the graph bounds
        /// to fit every envelope. If no model or compressor is found, all values stay at their
        /// defaults.
        /// </summary>
        private EnvelopeCollectionViewModel GetEnvelopesForProject(ProjectModel project, OpConditions opCons)
        {
            var result = new EnvelopeCollectionViewModel();
            // These start as the operating-condition temperatures. The branches below may replace
            // them with a pressure, a unit-calculated temperature or a dew temperature.
            double testEvap = opCons.EvaporatingTemperature;
            var testCond = opCons.CondensingTemperature;
            bool condIsPressure = false;

            var model = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
            if (model != null)
            {
                model.RequiredHzSpeed = opCons.SpeedHz;
                model.requiredLoading = opCons.percentLoaded;

                // Gets the compressor that supplies the envelope data for this model, whether the
                // model is a compressor or a condensing unit.
                var compressor = _selectData.BaseModelCompressor(model, project.IsCondensingUnitView);
                if (compressor != null)
                {
                    double condMin, evapMax, condMax, evapMin;

                    // The out values become the first graph bounds whether or not the call
                    // succeeds. The envelope loop below can only widen them.
                    if (compressor.getEnvelopeLimits(out evapMin, out evapMax, out condMin, out condMax))
                    {
                        // For CO2, if the condensing limit is above the refrigerant's critical
                        // pressure, the test point uses condensing pressure, and CondIsBar is set
                        // so the axis can show it.
                        if (project.Refrigerant.isCO2)
                        {
                            if (condMax > project.Refrigerant.critPress)
                            {
                                testCond = opCons.CondensingPressure;
                                condIsPressure = true;
                            }
                        }
                    }

                    // Digital compressors pass the project's percent loaded to EnvelopeList; every
                    // other compressor passes 99.
                    var constantLoading = (compressor.isDigital()) ? opCons.percentLoaded : 99;
                    var hasMaxPressLine = false;
                    var maxPressTemp = 0D;

                    // Non-HLR condensing units are calculated first, so the test point's
                    // condensing value is the unit's calculated condensing temperature and not the
                    // input.
                    if (project.IsCondensingUnitView && !model.isHlr)
                    {
                        var condUnit = (CondensingUnit)model;
                        condUnit.calculate(opCons, ProductClass.CondUnit);
                        testCond = condUnit.getValue(Params.CondTemp); 
                        // A maximum pressure line is shown only when the unit has a positive max
                        // pressure. Its value is that pressure expressed as a temperature.
                        if (condUnit.maxPressure > 0)
                        {
                            hasMaxPressLine = true;
                            maxPressTemp = condUnit.MaxPressureAsTemp;
                        }
                    }
                    else
                    {
                        // HLR units and plain compressors are calculated as compressors, using the
                        // required speed and loading.
                        model.RequiredHzSpeed = opCons.SpeedHz;
                        model.requiredLoading = opCons.percentLoaded;
                        model.calculate(opCons, ProductClass.Compressor);
                    }

                    var refrigerant = compressor.refrigerant;

                    // Glide refrigerants under the mid-point protocol are converted to dew
                    // temperatures. A glide value whose string is "N" skips this step.
                    if (refrigerant != null && refrigerant.glide.ToString() != "N" && opCons.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint)
                    {
                        // Evaporating is converted first because it uses testCond while that is
                        // still a mid-point value. Swapping these two lines would feed it the dew
                        // value.
                        testEvap = refrigerant.DewTempFromMidTemp(testEvap, testCond, opCons.Subcooling);
                        testCond = refrigerant.DewTempFromMidTemp(testCond);
                    }
                    
                    result.Cond = testCond;
                    result.Evap = testEvap;

                    // In advanced mode, the plotted point moves by the discharge and suction line
                    // pressure drops. The inside checks below still use testCond and testEvap
                    // without that offset.
                    if (opCons.advanced)
                    {
                        result.Cond += opCons.dlpd;
                        result.Evap -= opCons.slpd;
                    }

                    result.CondIsBar = condIsPressure;
                    result.HasMaxPressureLine = hasMaxPressLine;
                    result.MaxPressureLineValue = maxPressTemp;


                    // A maximum power line is drawn only for the two listed control codes, and
                    // only when the line has at least one envMin point. Its value is that first
                    // point's evap.
                    if (compressor.data.maxPowLine != null)
                    {
                        if (compressor.data.maxPowLine.header.control == 5 ||
                            compressor.data.maxPowLine.header.control == 21)
                        {
                            if (compressor.data.maxPowLine.envMin.Count > 0)
                            {
                                result.MaxPowerLineValue = compressor.data.maxPowLine.envMin[0].evap;
                                result.HasMaxPowerLine = true;
                            }
                        }
                    }

                    // Sorting by header index fixes the order in which envelopes are drawn and
                    // listed.
                    var envelopeList = compressor.EnvelopeList(constantLoading)
                        .OrderBy(e => e.header.index)
                        .ToList();

                    foreach (var envelope in envelopeList)
                    {
                        // A variable-speed envelope that is not maximal at the required speed is
                        // also added as a dashed maximal outline, if it has at least two min
                        // points and one max point.
                        if (envelope.isVS() && !envelope.isMaximal(model.RequiredHzSpeed))
                        {
                            if (envelope.envMin.Count > 1 && envelope.envMax.Count > 0)
                            {
                                result.DashedEnvelopes.Add(GetViewModelForMaximalEnvelope(envelope, model.RequiredHzSpeed));
                            }
                        }

                        // An envelope is drawn solid only when it has a speed envelope for the
                        // required speed with at least two min points and one max point. Only
                        // drawn envelopes can mark the conditions as inside.
                        var speedEnv = envelope.getSpeedEnvelope(model.RequiredHzSpeed);
                        if (speedEnv != null)
                        {
                            if (speedEnv.envMin.Count > 1 && speedEnv.envMax.Count > 0)
                            {
                                result.Envelopes.Add(GetViewModelForEnvelope(envelope, model.RequiredHzSpeed));

                                if (envelope.inside(testCond, testEvap, refrigerant.glide) == ErrorCode.NoError)
                                    result.ConditionsInsideEnvelope = true;

                            }
                        }

                        //Decide min/max graph conditions
                        foreach (var e in envelope.envMax)
                        {
                            // Every envelope's max points widen the bounds, including envelopes
                            // that were not drawn. Min points play no part in the bounds.
                            if (e.cond > condMax)
                                condMax = e.cond;

                            if (e.evap > evapMax)
                                evapMax = e.evap;

                            if (e.cond < condMin)
                                condMin = e.cond;

                            if (e.evap < evapMin)
                                evapMin = e.evap;
                        }
                    }

                    // The maximum-superheat envelope is drawn hatched in blue. If no envelope has
                    // matched yet, the point counts as inside when it passes either the inside
                    // check or the triangle check, and the triangle check uses the offset point.
                    if (compressor.data.MaximumSuperheatEnvelope != null && refrigerant != null)
                    {
                        var hatchedEnvelope = GetViewModelForEnvelope(compressor.data.MaximumSuperheatEnvelope, model.RequiredHzSpeed);
                        hatchedEnvelope.FillHatched = true;
                        hatchedEnvelope.IgnoreEnvMax = true;
                        hatchedEnvelope.MainColour = Color.Blue;
                        hatchedEnvelope.EvapColour = Color.Blue;
                        hatchedEnvelope.ColourForTopAndBottomLines = Color.Blue;
                        result.HatchedEnvelopes.Add(hatchedEnvelope);

                        // This only runs while nothing has matched, so a match that was already
                        // found is never cleared.
                        if (!result.ConditionsInsideEnvelope)
                        {
                            if (compressor.data.MaximumSuperheatEnvelope.inside(testCond, testEvap, refrigerant.glide) ==
                                ErrorCode.NoError || compressor.data.MaximumSuperheatEnvelope.isInTriangle(result.Cond, result.Evap, refrigerant.glide))
                                result.ConditionsInsideEnvelope = true;
                        }
                    }

                    // The controlled-discharge envelope follows the same rules in red and is
                    // checked after the superheat envelope.
                    if (compressor.data.ControlledDischargeEnvelope != null && refrigerant != null)
                    {
                        var hatchedEnvelope = GetViewModelForEnvelope(compressor.data.ControlledDischargeEnvelope, model.RequiredHzSpeed);
                        hatchedEnvelope.FillHatched = true;
                        hatchedEnvelope.IgnoreEnvMax = true;
                        hatchedEnvelope.MainColour = Color.Red;
                        hatchedEnvelope.EvapColour = Color.Red;
                        hatchedEnvelope.ColourForTopAndBottomLines = Color.Red;
                        result.HatchedEnvelopes.Add(hatchedEnvelope);

                        if (!result.ConditionsInsideEnvelope)
                        {
                            if (compressor.data.ControlledDischargeEnvelope.inside(testCond, testEvap, refrigerant.glide) ==
                                ErrorCode.NoError || compressor.data.ControlledDischargeEnvelope.isInTriangle(result.Cond, result.Evap, refrigerant.glide))
                                result.ConditionsInsideEnvelope = true;
                        }
                    }
                    
                    // The bounds are copied last, after every envelope's max points have widened
                    // them.
                    result.CondMin = condMin;
                    result.CondMax = condMax;
                    result.EvapMax = evapMax;
                    result.EvapMin = evapMin;
                }
            }
            return result;
        }
    }
}
