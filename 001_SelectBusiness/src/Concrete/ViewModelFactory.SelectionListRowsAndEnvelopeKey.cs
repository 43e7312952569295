/*
 * Builds the view models for the compressor and condensing-unit selection screens from a user's
 * current project. These cover the selection list columns and rows, the operating-envelope chart
 * key, the header with previous/next navigation, the six-column list table, diagram settings and
 * refrigerant details. Public methods resolve the current project, and for units the user details,
 * by user id, then delegate to private per-project builders. Several builders look up the
 * project's base model by its index and condensing-unit flag, and the envelope-key builder writes
 * the required speed and loading onto that base model before it queries envelopes. Columns are
 * identified by strings: the integer value of a parameter, or "TECH" followed by a technical data
 * index.
 */
using ProjectModel = SelectBusiness.Models.ProjectModel;
using ConditionsSettingsViewModel = SelectBusiness.ViewModels.ConditionsSettingsViewModel;
using UserDetailsViewModel = SelectBusiness.ViewModels.UserDetailsViewModel;
using EnvelopeKeyViewModel = SelectBusiness.ViewModels.EnvelopeKeyViewModel;
using EnvelopeKeyItemViewModel = SelectBusiness.ViewModels.EnvelopeKeyItemViewModel;
using RefrigerantDetailsViewModel = SelectBusiness.ViewModels.RefrigerantDetailsViewModel;
using SelectionListItemViewModel = SelectBusiness.ViewModels.SelectionListItemViewModel;
using SelectionHeaderViewModel = SelectBusiness.ViewModels.SelectionHeaderViewModel;
using SelectionListColumnsViewModel = SelectBusiness.ViewModels.SelectionListColumnsViewModel;
using SelectionListTableViewModel = SelectBusiness.ViewModels.SelectionListTableViewModel;
using SelectionListRowViewModel = SelectBusiness.ViewModels.SelectionListRowViewModel;
using PolynomialsViewModel = SelectBusiness.ViewModels.PolynomialsViewModel;
using BaseModel = SelectBusiness.SelectObjects.BaseModel;
using OpConditions = SelectBusiness.SelectObjects.OpConditions;
using Compressor = SelectBusiness.SelectObjects.Compressor;
using CondensingUnit = SelectBusiness.SelectObjects.CondensingUnit;
using Refrigerant = SelectBusiness.SelectObjects.Refrigerant;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using SelectBusiness.Abstract;
using SelectBusiness.Models;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

namespace SelectBusiness.Concrete
{
	public partial class ViewModelFactory : IViewModelFactory
	{
		#region selection list

		private SelectionListItemViewModel GetSelectionListItem(SelectionListCompressor slc, SelectionListColumn[] columns,
			bool needsSpeedColumn, bool needsLoadingColumn, MeasurementUnits units)
		{
			// Builds one selection list row from a selection list entry, and for each requested
			// column produces a display string, a permanence flag and a sort value.
			var item = new SelectionListItemViewModel();

			item.BaseModelIndex = slc.Index;
			item.BaseModelName = slc.Name;
			item.BaseModelFamilyType = slc.FamilyType;
			item.CompressorName = slc.CompressorName;
			item.RefrigerantName = slc.Refrigerant.name;
			item.ErrorCode = slc.ErrorCode.ToString();
			// Error codes whose numeric value is 1 through 4 are flagged as warnings; 0 and 5 or
			// above are not.
			item.IsWarning = ((int)slc.ErrorCode > 0 && (int)slc.ErrorCode < 5);
			item.IsCompressor = slc.IsCompressor;
			item.IsDigital = slc.IsDigital;
			item.IsHLR = slc.IsHLR;
			item.IsInverter = slc.IsInverter;
			item.IsVariableSpeed = slc.IsVariableSpeed;
			item.IsFatalError = slc.IsFatalError;
			item.IsPreliminary = slc.IsPreliminary;

			// Loading is filled only when the table shows the loading column and this entry is
			// digital; otherwise the property keeps its default.
			if (needsLoadingColumn && slc.IsDigital)
			{
				item.Loading = Rounding.KRound(slc.GetRawValue(SelectObjects.Params.PercentLoaded).GetValueOrDefault(), SelectObjects.Params.PercentLoaded);
			}
			if (needsSpeedColumn && slc.IsVariableSpeed)
			{
				item.Speed = Rounding.KRound(slc.GetRawValue(SelectObjects.Params.InverterSpeed).GetValueOrDefault(), SelectObjects.Params.InverterSpeed);
			}

			// Each column appends exactly one entry to RowData, RowDataIsPermanent and
			// RowSortData, so the three lists stay index-aligned with the columns array.
			foreach (var column in columns)
			{
				// Technical columns take a preformatted value from GetTechValue and skip the unit
				// conversion and rounding applied to parameter columns.
				if (column.IsTechItem)
				{
					item.RowData.Add(slc.GetTechValue(column.TechParameter));
					item.RowDataIsPermanent.Add(true);
					item.RowSortData.Add(slc.GetSortValue(column));
				}
				else
				{
					// For a fatal-error entry, every parameter column except Displacement shows
					// blank and sorts as double.MaxValue, so it falls to the end of an ascending
					// sort.
					if (slc.IsFatalError && column.Parameter != SelectObjects.Params.Displacement)
					{
						item.RowData.Add(string.Empty);
						item.RowDataIsPermanent.Add(false);
						item.RowSortData.Add(double.MaxValue);
						continue;
					}

					var value = slc.GetRawValue(column.Parameter);

					// A missing raw value becomes 0 through GetValueOrDefault. The value is
					// converted from SI into the user's units and then rounded by the parameter's
					// own rule.
					var rounded = Rounding.KRound(UnitConversions.ConvertFromSI(value.GetValueOrDefault(), column.Parameter, units), column.Parameter);

					// Formatted to two decimals with the factory's DecimalSeparator; the sort
					// value is taken separately from the entry, not parsed from this string.
					item.RowData.Add(rounded.ToRoundedString(2, DecimalSeparator));
					item.RowDataIsPermanent.Add(true);
					item.RowSortData.Add(slc.GetSortValue(column));
				}
			}

			return item;
		}

