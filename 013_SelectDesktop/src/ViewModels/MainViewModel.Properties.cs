/*
 * Holds the bindable state of the main window's view model: operating-condition inputs,
 * selection-list state, detail panes, drive-speed inputs and pack mode. Most setters store the
 * value through DevExpress SetProperty, raise change notifications for the computed properties
 * that depend on it, and call StatusUpdated. Evaporating, suction, condensing and liquid-side
 * inputs each come as two alternatives. A bool picks the active one, an index property exposes
 * that bool as 0 or 1, and a combined property reads or writes whichever value is active. The four
 * *IsUpdated flags record changes to those inputs, and they are set only while _loadingInProgress
 * is false. SelectedBaseModel routes to SelectedCompressor or SelectedCondensingUnit according to
 * the current view.
 */
using Omu.ValueInjecter;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using SelectConfiguration;
using SelectBusiness;
using DevExpress.Mvvm;
using SelectDesktop;
using SelectBusiness.ViewModels;
using SelectBusiness.SelectObjects;
using SelectBusiness.Abstract;
using DevExpress.Xpf.PdfViewer;
using System.Windows.Resources;
using System.Windows.Media.Imaging;

namespace SelectDesktop.ViewModels
{
    public partial class MainViewModel : BindableBase, IDesktopProjectSettings
    {

        #region Properties
        #region SelectionCriteria

        /// <summary>
        /// Switching between midpoint and dew point changes how every temperature input is read. So
        /// when the value actually changes outside a load, all four groups are marked updated. The
        /// icon and name notifications and StatusUpdated run on every set, even when the value is
        /// unchanged.
        /// </summary>
        public bool UseMidPoint
        {
            get { return _useMidPoint; }
            set
            {
                if (value != _useMidPoint && !_loadingInProgress)
                {
                    CondIsUpdated = true;
                    EvapIsUpdated = true;
                    SuctionIsUpdated = true;
                    SubcoolingOrLiqTempIsUpdated = true;
                }

                SetProperty(ref _useMidPoint, value, () => UseMidPoint);
                RaisePropertyChanged(() => TemperatureRefIcon);
                RaisePropertyChanged(() => TemperatureRefName);

                StatusUpdated();
            }
        }

        /// <summary>
        /// Returns a pack URI into the SelectDesktop assembly's images. It follows UseMidPoint
        /// alone and does not depend on the selected model or refrigerant.
        /// </summary>
        public string TemperatureRefIcon
        {
            get
            { 
                return UseMidPoint ? "/SelectDesktop;component/Images/midpoint_icon.png" : "/SelectDesktop;component/Images/dewpoint_icon.png";
            }
        }

        /// <summary>
        /// The translated word is "MidPoint" only when a model is selected, its refrigerant has
        /// glide and UseMidPoint is true. Every other case falls back to "DewPoint", including
        /// having no selection.
        /// </summary>
        public string TemperatureRefName
        {
            get 
            {
                // Only SelectedBaseModel is null-checked, so BaseModel and Refrigerant must be
                // non-null whenever a row is selected.
                if (SelectedBaseModel != null && SelectedBaseModel.BaseModel.Refrigerant.IsGlide && UseMidPoint)
                    return LanguageTranslator.GetTranslatedWord(global::SelectDesktop.Properties.Settings.Default.Language, "MidPoint");
                return LanguageTranslator.GetTranslatedWord(global::SelectDesktop.Properties.Settings.Default.Language, "DewPoint");
            }
        }
        private bool _showErpFilter = false;
        public bool ShowErpFilter
        {
            get { return _showErpFilter; }
            set { SetProperty(ref _showErpFilter, value, () => ShowErpFilter); }
        }

        /// <summary>
        /// Option list for the filter whose position ErpFilterIndex holds. Turning on
        /// ShowAnnualRunningCost resets that index to 0.
        /// </summary>
        public ObservableCollection<string> ErpFilter { get; set; }

        private int _erpFilterIndex = 0;
        public int ErpFilterIndex
        {
            get { return _erpFilterIndex; }
            set
            {
                SetProperty(ref _erpFilterIndex, value, () => ErpFilterIndex);
                StatusUpdated();
            }
        }

        private bool _useRequirement = false;
        /// <summary>
        /// IsManualSelection is computed as the inverse of this flag, so its notification must be
        /// raised here. Choosing a new compressor or condensing unit outside a load forces this
        /// back to false.
        /// </summary>
        public bool UseRequirement
        {
            get { return _useRequirement; }
            set
            {
                SetProperty(ref _useRequirement, value, () => UseRequirement);
                RaisePropertyChanged(() => IsManualSelection);
                StatusUpdated();
            }
        }


        /// <summary>
        /// Defaults to 5.0 and is stored without range checks. Any decimal, including zero or
        /// negative values, is accepted and passed on through StatusUpdated.
        /// </summary>
        private decimal _requirement = new decimal(5.0);
        public decimal Requirement
        {
            get { return _requirement; }
            set
            {
                SetProperty(ref _requirement, value, () => Requirement);
                StatusUpdated();
            }
        }

        /// <summary>
        /// Computed only. It relies on the UseRequirement setter to raise its change notification.
        /// </summary>
        public bool IsManualSelection { get { return !UseRequirement; } }

        /// <summary>
        /// These two pressures are stored with notification only. Unlike the other inputs, they
        /// neither set an *IsUpdated flag nor call StatusUpdated.
        /// </summary>
        private double _dischargePressure = 13.62;
        public double DischargePressure
        {
            get { return _dischargePressure; }
            set { SetProperty(ref _dischargePressure, value, () => DischargePressure); }
        }

        private double _suctionPressure = 4.85;
        public double SuctionPressure
        {
            get { return _suctionPressure; }
            set { SetProperty(ref _suctionPressure, value, () => SuctionPressure); }
        }

