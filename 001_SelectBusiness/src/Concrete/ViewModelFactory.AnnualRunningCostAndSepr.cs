/*
 * Builds the view models for the annual running-cost tables, the seasonal energy performance ratio
 * (SEPR) report, data-file and key status, and the country list. For running costs, each of the
 * twelve months in the project's day/night record that has hours takes the next custom load
 * interval. That month goes through a condensing-unit or compressor calculation, driven by
 * project.OperatingConditions with the month's ambient set on it. Each month's column is added
 * into one total column passed by ref, and any month's error is raised to the total and the whole
 * view model. The SEPR report calls CalcSepr on the project's condensing unit and then lays out
 * paired LT/MT rows.
 */
using System;
using System.Collections.Generic;
using Omu.ValueInjecter;

using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;
using SelectBusiness.Models;
using SelectConfiguration;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        /// <summary>
        /// Entry point for the comparison table. double.MinValue and int.MinValue act as "not
        /// supplied" markers for evapTemp, subcooling and comparisonModelIndex, which then fall
        /// back to project values; for example evapTemp = double.MinValue becomes
        /// opConditions.EvaporatingTemperature.
        /// </summary>
        public AnnualRunningCostViewModel GetAnnualRunningCostComparisonForCurrentProject(Guid userId, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads, double evapTemp, double subcooling, int comparisonModelIndex)
        {
            var project = GetCurrentProject(userId);
            OpConditions opConditions = project.OperatingConditions;
            // matchRequirement is switched on here, and again inside every per-month column
            // method, before any cycle is calculated.
            opConditions.matchRequirement = true; 
              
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
                // A project with no base model index compares against index 0.
                comparisonModelIndex = project.BaseModelIndex ?? 0;
            }

            var baseModel = GetBaseModel(comparisonModelIndex, project.IsCondensingUnitView);
            
            return GetAnnualRunningCostComparisonForProject(project, condAboveAmbient, minCond, loads, evapTemp, subcooling, baseModel);
        }

        private AnnualRunningCostViewModel GetAnnualRunningCostDetailsForProject(ProjectModel project, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads)
        {
            // Missing day or night tariffs are treated as a cost of 0 rather than failing.
            var costs = new AnnualRunningCostViewModel(project.DayElectricityCost ?? 0, project.NightElectricityCost ?? 0);
            var totalColumn = new AnnualRunningCostDetailViewModel();
            
            costs.CurrencySymbol = GetCurrencySymbolForProject(project);
            costs.Load = 0;
            costs.NightLoad = 0;
            costs.MinCondensing = minCond;
            costs.EvapTemp = project.EvaporatingTemp ?? 0;
            costs.SuctionSuperheat = project.Superheat ?? 0;
            costs.RefrigerantName = project.Refrigerant.name;

            // When the project's location has no matching record, the first record is used. If the
            // list is also empty, the record stays null: no columns are built and costs returns
            // with its defaults and no totals.
            var dayNightRecord = _selectData.GetDayNightRecordByLocationName(project.Location);
            if (dayNightRecord == null && _selectData.DayNightRecords.Count > 0)
                // If no day/night hours can be found, use the first set of DayNightHours by default
                dayNightRecord = _selectData.DayNightRecords[0];

            // A null base model for this index also skips the monthly loop, so the returned costs
            // carry no Details and no error flags.
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
            
            if (dayNightRecord != null && baseModel != null)
            {
                // loadIndex advances only for months that have hours, so loads[k] is the k-th
                // month with hours, not calendar month k. If January has no hours, loads[0] is
                // used for February. Months beyond loads.Length are skipped silently.
                int loadIndex = 0;
                for (int i = 0; i < 12; ++i)
                {
                    // i runs over the twelve calendar months, indexing Days, Nights and
                    // Temperatures in parallel.
                    if (dayNightRecord.Nights[i] > 0 || dayNightRecord.Days[i] > 0)
                    {
                        // Don't create columns if there are no hours
                        if (loads.Length > loadIndex)
                        {
                            // Work out night load from given project load details
                            // (night load is stored in percentage from (night load kW / day load kW) * 100,
                            // So NightLoadPercentage / 100 to get actual percentage
                            double nightLoad = (double)loads[loadIndex].DayLoad * (((double)loads[loadIndex].NightLoadPercentage) / 100);

                            // Get new column for this month
                            var column = GetAnnualRunningCostDefaultColumn(baseModel, project.OperatingConditions, 
                                dayNightRecord.Temperatures[i], dayNightRecord.Days[i], dayNightRecord.Nights[i],
                                condAboveAmbient, minCond, (double)loads[loadIndex].DayLoad, nightLoad, 
                                ref totalColumn);

                            // Header is the 1-based calendar month number, so gaps appear where
                            // months were skipped.
                            column.Header = (i + 1).ToString();
                            costs.Details.Add(column);
                            ++loadIndex;
                        }
                    }
                }

                // The total's error state is copied up so the whole table reports the last month
                // that failed.
                costs.TotalColumn = totalColumn;
                costs.IsError = totalColumn.IsError;
                costs.Error = totalColumn.Error;
                costs.ErrorToolTip = totalColumn.ErrorToolTip;
            }

            return costs;
        }

        /// <summary>
        /// Computes one month's column and folds its hours and kWh into totalColumn. A condensing
        /// unit that is not HLR is rated at the given ambient with minCond applied by
        /// calculateWithMinCond. Any other model is handled through its compressor, with the
        /// condensing temperature taken from the ambient.
        /// </summary>
        private AnnualRunningCostDetailViewModel GetAnnualRunningCostDefaultColumn(BaseModel baseModel, OpConditions opConditions, double ambient, int dayHours, int nightHours, double condAboveAmbient, double minCond, double dayLoad, double nightLoad, ref AnnualRunningCostDetailViewModel totalColumn)
        {
            AnnualRunningCostDetailViewModel column = null;
            opConditions.matchRequirement = true;
            if (baseModel is CondensingUnit && !baseModel.isHlr)
            {
                CondensingUnit cond = (CondensingUnit)baseModel;

                // The month's ambient must be set before calculateCycle, which works from the
                // refrigerant and the current conditions.
                opConditions.ambient = ambient;
                opConditions.calculateCycle(cond.refrigerant);

                cond.calculateWithMinCond(opConditions, minCond);

                column = GetCondUnitAnnualRunningCostColumn(cond, ambient, dayHours, nightHours, minCond, dayLoad, nightLoad);
            }
            else
            {
                // For HLR condensing units and non-condensing models, the compressor is looked up
                // from the base model. When no compressor is found, column stays null and becomes
                // an error placeholder below.
                var comp = _selectData.BaseModelCompressor(baseModel, baseModel.isHlr);
                if (comp != null)
                {
                    opConditions.useCondTemp = true;
                    // Condensing temperature is ambient plus the offset, floored at minCond. For
                    // example, ambient 5 with offset 10 gives 15; with minCond 20 it is raised to
                    // 20.
                    opConditions.CondensingTemperature = ambient + condAboveAmbient;
                    if (opConditions.CondensingTemperature < minCond)
                    {
                        opConditions.CondensingTemperature = minCond;
                    }
                    // calculateCycle runs only after the condensing temperature has its final
                    // value, so the floor is included in the cycle.
                    opConditions.calculateCycle(comp.refrigerant);

                    column = GetCompressorAnnualRunningCostColumn(comp, opConditions, ambient, dayHours, nightHours,
                        condAboveAmbient, minCond, dayLoad, nightLoad);
                }
            }

            // A failed or unsupported calculation still yields a column flagged "Error". This lets
            // the caller set its Header and add it to Details without a null check.
            if (column == null)
            {
                column = new AnnualRunningCostDetailViewModel();

                column.IsError = true;
                column.Error = "Error";
                column.ErrorToolTip = "Error";
            }

            // Only hours and kWh figures are summed into the total; Capacity is checked per month
            // and is not accumulated.
            totalColumn.DayHours += column.DayHours;
            totalColumn.DayCapacityHours += column.DayCapacityHours;
            totalColumn.DayInputKWH += column.DayInputKWH;
            totalColumn.DayHeatRejectionKWH += column.DayHeatRejectionKWH;
            totalColumn.NightHours += column.NightHours;
            totalColumn.NightCapacityHours += column.NightCapacityHours;
            totalColumn.NightInputKWH += column.NightInputKWH;
            totalColumn.NightHeatRejectionKWH += column.NightHeatRejectionKWH;

            // Capacity shortage?
            if (column.Capacity < dayLoad || column.Capacity < nightLoad)
            {
                // An existing "Error" is kept rather than being replaced by LowCapacity. Otherwise
                // capacity below either load marks the month, for example capacity 8 kW against a
                // 10 kW day load.
                if (!column.IsError)
                {
                    column.IsError = true;
                    column.Error = "LowCapacity";
                    column.ErrorToolTip = "LowCapacity";
                }
            }

            // Each failing month overwrites the total's Error and tooltip, so after the loop the
            // total holds the last failing month's message.
            if (column.IsError)
            {
                totalColumn.IsError = true;
                totalColumn.ErrorToolTip = column.ErrorToolTip;
                totalColumn.Error = column.Error;
            }

            return column;
        }

        /// <summary>
        /// Same monthly walk as the project-details version, but it uses the supplied evapTemp, the
        /// comparison model's refrigerant name, and the base model found by comparisonModel.Index
        /// instead of the project's own.
        /// </summary>
        private AnnualRunningCostViewModel GetAnnualRunningCostComparisonForProject(ProjectModel project, double condAboveAmbient, double minCond, ICustomLoadInterval[] loads, double evapTemp, double subcooling, BaseModelViewModel comparisonModel)
        {
            var costs = new AnnualRunningCostViewModel(project.DayElectricityCost ?? 0, project.NightElectricityCost ?? 0);
            var totalColumn = new AnnualRunningCostDetailViewModel();

            costs.CurrencySymbol = GetCurrencySymbolForProject(project);
            costs.Load = 0;
            costs.NightLoad = 0;
            costs.MinCondensing = minCond;
            costs.EvapTemp = evapTemp;
            costs.SuctionSuperheat = project.Superheat ?? 0;
            costs.RefrigerantName = comparisonModel.Refrigerant.Name;

            var dayNightRecord = _selectData.GetDayNightRecordByLocationName(project.Location);
            if (dayNightRecord == null && _selectData.DayNightRecords.Count > 0)
                // If no day/night hours can be found, use the first set of DayNightHours by default
                dayNightRecord = _selectData.DayNightRecords[0];

            // comparisonModel.Index is looked up in the same view (condensing unit or not) as the
            // project.
            var baseModel = _selectData.GetBaseModelByIndex(comparisonModel.Index, project.IsCondensingUnitView);

            if (dayNightRecord != null && baseModel != null)
            {
                int loadIndex = 0;
                for (int i = 0; i < 12; ++i)
                {
                    if (dayNightRecord.Nights[i] > 0 || dayNightRecord.Days[i] > 0)
                    {
                        // Don't create columns if there are no hours
                        if (loads.Length > loadIndex)
                        {
                            // Work out night load from given project load details
                            // (night load is stored in percentage from (night load kW / day load kW) * 100,
                            // So NightLoadPercentage / 100 to get actual percentage
                            double nightLoad = (double)loads[loadIndex].DayLoad * (((double)loads[loadIndex].NightLoadPercentage) / 100);

                            // Get new column for this month
                            var column = GetAnnualRunningCostComparisonColumn(baseModel, project.OperatingConditions,
                                dayNightRecord.Temperatures[i], dayNightRecord.Days[i], dayNightRecord.Nights[i],
                                condAboveAmbient, minCond, (double)loads[loadIndex].DayLoad, nightLoad, evapTemp, subcooling,
                                ref totalColumn);

                            column.Header = (i + 1).ToString();
                            costs.Details.Add(column);
                            ++loadIndex;
                        }
                    }
                }

                costs.TotalColumn = totalColumn;
                costs.IsError = totalColumn.IsError;
                costs.Error = totalColumn.Error;
                costs.ErrorToolTip = totalColumn.ErrorToolTip;
            }

            return costs;
        }

        /// <summary>
        /// Before the shared dispatch, this sets the evaporating temperature and subcooling
        /// directly on the conditions and turns off useLiq. Unlike the default column, every
        /// condensing unit goes down the unit path with no HLR check, and the compressor lookup
        /// passes false.
        /// </summary>
        protected AnnualRunningCostDetailViewModel GetAnnualRunningCostComparisonColumn(BaseModel baseModel, OpConditions opConditions, double ambient, int dayHours, int nightHours, double condAboveAmbient, double minCond, double dayLoad, double nightLoad, double evapTemp, double subcooling, ref AnnualRunningCostDetailViewModel totalColumn)
        {
            AnnualRunningCostDetailViewModel column = null;
            opConditions.useEvapTemp = true;
            // These settings stay on opConditions for the rest of the months, since each call
            // rewrites them with the same values first.
            opConditions.EvaporatingTemperature = evapTemp;
            opConditions.useLiq = false;
            opConditions.Subcooling = subcooling;
            opConditions.matchRequirement = true;

            if (baseModel is CondensingUnit)
            {
                CondensingUnit cond = (CondensingUnit)baseModel;

                opConditions.ambient = ambient;
                opConditions.calculateCycle(cond.refrigerant);

                cond.calculateWithMinCond(opConditions, minCond);

                column = GetCondUnitAnnualRunningCostColumn(cond, ambient, dayHours, nightHours, minCond, dayLoad, nightLoad);
            }
            else
            {
                var comp = _selectData.BaseModelCompressor(baseModel, false);
                if (comp != null)
                {
                    opConditions.useCondTemp = true;
                    // Same floor as the default column: with ambient 30, offset 10 and minCond 25,
                    // the condensing temperature is 40.
                    opConditions.CondensingTemperature = ambient + condAboveAmbient;
                    if (opConditions.CondensingTemperature < minCond)
                    {
                        opConditions.CondensingTemperature = minCond;
                    }
                    opConditions.calculateCycle(comp.refrigerant);

                    column = GetCompressorAnnualRunningCostColumn(comp, opConditions, ambient, dayHours, nightHours,
                        condAboveAmbient, minCond, dayLoad, nightLoad);
                }
            }

            // Same placeholder rule as the default column: a null result becomes a column marked
            // "Error".
            if (column == null)
            {
                column = new AnnualRunningCostDetailViewModel();
                
                column.IsError = true;
                column.Error = "Error";
                column.ErrorToolTip = "Error";
            }

            // Accumulation mirrors the default column so both tables produce comparable totals.
            totalColumn.DayHours += column.DayHours;
            totalColumn.DayCapacityHours += column.DayCapacityHours;
            totalColumn.DayInputKWH += column.DayInputKWH;
            totalColumn.DayHeatRejectionKWH += column.DayHeatRejectionKWH;
            totalColumn.NightHours += column.NightHours;
            totalColumn.NightCapacityHours += column.NightCapacityHours;
            totalColumn.NightInputKWH += column.NightInputKWH;
            totalColumn.NightHeatRejectionKWH += column.NightHeatRejectionKWH;

            // Capacity shortage?
            if (column.Capacity < dayLoad || column.Capacity < nightLoad)
            {
                // LowCapacity is only applied to a column that has no earlier error.
                if (!column.IsError)
                {
                    column.IsError = true;
                    column.Error = "LowCapacity";
                    column.ErrorToolTip = "LowCapacity";
                }
            }
            
            // As in the default column, the most recent failing month decides the total's message.
            if (column.IsError)
            {
                totalColumn.IsError = true;
                totalColumn.ErrorToolTip = column.ErrorToolTip;
                totalColumn.Error = column.Error;
            }

            return column;
        }

        /// <summary>
        /// Scans the available currencies for one whose ThreeLetterISO matches project.Currency and
        /// returns its symbol. If nothing matches, an empty string is returned so the view shows no
        /// symbol.
        /// </summary>
        private string GetCurrencySymbolForProject(ProjectModel project)
        {
            var currencies = GetAvailableCurrencies();
            foreach (var currency in currencies)
            {
                // Warning 612 is suppressed around the Symbol read because that member is marked
                // obsolete.
                if (currency.ThreeLetterISO.Equals(project.Currency))
#pragma warning disable 612
                    return currency.Symbol;
#pragma warning restore 612
            }
            return string.Empty;
        }

        /// <summary>
        /// Gathers key and data-file state from _selectData.VersionInfo into one status view model.
        /// </summary>
        public VersionStatusViewModel GetInvalidDataFileStatuses()
        {
            VersionStatusViewModel model = new VersionStatusViewModel();
            // A key is required if either the data files or the software need one.
            model.KeyRequired = _selectData.VersionInfo.DataFilesRequireKey || _selectData.VersionInfo.SoftwareRequiresKey;
            model.IsInvalidKey = _selectData.VersionInfo.IsInvalidKey;
            model.KeyExpiryDate = _selectData.VersionInfo.KeyExpiryDate;
            model.KeyFileExists = _selectData.VersionInfo.KeyFileExists;
            // The version is invalid when any data file's status value is the string
            // "InvalidVersion".
            model.IsInvalidVersion = _selectData.VersionInfo.DataFileStatus.ContainsValue("InvalidVersion");

            // Each data-file status entry becomes one row, keyed by file name.
            foreach (var dataFile in _selectData.VersionInfo.DataFileStatus)
            {
                var version = new FileStatusViewModel { DataFile = dataFile.Key, Status = dataFile.Value };
                model.FileStatuses.Add(version);
            }

            return model;
        }
        #region Seasonal Energy Performance Ratio

        /// <summary>
        /// Resolves the user's current project and builds the SEPR report for it.
        /// </summary>
        public SeprCalculationViewModel GetSeprResultsForCurrentProject(Guid userId)
        {
            return GetSeprResultsForProject(GetCurrentProject(userId));
        }

        /// <summary>
        /// Builds the SEPR table rows for the project's base model. Only condensing units produce a
        /// report: any other model makes the "as" cast null, and an empty view model is returned.
        /// </summary>
        private SeprCalculationViewModel GetSeprResultsForProject(ProjectModel project)
        {
            var seprCalc = new SeprCalculationViewModel();
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView) as CondensingUnit;
            
            if (baseModel != null)
            {
                // CalcSepr must run before SeprLt and SeprMt are read; the code then treats a null
                // side as "no data for that temperature range".
                baseModel.CalcSepr();
                
                bool hasLt = baseModel.SeprLt != null;
                bool hasMt = baseModel.SeprMt != null;

                if (hasLt || hasMt)
                {
                    // Every data row carries an LT and an MT value. A side without data gets null,
                    // so the view can leave that cell empty.
                    seprCalc.Items.Add(GetSeprDataItem("[key.EvaporatingTemperature]", "t", 
                        hasLt ? baseModel.SeprLt.EvapTemp.ToString("0") : null,
                        hasMt ? baseModel.SeprMt.EvapTemp.ToString("0") : null,
                        "&#176;C"));

                    // Electricity and SEPR rows appear only if at least one side is not COP-based,
                    // and a COP-based side gets null in these rows.
                    if (hasLt && !baseModel.SeprLt.UsesCOP || hasMt && !baseModel.SeprMt.UsesCOP)
                    {
                        seprCalc.Items.Add(GetSeprDataItem("[key.AnnualElectricityConsumption]", "Q",
                            hasLt && !baseModel.SeprLt.UsesCOP ? baseModel.SeprLt.Electricity.ToString("0") : null,
                            hasMt && !baseModel.SeprMt.UsesCOP ? baseModel.SeprMt.Electricity.ToString("0") : null,
                            "kWh/a"));

                        seprCalc.Items.Add(GetSeprDataItem("[key.SeasonalEnergyPerformanceRatio]", "SEPR",
                            hasLt && !baseModel.SeprLt.UsesCOP ? baseModel.SeprLt.Sepr.ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                            hasMt && !baseModel.SeprMt.UsesCOP ? baseModel.SeprMt.Sepr.ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                            string.Empty));
                    }

                    // Labels A to D name the four full-load ambient points and "3" names the
                    // max-ambient point at index 4. If either side uses COP, point B is relabelled
                    // "2" and conditionType becomes empty, so "[key.DeclaredCoolingCapacity]"
                    // turns into "[key.CoolingCapacity]".
                    string[] labels = new string[] { "A", "B", "C", "D", "3" };
                    string conditionType = "Declared";
                    if (hasLt && baseModel.SeprLt.UsesCOP || hasMt && baseModel.SeprMt.UsesCOP)
                    {
                        labels[1] = "2";
                        conditionType = string.Empty;
                    }

                    // Points at index 0 and 1 always get a section. Points 2 and 3 are shown only
                    // if either side has a capacity above zero there.
                    for (int i = 0; i < 4; ++i)
                    {
                        // Section-header ambients use an empty string for a missing side, while
                        // data rows use null.
                        var ambientLt = hasLt ? baseModel.SeprLt.Ambient[i].ToString("0") : string.Empty;
                        var ambientMt = hasMt ? baseModel.SeprMt.Ambient[i].ToString("0") : string.Empty;

                        // Data at points C and D might not exist
                        if (i < 2 || (hasLt && baseModel.SeprLt.Capacity[i] > 0 || hasMt && baseModel.SeprMt.Capacity[i] > 0))
                        {
                            seprCalc.Items.Add(GetSeprSectionHeader(string.Format("[key.ParametersAtFullLoadAmbientPoint{0}]", labels[i]),
                                ambientLt, ambientMt,
                                "&#176;C"));

                            // The first point uses the "Rated" keys; later points use the declared
                            // (or plain, for COP) keys built from conditionType.
                            if (i == 0)
                            {
                                seprCalc.Items.Add(GetSeprDataItem("[key.RatedCoolingCapacity]", "P<sub>" + labels[i] + "</sub>",
                                    hasLt ? baseModel.SeprLt.Capacity[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                                    hasMt ? baseModel.SeprMt.Capacity[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                                    "kW"));

                                seprCalc.Items.Add(GetSeprDataItem("[key.RatedPowerInput]", "D<sub>" + labels[i] + "</sub>",
                                    hasLt ? baseModel.SeprLt.Power[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                                    hasMt ? baseModel.SeprMt.Power[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                                    "kW"));

                                seprCalc.Items.Add(GetSeprDataItem("[key.RatedCOP]", "COP<sub>" + labels[i] + "</sub>",
                                    hasLt ? baseModel.SeprLt.COP[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                                    hasMt ? baseModel.SeprMt.COP[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                                    string.Empty));
                            }
                            else
                            {
                                seprCalc.Items.Add(GetSeprDataItem("[key." + conditionType + "CoolingCapacity]", "P<sub>" + labels[i] + "</sub>",
                                    hasLt ? baseModel.SeprLt.Capacity[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                                    hasMt ? baseModel.SeprMt.Capacity[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                                    "kW"));

                                seprCalc.Items.Add(GetSeprDataItem("[key." + conditionType + "PowerInput]", "D<sub>" + labels[i] + "</sub>",
                                    hasLt ? baseModel.SeprLt.Power[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                                    hasMt ? baseModel.SeprMt.Power[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                                    "kW"));

                                seprCalc.Items.Add(GetSeprDataItem("[key." + conditionType + "COP]", "COP<sub>" + labels[i] + "</sub>",
                                    hasLt ? baseModel.SeprLt.COP[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                                    hasMt ? baseModel.SeprMt.COP[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                                    string.Empty));
                            }
                        }
                    }

                    // The max-ambient section uses index 4 of each side's arrays and is read only
                    // for sides that have UseMaxAmbient set.
                    bool hasMaxAmbientLt = hasLt && baseModel.SeprLt.UseMaxAmbient;
                    bool hasMaxAmbientMt = hasMt && baseModel.SeprMt.UseMaxAmbient;

                    if (hasMaxAmbientLt || hasMaxAmbientMt)
                    {
                        int i = 4;
                        var ambientLt = hasMaxAmbientLt ? baseModel.SeprLt.Ambient[i].ToString("0") : string.Empty;
                        var ambientMt = hasMaxAmbientMt ? baseModel.SeprMt.Ambient[i].ToString("0") : string.Empty;

                        seprCalc.Items.Add(GetSeprSectionHeader("[key.ParametersAtFullLoadAmbient]",
                            ambientLt, ambientMt,
                            "&#176;C"));
                        
                        seprCalc.Items.Add(GetSeprDataItem("[key." + conditionType + "CoolingCapacity]", "P<sub>" + labels[i] + "</sub>",
                            hasMaxAmbientLt ? baseModel.SeprLt.Capacity[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                            hasMaxAmbientMt ? baseModel.SeprMt.Capacity[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                            "kW"));

                        seprCalc.Items.Add(GetSeprDataItem("[key." + conditionType + "PowerInput]", "D<sub>" + labels[i] + "</sub>",
                            hasMaxAmbientLt ? baseModel.SeprLt.Power[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                            hasMaxAmbientMt ? baseModel.SeprMt.Power[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                            "kW"));

                        seprCalc.Items.Add(GetSeprDataItem("[key." + conditionType + "COP]", "COP<sub>" + labels[i] + "</sub>",
                            hasMaxAmbientLt ? baseModel.SeprLt.COP[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                            hasMaxAmbientMt ? baseModel.SeprMt.COP[i].ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : null,
                            string.Empty));
                    }

                    // Degradation coefficients are blank strings for a side with no SEPR data.
                    seprCalc.DegredationCoefficientLt = hasLt ? baseModel.SeprLt.DegradeCoeff.ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : string.Empty;
                    seprCalc.DegredationCoefficientMt = hasMt ? baseModel.SeprMt.DegradeCoeff.ToRoundedString(2, DecimalSeparator).RemoveThousandsSeparator() : string.Empty;
                    // Capacity control is reported as stepless or fixed depending on
                    // IsDigitalForSeprReport.
                    seprCalc.CapacityControl = baseModel.IsDigitalForSeprReport() ? "[key.Stepless]" : "[key.Fixed]";
                }

                // These flags are set whenever the base model is a condensing unit, even if
                // neither side has data and no rows were added.
                seprCalc.HasLt = hasLt;
                seprCalc.HasMt = hasMt;
                seprCalc.UsesCopLt = hasLt && baseModel.SeprLt.UsesCOP;
                seprCalc.UsesCopMt = hasMt && baseModel.SeprMt.UsesCOP;
            }

            return seprCalc;
        }

        /// <summary>
        /// Builds a normal data row with symbol and unit. IsSectionHeader is false so the view
        /// formats it as a value line.
        /// </summary>
        private SeprDataItemViewModel GetSeprDataItem(string name, string symbol, string ltValue, string mtValue, string unit)
        {
            var item = new SeprDataItemViewModel();
            item.Item = name;
            item.Symbol = symbol;
            item.LtValue = ltValue;
            item.MtValue = mtValue;
            item.Unit = unit;
            item.IsSectionHeader = false;

            return item;
        }

        /// <summary>
        /// Builds a section header row, which has no symbol. Its LT/MT values are the point's
        /// ambient temperatures.
        /// </summary>
        private SeprDataItemViewModel GetSeprSectionHeader(string name, string ltValue, string mtValue, string unit)
        {
            var item = new SeprDataItemViewModel();
            item.Item = name;
            item.LtValue = ltValue;
            item.MtValue = mtValue;
            item.Unit = unit;
            item.IsSectionHeader = true;

            return item;
        }
        #endregion Seasonal Energy Performance Ratio

        /// <summary>
        /// The path is joined by plain string concatenation, so the settings must carry their own
        /// directory separators. AllowUpdates counts only when it is exactly "true". Builds other
        /// than Standard read from a subfolder named after the build.
        /// </summary>
        public List<CountryViewModel> GetListOfCountries()
        {
            // Only the exact lowercase string "true" turns updates on; "True" or a missing setting
            // both count as false.
            bool allowUpdates = Config.GetSetting("AllowUpdates") == "true";
            // With updates on, files come from the common application data folder plus
            // AppDataPath; otherwise from the application base directory plus AppDataInstallPath.
            string appDataDir = allowUpdates ? Config.GetSetting("AppDataPath") : Config.GetSetting("AppDataInstallPath");
            string appDir = allowUpdates ? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) : System.AppDomain.CurrentDomain.BaseDirectory;
            if (Config.BuildConfiguration != BuildVersion.Standard)
            {
                // The subfolder is the BuildVersion member's name followed by a backslash, added
                // after the chosen data directory.
                appDataDir += Config.BuildConfiguration.ToString() + "\\";
            }
            return GetListOfCountries(appDir + appDataDir + Config.GetSetting("CountriesTextFile"));
        }

        /// <summary>
        /// Reads the whole file and keeps only lines exactly two characters long, so blank lines,
        /// longer text and codes with surrounding spaces are dropped. File.ReadAllLines throws if
        /// the file is missing.
        /// </summary>
        public List<CountryViewModel> GetListOfCountries(string dataPath)
        {
            string[] countries = System.IO.File.ReadAllLines(dataPath);
            var countryData = new List<CountryViewModel>();

            foreach (var country in countries)
            {
                if (country.Length == 2)
                {
                    // DisplayName is a localisation key built from the code, such as
                    // "[key.Country_GB]" for the line "GB", left for the view to translate.
                    countryData.Add(new CountryViewModel { ISOTwoLetterCode = country, DisplayName = string.Format("[key.Country_{0}]", country) });
                }
            }

            return countryData;
        }
    }
}
