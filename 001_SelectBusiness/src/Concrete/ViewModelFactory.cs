/*
 * Builds the view models for a user's current project: technical data, accessories, motor codes,
 * drawings and performance figures. Each public "ForCurrentProject" method loads the project
 * through GetCurrentProject and hands it to a private per-project builder. That builder asks
 * _selectData for the base model by the project's BaseModelIndex and IsCondensingUnitView, and
 * returns an empty view model or list when no model is found. Decimal values are formatted with
 * DecimalSeparator. Performance output combines a specified-point string, rows read from a
 * SelectionListCompressor, vapour-injection rows and SEPR results from the condensing unit.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
	public partial class ViewModelFactory : IViewModelFactory
	{
		private IProjectManager _projectManager;
		private IProjectRepository _projectRepository;
		private IUserRepository _userRepository;
		private ISelectDataManager _selectData;
		/// <summary>
		/// Set only by the six-argument constructor; the five-argument constructor leaves it null.
		/// </summary>
		private ICustomDataRepository _customData;

		/// <summary>
		/// Backing field for DecimalSeparator; null here makes the getter fall back to ".".
		/// </summary>
		private string _decimalSeparator;
		/// <summary>
		/// Loads the user's current project and sets ValidForAsercomPreset on the returned model
		/// before returning it. The project manager is asked only when BaseModelIndex has a value;
		/// a project with no selected model is always marked false.
		/// </summary>
		private ProjectModel GetCurrentProject(Guid userId)
		{
			var projectModel = _projectRepository.GetCurrentProject(userId);

			if (projectModel.BaseModelIndex.HasValue)
			{
				projectModel.ValidForAsercomPreset = _projectManager.ValidForAsercomPreset(projectModel);
			}
			else
			{
				projectModel.ValidForAsercomPreset = false;
			}
			return projectModel;
		}


		public string DecimalSeparator
		{
			// A null separator, for example one passed to a constructor, reads back as "." so
			// formatting calls never receive null.
			get { return _decimalSeparator ?? "."; }
			set { _decimalSeparator = value; }
		}

		/// <summary>
		/// Fixed palette of six colours; readonly only stops the array reference being replaced,
		/// and its elements can still be changed.
		/// </summary>
		public readonly Color[] EnvelopeColours = new Color[] { Color.Violet, Color.Orange, Color.Brown, Color.LightCoral, Color.Green, Color.Aqua };
		/// <summary>
		/// Leaves _customData null, so any use of it needs an instance built with the other
		/// constructor.
		/// </summary>
		public ViewModelFactory(IProjectRepository projectRepository, ISelectDataManager selectDataManager, IUserRepository userRepository, IProjectManager projectManager, string decimalSeparator)
		{
			_projectManager = projectManager;
			_projectRepository = projectRepository;
			_selectData = selectDataManager;
			_userRepository = userRepository;
			DecimalSeparator = decimalSeparator;
		}

		public ViewModelFactory(IProjectRepository projectRepository, ISelectDataManager selectDataManager, IUserRepository userRepository, IProjectManager projectManager, ICustomDataRepository customData, string decimalSeparator)
		{
			_projectManager = projectManager;
			_projectRepository = projectRepository;
			_selectData = selectDataManager;
			_userRepository = userRepository;
			_customData = customData;
			DecimalSeparator = decimalSeparator;
		}

		public TechnicalDataViewModel GetTechnicalDataForCurrentProject(Guid userId)
		{
			return GetTechnicalDataForProject(GetCurrentProject(userId));
		}

		/// <summary>
		/// Rows come from the CondensingUnit itself in condensing-unit view and from the model's
		/// compressor, resolved by _selectData, otherwise. Mechanical and electrical items are
		/// ordered by DisplayOrder, and each row is keyed by its header index with SortValue
		/// converted to decimal.
		/// </summary>
		private TechnicalDataViewModel GetTechnicalDataForProject(ProjectModel project)
		{
			var viewModel = new TechnicalDataViewModel();
			var BaseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);

			if (BaseModel != null)
			{
				if (project.IsCondensingUnitView)
				{
					// Direct cast: it relies on the lookup returning a CondensingUnit whenever
					// IsCondensingUnitView is true, and throws InvalidCastException otherwise.
					var condensingUnit = (CondensingUnit)BaseModel;
					viewModel.ModelName = condensingUnit.modelName;

					foreach (TechItem item in condensingUnit.MechanicalData.OrderBy(d => d.DisplayOrder))
					{
						viewModel.MechanicalData.Add(new TechItemViewModel(item.Header.Index.ToString(), item.Name, Convert.ToDecimal(item.SortValue), DecimalSeparator));
					}

					foreach (TechItem item in condensingUnit.ElectricalData.OrderBy(d => d.DisplayOrder))
					{
						viewModel.ElectricalData.Add(new TechItemViewModel(item.Header.Index.ToString(), item.Name, Convert.ToDecimal(item.SortValue), DecimalSeparator));
					}
				}
				else
				{
					var compressor = _selectData.BaseModelCompressor(BaseModel, project.IsCondensingUnitView);
					viewModel.ModelName = compressor.modelName;

					foreach (TechItem item in compressor.MechanicalData.OrderBy(d => d.DisplayOrder))
					{
						viewModel.MechanicalData.Add(new TechItemViewModel(item.Header.Index.ToString(), item.Name, Convert.ToDecimal(item.SortValue), DecimalSeparator));
					}

					foreach (TechItem item in compressor.ElectricalData.OrderBy(d => d.DisplayOrder))
					{
						viewModel.ElectricalData.Add(new TechItemViewModel(item.Header.Index.ToString(), item.Name, Convert.ToDecimal(item.SortValue), DecimalSeparator));
					}
				}
			}
			return viewModel;
		}

		public AccessoriesViewModel GetAccessoriesForCurrentProject(Guid userId)
		{
			return GetAccessoriesForProject(GetCurrentProject(userId));
		}

		/// <summary>
		/// The accessory text is the item's TransKey, not a value. Only items flagged for the
		/// current view are kept: IsUnitType in condensing-unit view and IsCompType in compressor
		/// view. An item with both flags appears in both views, and an item with neither flag
		/// appears in none.
		/// </summary>
		private AccessoriesViewModel GetAccessoriesForProject(ProjectModel project)
		{
			var viewModel = new AccessoriesViewModel();
			var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);

			if (baseModel != null)
			{
				viewModel.ModelName = baseModel.modelName;

                
                foreach (var item in baseModel.AccessoriesIncluded.Where(i => (project.IsCondensingUnitView && i.IsUnitType) || (!project.IsCondensingUnitView && i.IsCompType)).OrderBy(d => d.DisplayOrder))
				{
                   
					viewModel.AccessoriesIncluded.Add(new TechItemViewModel(item.Header.Index.ToString(), item.TransKey.ToString()));
				}

				foreach (var item in baseModel.AccessoriesOptional.Where(i => (project.IsCondensingUnitView && i.IsUnitType) || (!project.IsCondensingUnitView && i.IsCompType)).OrderBy(d => d.DisplayOrder))
				{
					viewModel.AccessoriesOptional.Add(new TechItemViewModel(item.Header.Index.ToString(), item.TransKey.ToString()));
				}
			}
			return viewModel;
		}

		public List<MotorCodeViewModel> GetMotorCodesForCurrentProject(Guid userId)
		{
			return GetMotorCodesForProject(GetCurrentProject(userId));
		}

		/// <summary>
		/// Motor codes keep the base model's own order, with no sorting. Only the amps factor goes
		/// through DecimalSeparator formatting, rounded to 2 places.
		/// </summary>
		private List<MotorCodeViewModel> GetMotorCodesForProject(ProjectModel project)
		{
			var motorcodes = new List<MotorCodeViewModel>();
			var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
			if (baseModel != null)
			{
				foreach (var item in baseModel.MotorCodes)
				{
					var motorcode = new MotorCodeViewModel()
										{
											Index = item.index,
											MotorCode = item.name,
											PowerSupply = item.description,
											NominalVoltage = item.value,
											StartConnection = item.connect,
											DolConnection = item.online,
											AmpsFactor = item.mocFactor.ToRoundedString(2, DecimalSeparator)
										};
					motorcodes.Add(motorcode);
				}
			}
			return motorcodes;
		}

		public DrawingViewModel GetDrawingForCurrentProject(Guid userId)
		{
			return GetDrawingForProject(GetCurrentProject(userId));
		}

		/// <summary>
		/// The 2D name loses only its last extension, so "unit.a.dwg" becomes "unit.a" and a name
		/// with no dot is kept whole. The 3D name is always kept with its extension.
		/// </summary>
		private DrawingViewModel GetDrawingForProject(ProjectModel project)
		{
			var viewModel = new DrawingViewModel();
			var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);

			if (baseModel != null)
			{
				if (project.IsCondensingUnitView)
				{
					var condensingUnit = (CondensingUnit)baseModel;
					if (condensingUnit.Drawing2d != null)
					{
						if (condensingUnit.Drawing2d.Name.Contains("."))
						{
							viewModel.DrawingFile = condensingUnit.Drawing2d.Name.Substring(0, condensingUnit.Drawing2d.Name.LastIndexOf("."));
						}
						else
						{
							viewModel.DrawingFile = condensingUnit.Drawing2d.Name;
						}
					}
					if (condensingUnit.Drawing3d != null) viewModel.Drawing3dName = condensingUnit.Drawing3d.Name;
				}
				else
				{
					var compressor = _selectData.BaseModelCompressor(baseModel, project.IsCondensingUnitView);
					if (compressor.Drawing2d != null)
					{
						if (compressor.Drawing2d.Name.Contains("."))
						{
							viewModel.DrawingFile = compressor.Drawing2d.Name.Substring(0, compressor.Drawing2d.Name.LastIndexOf("."));
						}
						else
						{
							viewModel.DrawingFile = compressor.Drawing2d.Name;
						}
					}
					if (compressor.Drawing3d != null) viewModel.Drawing3dName = compressor.Drawing3d.Name;
				}
			}

			return viewModel;
		}

		public PerformanceViewModel GetPerformanceForCurrentProject(Guid userId)
		{
			var project = GetCurrentProject(userId);
			// The user's measurement units decide the conversions and unit labels throughout the
			// performance output.
			var userModel = _userRepository.GetUserDetails(userId);

			return GetPerformanceForProject(project, userModel.Units);
		}

        /// <summary>
        /// Works out performance for a model picked by index instead of the project's own
        /// selection, while still using the project's view flag and operating conditions. A missing
        /// model yields an empty view model.
        /// </summary>
        public PerformanceViewModel GetPerformanceForBaseModelUsingCurrentProject(Guid userId, int baseModelIndex)
        {
            PerformanceViewModel viewModel;

            var project = GetCurrentProject(userId);
            var userModel = _userRepository.GetUserDetails(userId);
            var baseModel = _selectData.GetBaseModelByIndex(baseModelIndex, project.IsCondensingUnitView);

            if(baseModel != null)
            {
                // Sets the drawing, text keys and documentation URL itself. The fields below are
                // then assigned again from the same model.
                viewModel = GetPerformanceForBaseModel(baseModel, project, userModel.Units);
                
                var drawing = new DrawingViewModel();
                if (baseModel.PhotoRealismDrawing != null)
                {
                    drawing.DrawingFile = baseModel.PhotoRealismDrawing.Name;
                }
                viewModel.PhotoRealismDrawing = drawing;
                viewModel.OverviewTextKey = baseModel.idIntroText;
                viewModel.SparePartsKey = baseModel.SparePartsKey;

                // Reads appRange through the CondensingUnit type when the model is one, and
                // through BaseModel otherwise.
                var approvalRange = baseModel is CondensingUnit ? GetAppRange(((CondensingUnit)baseModel).appRange) : GetAppRange(baseModel.appRange);

                if (project.IsCondensingUnitView)
                {
                    viewModel.CondensingUnitName = baseModel.modelName;
                    // In this path CompressorName comes from compName and replaces the
                    // comp.modelName value assigned inside GetPerformanceForBaseModel.
                    viewModel.CompressorName = ((CondensingUnit)baseModel).compName;
                    viewModel.IsCondensingUnit = true;
                }
                else
                {
                    viewModel.IsCondensingUnit = false;
                }

                viewModel.DocumentationUrl = GetDocumentationURL(baseModel, approvalRange);
            }
            else
            {
                viewModel = new PerformanceViewModel();
            }

            return viewModel;
        }

		private PerformanceViewModel GetPerformanceForProject(ProjectModel project, MeasurementUnits units)
		{
			PerformanceViewModel viewModel;
			var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);

			if (baseModel != null)
			{
				viewModel = GetPerformanceForBaseModel(baseModel, project, units);
			}
			else
			{
				viewModel = new PerformanceViewModel();
			}

			return viewModel;
		}

		/// <summary>
		/// Fills the performance view model in a fixed order: header, specified point, main rows,
		/// vapour-injection rows, speed, SEPR results, then names, drawing and documentation. A
		/// fatal selection error replaces every calculated row with a single error row, but the
		/// SEPR section and the trailing fields are still filled.
		/// </summary>
		private PerformanceViewModel GetPerformanceForBaseModel(BaseModel baseModel, ProjectModel project, MeasurementUnits units)
		{
			var oc = project.OperatingConditions;
			var viewModel = new PerformanceViewModel();
			var compressor = _selectData.BaseModelCompressor(baseModel, project.IsCondensingUnitView);

			// In condensing-unit view the compressor name goes into CuHeader. In compressor view
			// it becomes the first PerformanceData row (see below). HLR models are labelled
			// RefUnit instead of Compressor.
			if (project.IsCondensingUnitView)
			{
				if (baseModel.isHlr)
				{
					viewModel.CuHeader.Add(new PerformanceDataViewModel("[key.RefUnit]", compressor.modelName, true));
				}
				else
				{
					viewModel.CuHeader.Add(new PerformanceDataViewModel("[key.Compressor]", compressor.modelName, true));
				}
			}

			// Builds "evaporating / condensing" text. With a subcritical selection in compressor
			// view it reads, for example, "-10.0 / 45.0" followed by a space and the temperature
			// unit. "N1" formats with the current culture, not DecimalSeparator.
			var specifiedPoint = new StringBuilder();

			specifiedPoint.Append(UnitConversions.ConvertFromSI(oc.EvaporatingTemperature, Params.CondTemp, units).ToString("N1"));

			// The evaporating value gets its own unit only for transcritical CO2 in compressor
			// view, because the second value there is a pressure with a different unit.
			if (!project.IsCondensingUnitView &&
			oc.CondensingPressure > project.Refrigerant.critPress &&
			project.Refrigerant.isCO2)
			{
				specifiedPoint.Append(" ");
				specifiedPoint.Append(UnitConversions.GetUnitForParam(Params.CondTemp, units, "&#176;C"));
			}

			specifiedPoint.Append(" / ");

			// The second value is chosen in this order: ambient temperature for a non-HLR
			// condensing unit, then condensing pressure for transcritical CO2 (above the
			// refrigerant's critical pressure), otherwise condensing temperature.
			if (project.IsCondensingUnitView && !baseModel.isHlr)
			{
				specifiedPoint.Append(UnitConversions.ConvertFromSI(oc.ambient, Params.CondTemp, units).ToString("N1"));
				specifiedPoint.Append(" ");
				specifiedPoint.Append(UnitConversions.GetUnitForParam(Params.CondTemp, units, "&#176;C"));
			}
			else if (oc.CondensingPressure > project.Refrigerant.critPress && project.Refrigerant.isCO2)
			{
				specifiedPoint.Append(UnitConversions.ConvertFromSI(oc.CondensingPressure, Params.EvapPressure, units).ToString("N1"));
				specifiedPoint.Append(" ");
				specifiedPoint.Append(UnitConversions.GetUnitForParam(Params.EvapPressure, units, "bar"));
			}
			else
			{
				specifiedPoint.Append(UnitConversions.ConvertFromSI(oc.CondensingTemperature, Params.CondTemp, units).ToString("N1"));
				specifiedPoint.Append(" ");
				specifiedPoint.Append(UnitConversions.GetUnitForParam(Params.CondTemp, units, "&#176;C"));
			}

			viewModel.SpecifiedPoint = specifiedPoint.ToString();

			if (!project.IsCondensingUnitView)
			{
				if (baseModel.isHlr)
				{
					viewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.RefUnit]", compressor.modelName, true));
				}
				else
				{
					viewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.Compressor]", compressor.modelName, true));
				}
			}

			// Mid-point output requires both a refrigerant glide other than "N" and the project's
			// UseMidPointForGlide flag; the same test gates the two pressure rows below.
			viewModel.IsMidPoint = compressor.refrigerant.glide.ToString() != "N" && project.UseMidPointForGlide;

			// The selection is calculated from the base model and the operating conditions; all
			// rows below read its raw SI values.
			var selected = new Models.SelectionListCompressor(baseModel, oc);
			if (!selected.IsFatalError)
			{
				if (compressor.refrigerant.glide.ToString() != "N" && project.UseMidPointForGlide)
				{
					// Both pressure rows carry the evaporating-pressure unit label, while the
					// condensing value is converted with the CondPressure parameter.
					var evapPressure = UnitConversions.GetUnitForParam(Params.EvapPressure, units, string.Empty);

					viewModel.PerformanceData.Add(new PerformanceDataViewModel(
							string.Format("[key.EvaporatingPressure] {0}", evapPressure),
							UnitConversions.ConvertFromSI(
							selected.GetRawValue(Params.EvapPressure).GetValueOrDefault(), Params.EvapPressure, units).KRound(
						Params.EvapPressure).ToRoundedString(2, DecimalSeparator)));

					viewModel.PerformanceData.Add(new PerformanceDataViewModel(
							string.Format("[key.CondensingPressure] {0}", evapPressure),
							UnitConversions.ConvertFromSI(
							selected.GetRawValue(Params.CondPressure).GetValueOrDefault(), Params.CondPressure, units).KRound(
						Params.CondPressure).ToRoundedString(2, DecimalSeparator)));
				}

				if (project.IsCondensingUnitView && !baseModel.isHlr)
				{ //condensing unit: add in 'subcooling @ 0K'
					// A non-HLR condensing unit always shows a fixed subcooling of 0.00 K; nothing
					// here computes it.
					viewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.Subcooling] K", "0.00"));
				}


				// Each row's translation key is the parameter name unless overridden. COP becomes
				// EER in imperial units, Capacity becomes EvaporatorCapacity with advanced
				// conditions, and CondTemp becomes CondensingTemperature. A missing raw value is
				// shown as 0.00 through GetValueOrDefault.
				var performanceTableRows = GetPerformanceTableRows(project.IsCondensingUnitView, baseModel.isHlr);
				foreach (Params p in performanceTableRows)
				{

					var key = p.ToString();
					if (units == MeasurementUnits.Imperial && p == Params.COP)
					{
						key = "EER";
					}
					if (p == Params.Capacity && oc.advanced)
					{
						key = "EvaporatorCapacity";
					}

					var unit = UnitConversions.GetUnitForParam(p, units, string.Empty);
					// The current row's unit embeds the model's nominal voltage, so a value of 400
					// gives the label "400V, A".
					if (p == Params.Current)
					{
						if (baseModel.isVariableSpeed())
							key = "InverterCurrentAt";
						else
							key = "CurrentAt";
						unit = string.Format("{0}V, A", baseModel.getVNom());
					}
					//hack around to make sure names stay consistent
					if (p == Params.CondTemp) key = "CondensingTemperature";

					viewModel.PerformanceData.Add(new PerformanceDataViewModel(
							string.Format("[key.{0}] {1}", key, unit),
							UnitConversions.ConvertFromSI(
							selected.GetRawValue(p).GetValueOrDefault(), p, units).KRound(p).ToRoundedString(2, DecimalSeparator)));
				}


				// Vapour-injection rows are added only in compressor view for EVI models.
				if (!project.IsCondensingUnitView && baseModel.isEVI())
				{
					var eviTableRows = GetEviPerformanceTableRows();
					foreach (Params p in eviTableRows)
					{
						var unit = UnitConversions.GetUnitForParam(p, units, string.Empty);

						viewModel.VapourInjectionData.Add(new PerformanceDataViewModel(
								string.Format("[key.{0}] {1}", p, unit),
								UnitConversions.ConvertFromSI(
								selected.GetRawValue(p).GetValueOrDefault(), p, units).KRound(p).ToRoundedString(2, DecimalSeparator)));
					}

					//custom outputs
					viewModel.VapourInjectionData.Add(new PerformanceDataViewModel(
							"[key.evi_intermediatepressure]",
							project.Refrigerant.p1_p_D(selected.GetRawValue(Params.TsiDew).GetValueOrDefault()).ToRoundedString(2, DecimalSeparator)));
					viewModel.VapourInjectionData.Add(new PerformanceDataViewModel(
							"[key.evi_VOtemp]",
							(selected.GetRawValue(Params.TsiDew).GetValueOrDefault() + oc.HXsh).ToRoundedString(2, DecimalSeparator)));
					viewModel.VapourInjectionData.Add(new PerformanceDataViewModel(
							"[key.evi_LI]",
							(oc.LiquidTemperature).ToRoundedString(2, DecimalSeparator)));
					viewModel.VapourInjectionData.Add(new PerformanceDataViewModel(
							"[key.evi_LX]",
							(selected.GetRawValue(Params.LiquidTemp).GetValueOrDefault() + oc.heatgain).KRound(Params.LiquidTemp).ToRoundedString(2, DecimalSeparator)));

				}

				// In condensing-unit view an EVI compressor adds its liquid temperature and the
				// subcooling derived from it.
				if (project.IsCondensingUnitView && compressor.isEVI())
				{ //condensing unit: liquid temp and sub cool
					var unit = UnitConversions.GetUnitForParam(Params.LiquidTemp, units, string.Empty);
					viewModel.VapourInjectionData.Add(new PerformanceDataViewModel(
							string.Format("[key.{0}] {1}", Params.LiquidTemp, unit),
							UnitConversions.ConvertFromSI(
							selected.GetRawValue(Params.LiquidTemp).GetValueOrDefault(), Params.LiquidTemp, units).KRound(Params.LiquidTemp).ToRoundedString(2, DecimalSeparator)));
					unit = UnitConversions.GetUnitForParam(Params.TempDiff, units, string.Empty);
					double blt = selected.Refrigerant.p1_t_B(oc.CondensingPressure);
					// Subcooling is the bubble temperature at condensing pressure minus the liquid
					// temperature, for example 40 - 35 = 5 K, and is converted as a temperature
					// difference.
					double subcool = blt - selected.GetRawValue(Params.LiquidTemp).GetValueOrDefault();
					viewModel.VapourInjectionData.Add(new PerformanceDataViewModel(
							string.Format("[key.Subcooling] {0}", unit),
							UnitConversions.ConvertFromSI(
							subcool, Params.TempDiff, units).KRound(Params.TempDiff).ToRoundedString(2, DecimalSeparator)));

				}


				// Inverter speed is shown in 1/s, rounded to a whole number.
				if (selected.IsVariableSpeed)
				{
					viewModel.PerformanceData.Add(new PerformanceDataViewModel(
							"[key.Speed] 1/s",
							selected.GetRawValue(Params.InverterSpeed).GetValueOrDefault().KRound(Params.InverterSpeed).ToRoundedString(0)));
				}
			}
			else
			{
				// The error code is placed inside a translation key, so ErrorCode 7 gives
				// "[key.Error_7_popup]".
				viewModel.PerformanceData.Add(new PerformanceDataViewModel("[key.Error]", string.Format("[key.Error_{0}_popup]", selected.ErrorCode)));
			}

			if (baseModel is CondensingUnit)
			{
				var condensingUnit = (CondensingUnit)baseModel;

				// SEPR output appears only when SeprStatus is positive. CalcSepr runs before
				// SeprLt and SeprMt are read, and either result may be null and then be skipped.
				if (condensingUnit.SeprStatus > 0)
				{
					condensingUnit.CalcSepr();

					if (condensingUnit.SeprLt != null)
					{
						if (condensingUnit.SeprLt.Error == ErrorCode.NoError)
						{
							// A COP-based result shows only the first COP entry. Otherwise the
							// SEPR value is shown with the annual electricity, written as a whole
							// number.
							if (condensingUnit.SeprLt.UsesCOP)
							{
								viewModel.SeprLtData.Add(new PerformanceDataViewModel("[key.COPat] -35/32°C", condensingUnit.SeprLt.COP[0].ToRoundedString(2, DecimalSeparator)));
							}
							else
							{
								viewModel.SeprLtData.Add(new PerformanceDataViewModel("[key.LtSepr]", condensingUnit.SeprLt.Sepr.ToRoundedString(2, DecimalSeparator)));
								viewModel.SeprLtData.Add(new PerformanceDataViewModel("[key.AnnualElectricityConsumption] kWh/a", condensingUnit.SeprLt.Electricity.ToString("0")));
							}
						}
						else
						{
							viewModel.SeprLtData.Add(new PerformanceDataViewModel("[key.Error]", string.Format("[key.Error_{0}_popup]", condensingUnit.SeprLt.Error)));
						}
					}

					if (condensingUnit.SeprMt != null)
					{

						if (condensingUnit.SeprMt.Error == ErrorCode.NoError)
						{
							if (condensingUnit.SeprMt.UsesCOP)
							{
								viewModel.SeprMtData.Add(new PerformanceDataViewModel("[key.COPat] -35/32&#176;C", condensingUnit.SeprMt.COP[0].ToRoundedString(2, DecimalSeparator)));
							}
							else
							{
								viewModel.SeprMtData.Add(new PerformanceDataViewModel("[key.MtSepr]", condensingUnit.SeprMt.Sepr.ToRoundedString(2, DecimalSeparator)));
								viewModel.SeprMtData.Add(new PerformanceDataViewModel("[key.AnnualElectricityConsumption] kWh/a", condensingUnit.SeprMt.Electricity.ToString("0")));
							}
						}
						else
						{
							viewModel.SeprMtData.Add(new PerformanceDataViewModel("[key.Error]", string.Format("[key.Error_{0}_popup]", condensingUnit.SeprMt.Error)));
						}
					}
				}
			}
			// The cast assumes condensing-unit view always holds a CondensingUnit, as in the
			// technical-data builder.
			if (project.IsCondensingUnitView)
			{
				viewModel.CondensingUnitName = baseModel.modelName;
				viewModel.CompressorName = ((CondensingUnit)baseModel).comp.modelName;
				viewModel.IsCondensingUnit = true;
			}
			else
			{
				viewModel.IsCondensingUnit = false;
			}

			viewModel.IsHlr = baseModel.isHlr;
			// The photo drawing name is kept with its extension, unlike the 2D drawing name in
			// GetDrawingForProject, which has it stripped.
			var drawing = new DrawingViewModel();
			if (baseModel.PhotoRealismDrawing != null)
			{
                drawing.DrawingFile = baseModel.PhotoRealismDrawing.Name;
			}
			viewModel.PhotoRealismDrawing = drawing;
			viewModel.OverviewTextKey = baseModel.idIntroText;
			viewModel.SparePartsKey = baseModel.SparePartsKey;

			// The documentation URL depends on both the model and its approval range, so the range
			// is resolved first.
			var approvalRange = baseModel is CondensingUnit ? GetAppRange(((CondensingUnit)baseModel).appRange) : GetAppRange(baseModel.appRange);

			viewModel.DocumentationUrl = GetDocumentationURL(baseModel, approvalRange);

			return viewModel;
		}
	}
}