		public SelectionListColumnsViewModel GetSelectionListColumnsForCurrentProject(Guid userId)
		{
			var project = GetCurrentProject(userId);
			var user = _userRepository.GetUserDetails(userId);

			// The single-argument overload asks for six columns, which matches the six column
			// headers of the selection list table.
			return GetSelectionListColumnsForProject(project, 6, user.Units);
		}

		public SelectionListColumnsViewModel GetSelectionListColumnsForCurrentProject(Guid userId, int numberOfColumns)
		{
			var project = GetCurrentProject(userId);
			var user = _userRepository.GetUserDetails(userId);

			return GetSelectionListColumnsForProject(project, numberOfColumns, user.Units);
		}

		private SelectionListColumnsViewModel GetSelectionListColumnsForProject(ProjectModel project, int numberOfColumns, MeasurementUnits units)
		{
			var viewModel = new SelectionListColumnsViewModel();

			var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
			// An HLR base model forces the compressor column set even when the project is in
			// condensing-unit view. A missing base model keeps the project's own flag.
			var isCondensingUnitView = project.IsCondensingUnitView && (baseModel == null || !baseModel.isHlr);

			var availableSelectionListColumns = GetAvailableSelectionListColumns(isCondensingUnitView).ToArray();

			foreach (var column in availableSelectionListColumns)
			{
				if (!column.IsTechItem)
				{
					// Keys are the parameter's integer value as a string. Labels are "EER" for COP
					// in Imperial units, "EvaporatorCapacity" for Capacity in advanced projects,
					// and the enum name otherwise.
					if (column.Parameter == SelectObjects.Params.COP && units == SelectObjects.MeasurementUnits.Imperial)
						viewModel.AvailableColumns[((int)column.Parameter).ToString()] = "EER";
					else if (column.Parameter == SelectObjects.Params.Capacity && project.Advanced)
						viewModel.AvailableColumns[((int)column.Parameter).ToString()] = "EvaporatorCapacity";
					else
						viewModel.AvailableColumns[((int)column.Parameter).ToString()] = column.Parameter.ToString();
				}
				else
				{
					// Technical columns are keyed "TECH" plus the technical parameter and labelled
					// "TechData" plus the same value.
					viewModel.AvailableColumns["TECH" + column.TechParameter] = "TechData" + column.TechParameter;
				}
			}

			// The user's stored column choices for the view decided above are emitted first, in
			// their stored order.
			var selectedColumns = isCondensingUnitView
				? project.CondensingUnitSelectionListDataColumns
				: project.CompressorSelectionListDataColumns;

			foreach (var column in selectedColumns)
			{
				if (!column.IsTechItem)
				{
					viewModel.SelectedColumns.Add(((int)column.Parameter).ToString());
				}
				else
				{
					viewModel.SelectedColumns.Add("TECH" + column.TechParameter);
				}
			}

			// Pads up to numberOfColumns by taking the available column whose position equals the
			// current count. For example, with 2 stored columns and 6 requested, available entries
			// 2 through 5 are appended. Once the available list runs out, the key "1" fills the
			// remaining slots.
			while (viewModel.SelectedColumns.Count < numberOfColumns)
			{
				if (availableSelectionListColumns.Length > viewModel.SelectedColumns.Count)
				{
					if (!availableSelectionListColumns[viewModel.SelectedColumns.Count].IsTechItem)
						viewModel.SelectedColumns.Add(((int)availableSelectionListColumns[viewModel.SelectedColumns.Count].Parameter).ToString());
					else
						viewModel.SelectedColumns.Add("TECH" + availableSelectionListColumns[viewModel.SelectedColumns.Count].TechParameter);
				}
				else
				{
					viewModel.SelectedColumns.Add("1");
				}
			}

			return viewModel;
		}

