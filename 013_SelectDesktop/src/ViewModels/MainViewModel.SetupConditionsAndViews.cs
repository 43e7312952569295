/*
 * Fills the main view model's bound properties from a ConditionsSettingsViewModel snapshot of the
 * current project. SetupConditions runs a fixed sequence of setup steps; each pulls data from
 * ViewModelFactory keyed by UserDetails.UserId, translates display text through LanguageTranslator
 * in the language from Settings.Default.Language, and stores the result in properties or
 * observable collections. Later steps read state that earlier steps set, such as the selected
 * power supply, the base model and the envelope size, so the order of calls matters. Clearing
 * _loadingInProgress at the end lets UpdateConditionsAndFamilies flag ModelUpdated from then on.
 * Drawing PDFs load on a background thread, and the envelope image is rebuilt whenever the key
 * items' visibility changes, with VisibleEnvelopes keeping that visibility across rebuilds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using DevExpress.Mvvm;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectConfiguration;
using SelectDesktop.Properties;
using SelectDesktop.Tools;
using SelectDesktop;


namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {
        #region Methods - Setup

        /// <summary>
        /// Steps that read properties chosen by earlier steps come later. For example, the annual
        /// running cost comparison reads SelectedPowerSupply, chosen above it, and the envelope and
        /// URLs depend on the selection built before them.
        /// </summary>
        public void SetupConditions(ConditionsSettingsViewModel conditionsSettings)
        {
            //force the system diagram not to be visible if a condensing unit type is selected and pack is selected
            if (IsCondensingUnitView && ShowPack)
            {
                // Pack mode is turned off before anything below reads ShowPack, so the title and
                // UpdatePackDisplay branch further down see the corrected value.
                ShowPack = false;
            }

            //setup the op conds initially so that the max op conds get set 
            SetupOpConds(conditionsSettings);

            // A manual selection means no requirement is used. A null Requirement becomes 0
            // through GetValueOrDefault.
            UseRequirement = !conditionsSettings.IsManualSelection;
            Requirement = (decimal)conditionsSettings.Requirement.GetValueOrDefault();

            //setup the list of refrigerants
            List<RefrigerantViewModel> refrigerants = ViewModelFactory.GetAvailableRefrigerants();
            // The full list of available refrigerants is passed together with the saved indexes
            // and names, so the saved choices can be matched against it.
            SetupRefrigerantList(refrigerants, conditionsSettings.SelectedRefrigerantIndexes, conditionsSettings.RefrigerantNames);

            // The stored numeric frequency is cast straight to the enum, so the stored value must
            // be a valid PowerFrequency member.
            SelectedPowerFrequency = (PowerFrequency)conditionsSettings.PowerFrequency;

            // The power supply list must be rebuilt before the saved index can be matched against
            // it.
            SetupPowerSupplies();
            foreach (PowerSupplyViewModel powersupply in PowerSupplies)
            {
                // When PowerSupplyIndex is null, nothing matches and SelectedPowerSupply keeps
                // whatever SetupPowerSupplies left. If several entries share the index, the break
                // keeps the first.
                if (powersupply.Index == conditionsSettings.PowerSupplyIndex && conditionsSettings.PowerSupplyIndex != null)
                {
                    SelectedPowerSupply = powersupply;
                    break;
                }
            }

            UseMidPoint = conditionsSettings.UseMidPoint;

            // The models list is built first so the saved filter index applied next refers to the
            // fresh list.
            SetupModels();

            this.ModelsFilterSelection = conditionsSettings.ModelFilterIndex;

            SetupErpCompliance();
            this.ErpFilterIndex = conditionsSettings.ErpFilterIndex;
            // The ERP filter shows only in the condensing-unit view, only when there is no base
            // model or the base model is not HLR, and only outside annual running cost mode.
            this.ShowErpFilter = conditionsSettings.IsCondensingUnitView && (conditionsSettings.BaseModel == null || !conditionsSettings.BaseModel.IsHLR) 
                && !ShowAnnualRunningCost;

            //setup the visibility on the presets
            IsLowTempPreset = conditionsSettings.MatchesLowTempPresets;
            // Each preset flag comes straight from the settings, so more than one can be true at
            // once if the conditions match several presets.
            IsMediumTempPreset = conditionsSettings.MatchesMedTempPresets;
            IsHighTempPreset = conditionsSettings.MatchesHighTempPresets;

            //determine the selection list sorting for the first selection view list
            if (this.SelectionListSortColumn == -1)
            {
                // default sorting is by Selection Model. Find the index of this column in the displasy columns
                SelectionListColumnsViewModel vm = ViewModelFactory.GetSelectionListColumnsForCurrentProject(UserDetails.UserId, 6);
                // A sort column of -1 means none has been chosen yet. The loop scans from the last
                // column backwards and stops at the first hit, so the last occurrence of
                // SelectionModel wins. If the column is absent, the sort column stays -1.
                for (int i = vm.SelectedColumns.Count - 1; i >= 0; i--)
                {
                    if (vm.SelectedColumns[i] == SelectionListColumns.SelectionModel.ToString())
                    {
                        // The sort column is the column position plus 5. For example,
                        // SelectionModel at position 2 gives sort column 7.
                        this.SelectionListSortColumn = 5 + i;
                        break;
                    }
                }
            }

            //determine the first column in the view
            int displayFirstColumn = 0;
            // Only sort columns above 5 shift the first displayed column. A sort column of 7 gives
            // 2, while 5 or less (including -1) leaves it at 0.
            if (this.SelectionListSortColumn > 5)
            {
                displayFirstColumn = this.SelectionListSortColumn - 5;
            }
            
            //setup the selection list
            DateTime timetable = System.DateTime.Now;
            // conditionsSettings is passed by ref, so SetupSelectionList can replace the instance,
            // and every later step then works with the replacement.
            this.SetupSelectionList(ViewModelFactory.GetSelectionListTableForCurrentProject(UserDetails.UserId, displayFirstColumn, true), ref conditionsSettings);
            this.SetupSpeedAndLoading(conditionsSettings);
            // UpdateTime covers only SetupSelectionList and SetupSpeedAndLoading, the two calls
            // made after timetable was captured.
            this.UpdateTime = System.DateTime.Now.Subtract(timetable).Milliseconds.ToString("N2");
            //check if the Asercom button should be enabled
            SetupAsercomButton(conditionsSettings);

            //setup the currencies
            SetupCurrencies(conditionsSettings);

            //setup the tables
            SetupTables(ViewModelFactory.GetTablesForCurrentProject(UserDetails.UserId));

            //setup the performance
            SetupPerformance(ViewModelFactory.GetPerformanceForCurrentProject(UserDetails.UserId));

            //setup the motor codes
            SetupMotorCodes(ViewModelFactory.GetMotorCodesForCurrentProject(UserDetails.UserId));

            //setup Accessories
            SetupAccessories(ViewModelFactory.GetAccessoriesForCurrentProject(UserDetails.UserId));

            //setup the Tech Data
            SetupTechData(ViewModelFactory.GetTechnicalDataForCurrentProject(UserDetails.UserId));

            //setup the drawing
            SetupDrawing(ViewModelFactory.GetDrawingForCurrentProject(UserDetails.UserId));

            // The URLs and the ERP flag are cleared when no base model is selected, so values from
            // a previously selected model are not left showing.
            if (SelectedBaseModel != null && SelectedBaseModel.BaseModel != null)
            {
                // The preset tooltips are refreshed only when a base model exists, because the CO2
                // flag is read from its refrigerant.
                SetPresetToolTips(conditionsSettings.IsAHRI, conditionsSettings.IsCondensingUnitView, SelectedBaseModel.BaseModel.Refrigerant.IsCO2);
                // The {LANG} placeholder in the model's documentation URL is filled with the
                // language setting.
                DocumentationUrl = SelectedBaseModel.BaseModel.DocumentationURL.Replace("{LANG}", Settings.Default.Language);
                if (!string.IsNullOrWhiteSpace(SelectedBaseModel.BaseModel.SparePartsKey))
                {
                    // The spare parts link template comes from configuration. Its {LOCALE}, {LANG}
                    // and {KEY} placeholders are filled from the language and the model's spare
                    // parts key.
                    SparePartsUrl = Config.GetSetting("SparePartsLink")
                        .Replace("{LOCALE}", Tools.Translate.SparePartsLocale(Settings.Default.Language))
                        .Replace("{LANG}", Tools.Translate.SparePartsLanguage(Settings.Default.Language))
                        .Replace("{KEY}", SelectedBaseModel.BaseModel.SparePartsKey);
                }
                else
                {
                    SparePartsUrl = null;
                }
                IsErpCompliant = SelectedBaseModel.BaseModel.IsErpCompliant;
            }
            else
            {
                DocumentationUrl = null;
                SparePartsUrl = null;
                IsErpCompliant = false;
            }

            //Setup the envelope diagram based on the envelope and selection
            if (EnvelopeWidth > 0 && EnvelopeHeight > 0)
            {
                // The envelope is not built until the view has reported a non-zero size through
                // UpdateEnvelopeImage.
                SetupEnvelope();
            }

            if (ShowPack)
            {
                // In pack mode the pack display is refreshed and the requirement title uses the
                // pack wording.
                UpdatePackDisplay();
                ReqSelectionTitle = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "PackRequirements");
            }
            else
            {
                ReqSelectionTitle = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.Requirement] / [key.Selection]");
            }

            // Custom loads are set up before their diagrams, and locations before the day/night
            // graphs that follow.
            SetupCustomLoads();
            SetupLocations(conditionsSettings);
            SetupDayNightGraphs();
            SetupCustomLoadsDiagrams();
            // The electricity costs are copied after the loads are set up and before any annual
            // running cost is computed, which reads these costs.
            DayElectricityCost = conditionsSettings.DayElectricityCost;
            NightElectricityCost = conditionsSettings.NightElectricityCost;

            // Annual running cost mode is forced off when the calculator is not visible, so the
            // two ARC setups below run only when it can be shown.
            if (!this.ARCVisible)
            {
                this.ShowAnnualRunningCost = false;
            }
            if (ShowAnnualRunningCost)
            {
                // The comparison is built before the main running cost. Both read the loads,
                // MinCond and CondAboveAmbient set up earlier.
                this.SetupAnnualRunningCostComparison();
                this.SetupAnnualRunningCost();
            }

            //load the current project details (unselected families, searches, etc.)
            LoadProjectDetails();

            // The version text, panel titles and tool description depend only on the language and
            // the modes settled above, so they run last.
            SetupVersionInfo();

            SetupPanelTitles();

            SetObbemexToolDescription();

            //evap pressure is enabled if not condensing unit type
            //or if dewpoint off
            //or no Model
            //or not a glide refrigerant
            //or if the model is an HLR model (always dewpoint)
            this.EvapPressureEnabled = !conditionsSettings.IsCondensingUnitView
                || !conditionsSettings.UseMidPoint
                || this.SelectedBaseModel == null
                || this.SelectedBaseModel.BaseModel == null
                || !this.SelectedBaseModel.BaseModel.Refrigerant.IsGlide
                || this.SelectedBaseModel.BaseModel.IsHLR;

            // The speed label key's ToString value is used as the translation key.
            this.SpeedLabel = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, conditionsSettings.SpeedLabelKey.ToString());

            // These notifications cover properties that are never assigned in this method, so
            // bound views re-read them after the state above has changed.
            this.RaisePropertyChanged("ResultsAreVisible");
            this.RaisePropertyChanged("ShowSystemDiagram");
            this.RaisePropertyChanged("PolynomialsExportAvailable");
            this.RaisePropertyChanged("SuctionLinePd");
            this.RaisePropertyChanged("DischargeLinePd");
            this.RaisePropertyChanged("LiquidLineTempRise");

            // From here on, UpdateConditionsAndFamilies sets ModelUpdated. While the flag is set,
            // changes made during setup do not mark the model as updated.
            this._loadingInProgress = false;
        }

        /// <summary>
        /// Rebuilds the currency list in translated, sorted order and selects the currency whose
        /// ISO code matches the saved one. With no match, SelectedCurrency is left unchanged. With
        /// duplicate codes, the last one wins because the loop does not break.
        /// </summary>
        protected void SetupCurrencies(ConditionsSettingsViewModel conditionsSettings)
        {

            List<CurrencyViewModel> availableCurrencies = ViewModelFactory.GetAvailableCurrencies();
            foreach (CurrencyViewModel currency in availableCurrencies)
            {
                currency.DisplayName = LanguageTranslator.GetTranslatedText(
                    Settings.Default.Language,
                    currency.DisplayName);
            }
            // Sorting happens after translation, so the order follows the display names in the
            // current language.
            availableCurrencies = availableCurrencies.OrderBy((CurrencyViewModel c) => { return c.DisplayName; }).ToList();
            this.Currencies.Clear();
            foreach (CurrencyViewModel currency in availableCurrencies)
            {
                this.Currencies.Add(currency);
                if (currency.ThreeLetterISO.Equals(conditionsSettings.Currency))
                {
                    this.SelectedCurrency = currency;
                }
            }
        }

        /// <summary>
        /// Rebuilds the list of alternate versions of the selected model and picks a comparison
        /// model. It then fills the comparison inputs and asks the factory for the comparison
        /// figures. If no alternates exist, comparison is switched off and
        /// AnnualRunningCostComparison keeps its previous value.
        /// </summary>
        protected void SetupAnnualRunningCostComparison()
        {
            // The previous choice is captured before the list is cleared and ComparisonModel is
            // nulled, so it can be restored by index.
            BaseModelViewModel selectedComparisonModel = this.ComparisonModel;
            ComparisonModels.Clear();
            this.ComparisonModel = null;
            if (this.SelectedBaseModel != null)
            {
                // The alternates are looked up by model name, power supply index and view type, so
                // SelectedPowerSupply must be set whenever a base model is selected.
                List<BaseModelViewModel> altModels = ViewModelFactory.GetAlternateVersionsOfModel(
                    SelectedBaseModel.BaseModel.Name,
                    SelectedPowerSupply.Index,
                    IsCondensingUnitView);
                foreach(BaseModelViewModel model in altModels){
                    this.ComparisonModels.Add(model);
                    // With comparison on, the previous comparison model is restored by index. With
                    // comparison off, the version matching the selected model is used. A later
                    // match in the list overwrites an earlier one.
                    if (selectedComparisonModel != null && this.UseModelComparison && model.Index == selectedComparisonModel.Index)
                    {
                        this.ComparisonModel = model;
                    }
                    if (!this.UseModelComparison && model.Index == SelectedBaseModel.BaseModel.Index)
                    {
                        this.ComparisonModel = model;
                    }
                }
                // If nothing matched, the first alternate is used.
                if (this.ComparisonModel == null && this.ComparisonModels.Count > 0)
                {
                    this.ComparisonModel = this.ComparisonModels[0];
                }
                // An empty alternates list leaves no comparison model, so comparison is disabled
                // and no figures are requested.
                if (this.ComparisonModel == null)
                {
                    this.UseModelComparison = false;
                    return;
                }

                // Unless the user set their own comparison value, each comparison input mirrors
                // the main selection's value: evaporating temperature, minimum condensing and
                // subcooling.
                if (!this.UseEvapTempComparison)
                {
                    this.ComparisonEvapTemp = this.EvaporatingTemperature;
                }

                if (!this.UseMinCondComparison)
                {
                    this.ComparisonMinCond = this.MinCond;
                }

                if (!this.UseSubcoolingComparison)
                {
                    this.ComparisonSubcooling = this.Subcooling;
                }

                AnnualRunningCostViewModel arcVm;
                // Custom loads pass the interval array; otherwise single day and night loads are
                // passed. Both overloads take the comparison model and the comparison inputs.
                if (this.UseCustomLoads)
                {
                    arcVm = ViewModelFactory.GetAnnualRunningCostComparisonForCurrentProject(
                        UserDetails.UserId,
                        (double)this.CondAboveAmbient,
                        (double)this.ComparisonMinCond,
                        this.CustomLoadIntervals.ToArray(),
                        (double)this.ComparisonEvapTemp,
                        (double)this.ComparisonSubcooling,
                        this.ComparisonModel);
                }
                else
                {
                    arcVm = ViewModelFactory.GetAnnualRunningCostComparisonForCurrentProject(
                        UserDetails.UserId,
                        (double)this.CondAboveAmbient,
                        (double)this.ComparisonMinCond,
                        (double)this.DayLoad,
                        (double)this.NightLoad,
                        (double)this.ComparisonEvapTemp,
                        (double)this.ComparisonSubcooling,
                        this.ComparisonModel);
                }
                // The error key is wrapped in a template before translation. For example, an
                // ErrorToolTip of "X" is translated as "[key.Error]: [key.X]".
                if (arcVm.IsError)
                {
                    arcVm.ErrorToolTip = LanguageTranslator.GetTranslatedText(
                        Settings.Default.Language,
                        string.Format("[key.Error]: [key.{0}]", arcVm.ErrorToolTip));
                }
                // The decimal separator is copied onto the result so its figures display with the
                // same separator as the rest of the view.
                arcVm.DecimalSeparator = DecimalSeparator;
                this.AnnualRunningCostComparison = arcVm;
            }
        }

        /// <summary>
        /// Same request pattern as the comparison, but for the selected model with the main MinCond
        /// and without evaporating temperature, subcooling or model arguments.
        /// </summary>
        protected void SetupAnnualRunningCost()
        {
            AnnualRunningCostViewModel arcVm;
            if (this.UseCustomLoads)
            {
                arcVm = ViewModelFactory.GetAnnualRunningCostDetailsForCurrentProject(
                    UserDetails.UserId,
                    (double)this.CondAboveAmbient,
                    (double)this.MinCond,
                    this.CustomLoadIntervals.ToArray());
            }
            else
            {
                arcVm = ViewModelFactory.GetAnnualRunningCostDetailsForCurrentProject(
                    UserDetails.UserId,
                    (double)this.CondAboveAmbient,
                    (double)this.MinCond,
                    (double)this.DayLoad,
                    (double)this.NightLoad);
            }
            // The overall error is translated through the "[key.Error]: [key.X]" template, while
            // each failing detail row below has its key translated as a single word.
            if (arcVm.IsError)
            {
                arcVm.ErrorToolTip = LanguageTranslator.GetTranslatedText(
                    Settings.Default.Language,
                    string.Format("[key.Error]: [key.{0}]", arcVm.ErrorToolTip));
            }
            foreach (AnnualRunningCostDetailViewModel detail in arcVm.Details.Where((AnnualRunningCostDetailViewModel detail) => { return detail.IsError; }))
            {
                detail.ErrorToolTip = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, detail.ErrorToolTip);
            }
            arcVm.DecimalSeparator = DecimalSeparator;
            this.AnnualRunningCost = arcVm;
        }

        /// <summary>
        /// Rebuilds the location list and selects the entry equal to the saved location. With no
        /// match, Location is left unchanged. With duplicates, the last one wins.
        /// </summary>
        public void SetupLocations(ConditionsSettingsViewModel settings)
        {

            List<string> availableLocations = ViewModelFactory.GetAvailableLocations();
            this.Locations.Clear();
            foreach (string location in availableLocations)
            {
                this.Locations.Add(location);
                if (location.Equals(settings.Location))
                {
                    this.Location = location;
                }
            }
        }

        /// <summary>
        /// Pack mode takes precedence over annual running cost mode when choosing the display
        /// title. The ARC title also depends on whether the condensing-unit or compressor view is
        /// active.
        /// </summary>
        public void SetupPanelTitles()
        {
            this.FamiliesTitle = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "Families");
            this.ConditionsTitle = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "Conditions");
            if (this.ShowPack)
            {
                this.DisplayTitle = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "PackSelection");
            }
            else if (this.ShowAnnualRunningCost)
            {
                if (this.IsCondensingUnitView)
                {
                    this.DisplayTitle = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.AnnualRunningCostCalculator] - [key.CondensingUnit]");
                }
                else
                {
                    this.DisplayTitle = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.AnnualRunningCostCalculator] - [key.Compressor]");
                }
            }
            else
            {
                this.DisplayTitle = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "Selection");
            }
            
        }

        /// <summary>
        /// The condensing-unit view takes precedence and ignores both the AHRI and R744 flags.
        /// Otherwise R744 chooses between the CO2 key set and the standard set, and the AHRI flag
        /// picks the AHRI or EN variant within each.
        /// </summary>
        protected void SetPresetToolTips(bool ariSelected, bool isCondensingUnitView, bool isR744)
        {
            if (isCondensingUnitView)
            {
                this.LowTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.LowTemperaturePresetCU]");
                this.MidTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.MediumTemperaturePresetCU]");
                this.HighTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.HighTemperaturePresetCU]");
            }
            else if (isR744)
            {
                if (ariSelected)
                {
                    this.LowTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.LowTemperaturePresetAHRIR744]");
                    this.MidTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.MediumTemperaturePresetAHRIR744]");
                    this.HighTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.HighTemperaturePresetAHRIR744]");
                }
                else
                {
                    this.LowTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.LowTemperaturePresetENR744]");
                    this.MidTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.MediumTemperaturePresetENR744]");
                    this.HighTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.HighTemperaturePresetENR744]");
                }
            }
            else
            {
                if (ariSelected)
                {
                    this.LowTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.LowTemperaturePresetAHRI]");
                    this.MidTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.MediumTemperaturePresetAHRI]");
                    this.HighTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.HighTemperaturePresetAHRI]");
                }
                else
                {
                    this.LowTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.LowTemperaturePresetEN]");
                    this.MidTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.MediumTemperaturePresetEN]");
                    this.HighTempPresetToolTip = LanguageTranslator.GetTranslatedText(Settings.Default.Language, "[key.HighTemperaturePresetEN]");
                }
            }
        }

        /// <summary>
        /// The Asercom preset is offered only when a base model index is set and the operating
        /// conditions fall inside the Asercom envelope. It is switched on only if the conditions
        /// are also valid for the preset and midpoint is off. The envelope flag itself is copied in
        /// every case.
        /// </summary>
        protected void SetupAsercomButton(ConditionsSettingsViewModel conditionsSettings)
        {
            if (conditionsSettings.BaseModelIndex.HasValue)
            {
                this.IsAsercomPresetAvailable = conditionsSettings.AsercomPresetAvailable
                    && conditionsSettings.OpCondsInAsercomEnvelope;
                this.IsAsercomPreset = conditionsSettings.ValidForAsercomPreset
                    && conditionsSettings.AsercomPresetAvailable
                    && conditionsSettings.OpCondsInAsercomEnvelope
                    && !conditionsSettings.UseMidPoint;
            }
            else
            {
                this.IsAsercomPreset = false;
                this.IsAsercomPresetAvailable = false;
            }
            this.OpCondsInAsercomEnvelope = conditionsSettings.OpCondsInAsercomEnvelope;
        }

        /// <summary>
        /// Rebuilds the table names, each labelled as "{translated name} {unit}". InternalName
        /// holds the untranslated DisplayName, so the previous selection is matched by that name
        /// and survives a language change or refreshed data.
        /// </summary>
        protected void SetupTables(TablesViewModel tables)
        {
            this.TableData = tables;
            this.HasTranscriticalTable = tables.HasTranscriticalTable;
            TableNameViewModel prevSelectedTable = this.SelectedTable;
            this.TableNames.Clear();
            foreach (TableViewModel table in this.TableData.Tables)
            {
                TableNameViewModel tableNameViewModel = new TableNameViewModel(
                    string.Format("{0} {1}",
                        LanguageTranslator.GetTranslatedWord(Settings.Default.Language, table.DisplayName),
                        table.Unit), 
                    table.DisplayName);
                this.TableNames.Add(tableNameViewModel);
                if (prevSelectedTable != null && string.Equals(tableNameViewModel.InternalName, prevSelectedTable.InternalName))
                {
                    this.SelectedTable = tableNameViewModel;
                }
            }
            this.UpdateTables();
        }

        /// <summary>
        /// Shows the selected table's content, defaulting to the first name when nothing is
        /// selected. That default relies on TableNames having been built from the same Tables list
        /// in SetupTables. With no data or no matching table, an empty StackPanel is shown.
        /// </summary>
        protected void UpdateTables()
        {
            if (this.TableData != null && this.TableData.Tables.Count > 0)
            {
                if (this.SelectedTable == null)
                {
                    this.SelectedTable = this.TableNames[0];
                }
                bool tableExists = false;
                TableViewModel newTable = this.TableData.Tables.FirstOrDefault((TableViewModel t) => { return t.DisplayName.Equals(this.SelectedTable.InternalName); });
                if (newTable != null)
                {
                    this.TableXaml = XamlFactory.GetTableContent(newTable);
                    tableExists = true;
                }
                if (!tableExists)
                {
                    this.TableXaml = new StackPanel();
                }
            }
            else
            {
                this.TableXaml = new StackPanel();
            }
        }

        /// <summary>
        /// A new background load starts only when the drawing file name changes, and DrawingLoaded
        /// stays false until that thread finishes. The same name keeps the current DrawingPdf and
        /// marks it loaded. An empty name, or a failure while starting the thread, clears the PDF.
        /// Drawing3dName is updated in every case.
        /// </summary>
        protected void SetupDrawing(DrawingViewModel drawing)
        {
            if (drawing.DrawingFile.Length > 0)
            {
                try
                {
                    if (drawing.DrawingFile != this.DrawingName)
                    {
                        this.DrawingName = drawing.DrawingFile;
                        this.DrawingLoaded = false;
                        Thread thread = new Thread(this.LoadDrawingFromFile)
                        {
                            Name = "Drawing Loader Thread",
                            IsBackground = true
                        };
                        thread.Start(drawing);
                    }
                    else
                    {
                        this.DrawingLoaded = true;
                    }
                }
                catch
                {
                    this.DrawingPdf = null;
                    this.DrawingLoaded = true;
                }
            }
            else
            {
                this.DrawingPdf = null;
                this.DrawingLoaded = true;
            }
            this.Drawing3dName = drawing.Drawing3dName;
        }

        protected void LoadDrawingFromFile(object parameter)
        {
            if (parameter is DrawingViewModel)
            {
                DrawingViewModel drawing = (DrawingViewModel)parameter;
                // The path is built as the application base directory plus drawings\pdf\, then the
                // drawing file name and a .pdf extension.
                var path = System.AppDomain.CurrentDomain.BaseDirectory + "drawings\\pdf\\" + drawing.DrawingFile + ".pdf";
                if (File.Exists(path))
                {
                    // The whole file is read into a MemoryStream, so the viewer works from memory
                    // rather than the file on disk.
                    byte[] contents = File.ReadAllBytes(path);
                    MemoryStream localCopy = new MemoryStream(contents);
                    this.DrawingPdf = localCopy;
                }
                else
                {
                    this.DrawingPdf = null;
                }
            }
            else
            {
                this.DrawingPdf = null;
            }
            // DrawingLoaded is set after DrawingPdf in every branch, so anything waiting on the
            // flag sees the final PDF value.
            this.DrawingLoaded = true;
        }

        /// <summary>
        /// Replaces both tech data lists with new items whose names are translated using the
        /// "TechData" prefix. The values are kept as they are, and the passed object itself is
        /// changed before being stored.
        /// </summary>
        protected void SetupTechData(TechnicalDataViewModel techData)
        {

            List<TechItemViewModel> items = new List<TechItemViewModel>();
            foreach (TechItemViewModel item in techData.MechanicalData)
            {
                string name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "TechData" + item.Name);
                items.Add(new TechItemViewModel(name, item.Value));
            }
            techData.MechanicalData = items;
            items = new List<TechItemViewModel>();
            foreach (TechItemViewModel item in techData.ElectricalData)
            {
                string name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "TechData" + item.Name);
                items.Add(new TechItemViewModel(name, item.Value));
            }
            techData.ElectricalData = items;
            this.TechData = techData;
        }

        /// <summary>
        /// Works like SetupTechData, but both the name and the value of each accessory are
        /// translated, using the "Acc" prefix.
        /// </summary>
        protected void SetupAccessories(AccessoriesViewModel accessories)
        {
            List<TechItemViewModel> items = new List<TechItemViewModel>();
            foreach (TechItemViewModel item in accessories.AccessoriesIncluded)
            {
                string name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "Acc" + item.Name);
                string value = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "Acc" + item.Value);
                items.Add(new TechItemViewModel(name, value));
            }
            accessories.AccessoriesIncluded = items;
            items = new List<TechItemViewModel>();
            foreach (TechItemViewModel item in accessories.AccessoriesOptional)
            {
                string name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "Acc" + item.Name);
                string value = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "Acc" + item.Value);
                items.Add(new TechItemViewModel(name, value));
            }
            accessories.AccessoriesOptional = items;
            this.Accessories = accessories;
        }

        /// <summary>
        /// The existing MotorCodes collection is refilled rather than replaced, so bindings to that
        /// collection instance stay attached.
        /// </summary>
        protected void SetupMotorCodes(List<MotorCodeViewModel> motorCodes)
        {
            this.MotorCodes.Clear();
            foreach (MotorCodeViewModel motorcode in motorCodes)
            {
                this.MotorCodes.Add(motorcode);
            }
        }

        protected void SetupVersionInfo()
        {
            // The software version combines the executing assembly's version with the build
            // configuration. The data version comes from VersionManager.
            this.SoftwareVersionInfo = LanguageTranslator.GetTranslatedText(Settings.Default.Language,
                string.Format("[key.SoftwareVersion]: {0} {1}",
                    Assembly.GetExecutingAssembly().GetName().Version.ToString(), Config.BuildConfiguration));
            this.DataVersionInfo = LanguageTranslator.GetTranslatedText(Settings.Default.Language,
                string.Format("[key.DataVersion]: {0}", VersionManager.GetDataVersion()));
        }

        #endregion

        #region Methods - Update Region

        /// <summary>
        /// This is the method called to trigger a change on the selected inputs.
        /// </summary>
        public void UpdateConditionsAndFamilies()
        {
            // The view model's current state is always written to the project first. The
            // ModelUpdated flag is raised only outside SetupConditions, while _loadingInProgress
            // is false.
            ProjectManager.UpdateCurrentProject(this, UserDetails.UserId, UserDetails.Units);
            if (!this._loadingInProgress)
            {
                this.ModelUpdated = true;
            }
        }

        public void UpdateEnvelopeImage(int width, int height)
        {
            // The size is stored even when it is zero, but the envelope is rebuilt only when both
            // dimensions are positive.
            this.EnvelopeWidth = width;
            this.EnvelopeHeight = height;
            if (EnvelopeWidth > 0 && EnvelopeHeight > 0)
            {
                SetupEnvelope();
            }
        }

        public void UpdateSoundImage(int width, int height)
        {
        }

        /// <summary>
        /// Method to handle the change in visibility on the envelope items.
        /// </summary>
        protected void EnvelopeKeyItem_VisibleChanged(object sender, EventArgs e)
        {
            // This handler is attached to each key item in SetupEnvelope, so toggling any item's
            // visibility redraws the image.
            this.GenerateEnvelopeImage();
        }

        /// <summary>
        /// Method to setup the handling and icon for the envelope.
        /// </summary>
        protected void SetupEnvelope()
        {
            // Rebuilds the envelope key items. Each item's visibility is restored from
            // VisibleEnvelopes by envelope index, and an index not seen before starts visible.
            EnvelopeKeyViewModel envelopeKeyVm = ViewModelFactory.GetEnvelopeKeyForCurrentProject(UserDetails.UserId);
            if (envelopeKeyVm.HasMaxPowerLine)
            {
                // The max power line key is translated only when the envelope has that line.
                envelopeKeyVm.MaxPowerLineKey = LanguageTranslator.GetTranslatedText(Settings.Default.Language,
                    envelopeKeyVm.MaxPowerLineKey);
            }
            this.EnvelopeKeyItems.Clear();
            foreach (EnvelopeKeyItemViewModel keyItem in envelopeKeyVm.EnvelopeKeys)
            {
                DesktopEnvelopeKeyItemViewModel desktopVm = new DesktopEnvelopeKeyItemViewModel(keyItem);
                desktopVm.KeyName = LanguageTranslator.GetTranslatedText(Settings.Default.Language, desktopVm.KeyName);
                if (this.VisibleEnvelopes.ContainsKey(desktopVm.EnvelopeIndex))
                {
                    desktopVm.IsVisible = this.VisibleEnvelopes[desktopVm.EnvelopeIndex];
                }
                else
                {
                    desktopVm.IsVisible = true;
                }
                desktopVm.IsVisibleChanged += this.EnvelopeKeyItem_VisibleChanged;
                this.EnvelopeKeyItems.Add(desktopVm);
            }
            this.EnvelopeKey = envelopeKeyVm;
            this.GenerateEnvelopeImage();
        }

        /// <summary>
        /// The current visibility of every key item is written back to VisibleEnvelopes first. This
        /// lets it survive the next SetupEnvelope rebuild, and the same dictionary is passed to the
        /// generator.
        /// </summary>
        protected void GenerateEnvelopeImage()
        {
            foreach (DesktopEnvelopeKeyItemViewModel item in this.EnvelopeKeyItems)
            {
                this.VisibleEnvelopes[item.EnvelopeIndex] = item.IsVisible;
            }

            // The image is drawn at the stored envelope size on a white background with a 12-pixel
            // Arial font, then converted to a BitmapImage for binding.
            Bitmap bmp = EnvelopeBitmapGenerator.GetEnvelopeImageForCurrentProject(
                UserDetails.UserId, 
                EnvelopeWidth, 
                EnvelopeHeight, 
                System.Drawing.Color.White, 
                new System.Drawing.Font("Arial", 12f, GraphicsUnit.Pixel),
                (Bitmap)null, 
                true,
                VisibleEnvelopes);
            this.EnvelopeImage = ToBitmapImage(bmp);
        }

        #endregion
    }
}
