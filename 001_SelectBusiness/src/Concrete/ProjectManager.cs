/*
 * Edits and reads each user's current selection project. Every public method loads the project
 * through GetCurrentProject, changes fields from web, desktop, conditions-dialog or external-query
 * input, and saves it through the project repository. Loading always runs ValidateProject, which
 * does four things: it resyncs the power supply with the frequency, rebuilds the eligible models
 * from the selected refrigerants, families and filters, keeps or replaces the base model (possibly
 * auto-selecting the smallest model above the requirement), and adjusts operating conditions for
 * that model. Operating conditions are read into a local, edited, then written back with
 * SetOperatingConditions or the OperatingConditions setter. User numbers are converted to SI with
 * UnitConversions, and preset helpers apply or compare OpCondsPresetManager presets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Omu.ValueInjecter;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.Models;
using SelectBusiness.ViewModels;
using SelectBusiness.Mobile;

namespace SelectBusiness.Concrete
{
    /// <summary>
    /// Implements IProjectManager over three collaborators. The project repository holds one
    /// current project per user id. The select-data manager supplies models, refrigerants, power
    /// supplies and selection lists. The optional custom-data repository supplies per-user custom
    /// families.
    /// </summary>
    public class ProjectManager : IProjectManager
    {
        /// <summary>
        /// Source and sink for the current project: GetCurrentProject reads from it, and both the
        /// ProjectModel overload of UpdateCurrentProject and several setters write to it directly.
        /// </summary>
        private IProjectRepository _projectRepository;
        private ISelectDataManager _selectData;
        /// <summary>
        /// Null when the two-argument constructor is used; each use in this class checks for null
        /// first, and custom families are then treated as an empty set.
        /// </summary>
        private ICustomDataRepository _customData;

        #region Constructors
        /// <summary>
        /// Leaves _customData null, which turns off custom-family handling in ValidateProject and
        /// in the auto-select paths.
        /// </summary>
        public ProjectManager(IProjectRepository projectRepository, ISelectDataManager selectData)
        {
            this._projectRepository = projectRepository;
            this._selectData = selectData;

        }

        public ProjectManager(IProjectRepository projectRepository, ISelectDataManager selectData, ICustomDataRepository customData)
        {
            this._projectRepository = projectRepository;
            this._selectData = selectData;
            this._customData = customData;
        }
        #endregion

        #region IProjectManager Members
        /// <summary>
        /// Stores the project exactly as given, without ValidateProject; the settings-based
        /// overloads validate first and call this as their last step.
        /// </summary>
        public void UpdateCurrentProject(ProjectModel project, Guid userId)
        {
            _projectRepository.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Applies settings from the web client, and the order of steps matters. Stored preset
        /// conditions go in before the glide protocol and speed, so those later settings win.
        /// ValidateProject runs before advanced mode is decided, so that decision sees the
        /// validated base model and conditions. The losses block runs last, just before saving. The
        /// requested speed is capped at the highest speed the selected compressor has data for.
        /// </summary>
        public void UpdateCurrentProject(IWebProjectSettings settings, Guid userId, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.IsCondensingUnitView = settings.IsCondensingUnit;

            // Fallback cap for condensing-unit view; the speed clamp below skips condensing units,
            // so this value is never applied to them.
            decimal maxSpeedHzForSelectedCompressor = (decimal)70;

            if (settings.IsCondensingUnit)
            {
                // Condensing-unit view updates only its own family and model fields and leaves the
                // compressor-side fields as stored; the other branch does the reverse.
                project.ShowCondensingUnitScroll = settings.ShowCuScroll;
                project.ShowCondensingUnitEasyCool = settings.ShowCuEasyCool;
                project.ShowCondensingUnitDWM = settings.ShowCuDwm;
                project.CondensingUnitFamilyIndexes = settings.FamilyData;
                project.CondensingUnitIndex = settings.SelectedModelIndex;
                project.ErpFilterIndex = settings.ErpFilterIndex;
            }
            else
            {
                project.ShowScrolls = settings.ShowScrolls;
                project.ShowSemiHermetics = settings.ShowSemiHermetics;

                project.ShowScrollAirCon = settings.ShowScrollAirCon;
                project.ShowScrollHeating = settings.ShowScrollHeating;
                project.ShowScrollRefrigeration = settings.ShowScrollRefrigeration;

                project.ShowCustomFamilies = settings.ShowCustomFamilies;

                // Takes the client's AHRI choice directly; unlike the desktop path, a region
                // change here applies no presets.
                project.ARISelected = settings.AhriSelected;

                project.ModelFilterIndex = settings.ModelFilterIndex;
                project.CompressorFamilyIndexes = settings.FamilyData;
                project.CompressorIndex = settings.SelectedModelIndex;
                project.CustomFamilyIndexes = settings.CustomFamilyData;

                // A missing model index becomes 0 through GetValueOrDefault before the speed
                // lookup.
                maxSpeedHzForSelectedCompressor = _selectData.MaxSpeedHzForCompressorIndex(settings.SelectedModelIndex.GetValueOrDefault(), settings.PercentLoaded);
            }

            project.PowerFrequency = settings.PowerFrequency;
            project.PowerSupplyIndex = settings.PowerSupplyIndex;
            // Supplying a requirement means automatic selection, so ManualSelection is the inverse
            // of UseRequirement.
            project.ManualSelection = !settings.UseRequirement;
            // The requirement arrives in the client's units and is stored in SI, the form in which
            // the auto-select helpers compare it with list capacities.
            project.Requirement = UnitConversions.ConvertToSI(settings.Requirement, Params.Capacity, units);


            // Working copy of the conditions; edits reach the project only when it is assigned
            // back below.
            OpConditions ops = project.OperatingConditions;

            // Set op conditions to project's stored settings ASAP so we can tell if we are in advanced mode or not -------
            if (settings.OpConds != null)
            {
                SetOpCondsToPreset(ref ops, settings.OpConds, units);
            }

            // Set after the preset so the client's mid-point choice overrides any dew-point switch
            // the preset made.
            ops.RefrigerantProtocol = settings.UseMidPoint
                ? GlideRefrigerantProtocol.MidPoint
                : GlideRefrigerantProtocol.DewPoint;

            // make sure were not sending a speed that has no data (only for compressors, as condensing units don't have the same issue)
            if (!settings.IsCondensingUnit && (decimal)settings.Speed > maxSpeedHzForSelectedCompressor)
            {
                // Example: a requested 90 Hz with a cap of 60 stores 60. The decimal cap is cast
                // to int, so a fractional cap is truncated.
                ops.SpeedHz = (int)maxSpeedHzForSelectedCompressor;
            }
            else
            {
                ops.SpeedHz = settings.Speed;
            }

            ops.percentLoaded = settings.PercentLoaded;

            // Written back now so that ValidateProject sees the new conditions.
            project.OperatingConditions = ops;
            // -------------------------------------------------

            // Get collection of refrigerants and convert to list.
            List<Refrigerant> refrigerants = new List<Refrigerant>();
            Refrigerant refrigerant;
            // Indexes with no refrigerant return null and are skipped; the list keeps the client's
            // order. An empty list leaves ValidateProject with no eligible models, so the base
            // model is cleared.
            foreach (int refrigerantIndex in settings.RefrigerantIndexes)
            {
                refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
                if (refrigerant != null)
                {
                    refrigerants.Add(refrigerant);
                }
            }
            project.SelectedRefrigerants = refrigerants;

            project.Location = settings.Location;
            project.DayElectricityCost = settings.DayElectricityCost;
            project.NightElectricityCost = settings.NightElectricityCost;

            // Validation may change the base model, refrigerant and conditions (clearing advanced
            // mode, deriving CO2 values), so the conditions are reread right after it.
            ValidateProject(ref project, userId);


            ops = project.GetCurrentOperationConditions();

            // Need to use the actual base model to decide if we need to zero out the losses or not, fix for a HLR shown on CU tab bug
            BaseModel baseModel = _selectData.GetBaseModelByIndex(settings.SelectedModelIndex, settings.IsCondensingUnit);
            if (settings.IsCondensingUnit && baseModel != null && !baseModel.isHlr)
            {
                ops.advanced = false;
            }
            else
            {
                // User chose simple, but the Slpd, Dlpd and HeatGain are being sent with values.  Don't believe settings.UseAll like the app, because the app will send false in this condition.
                ops.advanced = settings.SuctionLinePd.GetValueOrDefault() > 0 || settings.DischargeLinePd.GetValueOrDefault() > 0 || settings.EviLiquidLineTempRise.GetValueOrDefault() > 0 || (!settings.UseAll.GetValueOrDefault() && settings.UsefulSuperheat != ops.Superheat);
            }

            // Advanced mode, set just above, is true when any line loss is positive or when UseAll
            // is not true and UsefulSuperheat differs from Superheat. Example: UseAll false,
            // UsefulSuperheat 8, stored Superheat 10 and no line losses gives true. Because the
            // comparison is lifted over nullables, a missing UsefulSuperheat also compares
            // unequal. Losses are written only for compressors and HLR condensing units; other
            // condensing units keep the values validation left.
            if (!settings.IsCondensingUnit || (baseModel != null && baseModel.isHlr))
            {
                // Not flagged by user as simple---Zero out losses
                if (ops.advanced)
                {
                    ops.useAll = settings.UseAll.GetValueOrDefault();
                    ops.UsefulSuperheat = settings.UsefulSuperheat.GetValueOrDefault();
                    ops.slpd = settings.SuctionLinePd.GetValueOrDefault();
                    ops.dlpd = settings.DischargeLinePd.GetValueOrDefault();
                    ops.heatgain = settings.EviLiquidLineTempRise.GetValueOrDefault();
                }
                else
                {
                    // Simple mode: no line losses and useful superheat equal to suction superheat,
                    // which makes HasLosses false for these conditions.
                    ops.useAll = true;
                    ops.UsefulSuperheat = ops.Superheat;
                    ops.slpd = 0;
                    ops.dlpd = 0;
                    ops.heatgain = 0;
                }
            }

            // Stores the final conditions, then persists without validating again.
            project.SetOperatingConditions(ops);
            UpdateCurrentProject(project, userId);

        }

        /// <summary>
        /// Applies the full desktop settings form. Filters and family selections are copied first,
        /// then the speed cap and inverter flag are computed. Conditions are then converted to SI
        /// and written, and only after that are region presets applied, so a region switch
        /// overrides the typed conditions. Some settings fields are written back: Speed when its
        /// unit changes, and the update flags after a preset.
        /// </summary>
        public void UpdateCurrentProject(IDesktopProjectSettings settings, Guid userId, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);

            // Captured before ARISelected is overwritten further down, so it records whether this
            // call switches between AHRI and EN regions.
            bool regionChanged = project.ARISelected != settings.RegionIsAhri;
            bool isHighTempPreset = settings.IsHighTempPreset;
            bool isMedTempPreset = settings.IsMediumTempPreset;
            bool isLowTempPreset = settings.IsLowTempPreset;

            project.IsCondensingUnitView = settings.IsCondensingUnitView;

            // Both top-level compressor groups are always shown from the desktop; only the
            // subgroups follow the settings.
            project.ShowScrolls = true;
            project.ShowSemiHermetics = true;
            project.ShowScrollAirCon = settings.ShowScrollAirCon;
            project.ShowScrollRefrigeration = settings.ShowScrollRefrigeration;
            project.ShowScrollHeating = settings.ShowScrollHeating;
            project.ShowScrollCompetitors = settings.ShowScrollCompetitors;
            project.ShowScrollOthers = settings.ShowScrollOthers;
            project.ShowSemiHermeticStream = settings.ShowSemiHermeticStream;
            project.ShowSemiHermeticValrerix = settings.ShowSemiHermeticValrerix;
            project.ShowSemiHermeticSC = settings.ShowSemiHermeticSC;
            project.ShowSemiHermeticPreviousGen = settings.ShowSemiHermeticPreviousGen;
            project.ShowSemiHermeticCompetitors = settings.ShowSemiHermeticCompetitors;
            project.ShowSemiHermeticOthers = settings.ShowSemiHermeticOthers;
            project.ShowCondensingUnitDWM = settings.ShowUnitDwmFamilies;
            project.ShowCondensingUnitEasyCool = settings.ShowUnitEasyCoolFamilies;
            project.ShowCondensingUnitScroll = settings.ShowUnitScrollFamilies;
            project.ShowUnitEazyCoolOther = settings.ShowUnitEazyCoolOther;
            project.ShowUnitEazyCoolOutdoor = settings.ShowUnitEazyCoolOutdoor;
            project.ShowUnitEazyCoolOutdoorNetwork = settings.ShowUnitEazyCoolOutdoorNetwork;
            project.ShowUnitScrollHLR = settings.ShowUnitScrollHLR;
            project.ShowUnitScrollIndoor = settings.ShowUnitScrollIndoor;
            project.ShowUnitScrollOther = settings.ShowUnitScrollOther;
            project.ShowUnitSemiIndoor = settings.ShowUnitSemiIndoor;
            project.ShowUnitSemiOther = settings.ShowUnitSemiOther;
            project.ShowCustomFamilies = settings.ShowCustomFamilies;

            // Only the family lists for the current view are read; selections in the other view's
            // lists are ignored.
            List<IFamilyViewModel> allFamilies = new List<IFamilyViewModel>();
            decimal maxSpeedHz = (decimal)70;
            if (project.IsCondensingUnitView)
            {
                allFamilies.AddRange(settings.UnitScrollIndoorFamilies);
                allFamilies.AddRange(settings.UnitScrollHLRFamilies);
                allFamilies.AddRange(settings.UnitScrollOtherFamilies);
                allFamilies.AddRange(settings.UnitEazyCoolOutdoorFamilies);
                allFamilies.AddRange(settings.UnitEazyCoolOutdoorNetworkFamilies);
                allFamilies.AddRange(settings.UnitEazyCoolOtherFamilies);
                allFamilies.AddRange(settings.UnitSemiIndoorFamilies);
                allFamilies.AddRange(settings.UnitSemiOtherFamilies);

                // Joins selected family indexes with commas in list order. Example: selected 3,
                // unselected 5, selected 7 gives "3,7"; no selection gives an empty string.
                StringBuilder familyOutputString = new StringBuilder();
                foreach (IFamilyViewModel f in allFamilies)
                {
                    if (f.IsSelected)
                    {
                        if (familyOutputString.Length > 0)
                        {
                            familyOutputString.Append(",");
                        }
                        familyOutputString.Append(f.Index);
                    }
                }
                project.CondensingUnitFamilyIndexes = familyOutputString.ToString();
                // With no unit chosen the index is cleared, leaving ValidateProject to pick the
                // first eligible model or auto-select.
                if (settings.SelectedCondensingUnit != null)
                    project.CondensingUnitIndex = settings.SelectedCondensingUnit.BaseModel.Index;
                else
                    project.CondensingUnitIndex = null;
                project.ErpFilterIndex = settings.ErpFilterIndex;
            }
            else
            {
                allFamilies.AddRange(settings.ScrollRefrigerationFamilies);
                allFamilies.AddRange(settings.ScrollAirConFamilies);
                allFamilies.AddRange(settings.ScrollHeatingFamilies);
                allFamilies.AddRange(settings.ScrollCompetitorFamilies);
                allFamilies.AddRange(settings.ScrollOtherFamilies);
                allFamilies.AddRange(settings.SemiHermeticStreamFamilies);
                allFamilies.AddRange(settings.SemiHermeticValrerixFamilies);
                allFamilies.AddRange(settings.SemiHermeticSCFamilies);
                allFamilies.AddRange(settings.SemiHermeticPreviousGenFamilies);
                allFamilies.AddRange(settings.SemiHermeticCompetitorFamilies);
                allFamilies.AddRange(settings.SemiHermeticOtherFamilies);

                StringBuilder familyOutputString = new StringBuilder();
                foreach (IFamilyViewModel f in allFamilies)
                {
                    if (f.IsSelected)
                    {
                        if (familyOutputString.Length > 0)
                        {
                            familyOutputString.Append(",");
                        }
                        familyOutputString.Append(f.Index);
                    }
                }
                project.CompressorFamilyIndexes = familyOutputString.ToString();
                if (settings.SelectedCompressor != null)
                    project.CompressorIndex = settings.SelectedCompressor.BaseModel.Index;
                else
                    project.CompressorIndex = null;

                // Custom families are identified by Guid rather than int index and stored through
                // SetCustomFamilyIndexes.
                List<Guid> customFamilyIndexes = new List<Guid>();
                foreach (ICustomFamilyViewModel c in settings.CustomFamilies)
                {
                    if (c.IsSelected)
                    {
                        customFamilyIndexes.Add(c.ID);
                    }
                }
                project.SetCustomFamilyIndexes(customFamilyIndexes);
                

                // Uses the compressor index just stored; a missing index becomes 0, and part load
                // is truncated to int.
                maxSpeedHz = _selectData.MaxSpeedHzForCompressorIndex(project.CompressorIndex.GetValueOrDefault(), (int)settings.PercentLoaded);
            }


            // Computed from the project's base model before the final validation; the inverter
            // flag decides how RPM and Hz convert below.
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
            bool isInverter = baseModel != null && baseModel.isInverter();

            // The glide choice is stored on the project, not on the conditions copy.
            project.UseMidPointForGlide = settings.UseMidPoint;


            // Every value arrives in the client's units and is stored in SI; both pressures use
            // the EvapPressure conversion, and temperatures the CondTemp one.
            OpConditions ops = project.GetCurrentOperationConditions();
            ops.ambient = UnitConversions.ConvertToSI((double)settings.Ambient, Params.CondTemp, units);
            ops.CondensingPressure = UnitConversions.ConvertToSI((double)settings.CondensingPressure, Params.EvapPressure, units);
            ops.CondensingTemperature = UnitConversions.ConvertToSI((double)settings.CondensingTemperature, Params.CondTemp, units);
            ops.useCondTemp = settings.CondIsTemp;
            ops.EvaporatingPressure = UnitConversions.ConvertToSI((double)settings.EvaporatingPressure, Params.EvapPressure, units);

            ops.EvaporatingTemperature = UnitConversions.ConvertToSI((double)settings.EvaporatingTemperature, Params.CondTemp, units);
            ops.useEvapTemp = settings.EvapIsTemp;
            ops.LiquidTemperature = UnitConversions.ConvertToSI((double)settings.LiquidTemperature, Params.CondTemp, units);
            ops.SuctionGasReturnTemperature = UnitConversions.ConvertToSI((double)settings.SuctionGasReturn, Params.CondTemp, units);
            ops.Subcooling = UnitConversions.ConvertToSI((double)settings.Subcooling, Params.TempDiff, units);
            ops.Superheat = UnitConversions.ConvertToSI((double)settings.SuctionSuperheat, Params.TempDiff, units);
            ops.CoolGasTemperature = UnitConversions.ConvertToSI((double)settings.CoolGasTemp, Params.CondTemp, units);
            ops.EvapSuperheat = UnitConversions.ConvertToSI((double)settings.EvaporatorSuperheat, Params.TempDiff, units);

            // The form's flag is inverted: choosing subcooling means the liquid temperature is not
            // used.
            ops.useLiq = !settings.UseSubcooling;
            ops.useSGR = settings.UseSGR;

            // Easycool Selections are fixed at Simple Projection so that they have no losses
            if (settings.IsCondensingUnitView)
            {
                // Allow advanced mode for HLR selections, as they can have losses
                if (settings.SelectedCondensingUnit == null || !settings.SelectedCondensingUnit.BaseModel.IsHLR)
                {
                    ops.advanced = false;
                }
                else
                {
                    ops.advanced = settings.SystemView;
                }
            }
            else
            {
                ops.advanced = settings.SystemView;
            }

            // Advanced: typed losses and useful superheat are converted and useAll is turned off.
            // Simple: losses are zeroed and useful superheat tracks suction superheat.
            if (ops.advanced)
            {
                ops.UsefulSuperheat = UnitConversions.ConvertToSI((double)settings.UsefulSuperheat, Params.TempDiff, units);
                ops.useAll = false;
                ops.slpd = UnitConversions.ConvertToSI((double)settings.SuctionLinePd, Params.TempDiff, units);
                ops.dlpd = UnitConversions.ConvertToSI((double)settings.DischargeLinePd, Params.TempDiff, units);
                ops.heatgain = UnitConversions.ConvertToSI((double)settings.LiquidLineTempRise, Params.TempDiff, units);
            }
            else
            {
                ops.UsefulSuperheat = ops.Superheat;
                ops.useAll = true;
                ops.dlpd = 0;
                ops.slpd = 0;
                ops.heatgain = 0;
            }

            // Not user selected above, possibly because it was easycool where we always have manual speed input
            if (settings.SpeedTypeIndex != project.SpeedTypeIndex)
            {
                // When the speed unit differs from the stored one, the incoming number is
                // converted into the new unit: switching to 0 converts RPM to Hz, switching to 1
                // converts Hz to RPM. The result is written back into settings.Speed.
                project.SpeedTypeIndex = settings.SpeedTypeIndex;
                switch (project.SpeedTypeIndex)
                {
                    case 0:
                        settings.Speed = (decimal)UnitConversions.ConvertRpmToHz((double)settings.Speed, isInverter);
                        break;
                    case 1:
                        settings.Speed = (decimal)UnitConversions.ConvertHzToRpm((double)settings.Speed, isInverter);
                        break;
                }
            }

            // Speed type 1 holds RPM, so it is converted to Hz for the cap and for storage; type 0
            // is already Hz.
            decimal targetSpeedHz = settings.Speed;
            if (settings.SpeedTypeIndex == 1)
            {
                targetSpeedHz = (decimal)UnitConversions.ConvertRpmToHz((double)settings.Speed, isInverter);
            }

            //lower speed to maximum of selection if inverter lower than supported speed
            if (!project.IsCondensingUnitView&& targetSpeedHz > maxSpeedHz)
            {
                // Compressor speeds above the model's data range are capped; condensing units are
                // not capped.
                ops.SpeedHz = (double)maxSpeedHz;
            }
            else
            {
                ops.SpeedHz = (double)targetSpeedHz;
            }


            ops.percentLoaded = (int)settings.PercentLoaded;
            // Part load is truncated to int and raised to at least 10; example: 5 becomes 10.
            if (ops.percentLoaded < 10)
            {
                ops.percentLoaded = 10;
            }

            // Written before the region presets so that any preset applied below replaces these
            // values for the fields it defines.
            project.SetOperatingConditions(ops);
            project.ModelFilterIndex = settings.ModelsFilterSelection;
            project.ManualSelection = !settings.UseRequirement;
            project.ARISelected = settings.RegionIsAhri;


            project.Requirement = UnitConversions.ConvertToSI((double)settings.Requirement, Params.Capacity, units);

            project.PowerFrequency = (int)settings.SelectedPowerFrequency;
            project.PowerSupplyIndex = settings.SelectedPowerSupply.Index;


            // Presets reset only when the region changed while in compressor view and the form was
            // showing one of the three temperature presets; otherwise typed conditions stay. If
            // more than one preset flag is set, each is applied in turn and the last wins for
            // shared fields.
            if (regionChanged && !project.IsCondensingUnitView)
            {
                if (isHighTempPreset || isMedTempPreset || isLowTempPreset)
                {
                    if (isHighTempPreset)
                    {
                        if(project.ARISelected)
                        {
                            SetToDefaultConditions(ref project, DefaultOperatingConditions.AriHighTemp, units);
                        }
                        else
                        {
                            SetToDefaultConditions(ref project, DefaultOperatingConditions.EnHighTemp, units);
                        }
                    }
                    if (isMedTempPreset)
                    {
                        if(project.ARISelected)
                        {
                            SetToDefaultConditions(ref project, DefaultOperatingConditions.AriMediumTemp, units);
                        }
                        else
                        {
                            SetToDefaultConditions(ref project, DefaultOperatingConditions.EnMediumTemp, units);
                        }
                    }
                    if (isLowTempPreset)
                    {
                        if (project.ARISelected)
                        {
                            SetToDefaultConditions(ref project, DefaultOperatingConditions.AriLowTemp, units);
                        }
                        else
                        {
                            SetToDefaultConditions(ref project, DefaultOperatingConditions.EnLowTemp, units);
                        }
                    }

                    // Marks every condition group as updated on the passed settings object; these
                    // writes are visible to the caller.
                    settings.EvapIsUpdated = true;
                    settings.CondIsUpdated = true;
                    settings.SubcoolingOrLiqTempIsUpdated = true;
                    settings.SuctionIsUpdated = true;
                }
            }

            // A null location keeps the stored one, while both electricity costs are always
            // overwritten.
            if (settings.Location != null)
            {
                project.Location = settings.Location;
            }
            project.DayElectricityCost = settings.DayElectricityCost;
            project.NightElectricityCost = settings.NightElectricityCost;
            project.Currency = settings.SelectedCurrency.ThreeLetterISO;

            // Get collection of refrigerants then make sure to add them in the correct order
            List<Refrigerant> refrigerants = new List<Refrigerant>();
            // Only ticked refrigerants are kept, in list order; indexes with no refrigerant are
            // skipped.
            foreach (IRefrigerantListItem item in settings.RefrigerantList)
            {
                if (item.IsSelected)
                {
                    Refrigerant refrigerant = _selectData.GetRefrigerantByIndex(item.RefrigerantIndex);
                    if (refrigerant != null)
                    {
                        refrigerants.Add(refrigerant);
                    }
                }
            }
            project.SelectedRefrigerants = refrigerants;

            // Validation runs after every field is set, so it sees the final view, families,
            // supply and refrigerants.
            ValidateProject(ref project, userId);
            UpdateCurrentProject(project, userId);

        }

        /// <summary>
        /// Sets the current project's base model selected model index.
        /// </summary>
        /// <param uses the value of the projects IsCondensingUnitView flag to store selection in appropriate field.
        /// <name="userId">The id of the user currently modifying their project</name>
        /// <name="baseModelIndex">Base Model for the current project</name>
        public void SetBaseModelForCurrentProject(Guid userId, int? baseModelIndex)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.BaseModelIndex = baseModelIndex;
            // Marks the choice as manual so ValidateProject keeps it instead of auto-selecting;
            // validation still replaces it when the model is not in the eligible list.
            project.ManualSelection = true;
            ValidateProject(ref project, userId);
            _projectRepository.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Returns the validated index, which can differ from the stored one when validation or
        /// auto-select changes it; this read does not save that change.
        /// </summary>
        public int? BaseModelIndexForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            return project.BaseModelIndex;
        }

        public string CurrentTabIdForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            return project.DisplayTabId;
        }

        public void SetDisplayTabForCurrentProject(Guid userId, string tabId)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.DisplayTabId = tabId;
            _projectRepository.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the ManualSelection flag for the appropriate base model in the current project.
        /// </summary>
        /// <param uses the value of the projects IsCondensingUnitView flag to store selection in appropriate field.
        /// <name="userId">The id of the user currently modifying their project</name>
        /// <name="manualSelection">whether or not the base model was manually selected</name>
        public void SetManualSelectionForCurrentProject(Guid userId, bool manualSelection)
        {
            ProjectModel project = GetCurrentProject(userId);
            // Turning manual selection off lets the validation below auto-select at once.
            project.ManualSelection = manualSelection;
            ValidateProject(ref project, userId);
            _projectRepository.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Indicates weather or not the project is in condensing unit view
        /// </summary>
        /// <name="userId">The id of the user currently modifying their project</name>
        /// <name="excludeHlrCompressors">If true ignore HLR compressor hack/quesk and return false</name>
        /// <returns>true if the project is set to condensing unit view</returns>
        public bool IsCurrentProjectCondensingUnitView(Guid userId, bool excludeHlrCompressors)
        {
            ProjectModel project = GetCurrentProject(userId);
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);

            // With excludeHlrCompressors, an HLR condensing unit counts as compressor view, while
            // a missing model still counts as condensing-unit view. Example: condensing-unit view
            // with an HLR model returns false; with a non-HLR model or no model it returns true.
            if(excludeHlrCompressors)
            {
                return (project.IsCondensingUnitView && (baseModel == null || !baseModel.isHlr));
            }
            else
            {
                return project.IsCondensingUnitView;
            }
        }

        /// <summary>
        /// A null project yields false.
        /// </summary>
        public bool UseMidPointForGlide(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            return (project != null && project.UseMidPointForGlide);
        }
        /// <summary>
        /// Sets the IsCondensingUnitView property for the project.
        /// </summary>
        /// <name="userId">The id of the user currently modifying their project</name>
        /// <name="isCondensingUnitView">true to set the project as a condensing unit view; false otherwise</name>
        public void SetCurrentProjectCondensingUnitView(Guid userId, bool isCondensingUnitView)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.IsCondensingUnitView = isCondensingUnitView;
            // Switching to condensing-unit view drops advanced mode and losses before validation;
            // switching back leaves the conditions as they are.
            if (isCondensingUnitView)
            {
                OpConditions ops = project.GetCurrentOperationConditions();
                ClearSystemView(ref ops);
                project.SetOperatingConditions(ops);
            }
            ValidateProject(ref project, userId);
            _projectRepository.UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Reports, without saving, the name of the model auto-select would pick. From the valid
        /// entries of a capacity-only selection list it takes the smallest capacity strictly above
        /// the requirement, and returns an empty string when none exceeds it.
        /// </summary>
        public string GetAutoSelectCompressorNameForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            List<CustomFamilyModel> customFamilies;
            // Custom families count only when the repository exists and the project shows them.
            if (_customData != null && project.ShowCustomFamilies)
            {
                customFamilies = _customData.GetCustomFamiliesForUser(userId);
            }
            else
            {
                customFamilies = new List<CustomFamilyModel>();
            }

            SelectionList selectionList = _selectData.GetSelectionList(project, customFamilies, new SelectionListColumn(Params.Capacity), false);


            SelectionListCompressor chosenCompressor = null;
            foreach (SelectionListCompressor thisCompressor in selectionList.ValidCompressors)
            {
                // Strictly greater, so a model exactly at the requirement is not chosen. Example:
                // requirement 10 and capacities 8, 12, 15, 12 picks the first 12, because a later
                // equal capacity does not replace it.
                if (thisCompressor.GetValue(Params.Capacity) > project.Requirement)
                {
                    if (chosenCompressor == null)
                    {
                        chosenCompressor = thisCompressor;
                    }
                    else if (thisCompressor.GetValue(Params.Capacity) < chosenCompressor.GetValue(Params.Capacity))
                    {
                        chosenCompressor = thisCompressor;
                    }
                }
            }

            if (chosenCompressor != null)
            {
                if (project.IsCondensingUnitView)
                {
                    // In condensing-unit view the entry's Index is looked up as a condensing unit
                    // and cast; otherwise it is looked up as a compressor.
                    CondensingUnit cu = (CondensingUnit)_selectData.GetCondensingUnitByIndex(chosenCompressor.Index);
                    return cu.ToString();
                }
                else
                {
                    Compressor cp = _selectData.GetCompressorByIndex(chosenCompressor.Index);
                    return cp.ToString();
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Automatically selects the smallest model whose capacity exceeds the project's requirement as the project's base model.
        /// </summary>
        /// uses the value of the projects IsCondensingUnitView flag to store selection in appropriate field.
        /// <name="userId">The id of the user currently modifying their project</name>
        public void AutoSelectCompressorIndexForCurrentProject(Guid userId)
        {
            // Same choice rule as GetAutoSelectCompressorNameForCurrentProject, but stores the
            // index in the field for the current view and saves. Nothing is saved when no model
            // exceeds the requirement, and ManualSelection is left unchanged.
            ProjectModel project = GetCurrentProject(userId);
            List<CustomFamilyModel> customFamilies;
            if (_customData != null && project.ShowCustomFamilies)
            {
                customFamilies = _customData.GetCustomFamiliesForUser(userId);
            }
            else
            {
                customFamilies = new List<CustomFamilyModel>();
            }

            SelectionList selectionList = _selectData.GetSelectionList(project, customFamilies, new SelectionListColumn(Params.Capacity), false);


            SelectionListCompressor chosenCompressor = null;
            foreach (SelectionListCompressor thisCompressor in selectionList.ValidCompressors)
            {
                if (thisCompressor.GetValue(Params.Capacity) > project.Requirement)
                {
                    if (chosenCompressor == null)
                    {
                        chosenCompressor = thisCompressor;
                    }
                    else if (thisCompressor.GetValue(Params.Capacity) < chosenCompressor.GetValue(Params.Capacity))
                    {
                        chosenCompressor = thisCompressor;
                    }
                }
            }

            if (chosenCompressor != null)
            {
                if (project.IsCondensingUnitView)
                {
                    CondensingUnit cu = (CondensingUnit)_selectData.GetCondensingUnitByIndex(chosenCompressor.Index);
                    project.CondensingUnitIndex = cu.index;
                }
                else
                {
                    Compressor cp = _selectData.GetCompressorByIndex(chosenCompressor.Index);
                    project.CompressorIndex = cp.index;
                }
                _projectRepository.UpdateCurrentProject(project, userId);
            }
        }

        /// <summary>
        /// Sets the appropriate collection of selected family indexes for the project.
        /// </summary>
        /// uses the value of the projects IsCondensingUnitView flag to store selection in appropriate field.
        /// <name="userId">The id of the user currently modifying their project</name>
        /// <name="familyIndexes">The collection of currently selected family indexes.</name>
        public void SetCompressorFamilies(Guid userId, List<int> familyIndexes)
        {
            // Replaces the whole compressor family selection with a comma list, e.g. [2, 5]
            // becomes "2,5". Validation then swaps the base model for the first eligible one if it
            // dropped out.
            ProjectModel project = GetCurrentProject(userId);
            project.CompressorFamilyIndexes = IndexesToString(familyIndexes);
            ValidateProject(ref project, userId);
            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the appropriate collection of selected family indexes for the project.
        /// </summary>
        /// uses the value of the projects IsCondensingUnitView flag to store selection in appropriate field.
        /// <name="userId">The id of the user currently modifying their project</name>
        /// <name="familyIndexes">The collection of currently selected family indexes.</name>
        public void SetCondensingUnitFamilies(Guid userId, List<int> familyIndexes)
        {
            // Same as SetCompressorFamilies for the condensing-unit family list; the two lists are
            // stored separately.
            ProjectModel project = GetCurrentProject(userId);
            project.CondensingUnitFamilyIndexes = IndexesToString(familyIndexes);
            ValidateProject(ref project, userId);
            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the various elements of the project according to the settings provided.
        /// </summary>
        /// <name="userId">The id of the user currently modifying their project</name>
        /// <name="settings">The conditions settings to apply</name>
        /// <name="units">The units the provided conditions settings are expressed in</name>
        public void SetConditionsSettings(Guid userId, ConditionsSettingsViewModel settings, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);

            // The view flag is set first because the base model field and lookup below depend on
            // it.
            project.IsCondensingUnitView = settings.IsCondensingUnitView;

            // A null BaseModel keeps the stored index for the view.
            if (settings.BaseModel != null)
            {
                if (project.IsCondensingUnitView)
                {
                    project.CondensingUnitIndex = settings.BaseModel.Index;
                }
                else
                {
                    project.CompressorIndex = settings.BaseModel.Index;
                }
            }

            // Lookup happens after the index is written, so it reflects the new selection.
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
            bool isInverter = baseModel != null && baseModel.isInverter();

            OpConditions ops = project.GetCurrentOperationConditions();
            // Missing values become 0 in the caller's units before conversion, so a blank field is
            // stored as the SI form of zero in those units.
            ops.ambient = UnitConversions.ConvertToSI(settings.Ambient.GetValueOrDefault(), Params.CondTemp, units);
            ops.CondensingPressure = UnitConversions.ConvertToSI(settings.CondensingPressure.GetValueOrDefault(), Params.EvapPressure, units);
            ops.CondensingTemperature = UnitConversions.ConvertToSI(settings.CondensingTemp.GetValueOrDefault(), Params.CondTemp, units);
            ops.useCondTemp = settings.CondIsTemp;
            ops.CoolGasTemperature = UnitConversions.ConvertToSI(settings.CoolGasTemp.GetValueOrDefault(), Params.CondTemp, units);
            ops.useEvapTemp = settings.EvapIsTemp;
            ops.EvaporatingPressure = UnitConversions.ConvertToSI(settings.EvaporatingPressure.GetValueOrDefault(), Params.EvapPressure, units);
            ops.EvaporatingTemperature = UnitConversions.ConvertToSI(settings.EvaporatingTemp.GetValueOrDefault(), Params.CondTemp, units);
            ops.LiquidTemperature = UnitConversions.ConvertToSI(settings.LiquidTemp.GetValueOrDefault(), Params.CondTemp, units);

            ops.SuctionGasReturnTemperature = UnitConversions.ConvertToSI(settings.SGR.GetValueOrDefault(), Params.CondTemp, units);
            ops.Subcooling = UnitConversions.ConvertToSI(settings.Subcooling.GetValueOrDefault(), Params.TempDiff, units);
            ops.Superheat = UnitConversions.ConvertToSI(settings.Superheat.GetValueOrDefault(), Params.TempDiff, units);
            ops.EvapSuperheat = UnitConversions.ConvertToSI(settings.EvapSuperheat.GetValueOrDefault(), Params.TempDiff, units);
            ops.useLiq = settings.UseLiq;
            ops.useSGR = settings.UseSgr;
            // Conditions are written back before the project-level fields; advanced mode and
            // losses are not touched here.
            project.SetOperatingConditions(ops);

            project.ModelFilterIndex = settings.ModelFilterIndex;
            project.ManualSelection = settings.IsManualSelection;

            project.ARISelected = settings.IsAHRI;
            project.Requirement = UnitConversions.ConvertToSI(settings.Requirement.GetValueOrDefault(), Params.Capacity, units);
            // Speed and load go to project-level properties here, while the web and desktop paths
            // set them on the conditions.
            project.SpeedHz = settings.SpeedHz;
            project.PercentLoaded = (int)settings.PercentLoaded;

            project.PowerFrequency = settings.PowerFrequency;
            project.PowerSupplyIndex = settings.PowerSupplyIndex;

            // Get collection of refrigerants and convert to a list.
            List<Refrigerant> refrigerants = new List<Refrigerant>();
            Refrigerant refrigerant;
            // Indexes with no refrigerant are skipped; the list keeps the given order.
            foreach (int refrigerantIndex in settings.SelectedRefrigerantIndexes)
            {
                refrigerant = _selectData.GetRefrigerantByIndex(refrigerantIndex);
                if (refrigerant != null)
                {
                    refrigerants.Add(refrigerant);
                }
            }
            project.SelectedRefrigerants = refrigerants;


            project.UseMidPointForGlide = settings.UseMidPoint;

            ValidateProject(ref project, userId);
            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the power frequency for the project. When the frequency is changed, the power supply is also updated with 
        /// the first power supply of the panel frequency.
        /// </summary>
        /// <name="userId">The id of the user currently modifying their project</name>
        /// uses the value of the projects IsCondensingUnitView flag to store selection in appropriate field.
        /// <name="frequency">The selected power frequency to store</name>
        public void SetSelectedPowerFrequency(Guid userId, PowerFrequency frequency)
        {
            // Only the frequency is stored. ValidateProject then sees that the stored supply no
            // longer matches and replaces it with the first supply for that frequency, or null
            // when there is none.
            ProjectModel project = GetCurrentProject(userId);
            project.PowerFrequency = (int)frequency;
            ValidateProject(ref project, userId);
            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the power supply for the project.
        /// </summary>
        /// <name="userId">The id of the user currently modifying their project</name>
        /// uses the value of the projects IsCondensingUnitView flag to store selection in appropriate field.
        /// <name="powerSupplyId">The selected power supply to store.</name>
        public void SetSelectedPowerSupply(Guid userId, int? powerSupplyId)
        {
            ProjectModel project = GetCurrentProject(userId);
            // A supply whose frequency differs from the project's is replaced during validation.
            project.PowerSupplyIndex = powerSupplyId;
            ValidateProject(ref project, userId);
            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Sets the selected base model for the project.
        /// </summary>
        /// <name="userId">The id of the user currently modifying their project</name>
        /// uses the value of the projects IsCondensingUnitView flag to store selection in appropriate field.
        /// <name="baseModelIndex">The selected baseModel to store.  Null if no base model can be selected.</name>
        public void SetSelectedBaseModel(Guid userId, int? baseModelIndex)
        {
            // Writes to the field for the current view. Manual selection is not set, so in
            // automatic mode validation auto-selects and can overwrite this choice.
            ProjectModel project = GetCurrentProject(userId);
            if (project.IsCondensingUnitView)
            {
                project.CondensingUnitIndex = baseModelIndex;
            }
            else
            {
                project.CompressorIndex = baseModelIndex;
            }
            ValidateProject(ref project, userId);

            UpdateCurrentProject(project, userId);
        }

        public void SaveProjectDetails(ProjectDetailsViewModel projectDetails, Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            // ValueInjecter copies properties with matching names and types from the view model
            // onto the project; the result is saved without validation.
            project.InjectFrom(projectDetails);
            UpdateCurrentProject(project, userId);
        }

        public ProjectDetailsViewModel GetProjectDetails(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            ProjectDetailsViewModel projectDetails = new ProjectDetailsViewModel();
            // Country values longer than two characters are converted to a two-letter ISO code as
            // English names; two-letter values pass through.
            projectDetails.InjectFrom(project);

            if (projectDetails.Country.Length > 2)
            {
                projectDetails.Country = LegacyConversions.GetTwoLetterISOCountryCodeFromEnglishName(projectDetails.Country);
            }

            // Set explicitly because these names differ between the project and the view model.
            projectDetails.CurrentProjectId = project.LastSaveId;
            projectDetails.CurrentProjectName = project.Title;

            return projectDetails;
        }

        /// <summary>
        /// Sets the 3-digit alphabetical code to the appropriate currency for the project.
        /// </summary>
        /// <name="userId">The id of the user currently modifying their project</name>
        /// <name="currency">3-digit alphabetical code of the selected currency</name>
        public void SetSelectedCurrency(Guid userId, string currency)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.Currency = currency;
            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Applies a named preset with the units fixed to SI, then saves without validation.
        /// </summary>
        public void SetToDefaultConditions(Guid userId, DefaultOperatingConditions defaultSet)
        {
            ProjectModel project = GetCurrentProject(userId);
            SetToDefaultConditions(ref project, defaultSet, MeasurementUnits.SI);
            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Switches to automatic mode without validating; the next GetCurrentProject call validates
        /// and auto-selects from the new requirement.
        /// </summary>
        public void SetRequirement(Guid userId, double requirement, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.Requirement = UnitConversions.ConvertToSI(requirement, Params.Capacity, units);
            project.ManualSelection = false;
            UpdateCurrentProject(project, userId);
        }

        public void SetSelectionListColumns(Guid userId, string columns)
        {
            ProjectModel project = GetCurrentProject(userId);

            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
            // HLR condensing units share the compressor column set. Other condensing units, and
            // condensing-unit view with no model, use the separate condensing-unit column set.
            bool showCondensingUnitSelectionListColumns = project.IsCondensingUnitView && (baseModel == null || !baseModel.isHlr);

            if (showCondensingUnitSelectionListColumns)
            {
                project.CuSelectionListColumns = columns;
            }
            else
            {
                project.SelectionListColumns = columns;
            }

            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Loads an external query into the project: compressor view, the given compressor with its
        /// supply, frequency and refrigerant, an empty compressor family list, and the supplied
        /// conditions. Returns InvalidProject when the user has no current project, and
        /// InvalidCompressor, without saving, when the index finds no compressor.
        /// </summary>
        public ExternalQueryResult SetExternalQuerySettings(Guid userId, ExternalQuerySettings settings)
        {
            ProjectModel project = GetCurrentProject(userId);

            if (project != null)
            {
                // External queries address compressors, so condensing-unit view is turned off.
                if (project.IsCondensingUnitView)
                {
                    project.IsCondensingUnitView = false;
                }


                BaseModel baseModel = _selectData.GetCompressorByIndex((int)settings.BaseModelIndex);
                if (baseModel == null)
                {
                    return ExternalQueryResult.InvalidCompressor;
                }

                // Supply, frequency and refrigerant are copied from the compressor so the project
                // settings match it.
                project.BaseModelIndex = baseModel.index;
                project.PowerSupply = baseModel.powerSupply;
                project.PowerFrequency = project.PowerSupply.frequency;
                project.Refrigerant = baseModel.refrigerant;
                project.CompressorFamilies = new Family[] { };

                OpConditions ops = project.OperatingConditions;

                ops.EvaporatingTemperature = settings.EvaporatingTemperature;
                ops.EvaporatingPressure = settings.EvaporatingPressure;
                ops.CondensingPressure = settings.CondensingPressure;
                ops.CondensingTemperature = settings.CondensingTemperature;
                ops.SuctionGasReturnTemperature = settings.SuctionGasReturnTemperature;
                ops.Superheat = settings.Superheat;
                ops.Subcooling = settings.Subcooling;
                ops.LiquidTemperature = settings.LiquidTemperature;

                // NegativeInfinity marks a value the query left out, and each use flag is true
                // only for a supplied value. Example: an omitted evaporating temperature stores -∞
                // and sets useEvapTemp false.
                ops.useEvapTemp = settings.EvaporatingTemperature != double.NegativeInfinity;
                ops.useCondTemp = settings.CondensingTemperature != double.NegativeInfinity;
                ops.useSGR = settings.SuctionGasReturnTemperature != double.NegativeInfinity;
                ops.useLiq = settings.LiquidTemperature != double.NegativeInfinity;

                project.OperatingConditions = ops;
                // Manual selection keeps the queried compressor as the choice; it is saved without
                // validation, and the next load validates it.
                project.ManualSelection = true;
                UpdateCurrentProject(project, userId);

                return ExternalQueryResult.Success;
            }
            else
            {
                return ExternalQueryResult.InvalidProject;
            }
        }
        #endregion

        #region Private Helpers
        /// <summary>
        /// Returns the current project for the user.  If the project is null, creates a new project with the supplied value routed to the correct field depending on the value of the projects IsCondensingUnitView flag.
        /// </summary>
        /// <name="userId">The id of the user currently modifying their project</name>
        /// <returns>The current project being manipulated for the given user</returns>
        private ProjectModel GetCurrentProject(Guid userId)
        {
            // Returns null when the repository has no project; neither validation nor the ASERCOM
            // flag runs then.
            ProjectModel project = _projectRepository.GetCurrentProject(userId);

            if (project != null)
            {
                // Validation runs on every load, so callers see a repaired model choice and
                // conditions even when they never save them.
                ValidateProject(ref project, userId);

                //Since we are called alot for ASERCOM results paint, don't really want to keep checking everything if there is no base model
                if(project.BaseModelIndex.HasValue)
                {
                    project.ValidForAsercomPreset = ValidForAsercomPreset(project);
                }
                else
                {
                    project.ValidForAsercomPreset = false;
                }
            }

            return project;
        }

        /// <summary>
        /// Comma-joins without spaces, e.g. [4, 9, 12] gives "4,9,12"; an empty list gives an empty
        /// string.
        /// </summary>
        private string IndexesToString(List<int> indexes)
        {
            StringBuilder builder = new StringBuilder();
            foreach (int index in indexes)
            {
                if (builder.Length > 0)
                {
                    builder.Append(",");
                }
                builder.Append(index.ToString());
            }
            return builder.ToString();
        }
        /// <summary>
        /// Tells whether the conditions match the low-temperature preset that fits the project. It
        /// is false on losses, no refrigerant or no model. It uses the condensing-unit preset for
        /// non-HLR condensing units, the R744 preset for CO2, and otherwise AHRI or EN by region.
        /// The preset is rounded for the given units and compared by CurrentSettingsArePreset.
        /// </summary>
        public bool IsLowTempDefaults(ProjectModel project, MeasurementUnits units)
        {
            if (HasLosses(project.GetCurrentOperationConditions()))
            {
                return false;
            }
            if (project.Refrigerant != null)
            {
                BaseModel bm = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
                if (bm == null)
                {
                    return false;
                }
                if (project.IsCondensingUnitView && !bm.isHlr)
                {
                    // The condensing-unit test comes before the CO2 test, so a non-HLR CO2
                    // condensing unit is compared with the condensing-unit preset.
                    return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.CuLowTempPresets.RoundedPreset(units));
                }
                if (project.Refrigerant.isCO2)
                {
                    return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744LowTempPresets.RoundedPreset(units));
                }
                else
                {
                    if (project.ARISelected)
                    {
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriLowTempPresets.RoundedPreset(units));
                    }
                    else
                    {
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.EnLowTempPresets.RoundedPreset(units));
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Same choice of preset and comparison as IsLowTempDefaults, using the medium-temperature
        /// presets.
        /// </summary>
        public bool IsMedTempDefaults(ProjectModel project, MeasurementUnits units)
        {
            if (HasLosses(project.GetCurrentOperationConditions()))
            {
                return false;
            }
            if (project.Refrigerant != null)
            {
                BaseModel bm = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
                if (bm == null)
                {
                    return false;
                }
                if (project.IsCondensingUnitView && !bm.isHlr)
                {
                    return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.CuMedTempPresets.RoundedPreset(units));
                }
                if (project.Refrigerant.isCO2)
                {
                    return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744MedTempPresets.RoundedPreset(units));
                }
                else
                {
                    if (project.ARISelected)
                    {
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriMedTempPresets.RoundedPreset(units));
                    }
                    else
                    {
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.EnMedTempPresets.RoundedPreset(units));
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Same choice of preset and comparison as IsLowTempDefaults, using the high-temperature
        /// presets.
        /// </summary>
        public bool IsHighTempDefaults(ProjectModel project, MeasurementUnits units)
        {
            if (HasLosses(project.GetCurrentOperationConditions()))
            {
                return false;
            }
            if (project.Refrigerant != null)
            {
                BaseModel bm = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
                if (bm == null)
                {
                    return false;
                }
                if (project.IsCondensingUnitView && !bm.isHlr)
                {
                    return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.CuHighTempPresets.RoundedPreset(units));
                }
                if (project.Refrigerant.isCO2)
                {
                    return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.R744HighTempPresets.RoundedPreset(units));
                }
                else
                {
                    if (project.ARISelected)
                    {
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AhriHighTempPresets.RoundedPreset(units));
                    }
                    else
                    {
                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.EnHighTempPresets.RoundedPreset(units));
                    }
                }

            }
            return false;
        }

        /// <summary>
        /// Returns false when useAll is off or any loss is present. Otherwise each field the preset
        /// defines must equal the current value exactly, and a field the preset leaves null is
        /// skipped. UseAll, UsefulSuperheat and CoolGasTemp from the preset are not compared.
        /// </summary>
        public bool CurrentSettingsArePreset(OpConditions opConditions, OpCondsPreset preset)
        {
            if (!opConditions.useAll || HasLosses(opConditions))
                return false;
            else
            {
                // Each pair of tests reduces to "preset value present and different gives false".
                // Example: preset EvapTemp -10 with current -10 passes; a null preset EvapTemp
                // passes whatever the current value; current -9.5 fails, since doubles are
                // compared without tolerance.
                if (opConditions.useEvapTemp != preset.UseEvapTemp.GetValueOrDefault() || (!preset.UseEvapTemp.HasValue))
                {
                    if (preset.UseEvapTemp.HasValue)
                        return false;
                }
                if (opConditions.EvaporatingTemperature != preset.EvapTemp.GetValueOrDefault() || (!preset.EvapTemp.HasValue))
                {
                    if (preset.EvapTemp.HasValue)
                        return false;
                }
                if (opConditions.EvaporatingPressure != preset.EvapPressure.GetValueOrDefault() || (!preset.EvapPressure.HasValue))
                {
                    if (preset.EvapPressure.HasValue)
                        return false;
                }
                if (opConditions.ambient != preset.Ambient.GetValueOrDefault() || (!preset.Ambient.HasValue))
                {
                    if (preset.Ambient.HasValue)
                        return false;
                }
                if (opConditions.useCondTemp != preset.UseCondTemp.GetValueOrDefault() || (!preset.UseCondTemp.HasValue))
                {
                    if (preset.UseCondTemp.HasValue)
                        return false;
                }
                if (opConditions.CondensingTemperature != preset.CondTemp.GetValueOrDefault() || (!preset.CondTemp.HasValue))
                {
                    if (preset.CondTemp.HasValue)
                        return false;
                }
                if (opConditions.CondensingPressure != preset.CondPressure.GetValueOrDefault() || (!preset.CondPressure.HasValue))
                {
                    if (preset.CondPressure.HasValue)
                        return false;
                }
                if (opConditions.useSGR != preset.UseSGR.GetValueOrDefault() || (!preset.UseSGR.HasValue))
                {
                    if (preset.UseSGR.HasValue)
                        return false;
                }
                if (opConditions.SuctionGasReturnTemperature != preset.SuctGasReturn.GetValueOrDefault() || (!preset.SuctGasReturn.HasValue))
                {
                    if (preset.SuctGasReturn.HasValue)
                        return false;
                }
                if (opConditions.Superheat != preset.SuctSuperheat.GetValueOrDefault() || (!preset.SuctSuperheat.HasValue))
                {
                    if (preset.SuctSuperheat.HasValue)
                        return false;
                }
                if (opConditions.useLiq != preset.UseLiqTemp.GetValueOrDefault() || (!preset.UseLiqTemp.HasValue))
                {
                    if (preset.UseLiqTemp.HasValue)
                        return false;
                }
                if (opConditions.LiquidTemperature != preset.LiqTemp.GetValueOrDefault() || (!preset.LiqTemp.HasValue))
                {
                    if (preset.LiqTemp.HasValue)
                        return false;
                }
                if (opConditions.Subcooling != preset.Subcooling.GetValueOrDefault() || (!preset.Subcooling.HasValue))
                {
                    if (preset.Subcooling.HasValue)
                        return false;
                }

                // Every field the preset defines matched.
                return true;
            }
        }

        /// <summary>
        /// Each field the preset defines replaces the current value; each field it leaves empty
        /// keeps the current value. Numeric fields the preset defines pass through the SI
        /// conversion for the given units. Advanced mode, line losses and speed are not touched.
        /// </summary>
        public void SetOpCondsToPreset(ref OpConditions opConditions, OpCondsPreset preset, MeasurementUnits units)
        {
            opConditions.useEvapTemp = preset.UseEvapTemp.HasValue ? preset.UseEvapTemp.GetValueOrDefault() : opConditions.useEvapTemp;
            opConditions.EvaporatingPressure = preset.EvapPressure.HasValue ? UnitConversions.ConvertToSI(preset.EvapPressure.GetValueOrDefault(), Params.EvapPressure, units) : opConditions.EvaporatingPressure;
            opConditions.EvaporatingTemperature = preset.EvapTemp.HasValue ? UnitConversions.ConvertToSI(preset.EvapTemp.GetValueOrDefault(), Params.CondTemp, units) : opConditions.EvaporatingTemperature;
            // useAll and useful superheat are applied as well, although CurrentSettingsArePreset
            // does not compare useful superheat.
            opConditions.useAll = preset.UseAll.HasValue ? preset.UseAll.GetValueOrDefault() : opConditions.useAll;
            opConditions.UsefulSuperheat = preset.UsefulSuperheat.HasValue ? UnitConversions.ConvertToSI(preset.UsefulSuperheat.GetValueOrDefault(), Params.TempDiff, units) : opConditions.UsefulSuperheat;
            opConditions.useSGR = preset.UseSGR.HasValue ? preset.UseSGR.GetValueOrDefault() : opConditions.useSGR;
            opConditions.SuctionGasReturnTemperature = preset.SuctGasReturn.HasValue ? UnitConversions.ConvertToSI(preset.SuctGasReturn.GetValueOrDefault(), Params.CondTemp, units) : opConditions.SuctionGasReturnTemperature;
            opConditions.Superheat = preset.SuctSuperheat.HasValue ? UnitConversions.ConvertToSI(preset.SuctSuperheat.GetValueOrDefault(), Params.TempDiff, units) : opConditions.Superheat;
            opConditions.useCondTemp = preset.UseCondTemp.HasValue ? preset.UseCondTemp.GetValueOrDefault() : opConditions.useCondTemp;
            opConditions.CondensingPressure = preset.CondPressure.HasValue ? UnitConversions.ConvertToSI(preset.CondPressure.GetValueOrDefault(), Params.EvapPressure, units) : opConditions.CondensingPressure;
            opConditions.CondensingTemperature = preset.CondTemp.HasValue ? UnitConversions.ConvertToSI(preset.CondTemp.GetValueOrDefault(), Params.CondTemp, units) : opConditions.CondensingTemperature;
            opConditions.useLiq = preset.UseLiqTemp.HasValue ? preset.UseLiqTemp.GetValueOrDefault() : opConditions.useLiq;
            opConditions.Subcooling = preset.Subcooling.HasValue ? UnitConversions.ConvertToSI(preset.Subcooling.GetValueOrDefault(), Params.TempDiff, units) : opConditions.Subcooling;
            opConditions.LiquidTemperature = preset.LiqTemp.HasValue ? UnitConversions.ConvertToSI(preset.LiqTemp.GetValueOrDefault(), Params.CondTemp, units) : opConditions.LiquidTemperature;
            opConditions.CoolGasTemperature = preset.CoolGasTemp.HasValue ? UnitConversions.ConvertToSI(preset.CoolGasTemp.GetValueOrDefault(), Params.CondTemp, units) : opConditions.CoolGasTemperature;
            opConditions.ambient = preset.Ambient.HasValue ? UnitConversions.ConvertToSI(preset.Ambient.GetValueOrDefault(), Params.CondTemp, units) : opConditions.ambient;

            // RequireDewPoint can only switch to dew point; false or null keeps the current
            // protocol.
            if (preset.RequireDewPoint == true)
                opConditions.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;
        }

        /// <summary>
        /// Loads, applies the named preset in the given units and saves without validation.
        /// </summary>
        public void SetOpCondsToPreset(DefaultOperatingConditions preset, Guid userId, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);
            SetToDefaultConditions(ref project, preset, units);
            UpdateCurrentProject(project, userId);
        }

        /// <summary>
        /// Picks the preset for the enum value, rounds it for the given units, and applies it with
        /// SI as the units of the rounded values. Only the project's conditions change, through the
        /// setter at the end. An unlisted enum value throws ArgumentOutOfRangeException before
        /// anything is written.
        /// </summary>
        public void SetToDefaultConditions(ref ProjectModel project, DefaultOperatingConditions defaultSet, MeasurementUnits units)
        {
            OpConditions ops = project.OperatingConditions;
            switch (defaultSet)
            {
                case DefaultOperatingConditions.AriLowTemp:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.AhriLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriMediumTemp:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.AhriMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AriHighTemp:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.AhriHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.EnLowTemp:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.EnLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.EnMediumTemp:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.EnMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.EnHighTemp:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.EnHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;

                case DefaultOperatingConditions.CuLowTemp:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.CuLowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.CuMediumTemp:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.CuMedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.CuHighTemp:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.CuHighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744LowTemp:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.R744LowTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744MedTemp:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.R744MedTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.R744HighTemp:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.R744HighTempPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AsercomAirCon:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.AsercomAirConPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AsercomRef:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.AsercomRefPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AsercomR744Subcritical:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.AsercomR744SubcriticalPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AsercomR744Transcritical:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.AsercomR744TranscriticalPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                case DefaultOperatingConditions.AsercomCU:
                    SetOpCondsToPreset(ref ops, OpCondsPresetManager.AsercomCUPresets.RoundedPreset(units), MeasurementUnits.SI);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("defaultSet");

            }
            project.OperatingConditions = ops;
        }


        /// <summary>
        /// In-place variant of AutoSelectCompressorIndexForCurrentProject, used by ValidateProject.
        /// It applies the same smallest-capacity-above-requirement rule and reads custom families
        /// by the project's UserId. It neither saves nor changes anything when no model exceeds the
        /// requirement.
        /// </summary>
        private void AutoSelectCompressorIndex(ref ProjectModel project)
        {
            List<CustomFamilyModel> customFamilies;
            if (_customData != null && project.ShowCustomFamilies)
            {
                customFamilies = _customData.GetCustomFamiliesForUser(project.UserId.GetValueOrDefault());
            }
            else
            {
                customFamilies = new List<CustomFamilyModel>();
            }

            SelectionList selectionList = _selectData.GetSelectionList(project, customFamilies, new SelectionListColumn(Params.Capacity), false);


            SelectionListCompressor chosenCompressor = null;
            foreach (SelectionListCompressor thisCompressor in selectionList.ValidCompressors)
            {
                if (thisCompressor.GetValue(Params.Capacity) > project.Requirement)
                {
                    if (chosenCompressor == null)
                    {
                        chosenCompressor = thisCompressor;
                    }
                    else if (thisCompressor.GetValue(Params.Capacity) < chosenCompressor.GetValue(Params.Capacity))
                    {
                        chosenCompressor = thisCompressor;
                    }
                }
            }

            if (chosenCompressor != null)
            {
                if (project.IsCondensingUnitView)
                {
                    CondensingUnit cu = (CondensingUnit)_selectData.GetCondensingUnitByIndex(chosenCompressor.Index);
                    project.CondensingUnitIndex = cu.index;
                }
                else
                {
                    Compressor cp = _selectData.GetCompressorByIndex(chosenCompressor.Index);
                    project.CompressorIndex = cp.index;
                }
            }
        }

        /// <summary>
        /// Applies the ASERCOM refrigeration or air-conditioning preset, chosen by the category of
        /// the model's compressor, then forces dew point. Other categories only get the dew-point
        /// switch. Presets are applied unrounded in SI.
        /// </summary>
        protected void SetToAsercom(ref ProjectModel project)
        {
            OpConditions ops = project.OperatingConditions;


            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);
            Compressor c = _selectData.BaseModelCompressor(baseModel, project.IsCondensingUnitView);

            if (c.family.CategoryType == CategoryType.Refrigeration)
            {
                SetToAsercomRefrigeration(ref ops);
            }
            if (c.family.CategoryType == CategoryType.AirCon)
            {
                SetToAsercomAirCon(ref ops);
            }

            ops.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;

            project.OperatingConditions = ops;
        }

        protected void SetToAsercomRefrigeration(ref OpConditions opConditions)
        {
            SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomRefPresets, MeasurementUnits.SI);
        }

        protected void SetToAsercomAirCon(ref OpConditions opConditions)
        {
            SetOpCondsToPreset(ref opConditions, OpCondsPresetManager.AsercomAirConPresets, MeasurementUnits.SI);
        }

        /// <summary>
        /// True only when the conditions have no losses, the model exists, the glide test below
        /// passes, and the conditions equal the matching ASERCOM preset. That is the refrigeration
        /// or air-con preset for certified compressors in those categories, or the transcritical or
        /// subcritical R744 preset for certified CO2 compressors in other categories. In
        /// condensing-unit view it is the condensing-unit preset when the unit has an ASERCOM
        /// envelope at the current load.
        /// </summary>
        public bool ValidForAsercomPreset(ProjectModel project)
        {
            if (HasLosses(project.GetCurrentOperationConditions()))
            {
                return false;
            }
            BaseModel baseModel = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);

            if (baseModel != null)
            {
                // Passes when the refrigerant's glide code is 'N' or when the project uses dew
                // point rather than mid point.
                if (baseModel.refrigerant.glide == 'N' || !project.UseMidPointForGlide)
                {
                    Compressor c = _selectData.BaseModelCompressor(baseModel, project.IsCondensingUnitView);
                    if (!project.IsCondensingUnitView)
                    {
                        if (c.family.FamilyKind == FamilyKind.Compressor && c.isCert())
                        {
                            if (c.family.CategoryType == CategoryType.Refrigeration)
                            {
                                return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AsercomRefPresets);
                            }
                            else if (c.family.CategoryType == CategoryType.AirCon)
                            {
                                return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AsercomAirConPresets);
                            }
                            else
                            {
                                if (c.refrigerant.isCO2)
                                {
                                    // isTranscrit decides, from the current conditions and the
                                    // refrigerant, which R744 preset is compared.
                                    if (project.OperatingConditions.isTranscrit(c.refrigerant))
                                    {
                                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AsercomR744TranscriticalPresets);
                                    }
                                    else
                                    {
                                        return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AsercomR744SubcriticalPresets);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Condensing units need only an ASERCOM envelope at the project's part
                        // load; no certification or category check is made here.
                        if (c.GetAsercomEnvelope(project.PercentLoaded) != null)
                        {
                            return CurrentSettingsArePreset(project.OperatingConditions, OpCondsPresetManager.AsercomCUPresets);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Assigns a fresh id while the project stays the user's current project.
        /// </summary>
        public void GenerateNewProjectIdForCurrentProject(Guid userId)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.Id = Guid.NewGuid();
            ValidateProject(ref project, userId);
            UpdateCurrentProject(project, userId);
        }


        /// <summary>
        /// Switches both sides to temperature input and stores the two temperatures in SI, without
        /// validation.
        /// </summary>
        public void SetEvapTempAndCondTemp(Guid userId, double evapTemp, double condTemp, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);

            OpConditions ops = project.OperatingConditions;
            ops.useCondTemp = true;
            ops.useEvapTemp = true;
            ops.CondensingTemperature = UnitConversions.ConvertToSI(condTemp, Params.CondTemp, units);
            ops.EvaporatingTemperature = UnitConversions.ConvertToSI(evapTemp, Params.CondTemp, units);
            project.OperatingConditions = ops;
            UpdateCurrentProject(project, userId);

        }

        /// <summary>
        /// Only the evaporating side is switched to temperature; the condensing input mode is left
        /// unchanged.
        /// </summary>
        public void SetEvapTempAndAmbient(Guid userId, double evapTemp, double ambient, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);

            OpConditions ops = project.OperatingConditions;
            ops.useEvapTemp = true;
            ops.ambient = UnitConversions.ConvertToSI(ambient, Params.CondTemp, units);
            ops.EvaporatingTemperature = UnitConversions.ConvertToSI(evapTemp, Params.CondTemp, units);
            project.OperatingConditions = ops;
            UpdateCurrentProject(project, userId);

        }

        /// <summary>
        /// The condensing side switches to pressure input, and the cool gas temperature is stored
        /// with it.
        /// </summary>
        public void SetEvapTempCoolGasTempAndCondPressure(Guid userId, double evapTemp, double coolGasTemp, double condPressure, MeasurementUnits units)
        {
            ProjectModel project = GetCurrentProject(userId);

            OpConditions ops = project.OperatingConditions;
            ops.useEvapTemp = true;
            ops.useCondTemp = false;
            ops.CoolGasTemperature = UnitConversions.ConvertToSI(coolGasTemp, Params.CondTemp, units);
            ops.EvaporatingTemperature = UnitConversions.ConvertToSI(evapTemp, Params.CondTemp, units);
            ops.CondensingPressure = UnitConversions.ConvertToSI(condPressure, Params.EvapPressure, units);
            project.OperatingConditions = ops;
            UpdateCurrentProject(project, userId);

        }

        /// <summary>
        /// Stores the width as given, without the 40 to 200 limits that ChangeTableColumnWidth
        /// applies.
        /// </summary>
        public void SetTableColumnWidth(Guid userId, int index, int value)
        {
            ProjectModel project = GetCurrentProject(userId);
            project.SetTableColumnWidth(index, value);
            UpdateCurrentProject(project, userId);
        }

        public void ChangeTableColumnWidth(Guid userId, int index, int changeAmount)
        {
            ProjectModel project = GetCurrentProject(userId);
            int currentWidth = project.GetTableColumnWidth(index);

            // Example: width 190 plus 25 gives 215, clamped to 200; 50 minus 30 gives 20, raised
            // to 40.
            int newWidth = currentWidth + changeAmount;

            if (newWidth < 40)
            {
                newWidth = 40;
            }
            if (newWidth > 200)
            {
                newWidth = 200;
            }

            project.SetTableColumnWidth(index, newWidth);
            UpdateCurrentProject(project, userId);

        }

        /// <summary>
        /// Does nothing when the user has no current project.
        /// </summary>
        public void SetCustomFamilies(Guid currentUserId, List<Guid> selectedCustomFamilies)
        {
            ProjectModel project = GetCurrentProject(currentUserId);

            if (project != null)
            {
                project.SetCustomFamilyIndexes(selectedCustomFamilies);
                ValidateProject(ref project, currentUserId);
                UpdateCurrentProject(project, currentUserId);
            }
        }

        #endregion

        /// <summary>
        /// Repairs a project in place so its selection is consistent, and the order matters. The
        /// power supply is fixed first because model lookups filter by it. The eligible model list
        /// is built next, the base model is kept or replaced from it, auto-select may override it,
        /// and finally conditions are adjusted for the chosen model. It must run after any change
        /// to view, families, refrigerants, supply or filters.
        /// </summary>
        public void ValidateProject(ref ProjectModel project, Guid userId)
        {
            //First make sure that the power supply matches the frequency of the project. If not, then update it.
            if (project.PowerSupply == null || project.PowerSupply.frequency != project.PowerFrequency)
            {
                // Takes the first supply listed for the frequency; none leaves the supply null,
                // which then excludes every custom-family model.
                List<PowerSupply> supplies = _selectData.GetPowerSupplies((PowerFrequency)project.PowerFrequency);
                if (supplies.Count > 0)
                {
                    project.PowerSupply = supplies[0];
                }
                else
                {
                    project.PowerSupply = null;
                }
            }

            List<BaseModel> models = new List<BaseModel>();
            // One lookup per selected refrigerant, filtered by supply, available families and
            // filters for the current view; results are appended in that order.
            foreach (Refrigerant refrigerant in project.SelectedRefrigerants)
            {
                if (project.IsCondensingUnitView)
                {
                    models.AddRange(_selectData.GetCondensingUnits(refrigerant, project.PowerSupply, project.AvailableCondensingUnitFamilies, project.ErpFilter, project.ModelFilter));
                }
                else
                {
                    models.AddRange(_selectData.GetCompressors(refrigerant, project.PowerSupply, project.AvailableCompressorFamilies, project.ModelFilter));
                }
            }


            // Custom families add models only in compressor view. Their model indexes are merged,
            // deduplicated and stripped of models already listed. A remaining model is added when
            // its refrigerant and power supply match the project.
            if (!project.IsCondensingUnitView && _customData != null && project.ShowCustomFamilies)
            {
                List<CustomFamilyModel> customFamilies = _customData.GetCustomFamiliesForUser(userId);

                List<Guid> selectedFamilies = project.GetCustomFamilyIndexes();

                // Only custom families whose Guid is in the project's selection are used.
                List<CustomFamilyModel> selectedCustomFamilies = customFamilies.Where(customFamily => selectedFamilies.Contains(customFamily.ID)).ToList();
                List<int> selectedModelIndexes = new List<int>();
                foreach (CustomFamilyModel customFamily in selectedCustomFamilies)
                {
                    selectedModelIndexes.AddRange(customFamily.BaseModelIndexes);
                }

                // Example: custom families listing [3,5] and [5,8] give [3,5,8]; if 5 is already
                // eligible, only 3 and 8 remain to check.
                selectedModelIndexes = selectedModelIndexes.Distinct().ToList();

                foreach (BaseModel model in models)
                {
                    // List.Remove drops a single occurrence, which is enough after Distinct.
                    if (selectedModelIndexes.Contains(model.index))
                    {
                        //remove already listed models
                        selectedModelIndexes.Remove(model.index);
                    }
                }

                foreach (Refrigerant refrigerant in project.SelectedRefrigerants)
                {
                    foreach (int index in selectedModelIndexes)
                    {
                        BaseModel model = _selectData.GetBaseModelByIndex(index, false);
                        // Added only when the model's refrigerant index equals this selected
                        // refrigerant and its supply index equals the project's supply.
                        if (model != null && project.PowerSupply != null && model.refrigerant.index == refrigerant.index && model.powerSupply.index == project.PowerSupply.index)
                        {
                            models.Add(model);
                        }
                    }
                }
                    
            }

            // Keeps the current base model if eligible, otherwise takes the first eligible model;
            // no eligible models clears it. Example: stored 42 with eligible [10, 42] keeps 42;
            // stored 7 gives 10.
            if (models.Count > 0)
            {
                if (project.BaseModelIndex != null)
                {
                    bool containsIndex = false;
                    foreach (BaseModel model in models)
                    {
                        if (model.index == project.BaseModelIndex)
                        {
                            containsIndex = true;
                            break;
                        }
                    }

                    if (!containsIndex)
                    {
                        project.BaseModelIndex = models[0].index;
                    }
                }
                else
                {
                    project.BaseModelIndex = models[0].index;
                }
            }
            else
            {
                project.BaseModelIndex = null;
            }


            // In automatic mode, the smallest model above the requirement overrides the choice
            // above; if none exceeds it, the choice above stays.
            if (!project.ManualSelection)
            {
                AutoSelectCompressorIndex(ref project);
            }


            // Read after the model choice so the adjustments below apply to the final model.
            OpConditions ops = project.GetCurrentOperationConditions();


            if (project.BaseModelIndex != null)
            {
                BaseModel m = _selectData.GetBaseModelByIndex(project.BaseModelIndex, project.IsCondensingUnitView);

                if (m != null)
                {
                    // The project's refrigerant always follows the chosen model's refrigerant.
                    project.Refrigerant = m.refrigerant;

                    if (ops.advanced && project.IsCondensingUnitView && !m.isHlr)
                    {
                        //for scrolls, advanced mode is locked off
                        ClearSystemView(ref ops);
                    }
                    // Mid-point glide in condensing-unit view forces temperature input on the
                    // evaporating side and recalculates the cycle for the refrigerant.
                    if (project.UseMidPointForGlide && m.refrigerant.glide != 'N' && project.IsCondensingUnitView)
                    {
                        //easycools use mid point only
                        ops.useEvapTemp = true;
                        ops.calculateCycle(project.Refrigerant);
                    }

                    if (m is CondensingUnit)
                    {
                        CondensingUnit cu = (CondensingUnit)m;
                        if (cu.Type == CuType.CO2)
                        {
                            // CO2 condensing units derive the gas-cooler temperature from unit
                            // data, turn SGR off, and derive suction superheat from evaporator
                            // superheat and the receiver pressure. These overwrite the stored
                            // values on every validation.
                            ops.CoolGasTemperature = ops.GetCoolGasTemperatureTgcForCo2Unit(cu.Co2Data);

                            //Legendum and select are broken for calculating the evaporator superheat when SGR is used with CO2 easycools, so just don't do it for movicools
                            ops.useSGR = false;
                            ops.Superheat = ops.SuctionSuperheatFromEvapSuperheat(m.refrigerant, ops.EvapSuperheat, cu.Co2Data.LiqReceiverPressure);
                        }
                    }

                    project.SetOperatingConditions(ops);
                }
                else
                {
                    // An index with no model behind it is cleared along with the refrigerant, and
                    // advanced mode is dropped so a project without a model carries no losses.
                    project.Refrigerant = null;
                    project.BaseModelIndex = null;
                    if (ops.advanced)
                    {
                        ClearSystemView(ref ops);
                        project.SetOperatingConditions(ops);
                    }

                }
            }
            else
            {
                project.Refrigerant = null;
                if (ops.advanced)
                {
                    ClearSystemView(ref ops);
                    project.SetOperatingConditions(ops);
                }
            }

        }

        /// <summary>
        /// Any nonzero line loss counts, and so does a useful superheat differing from suction
        /// superheat while useAll is on. Example: no line losses, useAll on, Superheat 10,
        /// UsefulSuperheat 6 gives true; with useAll off the same values give false.
        /// </summary>
        protected bool HasLosses(OpConditions opConditions)
        {
            return (opConditions.slpd != 0 || opConditions.dlpd != 0 || opConditions.heatgain != 0 || (opConditions.useAll && opConditions.Superheat != opConditions.UsefulSuperheat));

        }

        /// <summary>
        /// Resets to simple mode: advanced off, losses zero and useful superheat equal to suction
        /// superheat, after which HasLosses returns false. useAll is left as it is.
        /// </summary>
        protected void ClearSystemView(ref OpConditions opConditions)
        {
            opConditions.advanced = false;
            opConditions.slpd = 0;
            opConditions.dlpd = 0;
            opConditions.heatgain = 0;
            opConditions.UsefulSuperheat = opConditions.Superheat;
        }
    }
}
