/*
 * Builds the view models for a project's performance tables and its compressor selection list. The
 * table entry points choose which performance parameters to show and which operating conditions to
 * use. They then hand off to GetTablesForProject, which fetches one table object from TableManager
 * and turns it into one TableViewModel per parameter. Each of those view models gets a highlighted
 * cell for the current operating point. The selection-list entry points choose a column set and
 * whether to include custom families, and then pass to GetSelectionListForProject, which builds
 * the headers and rows and sorts the combined list. Every public method first loads the user's
 * current project and user details, keyed by the same user id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Omu.ValueInjecter;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : SelectBusiness.Abstract.IViewModelFactory
    {
        /// <summary>
        /// Row order here is fixed: six rows are always present. A compressor adds IsenEfficiency,
        /// for seven rows. A non-HLR condensing unit adds CondTemp, also seven rows. An HLR
        /// condensing unit stays at six.
        /// </summary>
        private List<Params> GetPerformanceTableRows(bool isCondensingUnit, bool isHlr)
        {
            var result = new List<Params>();

            result.Add(Params.Capacity);
            result.Add(Params.Power);
            result.Add(Params.COP);
            result.Add(Params.Current);
            result.Add(Params.MassFlow);
            result.Add(Params.HeatRejection);
            if (!isCondensingUnit)
            {
                result.Add(Params.IsenEfficiency);
            }
            if(isCondensingUnit && !isHlr)
            {
                result.Add(Params.CondTemp);
            }

            return result;
        }

        /// <summary>
        /// The four extra rows shown for an EVI compressor, in the same order GetStandardTables
        /// appends them.
        /// </summary>
        private List<Params> GetEviPerformanceTableRows()
        {
            return new List<Params>
            {
                Params.SubcoolerCapacity,
                Params.InjectionMassFlow,
                Params.TsiDew,
                Params.LiquidTemp
            };
        }

        /// <summary>
        /// A null base model counts as a condensing unit whenever the project is in condensing-unit
        /// view. This flag picks which stored table id the user details return. That id may name a
        /// custom table; GetTablesForProject falls back to the default layout when no custom table
        /// is found.
        /// </summary>
        public TablesViewModel GetTablesForCurrentProject(Guid userId)
        {
            var proj = GetCurrentProject(userId);
            var baseModel = _selectData.GetBaseModelByIndex(proj.BaseModelIndex, proj.IsCondensingUnitView);
            bool isCondUnit = proj.IsCondensingUnitView && (baseModel == null || !baseModel.isHlr);
            var uds = _userRepository.GetUserDetails(userId);
            Guid selId = uds.GetSelectedTableId(uds.Units, isCondUnit);
            
            return GetTablesForProjectWithStandardParams(proj, proj.OperatingConditions, uds.Units, selId);
        }

        /// <summary>
        /// Builds the data-sheet tables at the model's standard rating conditions instead of the
        /// user's chosen operating point. The project's own OperatingConditions value is taken and
        /// edited in place, so whether the project sees these edits depends on whether OpConditions
        /// is a class or a struct.
        /// </summary>
        public TablesViewModel GetDataSheetTablesForCurrentProject(Guid userId, bool isAhri)
        {
            var proj = GetCurrentProject(userId);

            var uds = _userRepository.GetUserDetails(userId);
            var operConds = proj.OperatingConditions;
            operConds.advanced = false;
            operConds.useAll = true;
            operConds.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;
            // When there is no base model, the standard-condition step is skipped and only the
            // flags set above and below apply.
            var bm = _selectData.GetBaseModelByIndex(proj.BaseModelIndex, proj.IsCondensingUnitView);
            if (bm != null)
            {
                bool isCondUnit = proj.IsCondensingUnitView && !bm.isHlr;

                // An HLR model takes its standard conditions from the base model and is never
                // treated as a condensing unit here. Any other model takes them from its
                // compressor, looked up with the computed condensing-unit flag.
                if (bm.isHlr)
                {
                    SetOpCondsToStandardConditions(ref operConds, bm.stdCond, isAhri, false);
                }
                else
                {
                    Compressor cmp = _selectData.BaseModelCompressor(bm, isCondUnit);
                    SetOpCondsToStandardConditions(ref operConds, cmp.stdCond, isAhri, isCondUnit);
                }
            }

            // These are assigned after the standard-condition step, so 100 % load and 50 Hz are
            // what the tables use, whatever that step left.
            operConds.percentLoaded = 100;
            operConds.SpeedHz = 50;


            var performanceRows = new List<Params>();
            performanceRows.Add(Params.Capacity);
            performanceRows.Add(Params.Power);
            performanceRows.Add(Params.Current);
            performanceRows.Add(Params.MassFlow);

            // Guid.Empty makes GetTablesForProject use the default table layout instead of a
            // custom one.
            return GetTablesForProject(proj, performanceRows, operConds, uds.Units, Guid.Empty);
        }

        /// <summary>
        /// One table is built per selected parameter, in the order given. A parameter that appears
        /// twice yields two tables. The project's current operating conditions are used as they
        /// are, with the default layout.
        /// </summary>
        public TablesViewModel GetTablesForCurrentProject(Guid userId, List<ParamViewModel> selectedParams)
        {
            var performanceRows = new List<Params>();

            foreach(var param in selectedParams)
            {
                performanceRows.Add(param.ActualParam);
            }

            var proj = GetCurrentProject(userId);
            var uds = _userRepository.GetUserDetails(userId);
            return GetTablesForProject(proj, performanceRows, proj.OperatingConditions, uds.Units, Guid.Empty);
        }

        /// <summary>
        /// Returns an empty TablesViewModel when the base model cannot be found. The compressor is
        /// looked up with the raw condensing-unit view flag, while the table rows use the flag
        /// corrected for HLR models.
        /// </summary>
        private TablesViewModel GetTablesForProjectWithStandardParams(ProjectModel project, OpConditions opConditions,
            MeasurementUnits units, Guid tableId)
        {
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
            if(baseModel != null)
            {
                Compressor compr = _selectData.BaseModelCompressor(baseModel, project.IsCondensingUnitView);
                bool isCondUnit = project.IsCondensingUnitView && !baseModel.isHlr;
                
                bool isTranscrit = false;
                double lowT, highT, critHigh, critLow;
                // Only a compressor can be transcritical. It must report envelope limits, use CO2,
                // and have a fourth envelope value above the refrigerant's critical pressure.
                if(!isCondUnit && compr.getEnvelopeLimits(out lowT, out highT, out critHigh, out critLow))
                {
                    if(project.Refrigerant.isCO2 && critLow > project.Refrigerant.critPress)
                    {
                        isTranscrit = true;
                    }
                }

                List<Params> performanceRows = GetStandardTables(isCondUnit, isTranscrit, compr.isEVI());
                return GetTablesForProject(project, performanceRows, opConditions, units, tableId);
            }

            return new TablesViewModel();
        }

        /// <summary>
        /// Fetches one table object for the project and renders it once per parameter in
        /// tableParams. Each copy gets its own headers, units, display name and highlighted cell.
        /// If the base model or the table object is missing, Tables is an empty list.
        /// </summary>
        private TablesViewModel GetTablesForProject(ProjectModel project, List<Params> tableParams, OpConditions opCons,
            MeasurementUnits units, Guid tableId)
        {
            TablesViewModel result = new TablesViewModel();
            
            List<TableViewModel> tables = new List<TableViewModel>();
            var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
            if(baseModel != null)
            {
                Compressor selectedCompressor = _selectData.BaseModelCompressor(baseModel, project.IsCondensingUnitView);

                TableManager tableManager = new TableManager();
                bool isCondUnit = project.IsCondensingUnitView && !baseModel.isHlr;
                TableObject tableObj = null;
                // Table choice: Guid.Empty always uses the default layout. A non-empty id uses the
                // user's custom table only when _customData exists and the table is found;
                // otherwise the default layout is used.
                if(tableId == Guid.Empty)
                {
                    tableObj = tableManager.SelectTableData(baseModel, isCondUnit,
                        opCons, units);
                }
                else if(_customData != null)
                {
                    var cTab = _customData.GetCustomTable(project.UserId.GetValueOrDefault(), tableId);
                    if(cTab != null)
                    {
                        tableObj = tableManager.SelectTableData(baseModel, isCondUnit, opCons,
                            units, cTab);
                    }
                    else
                    {
                        tableObj = tableManager.SelectTableData(baseModel, isCondUnit,
                            opCons, units);
                    }
                }
                else
                {
                    tableObj = tableManager.SelectTableData(baseModel, isCondUnit,
                        opCons, units);
                }

                if(tableObj != null)
                {
                    //Display a message if glide is selected with Midpoint
                    if (selectedCompressor != null)
                    {
                        // Flags a glide refrigerant (glide text other than "N") evaluated at the
                        // midpoint protocol, so a notice can be shown.
                        result.IsMidPoint = selectedCompressor.refrigerant.glide.ToString() != "N" && opCons.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint;
                    }
                    else
                    {
                        result.IsMidPoint = false;
                    }

                    bool isTranscrit = false;
                    double loT, hiT, loP, hiP;
                    double subcool = opCons.Subcooling;

                    // The out arguments here follow the same positions as in
                    // GetTablesForProjectWithStandardParams; the fourth value is compared with the
                    // critical pressure in both places.
                    if(!isCondUnit &&
                        selectedCompressor.getEnvelopeLimits(out loT, out hiT, out hiP, out loP) &&
                        project.Refrigerant.isCO2)
                    {
                        if (loP > project.Refrigerant.critPress)
                        {
                            isTranscrit = true;
                        }
                        // Above the critical pressure, the reported subcooling is forced to 0. The
                        // check uses the condensing pressure in the operating conditions, not the
                        // table headers.
                        if(opCons.CondensingPressure > project.Refrigerant.critPress)
                        {
                            subcool = 0;
                        }
                    }

                    foreach (Params param in tableParams)
                    {
                        TableViewModel viewModel = GetTableViewModelForTable(tableObj, param, project.Refrigerant.isCO2, project.Refrigerant.critTemp);
                        viewModel.IsTranscritical = isTranscrit;
                        // Subcooling and its unit are converted with the user's units. The cell
                        // values and Unit below use the table object's own units.
                        viewModel.SubCooling = UnitConversions.ConvertFromSI(subcool, Params.TempDiff, units);
                        viewModel.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");
                        viewModel.IsCondensingUnit = project.IsCondensingUnitView && !baseModel.isHlr;
                        viewModel.IsPreliminaryData = baseModel.isPrelim();
                        viewModel.ViewParameter = param.ToString();

                        // The display name is chosen by the first matching rule: Current (two
                        // inverter/non-inverter variants), CondTemp, COP in imperial units shown
                        // as "EER", Capacity in advanced mode shown as "EvaporatorCapacity", and
                        // otherwise the parameter name.
                        if (param == Params.Current)
                        {
                            if (baseModel.isVariableSpeed())
                            {
                                viewModel.DisplayName = "InverterCurrentAt";
                            }
                            else
                            {
                                viewModel.DisplayName = "CurrentAt";
                            }
                        }
                        else if (param == Params.CondTemp)
                        {
                            viewModel.DisplayName = "CondensingTemp";
                        }
                        else if (param == Params.COP && units == MeasurementUnits.Imperial)
                        {
                            viewModel.DisplayName = "EER";
                        }
                        else if(param == Params.Capacity && opCons.advanced)
                        {
                            viewModel.DisplayName = "EvaporatorCapacity";
                        }
                        else
                        {
                            viewModel.DisplayName = param.ToString();
                        }

                        viewModel.Unit = UnitConversions.GetUnitForParam(param, tableObj.units, string.Empty);
                        // Current replaces the looked-up unit with the nominal voltage. For
                        // example, getVNom() returning 400 gives "400V, A".
                        if (param == Params.Current)
                        {
                            viewModel.Unit = string.Format("{0}V, A", baseModel.getVNom());
                        }

                        // A condensing unit always uses the ambient-temperature match, even if
                        // isTranscrit were set. Only compressor tables reach the transcritical
                        // match, which also marks the result as having a transcritical table.
                        if (isCondUnit)
                        {
                            viewModel = SetCondensingUnitTableViewModelSelectedCell(viewModel, opCons, tableObj.units);
                        }
                        else if (isTranscrit)
                        {
                            viewModel = SetCompressorTranscritTableViewModelSelectedCell(viewModel, opCons,
                                project.Refrigerant.critPress, units);
                            result.HasTranscriticalTable = true;

                        }
                        else
                        {
                            viewModel = SetCompressorTableViewModelSelectedCell(viewModel, opCons, units);
                        }

                        tables.Add(viewModel);
                    }
                }
            }

            // Widths are appended per column index, so ColumnWidths[i] lines up with
            // ColumnHeaders[i]. Every table asks the project for the same widths.
            foreach(TableViewModel vm in tables)
            {
                for(int i = 0; i < vm.ColumnHeaders.Count; i++)
                {
                    vm.ColumnWidths.Add(project.GetTableColumnWidth(i));
                }
            }

            result.Tables = tables;
            

            return result;
        }

        /// <summary>
        /// Finds the cell matching the operating point in a compressor table whose lower rows are
        /// saturated condensing temperatures and whose upper rows are gas-cooler outlet
        /// temperatures. The evaporating temperature (held in condTemp) is matched against the
        /// column headers in both parts. Conversion uses the user's units, so the header values
        /// must be in the same units.
        /// </summary>
        private TableViewModel SetCompressorTranscritTableViewModelSelectedCell(TableViewModel viewModel, OpConditions opCons,
            double critPress, MeasurementUnits units)
        {
            double condTemp = (double)UnitConversions.ConvertFromSI(opCons.EvaporatingTemperature, Params.CondTemp, units);
            double satCondTemp = (double)UnitConversions.ConvertFromSI(opCons.CondensingTemperature, Params.CondTemp, units);
            double coolGasTemp = (double)UnitConversions.ConvertFromSI(opCons.CoolGasTemperature, Params.CondTemp, units);

            //Transcritical point = first row with a vapour temperature
            int transcritRow = Int32.MaxValue;
            // If no row is marked as the transcritical header, transcritRow stays at
            // Int32.MaxValue and every row is matched on the saturated condensing temperature.
            for(int i = 0; i < viewModel.RowData.Count; i++)
            {
                if (viewModel.RowData[i].IsTranscritHeader)
                {
                    transcritRow = i;
                    break;
                }
            }

            for(int j = 0; j < viewModel.ColumnHeaderValues.Count; j++)
            {
                for(int k= 0; k < viewModel.RowHeaderValues.Count; k++)
                {
                    // Rows from the transcritical header down can match only when the condensing
                    // pressure is above critical, and are matched on the cool-gas temperature.
                    // Earlier rows use the saturated condensing temperature. A cell in the upper
                    // band needs the value within 10 past the last header.
                    if(k >= transcritRow)
                    {
                        if (opCons.CondensingPressure > critPress && condTemp >= viewModel.ColumnHeaderValues[j] && coolGasTemp >= viewModel.RowHeaderValues[k] && condTemp < viewModel.ColumnHeaderValues[viewModel.ColumnHeaderValues.Count - 1] + 10
                            && coolGasTemp < viewModel.RowHeaderValues[viewModel.RowHeaderValues.Count - 1] + 10 && (j == viewModel.ColumnHeaderValues.Count - 1 || condTemp < viewModel.ColumnHeaderValues[j + 1])
                            && (k == viewModel.RowHeaderValues.Count - 1 || coolGasTemp < viewModel.RowHeaderValues[k + 1]))
                        {
                            viewModel.ShowOpConds = true;
                            viewModel.OpCondsColumn = j;
                            viewModel.OpCondsRow = k;
                        }
                    }
                    else if (condTemp >= viewModel.ColumnHeaderValues[j] && satCondTemp >= viewModel.RowHeaderValues[k] && condTemp < viewModel.ColumnHeaderValues[viewModel.ColumnHeaderValues.Count - 1] + 10
                        && satCondTemp < viewModel.RowHeaderValues[viewModel.RowHeaderValues.Count - 1] + 10)
                    {
                        // The interval test is the same as in
                        // SetCompressorTableViewModelSelectedCell. Every cell that passes
                        // overwrites the previous match, so the last match in scan order is kept.
                        if ((j == viewModel.ColumnHeaderValues.Count - 1 || condTemp < viewModel.ColumnHeaderValues[j + 1])
                            && ((k == viewModel.RowHeaderValues.Count - 1 || satCondTemp < viewModel.RowHeaderValues[k + 1])))
                        {
                            viewModel.ShowOpConds = true;
                            viewModel.OpCondsColumn = j;
                            viewModel.OpCondsRow = k;
                        }
                    }
                }
            }

            return viewModel;
        }

        /// <summary>
        /// Marks the cell whose column interval holds the evaporating temperature (in condTemp) and
        /// whose row interval holds the condensing temperature. Each interval runs from its header
        /// up to the next header. The last header's interval runs up to that header plus 10. For
        /// example, with columns -10, 0 and 10: 5 selects column 1, 15 selects column 2, and 25 or
        /// -15 selects nothing, so ShowOpConds keeps its default. With ascending headers, at most
        /// one cell matches.
        /// </summary>
        private TableViewModel SetCompressorTableViewModelSelectedCell(TableViewModel viewModel, OpConditions opCons,
            MeasurementUnits units)
        {
            double condTemp = (double)UnitConversions.ConvertFromSI(opCons.EvaporatingTemperature, Params.CondTemp, units);
            double satCondTemp = (double)UnitConversions.ConvertFromSI(opCons.CondensingTemperature, Params.CondTemp, units);


            for (int j = 0; j < viewModel.ColumnHeaderValues.Count; j++)
            {
                for (int k = 0; k < viewModel.RowHeaderValues.Count; k++)
                {
                    if (condTemp >= viewModel.ColumnHeaderValues[j] && satCondTemp >= viewModel.RowHeaderValues[k] && condTemp < viewModel.ColumnHeaderValues[viewModel.ColumnHeaderValues.Count - 1] + 10
                        && satCondTemp < viewModel.RowHeaderValues[viewModel.RowHeaderValues.Count - 1] + 10)
                    {
                        if ((j == viewModel.ColumnHeaderValues.Count - 1 || condTemp < viewModel.ColumnHeaderValues[j + 1])
                            && ((k == viewModel.RowHeaderValues.Count - 1 || satCondTemp < viewModel.RowHeaderValues[k + 1])))
                        {
                            viewModel.ShowOpConds = true;
                            viewModel.OpCondsColumn = j;
                            viewModel.OpCondsRow = k;
                        }
                    }
                }
            }

            return viewModel;
        }

        /// <summary>
        /// Same interval match as the compressor version, but rows are matched on the ambient
        /// temperature. Conversion uses the units passed in, which the caller takes from the table
        /// object.
        /// </summary>
        private TableViewModel SetCondensingUnitTableViewModelSelectedCell(TableViewModel viewModel, OpConditions opCons,
             MeasurementUnits units)
        {
            double condTemp = (double)UnitConversions.ConvertFromSI(opCons.EvaporatingTemperature, Params.CondTemp, units);
            double ambientTemp = (double)UnitConversions.ConvertFromSI(opCons.ambient, Params.CondTemp, units);

            for (int j = 0; j < viewModel.ColumnHeaderValues.Count; j++)
            {
                for (int k = 0; k < viewModel.RowHeaderValues.Count; k++)
                {
                    if (condTemp >= viewModel.ColumnHeaderValues[j] && ambientTemp >= viewModel.RowHeaderValues[k] && condTemp < viewModel.ColumnHeaderValues[viewModel.ColumnHeaderValues.Count - 1] + 10
                        && ambientTemp < viewModel.RowHeaderValues[viewModel.RowHeaderValues.Count - 1] + 10)
                    {
                        if ((j == viewModel.ColumnHeaderValues.Count - 1 || condTemp < viewModel.ColumnHeaderValues[j + 1])
                            && ((k == viewModel.RowHeaderValues.Count - 1 || ambientTemp < viewModel.RowHeaderValues[k + 1])))
                        {
                            viewModel.ShowOpConds = true;
                            viewModel.OpCondsColumn = j;
                            viewModel.OpCondsRow = k;
                        }
                    }
                }
            }

            return viewModel;
        }

        /// <summary>
        /// Copies one parameter's values out of the shared table object. Both the formatted header
        /// strings and the raw header values are kept; the selected-cell methods compare against
        /// the raw values. The caller passes the refrigerant's CO2 flag as isTranscrit, and
        /// critValue is its critical temperature in SI units.
        /// </summary>
        private TableViewModel GetTableViewModelForTable(TableObject sourceTable, Params viewParam, bool isTranscrit, double critValue)
        {
            TableViewModel viewModel = new TableViewModel();

            bool foundTranscritTemp = false;

            for (int i = 0; i < sourceTable.columnHeads.Count; i++)
            {
                // Headers are rounded to one decimal and use the class's DecimalSeparator.
                viewModel.ColumnHeaders.Add(sourceTable.columnHeads[i].ToRoundedString(1, DecimalSeparator));
                viewModel.ColumnHeaderValues.Add(sourceTable.columnHeads[i]);
            }

            foreach (SelectTableRow row in sourceTable.theRows)
            {
                viewModel.RowHeaderValues.Add(row.rowHead);
                TableRowViewModel rowViewModel = new TableRowViewModel();
                rowViewModel.Header = row.rowHead.ToRoundedString(1, DecimalSeparator);


                // Only the first row whose header reaches the critical temperature, converted to
                // the table's units, is marked. SetCompressorTranscritTableViewModelSelectedCell
                // uses that row to split the table into two bands.
                if(isTranscrit && !foundTranscritTemp && row.rowHead >= UnitConversions.ConvertFromSI(critValue, Params.CondTemp, sourceTable.units))
                {
                    rowViewModel.IsTranscritHeader = true;
                    foundTranscritTemp = true;
                }
                
                for (int j = 0; j < sourceTable.columnHeads.Count; j++)
                {
                    // Fatal error codes (FirstFatalError and above) replace the value with the code.
                    // Smaller codes still show the converted, rounded value.
                    if (row.errorNumber(j) < ErrorCode.FirstFatalError)
                    {
                        rowViewModel.RowValues.Add(UnitConversions.ConvertFromSI(row.getData(j, viewParam), viewParam, sourceTable.units).KRound(viewParam).ToRoundedString(viewParam.Precision(), DecimalSeparator));
                    }
                    else
                    {
                        rowViewModel.RowValues.Add(row.errorNumber(j).ToString());
                    }

                    // The pressure from the CondPressure data is stored for every cell, error or
                    // not, and converted using the EvapPressure parameter's unit.
                    rowViewModel.CalculatedOptimumPressure.Add(UnitConversions.ConvertFromSI(row.getData(j, Params.CondPressure),
                        Params.EvapPressure, sourceTable.units));

                    // ErrorValues keeps every cell's error code, including the non-fatal ones
                    // whose value is still shown in RowValues.
                    rowViewModel.ErrorValues.Add(row.errorNumber(j).ToString());
                }

                viewModel.RowData.Add(rowViewModel);
            }

            return viewModel;
        }

        /// <summary>
        /// Seven rows are always present. A transcritical table adds CondPressure, a condensing
        /// unit adds CondTemp, and EVI adds four more. For example, a transcritical CO2 EVI
        /// compressor gets 7 + 1 + 4 = 12 tables.
        /// </summary>
        private List<Params> GetStandardTables(bool isCondUnit, bool isTranscrit, Boolean isEvi)
        {
            var result = new List<Params>();

            result.Add(Params.Capacity);
            result.Add(Params.Power);
            result.Add(Params.COP);
            result.Add(Params.Current);
            result.Add(Params.MassFlow);
            result.Add(Params.HeatRejection);
            result.Add(Params.IsenEfficiency);
            
            if(isTranscrit)
            {
                result.Add(Params.CondPressure);
            }
            if(isCondUnit)
            {
                result.Add(Params.CondTemp);
            }
            if(isEvi)
            {
                result.Add(Params.SubcoolerCapacity);
                result.Add(Params.InjectionMassFlow);
                result.Add(Params.TsiDew);
                result.Add(Params.LiquidTemp);
            }
            
            return result;
        }

        /// <summary>
        /// Builds a selection list with exactly six data columns. With custom columns, the
        /// project's stored list for the current view is cut to six. When fewer than six are
        /// stored, the list is padded from the available columns at the same positions. For
        /// example, four stored columns are followed by available[4] and available[5]. Without
        /// custom columns, the first six default columns are used.
        /// </summary>
        public SelectionListViewModel GetSelectionListForCurrentProject(Guid userId, int sortColumn, bool useCustomColumns)
        {
            var proj = GetCurrentProject(userId);
            var baseModel = _selectData.GetBaseModelByIndex(proj.BaseModelIndex, proj.IsCondensingUnitView);
            var columnList = new List<SelectionListColumn>();

            bool isCondUnit = proj.IsCondensingUnitView && (baseModel == null || !baseModel.isHlr);
            if(useCustomColumns)
            {
                

                if(isCondUnit)
                {
                    if(baseModel == null || !baseModel.isHlr)
                    {
                        columnList.AddRange(proj.CondensingUnitSelectionListDataColumns.Take(6).ToArray());
                    }
                    else
                    {
                        columnList.AddRange(proj.CompressorSelectionListDataColumns.Take(6).ToArray());
                    }
                }
                else
                {
                    columnList.AddRange(proj.CompressorSelectionListDataColumns.Take(6).ToArray());
                }

                while(columnList.Count < 6)
                {
                    columnList.Add(GetAvailableSelectionListColumns(isCondUnit)[columnList.Count]);
                }
            }
            else
            {
                columnList.AddRange(GetDefaultSelectionListColumns().Take(6));
            }

            var userDetails = _userRepository.GetUserDetails(userId);
            List<CustomFamilyModel> customFamilies;
            // Custom families are fetched only when the project shows them; otherwise an empty
            // list is passed on.
            if(proj.ShowCustomFamilies)
            {
                customFamilies = GetCustomFamilyModelsForUser(userId);
            }
            else
            {
                customFamilies = new List<CustomFamilyModel>();
            }

            return GetSelectionListForProject(proj, customFamilies, sortColumn,
                columnList.ToArray(), userDetails.Units);
        }

        /// <summary>
        /// Same as the six-column overload, but with a caller-chosen count. Padding indexes the
        /// available columns by the current count, so columnCount must not exceed the number of
        /// available columns.
        /// </summary>
        public SelectionListViewModel GetSelectionListForCurrentProject(Guid userId, int sortColumn, int columnCount, bool useCustomColumns)
        {
            var proj = GetCurrentProject(userId);
            var baseModel = _selectData.GetBaseModelByIndex(proj.BaseModelIndex, proj.IsCondensingUnitView);
            bool isCondUnit = proj.IsCondensingUnitView && (baseModel == null || !baseModel.isHlr);
            var columnList = new List<SelectionListColumn>();

            if (useCustomColumns)
            {
                if(isCondUnit)
                {
                    columnList.AddRange(proj.CondensingUnitSelectionListDataColumns.Take(columnCount));
                }
                else
                {
                    columnList.AddRange(proj.CompressorSelectionListDataColumns.Take(columnCount));
                }

                while (columnList.Count < columnCount)
                {
                    columnList.Add(GetAvailableSelectionListColumns(isCondUnit)[columnList.Count]);
                }
            }
            else
            {
                columnList.AddRange(GetDefaultSelectionListColumns().Take(columnCount));
            }

            var userDetails = _userRepository.GetUserDetails(userId);
            List<CustomFamilyModel> customFamilies;
            if (proj.ShowCustomFamilies)
            {
                customFamilies = GetCustomFamilyModelsForUser(userId);
            }
            else
            {
                customFamilies = new List<CustomFamilyModel>();
            }

            return GetSelectionListForProject(proj, customFamilies, sortColumn,
                columnList.ToArray(), userDetails.Units);
        }

        /// <summary>
        /// Uses the first six available columns for the current view and ignores the project's
        /// stored column choices.
        /// </summary>
        public SelectionListViewModel GetSelectionListForCurrentProjectWithAllColumns(Guid userId, int sortColumn)
        {
            var proj = GetCurrentProject(userId);
            var columnList = new List<SelectionListColumn>();

            var baseModel = _selectData.GetBaseModelByIndex(proj.BaseModelIndex, proj.IsCondensingUnitView);
            bool isCondUnit = proj.IsCondensingUnitView && (baseModel == null || !baseModel.isHlr);
            columnList.AddRange(GetAvailableSelectionListColumns(isCondUnit).Take(6));

            var userDetails = _userRepository.GetUserDetails(userId);
            List<CustomFamilyModel> customFamilies;
            if (proj.ShowCustomFamilies)
            {
                customFamilies = GetCustomFamilyModelsForUser(userId);
            }
            else
            {
                customFamilies = new List<CustomFamilyModel>();
            }

            return GetSelectionListForProject(proj, customFamilies, sortColumn,
                columnList.ToArray(), userDetails.Units);
        }

        /// <summary>
        /// sortColumn indexes columns both when the list is requested and when AllCompressors is
        /// sorted, so it must lie within 0 to columns.Length − 1.
        /// </summary>
        private SelectionListViewModel GetSelectionListForProject(ProjectModel project, List<CustomFamilyModel> customFamilies, int sortColumn,
            SelectionListColumn[] columns, MeasurementUnits units)
        {
            SelectionListViewModel result = new SelectionListViewModel();

            // The midpoint notice here depends on the project's UseMidPointForGlide flag, not on
            // the operating-condition protocol used for tables. Without a base model index,
            // IsMidPoint keeps its default.
            if (project.BaseModelIndex != null)
            {
                var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex,
                    project.IsCondensingUnitView);

                Compressor selectedCompressor = _selectData.BaseModelCompressor(baseModel, project.IsCondensingUnitView);
                if (selectedCompressor != null)
                {
                    //Display a message if glide is selected with Midpoint
                    result.IsMidPoint = selectedCompressor.refrigerant.glide.ToString() != "N" && project.UseMidPointForGlide;
                }
                else
                {
                    result.IsMidPoint = false;
                }
            }

            //Process the list
            SelectionList selList = _selectData.GetSelectionList(project, customFamilies, 
                columns[sortColumn], false);

            result.IsCondensingUnitView = project.IsCondensingUnitView;
            result.HasLoadingColumn = selList.NeedsPercentcolumn;
            result.HasSpeedColumn = selList.NeedsSpeedColumn;
            result.SpeedUnit = "1/s";
            // A refrigerant column is shown only when more than one refrigerant is selected.
            result.HasRefrigerantColumn = project.SelectedRefrigerants.Count > 1;
            // A missing index becomes 0 through GetValueOrDefault.
            result.SelectedModel = GetBaseModel(project.BaseModelIndex.GetValueOrDefault(),
                project.IsCondensingUnitView);

            // Header rules in precedence order: COP in imperial units shown as "EER", Capacity in
            // advanced mode shown as "EvaporatorCapacity", tech items shown as "TechData" plus
            // their parameter, and otherwise the parameter name. Tech items get an empty unit
            // sub-header.
            foreach (var col in columns)
            {
                if (units == MeasurementUnits.Imperial && col.Parameter == Params.COP)
                {
                    result.DataColumnHeaders.Add("EER");
                }
                else if(col.Parameter == Params.Capacity && project.Advanced)
                {
                    result.DataColumnHeaders.Add("EvaporatorCapacity");
                }
                else if (col.IsTechItem)
                {
                    result.DataColumnHeaders.Add("TechData" + col.TechParameter);
                }
                else
                {
                    result.DataColumnHeaders.Add(col.Parameter.ToString());
                }

                if(!col.IsTechItem)
                {
                    result.DataColumnSubHeaders.Add(UnitConversions.GetUnitForParam(col.Parameter,
                    units, string.Empty));
                }
                else
                {
                    result.DataColumnSubHeaders.Add(string.Empty);
                }
            }

            // Each item object is added both to its own list and to AllCompressors. Valid and
            // error lists keep the selection list's order; only AllCompressors is re-sorted below.
            foreach (var comp in selList.ValidCompressors)
            {
                var item = GetSelectionListItem(comp, columns, result.HasSpeedColumn,
                    result.HasLoadingColumn, units);
                result.ValidCompressors.Add(item);
                result.AllCompressors.Add(item);
            }

            foreach (var comp in selList.ErrorCompressors)
            {
                var item = GetSelectionListItem(comp, columns, result.HasSpeedColumn,
                    result.HasLoadingColumn, units);
                result.ErrorCompressors.Add(item);
                result.AllCompressors.Add(item);
            }

            // Sorts ascending by the chosen column's sort value. List.Sort is not stable, so items
            // with equal values may come out in any order.
            result.AllCompressors.Sort(delegate(SelectionListItemViewModel comp1, SelectionListItemViewModel comp2)
            {
                return comp1.RowSortData[sortColumn].CompareTo(comp2.RowSortData[sortColumn]);
            });

            return result;
        }
    }
}
