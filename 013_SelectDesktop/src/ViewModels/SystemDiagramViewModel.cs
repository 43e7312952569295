/*
 * Holds the operating conditions drawn on a refrigeration system diagram and recomputes the
 * dependent values whenever one of them changes. SetupViewModel copies the conditions from a
 * MainViewModel while a loading flag holds back recalculation, then runs one StatusUpdated pass.
 * StatusUpdated hands this object to the injected IViewModelFactory, writes the returned
 * temperatures and pressures back, and refills the refrigerant and vapour injection lists with
 * translated text. The flags CondIsTemp, EvapIsTemp and IsTranscritical pick which backing field
 * the combined Condensing, Evaporating and LiquidOrCoolGas properties read and write.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Mvvm;
using SelectDesktop.Properties;
using SelectDesktop.Tools;
using SelectBusiness.Concrete;
using SelectBusiness.Abstract;
using SelectBusiness.ViewModels;

namespace SelectDesktop.ViewModels
{
    public class SystemDiagramViewModel : BindableBase, SelectBusiness.Abstract.ISystemDiagramViewModel
    {
        /// <summary>
        /// Source of every derived diagram value; StatusUpdated calls it on each tracked change,
        /// which is why the constructor sets it before anything else can trigger a pass.
        /// </summary>
        private IViewModelFactory ViewModelFactory { get; set; }
        private ILanguageProvider LanguageTranslator { get; set; }

        /// <summary>
        /// User whose current project the factory reads; it is assigned only in SetupViewModel.
        /// </summary>
        private Guid _userId;
        /// <summary>
        /// Re-entrancy guard, true while SetupViewModel copies values in or StatusUpdated writes
        /// results back. While it is set, setters that call StatusUpdated return at once instead of
        /// recursing.
        /// </summary>
        private bool _loadingInProgress = false;

        public ObservableCollection<SystemVariableListItem> Variables { get; set; }

        public ObservableCollection<RefrigerantDetailsItemViewModel> RefrigerantHighSideProperties { get; set; }
        public ObservableCollection<RefrigerantDetailsItemViewModel> RefrigerantLowSideProperties { get; set; }
        public ObservableCollection<PerformanceDataViewModel> EviPerformanceData { get; set; }

        /// <summary>
        /// Set true by every completed StatusUpdated pass and reset to false at the end of
        /// SetupViewModel, so freshly loaded data counts as unchanged.
        /// </summary>
        public bool IsDirtyState { get; set; }

        private SystemVariableListItem _selectedVariable;
        public SystemVariableListItem SelectedVariable
        {
            get { return _selectedVariable; }
            set
            {
                SetProperty(ref _selectedVariable, value, () => SelectedVariable);
                // Changing the highlighted variable also starts a full recalculation, including
                // when ClearVariable sets it to null.
                StatusUpdated();
            }
        }

        private bool _editMode;
        public bool EditMode
        {
            get { return _editMode; }
            set { SetProperty(ref _editMode, value, () => EditMode); }
        }

        private bool _isTranscritical;
        public bool IsTranscritical
        {
            get { return _isTranscritical; }
            set { SetProperty(ref _isTranscritical, value, () => IsTranscritical); }
        }

        private double _dischargePressure;
        public double DischargePressure
        {
            get { return _dischargePressure; }
            set { SetProperty(ref _dischargePressure, value, () => DischargePressure); }
        }

        private double _suctionPressure;
        public double SuctionPressure
        {
            get { return _suctionPressure; }
            set { SetProperty(ref _suctionPressure, value, () => SuctionPressure); }
        }

        private decimal _dischargeLinePd;
        public decimal DischargeLinePd
        {
            get { return _dischargeLinePd; }
            // HasDischargeLinePd is derived from this field and has no setter of its own, so its
            // change notice must be raised here.
            set { SetProperty(ref _dischargeLinePd, value, () => DischargeLinePd); RaisePropertyChanged(() => HasDischargeLinePd); StatusUpdated(); }
        }

        private decimal _suctionLinePd;
        public decimal SuctionLinePd
        {
            get { return _suctionLinePd; }
            set { SetProperty(ref _suctionLinePd, value, () => SuctionLinePd); RaisePropertyChanged(() => HasSuctionLinePd); StatusUpdated(); }
        }

        private decimal _usefulSuperheat;
        public decimal UsefulSuperheat
        {
            get { return _usefulSuperheat; }
            set { SetProperty(ref _usefulSuperheat, value, () => UsefulSuperheat); StatusUpdated(); }
        }

        /// <summary>
        /// Chooses temperature over pressure for Condensing, but only when IsTranscritical is
        /// false.
        /// </summary>
        private bool _condIsTemp;
        public bool CondIsTemp
        {
            get { return _condIsTemp; }
            set { SetProperty(ref _condIsTemp, value, () => CondIsTemp); }
        }

        private decimal _condensingTemperature;
        public decimal CondensingTemperature
        {
            get { return _condensingTemperature; }
            set
            {
                // Condensing temperature feeds HasSubcooling, SubcoolingIsNegative and, in
                // temperature mode, Condensing, so all three are raised again.
                SetProperty(ref _condensingTemperature, value, () => CondensingTemperature);
                RaisePropertyChanged(() => HasSubcooling);
                RaisePropertyChanged(() => SubcoolingIsNegative);
                RaisePropertyChanged(() => Condensing);
                StatusUpdated();
            }
        }

        /// <summary>
        /// Single editor value for the condensing side. Example: with IsTranscritical false and
        /// CondIsTemp true it maps to CondensingTemperature; with IsTranscritical true it maps to
        /// CondensingPressure whatever CondIsTemp says. The setter follows the same choice and
        /// leaves the other field untouched.
        /// </summary>
        public decimal Condensing
        {
            get
            {
                if (IsTranscritical)
                    return CondensingPressure;
                if (CondIsTemp)
                    return CondensingTemperature;
                return CondensingPressure;
            }
            set
            {
                if (IsTranscritical)
                    CondensingPressure = value;
                else if (CondIsTemp)
                    CondensingTemperature = value;
                else
                    CondensingPressure = value;
            }
        }

        private decimal _condensingPressure;
        public decimal CondensingPressure
        {
            get { return _condensingPressure; }
            set
            {
                SetProperty(ref _condensingPressure, value, () => CondensingPressure);
                RaisePropertyChanged(() => HasSubcooling);
                RaisePropertyChanged(() => SubcoolingIsNegative);
                RaisePropertyChanged(() => Condensing);
                StatusUpdated();
            }
        }

        private decimal _evaporatingTemperature;
        public decimal EvaporatingTemperature
        {
            get { return _evaporatingTemperature; }
            set
            {
                SetProperty(ref _evaporatingTemperature, value, () => EvaporatingTemperature);
                RaisePropertyChanged(() => Evaporating);
                StatusUpdated();
            }
        }

        private decimal _evaporatingPressure;
        public decimal EvaporatingPressure
        {
            get { return _evaporatingPressure; }
            set
            {
                SetProperty(ref _evaporatingPressure, value, () => EvaporatingPressure);
                RaisePropertyChanged(() => Evaporating);
                StatusUpdated();
            }
        }

        /// <summary>
        /// Maps to EvaporatingTemperature when EvapIsTemp is set, otherwise to EvaporatingPressure;
        /// the setter writes only the field that is chosen.
        /// </summary>
        public decimal Evaporating
        {
            get
            {
                if (EvapIsTemp)
                    return EvaporatingTemperature;
                return EvaporatingPressure;
            }
            set
            {
                if (EvapIsTemp)
                    EvaporatingTemperature = value;
                else
                    EvaporatingPressure = value;
            }
        }

        private bool _evapIsTemp;
        public bool EvapIsTemp
        {
            get { return _evapIsTemp; }
            set { SetProperty(ref _evapIsTemp, value, () => EvapIsTemp); }
        }

        private decimal _liquidTemperature;
        public decimal LiquidTemperature
        {
            get { return _liquidTemperature; }
            set
            {
                SetProperty(ref _liquidTemperature, value, () => LiquidTemperature);
                RaisePropertyChanged(() => HasSubcooling);
                RaisePropertyChanged(() => SubcoolingIsNegative);
                RaisePropertyChanged(() => LiquidOrCoolGas);
                StatusUpdated();
            }
        }

        private decimal _coolGasTemperature;
        public decimal CoolGasTemperature
        {
            get { return _coolGasTemperature; }
            set
            {
                SetProperty(ref _coolGasTemperature, value, () => CoolGasTemperature);
                RaisePropertyChanged(() => HasSubcooling);
                RaisePropertyChanged(() => SubcoolingIsNegative);
                RaisePropertyChanged(() => LiquidOrCoolGas);
                StatusUpdated();
            }
        }

        /// <summary>
        /// In transcritical mode this maps to CoolGasTemperature, otherwise to LiquidTemperature,
        /// for both reading and writing.
        /// </summary>
        public decimal LiquidOrCoolGas
        {
            get
            {
                if (IsTranscritical)
                    return CoolGasTemperature;
                return LiquidTemperature;
            }
            set
            {
                if (IsTranscritical)
                    CoolGasTemperature = value;
                else
                    LiquidTemperature = value;
            }
        }

        private decimal _suctionGasReturn;
        public decimal SuctionGasReturn
        {
            get { return _suctionGasReturn; }
            set { SetProperty(ref _suctionGasReturn, value, () => SuctionGasReturn); StatusUpdated(); }
        }

        private decimal _outletVapourTemperature;
        public decimal OutletVapourTemperature
        {
            get { return _outletVapourTemperature; }
            set { SetProperty(ref _outletVapourTemperature, value, () => OutletVapourTemperature); StatusUpdated(); }
        }

        private decimal _heatExchangerOutletLiquidTemp;
        public decimal HeatExchangerOutletLiquidTemp
        {
            get { return _heatExchangerOutletLiquidTemp; }
            set { SetProperty(ref _heatExchangerOutletLiquidTemp, value, () => HeatExchangerOutletLiquidTemp); StatusUpdated(); }
        }

        private decimal _valveInletLiquidTemp;
        public decimal ValveInletLiquidTemp
        {
            get { return _valveInletLiquidTemp; }
            set { SetProperty(ref _valveInletLiquidTemp, value, () => ValveInletLiquidTemp); StatusUpdated(); }
        }

        private decimal _eviLiquidLineTempRise;
        public decimal EviLiquidLineTempRise
        {
            get { return _eviLiquidLineTempRise; }
            set { SetProperty(ref _eviLiquidLineTempRise, value, () => EviLiquidLineTempRise); StatusUpdated(); }
        }

        private string _temperatureUnit;
        public string TemperatureUnit
        {
            get { return _temperatureUnit; }
            set { SetProperty(ref _temperatureUnit, value, () => TemperatureUnit); StatusUpdated(); }
        }

        private string _tempDiffUnit;
        public string TempDiffUnit
        {
            get { return _tempDiffUnit; }
            set { SetProperty(ref _tempDiffUnit, value, () => TempDiffUnit); StatusUpdated(); }
        }

        private string _pressureUnit;
        public string PressureUnit
        {
            get { return _pressureUnit; }
            set { SetProperty(ref _pressureUnit, value, () => PressureUnit); }
        }

        /// <summary>
        /// Both flags compare LiquidTemperature with CondensingTemperature, even while the editor
        /// shows pressure. Example: condensing 45 and liquid 40 make HasSubcooling true; liquid 48
        /// makes SubcoolingIsNegative true instead; liquid 45 makes both false. Transcritical mode
        /// makes both false.
        /// </summary>
        public bool HasSubcooling
        {
            get { return !IsTranscritical && (LiquidTemperature < CondensingTemperature); }
        }

        public bool SubcoolingIsNegative
        {
            get { return !IsTranscritical && (LiquidTemperature > CondensingTemperature); }
        }

        private bool _allowVapourInjectionView;
        public bool AllowVapourInjectionView
        {
            get { return _allowVapourInjectionView; }
            set { SetProperty(ref _allowVapourInjectionView, value, () => AllowVapourInjectionView); StatusUpdated(); }
        }

        private bool _showVapourInjection;
        public bool ShowVapourInjection
        {
            get { return _showVapourInjection; }
            set { SetProperty(ref _showVapourInjection, value, () => ShowVapourInjection); StatusUpdated(); }
        }

        /// <summary>
        /// A pressure drop of zero or below counts as none.
        /// </summary>
        public bool HasDischargeLinePd
        {
            get { return DischargeLinePd > 0; }
        }

        public bool HasSuctionLinePd
        {
            get { return SuctionLinePd > 0; }
        }

        private string _refrigerantTitle;
        public string RefrigerantTitle
        {
            get { return _refrigerantTitle; }
            set { SetProperty(ref _refrigerantTitle, value, () => RefrigerantTitle); }
        }

        /// <summary>
        /// Creates the translator if it is still null, then reports its current language.
        /// </summary>
        public string LanguageCode
        {
            get
            {
                if (LanguageTranslator == null)
                    LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
                return LanguageTranslator.CurrentLanguage;
            }
        }

        /// <summary>
        /// Variables is held by reference, so SetVariable searches the caller's own collection. No
        /// StatusUpdated runs here, so derived values keep their defaults until SetupViewModel runs
        /// or a tracked property changes.
        /// </summary>
        public SystemDiagramViewModel(ObservableCollection<SystemVariableListItem> variables, IViewModelFactory viewModelFactory)
        {
            LanguageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            Variables = variables;
            ViewModelFactory = viewModelFactory;
            RefrigerantHighSideProperties = new ObservableCollection<RefrigerantDetailsItemViewModel>();
            RefrigerantLowSideProperties = new ObservableCollection<RefrigerantDetailsItemViewModel>();
            EviPerformanceData = new ObservableCollection<PerformanceDataViewModel>();
            EditMode = true;
        }

        /// <summary>
        /// Selects the first item whose Variable equals the argument and stops there. If nothing
        /// matches, the selection stays as it was and no recalculation happens.
        /// </summary>
        public void SetVariable(SystemVariables variable)
        {
            foreach (var item in Variables)
            {
                if (item.Variable == variable)
                {
                    SelectedVariable = item;
                    break;
                }
            }
        }

        public void ClearVariable()
        {
            SelectedVariable = null;
        }

        /// <summary>
        /// The argument must have UserDetails and SelectedBaseModel.BaseModel set, because both are
        /// dereferenced.
        /// </summary>
        public void SetupViewModel(MainViewModel viewModel)
        {
            // Raising the flag first makes every setter below skip StatusUpdated, so the factory
            // is queried once with the full set of values rather than once per field.
            _loadingInProgress = true;
            _userId = viewModel.UserDetails.UserId;
            CondIsTemp = viewModel.CondIsTemp;
            EvapIsTemp = viewModel.EvapIsTemp;
            IsTranscritical = viewModel.ShowTranscritOpConds;
            CondensingPressure = viewModel.CondensingPressure;
            CondensingTemperature = viewModel.CondensingTemperature;
            CoolGasTemperature = viewModel.CoolGasTemp;
            LiquidTemperature = viewModel.LiquidTemperature;
            // This value later decides whether StatusUpdated refreshes the vapour injection data.
            AllowVapourInjectionView = viewModel.SelectedBaseModel.BaseModel.IsVapourInjection;
            DischargeLinePd = viewModel.DischargeLinePd;
            SuctionLinePd = viewModel.SuctionLinePd;
            DischargePressure = viewModel.DischargePressure;
            SuctionPressure = viewModel.SuctionPressure;
            UsefulSuperheat = viewModel.UsefulSuperheat;
            EvaporatingTemperature = viewModel.EvaporatingTemperature;
            EvaporatingPressure = viewModel.EvaporatingPressure;
            SuctionGasReturn = viewModel.SuctionGasReturn;
            EviLiquidLineTempRise = viewModel.LiquidLineTempRise;
            TempDiffUnit = viewModel.TempDiffUnit;
            TemperatureUnit = viewModel.TemperatureUnit;
            PressureUnit = viewModel.PressureUnit;
            // Clearing the selection triggers no recalculation here because the flag is still up.
            SelectedVariable = null;
            _loadingInProgress = false;
            StatusUpdated();
            // StatusUpdated has just set this to true, so it is reset afterwards.
            IsDirtyState = false;
        }

        /// <summary>
        /// Central recalculation hook, called from most setters. It raises the flag itself because
        /// the assignments below go through setters that call back into this method; without the
        /// guard each of them would start another factory call and recurse.
        /// </summary>
        protected void StatusUpdated()
        {
            if (_loadingInProgress)
                return;
            _loadingInProgress = true;
            // The factory receives this object, so it reads the current inputs straight from these
            // properties.
            var data = ViewModelFactory.GetDiagramSettingsForCurrentProject(_userId, this);
            OutletVapourTemperature = (decimal)data.OutletVapourTemperature;
            HeatExchangerOutletLiquidTemp = (decimal)data.HeatExchangerOutletLiquidTemp;
            ValveInletLiquidTemp = (decimal)data.ValveInletLiquidTemp;
            // Suction and discharge pressures are outputs of the calculation: values copied in by
            // SetupViewModel are replaced on the first pass.
            SuctionPressure = data.SuctionPressure;
            DischargePressure = data.DischargePressure;
            SetupRefrigerantProperties(ViewModelFactory.GetRefrigerantDetailsForCurrentProject(_userId, this));
            // Without vapour injection the performance list is neither refreshed nor cleared, so
            // it keeps whatever it held.
            if (AllowVapourInjectionView)
                SetupEVIPerformance(ViewModelFactory.GetPerformanceForCurrentProject(_userId));
            IsDirtyState = true;
            _loadingInProgress = false;
        }

        /// <summary>
        /// Builds the header text and refills both side lists. For a glide refrigerant the name
        /// gets a space and then the translated MidPoint or DewPoint word; for example, name X with
        /// IsMidPoint gives X followed by the translated word for MidPoint.
        /// </summary>
        protected void SetupRefrigerantProperties(RefrigerantDetailsViewModel properties)
        {
            RefrigerantTitle = properties.RefrigerantName;
            if (properties.IsGlide)
            {
                RefrigerantTitle += " ";
                if (properties.IsMidPoint)
                    RefrigerantTitle += LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "MidPoint");
                else
                    RefrigerantTitle += LanguageTranslator.GetTranslatedWord(Settings.Default.Language, "DewPoint");
            }
            // Clearing first means a repeat call replaces the rows rather than appending to them.
            // The added items are the factory's own objects, changed in place.
            RefrigerantHighSideProperties.Clear();
            RefrigerantLowSideProperties.Clear();
            foreach (var item in properties.HighSideProperties)
            {
                item.Title = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, item.Title);
                // Units may carry the HTML numeric entity for the degree sign, which is swapped
                // for the literal character for display.
                item.Unit = item.Unit.Replace("&#176;", "°");
                RefrigerantHighSideProperties.Add(item);
            }
            foreach (var item in properties.LowSideProperties)
            {
                item.Title = LanguageTranslator.GetTranslatedWord(Settings.Default.Language, item.Title);
                item.Unit = item.Unit.Replace("&#176;", "°");
                RefrigerantLowSideProperties.Add(item);
            }
        }

        /// <summary>
        /// Clears the list and translates each item's Name and Value in place on the factory's
        /// objects, with the degree entity replaced in Name. It then adds all of them in one call
        /// after the loop.
        /// </summary>
        protected void SetupEVIPerformance(PerformanceViewModel performance)
        {
            EviPerformanceData.Clear();
            foreach (var item in performance.VapourInjectionData)
            {
                item.Name = LanguageTranslator.GetTranslatedText(Settings.Default.Language, item.Name).Replace("&#176;", "°");
                item.Value = LanguageTranslator.GetTranslatedText(Settings.Default.Language, item.Value);
            }
            EviPerformanceData.AddRange(performance.VapourInjectionData);
        }
    }
}