		/// <summary>
		/// Returns the six default parameter columns in a fixed order: Capacity, Power, COP,
		/// Current, MassFlow and Displacement.
		/// </summary>
		private SelectionListColumn[] GetDefaultSelectionListColumns()
		{
			var columnItemTypes = new List<Params>
			{
				Params.Capacity,
				Params.Power,
				Params.COP,
				Params.Current,
				Params.MassFlow,
				Params.Displacement
			};

			return columnItemTypes.Select(columnParam => new SelectionListColumn(columnParam)).ToArray();
		}

		private List<SelectionListColumn> GetAvailableSelectionListColumns(bool isCondensingUnitView)
		{
			var availableColumns = new List<SelectionListColumn>();
			// The nine parameters listed here are offered in both views. The view-specific
			// parameters are appended after them, so these keep the first positions that the
			// padding loop draws from.
			var columnItemTypes = new List<Params>
			{
				Params.Capacity,
				Params.Power,
				Params.COP,
				Params.Current,
				Params.MassFlow,
				Params.Displacement,
				Params.HeatRejection,
				Params.HeatingCOP,
				Params.HeatingCapacity
			};

			// Condensing-unit view adds only CondTemp, while compressor view adds six
			// cycle-related parameters.
			if (isCondensingUnitView)
			{
				columnItemTypes.Add(Params.CondTemp);
			}
			else
			{
				columnItemTypes.Add(Params.IsenEfficiency);
				columnItemTypes.Add(Params.SubcoolerCapacity);
				columnItemTypes.Add(Params.InjectionMassFlow);
				columnItemTypes.Add(Params.TsiDew);
				columnItemTypes.Add(Params.TsiBubble);
				columnItemTypes.Add(Params.LiquidTemp);
			}

			availableColumns.AddRange(columnItemTypes.Select(columnParam => new SelectionListColumn(columnParam)).ToArray());

			// Add additional columns
			foreach (var item in _selectData.TechnicalData)
			{
				// A technical data item is offered only when its UsedBy code matches the view ('U'
				// with condensing-unit view, 'C' with compressor view) and its TechKind is 'M' or
				// 'E'.
				if ((item.UsedBy == 'U' && isCondensingUnitView) || (item.UsedBy == 'C' && !isCondensingUnitView))
				{
					if (item.TechKind == 'M' || item.TechKind == 'E')
					{
						availableColumns.Add(new SelectionListColumn("TECH" + item.Index));
					}
				}
			}

			return availableColumns;
		}

		#endregion

		#region envelope key

		public EnvelopeKeyViewModel GetEnvelopeKeyForCurrentProject(Guid userId)
		{
			// With no current project, an empty key model is returned.
			var project = GetCurrentProject(userId);

			if (project != null)
			{
				return GetEnvelopeKeyForProject(project, project.OperatingConditions);
			}

			return new EnvelopeKeyViewModel();
		}