        private bool _evapIsTemp = true;
        /// <summary>
        /// Picks which of EvaporatingTemperature and EvaporatingPressure the combined Evap property
        /// exposes. Flipping it does not mark EvapIsUpdated, because neither stored value changes.
        /// </summary>
        public bool EvapIsTemp
        {
            get { return _evapIsTemp; }
            set
            {
                SetProperty(ref _evapIsTemp, value, () => EvapIsTemp);
                RaisePropertyChanged(() => EvapSelectedIndex);
                StatusUpdated();
            }
        }

        /// <summary>
        /// Maps the flag to 0 (temperature) or 1 (pressure) for a two-option control. On set, only
        /// 0 means temperature, so any other value, such as 2, selects pressure.
        /// </summary>
        public int EvapSelectedIndex
        {
            get { return EvapIsTemp ? 0 : 1; }
            set { EvapIsTemp = value == 0; }
        }

        private decimal _evapTemp = new decimal(-5.0);
        public decimal EvaporatingTemperature
        {
            get { return _evapTemp; }
            set
            {
                // The comparison runs before SetProperty, while the field still holds the old
                // value. After SetProperty the field equals value, so the check would never fire.
                // The loading guard keeps restored project values from counting as user edits.
                if (_evapTemp != value && !_loadingInProgress)
                    EvapIsUpdated = true;

                SetProperty(ref _evapTemp, value, () => EvaporatingTemperature);
                // Evap is computed from this field, so bindings to it need their own notification.
                RaisePropertyChanged(() => Evap);
                StatusUpdated();
            }
        }

        private decimal _evapPressure = new decimal(4.0);
        public decimal EvaporatingPressure
        {
            get { return _evapPressure; }
            set
            {
                if (_evapPressure != value && !_loadingInProgress)
                    EvapIsUpdated = true;

                SetProperty(ref _evapPressure, value, () => EvaporatingPressure);
                RaisePropertyChanged(() => Evap);
                StatusUpdated();
            }
        }

        /// <summary>
        /// Routes reads and writes to the active alternative. For example, with EvapIsTemp true,
        /// setting Evap to -10 changes EvaporatingTemperature from -5 to -10 and leaves
        /// EvaporatingPressure at 4.0.
        /// </summary>
        public decimal Evap
        {
            get { return EvapIsTemp ? EvaporatingTemperature : EvaporatingPressure; }
            set
            {
                if (EvapIsTemp)
                    EvaporatingTemperature = value;
                else
                    EvaporatingPressure = value;
            }
        }

        /// <summary>
        /// Set true by the evaporating setters, by UseMidPoint and by a change of selected
        /// compressor or unit. None of these setters ever resets it to false.
        /// </summary>
        public bool EvapIsUpdated { get; set; }

        private bool _useSgr = true;
        /// <summary>
        /// Picks whether Suction exposes SuctionGasReturn or SuctionSuperheat. As with EvapIsTemp,
        /// switching does not set SuctionIsUpdated.
        /// </summary>
        public bool UseSGR
        {
            get { return _useSgr; }
            set
            {
                SetProperty(ref _useSgr, value, () => UseSGR);
                RaisePropertyChanged(() => SuctionSelectedIndex);
                StatusUpdated();
            }
        }

        /// <summary>
        /// The index is 0 for suction gas return and 1 for superheat. Any non-zero value written
        /// selects superheat.
        /// </summary>
        public int SuctionSelectedIndex
        {
            get { return UseSGR ? 0 : 1; }
            set { UseSGR = value == 0; }
        }

        private decimal _suctionGasReturn = new decimal(0.0);
        public decimal SuctionGasReturn
        {
            get { return _suctionGasReturn; }
            set
            {
                // The change check again precedes SetProperty so that the old value is still in
                // the field. It is skipped during loading.
                if (_suctionGasReturn != value && !_loadingInProgress)
                    SuctionIsUpdated = true;
                SetProperty(ref _suctionGasReturn, value, () => SuctionGasReturn);
                RaisePropertyChanged(() => Suction);
                StatusUpdated();
            }
        }

        private decimal _suctionSuperheat = new decimal(20.0);
        public decimal SuctionSuperheat
        {
            get { return _suctionSuperheat; }
            set
            {
                if (_suctionSuperheat != value && !_loadingInProgress)
                    SuctionIsUpdated = true;
                SetProperty(ref _suctionSuperheat, value, () => SuctionSuperheat);
                RaisePropertyChanged(() => Suction);
                StatusUpdated();
            }
        }

        /// <summary>
        /// For example, with UseSGR false, writing 10 changes SuctionSuperheat from 20 to 10 and
        /// leaves SuctionGasReturn at 0.
        /// </summary>
        public decimal Suction
        {
            get { return UseSGR ? SuctionGasReturn : SuctionSuperheat; }
            set
            {
                if (UseSGR)
                    SuctionGasReturn = value;
                else
                    SuctionSuperheat = value;
            }
        }

        public bool SuctionIsUpdated { get; set; }

        private bool _condIsTemp = true;
        /// <summary>
        /// ShowTranscritOpConds compares either temperature against CritTemp or pressure against
        /// CritPress, depending on this flag. Switching the flag can therefore change that result
        /// without any value changing.
        /// </summary>
        public bool CondIsTemp
        {
            get { return _condIsTemp; }
            set
            {
                SetProperty(ref _condIsTemp, value, () => CondIsTemp);
                RaisePropertyChanged(() => CondSelectedIndex);
                RaisePropertyChanged(() => ShowTranscritOpConds);
                StatusUpdated();
            }
        }

        /// <summary>
        /// The index is 0 for temperature and 1 for pressure. Any non-zero value selects pressure.
        /// </summary>
        public int CondSelectedIndex
        {
            get { return CondIsTemp ? 0 : 1; }
            set { CondIsTemp = value == 0; }
        }

