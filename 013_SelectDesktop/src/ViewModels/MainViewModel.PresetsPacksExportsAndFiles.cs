/*
 * Turns user actions in the main window into changes on the current project, which ProjectManager,
 * ProjectFileStoreManager and CustomDataManager hold under UserDetails.UserId, and then rebuilds
 * the view. Presets, measurement unit changes, table clicks and system diagram values write
 * operating conditions, raise the matching *IsUpdated flags and call SetupConditionsAndFamilies.
 * The _loadingInProgress flag is shared state: while it is set, SetToPreset and
 * SetMeasurementUnits do nothing, so methods that change several properties in one go raise it
 * around that work. Pack, running cost and custom load methods keep CurrentPack, the two
 * refrigerant selections and the load intervals in step. Exports build CSV, HTML or PDF content,
 * translate it, write it to the chosen path, open it, and show any error in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DevExpress.Mvvm;
using System.Collections.ObjectModel;
using System.Windows;
using Omu.ValueInjecter;
using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.HelperClasses;
using SelectBusiness.ViewModels;
using SelectDesktop.Tools;
using System.IO;
using System.Diagnostics;
using SelectBusiness.SelectObjects;
using SelectConfiguration;
using System.Configuration;
using System.Text;

namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {
        #region Presets

        /// <summary>
        /// Branch order: condensing unit view without an HLR unit takes the condensing unit preset;
        /// otherwise a CO2 refrigerant takes the R744 preset; otherwise RegionIsAhri picks the AHRI
        /// or EN preset. An HLR unit in condensing unit view therefore falls through to the
        /// refrigerant and region checks.
        /// </summary>
        public void SetToLowTempPreset()
        {
            if (IsCondensingUnitView && !SelectedCondensingUnit.BaseModel.IsHLR)
            {
                //Use CuLowTemp
                SetToPreset(DefaultOperatingConditions.CuLowTemp);
            }
            else if (SelectedBaseModel.BaseModel.Refrigerant.IsCO2)
            {
                //Use R744LowTemp
                SetToPreset(DefaultOperatingConditions.R744LowTemp);
            }
            else
            {
                //Use AriLowTemp or EnLowTemp
                if (RegionIsAhri)
                {
                    SetToPreset(DefaultOperatingConditions.AriLowTemp);
                }
                else
                {
                    SetToPreset(DefaultOperatingConditions.EnLowTemp);
                }
            }
        }

        /// <summary>
        /// Same branch order as SetToLowTempPreset, using the medium temperature presets.
        /// </summary>
        public void SetToMediumTempPreset()
        {
            if (IsCondensingUnitView && !SelectedCondensingUnit.BaseModel.IsHLR)
            {
                //Use CuMediumTemp
                SetToPreset(DefaultOperatingConditions.CuMediumTemp);
            }
            else if (SelectedBaseModel.BaseModel.Refrigerant.IsCO2)
            {
                //Use R744MedTemp
                SetToPreset(DefaultOperatingConditions.R744MedTemp);
            }
            else
            {

                // Not condensing unit view (or an HLR unit) and not CO2, so the region alone
                // decides between the AHRI and EN presets.
                if (RegionIsAhri)
                {
                    SetToPreset(DefaultOperatingConditions.AriMediumTemp);
                }
                else
                {
                    SetToPreset(DefaultOperatingConditions.EnMediumTemp);
                }

            }
        }

        /// <summary>
        /// Same branch order as SetToLowTempPreset, using the high temperature presets.
        /// </summary>
        public void SetToHighTempPreset()
        {
            if (IsCondensingUnitView && !SelectedCondensingUnit.BaseModel.IsHLR)
            {
                //Use CuHighTemp
                SetToPreset(DefaultOperatingConditions.CuHighTemp);
            }
            else if (SelectedBaseModel.BaseModel.Refrigerant.IsCO2)
            {
                //Use R744HighTemp
                SetToPreset(DefaultOperatingConditions.R744HighTemp);
            }
            else
            {
                if (RegionIsAhri)
                {
                    SetToPreset(DefaultOperatingConditions.AriHighTemp);
                }
                else
                {
                    SetToPreset(DefaultOperatingConditions.EnHighTemp);
                }
            }
        }

        /// <summary>
        /// Asercom presets exist only for condensing units, refrigeration, air-conditioning and CO2
        /// models. Any other case, including no selection, marks the preset unavailable instead of
        /// applying it.
        /// </summary>
        public void SetToAsercomPreset()
        {
            // With no base model selected there is nothing to base a preset on, so only the
            // availability flag is cleared.
            if (SelectedBaseModel != null)
            {
                // Unlike the low, medium and high presets, condensing unit view takes AsercomCU
                // for any unit, HLR included.
                if (IsCondensingUnitView)
                {
                    //Use AsercomCU
                    SetToPreset(DefaultOperatingConditions.AsercomCU);
                }
                else if (SelectedBaseModel.BaseModelFamilyType == CategoryType.Refrigeration)
                {
                    //Use AsercomRef
                    SetToPreset(DefaultOperatingConditions.AsercomRef);
                }
                else if (SelectedBaseModel.BaseModelFamilyType == CategoryType.AirCon)
                {
                    //Use AsercomAirCon
                    SetToPreset(DefaultOperatingConditions.AsercomAirCon);
                }
                else if (SelectedBaseModel.BaseModel.Refrigerant.IsCO2)
                {
                    // Only a CO2 model outside the refrigeration and air-con families reaches
                    // here; IsTranscritical then chooses between the transcritical and subcritical
                    // R744 presets.
                    if (IsTranscritical)
                    {
                        //Transcritical
                        SetToPreset(DefaultOperatingConditions.AsercomR744Transcritical);
                    }
                    else
                    {
                        //CO2 Standard
                        SetToPreset(DefaultOperatingConditions.AsercomR744Subcritical);
                    }
                }
                else
                {
                    // A family with no Asercom preset only clears the flag; the operating
                    // conditions stay as they were.
                    IsAsercomPresetAvailable = false;
                }
            }
            else
            {
                IsAsercomPresetAvailable = false;
            }
        }


        /// <summary>
        /// Applies one stored preset to the current project and rebuilds the view from it.
        /// </summary>
        protected void SetToPreset(DefaultOperatingConditions preset)
        {
            // While _loadingInProgress is set the whole call is skipped, the flag updates and the
            // rebuild included.
            if (!_loadingInProgress)
            {
                // UpdateConditionsAndFamilies runs before the preset is stored and
                // SetupConditionsAndFamilies(false) after it, so the rebuild reads the project
                // with the preset already in place.
                UpdateConditionsAndFamilies();
                ProjectManager.SetOpCondsToPreset(preset, UserDetails.UserId, UserDetails.Units);
                // All four flags are raised together, marking condensing, evaporating, suction and
                // subcooling or liquid values as changed for the rebuild that follows.
                CondIsUpdated = true;
                EvapIsUpdated = true;
                SuctionIsUpdated = true;
                SubcoolingOrLiqTempIsUpdated = true;
                SetupConditionsAndFamilies(false);
            }
        }
        
        /// <summary>
        /// Moves the selection by amount rows and wraps around both ends. Example with 5 rows: at
        /// index 1 and amount -3 the index is -2, one pass of the first loop gives 3; at index 4
        /// and amount 2 the index is 6, one pass of the second loop gives 1. With no selection, or
        /// one row or fewer, nothing changes.
        /// </summary>
        public void ChangeSelectedBaseModelByAmount(int amount)
        {
            if (SelectedBaseModel != null && SelectionListRows.Count > 1)
            {
                // If SelectedBaseModel is not among the rows IndexOf gives -1, so an amount of 1
                // lands on row 0.
                var currentIndex = SelectionListRows.IndexOf(SelectedBaseModel);
                currentIndex += amount;

                // Loops rather than a single adjustment so that amounts larger than the list still
                // wrap; with 5 rows an index of -12 needs three passes to reach 3.
                while (currentIndex < 0)
                {
                    currentIndex = SelectionListRows.Count + currentIndex;
                }
                while (currentIndex > SelectionListRows.Count - 1)
                {
                    currentIndex = currentIndex - SelectionListRows.Count;
                }

                SelectedBaseModel = SelectionListRows[currentIndex];
            }
        }
        #endregion

        /// <summary>
        /// Writes the current project to a fixed autosave file in the user's roaming application
        /// data folder.
        /// </summary>
        public void AutoSave()
        {
            // Plain string concatenation, so the AutoSavePath setting has to carry its own leading
            // and trailing path separators.
            var currentlocation = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                                  Config.GetSetting("AutoSavePath") + "autosave.sd8";

            ProjectFileStoreManager.SaveProject(UserDetails.UserId, currentlocation);
        }

        /// <summary>
        /// Returns false and changes nothing when no autosave file exists; LoadFromAutoSave builds
        /// its path in the same way as AutoSave.
        /// </summary>
        public bool LoadFromAutoSave(Guid userId)
        {
            var currentlocation = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                                  Config.GetSetting("AutoSavePath") + "autosave.sd8";

            if (File.Exists(currentlocation))
            {
                ProjectFileStoreManager.LoadProject(userId, currentlocation);
                // The restored project gets a new id and an empty save location, so
                // SaveProjectToCurrentLocation does nothing until a path is chosen through
                // SaveProjectToNewLocation.
                ProjectManager.GenerateNewProjectIdForCurrentProject(userId);
                CurrentFileSaveLocation = string.Empty;
                return true;
            }

            return false;
        }
        
        #region Compressor Packs

        /// <summary>
        /// Switches between pack mode and the normal multi-refrigerant view, saving or restoring
        /// the selections of the view being left.
        /// </summary>
        public void TogglePackSelection()
        {
            // Raised so that any SetToPreset or SetMeasurementUnits reached from property setters
            // during the switch does nothing.
            _loadingInProgress = true;
            if (!ShowPack)
            {
                //Turning pack mode on
                SwitchToSingleRefrigerants();
            }
            else
            {
                //Turning pack mode off
                SwitchToMultipleRefrigerants();
            }
            _loadingInProgress = false;
            // ShowPack flips only after the switch, so the branch above read the old mode: false
            // there meant pack mode was being turned on.
            ShowPack = !ShowPack;
            SetupPanelTitles();
            StatusUpdated();
        }

        /// <summary>
        /// Called on entering pack mode: remembers the model and the set of selected refrigerant
        /// indexes so SwitchToMultipleRefrigerants can restore them later.
        /// </summary>
        protected void SwitchToSingleRefrigerants()
        {
            _nonPackSeelctedModel = SelectedBaseModel;
            _multipleRefrigerantSelection.Clear();
            foreach (var refrigerant in RefrigerantList)
            {
                if (refrigerant.IsSelected)
                {
                    // Indexes are stored rather than the list items, and are matched again against
                    // RefrigerantIndex on restore.
                    _multipleRefrigerantSelection.Add(refrigerant.RefrigerantIndex);
                }
            }

            // Preselects the pack refrigerant whose Index equals the current model's refrigerant;
            // with no model or no match SingleRefrigerantSelection keeps its previous value.
            foreach (var p in PackRefrigerants)
            {
                if (SelectedBaseModel !=null && p.Index == SelectedBaseModel.BaseModel.Refrigerant.Index)
                {
                    SingleRefrigerantSelection = p;
                    break;
                }
            }
        }

        /// <summary>
        /// Restores the model and refrigerant selection saved by SwitchToSingleRefrigerants.
        /// </summary>
        protected void SwitchToMultipleRefrigerants()
        {
            SelectedBaseModel = _nonPackSeelctedModel;
            foreach (RefrigerantListItem refrigerant in RefrigerantList)
            {
                // Every item is set to true or false, so a refrigerant is selected afterwards only
                // if its index was in the saved set.
                refrigerant.IsSelected = _multipleRefrigerantSelection.Contains(refrigerant.RefrigerantIndex);
            }
        }

        /// <summary>
        /// Shows or hides the annual running cost panel; if pack mode is on, the non-pack model and
        /// refrigerant selection is restored first under _loadingInProgress.
        /// </summary>
        public void ToggleAnnualRunningCost()
        {
            if (ShowPack)
            {
                _loadingInProgress = true;
                SwitchToMultipleRefrigerants();
                _loadingInProgress = false;
            }
            ShowAnnualRunningCost = !ShowAnnualRunningCost;
            SetupPanelTitles();
            StatusUpdated();
        }

        /// <summary>
        /// Resets the pack inputs to zero; ClearPackResults then sets RequiredCapacityMax again
        /// from the user's units and MinimumCapacityMax to 1000.
        /// </summary>
        protected void SetupPack()
        {
            RequiredCapacity = 0;
            MinimumCapacity = 0;
            NumberOfCompressors = 0;
            NumberOfModels = 0;
            RequiredCapacityMax = 1000;
            MinimumCapacityMax = 1000;

            ClearPackResults();
        }

        /// <summary>
        /// Replaces CurrentPack with the factory's pack for all-zero parameters and shows the
        /// translated no-results message.
        /// </summary>
        public void ClearPackResults()
        {
            CurrentPack = ViewModelFactory.GetPackForCurrentProject(UserDetails.UserId,0,0,0,0);
            RequiredCapacityMax = UnitConversions.PackRequiredCapacityMax(UserDetails.Units);
            MinimumCapacityMax = 1000;
            NoPackResultsMessage = LanguageTranslator.GetTranslatedWord(SelectDesktop.Properties.Settings.Default.Language, "NoPackResultsMessage");
            // Both visibility properties are raised by name, since the pack replacement is what
            // changes them.
            RaisePropertyChanged("PackResultsVisible");
            RaisePropertyChanged("PackSelectionResultsVisible");
        }

        /// <summary>
        /// Accepts the inputs only if each is in range: capacities from 0 to their maxima, 1 to 99
        /// compressors, 1 to 3 models, required capacity above the minimum, and no more models than
        /// compressors.
        /// </summary>
        public void CalculatePack()
        {
            var validParameters = true;

            if (RequiredCapacity < 0 || RequiredCapacity > RequiredCapacityMax)
            {
                validParameters = false;
            }

            if (MinimumCapacity < 0 || MinimumCapacity > MinimumCapacityMax)
            {
                validParameters = false;
            }

            if (NumberOfCompressors < 1 || NumberOfCompressors > 99)
            {
                validParameters = false;    
            }

            if (NumberOfModels < 1 || NumberOfModels > 3)
            {
                validParameters = false;
            }

            // Example: required 50, minimum 10, 4 compressors and 2 models passes; 3 models with 2
            // compressors, or minimum equal to required, fails here.
            if (RequiredCapacity <= MinimumCapacity || NumberOfModels > NumberOfCompressors)
            {
                validParameters = false;
            }

            if (validParameters)
            {
                // The decimal and numeric inputs are cast to double and int for the factory, which
                // builds the suggested pack from them.
                CurrentPack = ViewModelFactory.GetPackForCurrentProject(UserDetails.UserId,(double)RequiredCapacity, (double)MinimumCapacity, (int)NumberOfCompressors, (int)NumberOfModels);
                RequiredCapacityMax = UnitConversions.PackRequiredCapacityMax(UserDetails.Units);
                // The minimum capacity limit is taken from the computed pack, while the required
                // limit depends on units only.
                MinimumCapacityMax = CurrentPack.MinimumCapacityMax;
                PackResultsTitle = LanguageTranslator.GetTranslatedWord(SelectDesktop.Properties.Settings.Default.Language, "SuggestedPackage");
                RaisePropertyChanged("PackSelectionResultsVisible");
                RaisePropertyChanged("PackResultsVisible");
            }
            else
            {
                //Setup some defaults when the parameters are out of range
                CurrentPack = ViewModelFactory.GetPackForCurrentProject(UserDetails.UserId, 0,0,0,0);
                RequiredCapacityMax = UnitConversions.PackRequiredCapacityMax(UserDetails.Units);
                MinimumCapacityMax = CurrentPack.MinimumCapacityMax;
                RaisePropertyChanged("PackSelectionResultsVisible");
                // Out-of-range inputs still leave an all-zero pack, but with the InvalidParameters
                // message instead of the plain no-results message.
                NoPackResultsMessage = LanguageTranslator.GetTranslatedWord(SelectDesktop.Properties.Settings.Default.Language, "InvalidParameters");
                RaisePropertyChanged("PackResultsVisible");
            }
        }

        /// <summary>
        /// Redraws the pack after a change: a pack with compressors is rebuilt as a custom pack or
        /// recalculated from the inputs, and an empty or missing pack is cleared.
        /// </summary>
        protected void UpdatePackDisplay()
        {
            if (CurrentPack != null && CurrentPack.TotalNumberOfCompressors > 0)
            {
                // A custom pack keeps its per-model counts; a suggested pack is recalculated from
                // RequiredCapacity and the other inputs.
                if (CurrentPack.IsCustomPack)
                {
                    RefreshCustomPack();
                }
                else
                {
                    CalculatePack();
                }
            }
            else
            {
                ClearPackResults();
            }
            RaisePropertyChanged("PackSelectionResultsVisible");
            RaisePropertyChanged("PackResultsVisible");
        }

        /// <summary>
        /// Rebuilds a custom pack from the factory's current model list and copies each model's
        /// count across, so the models and their data reflect the current conditions.
        /// </summary>
        protected void RefreshCustomPack()
        {
            var modifiedPack = ViewModelFactory.GetPackForCurrentProject(UserDetails.UserId,0,0,0,0);
            modifiedPack.IsCustomPack = true;
            modifiedPack.IsValidPack = true;
            foreach (var compressor in CurrentPack.Models)
            {
                // Models with a zero count are skipped; counts are matched by Index, and a model
                // absent from the new list loses its count.
                if (compressor.NumberInPack > 0)
                {
                    foreach (var modifiedCompressor in modifiedPack.Models)
                    {
                        if (compressor.Index == modifiedCompressor.Index)
                        {
                            modifiedCompressor.NumberInPack = compressor.NumberInPack;
                            break;
                        }
                    }
                }
                
            }
            // The rebuilt pack is kept as a valid custom pack, and its limits and title follow
            // from it.
            CurrentPack = modifiedPack;
            RequiredCapacityMax = UnitConversions.PackRequiredCapacityMax(UserDetails.Units);
            MinimumCapacityMax = CurrentPack.MinimumCapacityMax;
            PackResultsTitle = LanguageTranslator.GetTranslatedWord(SelectDesktop.Properties.Settings.Default.Language, "CustomPackage");
        }

        /// <summary>
        /// Adds one of the given model to the pack and turns the pack into a custom pack.
        /// </summary>
        public void AddPackCompressor(PackCompressorViewModel modelToAdd)
        {
            // The pack holds at most 99 compressors in total; at the cap the count stays put, but
            // the pack is still marked custom and redrawn.
            if (CurrentPack.TotalNumberOfCompressors < 99)
            {
                modelToAdd.NumberInPack += 1;
            }
            CurrentPack.IsCustomPack = true;
            UpdatePackDisplay();
        }

        /// <summary>
        /// Takes one of the given model out of the pack; a count never goes below zero.
        /// </summary>
        public void RemovePackCompressor(PackCompressorViewModel modelToAdd)
        {
            if (modelToAdd.NumberInPack > 0)
            {
                modelToAdd.NumberInPack -= 1;
            }
            // Marked custom even when the count was already zero; when the pack's total reaches
            // zero, UpdatePackDisplay takes the clearing branch.
            CurrentPack.IsCustomPack = true;
            UpdatePackDisplay();
        }

        #endregion

        public SelectionListColumnsViewModel GetSelectionListColumns()
        {
            return ViewModelFactory.GetSelectionListColumnsForCurrentProject(UserDetails.UserId, 6);
        }

        /// <summary>
        /// Stores the column layout string in the project and then rebuilds the view so the
        /// selection list picks it up.
        /// </summary>
        public void SetSelectionListColumns(string columnData)
        {
            ProjectManager.SetSelectionListColumns(UserDetails.UserId, columnData);
            SetupConditionsAndFamilies(false);
        }

        #region Export Methods

        /// <summary>
        /// Exports the polynomial coefficients of the current project as a CSV, noting whether the
        /// selected refrigerant has glide, plus the database revision and the program's assembly
        /// version.
        /// </summary>
        public void ExportPolynomials(string exportPath, bool isAhri, bool isCustom)
        {
            var generator = new SpreadsheetGenerator(SelectDesktop.Properties.Settings.Default.Language);
            var polynomials = ViewModelFactory.GetPolynomialsForCurrentProject(UserDetails.UserId, isAhri, isCustom);
            var csvString = generator.GeneratePolynomialsCsv(polynomials, 
                                                            SelectedBaseModel.BaseModel.Refrigerant.IsGlide, 
                                                            VersionManager.GetDatabaseRevisionVersion(),
                                                            Assembly.GetExecutingAssembly().GetName().Version.ToString());

            // The whole CSV text goes through the translator for the current language before it is
            // written.
            csvString = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, csvString);
            try
            {
                    // The second argument false overwrites any existing file rather than appending
                    // to it.
                    TextWriter tw = new StreamWriter(exportPath, false, System.Text.Encoding.GetEncoding("UTF-8"));
                    tw.WriteLine(csvString);
                    tw.Close();
                    tw.Dispose();
                    // Process.Start on a file path opens it with the program associated with its
                    // type.
                    if (System.IO.File.Exists(exportPath))
                    {
                        Process.Start(exportPath);
                    }
            }
            catch (Exception ex)
            {
                // Errors in writing or opening are shown in a message box; anything thrown by the
                // generator or translator above the try reaches the caller.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Tables limited by the project's default export parameters.
        /// </summary>
        public void ExportDefaultTables(string fileName)
        {
            ExportTables(fileName, ViewModelFactory.GetTablesForCurrentProject(UserDetails.UserId, ViewModelFactory.GetDefaultExportParamsForCurrentProject(UserDetails.UserId)));
        }

        /// <summary>
        /// Tables without limiting parameters, unlike ExportDefaultTables.
        /// </summary>
        public void ExportAllTables(string fileName)
        {
            ExportTables(fileName, ViewModelFactory.GetTablesForCurrentProject(UserDetails.UserId));
        }

        protected void ExportTables(string exportPath, TablesViewModel tables)
        {   
            var conditions = ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId);
            // A missing base model index becomes 0 through GetValueOrDefault.
            var currentBaseModel = ViewModelFactory.GetBaseModel(conditions.BaseModelIndex.GetValueOrDefault(), 
                                                                 conditions.IsCondensingUnitView);

            var generator = new SpreadsheetGenerator(SelectDesktop.Properties.Settings.Default.Language);
            // The CSV carries the tables plus the conditions and base model they were computed
            // for.
            var csvText = generator.GenerateTablesReportCsv(tables, conditions, currentBaseModel, 
                                                             VersionManager.GetDatabaseRevisionVersion(),
                                                             Assembly.GetExecutingAssembly().GetName().Version.ToString()
                                                             );
            
            csvText = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, csvText);
            try
            {
                TextWriter tw = new StreamWriter(exportPath, false, System.Text.Encoding.GetEncoding("UTF-8"));
                tw.WriteLine(csvText);
                tw.Close();
                tw.Dispose();
                if (System.IO.File.Exists(exportPath))
                {
                    Process.Start(exportPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Selection list with the default columns, sorted by column 0.
        /// </summary>
        public void ExportSelectionListWithDefaultColumns(string fileName)
        {
            ExportSelectionList(fileName, ViewModelFactory.GetSelectionListForCurrentProject(UserDetails.UserId, 0, false));
        }

        /// <summary>
        /// Selection list with every column, sorted by column 0.
        /// </summary>
        public void ExportSelectionListWithAllColumns(string fileName)
        {
            ExportSelectionList(fileName, ViewModelFactory.GetSelectionListForCurrentProjectWithAllColumns(UserDetails.UserId, 0));
        }
        
        protected void ExportSelectionList(string exportPath, SelectionListViewModel selectionList)
        {
            var generator = new SpreadsheetGenerator(SelectDesktop.Properties.Settings.Default.Language);
            var csvText = generator.GenerateSelectionListReportCsv(selectionList, 
                                                             ViewModelFactory.GetConditionsSettingsForCurrentProject
                                                                 (UserDetails.UserId),
                                                             VersionManager.GetDatabaseRevisionVersion(),
                                                             Assembly.GetExecutingAssembly().GetName().Version.ToString()
                                                             );
            csvText = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, csvText);
            try
            {
                TextWriter tw = new StreamWriter(exportPath, false, System.Text.Encoding.GetEncoding("UTF-8"));
                tw.WriteLine(csvText);
                tw.Close();
                tw.Dispose();
                if (System.IO.File.Exists(exportPath))
                {
                    Process.Start(exportPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Copies the selection's drawing PDF from the program folder to the chosen path and opens
        /// it.
        /// </summary>
        public void ExportDrawing(string exportPath)
        {
            try
            {
                // The source is drawings\pdf\<DrawingName>.pdf under the application's base
                // directory; if it is missing, the open fails and the error is shown in the
                // message box.
                var filePath = string.Format("{0}drawings\\pdf\\{1}.pdf", AppDomain.CurrentDomain.BaseDirectory,
                                         DrawingName);

                using (Stream changesTest = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    // File.Create overwrites a file already at the export path.
                    using (Stream destination = File.Create(exportPath))
                    {
                        changesTest.CopyTo(destination);
                    }
                }
                if (System.IO.File.Exists(exportPath))
                {
                    Process.Start(exportPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Builds the PDF report: a translated header, footer and body, plus the cover and the
        /// selection's drawing.
        /// </summary>
        public void ExportReport(string exportPath, bool includeProjectDetails)
        {
            var generator = new ReportHtmlGenerator(ViewModelFactory, VersionManager, UserManager,
                                                    Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                                                    SelectDesktop.Properties.Settings.Default.Language);
           
            // Only this report passes a cover and DrawingPdf to PdfReport; the data sheet and SEPR
            // exports pass null for both.
            var reportCover = generator.GetReportCover();
            var pageHeader = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, 
                generator.GenerateReportPageHeader(SelectedBaseModel.BaseModel.Brand));

            var pageFooter = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, 
                generator.GenerateReportPageFooter());
            string html;
            // Pack mode writes the pack report, which receives CurrentPack and RequiredCapacity;
            // otherwise the normal selection report is written.
            if (ShowPack)
            {
                 html = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, 
                    generator.GeneratePackReportHtml(UserDetails.UserId, CurrentPack, (double)RequiredCapacity, includeProjectDetails));
            }
            else
            {
                html = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, 
                    generator.GenerateReportHtml(UserDetails.UserId, includeProjectDetails));
            }
            // The PDF is rendered inside WriteExport's try, so rendering errors are shown; errors
            // in building the HTML above reach the caller.
            WriteExport(exportPath, () => new Reporting().PdfReport(html, 120, pageHeader, 80, pageFooter, DrawingPdf, reportCover));
        }

        #endregion

        #region File Save Methods

        /// <summary>
        /// Saves to the last used path; with no path yet, nothing is saved and ModelUpdated is left
        /// as it is.
        /// </summary>
        public void SaveProjectToCurrentLocation()
        {
            if (!string.IsNullOrEmpty(CurrentFileSaveLocation))
            {
                ProjectFileStoreManager.SaveProject(UserDetails.UserId, CurrentFileSaveLocation);
                // ModelUpdated is cleared only after SaveProject returns; if it throws, the flag
                // and the recent file list are left unchanged.
                ModelUpdated = false;
                AddRecentFileToList(CurrentFileSaveLocation);
            }   
        }

        /// <summary>
        /// Save As: the project gets a new id before it is written, so the new file holds a project
        /// with a different id from the one saved before.
        /// </summary>
        public void SaveProjectToNewLocation(string filePath)
        {
            CurrentFileSaveLocation = filePath;
            ProjectManager.GenerateNewProjectIdForCurrentProject(UserDetails.UserId);
            SaveProjectToCurrentLocation();            
        }


        /// <summary>
        /// Loads a project file, reloads its details and makes that path the save location.
        /// </summary>
        public void OpenProject(string filePath)
        {
            ProjectFileStoreManager.LoadProject(UserDetails.UserId, filePath);
            LoadProjectDetails();
            // The path is recorded only after loading succeeds, so a failed open keeps the
            // previous save location.
            CurrentFileSaveLocation = filePath;
            ModelUpdated = false;
            AddRecentFileToList(filePath);
        }

        /// <summary>
        /// Rebuilds RecentFiles from the stored settings string; the collection is cleared and
        /// refilled in place, so views bound to it keep the same instance.
        /// </summary>
        protected void RefreshRecentFiles()
        {
            var recentFiles = RecentFilesHandler.DeStringifyRecentFiles(SelectDesktop.Properties.Settings.Default.RecentFiles);
            RecentFiles.Clear();
            foreach (var recentFile in recentFiles)
            {
                RecentFiles.Add(recentFile);
            }
        }

        /// <summary>
        /// Adds or refreshes an entry in the recent files setting, saves the settings and reloads
        /// RecentFiles.
        /// </summary>
        protected void AddRecentFileToList(string fileName)
        {
            var recentFiles = RecentFilesHandler.DeStringifyRecentFiles(SelectDesktop.Properties.Settings.Default.RecentFiles);
            
            var alreadyExists = false;
            foreach (var recentFile in recentFiles)
            {
                // Paths are compared as exact strings, so the same file written with a different
                // case or form becomes a second entry.
                if (recentFile.FullFileName == fileName)
                {
                    // A known file only gets a new access time; the list itself is not reordered.
                    recentFile.LastAccessed = DateTime.Now;
                    alreadyExists = true;
                    break;
                }
            }

            if (!alreadyExists)
            {
                var newRecentFile = new RecentFile(fileName, DateTime.Now);
                // Keeps at most 10 entries: while there are 10 or more, the list is sorted oldest
                // first and the oldest is dropped. With 10 stored, one is removed and the new one
                // makes 10 again.
                while (recentFiles.Count >= 10)
                {
                    recentFiles = recentFiles.OrderBy(r => r.LastAccessed).ToList();
                    recentFiles.Remove(recentFiles[0]);
                }
                recentFiles.Add(newRecentFile);
            }

            // The list is stringified back into the settings and saved at once, then read back
            // into RecentFiles.
            SelectDesktop.Properties.Settings.Default.RecentFiles = RecentFilesHandler.StringifyRecentFiles(recentFiles);
            SelectDesktop.Properties.Settings.Default.Save();

            RefreshRecentFiles();
        }

        public void OpenRecentFile(RecentFile recentFile)
        {
            OpenProject(recentFile.FullFileName);
        }

        #endregion

        #region Project Details Methods

        /// <summary>
        /// Loads the user's details, falling back to a blank UserDetailsViewModel when none are
        /// returned.
        /// </summary>
        public void LoadUserDetails()
        {
            UserDetails = UserManager.GetUserDetails(Guid.Empty);
            if (UserDetails == null)
            {
                UserDetails = new UserDetailsViewModel();
            }
        }

        /// <summary>
        /// Copies the edited details onto the existing UserDetails and saves them; a null argument
        /// copies the values of a blank instance.
        /// </summary>
        public void UpdateUserDetails(UserDetailsViewModel userDetails)
        {
            if (userDetails == null)
            {
                userDetails = new UserDetailsViewModel();
            }
            // ValueInjecter's InjectFrom copies matching properties onto the same object, so
            // bindings to UserDetails keep working.
            UserDetails.InjectFrom(userDetails);
            UserManager.SaveUserDetails(UserDetails, UserDetails.UserId);
        }


        /// <summary>
        /// Reads the current project's details, using a blank instance when there are none.
        /// </summary>
        protected void LoadProjectDetails()
        {
            ProjectDetails = ProjectManager.GetProjectDetails(UserDetails.UserId);
            if (ProjectDetails == null)
            {
                ProjectDetails = new ProjectDetailsViewModel();
            }
        }

        /// <summary>
        /// Like UpdateUserDetails, but it also sets ModelUpdated, since project details are part of
        /// the saved project file.
        /// </summary>
        public void UpdateProjectDetails(ProjectDetailsViewModel projectDetails)
        {
            if (projectDetails == null)
            {
                projectDetails = new ProjectDetailsViewModel();
            }
            ProjectDetails.InjectFrom(projectDetails);
            ProjectManager.SaveProjectDetails(ProjectDetails, UserDetails.UserId);
            ModelUpdated = true;
        }

        #endregion

        /// <summary>
        /// Each call builds a new selection view model over the shared factory and custom data
        /// manager.
        /// </summary>
        public CustomFamilySelectionViewModel GetCustomFamilySelectionViewModel()
        {
            return new CustomFamilySelectionViewModel(ViewModelFactory, CustomDataManager);
        }

        public CustomTableSelectionViewModel GetCustomTableSelectionViewModel()
        {
           // The current view mode, user id, units and the translated word for "Standard" are
           // fixed when the view model is created.
           return  new CustomTableSelectionViewModel(ViewModelFactory, CustomDataManager, UserManager, IsCondensingUnitView,
                UserDetails.UserId, UserDetails.Units, LanguageTranslator.GetTranslatedWord(SelectDesktop.Properties.Settings.Default.Language, "Standard"));
        }

        /// <summary>
        /// Sets operating conditions from a clicked cell of the shown table; the row header
        /// supplies one value and the column header the evaporating temperature.
        /// </summary>
        public void SetOperatingConditionsFromTable(int columnIndex, int rowIndex, bool isTransCritical)
        {
            TableViewModel currentTable = null;
            // Without table data the method does nothing, not even the rebuild.
            if (TableData != null && TableData.Tables.Count > 0)
            {
                // With no table chosen, the first table name becomes the selection.
                if (SelectedTable == null)
                {
                    SelectedTable = TableNames[0];
                }
                foreach (var t in TableData.Tables)
                {
                    // The table is found by comparing its DisplayName with the selected entry's
                    // InternalName; with no match nothing is changed.
                    if (t.DisplayName == SelectedTable.InternalName)
                    {
                        currentTable = t;
                        break;
                    }
                }
            }
            if (currentTable != null)
            {                
                // Condensing unit tables have ambient temperatures in the rows, so only the
                // evaporating flag is raised.
                if (IsCondensingUnitView)
                {
                    var ambient = currentTable.RowHeaderValues[rowIndex];
                    var evapTemp = currentTable.ColumnHeaderValues[columnIndex];

                    EvapIsUpdated = true;
                    ProjectManager.SetEvapTempAndAmbient(UserDetails.UserId, evapTemp, ambient, UserDetails.Units);
                }

                else if (currentTable.IsTranscritical && isTransCritical != false)
                {
                    // rowIndex counts from the first transcritical header row. Example: if that
                    // header is row 4, rowIndex 2 reads row 6; with no such header the offset
                    // stays 0.
                    var offsetValue = 0;
                    for (int i = 0; i < currentTable.RowData.Count; i++)
                    {
                        if (currentTable.RowData[i].IsTranscritHeader)
                        {
                            offsetValue = i;
                            break;
                        }
                    }
                    var coolGasTemp = currentTable.RowHeaderValues[rowIndex + offsetValue];
                    var evapTemp = currentTable.ColumnHeaderValues[columnIndex];
                    // The condensing pressure is the optimum pressure computed for that row and
                    // column, not a header value.
                    var condPressure = currentTable.RowData[rowIndex + offsetValue].CalculatedOptimumPressure[columnIndex];

                    EvapIsUpdated = true;
                    CondIsUpdated = true;
                    ProjectManager.SetEvapTempCoolGasTempAndCondPressure(UserDetails.UserId, evapTemp, coolGasTemp,
                                                                         condPressure, UserDetails.Units);
                }
                else
                {
                    // Standard tables: rows are condensing temperatures, columns evaporating
                    // temperatures.
                    var condTemp = currentTable.RowHeaderValues[rowIndex];
                    var evapTemp = currentTable.ColumnHeaderValues[columnIndex];

                    EvapIsUpdated = true;
                    CondIsUpdated = true;
                    ProjectManager.SetEvapTempAndCondTemp(UserDetails.UserId, evapTemp, condTemp,                                                         UserDetails.Units);
                }
                
                // Rebuilt only when a table was found, after the conditions have been stored.
                SetupConditionsAndFamilies(false);
            }
        }

        
        /// <summary>
        /// Builds the data sheet PDF with an AHRI or non-AHRI header and body, then writes and
        /// opens it.
        /// </summary>
        public void ExportDataSheet(string exportPath, bool isAhri)
        {
            var generator = new ReportHtmlGenerator(ViewModelFactory, VersionManager, UserManager,
                                        Assembly.GetExecutingAssembly().GetName().Version.ToString(),
                                        SelectDesktop.Properties.Settings.Default.Language);

            var pageHeader = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language,
                generator.GenerateDataSheetPageHeader(UserDetails.UserId, isAhri, SelectedBaseModel.BaseModel.Brand));

            var pageFooter = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language,
                generator.GenerateDataSheetPageFooter());

            var html = LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language,
                generator.GenerateDataSheetHtml(UserDetails.UserId, isAhri));

            var reportCover = generator.GetReportCover();

            // The data sheet is rendered with neither drawing nor cover.
            WriteExport(exportPath, () => new Reporting().PdfReport(html, 80, pageHeader, 80, pageFooter, null, null));
        }

        /// <summary>
        /// Changes the measurement units, saves them, converts the pack capacities and rebuilds the
        /// view.
        /// </summary>
        public void SetMeasurementUnits(MeasurementUnits units)
        {
            if (!_loadingInProgress)
            {
                // The three preset flags are read before anything changes, so the branches below
                // act on the state as it was before the switch.
                var isLow = IsLowTempPreset;
                var isMedium = IsMediumTempPreset;
                var isHigh = IsHighTempPreset;
                var oldUnits = UserDetails.Units;
                UserDetails.Units = units;
                // The new units are saved to the user details before any conversion or rebuild.
                UserManager.SaveUserDetails(UserDetails, UserDetails.UserId);
                // Pack capacities are converted from the old units to the new ones, so the entered
                // values keep their meaning.
                UpdatePackCapacities(oldUnits, units);
                CondIsUpdated = true;
                EvapIsUpdated = true;
                SuctionIsUpdated = true;
                SubcoolingOrLiqTempIsUpdated = true;
                // Held for the rest of the method and cleared only at its end.
                _loadingInProgress = true;
                // The running cost panel is closed for any units other than SI.
                if (ShowAnnualRunningCost && units != MeasurementUnits.SI)
                {
                    //Reset calulation to SI Units
                    ToggleAnnualRunningCost();
                }
                // This rebuild passes true, where every other rebuild in this file passes false.
                SetupConditionsAndFamilies(true);
                if (isLow)
                {
                    SetToLowTempPreset();
                }
                if (isMedium)
                {
                    SetToMediumTempPreset();
                }
                if (isHigh)
                {
                    SetToHighTempPreset();
                }
                _loadingInProgress = false;
            }
        }

        /// <summary>
        /// Converts RequiredCapacity and MinimumCapacity between unit systems and resets their
        /// limits for the target units.
        /// </summary>
        private void UpdatePackCapacities(MeasurementUnits sourceUnits, MeasurementUnits targetUnits)
        {
            var newRequiredCapacity = (decimal) UnitConversions.ConvertCapacityUnit((double) RequiredCapacity, sourceUnits, targetUnits);
            var newMinCapacity =      (decimal) UnitConversions.ConvertCapacityUnit((double) MinimumCapacity, sourceUnits, targetUnits);

            // The required limit is taken fresh for the target units; the minimum limit is
            // converted and then capped at 1000.
            RequiredCapacityMax = UnitConversions.PackRequiredCapacityMax(targetUnits);

            MinimumCapacityMax = (decimal)UnitConversions.ConvertCapacityUnit((double)MinimumCapacityMax, sourceUnits, targetUnits);
            if (MinimumCapacityMax > 1000)
            {
                MinimumCapacityMax = 1000;
            }
            
            // The values are assigned only after both limits are in the target units.
            RequiredCapacity =newRequiredCapacity;
            MinimumCapacity = newMinCapacity;
        }

        /// <summary>
        /// Clears each refrigerant item in the list, then reports the status change once.
        /// </summary>
        public void ClearSelectedRefrigerants()
        {
            foreach (RefrigerantListItem refrigerantListItem in RefrigerantList)
            {
                refrigerantListItem.Clear();
            }
            StatusUpdated();
        }

        /// <summary>
        /// Rebuilds the custom load interval items from the stored loads; skipped while an interval
        /// edit is being handled.
        /// </summary>
        protected void SetupCustomLoads()
        {
            if (!_customLoadEditingInProgress)
            {
                // The cast needs CustomLoadIntervals to hold an ObservableCollection; any other
                // type throws InvalidCastException.
                var intervals = (ObservableCollection<CustomLoadIntervalItem>) CustomLoadIntervals;
                intervals.Clear();

                // With custom loads off the list is left empty.
                if (UseCustomLoads)
                {
                    // DayLoad and NightLoad are passed along with the user id when the loads are
                    // fetched.
                    var currentLoads = ViewModelFactory.GetCustomLoadsForCurrentProject(UserDetails.UserId,
                        (double)DayLoad,
                        (double)NightLoad);
                    foreach (var interval in currentLoads.Intervals)
                    {
                        var intervalItem = new CustomLoadIntervalItem(interval.Ambient, interval.DayHours,
                            interval.NightHours, interval.DayLoad,
                            interval.NightLoadPercentage);
                        // Each new item reports its edits through customLoadItem_StatusUpdated.
                        intervalItem.StatusUpdated += customLoadItem_StatusUpdated;
                        intervals.Add(intervalItem);
                    }
                }
            }
        }

        /// <summary>
        /// Handles an edit of an interval item: stores the loads, redraws the diagrams and reports
        /// the status change.
        /// </summary>
        protected void customLoadItem_StatusUpdated(object sender, EventArgs e)
        {
            // While set, UpdateCustomLoads stores the edited loads, and SetupCustomLoads returns
            // at once so the interval items stay in place.
            _customLoadEditingInProgress = true;
            UpdateCustomLoads();
            StatusUpdated();
            _customLoadEditingInProgress = false;
        }

        #region System losses

        /// <summary>
        /// Resets the system losses; closeView also leaves the system view (the flag is set
        /// directly, as its setter calls this method).
        /// </summary>
        public void ClearSystemView(bool closeView)
        {
            // The backing fields are written so no property setter runs; one
            // RaisePropertiesChanged call then updates the bindings for all six, SystemView
            // included even when closeView is false.
            _useUsefulSuperheat = false;
            _usefulSuperheat = 0;
            _dischargeLinePd = 0;
            _suctionLinePd = 0;
            _liquidLineTempRise = 0;
            if (closeView)
            {
                _systemView = false;
            }
            RaisePropertiesChanged("UseUsefulSuperheat", "UsefulSuperheat", "DischargeLinePd", "SuctionLinePd", "LiquidLineTempRise", "SystemView");
            StatusUpdated();
        }

        /// <summary>
        /// Takes the values confirmed in the system diagram and shows the system view.
        /// </summary>
        public void UpdateSystemView(SystemDiagramViewModel system)
        {
            // With _loadingInProgress set, a SetToPreset or SetMeasurementUnits reached from these
            // setters does nothing; StatusUpdated runs once at the end.
            _loadingInProgress = true;
            DischargeLinePd = system.DischargeLinePd;
            SuctionLinePd = system.SuctionLinePd;
            UsefulSuperheat = system.UsefulSuperheat;
            LiquidTemperature = system.LiquidTemperature;
            SuctionGasReturn = system.SuctionGasReturn;
            LiquidLineTempRise = system.EviLiquidLineTempRise;
            // SystemView is set only after all the values from the diagram.
            SystemView = true;
            _loadingInProgress = false;
            StatusUpdated();
        }

        #endregion

        #region Custom loads and running cost diagrams

        /// <summary>
        /// An edit of an interval goes to the custom data (saved on SaveCustomLoads); the load
        /// diagrams are drawn again either way.
        /// </summary>
        protected void UpdateCustomLoads()
        {
            // Outside an interval edit nothing is stored; the diagrams are redrawn in both cases.
            if (_customLoadEditingInProgress)
            {
                StoreCustomLoads();
            }
            SetupCustomLoadsDiagrams();
        }

        /// <summary>
        /// Stores the current intervals, then has CustomDataManager save its data.
        /// </summary>
        public void SaveCustomLoads()
        {
            StoreCustomLoads();
            CustomDataManager.SaveCustomLoadsData();
        }

        /// <summary>
        /// Builds a new CustomLoadsViewModel from the current intervals for this user and Location
        /// and hands it to CustomDataManager; with custom loads off nothing is stored.
        /// </summary>
        private void StoreCustomLoads()
        {
            if (UseCustomLoads)
            {
                var customLoads = new CustomLoadsViewModel { UserId = UserDetails.UserId, Location = Location };
                foreach (var interval in CustomLoadIntervals)
                {
                    customLoads.Intervals.Add(new CustomLoadIntervalViewModel
                    {
                        Ambient = interval.Ambient,
                        DayHours = interval.DayHours,
                        NightHours = interval.NightHours,
                        DayLoad = interval.DayLoad,
                        NightLoadPercentage = interval.NightLoadPercentage
                    });
                }
                CustomDataManager.UpdateCustomLoads(customLoads);
            }
        }

        /// <summary>
        /// The location's stored loads are dropped, so its intervals take the default loads again.
        /// </summary>
        public void ResetCustomLoads()
        {
            // Delete first, then save, so the deletion is kept before the interval items are
            // rebuilt from what remains.
            CustomDataManager.DeleteCustomLoadsForLocation(UserDetails.UserId, Location);
            CustomDataManager.SaveCustomLoadsData();
            SetupCustomLoads();
            StatusUpdated();
        }

        /// <summary>
        /// Draws the day and night temperature diagrams; only while the running cost panel is
        /// shown.
        /// </summary>
        protected void SetupDayNightGraphs()
        {
            if (!ShowAnnualRunningCost)
                return;
            // The comparison lines are drawn only when both ShowComparison and
            // UseMinCondComparison are set.
            var showComparison = ShowComparison && UseMinCondComparison;
            DaytimeTemperaturesGraph = ToBitmapImage(AnnualRunningCostBitampGenerator.GenerateDayNightTemperatureDiagram(UserDetails.UserId,
                RunningCostDiagramWidth, RunningCostDiagramHeight, System.Drawing.Color.White, RunningCostDiagramFont,
                (double)CondAboveAmbient, (double)MinCond, (double)ComparisonMinCond, RunningCostPeriod.Day, showComparison));
            NighttimeTemperaturesGraph = ToBitmapImage(AnnualRunningCostBitampGenerator.GenerateDayNightTemperatureDiagram(UserDetails.UserId,
                RunningCostDiagramWidth, RunningCostDiagramHeight, System.Drawing.Color.White, RunningCostDiagramFont,
                (double)CondAboveAmbient, (double)MinCond, (double)ComparisonMinCond, RunningCostPeriod.Night, showComparison));
        }

        /// <summary>
        /// Draws the day and night load diagrams; only when the running cost panel is shown and
        /// custom loads are on.
        /// </summary>
        protected void SetupCustomLoadsDiagrams()
        {
            if (!ShowAnnualRunningCost || !UseCustomLoads)
                return;
            DaytimeLoadsDiagram = ToBitmapImage(AnnualRunningCostBitampGenerator.GenerateCustomLoadsDiagram(UserDetails.UserId,
                RunningCostDiagramWidth, RunningCostDiagramHeight, System.Drawing.Color.White, RunningCostDiagramFont,
                (double)DayLoad, (double)NightLoad, RunningCostPeriod.Day));
            NighttimeLoadsDiagram = ToBitmapImage(AnnualRunningCostBitampGenerator.GenerateCustomLoadsDiagram(UserDetails.UserId,
                RunningCostDiagramWidth, RunningCostDiagramHeight, System.Drawing.Color.White, RunningCostDiagramFont,
                (double)DayLoad, (double)NightLoad, RunningCostPeriod.Night));
        }

        /// <summary>
        /// Size in pixels shared by all four running cost diagrams.
        /// </summary>
        private const int RunningCostDiagramWidth = 300;
        private const int RunningCostDiagramHeight = 200;
        /// <summary>
        /// One static font, sized in pixels, is shared by every diagram call.
        /// </summary>
        private static readonly System.Drawing.Font RunningCostDiagramFont = new System.Drawing.Font("Arial", 12f, System.Drawing.GraphicsUnit.Pixel);

        /// <summary>
        /// The image of a bitmap, decoded at once so that nothing holds the bitmap afterwards.
        /// </summary>
        protected static System.Windows.Media.Imaging.BitmapImage ToBitmapImage(System.Drawing.Bitmap bmp)
        {
            // A null bitmap gives a null image.
            if (bmp == null)
                return null;
            // The bitmap is disposed here, so a caller must not use it after passing it in.
            using (bmp)
            using (var stream = new MemoryStream())
            {
                // The bitmap is saved as BMP into memory, and the stream is rewound to the start
                // before WPF reads it.
                bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                stream.Position = 0;
                var image = new System.Windows.Media.Imaging.BitmapImage();
                image.BeginInit();
                image.StreamSource = stream;
                // OnLoad makes EndInit read the whole stream, so the image still works after the
                // stream is disposed.
                image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                image.EndInit();
                return image;
            }
        }

        #endregion

        #region Exports, links and texts

        /// <summary>
        /// Writes the annual running cost CSV, with the comparison result only when ShowComparison
        /// is set.
        /// </summary>
        public void ExportAnnualRunningCost(string exportPath)
        {
            var csvText = new SpreadsheetGenerator(SelectDesktop.Properties.Settings.Default.Language).GenerateAnnualRunningCostReportCsv(
                AnnualRunningCost, ShowComparison ? AnnualRunningCostComparison : null,
                ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId),
                VersionManager.GetDatabaseRevisionVersion(), Assembly.GetExecutingAssembly().GetName().Version.ToString(), UserDetails.Units);
            // Encoding.UTF8.GetBytes writes no byte order mark; the translation runs inside
            // WriteExport's try.
            WriteExport(exportPath, () => Encoding.UTF8.GetBytes(TranslateText(csvText)));
        }

        /// <summary>
        /// Writes the SEPR report as a PDF with a translated header, footer and body.
        /// </summary>
        public void ExportSeprReport(string exportPath)
        {
            var generator = new ReportHtmlGenerator(ViewModelFactory, VersionManager, UserManager,
                Assembly.GetExecutingAssembly().GetName().Version.ToString(), SelectDesktop.Properties.Settings.Default.Language);
            var pageHeader = TranslateText(generator.GenerateSeprReportPageHeader());
            var pageFooter = TranslateText(generator.GenerateReportPageFooter());
            var html = TranslateText(generator.GenerateSeprReportHtml(UserDetails.UserId));
            WriteExport(exportPath, () => new Reporting().PdfReport(html, 80, pageHeader, 80, pageFooter, null, null));
        }

        /// <summary>
        /// Makes the file's content, writes it and opens it; a failure is shown, not thrown.
        /// </summary>
        protected void WriteExport(string exportPath, Func<byte[]> content)
        {
            // File.WriteAllBytes replaces any existing file, and the file is opened only after it
            // exists.
            try
            {
                File.WriteAllBytes(exportPath, content());
                if (File.Exists(exportPath))
                {
                    Process.Start(exportPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The selection list, as tab-separated text in the sort order shown.
        /// </summary>
        public void CopySelectionListToClipboard()
        {
            // The list is fetched in SelectionListSortColumn order, and the same column is passed
            // on to the text generator.
            var selectionList = ViewModelFactory.GetSelectionListForCurrentProject(UserDetails.UserId, SelectionListSortColumn, true);
            var text = new SpreadsheetGenerator(SelectDesktop.Properties.Settings.Default.Language)
                .GenerateSelectionListTsvForClipboard(selectionList, SelectionListSortColumn);
            // The text is translated before it goes to the clipboard.
            Clipboard.SetText(TranslateText(text));
        }

        /// <summary>
        /// Opens the 3D drawing of the selection from the Drawing3dLink setting ({NAME}: the drawing's name).
        /// </summary>
        public void Open3dDrawingWebLink()
        {
            // Without an available drawing nothing is opened.
            if (Drawing3dAvailable)
            {
                // The drawing name is URI-escaped before it replaces {NAME}; for example "A B"
                // becomes "A%20B".
                Process.Start(ConfigurationManager.AppSettings["Drawing3dLink"].Replace("{NAME}", Uri.EscapeDataString(Drawing3dName)));
            }
        }

        public ObservableCollection<CountryViewModel> GetCountryList()
        {
            // Each country's display name is replaced by its translation.
            var countries = ViewModelFactory.GetListOfCountries();
            foreach (var country in countries)
            {
                country.DisplayName = TranslateText(country.DisplayName);
            }
            // Sorting comes after translation, so the order follows the current language.
            return new ObservableCollection<CountryViewModel>(countries.OrderBy(c => c.DisplayName));
        }

        public VersionInfoViewModel GetVersionInfo()
        {
            return VersionManager.GetFullVersionInfo();
        }

        /// <summary>
        /// Translates text into the language saved in the application settings.
        /// </summary>
        public string TranslateText(string text)
        {
            return LanguageTranslator.GetTranslatedText(SelectDesktop.Properties.Settings.Default.Language, text);
        }

        /// <summary>
        /// The information window: software and data versions, with the data version shown as
        /// version.revision, e.g. 3 and 12 as 3.12.
        /// </summary>
        public InfoViewModel GetContentForInfoWindow()
        {
            var version = GetVersionInfo();
            // the transform reads one paragraph, with headings and line breaks in it
            var html = string.Format("<p><h2>[key.Info]</h2>[key.SoftwareVersion]: {0}<br />[key.DataVersion]: {1}.{2}<br /><br />[key.InfoText]</p>",
                version.SoftwareVersion, version.DataVersion, version.DataRevision);
            return new InfoViewModel
            {
                Title = LanguageTranslator.GetTranslatedWord(SelectDesktop.Properties.Settings.Default.Language, "Info"),
                Document = XamlFactory.GetInfoDocumentFromHtmlString(TranslateText(html))
            };
        }

        /// <summary>
        /// The notes of the software, of the data, or of both; shown after an update, the window
        /// says what is new.
        /// </summary>
        public InfoViewModel GetContentForReleaseNotesWindow(bool softwareNotes, bool dataNotes, bool afterUpdate)
        {
            // With both flags false the document is empty.
            var html = (softwareNotes ? "<h2>[key.SoftwareVersion]</h2>[key.SoftwareReleaseNotes]" : string.Empty)
                + (dataNotes ? "<h2>[key.DataVersion]</h2>[key.DataReleaseNotes]" : string.Empty);
            // The window title is "WhatsNew" after an update and "ReleaseNotes" otherwise.
            return new InfoViewModel
            {
                Title = LanguageTranslator.GetTranslatedWord(SelectDesktop.Properties.Settings.Default.Language, afterUpdate ? "WhatsNew" : "ReleaseNotes"),
                Document = XamlFactory.GetReleaseNotesDocumentFromHtmlString(TranslateText(html))
            };
        }

        /// <summary>
        /// The description of the component tool, shown in the component view only.
        /// </summary>
        protected void SetObbemexToolDescription()
        {
            // Outside the component view ObbemexToolDescription is not touched, so any earlier
            // value stays.
            if (IsComponentView)
            {
                ObbemexToolDescription = XamlFactory.GetInfoDocumentFromHtmlString("<p>" +
                    LanguageTranslator.GetTranslatedWord(SelectDesktop.Properties.Settings.Default.Language, "ObbemexToolDescription") + "</p>");
            }
        }

        #endregion
    }
}