		public EnvelopeKeyViewModel GetDataSheetEnvelopeKeyForCurrentProject(Guid userId, bool isAhri)
		{
			var project = GetCurrentProject(userId);

			if (project != null)
			{
				// The data sheet key replaces the conditions with a medium-temperature preset in
				// SI units: AHRI when requested, otherwise R744 for CO2 refrigerants, otherwise
				// EN. It then fixes 50 Hz, 100% loading and the dew-point glide protocol.
				var opCons = project.OperatingConditions;
				if (isAhri)
				{
					// Passed by ref, so SetOpCondsToPreset can replace the local opCons reference
					// as well as change its fields.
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
				opCons.SpeedHz = 50;
				opCons.percentLoaded = 100;
				opCons.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;

				return GetEnvelopeKeyForProject(project, opCons);
			}

			return new EnvelopeKeyViewModel();
		}

		private EnvelopeKeyViewModel GetEnvelopeKeyForProject(ProjectModel project, OpConditions opCons)
		{
			// Evap and Cond start as the operating temperatures and can be replaced below by a
			// pressure, a condensing-unit result or dew-point values.
			var viewModel = new EnvelopeKeyViewModel();

			viewModel.Evap = opCons.EvaporatingTemperature;
			viewModel.Cond = opCons.CondensingTemperature;

			viewModel.IsCondensingUnit = project.IsCondensingUnitView;

			var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
			if (baseModel != null)
			{
				// Stores the required speed and loading on the base model; RequiredHzSpeed is read
				// back later to pick speed-specific envelopes and the maximal key style.
				baseModel.RequiredHzSpeed = opCons.SpeedHz;
				baseModel.requiredLoading = opCons.percentLoaded;

				var compressor = _selectData.BaseModelCompressor(baseModel, project.IsCondensingUnitView);

				viewModel.CompressorName = compressor.modelName;

				// CO2 envelopes not plotted for excess-critical pressures
                double maxTemp, minTemp, minEnv, maxEnv;
				// For CO2, when the envelope limits are available and the maximum envelope value
				// exceeds the refrigerant's critical pressure, the key is marked transcritical and
				// Cond switches to the condensing pressure.
				if (compressor.getEnvelopeLimits(out minTemp, out maxTemp, out minEnv, out maxEnv)
                    && project.Refrigerant.isCO2 && maxEnv > project.Refrigerant.critPress)
				{
					viewModel.IsTranscrit = true;
					viewModel.Cond = opCons.CondensingPressure;
				}

				// Digital compressors query envelopes at the operating percent loaded; all others
				// use the fixed value 99.
				var loading = (compressor.isDigital()) ? opCons.percentLoaded : 99;

				// This runs after the transcritical check, so in condensing-unit view the
				// calculated condensing temperature replaces any pressure placed in Cond above.
				if (project.IsCondensingUnitView)
				{
					var cu = (CondensingUnit)baseModel;
					cu.calculate(opCons, ProductClass.CondUnit);
					viewModel.Cond = cu.getValue(Params.CondTemp);
				}

				var refrigerant = compressor.refrigerant;
				// For a gliding refrigerant (glide not "N") under the midpoint protocol, both
				// temperatures are converted to dew values. Evap is converted first because its
				// conversion reads the still-unconverted Cond together with subcooling.
				if (refrigerant != null && refrigerant.glide.ToString() != "N" &&
					opCons.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint)
				{
					viewModel.Evap = refrigerant.DewTempFromMidTemp(viewModel.Evap, viewModel.Cond, opCons.Subcooling);
					viewModel.Cond = refrigerant.DewTempFromMidTemp(viewModel.Cond);
				}

				if (compressor.data.maxPowLine != null)
				{
					// A maximum-power line is keyed only for control codes 5 and 21 and only when
					// it has minimum points. The text is a key token plus the first minimum
					// point's evaporating temperature with no decimals, for example
					// "[key.VoltageLimit_ControlCode5] -10°C" for -10.4.
					if (compressor.data.maxPowLine.header.control == 5 ||
						compressor.data.maxPowLine.header.control == 21)
					{
						if (compressor.data.maxPowLine.envMin.Count > 0)
						{
							viewModel.HasMaxPowerLine = true;
							viewModel.MaxPowerLineKey = string.Format(@"[key.VoltageLimit_ControlCode{0}] {1}°C", compressor.data.maxPowLine.header.control, compressor.data.maxPowLine.envMin[0].evap.ToString("N0"));
						}
					}
				}

				var penColours = EnvelopePenColours();

				// Envelopes
				var envelopes = compressor.EnvelopeList(loading);
				foreach (var envelope in envelopes)
				{
					// Envelopes missing either minimum or maximum points produce neither a key nor
					// an inside test.
					if (envelope.envMin.Count > 0 && envelope.envMax.Count > 0)
					{

						// A variable envelope is resolved to the envelope for the required speed.
						// If that lookup gives null, this envelope adds no key and no inside test.
						var realEenvelope = (envelope is VariableEnvelope)
							? envelope.getSpeedEnvelope(baseModel.RequiredHzSpeed)
							: envelope;

						// Any variable-speed envelope turns on the maximal key, and it is drawn
						// dashed when the envelope is not maximal at the required speed. Once set,
						// the dashed flag stays set for the remaining envelopes.
						if (envelope.isVS() && envelope.isMaximal(baseModel.RequiredHzSpeed))
						{
							viewModel.HasMaximalKey = true;
						}
						if (envelope.isVS() && !envelope.isMaximal(baseModel.RequiredHzSpeed))
						{
							viewModel.HasMaximalKey = true;
							viewModel.MaximalKeyIsDashed = true;
						}

						if (realEenvelope != null)
						{
							// A key entry needs more than one minimum point on the original
							// envelope. A single-point envelope can still mark the conditions as
							// inside.
							if (envelope.envMin.Count > 1 && envelope.envMax.Count > 0)
							{
								viewModel.EnvelopeKeys.Add(new EnvelopeKeyItemViewModel
								{
									KeyName = realEenvelope.EnvelopeName,
									KeyColour = penColours[realEenvelope.number % 6],
									EnvelopeIndex = realEenvelope.header.index
								});
							}

							// The inside test runs against the original envelope, using the final
							// Cond/Evap values and the refrigerant's glide; any one envelope
							// passing marks the conditions as inside.
							if (envelope.inside(viewModel.Cond, viewModel.Evap, refrigerant.glide) == ErrorCode.NoError)
							{
								viewModel.ConditionsInsideEnvelope = true;
							}
						}
					}
				}

				//Maximum Suction Superheat envelope and Controlled Discharge envelope
				if (compressor.data.MaximumSuperheatEnvelope != null && refrigerant != null &&
					compressor.data.MaximumSuperheatEnvelope.header.control == 7
					&& compressor.data.MaximumSuperheatEnvelope.envMin.Count > 0)
				{
					// A maximum suction superheat envelope with control code 7 adds a blue
					// cross-hatched key. It can mark the conditions as inside, either inside its
					// bounds or in its triangle, only when no earlier envelope did.
					viewModel.EnvelopeKeys.Add(new EnvelopeKeyItemViewModel
					{
						KeyName = compressor.data.MaximumSuperheatEnvelope.EnvelopeName,
						KeyColour = Color.Blue,
						EnvelopeIndex = compressor.data.MaximumSuperheatEnvelope.header.index,
						IsCrossHatched = true
					});

					if (!viewModel.ConditionsInsideEnvelope)
					{
						if (compressor.data.MaximumSuperheatEnvelope.inside(viewModel.Cond, viewModel.Evap, refrigerant.glide)
							== ErrorCode.NoError || compressor.data.MaximumSuperheatEnvelope.isInTriangle(viewModel.Cond, viewModel.Evap, refrigerant.glide))
						{
							viewModel.ConditionsInsideEnvelope = true;
						}
					}
				}

				// A controlled discharge envelope with control code 27 follows the same pattern as
				// the superheat envelope, with a red cross-hatched key.
				if (compressor.data.ControlledDischargeEnvelope != null && refrigerant != null &&
					compressor.data.ControlledDischargeEnvelope.header.control == 27
					&& compressor.data.ControlledDischargeEnvelope.envMin.Count > 0)
				{
					viewModel.EnvelopeKeys.Add(new EnvelopeKeyItemViewModel
					{
						KeyName = compressor.data.ControlledDischargeEnvelope.EnvelopeName,
						KeyColour = Color.Red,
						EnvelopeIndex = compressor.data.ControlledDischargeEnvelope.header.index,
						IsCrossHatched = true
					});

					if (!viewModel.ConditionsInsideEnvelope)
					{
						if (compressor.data.ControlledDischargeEnvelope.inside(viewModel.Cond, viewModel.Evap, refrigerant.glide)
							== ErrorCode.NoError || compressor.data.ControlledDischargeEnvelope.isInTriangle(viewModel.Cond, viewModel.Evap, refrigerant.glide))
						{
							viewModel.ConditionsInsideEnvelope = true;
						}
					}
				}
			}

			return viewModel;
		}

		private Color[] EnvelopePenColours()
		{
			// Exactly six colours in a fixed order; the modulo 6 in the envelope loop depends on
			// this length and order.
			return new[] { Color.Violet, Color.Orange, Color.Brown, Color.LightCoral, Color.Green, Color.Aqua };
		}
		#endregion

		#region selection list header

		public SelectionHeaderViewModel GetSelectionHeaderForCurrentProject(Guid userId, int selectionListSortColumn)
		{
			var project = GetCurrentProject(userId);
			List<CustomFamilyModel> customFamilies;
			// Custom families are loaded only when the project shows them; otherwise an empty list
			// is passed on.
			if (project.ShowCustomFamilies) customFamilies = GetCustomFamilyModelsForUser(userId);
			else customFamilies = new List<CustomFamilyModel>();
			return GetSelectionHeaderForProject(project, customFamilies, selectionListSortColumn);
		}

		private SelectionHeaderViewModel GetSelectionHeaderForProject(ProjectModel project, List<CustomFamilyModel> customFamilies, int selectionListSortColumn)
		{
			var selectionListColumns = project.IsCondensingUnitView
				? project.CondensingUnitSelectionListDataColumns
				: project.CompressorSelectionListDataColumns;

			// selectionListSortColumn indexes the project's stored columns for the current view,
			// and that column object is handed to GetSelectionList as the sort column.
			var selectionList = _selectData.GetSelectionList(project, customFamilies, selectionListColumns[selectionListSortColumn], false);

			var viewModel = new SelectionHeaderViewModel();

			viewModel.IsCondensingUnit = project.IsCondensingUnitView;

			var opCons = project.GetCurrentOperationConditions();
			var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
			if (baseModel != null)
			{
				// The cycle is calculated with the base model's refrigerant before the Asercom
				// checks read opCons.
				opCons.calculateCycle(baseModel.refrigerant);
			}
			var mainCompressor = _selectData.BaseModelCompressor(baseModel, project.IsCondensingUnitView);

			if (mainCompressor != null)
			{
				// ValidForAsercomPreset needs both the project flag and a certified main
				// compressor. The envelope check uses the Asercom envelope at the current percent
				// loaded.
				viewModel.ValidForAsercomPreset = project.ValidForAsercomPreset && mainCompressor.isCert();
				var asercomEnvelope = mainCompressor.GetAsercomEnvelope(opCons.percentLoaded);
				viewModel.OpCondsInAsercomEnvelope = OpCondsInAsercomEnvelope(asercomEnvelope, baseModel, opCons);
			}
			else
			{
				viewModel.ValidForAsercomPreset = false;
			}

			if (baseModel != null)
			{
				// Condensing units need unit certification and an Asercom envelope at the current
				// loading, while compressors need both model and compressor certification. In
				// either case the refrigerant must have no glide ("N") or the project must not use
				// midpoint glide.
				if (baseModel is CondensingUnit)
				{
					viewModel.AsercomPresetAvailable = baseModel.isCert() &&
						mainCompressor.GetAsercomEnvelope(opCons.percentLoaded) != null &&
						(mainCompressor.refrigerant.glide.ToString() == "N" || mainCompressor.refrigerant.glide.ToString() != "N" &&
						!project.UseMidPointForGlide);
				}
				else
				{
					viewModel.AsercomPresetAvailable = baseModel.isCert() &&
						mainCompressor.isCert() &&
						(mainCompressor.refrigerant.glide.ToString() == "N" || mainCompressor.refrigerant.glide.ToString() != "N" &&
						!project.UseMidPointForGlide);
				}
				viewModel.RefrigerantName = baseModel.refrigerant.name;
				viewModel.BaseModelIndex = baseModel.index;
				viewModel.BaseModelName = baseModel.modelName;

				// The navigation order is the valid compressors followed by the error compressors.
				var allCompressors = selectionList.ValidCompressors;
				allCompressors.AddRange(selectionList.ErrorCompressors);

				// The base model's position stays 0 when its index is not found in the list.
				int baseModelIndex = 0;
				for (int i = 0; i < allCompressors.Count; i++)
				{
					if (allCompressors[i].Index == baseModel.index)
					{
						baseModelIndex = i;
						break;
					}
				}

				// Previous and next wrap around. For example, with Index values [10, 20, 30] and
				// the base model at position 0, PreviousIndex is 30 and NextIndex is 20.
				if (allCompressors.Count > 1)
				{
					viewModel.PreviousIndex = (baseModelIndex == 0)
						? allCompressors[allCompressors.Count - 1].Index
						: allCompressors[baseModelIndex - 1].Index;

					viewModel.NextIndex = (baseModelIndex == allCompressors.Count - 1)
						? allCompressors[0].Index
						: allCompressors[baseModelIndex + 1].Index;
				}
				else
				{
					viewModel.PreviousIndex = baseModelIndex;
					viewModel.NextIndex = baseModelIndex;
				}

				viewModel.DisplayTabId = project.DisplayTabId;
			}

			return viewModel;
		}

		#endregion

		#region selection list table

		public SelectionListTableViewModel GetSelectionListTableForCurrentProject(Guid userId, int sortColumn, bool useCustomColumns)
		{
			// The selection list is requested with six columns, matching the six fixed column
			// headers filled below.
			var selectionList = GetSelectionListForCurrentProject(userId, sortColumn, 6, useCustomColumns);
			var conditionsSettings = GetConditionsSettingsForCurrentProject(userId);

			var viewModel = new SelectionListTableViewModel();

			viewModel.IsCondensingUnitView = conditionsSettings.IsCondensingUnitView;
			viewModel.HasPercentLoadedColumn = selectionList.HasLoadingColumn;
			viewModel.HasSpeedColumn = selectionList.HasSpeedColumn;
			viewModel.SpeedUnit = selectionList.SpeedUnit;

			// A missing header name falls back to the column's one-based number as text, and a
			// missing unit falls back to "".
			viewModel.ColumnHeader1.Name = (selectionList.DataColumnHeaders.Count > 0) ? selectionList.DataColumnHeaders[0] : "1";
			viewModel.ColumnHeader2.Name = (selectionList.DataColumnHeaders.Count > 1) ? selectionList.DataColumnHeaders[1] : "2";
			viewModel.ColumnHeader3.Name = (selectionList.DataColumnHeaders.Count > 2) ? selectionList.DataColumnHeaders[2] : "3";
			viewModel.ColumnHeader4.Name = (selectionList.DataColumnHeaders.Count > 3) ? selectionList.DataColumnHeaders[3] : "4";
			viewModel.ColumnHeader5.Name = (selectionList.DataColumnHeaders.Count > 4) ? selectionList.DataColumnHeaders[4] : "5";
			viewModel.ColumnHeader6.Name = (selectionList.DataColumnHeaders.Count > 5) ? selectionList.DataColumnHeaders[5] : "6";

			viewModel.ColumnHeader1.Unit = (selectionList.DataColumnSubHeaders.Count > 0) ? selectionList.DataColumnSubHeaders[0] : "";
			viewModel.ColumnHeader2.Unit = (selectionList.DataColumnSubHeaders.Count > 1) ? selectionList.DataColumnSubHeaders[1] : "";
			viewModel.ColumnHeader3.Unit = (selectionList.DataColumnSubHeaders.Count > 2) ? selectionList.DataColumnSubHeaders[2] : "";
			viewModel.ColumnHeader4.Unit = (selectionList.DataColumnSubHeaders.Count > 3) ? selectionList.DataColumnSubHeaders[3] : "";
			viewModel.ColumnHeader5.Unit = (selectionList.DataColumnSubHeaders.Count > 4) ? selectionList.DataColumnSubHeaders[4] : "";
			viewModel.ColumnHeader6.Unit = (selectionList.DataColumnSubHeaders.Count > 5) ? selectionList.DataColumnSubHeaders[5] : "";

			// Only the header at the zero-based sortColumn is marked; every header is set to
			// ascending.
			viewModel.ColumnHeader1.IsSortColumn = (sortColumn == 0);
			viewModel.ColumnHeader2.IsSortColumn = (sortColumn == 1);
			viewModel.ColumnHeader3.IsSortColumn = (sortColumn == 2);
			viewModel.ColumnHeader4.IsSortColumn = (sortColumn == 3);
			viewModel.ColumnHeader5.IsSortColumn = (sortColumn == 4);
			viewModel.ColumnHeader6.IsSortColumn = (sortColumn == 5);

			viewModel.ColumnHeader1.SortAscending = true;
			viewModel.ColumnHeader2.SortAscending = true;
			viewModel.ColumnHeader3.SortAscending = true;
			viewModel.ColumnHeader4.SortAscending = true;
			viewModel.ColumnHeader5.SortAscending = true;
			viewModel.ColumnHeader6.SortAscending = true;

			// Rows follow the order of the selection list's AllCompressors, one row per entry.
			foreach (var item in selectionList.AllCompressors)
			{
				var row = CreateSelectionListRow(selectionList, item, conditionsSettings);

				viewModel.Rows.Add(row);
			}

			return viewModel;
		}

		#endregion

		#region polynomials

		public PolynomialsViewModel GetPolynomialsForCurrentProject(Guid userId, bool isAhri, bool isCustom)
		{
			var project = GetCurrentProject(userId);
			var user = _userRepository.GetUserDetails(userId);

			return GetPolynomialsForProject(project, isAhri, user.Units, isCustom);
		}

		#endregion

		#region export params

		public List<ParamViewModel> GetDefaultExportParamsForCurrentProject(Guid userId)
		{
			var project = GetCurrentProject(userId);

			return GetDefaultExportParamsForProject(project);
		}

		#endregion

		#region diagram settings

		public DiagramSettingsViewModel GetDiagramSettingsForCurrentProject(Guid userId)
		{
			var project = GetCurrentProject(userId);

			return GetDiagramSettingsForProject(project);
		}

		private DiagramSettingsViewModel GetDiagramSettingsForProject(ProjectModel project)
		{
			var viewModel = new DiagramSettingsViewModel();

			var user = _userRepository.GetUserDetails(project.UserId.GetValueOrDefault());
			var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);

			// Values are filled only in compressor view with a known base model and user;
			// otherwise an empty model is returned.
			if (baseModel != null && !project.IsCondensingUnitView && user != null)
			{
				var opCons = project.GetCurrentOperationConditions();
				// The compressor is calculated first so that the getValue calls below read results
				// for these conditions.
				baseModel.calculate(opCons, ProductClass.Compressor);
				// Temperatures use CondTemp as their unit type. The outlet vapour is dew
				// temperature plus HXsh, and the valve inlet is liquid temperature plus heatgain;
				// suction and discharge pressures are passed through without conversion.
				viewModel.OutletVapourTemperature = UnitConversions.ConvertFromSI(
					baseModel.getValue(Params.TsiDew) + opCons.HXsh, Params.CondTemp, user.Units);
				viewModel.HeatExchangerOutletLiquidTemp = UnitConversions.ConvertFromSI(
					baseModel.getValue(Params.LiquidTemp), Params.CondTemp, user.Units);
				viewModel.ValveInletLiquidTemp = UnitConversions.ConvertFromSI(
					baseModel.getValue(Params.LiquidTemp) + opCons.heatgain, Params.CondTemp, user.Units);
				viewModel.SuctionPressure = opCons.pressSuc;
				viewModel.DischargePressure = opCons.pressDis;
			}

			return viewModel;
		}

