/*
 * Takes view models returned by the business layer and copies them into this view model's bindable
 * state, which covers the selection list, performance data, operating conditions, speed,
 * refrigerants, product families, power supplies and filter lists. On the way in, strings are
 * passed through LanguageTranslator for the current language, and the "&#176;" entity is replaced
 * with a degree sign. Family and refrigerant items get handlers that route user toggles back into
 * StatusUpdated. StatusUpdated does nothing while _loadingInProgress is set; otherwise it rebuilds
 * state through UpdateConditionsAndFamilies and SetupConditionsAndFamilies(true). SetupOpConds
 * reads and then clears the shared *IsUpdated flags, so they must be set before each call that
 * should copy those values.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;

using DevExpress.Mvvm;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.PdfViewer;

using SelectBusiness;
using SelectBusiness.Abstract;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;

using DataManager;

using FileReader;

using Omu.ValueInjecter;

using SelectDesktop.Properties;

using DM = DataManager;

namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {
        #region Methods & Functions
        /// <summary>
        /// Copies column headers, sort state, row colours and tooltips from the business selection
        /// list into the bound properties, and restores the selected row. settings is passed by
        /// ref, but this method only reads IsManualSelection and BaseModelIndex from it.
        /// </summary>
        protected void SetupSelectionList(SelectionListTableViewModel selectionList, ref ConditionsSettingsViewModel settings)
        {
            // Show/Hide Speed fields
            ShowSpeed = selectionList.HasSpeedColumn;
            // Speed is editable only when the list has a speed column and the selection is manual;
            // in an automatic selection the speed comes from the business layer.
            CanEditSpeed = ShowSpeed && settings.IsManualSelection;
            ShowPercentLoaded = selectionList.HasPercentLoadedColumn;

            SpeedUnit = selectionList.SpeedUnit;

            // The current model name is captured before the rows are replaced, so the same model
            // can be found again in the new rows; when nothing is selected the literal "NULL" is
            // used for the comparison.
            string selectedModelName = SelectedBaseModel != null ? SelectedBaseModel.BaseModel.Name : "NULL";


            // Update column headers as needed
            selectionList.ColumnHeader1.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader1.Name);
            // Each header name is used as a lookup key for the translator, and the result replaces
            // it in place on the business object.
            selectionList.ColumnHeader2.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader2.Name);
            selectionList.ColumnHeader3.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader3.Name);
            selectionList.ColumnHeader4.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader4.Name);
            selectionList.ColumnHeader5.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader5.Name);
            selectionList.ColumnHeader6.Name = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, selectionList.ColumnHeader6.Name);

            // Only the numeric degree entity is rewritten here; any other HTML entity in a unit
            // string is left as it is.
            selectionList.ColumnHeader1.Unit = selectionList.ColumnHeader1.Unit.Replace("&#176;", "°");
            selectionList.ColumnHeader2.Unit = selectionList.ColumnHeader2.Unit.Replace("&#176;", "°");
            selectionList.ColumnHeader3.Unit = selectionList.ColumnHeader3.Unit.Replace("&#176;", "°");
            selectionList.ColumnHeader4.Unit = selectionList.ColumnHeader4.Unit.Replace("&#176;", "°");
            selectionList.ColumnHeader5.Unit = selectionList.ColumnHeader5.Unit.Replace("&#176;", "°");
            selectionList.ColumnHeader6.Unit = selectionList.ColumnHeader6.Unit.Replace("&#176;", "°");

            // Set IsSortColumn and sort per column selection
            if (SelectionListSortColumn <= 2)
            {
                // Sort columns 0 to 2 sort by condensing unit, compressor or refrigerant rather
                // than by one of the six data columns, so every header sort marker is cleared. For
                // higher values the markers set by the business object are kept.
                selectionList.ColumnHeader1.IsSortColumn = false;
                selectionList.ColumnHeader2.IsSortColumn = false;
                selectionList.ColumnHeader3.IsSortColumn = false;
                selectionList.ColumnHeader4.IsSortColumn = false;
                selectionList.ColumnHeader5.IsSortColumn = false;
                selectionList.ColumnHeader6.IsSortColumn = false;
            }

            // The headers are published after the sort markers are settled, so the bound headers
            // show the final flags.
            ColumnHeader1 = selectionList.ColumnHeader1;
            ColumnHeader2 = selectionList.ColumnHeader2;
            ColumnHeader3 = selectionList.ColumnHeader3;
            ColumnHeader4 = selectionList.ColumnHeader4;
            ColumnHeader5 = selectionList.ColumnHeader5;
            ColumnHeader6 = selectionList.ColumnHeader6;

            // Exactly one of the three Sort flags ends up true for columns 0 to 2, and all three
            // are false otherwise; other column values keep the business order. For example,
            // SelectionListSortColumn 1 sorts by CompressorName.DisplayValue, sets
            // SortSelectionListByComp and clears the other two. OrderBy is stable, so rows with
            // equal keys keep their earlier order.
            if (SelectionListSortColumn == 0)
            {
                selectionList.Rows = selectionList.Rows.OrderBy(r => r.CondensingUnitName.DisplayValue).ToList();
                SortSelectionListByCU = true;
            }
            else
            {
                SortSelectionListByCU = false;
            }
            if (SelectionListSortColumn == 1)
            {
                selectionList.Rows = selectionList.Rows.OrderBy(r => r.CompressorName.DisplayValue).ToList();
                SortSelectionListByComp = true;
            }
            else
            {
                SortSelectionListByComp = false;
            }
            if (SelectionListSortColumn == 2)
            {
                selectionList.Rows = selectionList.Rows.OrderBy(r => r.BaseModel.Refrigerant.Name).ToList();
                SortSelectionListByRef = true;
            }
            else
            {
                SortSelectionListByRef = false;
            }

            // Update any string rows coming from the business object that need to be translated
            ObservableCollection<SelectionListRowViewModel> newSelectionListRows = new ObservableCollection<SelectionListRowViewModel>();
            // Rows are copied into a fresh ObservableCollection so the view binds to a new
            // collection rather than to the business list.
            foreach (SelectionListRowViewModel r in selectionList.Rows)
            {
                newSelectionListRows.Add(r);

                // The loop does not break, so if several rows share the previous model name, the
                // last one becomes SelectedBaseModel.
                if (r.BaseModel.Name.Equals(selectedModelName))
                {
                    SelectedBaseModel = r;
                }

                // Only error or preliminary-data rows keep a background, which is mapped through
                // ErrorColour from the business key to a display colour. Every other row, and any
                // flagged row with no colour key, is forced to White.
                if (r.IsErrorRow || r.IsPreliminaryData)
                {
                    if (r.BackgroundColour != null)
                    {
                        r.BackgroundColour = ErrorColour[r.BackgroundColour];
                    }
                    else
                    {
                        r.BackgroundColour = "White";
                    }
                }
                else
                {
                    r.BackgroundColour = "White";
                }


                // The tooltip text acts as a translation key and is replaced with the translated
                // word.
                r.ToolTip = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, r.ToolTip);
            }
            SelectionListRows = newSelectionListRows;
            RaisePropertyChanged("SelectionListRows");
            // The default view must be taken after SelectionListRows is reassigned; otherwise it
            // would wrap the previous collection.
            SelectionListRowsView = (ListCollectionView)CollectionViewSource.GetDefaultView(SelectionListRows);
            // This is a bit of a hack due to styling <trigger> being used
            // RaisePropertyChanged doesn't force the style to "refresh" either
            RaisePropertyChanged("SelectionListRowsView");

            // A stored BaseModelIndex takes precedence over the name match above, and the first
            // row with that index wins because of the break.
            if (settings.BaseModelIndex != null)
            {
                foreach (SelectionListRowViewModel r in SelectionListRows)
                {
                    if (r.BaseModel.Index == settings.BaseModelIndex && settings.BaseModelIndex != null)
                    {
                        SelectedBaseModel = r;
                        break;
                    }
                }
            }

            // Make sure the we don't overwrite the existing text colours for highlighting...
            foreach (SelectionListRowViewModel r in SelectionListRows)
            {
                // This runs after SelectedBaseModel is final. The selected row gets opaque white
                // text (ARGB #ffffffff), for contrast against the highlight. Other rows map each
                // cell's colour key through TableTextColour, fall back to the "Default" entry when
                // the key is unknown, and get an opaque black foreground (#ff000000).
                if (r == SelectedBaseModel)
                {
                    r.DataItem1.TextColour = "#ffffffff";
                    r.DataItem2.TextColour = "#ffffffff";
                    r.DataItem3.TextColour = "#ffffffff";
                    r.DataItem4.TextColour = "#ffffffff";
                    r.DataItem5.TextColour = "#ffffffff";
                    r.DataItem6.TextColour = "#ffffffff";
                    r.ForegroundColour = "#ffffffff";
                }
                else
                {
                    r.DataItem1.TextColour = TableTextColour.ContainsKey(r.DataItem1.TextColour) ? TableTextColour[r.DataItem1.TextColour] : TableTextColour["Default"];
                    r.DataItem2.TextColour = TableTextColour.ContainsKey(r.DataItem2.TextColour) ? TableTextColour[r.DataItem2.TextColour] : TableTextColour["Default"];
                    r.DataItem3.TextColour = TableTextColour.ContainsKey(r.DataItem3.TextColour) ? TableTextColour[r.DataItem3.TextColour] : TableTextColour["Default"];
                    r.DataItem4.TextColour = TableTextColour.ContainsKey(r.DataItem4.TextColour) ? TableTextColour[r.DataItem4.TextColour] : TableTextColour["Default"];
                    r.DataItem5.TextColour = TableTextColour.ContainsKey(r.DataItem5.TextColour) ? TableTextColour[r.DataItem5.TextColour] : TableTextColour["Default"];
                    r.DataItem6.TextColour = TableTextColour.ContainsKey(r.DataItem6.TextColour) ? TableTextColour[r.DataItem6.TextColour] : TableTextColour["Default"];
                    r.ForegroundColour = "#ff000000";
                }
            }
        }

        /// <summary>
        /// Translates and publishes a performance result, then picks the overview image and
        /// overview text that go with it.
        /// </summary>
        protected void SetupPerformance(PerformanceViewModel performance)
        {
            // HtmlDecode decodes every entity in the specified-point text, unlike the other
            // strings here, which only have the degree entity replaced.
            performance.SpecifiedPoint = WebUtility.HtmlDecode(performance.SpecifiedPoint);

            // Update any string coming from the business object that need to be translated
            foreach (PerformanceDataViewModel p in performance.CuHeader)
            {
                // Name and Value are both treated as translation keys. The degree entity is
                // replaced after translation, so it also covers entities that come from the
                // translated text.
                p.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, p.Name).Replace("&#176;", "°");
                p.Value = LanguageTranslator.GetTranslatedText(Settings.Default.Language, p.Value);
            }

            foreach (PerformanceDataViewModel p in performance.PerformanceData)
            {
                p.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, p.Name).Replace("&#176;", "°");
                p.Value = LanguageTranslator.GetTranslatedText(Settings.Default.Language, p.Value);
            }
            foreach (PerformanceDataViewModel p in performance.VapourInjectionData)
            {
                p.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, p.Name).Replace("&#176;", "°");
                p.Value = LanguageTranslator.GetTranslatedText(Settings.Default.Language, p.Value);
            }
            foreach (PerformanceDataViewModel p in performance.SeprLtData)
            {
                p.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, p.Name).Replace("&#176;", "°");
                p.Value = LanguageTranslator.GetTranslatedText(Settings.Default.Language, p.Value);
            }
            foreach (PerformanceDataViewModel p in performance.SeprMtData)
            {
                p.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, p.Name).Replace("&#176;", "°");
                p.Value = LanguageTranslator.GetTranslatedText(Settings.Default.Language, p.Value);
            }
            // Performance is assigned only after all five collections are translated, so bindings
            // never show untranslated strings.
            Performance = performance;

            // Load the Condensing Unit/Compressor overview image
            String errorImageKey = IsCondensingUnitView ? "prod_img_u_default" : "prod_img_c_default";
            // The picture is looked up in the cache by drawing file name. A missing drawing, or a
            // file that is not cached, leaves it null so the default image below can take over.
            if (performance.PhotoRealismDrawing != null)
            {
                if (CachedFiles.OverviewImages.ContainsKey(performance.PhotoRealismDrawing.DrawingFile))
                {
                    OverviewPicture = CachedFiles.OverviewImages[performance.PhotoRealismDrawing.DrawingFile];
                }
                else
                {
                    OverviewPicture = null;
                }
            }
            else
            {
                OverviewPicture = null;
            }
            // The fallback image depends on the view: the unit default in the condensing unit
            // view, the compressor default otherwise. If the fallback is not cached either,
            // OverviewPicture stays null.
            if (OverviewPicture == null && CachedFiles.OverviewImages.ContainsKey(errorImageKey))
            {
                OverviewPicture = CachedFiles.OverviewImages[errorImageKey];
            }

            // Load the Overview text - if none exists is should not be shown...
            if (performance.OverviewTextKey != null)
            {
                // The translator's result is checked against the key. A null result, or the key
                // coming back unchanged (for example key "K" returning "K"), is taken as "no text"
                // and hidden.
                OverviewText = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, performance.OverviewTextKey);

                if (OverviewText == null || OverviewText.Equals(performance.OverviewTextKey))
                {
                    OverviewText = String.Empty;
                }
            }
            else
            {
                OverviewText = String.Empty;
            }

            // The SEPR report is offered only in the condensing unit view, and only when the
            // result has low- or medium-temperature SEPR data.
            ShowSeprReport = IsCondensingUnitView && (performance.HasLtSepr || performance.HasMtSepr);

            // The document is built even for empty text. ShowOverviewText is false when the text
            // is empty or only whitespace.
            OverviewTextXaml = XamlFactory.GetDocumentFromHtmlString(OverviewText);
            ShowOverviewText = OverviewText.Trim().Length > 0;
        }

        /// <summary>
        /// Copies operating conditions from settings into the bound properties. Each of the four
        /// groups (evaporating, condensing, suction, subcooling/liquid) is copied only when its
        /// IsUpdated flag is set; otherwise a change notification is raised under the group name.
        /// Null nullable values become 0.
        /// </summary>
        protected void SetupOpConds(ConditionsSettingsViewModel settings)
        {
            IsTranscritical = settings.IsTranscrit;
            RegionIsAhri = settings.IsAHRI;

            EvapIsTemp = settings.EvapIsTemp;
            // When the flag is clear, the typed evaporating values are left untouched and only
            // "Evap" is notified.
            if (EvapIsUpdated)
            {
                EvaporatingTemperature = (decimal)(settings.EvaporatingTemp ?? 0.0);
                EvaporatingPressure = (decimal)(settings.EvaporatingPressure ?? 0.0);
            }
            else
            {
                RaisePropertyChanged("Evap");
            }

            // Update and Apply to transcrit
            if (settings.IsTranscrit)
            {
                // In transcritical mode the condensing values are always taken from settings,
                // whatever the flag was before.
                CondIsUpdated = true;
            }

            CondIsTemp = settings.CondIsTemp;
            if (CondIsUpdated)
            {
                CondensingTemperature = (decimal)(settings.CondensingTemp ?? 0.0);
                CondensingPressure = (decimal)(settings.CondensingPressure ?? 0.0);
            }
            else
            {
                RaisePropertyChanged("Cond");
            }
            UseSGR = settings.UseSgr;
            if (SuctionIsUpdated)
            {
                SuctionGasReturn = (decimal)(settings.SGR ?? 0.0);
                SuctionSuperheat = (decimal)(settings.Superheat ?? 0.0);
            }
            else
            {
                RaisePropertyChanged("Suction");
            }
            // UseSubcooling is the inverse of the liquid-temperature mode, so exactly one of
            // subcooling or liquid temperature is the active input.
            UseSubcooling = !settings.UseLiq;
            if (SubcoolingOrLiqTempIsUpdated)
            {
                Subcooling = (decimal)(settings.Subcooling ?? 0.0);
                LiquidTemperature = (decimal)(settings.LiquidTemp ?? 0.0);
            }
            else
            {
                RaisePropertyChanged("SubcoolingOrLiqTemp");
            }
            // Useful superheat, cool gas temperature, ambient and the two pressures have no update
            // flag and are copied on every call.
            UseUsefulSuperheat = settings.UseUsefulSuperheat;
            UsefulSuperheat = (decimal)(settings.UsefulSuperheat ?? 0.0);

            CoolGasTemp = (decimal)(settings.CoolGasTemp ?? 0.0);
            Ambient = (decimal)(settings.Ambient ?? 0.0);
            DischargePressure = settings.DischargePressure;
            SuctionPressure = settings.SuctionPressure;

            // Reset update flags
            CondIsUpdated = false;
            // The flags are cleared after use, so the next call copies these groups only if
            // something sets the flags again.
            EvapIsUpdated = false;
            SuctionIsUpdated = false;
            SubcoolingOrLiqTempIsUpdated = false;

            // Transcrit conditions
            RaisePropertyChanged("ShowTranscritOpConds");

            TemperatureUnit = settings.TemperatureUnit.Replace("&#176;", "°");
            TempDiffUnit = settings.TempDiffUnit.Replace("&#176;", "°");
            PressureUnit = settings.PressureUnit;
            CapacityUnit = settings.CapacityUnit;

            // The warning applies only outside transcritical mode. In subcooling mode it fires for
            // a value below zero, where null counts as 0 and so never warns. In liquid mode it
            // fires when the liquid temperature is above the condensing temperature, for example
            // 40 against 35. The lifted comparison is false if either value is null.
            SubcoolingIsNegative = !settings.IsTranscrit && ((!settings.UseLiq && (settings.Subcooling ?? 0.0) < 0.0) || (settings.UseLiq && settings.LiquidTemp > settings.CondensingTemp));

            SystemView = settings.SystemView;
            // Every value is notified explicitly, so bindings refresh even for groups whose
            // setters were skipped because their flag was clear.
            RaisePropertyChanged("CondensingTemperature");
            RaisePropertyChanged("CondensingPressure");
            RaisePropertyChanged("EvaporatingTemperature");
            RaisePropertyChanged("EvaporatingPressure");
            RaisePropertyChanged("SuctionGasReturn");
            RaisePropertyChanged("SuctionSuperheat");
            RaisePropertyChanged("Subcooling");
            RaisePropertyChanged("LiquidTemperature");
            RaisePropertyChanged("UsefulSuperheat");
            RaisePropertyChanged("CoolGasTemp");
            RaisePropertyChanged("Ambient");
            RaisePropertyChanged("DischargePressure");
            RaisePropertyChanged("SuctionPressure");
        }

        /// <summary>
        /// Copies the speed mode, speed and loading from settings. SpeedTypeIndex 0 uses the Hz
        /// values and 1 the rpm values; any other index leaves Speed and MaxSpeed unchanged.
        /// </summary>
        protected void SetupSpeedAndLoading(ConditionsSettingsViewModel settings)
        {
            SpeedTypeIndex = settings.SpeedTypeIndex;

            switch (settings.SpeedTypeIndex)
            {
                case 0:
                    // Math.Round rounds halves to even, so 50.5 Hz becomes 50 and 51.5 becomes 52.
                    Speed = (int)Math.Round(settings.SpeedHz);
                    MaxSpeed = (int)Math.Round(settings.MaxSpeedHz);
                    break;

                case 1:
                    Speed = (int)Math.Round(settings.RpmSpeed);
                    MaxSpeed = (int)Math.Round(settings.MaxSpeedRpm);
                    break;
            }
            // The cast truncates rather than rounds, so 99.9 becomes 99.
            PercentLoaded = (int)settings.PercentLoaded;
        }

        /// <summary>
        /// Rebuilds the refrigerant checklist and PackRefrigerants from scratch, marking items
        /// whose Index is in selectedRefrigerantIndexes. The cast requires RefrigerantList to hold
        /// an ObservableCollection at runtime.
        /// </summary>
        protected void SetupRefrigerantList(List<RefrigerantViewModel> refrigerants, List<int> selectedRefrigerantIndexes, string refrigerantNames)
        {
            ObservableCollection<RefrigerantListItem> foList = (ObservableCollection<RefrigerantListItem>)RefrigerantList;
            foList.Clear();
            PackRefrigerants.Clear();

            foreach (RefrigerantViewModel r in refrigerants)
            {
                RefrigerantListItem f = new RefrigerantListItem(r, selectedRefrigerantIndexes.Contains(r.Index));
                // Each item is hooked up so that ticking or unticking it re-runs StatusUpdated.
                f.SelectedChanged += refrigerantListItem_SelectedChanged;
                foList.Add(f);

                PackRefrigerants.Add(r);
                // Only the first selected index sets SingleRefrigerantSelection. If no refrigerant
                // matches it, the previous value is kept.
                if (selectedRefrigerantIndexes.Count > 0 && r.Index == selectedRefrigerantIndexes[0])
                {
                    SingleRefrigerantSelection = r;
                }
            }
            // With nothing selected, a translated prompt is shown instead of the joined names
            // passed in.
            if (selectedRefrigerantIndexes.Count == 0)
            {
                RefrigerantText = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "SelectRefrigerants");
            }
            else
            {
                RefrigerantText = refrigerantNames;
            }
            RaisePropertyChanged("ShowRefrigerantColumn");
        }

        /// <summary>
        /// Any refrigerant tick change pushes the new selection through StatusUpdated, which does
        /// nothing while loading is in progress.
        /// </summary>
        protected void refrigerantListItem_SelectedChanged(object sender, EventArgs e)
        {
            StatusUpdated();
        }

        /// <summary>
        /// Rebuilds the family option lists for the current view: the eight unit lists in the
        /// condensing unit view, or the eleven compressor lists plus the custom families otherwise.
        /// Custom families for the user are fetched on every call, but they are used only in the
        /// compressor view.
        /// </summary>
        protected void SetupFamilyOptions(FamilySettingsViewModel familySettings, bool isCondensingUnitView)
        {
            FamilyOptionsViewModel familyOptions = ViewModelFactory.GetFamilyOptions();
            List<CustomFamilyViewModel> customFamilies = ViewModelFactory.GetCustomFamiliesForUser(UserDetails.UserId);

            if (isCondensingUnitView)
            {
                UnitScrollIndoorFamilies = GetFamilyOptions(familyOptions.UnitScrollIndoorFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("UnitScrollIndoorFamilies");

                UnitScrollHLRFamilies = GetFamilyOptions(familyOptions.UnitScrollHLRFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("UnitScrollHLRFamilies");

                UnitScrollOtherFamilies = GetFamilyOptions(familyOptions.UnitScrollOtherFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("UnitScrollOtherFamilies");

                UnitEazyCoolOutdoorFamilies = GetFamilyOptions(familyOptions.UnitEazyCoolOutdoorFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("UnitEazyCoolOutdoorFamilies");

                UnitEazyCoolOutdoorNetworkFamilies = GetFamilyOptions(familyOptions.UnitEazyCoolOutdoorNetworkFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("UnitEazyCoolOutdoorNetworkFamilies");

                UnitEazyCoolOtherFamilies = GetFamilyOptions(familyOptions.UnitEazyCoolOtherFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("UnitEazyCoolOtherFamilies");

                UnitSemiIndoorFamilies = GetFamilyOptions(familyOptions.UnitSemiIndoorFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("UnitSemiIndoorFamilies");

                UnitSemiOtherFamilies = GetFamilyOptions(familyOptions.UnitSemiOtherFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("UnitSemiOtherFamilies");
            }
            else
            {
                ScrollRefrigerationFamilies = GetFamilyOptions(familyOptions.ScrollRefrigFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("ScrollRefrigerationFamilies");
                ScrollAirConFamilies = GetFamilyOptions(familyOptions.ScrollAcFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("ScrollAirConFamilies");
                ScrollHeatingFamilies = GetFamilyOptions(familyOptions.ScrollHeatFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("ScrollHeatingFamilies");
                ScrollCompetitorFamilies = GetFamilyOptions(familyOptions.ScrollCompetitorFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("ScrollCompetitorFamilies");
                ScrollOtherFamilies = GetFamilyOptions(familyOptions.ScrollOtherFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("ScrollOtherFamilies");

                SemiHermeticStreamFamilies = GetFamilyOptions(familyOptions.SemiHermeticStreamFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("SemiHermeticStreamFamilies");
                SemiHermeticValrerixFamilies = GetFamilyOptions(familyOptions.SemiHermeticValrerixFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("SemiHermeticValrerixFamilies");
                SemiHermeticSCFamilies = GetFamilyOptions(familyOptions.SemiHermeticSCFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("SemiHermeticSCFamilies");
                SemiHermeticPreviousGenFamilies = GetFamilyOptions(familyOptions.SemiHermeticPreviousGenFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("SemiHermeticPreviousGenFamilies");
                SemiHermeticCompetitorFamilies = GetFamilyOptions(familyOptions.SemiHermeticCompetitorFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("SemiHermeticCompetitorFamilies");
                SemiHermeticOtherFamilies = GetFamilyOptions(familyOptions.SemiHermeticOtherFamilies, familySettings.SelectedFamilyIndexes);
                RaisePropertyChanged("SemiHermeticOtherFamilies");

                CustomFamilies = GetCustomFamilyOptions(customFamilies, familySettings.SelectedCustomFamilyIndexes);
                RaisePropertyChanged("CustomFamilies");
                RaisePropertyChanged("CustomFamiliesAvailable");
            }
        }

        /// <summary>
        /// Builds custom family options, marking one as selected when its Guid is in
        /// selectedFamilies. Every option is wired to the same update handler as the standard
        /// families.
        /// </summary>
        protected ObservableCollection<CustomFamilyOptionViewModel> GetCustomFamilyOptions(List<CustomFamilyViewModel> families, List<Guid> selectedFamilies)
        {

            ObservableCollection<CustomFamilyOptionViewModel> FamilyOptions = new ObservableCollection<CustomFamilyOptionViewModel>();
            foreach (CustomFamilyViewModel f in families)
            {
                CustomFamilyOptionViewModel o = new CustomFamilyOptionViewModel
                {
                    ID = f.ID,
                    Name = f.Name,
                    IsSelected = selectedFamilies.Contains(f.ID)
                };
                o.FamilyOptionUpdated += familyOption_FamilyOptionUpdated;
                FamilyOptions.Add(o);
            }

            return FamilyOptions;
        }

        /// <summary>
        /// Builds options for one family group. ValueInjecter copies same-named properties from f
        /// into o (target first, source second), and then Name and IsSelected are set explicitly.
        /// </summary>
        protected ObservableCollection<FamilyOptionViewModel> GetFamilyOptions(List<FamilyViewModel> families, List<int> selectedFamilies)
        {

            ObservableCollection<FamilyOptionViewModel> FamilyOptions = new ObservableCollection<FamilyOptionViewModel>();
            foreach (FamilyViewModel f in families)
            {
                FamilyOptionViewModel o = new FamilyOptionViewModel();
                StaticValueInjecter.InjectFrom(o, f);
                o.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, f.TitleKey);
                // An empty translation falls back to the index in brackets, so Index 12 shows as
                // "(12)".
                if (o.Name.Trim().Length == 0)
                {
                    o.Name = "(" + f.Index + ")";
                }
                o.IsSelected = selectedFamilies.Contains(f.Index);
                o.FamilyOptionUpdated += familyOption_FamilyOptionUpdated;
                FamilyOptions.Add(o);
            }

            return FamilyOptions;
        }

        /// <summary>
        /// Only standard family options go through uniqueness toggling; every sender, including
        /// custom options, triggers StatusUpdated.
        /// </summary>
        void familyOption_FamilyOptionUpdated(object sender, EventArgs e)
        {
            if (sender is FamilyOptionViewModel)
            {
                ToggleUniqueSelectionFamilies((FamilyOptionViewModel)sender);
            }
            StatusUpdated();
        }

        /// <summary>
        /// Enforces uniqueness across every family list of the current view, not only the list that
        /// holds the toggled family. Custom families are not included.
        /// </summary>
        protected void ToggleUniqueSelectionFamilies(FamilyOptionViewModel selectedFamily)
        {
            if (IsCondensingUnitView)
            {
                ToggleUniqueSelectionFamilies(selectedFamily, UnitScrollIndoorFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, UnitScrollHLRFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, UnitScrollOtherFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, UnitEazyCoolOutdoorFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, UnitEazyCoolOutdoorNetworkFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, UnitEazyCoolOtherFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, UnitSemiIndoorFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, UnitSemiOtherFamilies);
            }
            else
            {
                ToggleUniqueSelectionFamilies(selectedFamily, ScrollAirConFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, ScrollRefrigerationFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, ScrollHeatingFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, ScrollCompetitorFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, ScrollOtherFamilies);

                ToggleUniqueSelectionFamilies(selectedFamily, SemiHermeticStreamFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, SemiHermeticValrerixFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, SemiHermeticSCFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, SemiHermeticPreviousGenFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, SemiHermeticCompetitorFamilies);
                ToggleUniqueSelectionFamilies(selectedFamily, SemiHermeticOtherFamilies);
            }
        }

        /// <summary>
        /// Runs whether the family was just ticked or unticked. A unique-selection family clears
        /// every other family in the list whose Index differs; for example, toggling unique family
        /// 5 clears all others, including a same-index entry in another list only if its Index is
        /// not 5. A non-unique family clears only those marked as unique.
        /// </summary>
        protected void ToggleUniqueSelectionFamilies(FamilyOptionViewModel selectedFamily, IEnumerable<IFamilyViewModel> optionList)
        {
            if (selectedFamily.IsUniqueSelection)
            {
                foreach (IFamilyViewModel f in optionList)
                {
                    if (f.Index != selectedFamily.Index)
                    {
                        f.UpdateIsSelected(false);
                    }
                }
            }
            else
            {
                foreach (IFamilyViewModel f in optionList)
                {
                    if (f.IsUniqueSelection)
                    {
                        f.UpdateIsSelected(false);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds PowerSupplies for the selected frequency and reselects the entry whose Index
        /// matches the previous selection. If none matches, SelectedPowerSupply is not reassigned.
        /// </summary>
        protected void SetupPowerSupplies()
        {
            // Fetched before the list is cleared, so the old selection is still available for
            // matching.
            List<PowerSupplyViewModel> allowablePowers = ViewModelFactory.GetAvailablePowerSuppliesForFrequency(SelectedPowerFrequency);

            PowerSupplyViewModel oldSelection = SelectedPowerSupply;
            PowerSupplies.Clear();
            foreach (PowerSupplyViewModel p in allowablePowers)
            {
                PowerSupplies.Add(p);
                if (oldSelection != null && oldSelection.Index == p.Index)
                {
                    SelectedPowerSupply = p;
                }
            }
        }

        /// <summary>
        /// Fills ModelsFilter with the translated name of each ModelFilterOptions value, in
        /// Enum.GetValues order. The selection is kept only if it is still in range; for example, a
        /// selection of 7 with 3 entries resets to 0, and an empty list gives -1.
        /// </summary>
        protected void SetupModels()
        {
            ModelsFilter.Clear();
            foreach (ModelFilterOptions option in Enum.GetValues(typeof(ModelFilterOptions)))
            {
                ModelsFilter.Add(LanguageTranslator.GetTranslatedWord(Settings.Default.Language, Enum.GetName(typeof(ModelFilterOptions), option)));
            }

            if (ModelsFilter.Count > 0)
            {
                if (ModelsFilterSelection < 0 || ModelsFilterSelection >= ModelsFilter.Count)
                {
                    ModelsFilterSelection = 0;
                }
            }
            else
            {
                ModelsFilterSelection = -1;
            }
        }

        /// <summary>
        /// Same pattern as SetupModels for ErpFilter and ErpFilterIndex: out-of-range indexes reset
        /// to 0, and an empty list gives -1.
        /// </summary>
        protected void SetupErpCompliance()
        {
            ErpFilter.Clear();
            foreach (ErpFilterOptions option in Enum.GetValues(typeof(ErpFilterOptions)))
            {
                ErpFilter.Add(LanguageTranslator.GetTranslatedWord(Settings.Default.Language, Enum.GetName(typeof(ErpFilterOptions), option)));
            }

            if (ErpFilter.Count > 0)
            {
                if (ErpFilterIndex < 0 || ErpFilterIndex >= ErpFilter.Count)
                {
                    ErpFilterIndex = 0;
                }
            }
            else
            {
                ErpFilterIndex = -1;
            }
        }

        /// <summary>
        /// Central reaction to user changes. It is suppressed while _loadingInProgress is set, so
        /// events raised during a load do not trigger a rebuild.
        /// </summary>
        public void StatusUpdated()
        {
            if (!_loadingInProgress)
            {
                if (ShowSingleRefrigerant)
                {
                    // In single-refrigerant mode the list is narrowed first, so it holds only that
                    // refrigerant when UpdateConditionsAndFamilies runs.
                    SetSingleRefrigerantForUpdate();
                }

                UpdateConditionsAndFamilies();
                SetupConditionsAndFamilies(true);
            }
        }

        /// <summary>
        /// Replaces the refrigerant list with just the single selection, marked as selected, or
        /// leaves it empty when there is none. No SelectedChanged handler is attached to the new
        /// item.
        /// </summary>
        protected void SetSingleRefrigerantForUpdate()
        {
            ObservableCollection<RefrigerantListItem> foList = (ObservableCollection<RefrigerantListItem>)RefrigerantList;
            foList.Clear();
            if(SingleRefrigerantSelection != null)
            foList.Add(new RefrigerantListItem(SingleRefrigerantSelection, true));
        }

        #endregion
    }
}
