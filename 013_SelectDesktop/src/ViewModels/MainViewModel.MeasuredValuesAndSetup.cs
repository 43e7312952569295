/*
 * Holds the bindable state behind the main window's units, running-cost, comparison, system-view,
 * export and key-status panels, and builds and initialises the view model. Each property stores
 * its value through BindableBase.SetProperty, and many setters then call StatusUpdated so that an
 * edited input sets off a new update pass. Computed properties such as ARCVisible,
 * CalculatedNightLoad and the URL availability flags have no setters, so the setters of the values
 * they read announce them by name. The constructor builds shared services and empty collections.
 * Initialise or Reload then fills them from the current project and user settings. While
 * SetupConditionsAndFamilies runs, it sets _loadingInProgress so that the SystemView setter only
 * stores its value.
 */
using DevExpress.Mvvm;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.SelectObjects;
using SelectBusiness.ViewModels;
using SelectDesktop.Properties;
using SelectDesktop.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.Imaging;

namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {
        #region --- Measured Values ---

        private decimal _maxSpeed = 70M;

        /// <summary>
        /// SetProperty stores the value and raises PropertyChanged under the given name only when
        /// the new value differs from the old one. The name string must match the property name
        /// exactly, or bound controls will not refresh.
        /// </summary>
        public decimal MinimumCapacity
        {
            get
            {
                return _minimumCapacity;
            }
            set
            {
                SetProperty(ref _minimumCapacity, value, "MinimumCapacity");
            }
        }

        public decimal RequiredCapacityMax
        {
            get
            {
                return _requiredCapacityMax;
            }
            set
            {
                SetProperty(ref _requiredCapacityMax, value, "RequiredCapacityMax");
            }
        }

        public decimal MinimumCapacityMax
        {
            get
            {
                return _minimumCapacityMax;
            }
            set
            {
                SetProperty(ref _minimumCapacityMax, value, "MinimumCapacityMax");
            }
        }

        public decimal NumberOfCompressors
        {
            get
            {
                return _numberOfCompressors;
            }
            set
            {
                SetProperty(ref _numberOfCompressors, value, "NumberOfCompressors");
            }
        }

        public decimal NumberOfModels
        {
            get
            {
                return _numberOfModels;
            }
            set
            {
                SetProperty(ref _numberOfModels, value, "NumberOfModels");
            }
        }

        public PackViewModel CurrentPack
        {
            get
            {
                return _currentPack;
            }
            set
            {
                SetProperty(ref _currentPack, value, "CurrentPack");
            }
        }

        /// <summary>
        /// Title on the required panel showing select results.
        /// </summary>
        public string ReqSelectionTitle
        {
            get
            {
                return _reqSelectionTitle;
            }
            set
            {
                SetProperty(ref _reqSelectionTitle, value, "ReqSelectionTitle");
            }
        }

        /// <summary>
        /// Title on the required condensing panel showing pack results.
        /// </summary>
        public string PackResultsTitle
        {
            get
            {
                return _packResultsTitle;
            }
            set
            {
                SetProperty(ref _packResultsTitle, value, "PackResultsTitle");
            }
        }

        /// <summary>
        /// Unit of measurement to use for temperature
        /// </summary>
        public string TemperatureUnit
        {
            get
            {
                return _temperatureUnit;
            }
            set
            {
                SetProperty(ref _temperatureUnit, value, "TemperatureUnit");
            }
        }

        /// <summary>
        /// Unit of measurement to use when specifying temperature difference
        /// </summary>
        public string TempDiffUnit
        {
            get
            {
                return _tempDiffUnit;
            }
            set
            {
                SetProperty(ref _tempDiffUnit, value, "TempDiffUnit");
            }
        }

        /// <summary>
        /// Unit of measurement to use for pressure
        /// </summary>
        public string PressureUnit
        {
            get
            {
                return _pressureUnit;
            }
            set
            {
                SetProperty(ref _pressureUnit, value, "PressureUnit");
            }
        }

        /// <summary>
        /// Unit of measurement to use for capacity/power
        /// </summary>
        public string CapacityUnit
        {
            get
            {
                return _capacityUnit;
            }
            set
            {
                SetProperty(ref _capacityUnit, value, "CapacityUnit");
            }
        }

        /// <summary>
        /// Available units
        /// </summary>
        public ObservableCollection<MeasurementUnitViewModel> Units { get; set; }

        /// <summary>
        /// The measurement unit currently selected by the user.
        /// </summary>
        public MeasurementUnitViewModel SelectedUnits
        {
            get
            {
                return _selectedUnits;
            }
            set
            {
                // SetProperty may report no change, but the rest of this setter still runs every
                // time. The value must not be null, because its Units are read right after it is
                // stored.
                SetProperty(ref _selectedUnits, value, "SelectedUnits");
                // UnitsAreSI and ARCVisible are both computed from SelectedUnits, so they are
                // re-announced here, before SetMeasurementUnits applies the chosen unit system.
                RaisePropertyChanged("UnitsAreSI");
                RaisePropertyChanged("ARCVisible");
                SetMeasurementUnits(_selectedUnits.Units);
            }
        }

        /// <summary>
        /// Whether the transcritical check box is checked or not.
        /// </summary>
        public bool IsTranscritical
        {
            get
            {
                return _isTranscritical;
            }
            set
            {
                // ARCVisible, AllowAhriDataSheet and PolynomialsExportAvailable are announced
                // after every assignment, including one that did not change the value.
                SetProperty(ref _isTranscritical, value, "IsTranscritical");
                RaisePropertyChanged("ARCVisible");
                RaisePropertyChanged("AllowAhriDataSheet");
                RaisePropertyChanged("PolynomialsExportAvailable");
            }
        }

        /// <summary>
        /// True when the ARC panel is visible.
        /// </summary>
        public bool ARCVisible
        {
            get
            {
                // The panel shows only when all three hold. For example, SI units with
                // transcritical checked give false, whatever the results state. In this part of
                // the class, only the SelectedUnits and IsTranscritical setters re-announce this
                // property.
                return UnitsAreSI && !IsTranscritical && ResultsAreVisible;
            }
        }

        /// <summary>
        /// True if the SI units are selected.
        /// </summary>
        public bool UnitsAreSI
        {
            get
            {
                // Returns false, rather than throwing, when no unit system has been selected yet.
                return SelectedUnits != null && SelectedUnits.Units == MeasurementUnits.SI;
            }
        }

        /// <summary>
        /// Available locations that can be used for conditions.
        /// </summary>
        public ObservableCollection<string> Locations { get; set; }

        /// <summary>
        /// The currently selected location.
        /// </summary>
        public string Location
        {
            get
            {
                return _location;
            }
            set
            {
                // Like the other condition inputs below, this setter calls StatusUpdated even when
                // the assigned value equals the stored one.
                SetProperty(ref _location, value, "Location");
                StatusUpdated();
            }
        }

        /// <summary>
        /// The condenser ambient temperature assumed.
        /// </summary>
        public decimal CondAboveAmbient
        {
            get
            {
                return _condAboveAmbient;
            }
            set
            {
                SetProperty(ref _condAboveAmbient, value, "CondAboveAmbient");
                StatusUpdated();
            }
        }

        /// <summary>
        /// The minimum condensing temperature assumed.
        /// </summary>
        public decimal MinCond
        {
            get
            {
                return _minCond;
            }
            set
            {
                SetProperty(ref _minCond, value, "MinCond");
                StatusUpdated();
            }
        }

        /// <summary>
        /// These are the starting values for the condensing-above-ambient and minimum condensing
        /// inputs: 5 and 25.
        /// </summary>
        private decimal _condAboveAmbient = 5M;

        private decimal _minCond = 25M;

        /// <summary>
        /// The daytime load percentage.
        /// </summary>
        public decimal DayLoad
        {
            get
            {
                return _dayLoad;
            }
            set
            {
                // CalculatedNightLoad reads both DayLoad and NightLoad, so each of those setters
                // re-announces it before calling StatusUpdated.
                SetProperty(ref _dayLoad, value, "DayLoad");
                RaisePropertyChanged("CalculatedNightLoad");
                StatusUpdated();
            }
        }

        /// <summary>
        /// The night time condensing load percentage.
        /// </summary>
        public decimal NightLoad
        {
            get
            {
                return _nightLoad;
            }
            set
            {
                SetProperty(ref _nightLoad, value, "NightLoad");
                RaisePropertyChanged("CalculatedNightLoad");
                StatusUpdated();
            }
        }

        /// <summary>
        /// The night time capacity load percentage
        /// </summary>
        public string CalculatedNightLoad
        {
            get
            {
                // NightLoad is a percentage applied to DayLoad, formatted to one decimal place in
                // the current culture. With the defaults, 5 × (66.7 / 100) = 3.335, which shows as
                // "3.3". With 80 and 50, the result is "40.0".
                return (DayLoad * (NightLoad / 100M)).ToString("N1");
            }
        }

        /// <summary>
        /// These are the starting values for DayLoad and NightLoad, 5 and 66.7. They give the
        /// CalculatedNightLoad example above.
        /// </summary>
        private decimal _dayLoad = 5M;

        private decimal _nightLoad = 66.7M;

        public AnnualRunningCostViewModel AnnualRunningCost
        {
            get
            {
                return _annualRunningCost;
            }
            set
            {
                // Both running-cost view models are plain notifying properties. Nothing in this
                // part of the class calls StatusUpdated when they are replaced.
                SetProperty(ref _annualRunningCost, value, "AnnualRunningCost");
            }
        }

        public AnnualRunningCostViewModel AnnualRunningCostComparison
        {
            get
            {
                return _annualRunningCostComparison;
            }
            set
            {
                SetProperty(ref _annualRunningCostComparison, value, "AnnualRunningCostComparison");
            }
        }

        /// <summary>
        /// Cost per kilowatt hour during the day.
        /// </summary>
        public decimal DayElectricityCost
        {
            get
            {
                return _dayElectricityCost;
            }
            set
            {
                SetProperty(ref _dayElectricityCost, value, "DayElectricityCost");
                StatusUpdated();
            }
        }

        /// <summary>
        /// Cost per kilowatt hour at night.
        /// </summary>
        public decimal NightElectricityCost
        {
            get
            {
                return _nightElectricityCost;
            }
            set
            {
                SetProperty(ref _nightElectricityCost, value, "NightElectricityCost");
                StatusUpdated();
            }
        }

        /// <summary>
        /// The currencies available for the annual cost.
        /// </summary>
        public ObservableCollection<CurrencyViewModel> Currencies { get; set; }

        /// <summary>
        /// The currency selected by the user.
        /// </summary>
        public CurrencyViewModel SelectedCurrency
        {
            get
            {
                return _selectedCurrency;
            }
            set
            {
                // A change of currency calls StatusUpdated, the same way the electricity cost
                // inputs do.
                SetProperty(ref _selectedCurrency, value, "SelectedCurrency");
                StatusUpdated();
            }
        }

        /// <summary>
        /// A diagram describing the fraction of the day the chiller is switched on or off. 
        /// </summary>
        public BitmapImage DaytimeLoadsDiagram
        {
            get
            {
                return _daytimeLoadsDiagram;
            }
            set
            {
                SetProperty(ref _daytimeLoadsDiagram, value, "DaytimeLoadsDiagram");
            }
        }

        /// <summary>
        /// A diagram describing the fraction of the day the chiller is switched on or off. 
        /// </summary>
        public BitmapImage NighttimeLoadsDiagram
        {
            get
            {
                return _nighttimeLoadsDiagram;
            }
            set
            {
                SetProperty(ref _nighttimeLoadsDiagram, value, "NighttimeLoadsDiagram");
            }
        }

        public bool ShowMultipleRefrigerants
        {
            get
            {
                // ShowMultipleRefrigerants and ShowSingleRefrigerant are exact opposites derived
                // from ShowPack. Neither has a setter, so they update only when the ShowPack
                // change is announced under their names.
                return !ShowPack;
            }
        }

        public bool ShowSingleRefrigerant
        {
            get
            {
                return ShowPack;
            }
        }

        public bool ShowComparison
        {
            get
            {
                return _showComparison;
            }
            set
            {
                SetProperty(ref _showComparison, value, "ShowComparison");
                StatusUpdated();
            }
        }

        /// <summary>
        /// If true, compare results to the values entered, otherwise it is based on current min cond.
        /// </summary>
        public bool UseMinCondComparison
        {
            get
            {
                return _useMinCondComparison;
            }
            set
            {
                SetProperty(ref _useMinCondComparison, value, "UseMinCondComparison");
                // When comparison is switched off, the comparison value is reset to the current
                // MinCond. The ComparisonMinCond setter then calls StatusUpdated. When it is
                // switched on, StatusUpdated is called directly. Either way the update runs
                // exactly once.
                if (!value)
                {
                    ComparisonMinCond = MinCond;
                }
                else
                {
                    StatusUpdated();
                }
            }
        }

        /// <summary>
        /// If true, compare results to the values entered, otherwise it is based on current evap temp.
        /// </summary>
        public bool UseEvapTempComparison
        {
            get
            {
                return _useEvapTempComparison;
            }
            set
            {
                SetProperty(ref _useEvapTempComparison, value, "UseEvapTempComparison");
                // This follows the same pattern as UseMinCondComparison. Turning it off copies
                // EvaporatingTemperature into ComparisonEvapTemp, whose setter calls
                // StatusUpdated.
                if (!value)
                {
                    ComparisonEvapTemp = EvaporatingTemperature;
                }
                else
                {
                    StatusUpdated();
                }
            }
        }

        /// <summary>
        /// If true, compare results to the values entered, otherwise it is based on current subcooling.
        /// </summary>
        public bool UseSubcoolingComparison
        {
            get
            {
                return _useSubcoolingComparison;
            }
            set
            {
                SetProperty(ref _useSubcoolingComparison, value, "UseSubcoolingComparison");
                // Turning this off copies Subcooling into ComparisonSubcooling, and that setter
                // calls StatusUpdated. Turning it on calls StatusUpdated directly.
                if (!value)
                {
                    ComparisonSubcooling = Subcooling;
                }
                else
                {
                    StatusUpdated();
                }
            }
        }

        public bool UseModelComparison
        {
            get
            {
                return _useModelComparison;
            }
            set
            {
                SetProperty(ref _useModelComparison, value, "UseModelComparison");
                // When switched off, this looks for the comparison model whose Index equals the
                // selected base model's Index and assigns the first match. That assignment calls
                // StatusUpdated through the ComparisonModel setter. If nothing matches,
                // ComparisonModel keeps its previous value and StatusUpdated is not called.
                // SelectedBaseModel must be non-null here.
                if (!value)
                {
                    foreach (BaseModelViewModel model in ComparisonModels)
                    {
                        if (model.Index == SelectedBaseModel.BaseModel.Index)
                        {
                            ComparisonModel = model;
                            break;
                        }
                    }
                }
                else
                {
                    StatusUpdated();
                }
            }
        }

        public decimal ComparisonMinCond
        {
            get
            {
                return _comparisonMinCond;
            }
            set
            {
                SetProperty(ref _comparisonMinCond, value, "ComparisonMinCond");
                StatusUpdated();
            }
        }

        public decimal ComparisonEvapTemp
        {
            get
            {
                return _comparisonEvapTemp;
            }
            set
            {
                SetProperty(ref _comparisonEvapTemp, value, "ComparisonEvapTemp");
                StatusUpdated();
            }
        }

        public decimal ComparisonSubcooling
        {
            get
            {
                return _comparisonSubcooling;
            }
            set
            {
                SetProperty(ref _comparisonSubcooling, value, "ComparisonSubcooling");
                StatusUpdated();
            }
        }

        public bool UseCustomLoads
        {
            get
            {
                return _useCustomLoads;
            }
            set
            {
                SetProperty(ref _useCustomLoads, value, "UseCustomLoads");
                StatusUpdated();
            }
        }

        /// <summary>
        /// This is declared as IEnumerable, but the constructor assigns an ObservableCollection of
        /// CustomLoadIntervalItem. It has no change notification of its own.
        /// </summary>
        public IEnumerable<ICustomLoadInterval> CustomLoadIntervals { get; set; }

        public ObservableCollection<BaseModelViewModel> ComparisonModels { get; set; }

        /// <summary>
        /// ComparisonModel is set either by the user or by UseModelComparison when comparison is
        /// turned off, which keeps it aligned with the selected base model.
        /// </summary>
        public BaseModelViewModel ComparisonModel
        {
            get
            {
                return _comparisonModel;
            }
            set
            {
                SetProperty(ref _comparisonModel, value, "ComparisonModel");
                StatusUpdated();
            }
        }

        public decimal LiquidLineTempRise
        {
            get
            {
                return _liquidLineTempRise;
            }
            set
            {
                SetProperty(ref _liquidLineTempRise, value, "LiquidLineTempRise");
                StatusUpdated();
            }
        }

        public bool SystemView
        {
            get
            {
                return _systemView;
            }
            set
            {
                SetProperty(ref _systemView, value, "SystemView");

                // During SetupConditionsAndFamilies, _loadingInProgress is true, so a value loaded
                // from project settings is only stored. Outside loading, turning SystemView on
                // calls StatusUpdated, and turning it off calls ClearSystemView(true) instead.
                if (!_loadingInProgress)
                {
                    if (value)
                    {
                        StatusUpdated();
                    }
                    else
                    {
                        ClearSystemView(true);
                    }
                }
            }
        }

        /// <summary>
        /// True if the user wishes to use the suction superheat as the useful superheat.
        /// </summary>
        public bool UseUsefulSuperheat
        {
            get
            {
                return _useUsefulSuperheat;
            }
            set
            {
                SetProperty(ref _useUsefulSuperheat, value, "UseUsefulSuperheat");
                // This is the reverse of the comparison toggles. Turning it on copies
                // SuctionSuperheat into UsefulSuperheat, whose setter calls StatusUpdated. Turning
                // it off keeps the current UsefulSuperheat and calls StatusUpdated directly.
                if (value)
                {
                    UsefulSuperheat = SuctionSuperheat;
                }
                else
                {
                    StatusUpdated();
                }
            }
        }

        /// <summary>
        /// The estimated superheat useful to the system, i.e. before the compressor
        /// </summary>
        public decimal UsefulSuperheat
        {
            get
            {
                return _usefulSuperheat;
            }
            set
            {
                SetProperty(ref _usefulSuperheat, value, "UsefulSuperheat");
                StatusUpdated();
            }
        }

        public decimal DischargeLinePd
        {
            get
            {
                return _dischargeLinePd;
            }
            set
            {
                SetProperty(ref _dischargeLinePd, value, "DischargeLinePd");
                StatusUpdated();
            }
        }

        public decimal SuctionLinePd
        {
            get
            {
                return _suctionLinePd;
            }
            set
            {
                SetProperty(ref _suctionLinePd, value, "SuctionLinePd");
                StatusUpdated();
            }
        }

        /// <summary>
        /// Unlike the condition inputs, this flag is only stored and announced. Setting it never
        /// calls StatusUpdated.
        /// </summary>
        public bool SubcoolingIsNegative
        {
            get
            {
                return _subcoolingIsNegative;
            }
            set
            {
                SetProperty(ref _subcoolingIsNegative, value, "SubcoolingIsNegative");
            }
        }

        /// <summary>
        /// Available sizes that the envelope export can be.
        /// </summary>
        public ObservableCollection<string> EnvelopeExportSizes { get; set; }

        /// <summary>
        /// Size of the envelope export.
        /// </summary>
        public string EnvelopeExportSize
        {
            get
            {
                return _envelopeExportSize;
            }
            set
            {
                SetProperty(ref _envelopeExportSize, value, "EnvelopeExportSize");
            }
        }

        /// <summary>
        /// Whether or not to show the models sound data.
        /// </summary>
        public bool ShowSoundData
        {
            get
            {
                return _showSoundData;
            }
            set
            {
                SetProperty(ref _showSoundData, value, "ShowSoundData");
            }
        }

        public string DocumentationUrl
        {
            get
            {
                return _documentationUrl;
            }
            set
            {
                SetProperty(ref _documentationUrl, value, "DocumentationUrl");
                // DocumentationUrlAvailable is computed from this URL, so it is re-announced on
                // every assignment.
                RaisePropertyChanged("DocumentationUrlAvailable");
            }
        }

        public bool DocumentationUrlAvailable
        {
            get
            {
                // Null, empty and whitespace-only URLs all count as unavailable.
                return !string.IsNullOrWhiteSpace(DocumentationUrl);
            }
        }

        public string SparePartsUrl
        {
            get
            {
                return _sparePartsUrl;
            }
            set
            {
                SetProperty(ref _sparePartsUrl, value, "SparePartsUrl");
                // RaisePropertiesChanged with a single name has the same effect as
                // RaisePropertyChanged for SparePartsUrlAvailable.
                RaisePropertiesChanged("SparePartsUrlAvailable");
            }

        }

        public bool SparePartsUrlAvailable
        {
            get
            {
                return !string.IsNullOrWhiteSpace(SparePartsUrl);
            }
        }

        public FlowDocument ObbemexToolDescription
        {
            get
            {
                return _obbemexToolDescription;
            }
            set
            {
                SetProperty(ref _obbemexToolDescription, value, "ObbemexToolDescription");
            }
        }

        public VersionStatusViewModel VersionStatus
        {
            get
            {
                return _versionStatus;
            }
            set
            {
                SetProperty(ref _versionStatus, value, "VersionStatus");
            }
        }

        public bool KeyAuthFailed
        {
            get
            {
                // Fails only when a key is required and either the key file is missing or the key
                // is invalid. For example, KeyRequired false gives false whatever the key file
                // state is. VersionStatus must be set first, which the constructor does.
                return VersionStatus.KeyRequired && (!VersionStatus.KeyFileExists || VersionStatus.IsInvalidKey);
            }
        }

        public bool KeyAuthPassed
        {
            get
            {
                return !KeyAuthFailed;
            }
        }

        #endregion //Measured Values

        #region --- Methods ---

        /// <summary>
        /// The same repository and SelectDataManager instances are passed into ProjectManager,
        /// ViewModelFactory, ProjectFileStoreManager and VersionManager, so they all work on one
        /// shared data source. Every collection is created empty here and is filled later by
        /// Initialise, Reload or the setup methods.
        /// </summary>
        public MainViewModel()
        {
            ISelectData selectData = FileReader.Concrete.SelectData.Instance;
            ISelectDataManager selectDataManager = new SelectDataManager(selectData);

            IProjectRepository projectRepository = new DataManager.Concrete.DesktopProjectRepository();
            IUserRepository userRepository = new DataManager.Concrete.DesktopUserRepository();
            ICustomDataRepository customDataRepository = new DataManager.Concrete.CustomDataFileRepository();

            // This must come before the ViewModelFactory is built, because the factory is given
            // DecimalSeparator at construction.
            SetDecimalSeparatorFromLanguage(Settings.Default.Language);

            ProjectManager = new ProjectManager(projectRepository, selectDataManager, customDataRepository);
            UserManager = new UserManager(userRepository);
            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            // Language data is reloaded before the data-file statuses are translated at the end of
            // the constructor.
            LanguageTranslator.ReloadLanguageData();
            ViewModelFactory = new ViewModelFactory(projectRepository, selectDataManager, userRepository,
                ProjectManager, customDataRepository, DecimalSeparator);

            ProjectFileStoreManager = new ProjectFileStoreManager(new DataManager.Concrete.ProjectFileStore(),
                projectRepository, ProjectManager);

            EnvelopeBitmapGenerator = new EnvelopeBitmapGenerator(ViewModelFactory);
            AnnualRunningCostBitampGenerator = new AnnualRunningCostBitmapGenerator(ViewModelFactory);

            VersionManager = new VersionManager(selectDataManager);

            // The colour sets are read before the XamlFactory is created, because the factory
            // receives both of them.
            ErrorColour = ColourProvider.GetErrorColours();
            TableTextColour = ColourProvider.GetTableTextColours();
            XamlFactory = new SelectDesktop.Tools.XamlFactory(LanguageTranslator, ErrorColour, TableTextColour);
            CachedFiles = new SelectDesktop.Tools.FileCache();
            CustomDataManager = new SelectBusiness.Concrete.CustomDataManager(customDataRepository);
            LastSaveDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            RefrigerantList = new ObservableCollection<RefrigerantListItem>();
            PackRefrigerants = new ObservableCollection<RefrigerantViewModel>();
            _multipleRefrigerantSelection = new List<int>();
            ComparisonModels = new ObservableCollection<BaseModelViewModel>();
            PowerSupplies = new ObservableCollection<PowerSupplyViewModel>();
            ModelsFilter = new ObservableCollection<string>();
            ErpFilter = new ObservableCollection<string>();
            ScrollRefrigerationFamilies = new ObservableCollection<FamilyOptionViewModel>();
            ScrollAirConFamilies = new ObservableCollection<FamilyOptionViewModel>();
            ScrollHeatingFamilies = new ObservableCollection<FamilyOptionViewModel>();
            ScrollCompetitorFamilies = new ObservableCollection<FamilyOptionViewModel>();
            ScrollOtherFamilies = new ObservableCollection<FamilyOptionViewModel>();
            SemiHermeticStreamFamilies = new ObservableCollection<FamilyOptionViewModel>();
            SemiHermeticValrerixFamilies = new ObservableCollection<FamilyOptionViewModel>();
            SemiHermeticSCFamilies = new ObservableCollection<FamilyOptionViewModel>();
            SemiHermeticPreviousGenFamilies = new ObservableCollection<FamilyOptionViewModel>();
            SemiHermeticCompetitorFamilies = new ObservableCollection<FamilyOptionViewModel>();
            SemiHermeticOtherFamilies = new ObservableCollection<FamilyOptionViewModel>();
            UnitScrollIndoorFamilies = new ObservableCollection<FamilyOptionViewModel>();
            UnitScrollHLRFamilies = new ObservableCollection<FamilyOptionViewModel>();
            UnitScrollOtherFamilies = new ObservableCollection<FamilyOptionViewModel>();
            UnitEazyCoolOutdoorFamilies = new ObservableCollection<FamilyOptionViewModel>();
            UnitEazyCoolOutdoorNetworkFamilies = new ObservableCollection<FamilyOptionViewModel>();
            UnitEazyCoolOtherFamilies = new ObservableCollection<FamilyOptionViewModel>();
            UnitSemiIndoorFamilies = new ObservableCollection<FamilyOptionViewModel>();
            UnitSemiOtherFamilies = new ObservableCollection<FamilyOptionViewModel>();
            Performance = new PerformanceViewModel();

            SelectionListRows = new ObservableCollection<SelectionListRowViewModel>();

            MotorCodes = new ObservableCollection<MotorCodeViewModel>();
            TableNames = new ObservableCollection<TableNameViewModel>();
            EnvelopeKeyItems = new ObservableCollection<DesktopEnvelopeKeyItemViewModel>();

            CustomFamilies = new ObservableCollection<CustomFamilyOptionViewModel>();
            Locations = new ObservableCollection<string>();
            Currencies = new ObservableCollection<CurrencyViewModel>();
            CustomLoadIntervals = new ObservableCollection<CustomLoadIntervalItem>();
            SelectionListSortColumn = -1;
            RecentFiles = new ObservableCollection<SelectDesktop.Tools.RecentFile>();

            EnvelopeExportSizes = new ObservableCollection<string>()
            {
                "640x480",
                "800x600",
                "1024x768",
            };

            // The default export size is the first entry, "640x480".
            EnvelopeExportSize = EnvelopeExportSizes[0];

            // Each file status text is replaced in place by its translation into the language
            // saved in settings.
            VersionStatus = ViewModelFactory.GetInvalidDataFileStatuses();

            foreach (FileStatusViewModel fsvm in VersionStatus.FileStatuses)
            {
                fsvm.Status = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, fsvm.Status);
            }

            // RecentFiles was created above, so it exists before it is refreshed.
            RefreshRecentFiles();
        }


        /// <summary>
        /// Creates a project for the given user and loads its details into the view model. It then
        /// clears the save location. ModelUpdated is reset last, so the newly loaded project starts
        /// out marked as unchanged.
        /// </summary>
        public void NewProject(Guid userId)
        {
            ProjectFileStoreManager.NewProject(userId);
            LoadProjectDetails();

            CurrentFileSaveLocation = string.Empty;
            ModelUpdated = false;
        }

        /// <summary>
        /// Setting all four *IsUpdated flags to true marks every condition group as changed before
        /// the first StatusUpdated call. Units are set up first, then conditions and families,
        /// languages, pack, running cost and titles. StatusUpdated runs once at the end, not after
        /// each step.
        /// </summary>
        public void Initialise()
        {
            CondIsUpdated = true;
            EvapIsUpdated = true;
            SuctionIsUpdated = true;
            SubcoolingOrLiqTempIsUpdated = true;
            SetupMeasurementUnits();

            SetupConditionsAndFamilies(true);
            SetupLanguages();
            SetupPack();
            SetupAnnualRunningCost();

            SetupPanelTitles();

            StatusUpdated();
            // IsCondensingUnitView was set from the project's condition settings by
            // SetupConditionsAndFamilies. Resetting ModelUpdated last leaves it false, whatever
            // the setup steps did to it.
            View = IsCondensingUnitView ? ViewMode.CondensingUnits : ViewMode.Compressors;
            ModelUpdated = false;
        }

        /// <summary>
        /// Unlike Initialise, this keeps the current units and languages. It hides the running-cost
        /// and pack panels before rebuilding conditions, families, pack, running cost and titles.
        /// </summary>
        public void Reload()
        {
            CondIsUpdated = true;
            EvapIsUpdated = true;
            SuctionIsUpdated = true;
            SubcoolingOrLiqTempIsUpdated = true;

            ShowAnnualRunningCost = false;
            ShowPack = false;

            SetupConditionsAndFamilies(true);
            SetupPack();
            SetupAnnualRunningCost();
            SetupPanelTitles();

            StatusUpdated();
            View = IsCondensingUnitView ? ViewMode.CondensingUnits : ViewMode.Compressors;
            ModelUpdated = false;
        }

        protected void SetupLanguages()
        {
            List<LanguageViewModel> languageData;
            languageData = LanguageTranslator.GetAvailableLanguages();

            ObservableCollection<LanguageViewModel> availableLanguages;
            availableLanguages = new ObservableCollection<LanguageViewModel>();
            // The factory's list is copied into a new ObservableCollection, and that collection
            // replaces Languages.
            foreach(LanguageViewModel lang in languageData)
            {
                availableLanguages.Add(lang);
            }

            Languages = availableLanguages;

            // SelectedLanguage changes only when a language with the code saved in settings is
            // found. Otherwise the previous selection is kept.
            LanguageViewModel LanguageVMFromCode = Languages.FirstOrDefault(l => l.Code == Settings.Default.Language);
            if (LanguageVMFromCode != null)
            {
                SelectedLanguage = LanguageVMFromCode;
            }

            // Languages is re-announced by name after the assignment.
            RaisePropertyChanged("Languages");

        }

        protected void SetupMeasurementUnits()
        {
            List<MeasurementUnitViewModel> unitData = ViewModelFactory.GetAvailableUnits();
            ObservableCollection<MeasurementUnitViewModel> availableUnits = new ObservableCollection<MeasurementUnitViewModel>();

            MeasurementUnitViewModel selectedUnits = null;
            foreach (MeasurementUnitViewModel ud in unitData)
            {
                availableUnits.Add(ud);

                // The loop does not stop at the first match. If several units share the user's
                // unit system, the last one wins. If none match, null is passed to SelectedUnits,
                // whose setter needs a non-null value.
                if (ud.Units == UserDetails.Units)
                {
                    selectedUnits = ud;
                }
            }

            Units = availableUnits;
            SelectedUnits = selectedUnits;
            // Units is an auto-property with no notification of its own, so the change has to be
            // raised here by name.
            RaisePropertiesChanged("Units");

        }

        public void SetupConditionsAndFamilies(bool setupFamilies)
        {
            // Stop the status update if setup conditions from model, which is only set when the app is loading/openning a new file.
            _loadingInProgress = true;
            // The flag stays set until the conditions have been applied, so that the SystemView
            // setter only stores values during loading.
            ConditionsSettingsViewModel conditionsSettings;
            conditionsSettings = ViewModelFactory.GetConditionsSettingsForCurrentProject(UserDetails.UserId);
            // IsCondensingUnitView is taken from the saved condition settings. Initialise and
            // Reload use it to choose the view mode.
            IsCondensingUnitView = conditionsSettings.IsCondensingUnitView;

            if (setupFamilies)
            {
                SetupFamilies(conditionsSettings);
            }

            SetupConditions(conditionsSettings);
            _loadingInProgress = false;
        }

        public void SetupFamilies(ConditionsSettingsViewModel conditionsSettings)
        {
            FamilySettingsViewModel settings = ViewModelFactory.GetFamilySettingsForCurrentProject(UserDetails.UserId);

            // The top-level scroll and semi-hermetic groups are always shown. Only their
            // sub-families follow the saved family settings.
            ShowScrolls = true;
            ShowSemiHermetics = true;

            // Scroll
            ShowScrollAirCon = settings.ShowScrollAirCon;
            ShowScrollRefrigeration = settings.ShowScrollRefrigeration;
            ShowScrollHeating = settings.ShowScrollHeating;
            ShowScrollCompetitors = settings.ShowScrollCompetitors;
            ShowScrollOthers = settings.ShowScrollOthers;

            // SemiHermetic
            ShowSemiHermeticStream = settings.ShowSemiHermeticStream;
            ShowSemiHermeticValrerix = settings.ShowSemiHermeticValrerix;
            ShowSemiHermeticSC = settings.ShowSemiHermeticSC;
            ShowSemiHermeticPreviousGen = settings.ShowSemiHermeticPreviousGen;
            ShowSemiHermeticCompetitors = settings.ShowSemiHermeticCompetitors;
            ShowSemiHermeticOthers = settings.ShowSemiHermeticOthers;

            //Modular
            ShowUnitDwmFamilies = true;
            // The three unit group flags are always set to true. The sub-family flags below come
            // from the saved family settings.
            ShowUnitEasyCoolFamilies = true;
            ShowUnitScrollFamilies = true;
            ShowUnitScrollIndoor = settings.ShowUnitScrollIndoor;
            ShowUnitScrollHLR = settings.ShowUnitScrollHLR;
            ShowUnitScrollOther = settings.ShowUnitScrollOther;
            ShowUnitEazyCoolOutdoor = settings.ShowUnitEazyCoolOutdoor;
            ShowUnitEazyCoolOutdoorNetwork = settings.ShowUnitEazyCoolOutdoorNetwork;
            ShowUnitEazyCoolOther = settings.ShowUnitEazyCoolOther;
            ShowUnitSemiIndoor = settings.ShowUnitSemiIndoor;
            ShowUnitSemiOther = settings.ShowUnitSemiOther;

            // Custom
            ShowCustomFamilies = settings.ShowCustomFamilies;

            // Combined
            SetupFamilyOptions(settings, conditionsSettings.IsCondensingUnitView);
        }

        #endregion //Methods
    }
}