        private decimal _condTemp = new decimal(40.0);
        public decimal CondensingTemperature
        {
            get { return _condTemp; }
            set
            {
                // Same order as the other inputs: detect the real change, then store.
                // ShowTranscritOpConds is also notified because it compares this value with the
                // refrigerant's critical temperature.
                if (_condTemp != value && !_loadingInProgress)
                    CondIsUpdated = true;

                SetProperty(ref _condTemp, value, () => CondensingTemperature);
                RaisePropertyChanged(() => Cond);
                RaisePropertyChanged(() => ShowTranscritOpConds);
                StatusUpdated();
            }
        }

        private decimal _condPressure = new decimal(14.5);
        /// <summary>
        /// The default of 14.5 only takes effect in the transcritical check when CondIsTemp is
        /// false.
        /// </summary>
        public decimal CondensingPressure
        {
            get { return _condPressure; }
            set
            {
                if (_condPressure != value && !_loadingInProgress)
                    CondIsUpdated = true;

                SetProperty(ref _condPressure, value, () => CondensingPressure);
                RaisePropertyChanged(() => Cond);
                RaisePropertyChanged(() => ShowTranscritOpConds);
                StatusUpdated();

            }
        }

        /// <summary>
        /// Reads and writes whichever condensing value CondIsTemp selects. The other value keeps
        /// its last setting, so switching back restores it.
        /// </summary>
        public decimal Cond
        {
            get { return CondIsTemp ? CondensingTemperature : CondensingPressure; }
            set
            {
                if (CondIsTemp)
                    CondensingTemperature = value;
                else
                    CondensingPressure = value;
            }
        }

        /// <summary>
        /// Set by the condensing setters, by UseMidPoint and by a new selection. These setters
        /// never clear it.
        /// </summary>
        public bool CondIsUpdated { get; set; }

        /// <summary>
        /// True only in the compressor view, with a CO2 refrigerant, when the active condensing
        /// input is at or above the critical point. Example: with CondIsTemp true and a CritTemp of
        /// 31, a condensing temperature of 40 gives true and 25 gives false. The decimal input is
        /// cast to double for the comparison. Its inputs' setters and SelectedBaseModel raise its
        /// notification.
        /// </summary>
        public bool ShowTranscritOpConds
        {
            get
            {
                return (SelectedBaseModel != null && SelectedBaseModel.BaseModel.Refrigerant.IsCO2 && View == ViewMode.Compressors &&
                            ((CondIsTemp && (double)CondensingTemperature >= SelectedBaseModel.BaseModel.Refrigerant.CritTemp) || 
                              (!CondIsTemp && (double)CondensingPressure >= SelectedBaseModel.BaseModel.Refrigerant.CritPress)));
            }
        }

        private bool _useSubcooling = true;
        /// <summary>
        /// Picks whether SubcoolingOrLiqTemp exposes Subcooling or LiquidTemperature. Switching
        /// does not mark SubcoolingOrLiqTempIsUpdated.
        /// </summary>
        public bool UseSubcooling
        {
            get { return _useSubcooling; }
            set
            {
                SetProperty(ref _useSubcooling, value, () => UseSubcooling);
                RaisePropertyChanged(() => SubcoolingOrLiqTempSelectedIndex);
                StatusUpdated();
            }
        }

        /// <summary>
        /// The index is 0 for subcooling and 1 for liquid temperature. Any non-zero value selects
        /// liquid temperature.
        /// </summary>
        public int SubcoolingOrLiqTempSelectedIndex
        {
            get { return UseSubcooling ? 0 : 1; }
            set { UseSubcooling = value == 0; }
        }

        private decimal _subcooling = new decimal(5.0);
        public decimal Subcooling
        {
            get { return _subcooling; }
            set
            {
                // Marks the liquid-side group updated only on a real change outside loading,
                // checked before the new value is stored.
                if (_subcooling != value && !_loadingInProgress)
                    SubcoolingOrLiqTempIsUpdated = true;

                SetProperty(ref _subcooling, value, () => Subcooling);
                RaisePropertyChanged(() => SubcoolingOrLiqTemp);
                StatusUpdated();
            }
        }

        private decimal _liquidTemp = new decimal(40.0);
        public decimal LiquidTemperature
        {
            get { return _liquidTemp; }
            set
            {
                if (_liquidTemp != value && !_loadingInProgress)
                    SubcoolingOrLiqTempIsUpdated = true;

                SetProperty(ref _liquidTemp, value, () => LiquidTemperature);
                RaisePropertyChanged(() => SubcoolingOrLiqTemp);
                StatusUpdated();
            }
        }

        /// <summary>
        /// For example, with UseSubcooling true, writing 8 changes Subcooling from 5 to 8 and
        /// leaves LiquidTemperature at 40.
        /// </summary>
        public decimal SubcoolingOrLiqTemp
        {
            get { return UseSubcooling ? Subcooling : LiquidTemperature; }
            set
            {
                if (UseSubcooling)
                    Subcooling = value;
                else
                    LiquidTemperature = value;
            }
        }

        /// <summary>
        /// Raised by the liquid-side setters, UseMidPoint and a new selection. These setters never
        /// lower it.
        /// </summary>
        public bool SubcoolingOrLiqTempIsUpdated { get; set; }

        /// <summary>
        /// This input and the next two trigger StatusUpdated but have no *IsUpdated flag, so they
        /// are not part of the change tracking.
        /// </summary>
        private decimal _coolGasTemp = new decimal(45.0);
        public decimal CoolGasTemp
        {
            get { return _coolGasTemp; }
            set
            {
                SetProperty(ref _coolGasTemp, value, () => CoolGasTemp);
                StatusUpdated();
            }
        }

