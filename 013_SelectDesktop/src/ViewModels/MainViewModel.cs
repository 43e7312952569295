/*
 * Part of the main window view model that holds its bindable state: the active view mode, which
 * compressor and unit family groups are shown, the interface language and decimal separator, and
 * where the current project is saved. Setters store values through SetProperty or raise
 * RaisePropertyChanged for each dependent property the bound views read, and many of them then
 * call StatusUpdated. The _loadingInProgress flag is shared across setters: while it is true,
 * ModelUpdated ignores writes and IsCondensingUnitView neither persists the view nor reruns
 * SetupConditionsAndFamilies. Language, save location and help availability are read from, or
 * written straight to, the application's user settings.
 */
namespace SelectDesktop.ViewModels
{
    using DevExpress.Mvvm;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Resources;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media.Imaging;

    using Ninject;

    using SelectBusiness.Abstract;
    using SelectBusiness.SelectObjects;
    using SelectBusiness.ViewModels;

    using SelectDesktop.Tools;

    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {
        #region Private Members

        private bool _soundDataVisible;
        private string _updateTime;
        private bool _evapPressureEnabled;
        private bool _roundOpCondsRequired;
        /// <summary>
        /// Setters check this flag for three things: to drop ModelUpdated writes, to skip
        /// persisting the condensing-unit flag, and to avoid forcing parent group flags on. The
        /// family sub-group setters also set it briefly around their own nested assignment.
        /// </summary>
        private bool _loadingInProgress;
        private bool _customLoadEditingInProgress;
        /// <summary>
        /// Starts true, so a new view model reports its model as updated until a write of false
        /// arrives outside loading.
        /// </summary>
        private bool _modelUpdated = true;

        private UserDetailsViewModel _userDetails;
        private ProjectDetailsViewModel _projectDetails;

        private string _speedLabel;
        private string _familiesTitle;
        private string _conditionsTitle;
        private string _displayTitle;
        private string _decimalSeparator;

        private ViewMode _view;
        private bool _isCondensingUnitView;
        private bool _showScrolls;
        private bool _showSemiHermetics;
        private bool _showScrollAirCon;
        private bool _showScrollRefrigeration;
        private bool _showScrollHeating;
        private bool _showScrollCompetitors;
        private bool _showScrollOthers;
        private bool _showSemiHermeticStream;
        private bool _showSemiHermeticValrerix;
        private bool _showSemiHermeticSC;
        private bool _showSemiHermeticPreviousGen;
        private bool _showSemiHermeticCompetitors;
        private bool _showSemiHermeticOthers;
        private bool _showUnitScrollFamilies;
        private bool _showUnitEasyCoolFamilies;
        private bool _showUnitDwmFamilies;
        private bool _showUnitScrollIndoor;
        private bool _showUnitScrollHLR;
        private bool _showUnitScrollOther;
        private bool _showUnitEazyCoolOutdoor;
        private bool _showUnitEazyCoolOutdoorNetwork;
        private bool _showUnitEazyCoolOther;
        private bool _showUnitSemiIndoor;
        private bool _showUnitSemiOther;
        private bool _showCustomFamilies;
        private string _refrigerantText;

        private bool _useMidPoint;




















        private Dictionary<int, bool> _visibleEnvelopes;




        private string _drawing3dName;

        /// <summary>
        /// A WPF element, and WPF elements can only be accessed from the thread that created them.
        /// </summary>
        private StackPanel _tableXaml;





        private List<int> _multipleRefrigerantSelection;

        private SelectionListRowViewModel _nonPackSeelctedModel;




        private decimal _minimumCapacity;
        private decimal _requiredCapacityMax;
        private decimal _minimumCapacityMax;

        private decimal _numberOfCompressors;
        private decimal _numberOfModels;

        private PackViewModel _currentPack;

        private string _reqSelectionTitle;
        private string _packResultsTitle;

        private string _temperatureUnit;
        private string _tempDiffUnit;
        private string _pressureUnit;
        private string _capacityUnit;

        private MeasurementUnitViewModel _selectedUnits;

        private bool _isTranscritical;

        private string _location;

        private AnnualRunningCostViewModel _annualRunningCost;
        private AnnualRunningCostViewModel _annualRunningCostComparison;

        private decimal _dayElectricityCost;
        private decimal _nightElectricityCost;

        private CurrencyViewModel _selectedCurrency;

        private BitmapImage _daytimeLoadsDiagram;
        private BitmapImage _nighttimeLoadsDiagram;

        private bool _showComparison;

        private bool _useMinCondComparison;
        private bool _useEvapTempComparison;
        private bool _useSubcoolingComparison;
        private bool _useModelComparison;

        private decimal _comparisonMinCond;
        private decimal _comparisonEvapTemp;
        private decimal _comparisonSubcooling;

        private bool _useCustomLoads;

        private BaseModelViewModel _comparisonModel;
        private bool _systemView;

        private decimal _liquidLineTempRise;

        private bool _useUsefulSuperheat;
        private decimal _usefulSuperheat;

        private decimal _dischargeLinePd;
        private decimal _suctionLinePd;

        private bool _subcoolingIsNegative;

        private string _envelopeExportSize;

        private bool _showSoundData;

        private string _documentationUrl;
        private string _sparePartsUrl;
        private FlowDocument _obbemexToolDescription;
        private VersionStatusViewModel _versionStatus;

        #endregion Private Members

        #region Public Members
        /// <summary>
        /// The setter assigns the field directly and raises no PropertyChanged, unlike the other
        /// properties here, so a bound control shows a new value only when it re-reads the property
        /// for another reason.
        /// </summary>
        public bool SoundDataVisible
        {
            get
            {
                return _soundDataVisible;
            }

            set
            {
                _soundDataVisible = value;
            }

        }

        public string UpdateTime
        {
            get { return _updateTime; }
            set { SetProperty(ref _updateTime, value, "UpdateTime"); }
        }

        public bool AllowUpdates
        {
            // Compares the configuration value with "true" by exact, case-sensitive string
            // equality, so "True", "1" or a missing setting all yield false; the setting is read
            // again on every access.
            get { return SelectConfiguration.Config.GetSetting("AllowUpdates") == "true"; }
        }

        /// <summary>
        /// Checks the file system on every read for a help PDF named after the stored language
        /// code, under LocalisedFiles\Help in the application's base directory. The base directory
        /// is joined with no added separator, so the path relies on it ending with one. Because the
        /// file name follows the language setting, SelectedLanguage's setter raises HelpEnabled
        /// after a language change.
        /// </summary>
        public bool HelpEnabled => File.Exists(
            $"{AppDomain.CurrentDomain.BaseDirectory}LocalisedFiles\\Help\\{Properties.Settings.Default.Language}.pdf");

        public bool EvapPressureEnabled
        {
            get { return _evapPressureEnabled; }
            set { SetProperty(ref _evapPressureEnabled, value, "EvapPressureEnabled"); }
        }

        /// <summary>
        /// Writes arriving while _loadingInProgress is true are discarded, not deferred, so the
        /// value keeps whatever it held before the load started.
        /// </summary>
        public bool ModelUpdated
        {
            get
            {
                return _modelUpdated;
            }

            set
            {
                // When an ARC is first loaded it triggers the load mode selection calculation which
                // sets all of the items to tru, this was causing ARC to delete all of the saved models
                if (!_loadingInProgress)
                {
                    _modelUpdated = value;
                }
            }
        }

        public string LastSaveDirectory { get; set; }

        /// <summary>
        /// Backed by the application's user settings rather than a field, and each assignment saves
        /// the settings at once, so the location survives a restart. CurrentProjectHasSaveLocation
        /// is raised as well because it is derived from this value.
        /// </summary>
        public string CurrentFileSaveLocation
        {
            get { return Properties.Settings.Default.CurrentSaveLocation; }
            set
            {
                Properties.Settings.Default.CurrentSaveLocation = value;
                Properties.Settings.Default.Save();
                this.RaisePropertyChanged("CurrentFileSaveLocation");
                this.RaisePropertyChanged("CurrentProjectHasSaveLocation");
            }
        }

        /// <summary>
        /// A null or empty location counts as no save location.
        /// </summary>
        public bool CurrentProjectHasSaveLocation
        {
            get { return !string.IsNullOrEmpty(CurrentFileSaveLocation); }
        }

        public UserDetailsViewModel UserDetails
        {
            get { return _userDetails; }
            set { SetProperty(ref _userDetails, value, "UserDetails"); }
        }

        public ProjectDetailsViewModel ProjectDetails
        {
            get { return _projectDetails; }
            set { SetProperty(ref _projectDetails, value, "ProjectDetails"); }
        }

        public string SpeedLabel
        {
            get { return _speedLabel; }
            set { SetProperty(ref _speedLabel, value, "SpeedLabel"); }
        }

        public string FamiliesTitle
        {
            get { return _familiesTitle; }
            set { SetProperty(ref _familiesTitle, value, "FamiliesTitle"); }
        }

        public string ConditionsTitle
        {
            get { return _conditionsTitle; }
            set { SetProperty(ref _conditionsTitle, value, "ConditionsTitle"); }
        }

        public string DisplayTitle
        {
            get { return _displayTitle; }
            set { SetProperty(ref _displayTitle, value, "DisplayTitle"); }
        }

        public ObservableCollection<RecentFile> RecentFiles { get; set; }

        public ObservableCollection<LanguageViewModel> Languages { get; set; }

        /// <summary>
        /// The getter matches the stored language code against each item's Code with ordinal string
        /// equality. If nothing matches, it falls back to the first language, and it returns null
        /// when Languages is empty. Languages must be assigned before the first read, since
        /// FirstOrDefault throws on a null source.
        /// </summary>
        public LanguageViewModel SelectedLanguage
        {
            get
            {
                var code = Properties.Settings.Default.Language;

                return Languages.FirstOrDefault(x => string.Equals(code, x.Code)) ??
                       Languages.FirstOrDefault();
            }

            set
            {
                // Choosing the language that is already stored does nothing, not even raising
                // notifications. value must not be null, because its Code is read first.
                if (value.Code != Properties.Settings.Default.Language)
                {
                    // The setting is saved before SetDecimalSeparatorFromLanguage runs because
                    // that call reads SelectedLanguage again, and the getter resolves it from the
                    // stored setting. Saving later would hand it the previous language code.
                    Properties.Settings.Default.Language = value.Code;
                    Properties.Settings.Default.Save();
                    // The translator and decimal separator are switched first. Bound views are
                    // then told to re-read the language and help availability, and StatusUpdated
                    // runs with the new language already in effect.
                    LanguageTranslator.CurrentLanguage = value.Code;
                    SetDecimalSeparatorFromLanguage(SelectedLanguage.Code);

                    this.RaisePropertyChanged("SelectedLanguage");
                    this.RaisePropertyChanged("HelpEnabled");

                    StatusUpdated();

                    // The tool description is rebuilt for the new language only while the
                    // component view is showing.
                    if (IsComponentView)
                    {
                        SetObbemexToolDescription();
                    }
                }
            }
        }

        /// <summary>
        /// Takes the first culture, among all cultures .NET lists, whose two-letter ISO language
        /// name equals the code, and uses that culture's number decimal separator. It falls back to
        /// "." when no culture matches. Several cultures can share one language, so the result
        /// depends on which of them the enumeration yields first.
        /// </summary>
        private void SetDecimalSeparatorFromLanguage(string code)
        {
            var currentCulture = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(c => c.TwoLetterISOLanguageName == code);
            DecimalSeparator = currentCulture != null ? currentCulture.NumberFormat.NumberDecimalSeparator : ".";
        }

        public string DecimalSeparator
        {
            get
            {
                return _decimalSeparator;
            }
            // The factory copy is updated before this property, and only when ViewModelFactory is
            // already assigned; otherwise only this view model's value changes.
            set
            {
                if (ViewModelFactory != null)
                {
                    ViewModelFactory.DecimalSeparator = value;
                }

                SetProperty(ref _decimalSeparator, value, "DecimalSeparator");
            }
        }

        /// <summary>
        /// Both are fixed at false, so anything bound to them stays off.
        /// </summary>
        public bool CompetitorFamiliesAvailable => false;

        public bool OtherFamiliesAvailable => false;

        /// <summary>
        /// ViewMode.NotSet is never returned. On the first read the mode is taken from
        /// IsCondensingUnitView and cached, so a project loaded with the condensing unit flag opens
        /// in that view.
        /// </summary>
        public ViewMode View
        {
            get
            {
                if (_view == ViewMode.NotSet)
                {
                    _view = IsCondensingUnitView ? ViewMode.CondensingUnits : ViewMode.Compressors;
                }

                return _view;
            }

            set
            {
                // After the mode is stored, only the CondensingUnits and Compressors cases also
                // set IsCondensingUnitView, which can persist the flag and rebuild conditions and
                // families. Any other mode, such as Components, leaves that flag as it was.
                SetProperty(ref _view, value, "View");

                switch (value)
                {
                    case ViewMode.CondensingUnits:
                        IsCondensingUnitView = true;
                        break;
                    case ViewMode.Compressors:
                        IsCondensingUnitView = false;
                        break;
                }

                // Every property whose getter depends on the view mode is raised here, whether or
                // not the mode actually changed.
                this.RaisePropertyChanged("IsComponentView");
                this.RaisePropertyChanged("FamiliesTabSelectedIndex");
                this.RaisePropertyChanged("ShowCompressorView");
                this.RaisePropertyChanged("ShowSystemDiagram");
                this.RaisePropertyChanged("ShowTranscritOpConds");
                this.RaisePropertyChanged("SelectedBaseModel");
                this.RaisePropertyChanged("ResultsAreVisible");
                this.RaisePropertyChanged("PolynomialsExportAvailable");
                this.RaisePropertyChanged("ARCVisible");
            }
        }

        public bool IsComponentView
        {
            get { return View == ViewMode.Components; }
        }

        public bool IsCondensingUnitView
        {
            get
            {
                return _isCondensingUnitView;
            }

            set
            {
                // Captured before SetProperty because afterwards the field already holds the new
                // value and the comparison would always find them equal.
                var viewChanged = _isCondensingUnitView != value;

                SetProperty(ref _isCondensingUnitView, value, "IsCondensingUnitView");
                // These dependent properties are raised even when the value is unchanged.
                this.RaisePropertyChanged("IsCompressorView");
                this.RaisePropertyChanged("IsCompressorOrHlr");
                this.RaisePropertyChanged("FamiliesTabSelectedIndex");
                this.RaisePropertyChanged("ShowTranscritOpConds");
                this.RaisePropertyChanged("ShowSystemDiagram");
                this.RaisePropertyChanged("PolynomialsExportAvailable");

                // Outside loading, the flag is stored against the current user's project and
                // conditions and families are rebuilt, even if the value did not change, so
                // UserDetails must be set by then. During loading neither happens, which lets
                // loading code restore the flag without writing it back.
                if (!_loadingInProgress)
                {
                    ProjectManager.SetCurrentProjectCondensingUnitView(UserDetails.UserId, value);
                    SetupConditionsAndFamilies(true);
                }

                // Panel titles are refreshed only on a real change, and only while the annual
                // running cost is shown.
                if (viewChanged && ShowAnnualRunningCost)
                {
                    SetupPanelTitles();
                }
            }
        }

        /// <summary>
        /// The inverse of IsCondensingUnitView; assigning it goes through that setter, so all of
        /// its notifications and side effects apply.
        /// </summary>
        public bool IsCompressorView
        {
            get { return !_isCondensingUnitView; }
            set { IsCondensingUnitView = !value; }
        }

        /// <summary>
        /// True in the compressor view. In the condensing unit view it is true only when a base
        /// model is selected and that model is flagged HLR.
        /// </summary>
        public bool IsCompressorOrHlr
        {
            get
            {
                return !_isCondensingUnitView ||
                       (SelectedBaseModel != null && SelectedBaseModel.BaseModel.IsHLR);
            }
        }

        /// <summary>
        /// Maps the view mode to a zero-based tab index by subtracting one from its underlying
        /// value, with a floor of zero. For example, a mode whose value is 3 selects tab 2, and a
        /// mode whose value is 0 also selects tab 0. The setter adds one back, so picking tab 2
        /// sets the mode with value 3 through View's setter and all of its side effects.
        /// </summary>
        public int FamiliesTabSelectedIndex
        {
            get { return (int)View > 0 ? (int)View - 1 : 0; }
            set { View = (ViewMode)(value + 1); }
        }

        /// <summary>
        /// These family lists are plain auto-properties that raise no change notification, so
        /// replacing a list does not by itself refresh the bindings on it.
        /// </summary>
        public IEnumerable<IFamilyViewModel> ScrollRefrigerationFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> ScrollAirConFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> ScrollHeatingFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> ScrollCompetitorFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> ScrollOtherFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> SemiHermeticStreamFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> SemiHermeticValrerixFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> SemiHermeticSCFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> SemiHermeticPreviousGenFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> SemiHermeticCompetitorFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> SemiHermeticOtherFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> UnitScrollIndoorFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> UnitScrollHLRFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> UnitScrollOtherFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> UnitEazyCoolOutdoorFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> UnitEazyCoolOutdoorNetworkFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> UnitEazyCoolOtherFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> UnitSemiIndoorFamilies { get; set; }

        public IEnumerable<IFamilyViewModel> UnitSemiOtherFamilies { get; set; }

        /// <summary>
        /// The two top-level group flags notify and call StatusUpdated, but they do not change any
        /// of their sub-group flags.
        /// </summary>
        public bool ShowScrolls
        {
            get { return _showScrolls; }
            set
            {
                SetProperty(ref _showScrolls, value, "ShowScrolls");
                StatusUpdated();
            }
        }

        public bool ShowSemiHermetics
        {
            get { return _showSemiHermetics; }
            set
            {
                SetProperty(ref _showSemiHermetics, value, "ShowSemiHermetics");
                StatusUpdated();
            }
        }

        /// <summary>
        /// Setting any scroll sub-group flag, whether on or off, also sets ShowScrolls to true
        /// unless a load is in progress. _loadingInProgress is raised around that nested
        /// assignment, so code reached from ShowScrolls's setter sees a load in progress, and is
        /// cleared afterwards. StatusUpdated therefore runs twice: once through ShowScrolls and
        /// once here.
        /// </summary>
        public bool ShowScrollAirCon
        {
            get { return _showScrollAirCon; }
            set
            {
                SetProperty(ref _showScrollAirCon, value, "ShowScrollAirCon");
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    ShowScrolls = true;
                    _loadingInProgress = false;
                }

                StatusUpdated();
            }
        }

