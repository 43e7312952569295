/*
 * Builds the view models this factory hands to the UI: refrigerant property panels, cycle-diagram
 * values, polynomial coefficient exports, selection-list rows, the lists of currencies,
 * refrigerants and power supplies, and a check on which product families are visible. Most methods
 * read reference data through _selectData and wrap it in view models. The polynomial path first
 * applies standard-condition overrides to the project's operating conditions
 * (GetOpCondsForPolynomialsExport). It then builds a performance table with TableManager and, in
 * GetPolynomialsRow, fits ten coefficients of a two-variable cubic for each output parameter.
 * Diagram settings convert user-entered values to SI with the user's unit preference, run the
 * cycle and model calculations, and convert the results back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
    public partial class ViewModelFactory : IViewModelFactory
    {
        #region Private methods

        /// <summary>
        /// Fills separate high-side and low-side property lists for one refrigerant at the given
        /// operating conditions. When opConds is null, the view model comes back with no name and
        /// both lists empty, and refrigerant is never read.
        /// </summary>
        private RefrigerantDetailsViewModel GetRefrigerantDetailsForOpConds(Refrigerant refrigerant, OpConditions opConds, bool useMidPointForGlide)
        {
            RefrigerantDetailsViewModel vm = new RefrigerantDetailsViewModel();
            if (opConds != null)
            {
                // Glide is inferred from the string form of refrigerant.glide: any value whose
                // ToString() is not "N" counts as a glide refrigerant. GetViewModelForRefrigerant
                // uses the same test.
                bool theRefrigerantIsGlide = refrigerant.glide.ToString() != "N";
                vm.RefrigerantName = refrigerant.name;
                vm.IsGlide = theRefrigerantIsGlide;
                // Mid-point mode can only be on for a glide refrigerant. For a non-glide
                // refrigerant IsMidPoint is false whatever useMidPointForGlide says.
                vm.IsMidPoint = (theRefrigerantIsGlide) ? useMidPointForGlide : false;
                
                // Outside mid-point mode the condensing temperature itself is shown as the dew
                // point. In mid-point mode the dew point is instead derived from condensing
                // pressure through p1_t_D, and the derived value also feeds the saturated-vapour
                // enthalpy and volume below.
                double dewPoint = opConds.CondensingTemperature;
                if (vm.IsMidPoint)
                {
                    dewPoint = refrigerant.p1_t_D(opConds.CondensingPressure);
                }
                // A CO2 refrigerant at or above its critical pressure gets three high-side rows:
                // discharge pressure, cool-gas temperature, and enthalpy at that temperature and
                // pressure. No condensing, dew or bubble rows appear in that case. Every other
                // case gets the eight saturated-cycle rows.
                if (refrigerant.isCO2 && (opConds.CondensingPressure >= refrigerant.critPress))
                {
                    vm.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("DischargePressure", opConds.CondensingPressure, "bar a"));
                    vm.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("CoolGasTemperature", opConds.CoolGasTemperature, "&#176;C"));
                    vm.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("CoolGasEnthalpy", refrigerant.p1_h_V(opConds.CoolGasTemperature, opConds.CondensingPressure), "kJ/kg"));
                }
                else
                {
                    vm.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("CondensingTemperature", opConds.CondensingTemperature, "&#176;C"));
                    vm.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("CondensingPressure", opConds.CondensingPressure, "bar a"));
                    vm.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("DewPoint", dewPoint, "&#176;C"));
                    vm.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("BubblePoint", refrigerant.p1_t_B(opConds.CondensingPressure), "&#176;C"));
                    vm.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("SatVapourEnthalpy", refrigerant.p1_h_V(dewPoint, opConds.CondensingPressure), "kJ/kg"));
                    // p1_v_V is scaled by 1000 to display in cu.dm/kg, so for example 0.025
                    // becomes 25.
                    vm.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("SpecificSatVapourVol", refrigerant.p1_v_V(dewPoint, opConds.CondensingPressure) * 1000, "cu.dm/kg"));
                    vm.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("LiquidTemperature", opConds.LiquidTemperature, "&#176;C"));
                    vm.HighSideProperties.Add(new RefrigerantDetailsItemViewModel("LiquidEnthalpy", refrigerant.p1_h_L(opConds.LiquidTemperature, opConds.CondensingPressure), "kJ/kg"));
                }

                // The low-side dew point follows the same mid-point rule, using evaporating
                // pressure. The low side always gets these seven rows, including for CO2 above
                // critical pressure.
                double dewPointLowPressure = opConds.EvaporatingTemperature;
                if (vm.IsMidPoint)
                {
                    dewPointLowPressure = refrigerant.p1_t_D(opConds.EvaporatingPressure);
                }
                vm.LowSideProperties.Add(new RefrigerantDetailsItemViewModel("EvaporatingTemperature", opConds.EvaporatingTemperature, "&#176;C"));
                vm.LowSideProperties.Add(new RefrigerantDetailsItemViewModel("EvaporatingPressure", opConds.EvaporatingPressure, "bar a"));
                vm.LowSideProperties.Add(new RefrigerantDetailsItemViewModel("DewPoint", dewPointLowPressure, "&#176;C"));
                vm.LowSideProperties.Add(new RefrigerantDetailsItemViewModel("BubblePoint", refrigerant.p1_t_B(opConds.EvaporatingPressure), "&#176;C"));
                // Specific volume and enthalpy below are evaluated at the suction gas return
                // temperature and evaporating pressure, not at the dew point.
                vm.LowSideProperties.Add(new RefrigerantDetailsItemViewModel("WithVapourAt", opConds.SuctionGasReturnTemperature, "&#176;C"));
                vm.LowSideProperties.Add(new RefrigerantDetailsItemViewModel("SpecificVolume", refrigerant.p1_v_V(opConds.SuctionGasReturnTemperature, opConds.EvaporatingPressure) * 1000, "cu.dm/kg"));
                vm.LowSideProperties.Add(new RefrigerantDetailsItemViewModel("Enthalpy", refrigerant.p1_h_V(opConds.SuctionGasReturnTemperature, opConds.EvaporatingPressure), "kJ/kg"));
            }
            return vm;
        }

        /// <summary>
        /// Computes the diagram's outlet and inlet temperatures and the suction and discharge
        /// pressures. An empty view model is returned when the base model is not found, the project
        /// is in condensing-unit view, or the user's details are not found.
        /// </summary>
        private DiagramSettingsViewModel GetDiagramSettingsForProject(ProjectModel project, ISystemDiagramViewModel system)
        {
            DiagramSettingsViewModel vm = new DiagramSettingsViewModel();
            UserDetailsViewModel preferences = _userRepository.GetUserDetails(project.UserId.GetValueOrDefault());
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);

            if (baseModel != null && !project.IsCondensingUnitView && preferences != null)
            {
                // create a temporary opCon that has the operating conditions from the user interface.
                OpConditions tempOpCon = project.GetCurrentOperationConditions();
                // mark this as having advanced opConds - so the calculation does not use ARI conditions
                tempOpCon.advanced = true;
                // update the temporary op cons with the user values.
                tempOpCon.SuctionGasReturnTemperature = UnitConversions.ConvertToSI((double)system.SuctionGasReturn, Params.CondTemp, preferences.Units);
                // Each UI value is cast to double and converted to SI using the user's unit
                // preference. Absolute temperatures use Params.CondTemp, and the temperature
                // differences further down use Params.TempDiff.
                tempOpCon.LiquidTemperature = UnitConversions.ConvertToSI((double)system.LiquidTemperature, Params.CondTemp, preferences.Units);
                tempOpCon.EvaporatingTemperature = UnitConversions.ConvertToSI((double)system.EvaporatingTemperature, Params.CondTemp, preferences.Units);
                tempOpCon.CondensingTemperature = UnitConversions.ConvertToSI((double)system.CondensingTemperature, Params.CondTemp, preferences.Units);
                // make sure that these have blue checkboxes
                tempOpCon.useSGR = true;
                tempOpCon.useLiq = true;
                tempOpCon.useCondTemp = true;
                tempOpCon.useEvapTemp = true;
                tempOpCon.UsefulSuperheat = UnitConversions.ConvertToSI((double)system.UsefulSuperheat, Params.TempDiff, preferences.Units);
                tempOpCon.useAll = false;
                // Suction-line and discharge-line pressure drops and the liquid-line heat gain are
                // all converted as temperature differences (Params.TempDiff).
                tempOpCon.slpd = UnitConversions.ConvertToSI((double)system.SuctionLinePd, Params.TempDiff, preferences.Units);
                tempOpCon.dlpd = UnitConversions.ConvertToSI((double)system.DischargeLinePd, Params.TempDiff, preferences.Units);
                tempOpCon.heatgain = UnitConversions.ConvertToSI((double)system.EviLiquidLineTempRise, Params.TempDiff, preferences.Units);

                // update the temporary opcons with calculated intermediate cycle values
                tempOpCon.calculateCycle(baseModel.refrigerant);
                // calculate runs after calculateCycle, so it receives the op conds already updated
                // with the cycle values. HXsh, pressSuc and pressDis are read only after both
                // calls have run.
                baseModel.calculate(tempOpCon, ProductClass.Compressor);

                // Outlet vapour temperature is the model's TsiDew plus tempOpCon.HXsh, summed in
                // SI and then converted to the user's units.
                vm.OutletVapourTemperature = UnitConversions.ConvertFromSI(baseModel.getValue(Params.TsiDew) + tempOpCon.HXsh, Params.CondTemp, preferences.Units);
                vm.HeatExchangerOutletLiquidTemp = UnitConversions.ConvertFromSI(baseModel.getValue(Params.LiquidTemp), Params.CondTemp, preferences.Units);
                // heatgain was converted to SI at the line above, so the sum stays in SI before
                // ConvertFromSI. For example, a liquid temperature of 30 °C and a heatgain of 2 K
                // give 32 °C, which is then converted.
                vm.ValveInletLiquidTemp = UnitConversions.ConvertFromSI(baseModel.getValue(Params.LiquidTemp) + tempOpCon.heatgain, Params.CondTemp, preferences.Units);
                // Both pressures are copied without any unit conversion, unlike the temperatures
                // above.
                vm.SuctionPressure = tempOpCon.pressSuc;
                vm.DischargePressure = tempOpCon.pressDis;
            }
            return vm;
        }

        #endregion
        #region IViewModelFactory Members

        /// <summary>
        /// Each row from GetCurrencyData must have at least two entries, because row[0] and row[1]
        /// are passed to CurrencyViewModel. The list is sorted by ThreeLetterISO with the default
        /// string comparer, and OrderBy keeps the input order for equal codes.
        /// </summary>
        public List<CurrencyViewModel> GetAvailableCurrencies()
        {
            List<CurrencyViewModel> currencies = new List<CurrencyViewModel>();
            List<string[]> currencyData = _selectData.GetCurrencyData();
            foreach (string[] row in currencyData)
            {
                currencies.Add(new CurrencyViewModel(row[0], row[1]));
            }
            return currencies.OrderBy((v) => { return v.ThreeLetterISO; }).ToList();
        }
        /// <summary>
        /// Returns the five default export parameters in a fixed order. DisplayName is the enum
        /// name, and the unit is looked up for each parameter against the project.
        /// </summary>
        protected List<ParamViewModel> GetDefaultExportParamsForProject(ProjectModel project)
        {
            List<ParamViewModel> selections = new List<ParamViewModel>();
            List<Params> exportParams = new List<Params>();
            exportParams.Add(Params.Capacity);
            exportParams.Add(Params.Power);
            exportParams.Add(Params.COP);
            exportParams.Add(Params.Current);
            exportParams.Add(Params.MassFlow);

            foreach (Params param in exportParams)
            {
                ParamViewModel p = new ParamViewModel()
                                               {
                                                   DisplayName = param.ToString(),
                                                   Unit = _selectData.GetUnitForParam(param, project),
                                                   ActualParam = param
                                               };
                selections.Add(p);
            }


            return selections;
        }
        /// <summary>
        /// Overwrites superheat, subcooling and the SGR and liquid flags on opCons according to the
        /// base model's standard-condition code, then returns the same object. Any code not listed
        /// falls through to default and leaves opCons unchanged. For CO2, suction is set by
        /// superheat rather than by suction gas return temperature.
        /// </summary>
        protected OpConditions GetOpCondsForPolynomialsExport(OpConditions opCons, int standardCondition, bool isAhri, bool isCO2)
        {
            switch (standardCondition)
            {
                case 1:
                case 10:
                case 11:
                    {
                        // Codes 1, 10 and 11 turn off the liquid-temperature flag and zero the
                        // subcooling on every branch. Non-CO2 uses the suction gas return
                        // temperature (20 when not AHRI), and CO2 uses superheat with SGR off.
                        opCons.useLiq = false;

                        if (isAhri)
                        {
                            if (isCO2)
                            {
                                opCons.useSGR = false; // ahri conditions are
                                opCons.Superheat = 18.333333333333332; // for HBP devices only.
                            }
                            else
                            {
                                opCons.useSGR = true;
                                opCons.SuctionGasReturnTemperature = 11.11111111111111; //52°F
                            }
                        }
                        else
                        {
                            if (isCO2)
                            {
                                opCons.useSGR = false;
                                opCons.Superheat = 10;
                            }
                            else
                            {
                                opCons.SuctionGasReturnTemperature = 20;
                                opCons.useSGR = true;
                            }
                        }
                        opCons.Subcooling = 0;
                        break;
                    }
                case 2:
                case 4:
                case 20:
                case 21:
                case 40:
                case 41:
                    {
                        // Codes 2, 4, 20, 21, 40 and 41 turn off both the SGR and liquid flags.
                        // The AHRI branch breaks early, so the non-AHRI settings below never apply
                        // to it.
                        opCons.useSGR = false;
                        opCons.useLiq = false;
                        if (isAhri)
                        {
                            if (isCO2)
                            {
                                opCons.Subcooling = 0;
                                opCons.Superheat = 11.11111111111111; //20°F
                            }
                            else
                            {
                                opCons.Subcooling = 8.333333333333334; // ahri conditions for med and lbp
                                opCons.Superheat = 11.11111111111111;
                            }
                            break;
                        }

                        // For non-AHRI CO2, cool-gas temperature is set to 35 and superheat to 10,
                        // and subcooling is left as it was. For non-CO2, subcooling is zeroed.
                        if (isCO2)
                        {
                            opCons.CoolGasTemperature = 35;
                            opCons.Superheat = 10;
                        }
                        else
                        {
                            opCons.Superheat = 10;
                            opCons.Subcooling = 0;
                        }

                        break;
                    }
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 50:
                case 51:
                    {
                        // For codes 5 to 9, 50 and 51, only the superheat depends on isAhri.
                        // Subcooling is always zeroed and both flags are turned off.
                        if (isAhri)
                        {
                            opCons.Superheat = 5.555555555555555; //10°F
                        }
                        else
                        {
                            opCons.Superheat = 5;
                        }
                        opCons.Subcooling = 0;
                        opCons.useSGR = false;
                        opCons.useLiq = false;
                        break;
                    }
                default:
                    break;
            }
            return opCons;
        }
        /// <summary>
        /// Builds the polynomial export for the project's base model. A KCal request is treated as
        /// SI throughout. When isCustom is true, the project's own conditions are used without the
        /// standard-condition overrides. If the base model is not found, only the temperature unit
        /// labels are filled in.
        /// </summary>
        protected PolynomialsViewModel GetPolynomialsForProject(ProjectModel project, bool isAhri, MeasurementUnits units, bool isCustom)
        {
            if (units == MeasurementUnits.KCal) { units = MeasurementUnits.SI; }

            OpConditions tempOpCons = project.OperatingConditions;
            // The dew-point protocol is set on tempOpCons before TableManager reads it at
            // SelectTableData.
            tempOpCons.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;
            PolynomialsViewModel polys = new PolynomialsViewModel();
            
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
            polys.TemperatureUnit = UnitConversions.GetUnitForParam(Params.CondTemp, units, "&deg;C");
            polys.TempDiffUnit = UnitConversions.GetUnitForParam(Params.TempDiff, units, "K");

            if (baseModel != null)
            {
               
                // LiquidSubcooling is read before GetOpCondsForPolynomialsExport may change
                // Subcooling. It therefore shows the project's value, not the standard-condition
                // value.
                polys.LiquidSubcooling = UnitConversions.ConvertFromSI(tempOpCons.Subcooling, Params.TempDiff, units); //Pass into the polynomials - so that title that displays "Liquid subcooling" on top of view reflects selected unit         
                polys.ModelName = baseModel.modelName;
                polys.PowerSupplyName = project.PowerSupply.ToString();
                polys.RefrigerantName = project.Refrigerant.name;

                if (!isCustom)
                {
                    tempOpCons = GetOpCondsForPolynomialsExport(tempOpCons, baseModel.stdCond, isAhri,
                                                                              project.Refrigerant.isCO2);
                }
                polys.UseSGR = tempOpCons.useSGR;
                polys.SuctionSuperheat = UnitConversions.ConvertFromSI(tempOpCons.Superheat, Params.TempDiff, units);
                polys.SuctionReturnTemp = UnitConversions.ConvertFromSI(tempOpCons.SuctionGasReturnTemperature, Params.CondTemp, units);
                polys.Voltage = project.PowerSupply.nominalVoltage;
                polys.IsDigital = baseModel.isDigital();
                polys.IsVariableSpeed = baseModel.isVariableSpeed();
                // The (int) cast truncates SpeedHz, so for example 57.9 becomes 57.
                polys.Speed = (int)tempOpCons.SpeedHz;
                polys.PercentLoaded = tempOpCons.percentLoaded;
	            TableManager tableManager = new TableManager();
	            TableObject table = tableManager.SelectTableData(baseModel, project.IsCondensingUnitView, tempOpCons, units);
                // The coefficient rows are added in the order Capacity, Power, Current, MassFlow.
                // The X label below lists the units in that same order.
                polys.CoefficientRows.Add(GetPolynomialsRow(Params.Capacity, table, units));
                polys.CoefficientRows.Add(GetPolynomialsRow(Params.Power, table, units));
                polys.CoefficientRows.Add(GetPolynomialsRow(Params.Current, table, units));
                polys.CoefficientRows.Add(GetPolynomialsRow(Params.MassFlow, table, units));

                string capacityUnit = UnitConversions.GetUnitForParam(Params.Capacity, units, "kW");
                string powerUnit = UnitConversions.GetUnitForParam(Params.Power, units, "kW");
                // For Imperial, the Btu/h and W labels go with the ×1000 scaling that
                // GetPolynomialsRow applies to Imperial capacity and power, so change both
                // together.
                if (units == MeasurementUnits.Imperial)
                {
                    capacityUnit = "Btu/h";
                    powerUnit = "W";
                }
                // The [key.*] tokens are left unresolved in these strings. In S and D the HTML
                // degree entity is replaced with a literal ° character.
                polys.X = string.Format("[key.Capacity] {0}; [key.PowerInput] {1}; [key.Current] {2}; [key.MassFlow] {3}",
                        capacityUnit, powerUnit, UnitConversions.GetUnitForParam(Params.Current, units, "A"), UnitConversions.GetUnitForParam(Params.MassFlow, units, "g/s"));
                polys.S = string.Format("[key.EvaporatingTemperature], {0}", UnitConversions.GetUnitForParam(Params.CondTemp, units, "°C").Replace("&#176;", "°"));
                polys.D = string.Format("[key.CondTemp], {0}", UnitConversions.GetUnitForParam(Params.CondTemp, units, "°C").Replace("&#176;", "°"));
            }
            return polys;
        }
        /// <summary>
        /// Turns every valid table cell into a fit point, then fits ten coefficients. x is the
        /// column head, y is the row head, and the output is the cell value converted from SI.
        /// Cells whose errorNumber is 5 or more are skipped.
        /// </summary>
        protected PolynomialsRowViewModel GetPolynomialsRow(Params tableParam, TableObject table, MeasurementUnits units)
        {
            // build up a list of data points
            List<PolynomialFit.DataPoint> dataPoints = new List<PolynomialFit.DataPoint>();

            foreach (SelectTableRow row in table.theRows)
            {
                for (int i = 0; i < table.columnHeads.Count; i++)
                {
                    // only valid points
                    if ((int)row.errorNumber(i) < 5) 
                    {
                        double xHead1 = table.columnHeads[i];
                        double yHead1 = row.rowHead;
                        double value1 = UnitConversions.ConvertFromSI(row.getData(i, tableParam), tableParam, units);

	                    // For Imperial, capacity and power are multiplied by 1000 after unit
	                    // conversion. Current and mass flow are not scaled.
	                    if (units == MeasurementUnits.Imperial) 
	                    {
		                    if (tableParam == Params.Capacity) 
		                    {
			                    value1*=1000; 
                            }	
		                    if (tableParam == Params.Power) 
		                    {
			                    value1*=1000;
		                    }
	                    }

                        PolynomialFit.DataPoint p = default(PolynomialFit.DataPoint);
                        p.outputValue = value1;
                        // The ten inputs are 1, x, y, x², xy, y², x³, x²y, xy², y³, with index 0
                        // fixed at 1 as the constant term. For example, x = -10 and y = 40 give 1,
                        // -10, 40, 100, -400, 1600, -1000, 4000, -16000, 64000.
                        p.inputValues = new double[9 + 1];
                        p.inputValues[0] = 1.0;
                        p.inputValues[1] = (double)xHead1;
                        p.inputValues[2] = (double)yHead1;
                        p.inputValues[3] = xHead1 * xHead1;
                        p.inputValues[4] = xHead1 * yHead1;
                        p.inputValues[5] = yHead1 * yHead1;
                        p.inputValues[6] = xHead1 * xHead1 * xHead1;
                        p.inputValues[7] = xHead1 * xHead1 * yHead1;
                        p.inputValues[8] = xHead1 * yHead1 * yHead1;
                        p.inputValues[9] = yHead1 * yHead1 * yHead1;

                        dataPoints.Add(p);
                    }

                }
            }
            double[] theCoefficients;
	        int max = 10;
            // When Fit returns false, the row gets ten zero coefficients rather than no
            // coefficients.
            if (!PolynomialFit.Fit(max, ref dataPoints, out theCoefficients)) {
                theCoefficients = new double[10];
	        }		

	        // Title is the enum name of the parameter, and the unit falls back to an empty string.
	        return new PolynomialsRowViewModel(){Coefficients = theCoefficients, Title = tableParam.ToString(), Unit = UnitConversions.GetUnitForParam(tableParam, units, String.Empty)};          
               
        }

        /// <summary>
        /// Builds one display row of the selection list from a selection item. In condensing-unit
        /// view, the unit column shows the base model name and the compressor column shows the
        /// compressor name. Otherwise the unit column is blank and the compressor column shows the
        /// base model name. A null name shows as empty text.
        /// </summary>
        protected SelectionListRowViewModel CreateSelectionListRow(SelectionListViewModel selectionList, SelectionListItemViewModel item, ConditionsSettingsViewModel project)
        {
            SelectionListRowViewModel vm = new SelectionListRowViewModel();
            vm.IsErrorRow = item.IsFatalError;
            vm.IsWarningRow = item.IsWarning;
            vm.BaseModel = GetBaseModel(item.BaseModelIndex, project.IsCondensingUnitView);
            vm.BaseModelFamilyType = item.BaseModelFamilyType; 

            if (project.IsCondensingUnitView)
            {
                vm.CondensingUnitName = new SelectionListCellViewModel(item.BaseModelName, item.BaseModelName ?? string.Empty);
            }
            else
            {
                vm.CondensingUnitName = new SelectionListCellViewModel(string.Empty, string.Empty);
            }

            if (project.IsCondensingUnitView)
            {
                vm.CompressorName = new SelectionListCellViewModel(item.CompressorName, item.CompressorName ?? string.Empty);
            }
            else
            {
                vm.CompressorName = new SelectionListCellViewModel(item.BaseModelName, item.BaseModelName ?? string.Empty);
            }

            // Up to six data cells are filled. Cell n is filled when RowData has more than n
            // entries, pairing its text with RowSortData[n] and DataColumnHeaders[n], so those
            // lists must be at least as long. Any missing cell is blank with sort value -1.
            vm.DataItem1 = (item.RowData.Count > 0) ? new SelectionListCellViewModel(item.RowData[0], item.RowSortData[0], selectionList.DataColumnHeaders[0]) : new SelectionListCellViewModel(string.Empty, -1D);
            vm.DataItem2 = (item.RowData.Count > 1) ? new SelectionListCellViewModel(item.RowData[1], item.RowSortData[1], selectionList.DataColumnHeaders[1]) : new SelectionListCellViewModel(string.Empty, -1D);
            vm.DataItem3 = (item.RowData.Count > 2) ? new SelectionListCellViewModel(item.RowData[2], item.RowSortData[2], selectionList.DataColumnHeaders[2]) : new SelectionListCellViewModel(string.Empty, -1D);
            vm.DataItem4 = (item.RowData.Count > 3) ? new SelectionListCellViewModel(item.RowData[3], item.RowSortData[3], selectionList.DataColumnHeaders[3]) : new SelectionListCellViewModel(string.Empty, -1D);
            vm.DataItem5 = (item.RowData.Count > 4) ? new SelectionListCellViewModel(item.RowData[4], item.RowSortData[4], selectionList.DataColumnHeaders[4]) : new SelectionListCellViewModel(string.Empty, -1D);
            vm.DataItem6 = (item.RowData.Count > 5) ? new SelectionListCellViewModel(item.RowData[5], item.RowSortData[5], selectionList.DataColumnHeaders[5]) : new SelectionListCellViewModel(string.Empty, -1D) ;
            // On a non-fatal row, loading is shown only for digital models and speed only for
            // variable-speed models. Otherwise these cells are blank with sort value 0.
            if (!item.IsFatalError)
            {
                if (item.IsDigital)
                {
                    vm.PercentLoaded = new SelectionListCellViewModel(item.Loading.ToString(), (int)item.Loading);
                }
                else
                {
                    vm.PercentLoaded = new SelectionListCellViewModel(string.Empty, 0);
                }

                if (item.IsVariableSpeed)
                {
                    vm.SpeedHz = new SelectionListCellViewModel(item.Speed.ToString(), (int)item.Speed);
                }
                else
                {
                    vm.SpeedHz = new SelectionListCellViewModel(string.Empty, 0);
                }
                vm.IsPreliminaryData = item.IsPreliminary;
                if (item.IsPreliminary)
                {
                    vm.BackgroundColour = "PreliminaryData";
                    vm.ToolTip = "PreliminaryData_popup";
                }
                // When a row is both preliminary and a warning, the error tooltip replaces the
                // preliminary tooltip, and the PreliminaryData background stays.
                if (item.IsWarning)
                {
                    vm.ToolTip = String.Format("Error_{0}_popup", item.ErrorCode);
                }

            }
            else
            {
                // is error - check for the data that should be left in.
                vm.SpeedHz = new SelectionListCellViewModel(string.Empty, -1D);
                // Fatal rows blank speed and loading with sort value -1, whereas healthy rows
                // without these features use 0.
                vm.PercentLoaded = new SelectionListCellViewModel(string.Empty, -1D);
                // write data items
                vm.DataItem1 = (item.RowDataIsPermanent[0]) ? vm.DataItem1 : new SelectionListCellViewModel(string.Empty, -1D);
                // Each cell keeps its value only when RowDataIsPermanent marks it; otherwise it
                // becomes blank with sort value -1. Indexes 0 to 5 are read whatever the RowData
                // count, so RowDataIsPermanent needs six entries. The background colour is then
                // set to the error code string itself.
                vm.DataItem2 = (item.RowDataIsPermanent[1]) ? vm.DataItem2 : new SelectionListCellViewModel(string.Empty, -1D);
                vm.DataItem3 = (item.RowDataIsPermanent[2]) ? vm.DataItem3 : new SelectionListCellViewModel(string.Empty, -1D);
                vm.DataItem4 = (item.RowDataIsPermanent[3]) ? vm.DataItem4 : new SelectionListCellViewModel(string.Empty, -1D);
                vm.DataItem5 = (item.RowDataIsPermanent[4]) ? vm.DataItem5 : new SelectionListCellViewModel(string.Empty, -1D);
                vm.DataItem6 = (item.RowDataIsPermanent[5]) ? vm.DataItem6 : new SelectionListCellViewModel(string.Empty, -1D);
                // write tooltip
                vm.ToolTip = String.Format("Error_{0}_popup", item.ErrorCode);
                // write background colour
                vm.BackgroundColour = item.ErrorCode;
            }

            return vm;
        }

        #endregion
        /// <summary>
        /// Returns one view model per refrigerant, in the order _selectData.Refrigerants supplies
        /// them.
        /// </summary>
        public List<RefrigerantViewModel> GetAvailableRefrigerants()
        {
            List<RefrigerantViewModel> refrigerantList = new List<RefrigerantViewModel>();

            List<Refrigerant> refrigerants = _selectData.Refrigerants;

            foreach (Refrigerant r in refrigerants)
            {
                refrigerantList.Add(GetViewModelForRefrigerant(r));
            }

            return refrigerantList;
        }

        /// <summary>
        /// Copies the refrigerant fields one to one. IsGlide uses the same "not N" test as
        /// GetRefrigerantDetailsForOpConds.
        /// </summary>
        RefrigerantViewModel GetViewModelForRefrigerant(Refrigerant refrigerant)
        {
            return new RefrigerantViewModel()
            {
                IsCO2 = refrigerant.isCO2,
                Name = refrigerant.name,
                Index = refrigerant.index,
                IsGlide = (refrigerant.glide.ToString() != "N"),
                CritPress = refrigerant.critPress,
                CritTemp = refrigerant.critTemp
            };
        }

        /// <summary>
        /// Each supply is shown by its ToString() text and keeps its index, so the UI can map a
        /// choice back to a supply.
        /// </summary>
        public List<PowerSupplyViewModel> GetAvailablePowerSuppliesForFrequency(PowerFrequency frequency)
        {
            List<PowerSupplyViewModel> powerSupplies = new List<PowerSupplyViewModel>();

            List<PowerSupply> suppliesForFrequency = _selectData.GetPowerSupplies(frequency);

            foreach (PowerSupply ps in suppliesForFrequency)
            {
                PowerSupplyViewModel vm = new PowerSupplyViewModel();
                vm.Name = ps.ToString();
                vm.Index = ps.index;
                powerSupplies.Add(vm);
            }

            return powerSupplies;
        }
        /// <summary>
        /// All 50 Hz supplies come first, then all 60 Hz supplies. The two lists are joined without
        /// removing duplicates.
        /// </summary>
        public List<PowerSupplyViewModel> GetAvailablePowerSupplies()
        {
            List<PowerSupplyViewModel> retVal = new List<PowerSupplyViewModel>();
            retVal.AddRange(GetAvailablePowerSuppliesForFrequency(PowerFrequency.fiftyHz));
            retVal.AddRange(GetAvailablePowerSuppliesForFrequency(PowerFrequency.sixtyHz));
            return retVal;
        }

        /// <summary>
        /// Custom families are fetched only when the project shows them. Otherwise an empty list is
        /// passed, so GetAvailableBaseModelsForProject receives no custom families.
        /// </summary>
        public List<BaseModelViewModel> GetAvailableBaseModelsForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            List<CustomFamilyModel> customFamilies;

            if (project.ShowCustomFamilies)
            {
                customFamilies = GetCustomFamilyModelsForUser(userId);
            }
            else
            {
                customFamilies = new List<CustomFamilyModel>();
            }
                
            return GetAvailableBaseModelsForProject(project, customFamilies);
        }

        /// <summary>
        /// Decides whether a family is visible from its kind, set index and category, starting from
        /// true. Condensing-unit sets 0, 1 and 2 map to the three Cu flags, and any other set is
        /// hidden. For compressors, set 0 requires ShowScrolls and then a category flag, set 1
        /// follows ShowSemiHermetics, and set 10 follows ShowCuScroll. Any other kind is visible
        /// only for set 0 Heating, following ShowScrollHeating.
        /// </summary>
        private bool FamilyIsAvailable(Family family, IVisibleFamilies visibleFamilies)
        {
            bool family_is_available = true;
            if (family.FamilyKind == FamilyKind.CondensingUnit)
            {
                switch (family.SetIndex)
                {
                    case 0:
                        family_is_available = visibleFamilies.ShowCuScroll;
                        break;
                    case 1:
                        family_is_available = visibleFamilies.ShowCuEasyCool;
                        break;
                    case 2:
                        family_is_available = visibleFamilies.ShowCuDwm;
                        break;
                    default:
                        family_is_available = false;
                        break;
                }
            }
            else if (family.FamilyKind == FamilyKind.Compressor)
            {
                switch (family.SetIndex)
                {
                    case 0:
                        if (visibleFamilies.ShowScrolls)
                        {
                            switch (family.CategoryType)
                            {
                                // Competitor and Other scroll families keep the initial true, so
                                // they show whenever ShowScrolls is on. For example, a compressor
                                // in set 0 with category Competitor is visible whenever
                                // ShowScrolls is on.
                                case CategoryType.Competitor:
                                    break;
                                case CategoryType.Other:
                                    break;
                                case CategoryType.AirCon:
                                    family_is_available = visibleFamilies.ShowScrollAirCon;
                                    break;
                                case CategoryType.Refrigeration:
                                    family_is_available = visibleFamilies.ShowScrollRefrigeration;
                                    break;
                                case CategoryType.Heating:
                                    family_is_available = visibleFamilies.ShowScrollHeating;
                                    break;
                                default:
                                    family_is_available = false;
                                    break;
                            }
                        }
                        else
                        {
                            family_is_available = false;
                        }
                        break;
                    case 1:
                        family_is_available = visibleFamilies.ShowSemiHermetics;
                        break;
                    case 10:
                        family_is_available = visibleFamilies.ShowCuScroll;
                        break;
                    default:
                        family_is_available = false;
                        break;
                }
            }
            else
            {
                //custom families
                if ((family.SetIndex == 0) && (family.CategoryType == CategoryType.Heating))
                {
                    family_is_available = visibleFamilies.ShowScrollHeating;
                }
                else
                {
                    family_is_available = false;
                }
            }

            return family_is_available;
        }
    }
}
