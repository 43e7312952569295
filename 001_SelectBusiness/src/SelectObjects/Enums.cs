namespace SelectBusiness.SelectObjects
{
    /// <summary>
    /// Compressor types
    /// </summary>
    public enum CompressorType
    {
        /// <summary>
        /// Open
        /// </summary>
        OPEN = 1,
        /// <summary>
        /// Scroll
        /// </summary>
        SCROLL = 2,
        /// <summary>
        /// Screw
        /// </summary>
        SCREW = 3,
        /// <summary>
        /// Hermetic
        /// </summary>
        HERMETIC = 4,
        /// <summary>
        /// Semi hermetic
        /// </summary>
        SEMIHERMETIC = 5,
        /// <summary>
        /// Two stage
        /// </summary>
        TWOSTAGE = 6,
        /// <summary>
        /// EVI
        /// </summary>
        EVI = 7,
        /// <summary>
        /// VIMF
        /// </summary>
        VIMF = 8,
        /// <summary>
        /// Ideal
        /// </summary>
        IDEAL = 9,
        /// <summary>
        /// TL
        /// </summary>
        TL = 10
    }

    /// <summary>
    /// Default operating conditions
    /// </summary>
    public enum DefaultOperatingConditions
    {
        /// <summary>
        /// ARI low temperature
        /// </summary>
        AriLowTemp = 0,
        /// <summary>
        /// ARI medium temperature
        /// </summary>
        AriMediumTemp = 1,
        /// <summary>
        /// ARI high temperature
        /// </summary>
        AriHighTemp = 2,
        /// <summary>
        /// EN low temperature
        /// </summary>
        EnLowTemp = 3,
        /// <summary>
        /// EN medium temperature
        /// </summary>
        EnMediumTemp = 4,
        /// <summary>
        /// EN high temperature
        /// </summary>
        EnHighTemp = 5,
        /// <summary>
        /// CU low temperature
        /// </summary>
        CuLowTemp = 6,
        /// <summary>
        /// CU medium temperature
        /// </summary>
        CuMediumTemp = 7,
        /// <summary>
        /// CU high temperature
        /// </summary>
        CuHighTemp = 8,
        /// <summary>
        /// R744 low temperature
        /// </summary>
        R744LowTemp = 9,
        /// <summary>
        /// R744 medium temperature
        /// </summary>
        R744MedTemp = 10,
        /// <summary>
        /// R744 high temperature
        /// </summary>
        R744HighTemp = 11,
        /// <summary>
        /// Asercom air conditioning
        /// </summary>
        AsercomAirCon = 12,
        /// <summary>
        /// Asercom refrigeration
        /// </summary>
        AsercomRef = 13,
        /// <summary>
        /// Asercom R744 subcritical
        /// </summary>
        AsercomR744Subcritical = 14,
        /// <summary>
        /// Asercom R744 transcritical
        /// </summary>
        AsercomR744Transcritical = 15,
        /// <summary>
        /// Asercom condensing unit
        /// </summary>
        AsercomCU = 16
    }

    /// <summary>
    /// ErP filter options
    /// </summary>
    public enum ErpFilterOptions
    {
        /// <summary>
        /// All models
        /// </summary>
        AllModels = 0,
        /// <summary>
        /// ErP compliant models only
        /// </summary>
        ErpCompliantModels = 1
    }

    /// <summary>
    /// Selection error codes
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// No error
        /// </summary>
        NoError = 0,
        /// <summary>
        /// Needs fan
        /// </summary>
        NeedsFan = 1,
        /// <summary>
        /// Needs max superheat
        /// </summary>
        NeedsMaxSup = 2,
        /// <summary>
        /// Engineering
        /// </summary>
        Engineering = 3,
        /// <summary>
        /// Low superheat risk zone
        /// </summary>
        LowSuperheatRiskZone = 4,
        /// <summary>
        /// High superheat
        /// </summary>
        HighSuperheat = 5,
        /// <summary>
        /// First fatal error code
        /// </summary>
        FirstFatalError = 5,
        /// <summary>
        /// Low superheat
        /// </summary>
        LowSuperheat = 6,
        /// <summary>
        /// High condensing
        /// </summary>
        HighCond = 7,
        /// <summary>
        /// Low condensing
        /// </summary>
        LowCond = 8,
        /// <summary>
        /// High evaporating
        /// </summary>
        HighEvap = 9,
        /// <summary>
        /// Low evaporating
        /// </summary>
        LowEvap = 10,
        /// <summary>
        /// High subcooling
        /// </summary>
        HighSubcooling = 11,
        /// <summary>
        /// Low liquid temperature
        /// </summary>
        LowLiquidTemp = 12,
        /// <summary>
        /// High liquid temperature
        /// </summary>
        HighLiquidTemp = 13,
        /// <summary>
        /// High discharge temperature
        /// </summary>
        HighDischargeTemp = 14,
        /// <summary>
        /// Low discharge pressure
        /// </summary>
        LowDischargePressure = 15,
        /// <summary>
        /// High power
        /// </summary>
        HighPower = 16,
        /// <summary>
        /// Low condensing rating
        /// </summary>
        LowCondRating = 17,
        /// <summary>
        /// Low pressure difference
        /// </summary>
        LowPressureDiff = 18,
        /// <summary>
        /// High useful superheat
        /// </summary>
        HighUsefulSht = 19,
        /// <summary>
        /// Low loading
        /// </summary>
        LowLoading = 20,
        /// <summary>
        /// Low speed
        /// </summary>
        LowSpeed = 21,
        /// <summary>
        /// High speed
        /// </summary>
        HighSpeed = 22,
        /// <summary>
        /// No application
        /// </summary>
        NoApplication = 23,
        /// <summary>
        /// No envelope
        /// </summary>
        NoEnvelope = 24,
        /// <summary>
        /// High iterations
        /// </summary>
        HighIterations = 25,
        /// <summary>
        /// Wet injection
        /// </summary>
        WetInjection = 26,
        /// <summary>
        /// No data
        /// </summary>
        NoData = 27,
        NotValidHvPressureRatio = 28
    }

    /// <summary>
    /// Family kinds
    /// </summary>
    public enum FamilyKind
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Compressor
        /// </summary>
        Compressor = 1,
        /// <summary>
        /// Condensing unit
        /// </summary>
        CondensingUnit = 2
    }

    /// <summary>
    /// Glide refrigerant protocol
    /// </summary>
    public enum GlideRefrigerantProtocol
    {
        /// <summary>
        /// Mid point
        /// </summary>
        MidPoint = 1,
        /// <summary>
        /// Dew point
        /// </summary>
        DewPoint = 2
    }

    /// <summary>
    /// Measurement units
    /// </summary>
    public enum MeasurementUnits
    {
        /// <summary>
        /// SI
        /// </summary>
        SI = 0,
        /// <summary>
        /// Imperial
        /// </summary>
        Imperial = 1,
        /// <summary>
        /// kCal
        /// </summary>
        KCal = 2,
        /// <summary>
        /// Envelope given in pressures (psi)
        /// </summary>
        PSI = 3
    }

    /// <summary>
    /// Model filter options
    /// </summary>
    public enum ModelFilterOptions
    {
        /// <summary>
        /// All models
        /// </summary>
        AllModels = 0,
        /// <summary>
        /// Low temperature models
        /// </summary>
        LowTempModels = 1,
        /// <summary>
        /// Medium temperature models
        /// </summary>
        MediumTempModels = 2,
        /// <summary>
        /// Low and medium temperature models
        /// </summary>
        LowAndMediumTempModels = 3,
        /// <summary>
        /// High temperature models
        /// </summary>
        HighTempModels = 4
    }

    /// <summary>
    /// Calculation parameters
    /// </summary>
    public enum Params
    {
        /// <summary>
        /// Error code
        /// </summary>
        ErrorCode = 0,
        /// <summary>
        /// Capacity
        /// </summary>
        Capacity = 1,
        /// <summary>
        /// Power
        /// </summary>
        Power = 2,
        /// <summary>
        /// Current
        /// </summary>
        Current = 3,
        /// <summary>
        /// COP
        /// </summary>
        COP = 4,
        /// <summary>
        /// Volumetric efficiency
        /// </summary>
        VolEfficiency = 5,
        /// <summary>
        /// Isentropic efficiency
        /// </summary>
        IsenEfficiency = 6,
        /// <summary>
        /// Mass flow
        /// </summary>
        MassFlow = 7,
        /// <summary>
        /// Heat rejection
        /// </summary>
        HeatRejection = 8,
        /// <summary>
        /// Condensing temperature
        /// </summary>
        CondTemp = 9,
        /// <summary>
        /// Discharge temperature
        /// </summary>
        DischargeTemp = 10,
        /// <summary>
        /// Heating capacity
        /// </summary>
        HeatingCapacity = 11,
        /// <summary>
        /// Liquid temperature
        /// </summary>
        LiquidTemp = 12,
        /// <summary>
        /// Power factor
        /// </summary>
        Pfactor = 13,
        /// <summary>
        /// Intermediate pressure
        /// </summary>
        IntermediatePressure = 14,
        /// <summary>
        /// Pressure difference
        /// </summary>
        PressureDiff = 15,
        /// <summary>
        /// Swept volume
        /// </summary>
        SweptVol = 16,
        /// <summary>
        /// System capacity
        /// </summary>
        SystemCapacity = 17,
        /// <summary>
        /// Load ratio
        /// </summary>
        LoadRatio = 18,
        /// <summary>
        /// Subcooler capacity
        /// </summary>
        SubcoolerCapacity = 19,
        /// <summary>
        /// Refrigeration COP
        /// </summary>
        RefCop = 20,
        /// <summary>
        /// Evaporating pressure
        /// </summary>
        EvapPressure = 21,
        /// <summary>
        /// Condensing pressure
        /// </summary>
        CondPressure = 22,
        /// <summary>
        /// Seasonal efficiency
        /// </summary>
        SeasEffy = 23,
        /// <summary>
        /// Injection mass flow
        /// </summary>
        InjectionMassFlow = 24,
        /// <summary>
        /// TVI
        /// </summary>
        TVI = 25,
        /// <summary>
        /// Saturated intermediate temperature, bubble
        /// </summary>
        TsiBubble = 26,
        /// <summary>
        /// Saturated intermediate temperature, dew
        /// </summary>
        TsiDew = 27,
        /// <summary>
        /// Temperature
        /// </summary>
        Temperature = 9,
        /// <summary>
        /// Pressure
        /// </summary>
        Pressure = 21,
        /// <summary>
        /// Temperature difference
        /// </summary>
        TempDiff = 28,
        /// <summary>
        /// Volume
        /// </summary>
        Volume = 29,
        /// <summary>
        /// Technical data
        /// </summary>
        TechData = 30,
        /// <summary>
        /// Percent loaded
        /// </summary>
        PercentLoaded = 31,
        /// <summary>
        /// Inverter speed
        /// </summary>
        InverterSpeed = 32,
        /// <summary>
        /// Heating COP
        /// </summary>
        HeatingCOP = 34,
        /// <summary>
        /// Displacement
        /// </summary>
        Displacement = 35,
        /// <summary>
        /// Net capacity
        /// </summary>
        NetCapacity = 36,
        /// <summary>
        /// Gross net capacity
        /// </summary>
        GrossNetCapacity = 37,
        /// <summary>
        /// Superheat
        /// </summary>
        Superheat = 38,
        /// <summary>
        /// Pressure drop
        /// </summary>
        PressureDrop = 39,
        /// <summary>
        /// Water volume flow
        /// </summary>
        WaterVolume = 40,
        /// <summary>
        /// Total water volume flow
        /// </summary>
        TotalWaterVolume = 41
    }

    /// <summary>
    /// Power frequency
    /// </summary>
    public enum PowerFrequency
    {
        /// <summary>
        /// 50 Hz
        /// </summary>
        fiftyHz = 50,
        /// <summary>
        /// 60 Hz
        /// </summary>
        sixtyHz = 60
    }

    /// <summary>
    /// Product classes
    /// </summary>
    public enum ProductClass
    {
        /// <summary>
        /// Compressor
        /// </summary>
        Compressor = 0,
        /// <summary>
        /// Condensing unit
        /// </summary>
        CondUnit = 1,
        /// <summary>
        /// Heat pump
        /// </summary>
        HeatPump = 2,
        /// <summary>
        /// Valve
        /// </summary>
        Valve = 3
    }

    /// <summary>
    /// Running cost period
    /// </summary>
    public enum RunningCostPeriod
    {
        /// <summary>
        /// Day
        /// </summary>
        Day = 0,
        /// <summary>
        /// Night
        /// </summary>
        Night = 1
    }

    /// <summary>
    /// Sound application codes
    /// </summary>
    public enum SoundApplicationCode
    {
        /// <summary>
        /// Low temperature
        /// </summary>
        LowTemp = 0,
        /// <summary>
        /// Medium temperature
        /// </summary>
        MediumTemp = 1,
        /// <summary>
        /// High temperature
        /// </summary>
        HighTemp = 2
    }

    /// <summary>
    /// Speed label
    /// </summary>
    public enum SpeedLabel
    {
        /// <summary>
        /// Compressor speed
        /// </summary>
        CompressorSpeed = 1,
        /// <summary>
        /// Drive frequency
        /// </summary>
        DriveFrequency = 2
    }

    /// <summary>
    /// Speed type
    /// </summary>
    public enum SpeedType
    {
        /// <summary>
        /// Hz
        /// </summary>
        SpeedTypeHz = 0,
        /// <summary>
        /// RPM
        /// </summary>
        SpeedTypeRpm = 1
    }

    /// <summary>
    /// Temperature reference
    /// </summary>
    public enum TemperatureRef
    {
        /// <summary>
        /// Dew point
        /// </summary>
        DewPoint = 0,
        /// <summary>
        /// Mid point
        /// </summary>
        MidPoint = 1
    }

    /// <summary>
    /// View mode
    /// </summary>
    public enum ViewMode
    {
        /// <summary>
        /// Not set
        /// </summary>
        NotSet = 0,
        /// <summary>
        /// Compressors
        /// </summary>
        Compressors = 1,
        /// <summary>
        /// Condensing units
        /// </summary>
        CondensingUnits = 2,
        /// <summary>
        /// Components
        /// </summary>
        Components = 3,
        CompareMode = 4
    }

    /// <summary>
    /// Values of DayNightRecord.Tag (dayNight.dat)
    /// </summary>
    public static class EDNTableType
    {
        /// <summary>
        /// Location given as temperature bins rather than monthly means
        /// </summary>
        public const int BinMemberTable = 1;
    }
}