        public bool ShowScrollRefrigeration
        {
            get { return _showScrollRefrigeration; }
            set
            {
                SetProperty(ref _showScrollRefrigeration, value, "ShowScrollRefrigeration");
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    ShowScrolls = true;
                    _loadingInProgress = false;
                }

                StatusUpdated();
            }
        }

        public bool ShowScrollHeating
        {
            get { return _showScrollHeating; }
            set
            {
                SetProperty(ref _showScrollHeating, value, "ShowScrollHeating");
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    ShowScrolls = true;
                    _loadingInProgress = false;
                }

                StatusUpdated();
            }
        }

        public bool ShowScrollCompetitors
        {
            get { return _showScrollCompetitors; }
            set
            {
                SetProperty(ref _showScrollCompetitors, value, "ShowScrollCompetitors");
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    ShowScrolls = true;
                    _loadingInProgress = false;
                }

                StatusUpdated();
            }
        }

        public bool ShowScrollOthers
        {
            get { return _showScrollOthers; }
            set
            {
                SetProperty(ref _showScrollOthers, value, "ShowScrollOthers");
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    ShowScrolls = true;
                    _loadingInProgress = false;
                }

                StatusUpdated();
            }
        }

        /// <summary>
        /// The semi-hermetic sub-group flags follow the same pattern as the scroll ones, forcing
        /// ShowSemiHermetics to true instead of ShowScrolls.
        /// </summary>
        public bool ShowSemiHermeticStream
        {
            get { return _showSemiHermeticStream; }
            set
            {
                SetProperty(ref _showSemiHermeticStream, value, "ShowSemiHermeticStream");
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    ShowSemiHermetics = true;
                    _loadingInProgress = false;
                }

                StatusUpdated();
            }
        }

        public bool ShowSemiHermeticValrerix
        {
            get { return _showSemiHermeticValrerix; }
            set
            {
                SetProperty(ref _showSemiHermeticValrerix, value, "ShowSemiHermeticValrerix");
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    ShowSemiHermetics = true;
                    _loadingInProgress = false;
                }

                StatusUpdated();
            }
        }

        public bool ShowSemiHermeticSC
        {
            get { return _showSemiHermeticSC; }
            set
            {
                SetProperty(ref _showSemiHermeticSC, value, "ShowSemiHermeticSC");
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    ShowSemiHermetics = true;
                    _loadingInProgress = false;
                }

                StatusUpdated();
            }
        }

        public bool ShowSemiHermeticPreviousGen
        {
            get { return _showSemiHermeticPreviousGen; }
            set
            {
                SetProperty(ref _showSemiHermeticPreviousGen, value, "ShowSemiHermeticPreviousGen");
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    ShowSemiHermetics = true;
                    _loadingInProgress = false;
                }

                StatusUpdated();
            }
        }

        public bool ShowSemiHermeticCompetitors
        {
            get { return _showSemiHermeticCompetitors; }
            set
            {
                SetProperty(ref _showSemiHermeticCompetitors, value, "ShowSemiHermeticCompetitors");
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    ShowSemiHermetics = true;
                    _loadingInProgress = false;
                }

                StatusUpdated();
            }
        }

        public bool ShowSemiHermeticOthers
        {
            get { return _showSemiHermeticOthers; }
            set
            {
                SetProperty(ref _showSemiHermeticOthers, value, "ShowSemiHermeticOthers");
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    ShowSemiHermetics = true;
                    _loadingInProgress = false;
                }

                StatusUpdated();
            }
        }

        /// <summary>
        /// Fixed at false, like the availability flags above.
        /// </summary>
        public bool AllowCompetitors => false;

        public bool AllowOthers => false;

        /// <summary>
        /// The unit family flags only notify and call StatusUpdated; unlike the compressor
        /// sub-group flags, they never switch on a parent group flag.
        /// </summary>
        public bool ShowUnitScrollFamilies
        {
            get { return _showUnitScrollFamilies; }
            set
            {
                SetProperty(ref _showUnitScrollFamilies, value, "ShowUnitScrollFamilies");
                StatusUpdated();
            }
        }

        public bool ShowUnitEasyCoolFamilies
        {
            get { return _showUnitEasyCoolFamilies; }
            set
            {
                SetProperty(ref _showUnitEasyCoolFamilies, value, "ShowUnitEasyCoolFamilies");
                StatusUpdated();
            }
        }

        public bool ShowUnitDwmFamilies
        {
            get { return _showUnitDwmFamilies; }
            set
            {
                SetProperty(ref _showUnitDwmFamilies, value, "ShowUnitDwmFamilies");
                StatusUpdated();
            }
        }

        public bool ShowUnitScrollIndoor
        {
            get { return _showUnitScrollIndoor; }
            set
            {
                SetProperty(ref _showUnitScrollIndoor, value, "ShowUnitScrollIndoor");
                StatusUpdated();
            }
        }

        public bool ShowUnitScrollHLR
        {
            get { return _showUnitScrollHLR; }
            set
            {
                SetProperty(ref _showUnitScrollHLR, value, "ShowUnitScrollHLR");
                StatusUpdated();
            }
        }

        public bool ShowUnitScrollOther
        {
            get { return _showUnitScrollOther; }
            set
            {
                SetProperty(ref _showUnitScrollOther, value, "ShowUnitScrollOther");
                StatusUpdated();
            }
        }

        public bool ShowUnitEazyCoolOutdoor
        {
            get { return _showUnitEazyCoolOutdoor; }
            set
            {
                SetProperty(ref _showUnitEazyCoolOutdoor, value, "ShowUnitEazyCoolOutdoor");
                StatusUpdated();
            }
        }

        public bool ShowUnitEazyCoolOutdoorNetwork
        {
            get { return _showUnitEazyCoolOutdoorNetwork; }
            set
            {
                SetProperty(ref _showUnitEazyCoolOutdoorNetwork, value, "ShowUnitEazyCoolOutdoorNetwork");
                StatusUpdated();
            }
        }

        public bool ShowUnitEazyCoolOther
        {
            get { return _showUnitEazyCoolOther; }
            set
            {
                SetProperty(ref _showUnitEazyCoolOther, value, "ShowUnitEazyCoolOther");
                StatusUpdated();
            }
        }

        public bool ShowUnitSemiIndoor
        {
            get { return _showUnitSemiIndoor; }
            set
            {
                SetProperty(ref _showUnitSemiIndoor, value, "ShowUnitSemiIndoor");
                StatusUpdated();
            }
        }

        public bool ShowUnitSemiOther
        {
            get { return _showUnitSemiOther; }
            set
            {
                SetProperty(ref _showUnitSemiOther, value, "ShowUnitSemiOther");
                StatusUpdated();
            }
        }

        public IEnumerable<ICustomFamilyViewModel> CustomFamilies { get; set; }

        public bool ShowCustomFamilies
        {
            get { return _showCustomFamilies; }
            set
            {
                SetProperty(ref _showCustomFamilies, value, "ShowCustomFamilies");
                StatusUpdated();
            }
        }

        /// <summary>
        /// Enumerates CustomFamilies on every read, so the property must be assigned first; an
        /// empty sequence gives false.
        /// </summary>
        public bool CustomFamiliesAvailable
        {
            get { return CustomFamilies.Any(); }
        }

        public IEnumerable<IRefrigerantListItem> RefrigerantList { get; set; }

        /// <summary>
        /// True when at least two refrigerants are selected, and Take(2) stops the scan at the
        /// second selected item. For example, three selected items give a count of 2, so the column
        /// shows; one selected item gives 1, so it does not. RefrigerantList must be assigned
        /// before this is read.
        /// </summary>
        public bool ShowRefrigerantColumn
        {
            get { return RefrigerantList.Where(r => r.IsSelected).Take(2).Count() > 1; }
        }

        public string RefrigerantText
        {
            get { return _refrigerantText; }
            set { SetProperty(ref _refrigerantText, value, "RefrigerantText"); }
        }

        #endregion Public Members

        #region Protected Members

        /// <summary>
        /// The service properties have private setters, so only code inside this class can assign
        /// them.
        /// </summary>
        protected IProjectManager ProjectManager { get; private set; }

        protected IUserManager UserManager { get; private set; }

        /// <summary>
        /// The only public service here; DecimalSeparator's setter pushes each new separator into
        /// it.
        /// </summary>
        public IViewModelFactory ViewModelFactory { get; private set; }

        protected ILanguageProvider LanguageTranslator { get; private set; }

        protected IProjectFileStoreManager ProjectFileStoreManager { get; private set; }

        protected IEnvelopeBitmapGenerator EnvelopeBitmapGenerator { get; private set; }

        protected IAnnualRunningCostBitmapGenerator AnnualRunningCostBitampGenerator { get; private set; }

        protected IVersionManager VersionManager { get; private set; }

        protected Dictionary<string, string> ErrorColour { get; private set; }

        protected Dictionary<string, string> TableTextColour { get; private set; }

        #region Xaml Rows Factory

        /// <summary>
        /// The region markers around this property do not match: the #region says Xaml Rows Factory
        /// but its #endregion says Rows.
        /// </summary>
        protected XamlFactory XamlFactory { get; private set; }

        #endregion Rows

        protected FileCache CachedFiles { get; private set; }

        #region Custom Data

        protected ICustomDataManager CustomDataManager { get; private set; }

        #endregion Custom Data

        #endregion Protected Members
    }
}