        private decimal _ambient = new decimal(32.0);
        public decimal Ambient
        {
            get { return _ambient; }
            set
            {
                SetProperty(ref _ambient, value, () => Ambient);
                StatusUpdated();
            }
        }

        private decimal _evaporatorSuperheat = new decimal(5.0);
        public decimal EvaporatorSuperheat
        {
            get { return _evaporatorSuperheat; }
            set
            {
                SetProperty(ref _evaporatorSuperheat, value, () => EvaporatorSuperheat);
                StatusUpdated();
            }
        }

        /// <summary>
        /// Written by the SelectedBaseModel setter. It takes the selected condensing unit's
        /// IsCo2Unit in the condensing-unit view and is false otherwise.
        /// </summary>
        private bool _isCo2Unit = false;
        public bool IsCo2Unit
        {
            get { return _isCo2Unit; }
            set
            {
                SetProperty(ref _isCo2Unit, value, () => IsCo2Unit);
            }
        }

        /// <summary>
        /// Source list for SelectedPowerSupply, which starts as null until something assigns it.
        /// </summary>
        public ObservableCollection<PowerSupplyViewModel> PowerSupplies { get; set; }

        private PowerFrequency _selectedPowerFrequency = PowerFrequency.fiftyHz;
        public PowerFrequency SelectedPowerFrequency
        {
            get { return _selectedPowerFrequency; }
            set
            {
                SetProperty(ref _selectedPowerFrequency, value, () => SelectedPowerFrequency);
                StatusUpdated();
            }
        }

        private PowerSupplyViewModel _selectedPowerSupply = null;
        public PowerSupplyViewModel SelectedPowerSupply
        {
            get { return _selectedPowerSupply; }
            set
            {
                SetProperty(ref _selectedPowerSupply, value, () => SelectedPowerSupply);
                StatusUpdated();
            }
        }

        /// <summary>
        /// Option list for the filter whose position ModelsFilterSelection holds. A change of
        /// selection calls StatusUpdated.
        /// </summary>
        public ObservableCollection<string> ModelsFilter { get; set; }

        private int _modelsFilterSelection = 0;

        public int ModelsFilterSelection
        {
            get { return _modelsFilterSelection; }
            set
            {
                SetProperty(ref _modelsFilterSelection, value, () => ModelsFilterSelection);
                StatusUpdated();
            }
        }
        #endregion

        #region Presets


        /// <summary>
        /// The preset flags, availability flag and tooltips below only store and notify. None of
        /// them calls StatusUpdated, so setting them does not by itself trigger a status update.
        /// </summary>
        private bool _isLowTempPreset = false;
        public bool IsLowTempPreset
        {
            get
            {
                return _isLowTempPreset;
            }
            set
            {
                SetProperty(ref _isLowTempPreset, value, () => IsLowTempPreset);
            }
        }


        private bool _isMediumTempPreset = false;
        public bool IsMediumTempPreset
        {
            get
            {
                return _isMediumTempPreset;
            }
            set
            {
                SetProperty(ref _isMediumTempPreset, value, () => IsMediumTempPreset);
            }
        }

        private bool _isHighTempPreset = false;
        public bool IsHighTempPreset
        {
            get
            {
                return _isHighTempPreset;
            }
            set
            {
                SetProperty(ref _isHighTempPreset, value, () => IsHighTempPreset);
            }
        }

        private bool _isAsercomPreset = false;
        public bool IsAsercomPreset
        {
            get
            {
                return _isAsercomPreset;
            }
            set
            {
                SetProperty(ref _isAsercomPreset, value, () => IsAsercomPreset);
            }
        }

        private bool _isAsercomPresetAvailable = false;
        public bool IsAsercomPresetAvailable
        {
            get
            {
                return _isAsercomPresetAvailable;
            }
            set
            {
                SetProperty(ref _isAsercomPresetAvailable, value, () => IsAsercomPresetAvailable);
            }
        }

        /// <summary>
        /// Stored only and starts false. Nothing in these setters derives it from the operating
        /// conditions.
        /// </summary>
        private bool _opCondsInAsercomEnvelope = false;
        public bool OpCondsInAsercomEnvelope
        {
            get
            {
                return _opCondsInAsercomEnvelope;
            }
            set
            {
                SetProperty(ref _opCondsInAsercomEnvelope, value, () => OpCondsInAsercomEnvelope);
            }
        }

        /// <summary>
        /// The three tooltip strings start as null until assigned.
        /// </summary>
        private string _lowTempPresetToolTip;
        public string LowTempPresetToolTip
        {
            get
            {
                return _lowTempPresetToolTip;
            }
            set
            {
                SetProperty(ref _lowTempPresetToolTip, value, () => LowTempPresetToolTip);
            }
        }

        private string _midTempPresetToolTip;
        public string MidTempPresetToolTip
        {
            get
            {
                return _midTempPresetToolTip;
            }
            set
            {
                SetProperty(ref _midTempPresetToolTip, value, () => MidTempPresetToolTip);
            }
        }

        private string _highTempPresetToolTip;
        public string HighTempPresetToolTip
        {
            get
            {
                return _highTempPresetToolTip;
            }
            set
            {
                SetProperty(ref _highTempPresetToolTip, value, () => HighTempPresetToolTip);
            }
        }
        #endregion

        #region RegionIsAHRI

        private bool _regionIsAhri = true;
        /// <summary>
        /// RegionIsEn is the inverse of this flag. This setter raises notifications for both, so
        /// two option controls stay consistent.
        /// </summary>
        public bool RegionIsAhri
        {
            get { return _regionIsAhri; }
            set
            {
                SetProperty(ref _regionIsAhri, value, () => RegionIsAhri);
                RaisePropertyChanged(() => RegionIsEn);
                StatusUpdated();
            }
        }