		public DiagramSettingsViewModel GetDiagramSettingsForCurrentProject(Guid userId, ISystemDiagramViewModel system)
		{
			var project = GetCurrentProject(userId);

			return GetDiagramSettingsForProject(project, system);
		}

		#endregion

		#region refrigerant details

		public RefrigerantDetailsViewModel GetRefrigerantDetailsForCurrentProject(Guid userId)
		{
			var project = GetCurrentProject(userId);

			if (project != null)
			{
				var opCons = project.GetCurrentOperationConditions();
				var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);

				if (baseModel != null)
				{
					return GetRefrigerantDetailsForOpConds(baseModel.refrigerant, opCons, project.UseMidPointForGlide);
				}
			}

			return new RefrigerantDetailsViewModel();
		}

		public RefrigerantDetailsViewModel GetRefrigerantDetailsForCurrentProject(Guid userId, ISystemDiagramViewModel system)
		{
			var project = GetCurrentProject(userId);
			var user = _userRepository.GetUserDetails(userId);

			if (project != null)
			{
				var opCons = project.GetCurrentOperationConditions();
				var baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);

				if (baseModel != null)
				{
					// Overrides the project's conditions with the diagram's values, which arrive
					// in user units. Absolute temperatures convert with CondTemp and the
					// differences, line drops and heat gain convert with TempDiff.
					opCons.advanced = true;

					opCons.SuctionGasReturnTemperature = UnitConversions.ConvertToSI((double)system.SuctionGasReturn, Params.CondTemp, user.Units);
					opCons.LiquidTemperature = UnitConversions.ConvertToSI((double)system.LiquidTemperature, Params.CondTemp, user.Units);
					opCons.EvaporatingTemperature = UnitConversions.ConvertToSI((double)system.EvaporatingTemperature, Params.CondTemp, user.Units);
					opCons.CondensingTemperature = UnitConversions.ConvertToSI((double)system.CondensingTemperature, Params.CondTemp, user.Units);
					opCons.useSGR = true;
					opCons.useLiq = true;
					opCons.useCondTemp = true;
					opCons.useEvapTemp = true;
					opCons.UsefulSuperheat = UnitConversions.ConvertToSI((double)system.UsefulSuperheat, Params.TempDiff, user.Units);
					opCons.useAll = false;
					opCons.slpd = UnitConversions.ConvertToSI((double)system.SuctionLinePd, Params.TempDiff, user.Units);
					opCons.dlpd = UnitConversions.ConvertToSI((double)system.DischargeLinePd, Params.TempDiff, user.Units);
					opCons.heatgain = UnitConversions.ConvertToSI((double)system.EviLiquidLineTempRise, Params.TempDiff, user.Units);
					// The cycle must be recalculated after every input above is set, because the
					// refrigerant details are read from the calculated conditions.
					opCons.calculateCycle(baseModel.refrigerant);

					return GetRefrigerantDetailsForOpConds(baseModel.refrigerant, opCons, project.UseMidPointForGlide);
				}
			}

			return new RefrigerantDetailsViewModel();
		}

		#endregion
	}
}
