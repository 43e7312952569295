/*
 * Builds view models for the selection screens from a user's current project and from shared data:
 * envelope plots, project details, custom families and tables, location temperature intervals,
 * annual running-cost grids and custom loads. Most public methods call GetCurrentProject(userId)
 * and pass the project to a private builder. The running-cost builders look up a day/night
 * location record through _selectData and use the first record when the name is not found. They
 * then walk entries 0 to 11 of that record, skip entries with no relevant hours, and turn model
 * output into hours, run-time percentages and energy figures. Custom families, tables and loads
 * come from _customData, and the selected table comes from the user details in _userRepository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.SelectObjects;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using System.Drawing;
using System.Drawing.Imaging;
using SelectBusiness.Models;
using Omu.ValueInjecter;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        #region Envelope view models

        /// <summary>
        /// Builds the plot for one envelope at the requested speed. The points come from the
        /// envelope that getSpeedEnvelope returns, while the index comes from the header of the
        /// envelope passed in.
        /// </summary>
        private EnvelopeViewModel GetViewModelForEnvelope(SelectObjects.Envelope envelope, double requiredHzSpeed)
        {
            EnvelopeViewModel vm = new EnvelopeViewModel();

            vm.EnvelopeIndex = envelope.header.index;

            //grey non-energy regulated (as no 50Hz)
            if (envelope.isVS())
            {
                // Variable-speed envelopes start grey. If the speed envelope below is valid, these
                // colours are overwritten, so the grey stays only when it is invalid.
                vm.ColourForTopAndBottomLines = Color.LightGray;
                vm.EvapColour = Color.LightGray;
                vm.MainColour = Color.LightGray;
            }

            //get envelopes for params
            SelectObjects.Envelope maxEnvelope = envelope.getSpeedEnvelope(requiredHzSpeed);

            // Valid means at least two lower points and at least one upper point. Otherwise the
            // colours stay as set above (grey, or the view model's defaults), but the points are
            // still copied below.
            if (maxEnvelope.envMin.Count > 1 && maxEnvelope.envMax.Count > 0) //a valid envelope
            {
                // The envelope number picks a colour in a cycle of six, so numbers 2 and 8 both
                // take entry 2 (8 % 6 = 2). EnvelopeColours must therefore hold at least six
                // entries.
                vm.MainColour = EnvelopeColours[maxEnvelope.number % 6];
                vm.ColourForTopAndBottomLines = Color.Black;
                vm.EvapColour = Color.Blue;
            }

            foreach (EnvPoint env in maxEnvelope.envMin)
            {
                // Evaporating temperature becomes X and condensing temperature becomes Y. Both
                // doubles are narrowed to float for drawing.
                vm.EnvMin.Add(new PointF((float)env.evap, (float)env.cond));
            }

            foreach (EnvPoint env in maxEnvelope.envMax)
            {
                vm.EnvMax.Add(new PointF((float)env.evap, (float)env.cond));
            }

            // The speed envelope is drawn solid, and the maximal outline is drawn dashed.
            vm.DrawDashed = false;

            return vm;
        }

        /// <summary>
        /// Draws the envelope's own lower and upper points, all grey and dashed. It picks no speed
        /// envelope and makes no validity check.
        /// </summary>
        private EnvelopeViewModel GetViewModelForMaximalEnvelope(SelectObjects.Envelope envelope, double requiredHzSpeed)
        {
            //its similar to envelope points
            EnvelopeViewModel vm = new EnvelopeViewModel();

            vm.EnvelopeIndex = envelope.header.index;

            vm.ColourForTopAndBottomLines = Color.Gray;
            vm.EvapColour = Color.Gray;
            vm.MainColour = Color.Gray;

            foreach (EnvPoint env in envelope.envMin)
            {
                vm.EnvMin.Add(new PointF((float)env.evap, (float)env.cond));
            }

            foreach (EnvPoint env in envelope.envMax)
            {
                vm.EnvMax.Add(new PointF((float)env.evap, (float)env.cond));
            }

            vm.DrawDashed = true;  //this is maximal
            return vm;
        }

        #endregion Envelope view models

        #region Project details

        //gets latest project from current session
        public ProjectDetailsViewModel GetProjectDetailsForCurrentProject(Guid userId)
        {
            // The project comes from the current session for this user. ValueInjecter's InjectFrom
            // then copies properties with matching names onto the view model.
            ProjectModel project = GetCurrentProject(userId);

            ProjectDetailsViewModel vm = new ProjectDetailsViewModel();

            vm.InjectFrom(project);

            //need fix if have 3 letter
            if (vm.Country != null && vm.Country.Length > 2)
            {
                // Any country value longer than two characters is treated as an English country
                // name and replaced by its two-letter ISO code. Null values, and values of two
                // characters or fewer, pass through unchanged.
                vm.Country = LegacyConversions.GetTwoLetterISOCountryCodeFromEnglishName(vm.Country);
            }

            // These two values are set after InjectFrom, so the injection cannot overwrite them.
            vm.CurrentProjectId = project.LastSaveId;
            vm.CurrentProjectName = project.Title;
            return vm;
        }

        #endregion Project details

        #region Custom family

        public CustomFamilyViewModel GetCustomFamily(Guid userId, Guid customFamilyId)
        {
            // An unknown family gives an empty view model rather than null.
            CustomFamilyModel customFamily = _customData.GetCustomFamily(userId, customFamilyId);
            CustomFamilyViewModel viewModel = new CustomFamilyViewModel();
            if (customFamily != null)
            {
                viewModel = GetViewModelForCustomFamily(customFamily);
            }
            return viewModel;
        }

        private List<CustomFamilyModel> GetCustomFamilyModelsForUser(Guid userId)
        {
            // Without a custom-data store the user has no families, and an empty list is returned.
            if (_customData != null)
            {
                return _customData.GetCustomFamiliesForUser(userId);
            }
            return new List<CustomFamilyModel>();
        }

        public List<CustomFamilyViewModel> GetCustomFamiliesForUser(Guid userId)
        {
            List<CustomFamilyModel> customFamilies = GetCustomFamilyModelsForUser(userId);
            List<CustomFamilyViewModel> viewModels = new List<CustomFamilyViewModel>();

            // Null entries from the store are skipped, so the result can be shorter than the
            // stored list.
            foreach (CustomFamilyModel model in customFamilies)
            {
                if (model != null)
                {
                    viewModels.Add(GetViewModelForCustomFamily(model));
                }
            }

            return viewModels;
        }

        private CustomFamilyViewModel GetViewModelForCustomFamily(CustomFamilyModel customFamily)
        {
            //custom family has a list of base models with index only
            CustomFamilyViewModel viewModel = new CustomFamilyViewModel();
            viewModel.ID = customFamily.ID;
            viewModel.UserId = customFamily.UserId;
            viewModel.Name = customFamily.Name;

            //add models
            BaseModel baseModel;
            // Each stored index is resolved through _selectData. The second argument, false, sits
            // where other calls pass IsCondensingUnitView. Indexes that resolve to no base model
            // are dropped, so the family can show fewer models than it stores.
            foreach (int index in customFamily.BaseModelIndexes)
            {
                baseModel = _selectData.GetBaseModelByIndex(index, false);
                if (baseModel != null)
                {
                    viewModel.AddModel(GetViewModelForBaseModel(baseModel));
                }
            }

            return viewModel;
        }

        #endregion Custom family

        #region Custom table

        public CustomTableViewModel GetCustomTable(Guid userId, Guid customTableId)
        {
            // A missing table gives a blank view model whose ID is set to Guid.Empty, which
            // callers can test for.
            CustomTableModel customTable = _customData.GetCustomTable(userId, customTableId);
            CustomTableViewModel viewModel = new CustomTableViewModel();

            if (customTable != null)
            {
                viewModel = GetViewModelForCustomTable(customTable);
            }
            else
            {
                viewModel.ID = Guid.Empty;
            }
            return viewModel;
        }

        /// <summary>
        /// Filtered overload: the store is asked only for tables that match the units and the
        /// condensing-unit flag.
        /// </summary>
        private List<CustomTableModel> GetCustomTableModelsForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitView)
        {
            if (_customData != null)
            {
                return _customData.GetCustomTablesForUser(userId, units, isCondensingUnitView);
            }
            return new List<CustomTableModel>();
        }

        /// <summary>
        /// Unfiltered overload: returns every table the user has.
        /// </summary>
        private List<CustomTableModel> GetCustomTableModelsForUser(Guid userId)
        {
            if (_customData != null)
            {
                return _customData.GetCustomTablesForUser(userId);
            }
            return new List<CustomTableModel>();
        }

        /// <summary>
        /// The selected ID comes from the user's details for this units and condensing-unit pair.
        /// It is kept only if one of the returned tables carries it, and otherwise SelectedTableID
        /// ends as Guid.Empty. Example: if the stored ID belongs to a table that the filter left
        /// out, nothing is selected.
        /// </summary>
        public CustomTablesViewModel GetCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable)
        {
            CustomTablesViewModel viewModel = new CustomTablesViewModel();

            List<CustomTableModel> customTables = GetCustomTableModelsForUser(userId, units, isCondensingUnitTable);
            List<CustomTableViewModel> viewModels = new List<CustomTableViewModel>();

            // When there are no user details, there is no selection and the ID stays Guid.Empty.
            UserDetailsViewModel user = _userRepository.GetUserDetails(userId);
            Guid selectedTableId = Guid.Empty;

            if (user != null)
            {
                selectedTableId = user.GetSelectedTableId(units, isCondensingUnitTable);
            }

            bool foundSelected = false;
            foreach (CustomTableModel model in customTables)
            {
                if (model != null)
                {
                    viewModels.Add(GetViewModelForCustomTable(model));
                    // The ID match is tested only on non-null tables. Duplicate IDs just set the
                    // same value again.
                    if (model.ID == selectedTableId)
                    {
                        viewModel.SelectedTableID = selectedTableId;
                        foundSelected = true;
                    }
                }
            }

            // Clears the selection when the saved ID matched no listed table. This also covers the
            // case where no user was found.
            if (!foundSelected)
            {
                viewModel.SelectedTableID = Guid.Empty;
            }

            viewModel.CustomTables = viewModels;
            return viewModel;
        }

        //this one used for Location selection/Custom temperatures - where it needs all options regardless of unit type
        public CustomTablesViewModel GetAllCustomTablesForUser(Guid userId, MeasurementUnits units, bool isCondensingUnitTable)
        {
            CustomTablesViewModel viewModel = new CustomTablesViewModel();

            // Uses the same selection logic as GetCustomTablesForUser, but the list is unfiltered.
            // The units and isCondensingUnitTable arguments still decide which saved selection is
            // looked up.
            List<CustomTableModel> customTables = GetCustomTableModelsForUser(userId);
            List<CustomTableViewModel> viewModels = new List<CustomTableViewModel>();

            UserDetailsViewModel user = _userRepository.GetUserDetails(userId);
            Guid selectedTableId = Guid.Empty;

            if (user != null)
            {
                selectedTableId = user.GetSelectedTableId(units, isCondensingUnitTable);
            }

            bool foundSelected = false;
            foreach (CustomTableModel model in customTables)
            {
                if (model != null)
                {
                    viewModels.Add(GetViewModelForCustomTable(model));
                    if (model.ID == selectedTableId)
                    {
                        viewModel.SelectedTableID = selectedTableId;
                        foundSelected = true;
                    }
                }
            }

            if (!foundSelected)
            {
                viewModel.SelectedTableID = Guid.Empty;
            }

            viewModel.CustomTables = viewModels;
            return viewModel;
        }

        #endregion Custom table

        #region Running costs

        /// <summary>
        /// Returns list of available location names
        /// </summary>
        public List<string> GetAvailableLocations()
        {
            List<string> availableLocations = new List<string>();
            List<DayNightRecord> records = _selectData.DayNightRecords;
            // Names come back in the order of _selectData.DayNightRecords, and duplicate names are
            // kept.
            foreach (DayNightRecord record in records)
            {
                availableLocations.Add(record.Name);
            }
            return availableLocations;
        }

        /// <summary>
        /// Copies the stored table into its view model field by field. No values are derived or
        /// checked.
        /// </summary>
        private CustomTableViewModel GetViewModelForCustomTable(CustomTableModel customTable)
        {
            return new CustomTableViewModel()
            {
                ID = customTable.ID,
                UserId = customTable.UserId,
                ColumnHeaders = customTable.ColumnHeaders,
                RowEnd = customTable.RowEnd,
                RowIncrement = customTable.RowIncrement,
                RowStart = customTable.RowStart,
                CustomColumnCount = customTable.CustomColumnCount,
                CustomRowCount = customTable.CustomRowCount,
                ColumnEnd = customTable.ColumnEnd,
                ColumnIncrement = customTable.ColumnIncrement,
                ColumnStart = customTable.ColumnStart,
                IsCustom = customTable.IsCustom,
                RowHeaders = customTable.RowHeaders,
                Name = customTable.Name,
                Units = customTable.Units,
                IsCondensingUnitTable = customTable.IsCondensingUnitTable
            };
        }

        public DayNightViewModel GetTemperatureDataForCurrentProject(Guid userId, RunningCostPeriod timePeriod, double condOverAmbient, double minCondensing, double comparisonMinCondensing)
        {
            // BaseModelIndex and IsCondensingUnitView together select the model. The model is used
            // here only to read its isHlr flag.
            ProjectModel project = GetCurrentProject(userId);
            BaseModel model = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);

            //For an air cooled condensing unit, the cond. temp is GOT from each day/night temp.
            //For a water cooled one, and a compressor, we need the cond temp to determine the temp interval -
            //> we use the condOverAmbient and min cond.temp to get the interval
            if (project.IsCondensingUnitView && !(model != null && model.isHlr))
            {
                // The condensing-unit view takes this path unless a model was found with isHlr
                // set, and a null model also goes here. Example: condensing-unit view with isHlr
                // false takes condensing temperatures from the unit. With isHlr true, or in
                // compressor view, the fixed offset below is used instead.
                return GetTemperatureDataForCondensingUnit(project, timePeriod, minCondensing, comparisonMinCondensing);
            }
            else
            {
                // The compressor path uses ambient plus condOverAmbient instead of a unit
                // calculation.
                return GetTemperatureDataForCompressor(project.Location, timePeriod, condOverAmbient, minCondensing, comparisonMinCondensing);
            }
        }

        private DayNightViewModel GetTemperatureDataForCompressor(string location, RunningCostPeriod timePeriod, double condOverAmbient, double minCondensing, double comparisonMinCondensing)
        {
            DayNightViewModel viewModel = new DayNightViewModel();
            // An unknown location falls back to the first record. If there are no records at all,
            // the view model stays empty.
            DayNightRecord record = _selectData.GetDayNightRecordByLocationName(location);

            //default to first if not found
            if (record == null && _selectData.DayNightRecords.Count > 0)
            {
                record = _selectData.DayNightRecords[0];
            }

            if (record != null)
            {
                // The name shown is the record's own, which differs from the requested location
                // when the fallback was used.
                viewModel.LocationName = record.Name;
                // IsBins is true only for records tagged as bin tables.
                viewModel.IsBins = (record.Tag == EDNTableType.BinMemberTable);

                //go through everything
                TemperatureIntervalViewModel intervalViewModel;
                // Reads entries 0 to 11 of Days, Nights and Temperatures, so each record must hold
                // at least twelve entries.
                for (int i = 0; i < 12; i++)
                {
                    // && binds tighter than ||, so this reads as (Day and day hours) or (Night and
                    // night hours). Entries with no hours for the chosen period are skipped, and
                    // any other period value adds no entries.
                    if (timePeriod == RunningCostPeriod.Day && record.Days[i] > 0 ||
                        timePeriod == RunningCostPeriod.Night && record.Nights[i] > 0)
                    {
                        //this one has a 'day' temp - add it
                        intervalViewModel = new TemperatureIntervalViewModel();
                        intervalViewModel.TemperatureInterval = record.Temperatures[i];
                        intervalViewModel.NumberOfHours = timePeriod == RunningCostPeriod.Day ? record.Days[i] : record.Nights[i];
                        // Example: ambient 25 with condOverAmbient 15 gives 40. With minCondensing
                        // 45, the value is raised to 45.
                        intervalViewModel.CondTemp = intervalViewModel.TemperatureInterval + condOverAmbient;
                        if (intervalViewModel.CondTemp < minCondensing) //need to apply minimum
                        {
                            intervalViewModel.CondTemp = minCondensing;
                        }

                        // This is the same ambient plus offset, but clamped to the comparison
                        // minimum. With comparisonMinCondensing 35, the 40 above stays 40. Both
                        // figures share condOverAmbient, and only the floor differs.
                        intervalViewModel.ComparisonCondTemp = intervalViewModel.TemperatureInterval + condOverAmbient;
                        if (intervalViewModel.ComparisonCondTemp < comparisonMinCondensing) //need to apply minimum
                        {
                            intervalViewModel.ComparisonCondTemp = comparisonMinCondensing;
                        }
                        viewModel.TemperatureIntervals.Add(intervalViewModel);
                    }
                }
            }

            return viewModel;
        }

        private DayNightViewModel GetTemperatureDataForCondensingUnit(ProjectModel project, RunningCostPeriod timePeriod, double minCondensing, double comparisonMinCondensing)
        {
            DayNightViewModel viewModel = new DayNightViewModel();

            // A missing index becomes 0 through GetValueOrDefault. The cast throws
            // InvalidCastException if the lookup returns a non-null object that is not a
            // CondensingUnit, while a null result leaves the view model empty.
            CondensingUnit unit = (CondensingUnit)_selectData.GetCondensingUnitByIndex(project.CondensingUnitIndex.GetValueOrDefault());
            if (unit != null)
            {
                DayNightRecord record = _selectData.GetDayNightRecordByLocationName(project.Location);

                //default to first if not found
                if (record == null && _selectData.DayNightRecords.Count > 0)
                {
                    record = _selectData.DayNightRecords[0];
                }

                if (record != null)
                {
                    viewModel.LocationName = record.Name;
                    viewModel.IsBins = (record.Tag == EDNTableType.BinMemberTable);

                    //go through everything
                    TemperatureIntervalViewModel intervalViewModel;
                    OpConditions cond;
                    for (int i = 0; i < 12; i++)
                    {
                        if (timePeriod == RunningCostPeriod.Day && record.Days[i] > 0 ||
                            timePeriod == RunningCostPeriod.Night && record.Nights[i] > 0)
                        {
                            cond = project.OperatingConditions; //to keep things other than ambient intact
                            cond.ambient = record.Temperatures[i];
                            // The order matters. The cycle is recalculated for the unit's
                            // refrigerant at the new ambient, then the unit is calculated, and
                            // only then is CondTemp read. Reading earlier would give the previous
                            // entry's result.
                            cond.calculateCycle(unit.refrigerant);
                            // The same unit object is recalculated for every entry, so after the
                            // loop it holds the results of the last entry processed.
                            unit.calculate(cond, ProductClass.CondUnit, false);
                            //this one has a 'day' temp - add it
                            intervalViewModel = new TemperatureIntervalViewModel();
                            intervalViewModel.TemperatureInterval = record.Temperatures[i];
                            intervalViewModel.NumberOfHours = timePeriod == RunningCostPeriod.Day ? record.Days[i] : record.Nights[i];
                            // Unlike the compressor path, the condensing temperature here is the
                            // unit's calculated result, floored at minCondensing. The comparison
                            // copy below is floored at comparisonMinCondensing instead.
                            intervalViewModel.CondTemp = unit.getValue(Params.CondTemp);
                            if (intervalViewModel.CondTemp < minCondensing) //need to apply minimum
                            {
                                intervalViewModel.CondTemp = minCondensing;
                            }

                            intervalViewModel.ComparisonCondTemp = unit.getValue(Params.CondTemp);
                            if (intervalViewModel.ComparisonCondTemp < comparisonMinCondensing) //need to apply minimum
                            {
                                intervalViewModel.ComparisonCondTemp = comparisonMinCondensing;
                            }

                            viewModel.TemperatureIntervals.Add(intervalViewModel);
                        }
                    }
                }
            }

            return viewModel;
        }

        #endregion Running costs

        #region Annual running costs

        /// <summary>
        /// Forwards with the session's project. The night load is given as a percentage of load.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostDetailsForCurrentProject(Guid userId, double condAboveAmbient, double minCond, double load, double nightLoadPercentage)
        {
            return GetAnnualRunningCostDetailsForProject(GetCurrentProject(userId), condAboveAmbient, minCond, load, nightLoadPercentage);
        }

        /// <summary>
        /// Forwards with the session's project and a comparison model that is already resolved.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(Guid userId, double condAboveAmbient, double minCond, double load, double nightLoadPercentage, double evapTemp, double subcooling, BaseModelViewModel comparisonModel)
        {
            return GetAnnualRunningCostComparisonForProject(GetCurrentProject(userId), condAboveAmbient, minCond, load, nightLoadPercentage, evapTemp, subcooling, comparisonModel);
        }

        /// <summary>
        /// This overload will set the appropriate evap, subcool and comparison model based on what's in design and what's configurable
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(Guid userId, double condAboveAmbient, double minCond, double load, double nightLoadPercentage, double evapTemp, double subcooling, int comparisonModelIndex)
        {
            ProjectModel project = GetCurrentProject(userId);
            SelectBusiness.SelectObjects.OpConditions opConditions = project.OperatingConditions;
            // matchRequirement is switched on for the project's operating conditions before the
            // defaults are read from them.
            opConditions.matchRequirement = true;
            // double.MinValue and int.MinValue mean "not given". Each is replaced by the project's
            // evaporating temperature, subcooling or base model index. Example: evapTemp =
            // double.MinValue with subcooling = 5 gives the design evaporating temperature with 5
            // of subcooling.
            if (evapTemp == double.MinValue)
            {
                evapTemp = opConditions.EvaporatingTemperature;
            }
            if (subcooling == double.MinValue)
            {
                subcooling = opConditions.Subcooling;
            }
            if (comparisonModelIndex == int.MinValue)
            {
                // A null base model index becomes 0.
                comparisonModelIndex = project.BaseModelIndex.GetValueOrDefault();
            }

            // The comparison model is looked up with the project's IsCondensingUnitView flag, the
            // same flag used for the design model.
            BaseModelViewModel comparisonModel = GetBaseModel(comparisonModelIndex, project.IsCondensingUnitView);

            return GetAnnualRunningCostComparisonForProject(project, condAboveAmbient, minCond, load, nightLoadPercentage, evapTemp, subcooling, comparisonModel);
        }

        private AnnualRunningCostViewModel GetAnnualRunningCostDetailsForProject(ProjectModel project, double condAboveAmbient, double minCond, double load, double nightLoadPercentage)
        {
            // Example: load 10000 with nightLoadPercentage 60 gives a nightLoad of 6000. A value
            // of 100 keeps the full load at night.
            double nightLoad = load * (nightLoadPercentage / 100);
            // A missing day or night tariff becomes zero.
            AnnualRunningCostViewModel viewModel = new AnnualRunningCostViewModel(project.DayElectricityCost ?? decimal.Zero, project.NightElectricityCost ?? decimal.Zero);
            AnnualRunningCostDetailViewModel totalColumn = new AnnualRunningCostDetailViewModel();

            viewModel.CurrencySymbol = GetCurrencySymbolForProject(project);

            //project specific things
            viewModel.Load = load;
            viewModel.NightLoad = nightLoad;
            viewModel.MinCondensing = minCond;
            // Evaporating temperature and superheat default to 0 when the project has none. A null
            // refrigerant gives an empty name.
            viewModel.EvapTemp = project.EvaporatingTemp.GetValueOrDefault();
            viewModel.SuctionSuperheat = project.Superheat.GetValueOrDefault();
            viewModel.RefrigerantName = project.Refrigerant != null ? project.Refrigerant.name : string.Empty;

            //get appropriate table
            DayNightRecord record = _selectData.GetDayNightRecordByLocationName(project.Location);

            //default to first if not found
            if (record == null && _selectData.DayNightRecords.Count > 0)
            {
                record = _selectData.DayNightRecords[0];
            }

            // The design model is found from the project's base model index and its
            // condensing-unit flag.
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);

            // Without a location record or a model, the result keeps its headline values but has
            // no detail columns. TotalColumn and the error fields are left as constructed.
            if (record != null && baseModel != null)
            {
                //go through everything
                AnnualRunningCostDetailViewModel viewModelForColumn;
                for (int i = 0; i < 12; i++)
                {
                    // Only entries with day or night hours become columns, so the headers can skip
                    // numbers. If only entries 3 and 5 have hours, the headers are "4" and "6".
                    if (record.Nights[i] > 0 || record.Days[i] > 0)
                    {
                        // totalColumn is passed by ref, so the column builder can update or
                        // replace the running total as each column is built.
                        viewModelForColumn = GetAnnualRunningCostDefaultColumn(baseModel, project.OperatingConditions, record.Temperatures[i], record.Days[i], record.Nights[i], condAboveAmbient, minCond, load, nightLoad, ref totalColumn);
                        viewModelForColumn.Header = (i + 1).ToString();
                        viewModel.Details.Add(viewModelForColumn);
                    }
                }

                viewModel.TotalColumn = totalColumn;
                // Error state is taken from the total after the loop, so the headline error shows
                // whatever the column builder left on totalColumn.
                viewModel.IsError = totalColumn.IsError;
                viewModel.Error = totalColumn.Error;
                viewModel.ErrorToolTip = totalColumn.ErrorToolTip;
            }

            return viewModel;
        }

        /// <summary>
        /// Builds one column for a compressor at the given operating conditions. The condensing
        /// temperature is shown as it stands in opConditions, with no minimum applied here.
        /// </summary>
        private AnnualRunningCostDetailViewModel GetCompressorAnnualRunningCostColumn(Compressor compressor, OpConditions opConditions, double ambient, int dayHours, int nightHours, double condAboveAmbient, double minCond, double load, double nightLoad)
        {
            AnnualRunningCostDetailViewModel viewModel = new AnnualRunningCostDetailViewModel();
            SelectionListCompressor comp = new SelectionListCompressor(compressor, opConditions);
            viewModel.AmbientTemperature = ambient;
            viewModel.CondensingTemperature = opConditions.CondensingTemperature;

            //Capacity is the important one - for the unit load nb. this is power / motions / heat rejection
            double capacity = 0; //in W
            double power = 0; //in W
            double heatRejection = 0; //in W
            // A fatal selection error leaves capacity, power and heat rejection at 0. That forces
            // both run-time percentages, and with them the energy figures, to 0.
            if (!comp.IsFatalError)
            {
                // A missing raw value also counts as 0.
                capacity = comp.GetRawValue(Params.Capacity) ?? 0;
                power = comp.GetRawValue(Params.Power) ?? 0;
                heatRejection = comp.GetRawValue(Params.HeatRejection) ?? 0;
            }
            else
            {
                viewModel.IsError = true;
                viewModel.Error = comp.ErrorCode.ToString();
                // The tooltip is the error code name wrapped as Error_<code>_popup.
                viewModel.ErrorToolTip = string.Format("Error_{0}_popup", comp.ErrorCode.ToString());
            }

            //kw
            viewModel.Capacity = Rounding.KRound(capacity, Params.Capacity);
            // KRound rounds only the displayed figures. The run-time and energy values below use
            // the unrounded raw values.
            viewModel.Power = Rounding.KRound(power, Params.Power);
            viewModel.HeatRejection = Rounding.KRound(heatRejection, Params.HeatRejection);

            //day details
            viewModel.DayHours = dayHours;
            viewModel.DayLoad = load;
            // Run time is the load as a share of capacity, and it is not capped. Load 6000 against
            // capacity 8000 gives 75, and a load above capacity gives more than 100.
            viewModel.DayRunTimePercentage = dayHours > 0 && capacity > 0 ? 100 * load / capacity : 0;
            viewModel.DayCapacityHours = dayHours * load;
            // Example: 200 day hours, power 3000 and 75 percent run time give 200 * 3000 * 0.75 =
            // 450000, in the units of the raw power value.
            viewModel.DayInputKWH = dayHours * (power * (viewModel.DayRunTimePercentage / 100));
            viewModel.DayHeatRejectionKWH = dayHours * (heatRejection * (viewModel.DayRunTimePercentage / 100));

            //night details
            viewModel.NightHours = nightHours;
            viewModel.NightLoad = nightLoad;
            // The night figures repeat the day formulas, using nightLoad and nightHours.
            viewModel.NightRunTimePercentage = nightHours > 0 && capacity > 0 ? 100 * nightLoad / capacity : 0;
            viewModel.NightCapacityHours = nightHours * nightLoad;
            viewModel.NightInputKWH = nightHours * (power * (viewModel.NightRunTimePercentage / 100));
            viewModel.NightHeatRejectionKWH = nightHours * (heatRejection * (viewModel.NightRunTimePercentage / 100));

            return viewModel;
        }

        /// <summary>
        /// Reads capacity, power, heat rejection and condensing temperature from the unit as it
        /// stands. The unit is not calculated here, so the values reflect its last calculation.
        /// </summary>
        private AnnualRunningCostDetailViewModel GetCondUnitAnnualRunningCostColumn(CondensingUnit condUnit, double ambient, int dayHours, int nightHours, double minCond, double load, double nightLoad)
        {
            AnnualRunningCostDetailViewModel viewModel = new AnnualRunningCostDetailViewModel();
            viewModel.AmbientTemperature = ambient;

            viewModel.CondensingTemperature = condUnit.getValue(Params.CondTemp);
            // The floor changes only the displayed condensing temperature. Capacity and power
            // below stay as calculated.
            if (viewModel.CondensingTemperature < minCond)
            {
                viewModel.CondensingTemperature = minCond;
            }

            //Capacity is the important one - for the unit load nb. this is power / motions / heat rejection
            double capacity = 0; //in W
            double power = 0; //in W
            double heatRejection = 0; //in W
            // Any error code other than NoError leaves the three values at 0, and with them the
            // run-time and energy figures.
            if (condUnit.errorCode == ErrorCode.NoError)
            {
                capacity = condUnit.getValue(Params.Capacity);
                power = condUnit.getValue(Params.Power);
                heatRejection = condUnit.getValue(Params.HeatRejection);
            }
            else
            {
                viewModel.IsError = true;
                viewModel.Error = condUnit.errorCode.ToString();
                viewModel.ErrorToolTip = string.Format("Error_{0}_popup", condUnit.errorCode.ToString());
            }

            //kw
            viewModel.Capacity = Rounding.KRound(capacity, Params.Capacity);
            viewModel.Power = Rounding.KRound(power, Params.Power);
            viewModel.HeatRejection = Rounding.KRound(heatRejection, Params.HeatRejection);

            //day details
            viewModel.DayHours = dayHours;
            viewModel.DayLoad = load;
            // Same formula as the compressor column written another way: 100 * (6000 / 8000) also
            // gives 75.
            viewModel.DayRunTimePercentage = dayHours > 0 && capacity > 0 ? 100 * (load / capacity) : 0;
            viewModel.DayCapacityHours = dayHours * load;
            viewModel.DayInputKWH = dayHours * (power * (viewModel.DayRunTimePercentage / 100));
            viewModel.DayHeatRejectionKWH = dayHours * (heatRejection * (viewModel.DayRunTimePercentage / 100));

            //night details
            viewModel.NightHours = nightHours;
            viewModel.NightLoad = nightLoad;
            viewModel.NightRunTimePercentage = nightHours > 0 && capacity > 0 ? 100 * (nightLoad / capacity) : 0;
            viewModel.NightCapacityHours = nightHours * nightLoad;
            viewModel.NightInputKWH = nightHours * (power * (viewModel.NightRunTimePercentage / 100));
            viewModel.NightHeatRejectionKWH = nightHours * (heatRejection * (viewModel.NightRunTimePercentage / 100));

            return viewModel;
        }

        private AnnualRunningCostViewModel GetAnnualRunningCostComparisonForProject(ProjectModel project, double condAboveAmbient, double minCond, double load, double nightLoadPercentage, double evapTemp, double subcooling, BaseModelViewModel comparisonModel)
        {
            double nightLoad = load * (nightLoadPercentage / 100);
            AnnualRunningCostViewModel viewModel = new AnnualRunningCostViewModel(project.DayElectricityCost ?? decimal.Zero, project.NightElectricityCost ?? decimal.Zero);
            AnnualRunningCostDetailViewModel totalColumn = new AnnualRunningCostDetailViewModel();

            viewModel.CurrencySymbol = GetCurrencySymbolForProject(project);

            //project specific things
            viewModel.Load = load;
            viewModel.NightLoad = nightLoad;
            viewModel.MinCondensing = minCond;
            // The evaporating temperature reported is the one passed in, not the project's.
            viewModel.EvapTemp = evapTemp;
            viewModel.SuctionSuperheat = project.Superheat.GetValueOrDefault();

            // The refrigerant name comes from the comparison model, while the details grid uses
            // the project's refrigerant.
            viewModel.RefrigerantName = comparisonModel.Refrigerant.Name;

            //get appropriate table
            DayNightRecord record = _selectData.GetDayNightRecordByLocationName(project.Location);

            //default to first if not found
            if (record == null && _selectData.DayNightRecords.Count > 0)
            {
                record = _selectData.DayNightRecords[0];
            }

            // Columns are computed for the comparison model's index rather than the project's base
            // model.
            BaseModel baseModel = _selectData.GetBaseModelByIndex(comparisonModel.Index, project.IsCondensingUnitView);

            if (record != null && baseModel != null)
            {
                //go through everything
                AnnualRunningCostDetailViewModel viewModelForColumn;
                for (int i = 0; i < 12; i++)
                {
                    if (record.Nights[i] > 0 || record.Days[i] > 0)
                    {
                        // Uses the same ref total as the details grid, and also passes evapTemp
                        // and subcooling to the comparison column builder.
                        viewModelForColumn = GetAnnualRunningCostComparisonColumn(baseModel, project.OperatingConditions, record.Temperatures[i], record.Days[i], record.Nights[i], condAboveAmbient, minCond, load, nightLoad, evapTemp, subcooling, ref totalColumn);
                        viewModelForColumn.Header = (i + 1).ToString();
                        viewModel.Details.Add(viewModelForColumn);
                    }
                }

                viewModel.TotalColumn = totalColumn;
                viewModel.IsError = totalColumn.IsError;
                viewModel.Error = totalColumn.Error;
                viewModel.ErrorToolTip = totalColumn.ErrorToolTip;
            }

            return viewModel;
        }

        #endregion Annual running costs

        #region Custom load

        public CustomLoadsViewModel GetCustomLoadsForCurrentProject(Guid userId, double defaultDayLoad, double defaultNightLoad)
        {
            return GetCustomLoadsForProject(GetCurrentProject(userId), defaultDayLoad, defaultNightLoad);
        }

        private CustomLoadsViewModel GetCustomLoadsForProject(ProjectModel project, double defaultDayLoad, double defaultNightLoad)
        {
            CustomLoadsViewModel viewModel = new CustomLoadsViewModel();

            // A null project user becomes Guid.Empty for the lookup.
            CustomLoadsModel customLoads = _customData.GetCustomLoadsForLocation(project.UserId ?? Guid.Empty, project.Location);

            //get temp/hours from names
            DayNightRecord record = _selectData.GetDayNightRecordByLocationName(project.Location);

            // Unlike the running-cost methods, there is no fallback to the first record. An
            // unknown location returns an empty view model with no ID.
            if (record != null)
            {
                if (customLoads != null)
                {
                    viewModel.ID = customLoads.ID;
                    viewModel.UserId = customLoads.UserId;
                    viewModel.Location = customLoads.Location;

                    // customLoadPosition counts only entries that have hours, so stored loads line
                    // up with non-empty entries, not with the record index. Example: if entry 0 is
                    // empty and entry 1 has hours, DayLoads[0] fills entry 1.
                    int customLoadPosition = 0;
                    CustomLoadIntervalViewModel interval;
                    // This loop runs to Temperatures.Length rather than 12, so Days and Nights
                    // must be at least as long.
                    for (int i = 0; i < record.Temperatures.Length; i++)
                    {
                        if (record.Nights[i] > 0 || record.Days[i] > 0)
                        {
                            // When the stored lists are shorter than the number of entries with
                            // hours, the remaining entries take defaultDayLoad and
                            // defaultNightLoad.
                            interval = new CustomLoadIntervalViewModel()
                            {
                                Ambient = record.Temperatures[i],
                                DayHours = record.Days[i],
                                NightHours = record.Nights[i],
                                //fill in default loads
                                DayLoad = (decimal)(customLoads.DayLoads.Count > customLoadPosition ? customLoads.DayLoads[customLoadPosition] : defaultDayLoad),
                                NightLoadPercentage = (decimal)(customLoads.NightLoadPercentages.Count > customLoadPosition ? customLoads.NightLoadPercentages[customLoadPosition] : defaultNightLoad)
                            };

                            viewModel.Intervals.Add(interval);
                            customLoadPosition++;
                        }
                    }
                }
                else //return default ones
                {
                    // The default loads get a fresh ID on every call, so two calls for the same
                    // unsaved location return different IDs.
                    viewModel.ID = Guid.NewGuid();
                    viewModel.UserId = project.UserId ?? Guid.Empty;
                    viewModel.Location = project.Location;

                    CustomLoadIntervalViewModel interval;
                    for (int i = 0; i < record.Temperatures.Length; i++)
                    {
                        if (record.Days[i] > 0 || record.Nights[i] > 0)
                        {
                            interval = new CustomLoadIntervalViewModel()
                            {
                                Ambient = record.Temperatures[i],
                                DayHours = record.Days[i],
                                NightHours = record.Nights[i],
                                //fill in default loads
                                DayLoad = (decimal)defaultDayLoad,
                                NightLoadPercentage = (decimal)defaultNightLoad
                            };

                            viewModel.Intervals.Add(interval);
                        }
                    }
                }
            }

            return viewModel;
        }

        /// <summary>
        /// Custom-load variant: forwards the session's project with one load entry per interval.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostDetailsForCurrentProject(Guid userId, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads)
        {
            return GetAnnualRunningCostDetailsForProject(GetCurrentProject(userId), condAboveAmbient, minCond, loads);
        }

        /// <summary>
        /// Custom-load comparison variant: forwards the loads, evapTemp, subcooling and the
        /// comparison model with the session's project.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(Guid userId, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads, double evapTemp, double subcooling, BaseModelViewModel comparisonModel)
        {
            return GetAnnualRunningCostComparisonForProject(GetCurrentProject(userId), condAboveAmbient, minCond, loads, evapTemp, subcooling, comparisonModel);
        }

        #endregion Custom load
    }
}