        /// <summary>
        /// Writing true here sets RegionIsAhri to false, which raises both notifications and
        /// StatusUpdated. No separate field is kept.
        /// </summary>
        public bool RegionIsEn
        {
            get
            {
                return !RegionIsAhri;
            }
            set
            {
                RegionIsAhri = !value;
            }
        }

        #endregion
        #region Selection

        private PerformanceViewModel _performance = null;
        public PerformanceViewModel Performance
        {
            get { return _performance; }
            set { SetProperty(ref _performance, value, () => Performance); }
        }

        /// <summary>
        /// ResultsAreVisible and PolynomialsExportAvailable read Count directly. This collection
        /// must be assigned before either is evaluated.
        /// </summary>
        public ObservableCollection<SelectionListRowViewModel> SelectionListRows { get; set; }

        public ListCollectionView SelectionListRowsView { get; set; }

        /// <summary>
        /// The getter follows View: condensing units, compressors, or null for any other mode. The
        /// setter instead branches on IsCondensingUnitView and writes the compressor slot whenever
        /// that is false.
        /// </summary>
        public SelectionListRowViewModel SelectedBaseModel
        {
            get
            {
                switch (View)
                {
                    case ViewMode.CondensingUnits:
                        return SelectedCondensingUnit;

                    case ViewMode.Compressors:
                        return SelectedCompressor;

                    default:
                        return null;
                }
            }
            set
            {
                if (IsCondensingUnitView)
                {
                    SelectedCondensingUnit = value;
                    // Keeps IsCo2Unit in step with the chosen unit. Clearing the selection resets
                    // it to false.
                    if (SelectedCondensingUnit != null)
                        IsCo2Unit = SelectedCondensingUnit.BaseModel.IsCo2Unit;
                    else
                        IsCo2Unit = false;
                }
                else
                {
                    SelectedCompressor = value;
                    IsCo2Unit = false;
                }


                // The inner setters already notify SelectedBaseModel and ShowCompressorView. These
                // notifications add the properties that also depend on the view mode and the
                // refrigerant.
                RaisePropertyChanged(() => ShowCompressorView);
                RaisePropertyChanged(() => IsCompressorOrHlr);
                RaisePropertyChanged(() => ShowSystemDiagram);
                RaisePropertyChanged(() => ShowTranscritOpConds);
            }
        }

        private bool _isErpCompliant = false;
        public bool IsErpCompliant
        {
            get { return _isErpCompliant; }
            set { SetProperty(ref _isErpCompliant, value, () => IsErpCompliant); }
        }

        /// <summary>
        /// True in any non-condensing-unit view, or when the selected condensing unit is an HLR
        /// model. Without a selected unit, the condensing-unit view gives false.
        /// </summary>
        public bool ShowCompressorView
        {
            get { return !IsCondensingUnitView || (SelectedCondensingUnit != null && SelectedCondensingUnit.BaseModel.IsHLR); }
        }

        private SelectionListRowViewModel _selectedCompressor = null;
        /// <summary>
        /// Backs SelectedBaseModel in the compressor view.
        /// </summary>
        public SelectionListRowViewModel SelectedCompressor
        {
            get { return _selectedCompressor; }
            set
            {
                // A change is judged by BaseModel.Index, not by row identity. A new row object
                // with the same Index keeps the flags as they are, while any move from or to null,
                // even null to null, marks all four groups updated.
                if (_selectedCompressor == null || value == null || value.BaseModel.Index != _selectedCompressor.BaseModel.Index)
                {
                    CondIsUpdated = true;
                    EvapIsUpdated = true;
                    SubcoolingOrLiqTempIsUpdated = true;
                    SuctionIsUpdated = true;
                }
                SetProperty(ref _selectedCompressor, value, () => SelectedCompressor);
                // Outside a load, this drops the requirement mode and raises _loadingInProgress
                // around the call, then clears it. During a load the requirement setting is left
                // as restored.
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    UseRequirement = false;
                    _loadingInProgress = false;
                }
                RaisePropertyChanged(() => SelectedBaseModel);
                RaisePropertyChanged(() => ShowCompressorView);
                StatusUpdated();
            }
        }

        private SelectionListRowViewModel _selectedCondensingUnit = null;
        /// <summary>
        /// Mirrors SelectedCompressor for the condensing-unit view. It uses the same Index-based
        /// change test and the same requirement reset.
        /// </summary>
        public SelectionListRowViewModel SelectedCondensingUnit
        {
            get { return _selectedCondensingUnit; }
            set
            {
                if (_selectedCondensingUnit == null || value == null || value.BaseModel.Index != _selectedCondensingUnit.BaseModel.Index)
                {
                    CondIsUpdated = true;
                    EvapIsUpdated = true;
                    SubcoolingOrLiqTempIsUpdated = true;
                    SuctionIsUpdated = true;
                }
                SetProperty(ref _selectedCondensingUnit, value, () => SelectedCondensingUnit);
                if (!_loadingInProgress)
                {
                    _loadingInProgress = true;
                    UseRequirement = false;
                    _loadingInProgress = false;
                }
                RaisePropertyChanged(() => SelectedBaseModel);
                RaisePropertyChanged(() => ShowCompressorView);
                StatusUpdated();
            }
        }

        /// <summary>
        /// The three sort flags only store and notify. They trigger no re-sort or status update
        /// here.
        /// </summary>
        private bool _sortSelectionListByRef = false;
        public bool SortSelectionListByRef
        {
            get { return _sortSelectionListByRef; }
            set { SetProperty(ref _sortSelectionListByRef, value, () => SortSelectionListByRef); }
        }

        private bool _sortSelectionListByCU = false;
        public bool SortSelectionListByCU
        {
            get { return _sortSelectionListByCU; }
            set { SetProperty(ref _sortSelectionListByCU, value, () => SortSelectionListByCU); }
        }

