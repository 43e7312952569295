/*
 * Maps six dbo tables onto entity classes with LINQ to SQL attributes, so queries through the
 * context's Table properties are translated into SQL against those tables. Each Column attribute
 * names a private field as Storage, so rows are loaded straight into the fields and the property
 * setters run only when code assigns them. Project and SelectUser are linked through
 * SelectUser.CurrentProjectId, and Project.LastSaveId points from one project row to another.
 * Edits reach the database only when the context submits its tracked changes.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace DataManager
{
    /// <summary>
    /// The web variant's project database (LINQ to SQL, attribute-mapped).
    /// </summary>
    public class Selectprojectdata : DataContext
    {
        /// <summary>
        /// The string is handed unchanged to DataContext, which accepts a connection string or a
        /// database file path. The table and column mapping comes from the attributes below.
        /// </summary>
        public Selectprojectdata(string connection) : base(connection) { }

        /// <summary>
        /// Each getter calls GetTable for its entity type. Queries built on the result run only
        /// when enumerated, and inserts or deletes through it wait for the context to submit.
        /// </summary>
        public Table<Project> Projects { get { return GetTable<Project>(); } }
        public Table<SelectUser> SelectUsers { get { return GetTable<SelectUser>(); } }
        public Table<CustomLoad> CustomLoads { get { return GetTable<CustomLoad>(); } }
        public Table<CustomFamily> CustomFamilies { get { return GetTable<CustomFamily>(); } }
        public Table<CustomTable> CustomTables { get { return GetTable<CustomTable>(); } }
        /// <summary>
        /// Each row carries nothing but a script number, which is also its key.
        /// </summary>
        public Table<ChangeLog> ChangeLogs { get { return GetTable<ChangeLog>(); } }
    }

    /// <summary>
    /// A saved project, or a user's autosave working row
    /// </summary>
    [Table(Name = "dbo.Projects")]
    public class Project
    {
        /// <summary>
        /// The key is not marked as database-generated, so the caller must assign the Guid before
        /// inserting. LINQ to SQL also uses it to track identity within the context and to target
        /// updates and deletes.
        /// </summary>
        private Guid _Id;
        /// <summary>
        /// No Column attribute in this file gives a Name, so each column's name is the property's
        /// own name.
        /// </summary>
        [Column(Storage="_Id", IsPrimaryKey=true)]
        public Guid Id { get { return _Id; } set { _Id = value; } }
        private string _Title;
        [Column(Storage="_Title")]
        public string Title { get { return _Title; } set { _Title = value; } }
        /// <summary>
        /// The bool columns here are not nullable. A NULL read from the row cannot be stored in the
        /// field, and loading that row throws.
        /// </summary>
        private bool _IsAutoSave;
        [Column(Storage="_IsAutoSave")]
        public bool IsAutoSave { get { return _IsAutoSave; } set { _IsAutoSave = value; } }
        /// <summary>
        /// A non-nullable DateTime, so every row must carry a value. An unassigned object holds
        /// DateTime.MinValue.
        /// </summary>
        private DateTime _LastUpdate;
        [Column(Storage="_LastUpdate")]
        public DateTime LastUpdate { get { return _LastUpdate; } set { _LastUpdate = value; } }
        /// <summary>
        /// The contact and address columns are strings, so a NULL in the database simply reads as
        /// null.
        /// </summary>
        private string _ContactName;
        [Column(Storage="_ContactName")]
        public string ContactName { get { return _ContactName; } set { _ContactName = value; } }
        private string _CompanyName;
        [Column(Storage="_CompanyName")]
        public string CompanyName { get { return _CompanyName; } set { _CompanyName = value; } }
        private string _PhoneNumber;
        [Column(Storage="_PhoneNumber")]
        public string PhoneNumber { get { return _PhoneNumber; } set { _PhoneNumber = value; } }
        private string _AddressLine1;
        [Column(Storage="_AddressLine1")]
        public string AddressLine1 { get { return _AddressLine1; } set { _AddressLine1 = value; } }
        private string _AddressLine2;
        [Column(Storage="_AddressLine2")]
        public string AddressLine2 { get { return _AddressLine2; } set { _AddressLine2 = value; } }
        private string _AddressLine3;
        [Column(Storage="_AddressLine3")]
        public string AddressLine3 { get { return _AddressLine3; } set { _AddressLine3 = value; } }
        private string _Postcode;
        [Column(Storage="_Postcode")]
        public string Postcode { get { return _Postcode; } set { _Postcode = value; } }
        private string _Country;
        [Column(Storage="_Country")]
        public string Country { get { return _Country; } set { _Country = value; } }
        private string _EmailAddress;
        [Column(Storage="_EmailAddress")]
        public string EmailAddress { get { return _EmailAddress; } set { _EmailAddress = value; } }
        /// <summary>
        /// Nullable, unlike the UserId of the custom rows further down, so a project row may have
        /// no user.
        /// </summary>
        private Guid? _UserId;
        [Column(Storage="_UserId")]
        public Guid? UserId { get { return _UserId; } set { _UserId = value; } }
        /// <summary>
        /// These index columns are nullable ints. Null keeps "nothing selected" distinct from index
        /// 0.
        /// </summary>
        private int? _CompressorIndex;
        [Column(Storage="_CompressorIndex")]
        public int? CompressorIndex { get { return _CompressorIndex; } set { _CompressorIndex = value; } }
        private int? _CondensingUnitIndex;
        [Column(Storage="_CondensingUnitIndex")]
        public int? CondensingUnitIndex { get { return _CondensingUnitIndex; } set { _CondensingUnitIndex = value; } }
        private int? _RefrigerantIndex;
        [Column(Storage="_RefrigerantIndex")]
        public int? RefrigerantIndex { get { return _RefrigerantIndex; } set { _RefrigerantIndex = value; } }
        /// <summary>
        /// Holds several selections in one text column instead of a child table, so it is read and
        /// replaced as a single value.
        /// </summary>
        private string _SelectedRefrigerantIndexes;
        [Column(Storage="_SelectedRefrigerantIndexes")]
        public string SelectedRefrigerantIndexes { get { return _SelectedRefrigerantIndexes; } set { _SelectedRefrigerantIndexes = value; } }
        private int? _PowerSupplyIndex;
        [Column(Storage="_PowerSupplyIndex")]
        public int? PowerSupplyIndex { get { return _PowerSupplyIndex; } set { _PowerSupplyIndex = value; } }
        /// <summary>
        /// Same single-text-column form as the refrigerant list above, here for the family
        /// selections.
        /// </summary>
        private string _CompressorFamilyIndexes;
        [Column(Storage="_CompressorFamilyIndexes")]
        public string CompressorFamilyIndexes { get { return _CompressorFamilyIndexes; } set { _CompressorFamilyIndexes = value; } }
        private string _CondensingUnitFamilyIndexes;
        [Column(Storage="_CondensingUnitFamilyIndexes")]
        public string CondensingUnitFamilyIndexes { get { return _CondensingUnitFamilyIndexes; } set { _CondensingUnitFamilyIndexes = value; } }
        /// <summary>
        /// Plain bool flags. The mapping does not tie them to any particular nullable value below.
        /// </summary>
        private bool _EvapIsTemp;
        [Column(Storage="_EvapIsTemp")]
        public bool EvapIsTemp { get { return _EvapIsTemp; } set { _EvapIsTemp = value; } }
        private bool _CondIsTemp;
        [Column(Storage="_CondIsTemp")]
        public bool CondIsTemp { get { return _CondIsTemp; } set { _CondIsTemp = value; } }
        /// <summary>
        /// The nullable double columns keep null as "not entered", distinct from 0.0, and load a
        /// NULL back as null rather than as a default.
        /// </summary>
        private double? _LiquidTemp;
        [Column(Storage="_LiquidTemp")]
        public double? LiquidTemp { get { return _LiquidTemp; } set { _LiquidTemp = value; } }
        private double? _Subcooling;
        [Column(Storage="_Subcooling")]
        public double? Subcooling { get { return _Subcooling; } set { _Subcooling = value; } }
        private double? _CoolGasTemp;
        [Column(Storage="_CoolGasTemp")]
        public double? CoolGasTemp { get { return _CoolGasTemp; } set { _CoolGasTemp = value; } }
        private double? _EvaporatingTemp;
        [Column(Storage="_EvaporatingTemp")]
        public double? EvaporatingTemp { get { return _EvaporatingTemp; } set { _EvaporatingTemp = value; } }
        /// <summary>
        /// Stored as a double like the temperature columns. The mapping applies no unit or range
        /// check to any of them.
        /// </summary>
        private double? _EvaporatingPressure;
        [Column(Storage="_EvaporatingPressure")]
        public double? EvaporatingPressure { get { return _EvaporatingPressure; } set { _EvaporatingPressure = value; } }
        private double? _EvapSuperheat;
        [Column(Storage="_EvapSuperheat")]
        public double? EvapSuperheat { get { return _EvapSuperheat; } set { _EvapSuperheat = value; } }
        private double? _CondensingTemp;
        [Column(Storage="_CondensingTemp")]
        public double? CondensingTemp { get { return _CondensingTemp; } set { _CondensingTemp = value; } }
        private double? _CondensingPressure;
        [Column(Storage="_CondensingPressure")]
        public double? CondensingPressure { get { return _CondensingPressure; } set { _CondensingPressure = value; } }
        private double? _Superheat;
        [Column(Storage="_Superheat")]
        public double? Superheat { get { return _Superheat; } set { _Superheat = value; } }
        private double? _SGR;
        [Column(Storage="_SGR")]
        public double? SGR { get { return _SGR; } set { _SGR = value; } }
        private double? _Ambient;
        [Column(Storage="_Ambient")]
        public double? Ambient { get { return _Ambient; } set { _Ambient = value; } }
        /// <summary>
        /// Non-nullable flags, so a new object saves false for each one until it is set.
        /// </summary>
        private bool _UseSgr;
        [Column(Storage="_UseSgr")]
        public bool UseSgr { get { return _UseSgr; } set { _UseSgr = value; } }
        private bool _UseLiq;
        [Column(Storage="_UseLiq")]
        public bool UseLiq { get { return _UseLiq; } set { _UseLiq = value; } }
        private bool _UseAll;
        [Column(Storage="_UseAll")]
        public bool UseAll { get { return _UseAll; } set { _UseAll = value; } }
        private bool _Advanced;
        [Column(Storage="_Advanced")]
        public bool Advanced { get { return _Advanced; } set { _Advanced = value; } }
        /// <summary>
        /// Another run of nullable doubles. Null round-trips as null.
        /// </summary>
        private double? _UsefulSuperheat;
        [Column(Storage="_UsefulSuperheat")]
        public double? UsefulSuperheat { get { return _UsefulSuperheat; } set { _UsefulSuperheat = value; } }
        private double? _SuctionLinePd;
        [Column(Storage="_SuctionLinePd")]
        public double? SuctionLinePd { get { return _SuctionLinePd; } set { _SuctionLinePd = value; } }
        private double? _DischargeLinePd;
        [Column(Storage="_DischargeLinePd")]
        public double? DischargeLinePd { get { return _DischargeLinePd; } set { _DischargeLinePd = value; } }
        private double? _EviLiquidLineTempRise;
        [Column(Storage="_EviLiquidLineTempRise")]
        public double? EviLiquidLineTempRise { get { return _EviLiquidLineTempRise; } set { _EviLiquidLineTempRise = value; } }
        /// <summary>
        /// A non-nullable int. An unset object saves 0, and a NULL in the row fails to load.
        /// </summary>
        private int _PowerFrequency;
        [Column(Storage="_PowerFrequency")]
        public int PowerFrequency { get { return _PowerFrequency; } set { _PowerFrequency = value; } }
        /// <summary>
        /// Layout stored as plain text. The mapping gives no length, so any size limit is that of
        /// the database column.
        /// </summary>
        private string _SelectionListColumns;
        [Column(Storage="_SelectionListColumns")]
        public string SelectionListColumns { get { return _SelectionListColumns; } set { _SelectionListColumns = value; } }
        private string _CuSelectionListColumns;
        [Column(Storage="_CuSelectionListColumns")]
        public string CuSelectionListColumns { get { return _CuSelectionListColumns; } set { _CuSelectionListColumns = value; } }
        /// <summary>
        /// The Show flags from here on are non-nullable bools, so every saved project stores an
        /// explicit true or false for each of them.
        /// </summary>
        private bool _ShowScrolls;
        [Column(Storage="_ShowScrolls")]
        public bool ShowScrolls { get { return _ShowScrolls; } set { _ShowScrolls = value; } }
        private bool _ShowSemiHermetics;
        [Column(Storage="_ShowSemiHermetics")]
        public bool ShowSemiHermetics { get { return _ShowSemiHermetics; } set { _ShowSemiHermetics = value; } }
        private bool _ShowScrollAirCon;
        [Column(Storage="_ShowScrollAirCon")]
        public bool ShowScrollAirCon { get { return _ShowScrollAirCon; } set { _ShowScrollAirCon = value; } }
        private bool _ShowScrollRefrigeration;
        [Column(Storage="_ShowScrollRefrigeration")]
        public bool ShowScrollRefrigeration { get { return _ShowScrollRefrigeration; } set { _ShowScrollRefrigeration = value; } }
        private bool _ShowScrollHeating;
        [Column(Storage="_ShowScrollHeating")]
        public bool ShowScrollHeating { get { return _ShowScrollHeating; } set { _ShowScrollHeating = value; } }
        private bool _ShowScrollCompetitors;
        [Column(Storage="_ShowScrollCompetitors")]
        public bool ShowScrollCompetitors { get { return _ShowScrollCompetitors; } set { _ShowScrollCompetitors = value; } }
        private bool _ShowScrollOthers;
        [Column(Storage="_ShowScrollOthers")]
        public bool ShowScrollOthers { get { return _ShowScrollOthers; } set { _ShowScrollOthers = value; } }
        private bool _ShowSemiHermeticStream;
        [Column(Storage="_ShowSemiHermeticStream")]
        public bool ShowSemiHermeticStream { get { return _ShowSemiHermeticStream; } set { _ShowSemiHermeticStream = value; } }
        private bool _ShowSemiHermeticValrerix;
        [Column(Storage="_ShowSemiHermeticValrerix")]
        public bool ShowSemiHermeticValrerix { get { return _ShowSemiHermeticValrerix; } set { _ShowSemiHermeticValrerix = value; } }
        private bool _ShowSemiHermeticSC;
        [Column(Storage="_ShowSemiHermeticSC")]
        public bool ShowSemiHermeticSC { get { return _ShowSemiHermeticSC; } set { _ShowSemiHermeticSC = value; } }
        private bool _ShowSemiHermeticPreviousGen;
        [Column(Storage="_ShowSemiHermeticPreviousGen")]
        public bool ShowSemiHermeticPreviousGen { get { return _ShowSemiHermeticPreviousGen; } set { _ShowSemiHermeticPreviousGen = value; } }
        private bool _ShowSemiHermeticCompetitors;
        [Column(Storage="_ShowSemiHermeticCompetitors")]
        public bool ShowSemiHermeticCompetitors { get { return _ShowSemiHermeticCompetitors; } set { _ShowSemiHermeticCompetitors = value; } }
        private bool _ShowSemiHermeticOthers;
        [Column(Storage="_ShowSemiHermeticOthers")]
        public bool ShowSemiHermeticOthers { get { return _ShowSemiHermeticOthers; } set { _ShowSemiHermeticOthers = value; } }
        private bool _ShowCondensingUnitScroll;
        [Column(Storage="_ShowCondensingUnitScroll")]
        public bool ShowCondensingUnitScroll { get { return _ShowCondensingUnitScroll; } set { _ShowCondensingUnitScroll = value; } }
        private bool _ShowCondensingUnitEasyCool;
        [Column(Storage="_ShowCondensingUnitEasyCool")]
        public bool ShowCondensingUnitEasyCool { get { return _ShowCondensingUnitEasyCool; } set { _ShowCondensingUnitEasyCool = value; } }
        private bool _ShowCondensingUnitDWM;
        [Column(Storage="_ShowCondensingUnitDWM")]
        public bool ShowCondensingUnitDWM { get { return _ShowCondensingUnitDWM; } set { _ShowCondensingUnitDWM = value; } }
        private bool _ShowUnitScrollIndoor;
        [Column(Storage="_ShowUnitScrollIndoor")]
        public bool ShowUnitScrollIndoor { get { return _ShowUnitScrollIndoor; } set { _ShowUnitScrollIndoor = value; } }
        private bool _ShowUnitScrollHLR;
        [Column(Storage="_ShowUnitScrollHLR")]
        public bool ShowUnitScrollHLR { get { return _ShowUnitScrollHLR; } set { _ShowUnitScrollHLR = value; } }
        private bool _ShowUnitScrollOther;
        [Column(Storage="_ShowUnitScrollOther")]
        public bool ShowUnitScrollOther { get { return _ShowUnitScrollOther; } set { _ShowUnitScrollOther = value; } }
        private bool _ShowUnitEazyCoolOutdoor;
        [Column(Storage="_ShowUnitEazyCoolOutdoor")]
        public bool ShowUnitEazyCoolOutdoor { get { return _ShowUnitEazyCoolOutdoor; } set { _ShowUnitEazyCoolOutdoor = value; } }
        private bool _ShowUnitEazyCoolOutdoorNetwork;
        [Column(Storage="_ShowUnitEazyCoolOutdoorNetwork")]
        public bool ShowUnitEazyCoolOutdoorNetwork { get { return _ShowUnitEazyCoolOutdoorNetwork; } set { _ShowUnitEazyCoolOutdoorNetwork = value; } }
        private bool _ShowUnitEazyCoolOther;
        [Column(Storage="_ShowUnitEazyCoolOther")]
        public bool ShowUnitEazyCoolOther { get { return _ShowUnitEazyCoolOther; } set { _ShowUnitEazyCoolOther = value; } }
        private bool _ShowUnitSemiIndoor;
        [Column(Storage="_ShowUnitSemiIndoor")]
        public bool ShowUnitSemiIndoor { get { return _ShowUnitSemiIndoor; } set { _ShowUnitSemiIndoor = value; } }
        private bool _ShowUnitSemiOther;
        [Column(Storage="_ShowUnitSemiOther")]
        public bool ShowUnitSemiOther { get { return _ShowUnitSemiOther; } set { _ShowUnitSemiOther = value; } }
        /// <summary>
        /// A non-nullable bool like the Show flags, so a NULL in the row fails to load.
        /// </summary>
        private bool _ManualSelection;
        [Column(Storage="_ManualSelection")]
        public bool ManualSelection { get { return _ManualSelection; } set { _ManualSelection = value; } }
        /// <summary>
        /// Nullable, so a project with no value stored here reads back null rather than 0.
        /// </summary>
        private double? _Requirement;
        [Column(Storage="_Requirement")]
        public double? Requirement { get { return _Requirement; } set { _Requirement = value; } }
        /// <summary>
        /// Free text. The mapping does not restrict its values.
        /// </summary>
        private string _Region;
        [Column(Storage="_Region")]
        public string Region { get { return _Region; } set { _Region = value; } }
        /// <summary>
        /// A further set of non-nullable Show flags, each stored explicitly per row.
        /// </summary>
        private bool _ShowAccessories;
        [Column(Storage="_ShowAccessories")]
        public bool ShowAccessories { get { return _ShowAccessories; } set { _ShowAccessories = value; } }
        private bool _ShowDrawing;
        [Column(Storage="_ShowDrawing")]
        public bool ShowDrawing { get { return _ShowDrawing; } set { _ShowDrawing = value; } }
        private bool _ShowEnvelope;
        [Column(Storage="_ShowEnvelope")]
        public bool ShowEnvelope { get { return _ShowEnvelope; } set { _ShowEnvelope = value; } }
        private bool _ShowMotorCodes;
        [Column(Storage="_ShowMotorCodes")]
        public bool ShowMotorCodes { get { return _ShowMotorCodes; } set { _ShowMotorCodes = value; } }
        private bool _ShowPerformance;
        [Column(Storage="_ShowPerformance")]
        public bool ShowPerformance { get { return _ShowPerformance; } set { _ShowPerformance = value; } }
        private bool _ShowSelectionList;
        [Column(Storage="_ShowSelectionList")]
        public bool ShowSelectionList { get { return _ShowSelectionList; } set { _ShowSelectionList = value; } }
        private bool _ShowTables;
        [Column(Storage="_ShowTables")]
        public bool ShowTables { get { return _ShowTables; } set { _ShowTables = value; } }
        private bool _ShowTechnicalData;
        [Column(Storage="_ShowTechnicalData")]
        public bool ShowTechnicalData { get { return _ShowTechnicalData; } set { _ShowTechnicalData = value; } }
        /// <summary>
        /// The foreign key behind LastSave. The LastSave setter writes this field, so assigning
        /// through that property keeps the key and the reference in step.
        /// </summary>
        private Guid? _LastSaveId;
        [Column(Storage="_LastSaveId")]
        public Guid? LastSaveId { get { return _LastSaveId; } set { _LastSaveId = value; } }
        /// <summary>
        /// The ints from here down (SelectedProduct, the filter indexes, RpmSpeed, SpeedTypeIndex,
        /// PercentLoaded) are not nullable. They default to 0 on a new object and must not be NULL
        /// in the database.
        /// </summary>
        private int _SelectedProduct;
        [Column(Storage="_SelectedProduct")]
        public int SelectedProduct { get { return _SelectedProduct; } set { _SelectedProduct = value; } }
        private bool _ARISelected;
        [Column(Storage="_ARISelected")]
        public bool ARISelected { get { return _ARISelected; } set { _ARISelected = value; } }
        private bool _IsCondensingUnitView;
        [Column(Storage="_IsCondensingUnitView")]
        public bool IsCondensingUnitView { get { return _IsCondensingUnitView; } set { _IsCondensingUnitView = value; } }
        private int _ModelFilterIndex;
        [Column(Storage="_ModelFilterIndex")]
        public int ModelFilterIndex { get { return _ModelFilterIndex; } set { _ModelFilterIndex = value; } }
        private int _ErpFilterIndex;
        [Column(Storage="_ErpFilterIndex")]
        public int ErpFilterIndex { get { return _ErpFilterIndex; } set { _ErpFilterIndex = value; } }
        private int _RpmSpeed;
        [Column(Storage="_RpmSpeed")]
        public int RpmSpeed { get { return _RpmSpeed; } set { _RpmSpeed = value; } }
        /// <summary>
        /// The only nullable value in this run of speed settings; null is stored when it is not
        /// set.
        /// </summary>
        private double? _SpeedHz;
        [Column(Storage="_SpeedHz")]
        public double? SpeedHz { get { return _SpeedHz; } set { _SpeedHz = value; } }
        private int _SpeedTypeIndex;
        [Column(Storage="_SpeedTypeIndex")]
        public int SpeedTypeIndex { get { return _SpeedTypeIndex; } set { _SpeedTypeIndex = value; } }
        private int _PercentLoaded;
        [Column(Storage="_PercentLoaded")]
        public int PercentLoaded { get { return _PercentLoaded; } set { _PercentLoaded = value; } }
        /// <summary>
        /// Stored as text, not as a number.
        /// </summary>
        private string _DisplayTabId;
        [Column(Storage="_DisplayTabId")]
        public string DisplayTabId { get { return _DisplayTabId; } set { _DisplayTabId = value; } }
        private bool _UseMidPointForGlide;
        [Column(Storage="_UseMidPointForGlide")]
        public bool UseMidPointForGlide { get { return _UseMidPointForGlide; } set { _UseMidPointForGlide = value; } }
        /// <summary>
        /// Several family selections in one text column, like the index lists above.
        /// </summary>
        private string _CustomFamilyIndexes;
        [Column(Storage="_CustomFamilyIndexes")]
        public string CustomFamilyIndexes { get { return _CustomFamilyIndexes; } set { _CustomFamilyIndexes = value; } }
        private bool _ShowCustomFamilies;
        [Column(Storage="_ShowCustomFamilies")]
        public bool ShowCustomFamilies { get { return _ShowCustomFamilies; } set { _ShowCustomFamilies = value; } }
        private string _Location;
        [Column(Storage="_Location")]
        public string Location { get { return _Location; } set { _Location = value; } }
        /// <summary>
        /// decimal? holds the cost values exactly in base ten, unlike the double columns, and null
        /// when not entered.
        /// </summary>
        private decimal? _DayElectricityCost;
        [Column(Storage="_DayElectricityCost")]
        public decimal? DayElectricityCost { get { return _DayElectricityCost; } set { _DayElectricityCost = value; } }
        private decimal? _NightElectricityCost;
        [Column(Storage="_NightElectricityCost")]
        public decimal? NightElectricityCost { get { return _NightElectricityCost; } set { _NightElectricityCost = value; } }
        /// <summary>
        /// Plain text with no check against any list.
        /// </summary>
        private string _Currency;
        [Column(Storage="_Currency")]
        public string Currency { get { return _Currency; } set { _Currency = value; } }
        /// <summary>
        /// Width settings kept as one string per grid, read and replaced whole.
        /// </summary>
        private string _TableColumnWidths;
        [Column(Storage="_TableColumnWidths")]
        public string TableColumnWidths { get { return _TableColumnWidths; } set { _TableColumnWidths = value; } }
        private string _SelectionListColumnWidths;
        [Column(Storage="_SelectionListColumnWidths")]
        public string SelectionListColumnWidths { get { return _SelectionListColumnWidths; } set { _SelectionListColumnWidths = value; } }
        /// <summary>
        /// EntityRef holds the referenced Project. With the context's deferred loading on, the
        /// first read of Entity queries that row by LastSaveId.
        /// </summary>
        private EntityRef<Project> _LastSave;
        /// <summary>
        /// IsForeignKey marks LastSaveId on this row as pointing at the Id of a Project, so one
        /// project row can refer to another in the same table.
        /// </summary>
        [Association(Storage = "_LastSave", ThisKey = "LastSaveId", OtherKey = "Id", IsForeignKey = true)]
        public Project LastSave
        {
            get { return _LastSave.Entity; }
            // Assigning a project copies its Id into the key, and assigning null clears the key.
            // For example, setting LastSave to a project with Id X leaves LastSaveId equal to X.
            set { _LastSave.Entity = value; _LastSaveId = value == null ? (Guid?)null : value.Id; }
        }
        /// <summary>
        /// Created here so the set exists on every new object. The setter calls Assign, which
        /// replaces the contents but keeps this same instance in the field.
        /// </summary>
        private EntitySet<SelectUser> _SelectUsers = new EntitySet<SelectUser>();
        /// <summary>
        /// The other side of SelectUser.Project: it lists the users whose CurrentProjectId equals
        /// this Id. The foreign key lives on the user row, not here.
        /// </summary>
        [Association(Storage = "_SelectUsers", ThisKey = "Id", OtherKey = "CurrentProjectId")]
        public EntitySet<SelectUser> SelectUsers { get { return _SelectUsers; } set { _SelectUsers.Assign(value); } }
    }

    /// <summary>
    /// A user account and its current project
    /// </summary>
    [Table(Name = "dbo.SelectUsers")]
    public class SelectUser
    {
        /// <summary>
        /// A Guid key that the database does not generate, so it must be assigned before insert.
        /// </summary>
        private Guid _Id;
        [Column(Storage="_Id", IsPrimaryKey=true)]
        public Guid Id { get { return _Id; } set { _Id = value; } }
        /// <summary>
        /// Name, company and address strings; NULL columns read back as null.
        /// </summary>
        private string _FirstName;
        [Column(Storage="_FirstName")]
        public string FirstName { get { return _FirstName; } set { _FirstName = value; } }
        private string _Surname;
        [Column(Storage="_Surname")]
        public string Surname { get { return _Surname; } set { _Surname = value; } }
        private string _Company;
        [Column(Storage="_Company")]
        public string Company { get { return _Company; } set { _Company = value; } }
        private string _EmailAddress;
        [Column(Storage="_EmailAddress")]
        public string EmailAddress { get { return _EmailAddress; } set { _EmailAddress = value; } }
        private string _AddressLine1;
        [Column(Storage="_AddressLine1")]
        public string AddressLine1 { get { return _AddressLine1; } set { _AddressLine1 = value; } }
        private string _AddressLine2;
        [Column(Storage="_AddressLine2")]
        public string AddressLine2 { get { return _AddressLine2; } set { _AddressLine2 = value; } }
        private string _AddressLine3;
        [Column(Storage="_AddressLine3")]
        public string AddressLine3 { get { return _AddressLine3; } set { _AddressLine3 = value; } }
        private string _Country;
        [Column(Storage="_Country")]
        public string Country { get { return _Country; } set { _Country = value; } }
        /// <summary>
        /// A plain string; the mapping does not check it against any list.
        /// </summary>
        private string _Language;
        [Column(Storage="_Language")]
        public string Language { get { return _Language; } set { _Language = value; } }
        private string _Postcode;
        [Column(Storage="_Postcode")]
        public string Postcode { get { return _Postcode; } set { _Postcode = value; } }
        private string _PhoneNumber;
        [Column(Storage="_PhoneNumber")]
        public string PhoneNumber { get { return _PhoneNumber; } set { _PhoneNumber = value; } }
        /// <summary>
        /// A non-nullable bool, so a NULL in the row fails to load.
        /// </summary>
        private bool _IsFirstLogin;
        [Column(Storage="_IsFirstLogin")]
        public bool IsFirstLogin { get { return _IsFirstLogin; } set { _IsFirstLogin = value; } }
        /// <summary>
        /// Nullable, so a user may have no current project. This is the key that both the Project
        /// association here and Project.SelectUsers use.
        /// </summary>
        private Guid? _CurrentProjectId;
        [Column(Storage="_CurrentProjectId")]
        public Guid? CurrentProjectId { get { return _CurrentProjectId; } set { _CurrentProjectId = value; } }
        /// <summary>
        /// Stored as a plain int. Any enum meaning is applied outside this mapping.
        /// </summary>
        private int _MeasurementUnits;
        [Column(Storage="_MeasurementUnits")]
        public int MeasurementUnits { get { return _MeasurementUnits; } set { _MeasurementUnits = value; } }
        /// <summary>
        /// Several table ids held in one text column instead of a link table.
        /// </summary>
        private string _SelectedTableIds;
        [Column(Storage="_SelectedTableIds")]
        public string SelectedTableIds { get { return _SelectedTableIds; } set { _SelectedTableIds = value; } }
        /// <summary>
        /// Marked as the foreign-key side: CurrentProjectId on this row refers to Project.Id.
        /// </summary>
        private EntityRef<Project> _Project;
        [Association(Storage = "_Project", ThisKey = "CurrentProjectId", OtherKey = "Id", IsForeignKey = true)]
        public Project Project
        {
            get { return _Project.Entity; }
            // Mirrors Project.LastSave: assigning a project with Id X sets CurrentProjectId to X,
            // and null clears it.
            set { _Project.Entity = value; _CurrentProjectId = value == null ? (Guid?)null : value.Id; }
        }
    }

    /// <summary>
    /// A user's custom loads for one location (comma-joined values)
    /// </summary>
    [Table(Name = "dbo.CustomLoads")]
    public class CustomLoad
    {
        /// <summary>
        /// Keyed by its own ID. The user and location pair is not the key, so the mapping allows
        /// several rows to share one pair.
        /// </summary>
        private Guid _ID;
        [Column(Storage="_ID", IsPrimaryKey=true)]
        public Guid ID { get { return _ID; } set { _ID = value; } }
        private Guid _UserId;
        /// <summary>
        /// Not nullable, unlike Project.UserId, so every custom row must name a user.
        /// </summary>
        [Column(Storage="_UserId")]
        public Guid UserId { get { return _UserId; } set { _UserId = value; } }
        private string _Location;
        [Column(Storage="_Location")]
        public string Location { get { return _Location; } set { _Location = value; } }
        /// <summary>
        /// Day loads and night percentages are two separate text columns, each holding a whole
        /// series.
        /// </summary>
        private string _DayLoads;
        [Column(Storage="_DayLoads")]
        public string DayLoads { get { return _DayLoads; } set { _DayLoads = value; } }
        private string _NightLoadPercentages;
        [Column(Storage="_NightLoadPercentages")]
        public string NightLoadPercentages { get { return _NightLoadPercentages; } set { _NightLoadPercentages = value; } }
    }

    /// <summary>
    /// A user's custom family (comma-joined base model indexes)
    /// </summary>
    [Table(Name = "dbo.CustomFamilies")]
    public class CustomFamily
    {
        /// <summary>
        /// A Guid key set by the caller before insert, as in the other tables.
        /// </summary>
        private Guid _ID;
        [Column(Storage="_ID", IsPrimaryKey=true)]
        public Guid ID { get { return _ID; } set { _ID = value; } }
        private Guid _UserId;
        [Column(Storage="_UserId")]
        public Guid UserId { get { return _UserId; } set { _UserId = value; } }
        /// <summary>
        /// Stored as given. The mapping does not make names unique per user.
        /// </summary>
        private string _Name;
        [Column(Storage="_Name")]
        public string Name { get { return _Name; } set { _Name = value; } }
        /// <summary>
        /// One text column listing the chosen base models.
        /// </summary>
        private string _BaseModelIndexes;
        [Column(Storage="_BaseModelIndexes")]
        public string BaseModelIndexes { get { return _BaseModelIndexes; } set { _BaseModelIndexes = value; } }
    }

    /// <summary>
    /// A user's custom capacity table
    /// </summary>
    [Table(Name = "dbo.CustomTables")]
    public class CustomTable
    {
        /// <summary>
        /// A Guid key set by the caller before insert.
        /// </summary>
        private Guid _ID;
        [Column(Storage="_ID", IsPrimaryKey=true)]
        public Guid ID { get { return _ID; } set { _ID = value; } }
        private Guid _UserId;
        [Column(Storage="_UserId")]
        public Guid UserId { get { return _UserId; } set { _UserId = value; } }
        private string _Name;
        [Column(Storage="_Name")]
        public string Name { get { return _Name; } set { _Name = value; } }
        /// <summary>
        /// A start, increment and end for the columns, followed by the same three for the rows.
        /// They are stored as given, and nothing here checks that they agree with one another.
        /// </summary>
        private double _ColumnStart;
        [Column(Storage="_ColumnStart")]
        public double ColumnStart { get { return _ColumnStart; } set { _ColumnStart = value; } }
        private double _ColumnIncrement;
        [Column(Storage="_ColumnIncrement")]
        public double ColumnIncrement { get { return _ColumnIncrement; } set { _ColumnIncrement = value; } }
        private double _ColumnEnd;
        [Column(Storage="_ColumnEnd")]
        public double ColumnEnd { get { return _ColumnEnd; } set { _ColumnEnd = value; } }
        private double _RowStart;
        [Column(Storage="_RowStart")]
        public double RowStart { get { return _RowStart; } set { _RowStart = value; } }
        private double _RowIncrement;
        [Column(Storage="_RowIncrement")]
        public double RowIncrement { get { return _RowIncrement; } set { _RowIncrement = value; } }
        private double _RowEnd;
        [Column(Storage="_RowEnd")]
        public double RowEnd { get { return _RowEnd; } set { _RowEnd = value; } }
        /// <summary>
        /// A non-nullable flag, so each table row is stored as one kind or the other.
        /// </summary>
        private bool _IsCondensingUnitTable;
        [Column(Storage="_IsCondensingUnitTable")]
        public bool IsCondensingUnitTable { get { return _IsCondensingUnitTable; } set { _IsCondensingUnitTable = value; } }
        /// <summary>
        /// A non-nullable flag stored next to the two non-nullable counts below, which default to 0
        /// on a new object.
        /// </summary>
        private bool _IsCustom;
        [Column(Storage="_IsCustom")]
        public bool IsCustom { get { return _IsCustom; } set { _IsCustom = value; } }
        private int _CustomColumnCount;
        [Column(Storage="_CustomColumnCount")]
        public int CustomColumnCount { get { return _CustomColumnCount; } set { _CustomColumnCount = value; } }
        private int _CustomRowCount;
        [Column(Storage="_CustomRowCount")]
        public int CustomRowCount { get { return _CustomRowCount; } set { _CustomRowCount = value; } }
        /// <summary>
        /// A plain int column with no conversion mapped.
        /// </summary>
        private int _Units;
        [Column(Storage="_Units")]
        public int Units { get { return _Units; } set { _Units = value; } }
        /// <summary>
        /// Column and row headers are stored as two separate text columns.
        /// </summary>
        private string _ColumnHeaders;
        [Column(Storage="_ColumnHeaders")]
        public string ColumnHeaders { get { return _ColumnHeaders; } set { _ColumnHeaders = value; } }
        private string _RowHeaders;
        [Column(Storage="_RowHeaders")]
        public string RowHeaders { get { return _RowHeaders; } set { _RowHeaders = value; } }
    }

    /// <summary>
    /// An applied database change script
    /// </summary>
    [Table(Name = "dbo.ChangeLogs")]
    public class ChangeLog
    {
        /// <summary>
        /// The script number is itself the key and is not generated. Each number can appear only
        /// once and must be inserted explicitly.
        /// </summary>
        private int _ChangeScript;
        [Column(Storage="_ChangeScript", IsPrimaryKey=true)]
        public int ChangeScript { get { return _ChangeScript; } set { _ChangeScript = value; } }
    }
}