        private bool _sortSelectionListByComp = false;
        public bool SortSelectionListByComp
        {
            get { return _sortSelectionListByComp; }
            set { SetProperty(ref _sortSelectionListByComp, value, () => SortSelectionListByComp); }
        }

        /// <summary>
        /// Header cells for the six selection-list columns, each replaced as a whole and null until
        /// assigned.
        /// </summary>
        private SelectionListHeaderCellViewModel _columnHeader1 = null;
        public SelectionListHeaderCellViewModel ColumnHeader1
        {
            get { return _columnHeader1; }
            set { SetProperty(ref _columnHeader1, value, () => ColumnHeader1); }
        }

        private SelectionListHeaderCellViewModel _columnHeader2 = null;
        public SelectionListHeaderCellViewModel ColumnHeader2
        {
            get { return _columnHeader2; }
            set { SetProperty(ref _columnHeader2, value, () => ColumnHeader2); }
        }

        private SelectionListHeaderCellViewModel _columnHeader3 = null;
        public SelectionListHeaderCellViewModel ColumnHeader3
        {
            get { return _columnHeader3; }
            set { SetProperty(ref _columnHeader3, value, () => ColumnHeader3); }
        }

        private SelectionListHeaderCellViewModel _columnHeader4 = null;
        public SelectionListHeaderCellViewModel ColumnHeader4
        {
            get { return _columnHeader4; }
            set { SetProperty(ref _columnHeader4, value, () => ColumnHeader4); }
        }

        private SelectionListHeaderCellViewModel _columnHeader5 = null;
        public SelectionListHeaderCellViewModel ColumnHeader5
        {
            get { return _columnHeader5; }
            set { SetProperty(ref _columnHeader5, value, () => ColumnHeader5); }
        }

        private SelectionListHeaderCellViewModel _columnHeader6 = null;
        public SelectionListHeaderCellViewModel ColumnHeader6
        {
            get { return _columnHeader6; }
            set { SetProperty(ref _columnHeader6, value, () => ColumnHeader6); }
        }

        #endregion

        #region SystemEnvelope

        private System.Windows.Media.Imaging.BitmapImage _envelopeImage = null;
        public System.Windows.Media.Imaging.BitmapImage EnvelopeImage
        {
            get { return _envelopeImage; }
            set { SetProperty(ref _envelopeImage, value, () => EnvelopeImage); }
        }

        private EnvelopeKeyViewModel _envelopeKey = null;
        public EnvelopeKeyViewModel EnvelopeKey
        {
            get { return _envelopeKey; }
            set { SetProperty(ref _envelopeKey, value, () => EnvelopeKey); }
        }
        #endregion

        public ObservableCollection<DesktopEnvelopeKeyItemViewModel> EnvelopeKeyItems { get; set; }

        /// <summary>
        /// Created lazily on first read, so callers never get null. Assigning null makes the next
        /// read start a fresh, empty dictionary.
        /// </summary>
        private Dictionary<int, bool> VisibleEnvelopes
        {
            get
            {
                if (_visibleEnvelopes == null)
                    _visibleEnvelopes = new Dictionary<int, bool>();
                return _visibleEnvelopes;
            }
            set
            {
                _visibleEnvelopes = value;
            }
        }

        #region EnvelopeGraph

        private System.Windows.Media.Imaging.BitmapImage _daytimeTemperaturesGraph = null;
        public System.Windows.Media.Imaging.BitmapImage DaytimeTemperaturesGraph
        {
            get { return _daytimeTemperaturesGraph; }
            set { SetProperty(ref _daytimeTemperaturesGraph, value, () => DaytimeTemperaturesGraph); }
        }

        private System.Windows.Media.Imaging.BitmapImage _nighttimeTemperaturesGraph = null;
        public System.Windows.Media.Imaging.BitmapImage NighttimeTemperaturesGraph
        {
            get { return _nighttimeTemperaturesGraph; }
            set { SetProperty(ref _nighttimeTemperaturesGraph, value, () => NighttimeTemperaturesGraph); }
        }

        #endregion

        #region Accessories

        public ObservableCollection<MotorCodeViewModel> MotorCodes { get; set; }

        private AccessoriesViewModel _accessories = null;
        public AccessoriesViewModel Accessories
        {
            get { return _accessories; }
            set { SetProperty(ref _accessories, value, () => Accessories); }
        }

        #endregion

        #region Detail_Technical

        private TechnicalDataViewModel _techData = null;
        public TechnicalDataViewModel TechData
        {
            get { return _techData; }
            set { SetProperty(ref _techData, value, () => TechData); }
        }

        #endregion

        #region Detail_Overview

        private System.Windows.Media.Imaging.BitmapImage _overviewPicture = null;
        public System.Windows.Media.Imaging.BitmapImage OverviewPicture
        {
            get { return _overviewPicture; }
            set { SetProperty(ref _overviewPicture, value, () => OverviewPicture); }
        }

        private string _overviewText = null;
        public string OverviewText
        {
            get { return _overviewText; }
            set { SetProperty(ref _overviewText, value, () => OverviewText); }
        }

        private System.Windows.Documents.FlowDocument _overviewTextXaml = null;
        public System.Windows.Documents.FlowDocument OverviewTextXaml
        {
            get { return _overviewTextXaml; }
            set { SetProperty(ref _overviewTextXaml, value, () => OverviewTextXaml); }
        }

        private bool _showOverviewText = false;
        public bool ShowOverviewText
        {
            get { return _showOverviewText; }
            set { SetProperty(ref _showOverviewText, value, () => ShowOverviewText); }
        }

        #endregion

        #region Detail_Drawings

        /// <summary>
        /// DrawingAvailable is computed from this stream, so its notification follows every
        /// assignment.
        /// </summary>
        public Stream DrawingPdf
        {
            get { return _drawingPdf; }
            set
            {
                SetProperty(ref _drawingPdf, value, () => DrawingPdf);
                RaisePropertyChanged(() => DrawingAvailable);
            }
        }

        private Stream _drawingPdf = null;

        /// <summary>
        /// Plain auto-property without change notification. A binding only sees the value that was
        /// present when it was read.
        /// </summary>
        public string DrawingName { get; set; }

        /// <summary>
        /// True for any non-null stream, whatever its length or position.
        /// </summary>
        public bool DrawingAvailable { get { return (DrawingPdf != null); } }

        private bool _drawingLoaded = false;
        public bool DrawingLoaded
        {
            get { return _drawingLoaded; }
            set
            {
                SetProperty(ref _drawingLoaded, value, () => DrawingLoaded);
            }
        }

        /// <summary>
        /// Drawing3dAvailable is true for any non-null name, so its notification follows every
        /// assignment.
        /// </summary>
        public string Drawing3dName
        {
            get { return _drawing3dName; }
            set
            {
                SetProperty(ref _drawing3dName, value, () => Drawing3dName);
                RaisePropertyChanged(() => Drawing3dAvailable);
            }
        }

        public bool Drawing3dAvailable { get { return Drawing3dName != null; } }

        #endregion				

        #region Detail_Tables

        public ObservableCollection<TableNameViewModel> TableNames { get; set; }

        private TableNameViewModel _selectedTable = null;
        /// <summary>
        /// Outside a load, choosing a table rebuilds the displayed tables immediately. During a
        /// load only the selection is stored.
        /// </summary>
        public TableNameViewModel SelectedTable
        {
            get { return _selectedTable; }
            set
            {
                SetProperty(ref _selectedTable, value, () => SelectedTable);
                if (!_loadingInProgress)
                    UpdateTables();
            }
        }

        /// <summary>
        /// Auto-property without notification. Replacing the object does not refresh bindings.
        /// </summary>
        public TablesViewModel TableData { get; set; }

        public System.Windows.Controls.StackPanel TableXaml
        {
            get { return _tableXaml; }
            set { SetProperty(ref _tableXaml, value, () => TableXaml); }
        }

        private bool _hasTranscriticalTable = false;
        public bool HasTranscriticalTable
        {
            get { return _hasTranscriticalTable; }
            set { SetProperty(ref _hasTranscriticalTable, value, () => HasTranscriticalTable); }
        }

        #endregion

        /// <summary>
        /// The inverse of IsTranscritical. No notification is raised here when IsTranscritical
        /// changes.
        /// </summary>
        public bool AllowAhriDataSheet
        {
            get { return !IsTranscritical; }
        }

        #region MenuOptions

        /// <summary>
        /// Needs at least one selection row and a view other than CompareMode or NotSet. Being
        /// computed, it raises no notification of its own.
        /// </summary>
        public bool ResultsAreVisible
        {
            get
            {
                return SelectionListRows.Count > 0 && View != ViewMode.CompareMode && View != ViewMode.NotSet;
            }
        }

        /// <summary>
        /// Requires a non-condensing-unit view, visible results and rows. It is also false when the
        /// results are transcritical in SI units, so transcritical rows under SI give false even
        /// with results shown.
        /// </summary>
        public bool PolynomialsExportAvailable
        {
            get
            {
                return !IsCondensingUnitView && SelectionListRows.Count > 0 && !(IsTranscritical && UserDetails.Units == MeasurementUnits.SI) && ResultsAreVisible;
            }
        }

        #endregion


        #region AF and VSD
        private decimal _speed;
        /// <summary>
        /// A change of speed triggers StatusUpdated, while MaxSpeed, SpeedUnit and CanEditSpeed
        /// below only store and notify.
        /// </summary>
        public decimal Speed
        {
            get { return _speed; }
            set
            {
                SetProperty(ref _speed, value, () => Speed);
                StatusUpdated();
            }
        }
        public decimal MaxSpeed
        {
            get { return _maxSpeed; }
            set
            {
                SetProperty(ref _maxSpeed, value, () => MaxSpeed);
            }
        }

        private decimal _percentLoaded;
        /// <summary>
        /// Every value is stored, but StatusUpdated runs only from 10 upward. For example, typing 5
        /// just updates the field, while 10 or 75 triggers a status update.
        /// </summary>
        public decimal PercentLoaded
        {
            get { return _percentLoaded; }
            set
            {
                SetProperty(ref _percentLoaded, value, () => PercentLoaded);
                if (value >= 10)
                    StatusUpdated();
            }
        }

        private int _speedTypeIndex;
        /// <summary>
        /// A new speed-type index triggers StatusUpdated, with no range check on the index.
        /// </summary>
        public int SpeedTypeIndex
        {
            get { return _speedTypeIndex; }
            set
            {
                SetProperty(ref _speedTypeIndex, value, () => SpeedTypeIndex);
                StatusUpdated();
            }
        }

        private string _speedUnit;
        public string SpeedUnit
        {
            get { return _speedUnit; }
            set
            {
                SetProperty(ref _speedUnit, value, () => SpeedUnit);

            }
        }
        /// <summary>
        /// A change in whether speed is shown also triggers StatusUpdated, as does
        /// ShowPercentLoaded.
        /// </summary>
        private bool _showSpeed;
        public bool ShowSpeed
        {
            get { return _showSpeed; }
            set
            {
                SetProperty(ref _showSpeed, value, () => ShowSpeed);
                StatusUpdated();
            }
        }
        private bool _canEditSpeed;
        public bool CanEditSpeed
        {
            get { return _canEditSpeed; }
            set
            {
                SetProperty(ref _canEditSpeed, value, () => CanEditSpeed);
            }
        }
        private bool _showPercentLoaded;
        public bool ShowPercentLoaded
        {
            get { return _showPercentLoaded; }
            set
            {
                SetProperty(ref _showPercentLoaded, value, () => ShowPercentLoaded);
                StatusUpdated();
            }
        }
        #endregion
        /// <summary>
        /// Plain auto-properties without notification, holding the envelope size as integers.
        /// </summary>
        public int EnvelopeWidth { get; set; }
        public int EnvelopeHeight { get; set; }

        private string _softwareVersionInfo = null;
        public string SoftwareVersionInfo
        {
            get { return _softwareVersionInfo; }
            set { SetProperty(ref _softwareVersionInfo, value, () => SoftwareVersionInfo); }
        }

        private string _dataVersionInfo = null;
        public string DataVersionInfo
        {
            get { return _dataVersionInfo; }
            set { SetProperty(ref _dataVersionInfo, value, () => DataVersionInfo); }
        }

        /// <summary>
        /// Stores the sort column number without notification or range check.
        /// </summary>
        public int SelectionListSortColumn { get; set; }

        #endregion

        #region Seasonal Performance Report

        /// <summary>
        /// True only when neither pack mode nor annual running cost is on. The ShowPack and
        /// ShowAnnualRunningCost setters raise its notification.
        /// </summary>
        public bool ShowStandardDisplay 
        { 
            get { return !ShowPack && !ShowAnnualRunningCost; }
        }
        /// <summary>
        /// False with no selection. Otherwise it needs the compressor view or an HLR condensing
        /// unit, together with visible results.
        /// </summary>
        public bool ShowSystemDiagram
        {
            get { return SelectedBaseModel == null ? false : (!IsCondensingUnitView || SelectedBaseModel.BaseModel.IsHLR) && ResultsAreVisible; }
        }

        private bool _showSeprReport = false;
        public bool ShowSeprReport
        {
            get { return _showSeprReport; }
            set { SetProperty(ref _showSeprReport, value, () => ShowSeprReport); } 
        }

        private bool _showAnnualRunningCost = false;
        /// <summary>
        /// Turning this on first leaves pack mode and hides and resets the ERP filter, so the two
        /// modes never show together. Turning it off touches nothing else, so ShowPack(true)
        /// setting this false cannot call back into ShowPack.
        /// </summary>
        public bool ShowAnnualRunningCost
        {
            get { return _showAnnualRunningCost; }
            set
            {
                if (value)
                {
                    ShowPack = false;
                    ShowErpFilter = false;
                    ErpFilterIndex = 0;
                }
                SetProperty(ref _showAnnualRunningCost, value, () => ShowAnnualRunningCost);
                RaisePropertyChanged(() => ShowStandardDisplay);
            }
        }

        #endregion

        #region Packs
        /// <summary>
        /// Turning pack mode on sets the pack title and switches off annual running cost. Turning
        /// it off restores the combined requirement and selection title.
        /// </summary>
        private bool _showPack = false;
        public bool ShowPack
        {
            get { return _showPack;  }
            set
            {
                if (value)
                {
                    ReqSelectionTitle = LanguageTranslator.GetTranslatedWord(global::SelectDesktop.Properties.Settings.Default.Language, "PackRequirements");
                    ShowAnnualRunningCost = false;
                }
                else
                    ReqSelectionTitle = LanguageTranslator.GetTranslatedText(global::SelectDesktop.Properties.Settings.Default.Language, "[key.Requirement] / [key.Selection]");

                // The field is stored before the dependent notifications and UpdatePackDisplay, so
                // they read the new mode.
                SetProperty(ref _showPack, value, () => ShowPack);
                RaisePropertyChanged(() => ShowReqSelection);
                RaisePropertyChanged(() => ShowStandardDisplay);
                RaisePropertyChanged(() => ShowMultipleRefrigerants);
                RaisePropertyChanged(() => ShowSingleRefrigerant);                
                UpdatePackDisplay();
            }
        }

        /// <summary>
        /// Reads the field directly, so it relies on the ShowPack setter to raise its notification.
        /// </summary>
        public bool ShowReqSelection { get { return !_showPack; } }

        /// <summary>
        /// False without a current pack or when the pack has no compressors. It is computed and
        /// raises no notification itself.
        /// </summary>
        public bool PackResultsVisible 
        { 
            get { return CurrentPack != null && CurrentPack.TotalNumberOfCompressors > 0; } 
        }

        private string _noPackResultsMessage = null;
        public string NoPackResultsMessage
        {
            get { return _noPackResultsMessage; }
            set { SetProperty(ref _noPackResultsMessage, value, () => NoPackResultsMessage); }
        }

        /// <summary>
        /// Unlike PackResultsVisible, this counts the pack's models rather than its compressors.
        /// </summary>
        public bool PackSelectionResultsVisible 
        { 
            get { return CurrentPack != null && CurrentPack.Models.Count > 0; } 
        }

        public ObservableCollection<RefrigerantViewModel> PackRefrigerants { get; set; }

        private RefrigerantViewModel _singleRefrigerantSelection = null;
        /// <summary>
        /// The chosen single refrigerant for packs. A change triggers StatusUpdated.
        /// </summary>
        public RefrigerantViewModel SingleRefrigerantSelection
        {
            get { return _singleRefrigerantSelection; }
            set
            {
                SetProperty(ref _singleRefrigerantSelection, value, () => SingleRefrigerantSelection);
                StatusUpdated();
            }
        }

        /// <summary>
        /// Starts at 0 and only stores and notifies, with no status update.
        /// </summary>
        private decimal _requiredCapacity = 0;
        public decimal RequiredCapacity
        {
            get { return _requiredCapacity; }
            set { SetProperty(ref _requiredCapacity, value, () => RequiredCapacity); }
        }
        #endregion

    }
}
