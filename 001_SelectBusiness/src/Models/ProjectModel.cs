/*
 * Holds one saved project's settings as flat, mostly primitive properties and turns them into
 * richer objects through an ISelectData lookup service and the Config settings store. Index-list
 * strings such as SelectedRefrigerantIndexes, the family index lists, CustomFamilyIndexes and the
 * column strings are comma-separated, and paired getters and setters parse and rebuild them.
 * Properties like Refrigerant, PowerSupply and Families resolve stored indexes through _data each
 * time they are read, so the model keeps only indexes. OperatingConditions builds an OpConditions
 * from the stored values, runs its cycle calculation, and on set copies the calculated values
 * back. InsertDefaults fills a new project from configuration and must run after a constructor has
 * supplied _data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SelectBusiness.Abstract;
using Omu.ValueInjecter;
using SelectBusiness.SelectObjects;
using SelectConfiguration;

namespace SelectBusiness.Models
{
    /// <summary>
    /// This is just a model class, used to move data from the database to the application, 
    /// and provide convenience methods to access values, and even to convert values
    /// for typing. 
    /// </summary>
    public class ProjectModel
    {
        #region attributes

        /// <summary>
        /// Lookup service behind every index-to-object property; only the constructors assign it,
        /// and the Refrigerant, PowerSupply, family and SelectedRefrigerants getters dereference it
        /// on each read.
        /// </summary>
        private ISelectData _data = null;

        #endregion

        #region data properties

        public bool Online { get; set; }
        public Guid Id { get; set; }
        public string Title { get; set; }
        public bool IsAutoSave { get; set; }
        public DateTime LastUpdate { get; set; }
        public string ContactName { get; set; }
        public string CompanyName { get; set; }
        public string PhoneNumber { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string Postcode { get; set; }
        public string Country { get; set; }
        public string EmailAddress { get; set; }
        public Guid? UserId { get; set; }
        /// <summary>
        /// Read and written through BaseModelIndex when the choice depends on IsCondensingUnitView;
        /// the two indexes are kept separately so switching views keeps each selection.
        /// </summary>
        public int? CompressorIndex { get; set; }
        public int? CondensingUnitIndex { get; set; }
        public int? RefrigerantIndex { get; set; }
        /// <summary>
        /// Comma-separated refrigerant indexes parsed and rebuilt by SelectedRefrigerants.
        /// </summary>
        public string SelectedRefrigerantIndexes { get; set; }
        public int? PowerSupplyIndex { get; set; }
        /// <summary>
        /// The two family lists are comma-separated integer indexes; Families, CompressorFamilies
        /// and CondensingUnitFamilies parse them and SetFamilyIndexes writes them.
        /// </summary>
        public string CompressorFamilyIndexes { get; set; }
        public string CondensingUnitFamilyIndexes { get; set; }
        /// <summary>
        /// Comma-separated GUID strings, read by GetCustomFamilyIndexes and written by
        /// SetCustomFamilyIndexes.
        /// </summary>
        public string CustomFamilyIndexes { get; set; }
        public bool ShowCustomFamilies { get; set; }
        /// <summary>
        /// True selects the temperature value and false the pressure value for that side when
        /// OpConditions is built; both values are stored either way.
        /// </summary>
        public bool EvapIsTemp { get; set; }
        public bool CondIsTemp { get; set; }
        public double? LiquidTemp { get; set; }
        public double? Subcooling { get; set; }
        public double? CoolGasTemp { get; set; }
        public double? EvaporatingTemp { get; set; }
        public double? EvaporatingPressure { get; set; }
        public double? EvapSuperheat { get; set; }
        public double? CondensingTemp { get; set; }
        public double? CondensingPressure { get; set; }
        public double? Superheat { get; set; }
        public double? UsefulSuperheat { get; set; }
        public double? SGR { get; set; }
        public double? Ambient { get; set; }
        public double? SuctionLinePd { get; set; }
        public double? DischargeLinePd { get; set; }
        public double? EviLiquidLineTempRise { get; set; }
        public bool UseSgr { get; set; }
        public bool UseAll { get; set; }
        public bool UseLiq { get; set; }
        public bool Advanced { get; set; }
        public int PowerFrequency { get; set; }
        /// <summary>
        /// Serialized selection list columns for the compressor and condensing unit views, parsed
        /// by GetColumns and produced by GetColumnData.
        /// </summary>
        public string SelectionListColumns { get; set; }
        public string CuSelectionListColumns { get; set; }
        public bool ShowScrollAirCon { get; set; }
        public bool ShowScrollRefrigeration { get; set; }
        public bool ShowScrollHeating { get; set; }
        public bool ShowScrollCompetitors { get; set; }
        public bool ShowScrollOthers { get; set; }
        public bool ShowSemiHermeticStream { get; set; }
        public bool ShowSemiHermeticValrerix { get; set; }
        public bool ShowSemiHermeticSC { get; set; }
        public bool ShowSemiHermeticPreviousGen { get; set; }
        public bool ShowSemiHermeticCompetitors { get; set; }
        public bool ShowSemiHermeticOthers { get; set; }
        public bool ShowCondensingUnitScroll { get; set; }
        public bool ShowCondensingUnitEasyCool { get; set; }
        public bool ShowCondensingUnitDWM { get; set; }
        public bool ShowUnitScrollIndoor { get; set; }
        public bool ShowUnitScrollHLR { get; set; }
        public bool ShowUnitScrollOther { get; set; }
        public bool ShowUnitEazyCoolOutdoor { get; set; }
        public bool ShowUnitEazyCoolOutdoorNetwork { get; set; }
        public bool ShowUnitEazyCoolOther { get; set; }
        public bool ShowUnitSemiIndoor { get; set; }
        public bool ShowUnitSemiOther { get; set; }
        public bool ManualSelection { get; set; }
        public double? Requirement { get; set; }
        public string Region { get; set; }
        public bool ShowAccessories { get; set; }
        public bool ShowDrawing { get; set; }
        public bool ShowEnvelope { get; set; }
        public bool ShowMotorCodes { get; set; }
        public bool ShowPerformance { get; set; }
        public bool ShowSelectionList { get; set; }
        public bool ShowTables { get; set; }
        public bool ShowTechnicalData { get; set; }
        public Guid? LastSaveId { get; set; }
        public int SelectedProduct { get; set; }
        public bool ARISelected { get; set; }
        public bool ShowScrolls { get; set; }
        public bool ShowSemiHermetics { get; set; }
        public bool IsCondensingUnitView { get; set; }
        /// <summary>
        /// Integer storage behind the ModelFilter and ErpFilter enum properties.
        /// </summary>
        public int ModelFilterIndex { get; set; }
        public int ErpFilterIndex { get; set; }
        public int RpmSpeed { get; set; }
        public double? SpeedHz { get; set; }
        public int SpeedTypeIndex { get; set; }
        public int PercentLoaded { get; set; }
        public string DisplayTabId { get; set; }
        /// <summary>
        /// Chooses GlideRefrigerantProtocol.MidPoint when true and DewPoint when false while
        /// building OpConditions.
        /// </summary>
        public bool UseMidPointForGlide { get; set; }
        public string Location { get; set; }
        public decimal? DayElectricityCost { get; set; }
        public decimal? NightElectricityCost { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// Comma-separated integer widths, one per table column, read and written through
        /// GetTableColumnWidth and SetTableColumnWidth.
        /// </summary>
        public string TableColumnWidths { get; set; }
        public string SelectionListColumnWidths { get; set; }
        /// <summary>
        /// Returns the stored width for a column position, falling back to 55 when the list is too
        /// short or the entry is not an integer.
        /// </summary>
        public int GetTableColumnWidth(int index)
        {
            // Reading has a side effect: a blank list is replaced by the default string of 55s and
            // stays stored on the model.
            if (String.IsNullOrWhiteSpace(TableColumnWidths))
            {
                TableColumnWidths = "55,55,55,55,55,55,55,55,55,55,55,55,55,55,55,55,55";
            }
            // Empty entries are dropped, so positions shift: "60,,70" splits to ["60","70"] and
            // index 1 returns 70.
            string[] widthSplit = TableColumnWidths.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            // A position past the end of the list gets the default rather than an exception.
            if (widthSplit.Length <= index)
            {
                return 55;
            }
            int result;
            if (Int32.TryParse(widthSplit[index], out result))
            {
                return result;
            }
            else
            {
                return 55;
            }
        }
        /// <summary>
        /// Stores a width at a position, growing the list with 55s as needed and rewriting
        /// TableColumnWidths as a comma-joined string.
        /// </summary>
        public void SetTableColumnWidth(int index, int value)
        {
            if (String.IsNullOrWhiteSpace(TableColumnWidths))
            {
                TableColumnWidths = "55,55,55,55,55,55,55,55,55,55,55,55,55,55,55,55,55";
            }
            List<string> widthSplit = new List<string>(TableColumnWidths.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries));
            // Pads so the target position exists: "60,70" with index 3 becomes 60,70,55,80 after
            // the assignment below.
            while (widthSplit.Count <= index)
            {
                widthSplit.Add("55");
            }
            widthSplit[index] = value.ToString();
            StringBuilder newColumnWidths = new StringBuilder();
            for (int i = 0; i < widthSplit.Count; i++)
            {
                if (i > 0)
                {
                    newColumnWidths.Append(",");
                }
                newColumnWidths.Append(widthSplit[i]);
            }
            TableColumnWidths = newColumnWidths.ToString();
        }

        /// <summary>
        /// Maps one model index onto whichever of CondensingUnitIndex or CompressorIndex matches
        /// the current view, so callers must set IsCondensingUnitView before using it.
        /// </summary>
        public int? BaseModelIndex
        {
            get
            {
                if (IsCondensingUnitView)
                {
                    return CondensingUnitIndex;
                }
                else
                {
                    return CompressorIndex;
                }
            }
            set
            {
                if (IsCondensingUnitView)
                {
                    CondensingUnitIndex = value;
                }
                else
                {
                    CompressorIndex = value;
                }
            }
        }

        public bool ValidForAsercomPreset { get; set; }

        #endregion

        #region constructor

        /// <summary>
        /// Creates an empty model bound to a lookup service; call InsertDefaults to populate a new
        /// project.
        /// </summary>
        public ProjectModel(ISelectData data)
        {
            _data = data;
        }

        /// <summary>
        /// Copies a template's settings into a new model bound to the given lookup service.
        /// </summary>
        public ProjectModel(ISelectData data, ProjectModel template)
        {
            // _data is assigned before injection so any copied property whose getter or setter
            // reads through _data can resolve.
            this._data = data;
            // ValueInjecter's InjectFrom copies properties whose names and types match from the
            // template onto this instance.
            this.InjectFrom(template);
        }
        #endregion

        #region methods

        /// <summary>
        /// Fills every setting of a new project from hard-coded values and Config settings, then
        /// builds operating conditions from them. Later steps read values that earlier steps set,
        /// so the order matters.
        /// </summary>
        public void InsertDefaults()
        {
            IsAutoSave = true;
            // Uses local time rather than UTC.
            LastUpdate = DateTime.Now;

            Title = "New Project";
            AddressLine1 = String.Empty;
            AddressLine2 = String.Empty;
            AddressLine3 = String.Empty;
            EmailAddress = String.Empty;
            PhoneNumber = String.Empty;
            Postcode = String.Empty;
            CompanyName = String.Empty;
            ContactName = String.Empty;
            Country = String.Empty;

            ShowAccessories = false;
            ShowDrawing = false;
            ShowEnvelope = true;
            ShowMotorCodes = false;
            ShowPerformance = false;
            ShowSelectionList = false;
            ShowTables = true;
            ShowTechnicalData = false;

            // Both views start with the six default columns, which the setters serialize into
            // SelectionListColumns and CuSelectionListColumns.
            CompressorSelectionListDataColumns = DefaultColumns.Select(columnParam => new SelectionListColumn(columnParam)).ToArray();
            CondensingUnitSelectionListDataColumns = DefaultColumns.Select(columnParam => new SelectionListColumn(columnParam)).ToArray();

            PowerFrequency = 50;

            // Temporary supply by index 1; the DefaultPowerSupply lookup further down replaces it
            // when it finds a supply.
            PowerSupply = _data.GetPowerSupplyByIndex(1);
            Refrigerant = _data.GetRefrigerantByDisplayName(Config.GetSetting("DefaultRefrigerant"));
            // Keeps the multi-refrigerant list in step with the single refrigerant, or empty when
            // the default refrigerant was not found.
            SelectedRefrigerantIndexes = Refrigerant != null ? Refrigerant.index.ToString() : String.Empty;
            CompressorFamilies = new Family[0];
            CondensingUnitFamilies = new Family[0];
            ShowScrollAirCon = true;
            ShowScrollHeating = true;
            ShowScrollRefrigeration = true;
            ShowScrolls = true;
            ShowSemiHermetics = true;
            ShowCustomFamilies = true;
            ShowCondensingUnitDWM = true;
            ShowCondensingUnitEasyCool = true;
            ShowCondensingUnitScroll = true;

            Requirement = 10;
            ManualSelection = true;

            int percentLoaded;
            // A missing or non-numeric DefaultPercentLoaded setting leaves 100 percent.
            if (!int.TryParse(Config.GetSetting("DefaultPercentLoaded"), out percentLoaded))
            {
                percentLoaded = 100;
            }
            PercentLoaded = percentLoaded;

            CompressorIndex = null;
            CondensingUnitIndex = null;

            // The model lookup below needs a refrigerant, so this falls back to the refrigerant
            // named by the R22 setting when the default name does not resolve.
            Refrigerant refrigerant = _data.GetRefrigerantByDisplayName(Config.GetSetting("DefaultRefrigerant"));
            if (refrigerant == null)
            {
                refrigerant = _data.GetRefrigerantByDisplayName(Config.GetSetting("R22"));
            }

            if (refrigerant != null)
            {
                Refrigerant = refrigerant;
                SelectedRefrigerantIndexes = refrigerant.index.ToString();
            }

            DisplayTabId = Config.GetSetting("DefaultTabId");
            // If the named supply is not found, the first supply in the data list is used; with an
            // empty list the supply stays as set earlier.
            PowerSupply powerSupply = _data.GetPowerSupplyByName(Config.GetSetting("DefaultPowerSupply"));
            if (powerSupply == null)
            {
                if (_data.PowerSupplies.Count > 0)
                {
                    powerSupply = _data.PowerSupplies[0];
                }
            }

            if (powerSupply != null)
            {
                // The supply's frequency overrides the 50 assigned above.
                PowerFrequency = powerSupply.frequency;
                PowerSupply = powerSupply;
            }

            // Looks up the default manual-selection model for the chosen refrigerant and supply;
            // when none matches, both base model indexes stay null and the view flag keeps its
            // current value.
            BaseModel model = _data.GetBaseModelByName(
                                            Config.GetSetting("DefaultManualSelection"), refrigerant, powerSupply);

            if (model != null)
            {
                // The BaseModelIndex setter routes by the IsCondensingUnitView value in force at
                // this moment, so the view flag is set from the model first.
                IsCondensingUnitView = model is CondensingUnit;
                this.BaseModelIndex = model.index;
                ManualSelection = true;
            }

            // A parseable DefaultRequirement overrides ManualSelection: "true" means match a
            // required capacity, so ManualSelection becomes false.
            bool requirement;
            if (Boolean.TryParse(Config.GetSetting("DefaultRequirement"), out requirement))
            {
                ManualSelection = !requirement;
            }

            double reqval;

            // Requirement keeps 10 unless the setting parses as a number.
            if (Double.TryParse(Config.GetSetting("DefaultRequirementValue"), out reqval))
            {
                Requirement = reqval;
            }

            // Default families go to the list for whichever view the default model chose.
            if (IsCondensingUnitView)
            {
                CondensingUnitFamilyIndexes = Config.GetSetting("DefaultFamilies");
            }
            else
            {
                CompressorFamilyIndexes = Config.GetSetting("DefaultFamilies");
            }

            Region = Config.GetSetting("DefaultRegion");

            //Now initialize operating conditions with defaults
            OpConditions opCond = GetCurrentOperationConditions();

            // Each default value defaults to 0 when its setting is missing or unparseable, because
            // TryParse sets the out value to 0 on failure.
            double evap;
            Double.TryParse(Config.GetSetting("DefaultEvaporatingValue"), out evap);
            // "1" means the default is an evaporating temperature; any other value, including a
            // missing setting, treats the number as a pressure.
            if (Config.GetSetting("DefaultEvaporating") == "1")
            {
                opCond.useEvapTemp = true;
                opCond.EvaporatingTemperature = evap;
            }
            else
            {
                opCond.useEvapTemp = false;
                opCond.EvaporatingPressure = evap;
            }

            double cond;
            Double.TryParse(Config.GetSetting("DefaultCondensingValue"), out cond);
            // Same rule for condensing: "1" stores a temperature, anything else a pressure.
            if (Config.GetSetting("DefaultCondensing") == "1")
            {
                opCond.useCondTemp = true;
                opCond.CondensingTemperature = cond;
            }
            else
            {
                opCond.useCondTemp = false;
                opCond.CondensingPressure = cond;
            }

            double suction;
            Double.TryParse(Config.GetSetting("DefaultSuctionValue"), out suction);
            // "1" stores a suction gas return temperature with useSGR on; otherwise the number is
            // a superheat.
            if (Config.GetSetting("DefaultSuction") == "1")
            {
                opCond.useSGR = true;
                opCond.SuctionGasReturnTemperature = suction;
            }
            else
            {
                opCond.useSGR = false;
                opCond.Superheat = suction;
            }

            double subcooling;
            Double.TryParse(Config.GetSetting("DefaultSubcoolingValue"), out subcooling);
            // Here "1" means the number is a subcooling amount with useLiq off; otherwise it is a
            // liquid temperature with useLiq on.
            if (Config.GetSetting("DefaultSubcooling") == "1")
            {
                opCond.useLiq = false;
                opCond.Subcooling = subcooling;
            }
            else
            {
                opCond.useLiq = true;
                opCond.LiquidTemperature = subcooling;
            }

            double amb;
            Double.TryParse(Config.GetSetting("DefaultAmbient"), out amb);
            opCond.ambient = amb;

            int speed;
            // Parsed as an integer, so a value such as "50.5" falls back to 50 Hz.
            if (Int32.TryParse(Config.GetSetting("DefaultSpeedHz"), out speed))
            {
                opCond.SpeedHz = speed;
            }
            else
            {
                opCond.SpeedHz = 50;
            }

            // Requests the full cycle calculation when these conditions are set.
            opCond.useAll = true;

            // Both electricity costs default to 1 in whatever currency is later chosen.
            DayElectricityCost = 1;
            NightElectricityCost = 1;

            // Writing back recalculates the cycle with the chosen refrigerant and stores the
            // results in the flat properties.
            SetOperatingConditions(opCond);
        }
        #endregion

        #region convenience properties

        /// <summary>
        /// Casts the stored integer to the enum and back; any integer is accepted without range
        /// checks.
        /// </summary>
        public ModelFilterOptions ModelFilter
        {
            get { return (ModelFilterOptions)ModelFilterIndex; }
            set { ModelFilterIndex = (int)value; }
        }

        public ErpFilterOptions ErpFilter
        {
            get { return (ErpFilterOptions)ErpFilterIndex; }
            set { ErpFilterIndex = (int)value; }
        }

        /// <summary>
        /// Parsed from SelectionListColumns on each read, so changing an element of the returned
        /// array does not change the model until the array is assigned back.
        /// </summary>
        public SelectionListColumn[] CompressorSelectionListDataColumns
        {
            get { return GetColumns(SelectionListColumns ?? string.Empty); }
            set { SelectionListColumns = GetColumnData(value); }

        }

        /// <summary>
        /// Same as the compressor columns but backed by CuSelectionListColumns.
        /// </summary>
        public SelectionListColumn[] CondensingUnitSelectionListDataColumns
        {
            get { return GetColumns(CuSelectionListColumns ?? string.Empty); }
            set { CuSelectionListColumns = GetColumnData(value); }
        }

        /// <summary>
        /// Turns a comma-separated column string into column objects, topping up to six entries
        /// from the default list.
        /// </summary>
        private SelectionListColumn[] GetColumns(string columnData)
        {
            List<SelectionListColumn> result = new List<SelectionListColumn>();

            if (!String.IsNullOrEmpty(columnData))
            {
                string[] columns = columnData.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string column in columns)
                {
                    result.Add(new SelectionListColumn(column));
                }
                // Padding takes defaults from the same positions: two stored columns are followed
                // by COP, Current, MassFlow and Displacement. More than six stored columns are all
                // kept.
                while (result.Count < 6 && result.Count < DefaultColumns.Length)
                {
                    result.Add(new SelectionListColumn(DefaultColumns[result.Count]));
                }
            }
            else
            {
                // An empty or null string yields all six default columns.
                for (int i = 0; i < DefaultColumns.Length; i++)
                {
                    result.Add(new SelectionListColumn(DefaultColumns[i]));
                }
            }

            return result.ToArray();
        }

        /// <summary>
        /// Builds a new array on each read, in the order used for both padding and defaults.
        /// </summary>
        private Params[] DefaultColumns
        {
            get
            {
                return new Params[]
                {
                    Params.Capacity,
                    Params.Power,
                    Params.COP,
                    Params.Current,
                    Params.MassFlow,
                    Params.Displacement
                };
            }
        }

        /// <summary>
        /// Joins the columns' string forms with commas and pads with "1" entries up to six items,
        /// so four columns serialize as a,b,c,d,1,1.
        /// </summary>
        private string GetColumnData(SelectionListColumn[] columns)
        {
            StringBuilder colBuilder = new StringBuilder();
            foreach (SelectionListColumn column in columns)
            {
                if (colBuilder.Length > 0)
                {
                    colBuilder.Append(",");
                }
                colBuilder.Append(column.ToString());
            }

            if (columns.Length < 6)
            {
                int add = 6 - columns.Length;
                for (int i = 0; i < add; i++)
                {
                    if (colBuilder.Length > 0)
                    {
                        colBuilder.Append(",");
                    }
                    colBuilder.Append(1);
                }
            }
            return colBuilder.ToString();
        }

        /// <summary>
        /// Computed on every read from the flat properties, so each read runs a fresh cycle
        /// calculation and returns a new object.
        /// </summary>
        public OpConditions OperatingConditions
        {
            get { return InitializeOpConds(); }
            set
            {
                // Runs the cycle for the current refrigerant before copying, so the stored values
                // are those after the calculation; the passed object is changed too.
                value.calculateCycle(this.Refrigerant);
                this.EvapIsTemp = value.useEvapTemp;
                this.CondIsTemp = value.useCondTemp;
                this.Subcooling = value.Subcooling;
                this.LiquidTemp = value.LiquidTemperature;
                this.CoolGasTemp = value.CoolGasTemperature;
                this.EvaporatingTemp = value.EvaporatingTemperature;
                this.EvaporatingPressure = value.EvaporatingPressure;
                this.CondensingTemp = value.CondensingTemperature;
                this.CondensingPressure = value.CondensingPressure;
                this.Superheat = value.Superheat;
                this.SGR = value.SuctionGasReturnTemperature;
                this.UseSgr = value.useSGR;
                this.UseAll = value.useAll;
                this.UseLiq = value.useLiq;
                this.Advanced = value.advanced;
                this.Ambient = value.ambient;
                this.SpeedHz = value.SpeedHz;
                this.PercentLoaded = value.percentLoaded;
                // Requirement (reqCap) is not copied back, so the Requirement property stays the
                // only place that value is stored.
                this.ManualSelection = !value.matchRequirement;
                this.UseMidPointForGlide = value.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint;
                this.SuctionLinePd = value.slpd;
                this.DischargeLinePd = value.dlpd;
                this.UsefulSuperheat = value.UsefulSuperheat;
                this.EviLiquidLineTempRise = value.heatgain;
                this.EvapSuperheat = value.EvapSuperheat;
            }
        }

        /// <summary>
        /// Method form of the OperatingConditions getter.
        /// </summary>
        public OpConditions GetCurrentOperationConditions()
        {
            return OperatingConditions;
        }

        /// <summary>
        /// Method form of the OperatingConditions setter.
        /// </summary>
        public void SetOperatingConditions(OpConditions opConditions)
        {
            OperatingConditions = opConditions;
        }

        /// <summary>
        /// Builds OpConditions from the flat properties, turning each null value into 0.0, then
        /// calculates the cycle.
        /// </summary>
        private OpConditions InitializeOpConds()
        {
            bool useEvapTemp = true, useCondTemp = true, dgSmt = false, suctionTemp = false, amtSC = false, higherSC = false;
            double subcooling = 0.0, liquidTemp = 0.0, coolGasTemp = 0.0, evapSuperheat = 0.0, 
                evaporatingTemp = 0.0, evaporatingPressure = 0.0, condensingTemp = 0.0, condensingPressure = 0.0,
                superheat = 0.0, suctionGasReturnTemp = 0.0, suctionLinePD = 0.0, dischargeLinePD = 0.0,
                ambient = 0.0, reqCap = 0.0, heatGain = 0.0, usefulSuperheat = 0.0, speedHz = 0.0;
            int percentLoaded = 0;
            bool matchRequirement = false;

            useEvapTemp = EvapIsTemp;
            useCondTemp = CondIsTemp;

            if (Subcooling != null)
            {
                subcooling = (double)Subcooling;
            }

            if (LiquidTemp != null)
            {
                liquidTemp = (double)LiquidTemp;
            }

            if (CoolGasTemp != null)
            {
                coolGasTemp = (double)CoolGasTemp;
            }

            if (EvapSuperheat != null)
            {
                evapSuperheat = (double)EvapSuperheat;
            }

            if (EvaporatingTemp != null)
            {
                evaporatingTemp = (double)EvaporatingTemp;
            }

            if (EvaporatingPressure != null)
            {
                evaporatingPressure = (double)EvaporatingPressure;
            }

            if (CondensingTemp != null)
            {
                condensingTemp = (double)CondensingTemp;
            }

            if (CondensingPressure != null)
            {
                condensingPressure = (double)CondensingPressure;
            }

            if (Superheat != null)
            {
                superheat = (double)Superheat;
            }

            if (SGR != null)
            {
                suctionGasReturnTemp = (double)SGR;
            }

            if (Ambient != null)
            {
                ambient = (double)Ambient;
            }

            if (Requirement != null)
            {
                reqCap = (double)Requirement;
            }

            if (SuctionLinePd != null)
            {
                suctionLinePD = (double)SuctionLinePd;
            }

            if (DischargeLinePd != null)
            {
                dischargeLinePD = (double)DischargeLinePd;
            }

            // UsefulSuperheat falls back to Superheat and then to 0.0.
            if (UsefulSuperheat != null)
            {
                usefulSuperheat = (double)UsefulSuperheat;
            }
            else if (Superheat != null)
            {
                //If we don't have Useful superheat, but we do have superheat, use that, it is probably saved data
                usefulSuperheat = (double)Superheat;
            }

            if (EviLiquidLineTempRise != null)
            {
                heatGain = (double)EviLiquidLineTempRise;
            }

            if (SpeedHz != null)
            {
                speedHz = (double)SpeedHz;
            }

            // Maps the stored flags onto the locals used below: UseSgr to dgSmt, UseAll to
            // suctionTemp, UseLiq to higherSC and Advanced to amtSC.
            dgSmt = UseSgr;
            suctionTemp = UseAll;
            higherSC = UseLiq;
            amtSC = Advanced;
            percentLoaded = PercentLoaded;
            // Inverse of ManualSelection; the setter inverts it again, so the round trip keeps the
            // value.
            matchRequirement = !ManualSelection;

            OpConditions result = new OpConditions()
            {
                useEvapTemp = useEvapTemp,
                useCondTemp = useCondTemp,
                Subcooling = subcooling,
                CoolGasTemperature = coolGasTemp,
                EvapSuperheat = evapSuperheat,
                LiquidTemperature = liquidTemp,
                EvaporatingTemperature = evaporatingTemp,
                EvaporatingPressure = evaporatingPressure,
                CondensingTemperature = condensingTemp,
                CondensingPressure = condensingPressure,
                Superheat = superheat,
                SuctionGasReturnTemperature = suctionGasReturnTemp,
                useSGR = dgSmt,
                useAll = true,//always use all to calculate everything, we will see if caller just wants to see performance at a selected point later
                useLiq = higherSC,
                advanced = amtSC,
                ambient = ambient,
                SpeedHz = speedHz,
                percentLoaded = percentLoaded,
                matchRequirement = matchRequirement,
                reqCap = reqCap,
                RefrigerantProtocol = UseMidPointForGlide ? GlideRefrigerantProtocol.MidPoint : GlideRefrigerantProtocol.DewPoint,
                slpd = suctionLinePD,
                dlpd = dischargeLinePD,
                heatgain = heatGain,
                UsefulSuperheat = usefulSuperheat
            };


            // A null Refrigerant is passed through as is when RefrigerantIndex is empty.
            result.calculateCycle(this.Refrigerant);
            result.useAll = suctionTemp; //if the caller needs suction temp, it will recalculate the cycle
            return result;
        }

        /// <summary>
        /// Stored as an index only; the getter looks the refrigerant up through _data on every
        /// read, and setting null clears the index.
        /// </summary>
        public Refrigerant Refrigerant
        {
            get
            {
                if (RefrigerantIndex == null)
                {
                    return null;
                }
                else
                {
                    return _data.GetRefrigerantByIndex((int)RefrigerantIndex);
                }
            }
            set
            {
                if (value != null)
                {
                    RefrigerantIndex = value.index;
                }
                else
                {
                    RefrigerantIndex = null;
                }
            }
        }

        /// <summary>
        /// Resolves SelectedRefrigerantIndexes into refrigerant objects, skipping entries that do
        /// not parse or do not resolve.
        /// </summary>
        public List<Refrigerant> SelectedRefrigerants
        {
            get
            {
                List<Refrigerant> result = new List<Refrigerant>();
                if (!String.IsNullOrEmpty(SelectedRefrigerantIndexes))
                {
                    string[] refrigerantIndexesString = SelectedRefrigerantIndexes.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    List<int> existing = new List<int>(); // for some reason, the list of all refrigerants has duplicates, so lets remove any possible duplicates here
                    foreach (string indexString in refrigerantIndexesString)
                    {
                        int index;
                        // Entries are trimmed, so "3, 5,3,x" yields refrigerants 3 and 5: the
                        // second 3 is a repeat and x does not parse.
                        if (int.TryParse(indexString.Trim(), out index) && !existing.Contains(index))
                        {
                            Refrigerant selectedRefrigerant = _data.GetRefrigerantByIndex(index);
                            if (selectedRefrigerant != null)
                            {
                                result.Add(selectedRefrigerant);
                            }
                            // An index is recorded even when its lookup returned null, so later
                            // repeats of it are not looked up again.
                            existing.Add(index);
                        }
                    }
                }
                return result;
            }
            // Writes the indexes in list order with no removal of repeats; an empty list stores an
            // empty string.
            set
            {
                StringBuilder selectedRefrigerants = new StringBuilder();
                foreach (Refrigerant refrigerant in value)
                {
                    if (selectedRefrigerants.Length > 0)
                    {
                        selectedRefrigerants.Append(",");
                    }
                    selectedRefrigerants.Append(refrigerant.index);
                }
                SelectedRefrigerantIndexes = selectedRefrigerants.ToString();
            }
        }

        /// <summary>
        /// Stored as PowerSupplyIndex and resolved through _data on each read; a null index returns
        /// null.
        /// </summary>
        public PowerSupply PowerSupply
        {
            get
            {
                if (PowerSupplyIndex == null)
                {
                    return null;
                }
                else
                {
                    return _data.GetPowerSupplyByIndex((int)PowerSupplyIndex);
                }
            }
            set
            {
                // Reads value.index directly, so the assigned supply must be non-null.
                PowerSupplyIndex = value.index;
            }
        }

        /// <summary>
        /// Read-only view of the family list that matches IsCondensingUnitView.
        /// </summary>
        public Family[] Families
        {
            get
            {
                if (IsCondensingUnitView)
                {
                    return GetFamilyList(CondensingUnitFamilyIndexes);
                }
                else
                {
                    return GetFamilyList(CompressorFamilyIndexes);
                }
            }
        }

        /// <summary>
        /// Setting stores only the families' indexes, through SetFamilyIndexes.
        /// </summary>
        public Family[] CompressorFamilies
        {
            get { return GetFamilyList(CompressorFamilyIndexes); }
            set
            {
                SetFamilyIndexes(value, false);
            }
        }

        public Family[] CondensingUnitFamilies
        {
            get { return GetFamilyList(CondensingUnitFamilyIndexes); }
            set
            {
                SetFamilyIndexes(value, true);
            }
        }

        /// <summary>
        /// The selected compressor families that pass FamilyIsAvailable.
        /// </summary>
        public Family[] AvailableCompressorFamilies
        {
            get { return GetAvailableFamilyList(CompressorFamilyIndexes); }
        }

        public Family[] AvailableCondensingUnitFamilies
        {
            get { return GetAvailableFamilyList(CondensingUnitFamilyIndexes); }
        }


        /// <summary>
        /// Resolves comma-separated indexes through _data; entries that are empty or not integers
        /// are skipped because TryParse fails on them.
        /// </summary>
        private Family[] GetFamilyList(string familyIndexList)
        {
            if (!String.IsNullOrEmpty(familyIndexList))
            {
                List<Family> resultList = new List<Family>();
                string[] familyIndexDataList = familyIndexList.Split(',');
                foreach (string indexVal in familyIndexDataList)
                {
                    int index;
                    if (int.TryParse(indexVal, out index))
                    {
                        resultList.Add(_data.GetFamilyByIndex(index));
                    }
                }
                return resultList.ToArray();
            }
            else
            {
                return new Family[0];
            }
        }

        /// <summary>
        /// Like GetFamilyList but keeps only families that FamilyIsAvailable accepts.
        /// </summary>
        private Family[] GetAvailableFamilyList(string familyIndexList)
        {
            if (!String.IsNullOrEmpty(familyIndexList))
            {
                List<Family> resultList = new List<Family>();
                string[] familyIndexDataList = familyIndexList.Split(',');
                foreach (string indexVal in familyIndexDataList)
                {
                    int index;
                    if (int.TryParse(indexVal, out index))
                    {
                        Family family = _data.GetFamilyByIndex(index);
                        if (FamilyIsAvailable(family))
                        {
                            resultList.Add(family);
                        }
                    }
                }
                return resultList.ToArray();
            }
            else
            {
                return new Family[0];
            }
        }

        /// <summary>
        /// Decides whether a family may be offered, first by kind, then by SetIndex and by the view
        /// flags.
        /// </summary>
        private bool FamilyIsAvailable(Family family)
        {
            // A global configuration switch makes every family available and bypasses all checks
            // below.
            if (Config.AllFamiliesAvailable)
            {
                return true;
            }
            bool result = true;
            // For condensing units, set indexes 0, 10, 1 and 2 give true and any other set index
            // gives false; result starts true and every category branch also assigns true, so the
            // Show flags do not change the outcome.
            if (family.FamilyKind == FamilyKind.CondensingUnit)
            {
                switch (family.SetIndex)
                {
                    case 0:
                    case 10:
                        if (ShowCondensingUnitScroll)
                        {
                            switch (family.CategoryType)
                            {
                                case CategoryType.Indoor:
                                    result = true;
                                    break;
                                case CategoryType.HLR:
                                    result = true;
                                    break;
                                default:
                                    result = true;
                                    break;
                            }
                        }
                        break;
                    case 1:
                        if (ShowCondensingUnitEasyCool)
                        {
                            switch (family.CategoryType)
                            {
                                case CategoryType.Outdoor:
                                    result = true;
                                    break;
                                case CategoryType.OutdoorNetwork:
                                    result = true;
                                    break;
                                default:
                                    result = true;
                                    break;
                            }
                        }
                        break;
                    case 2:
                        if (ShowCondensingUnitDWM)
                        {
                            if (family.CategoryType == CategoryType.Indoor)
                            {
                                result = true;
                            }
                            else
                            {
                                result = true;
                            }
                        }
                        break;
                    default:
                        result = false;
                        break;
                }
            }
            else
            {
                // For other kinds, set indexes 10 and 1 give true, set index 0 gives true only
                // when ShowScrolls is set, and any other set index gives false.
                switch (family.SetIndex)
                {
                    case 10:
                        result = true;
                        break;
                    case 0:
                        if (ShowScrolls)
                        {
                            switch (family.CategoryType)
                            {
                                case CategoryType.AirCon:
                                    result = true;
                                    break;
                                case CategoryType.Refrigeration:
                                    result = true;
                                    break;
                                case CategoryType.Heating:
                                    result = true;
                                    break;
                                default:
                                    result = true;
                                    break;
                            }
                        }
                        else
                        {
                            result = false;
                        }
                        break;
                    case 1:
                        switch (family.CategoryType)
                        {
                            case CategoryType.Stream:
                                result = true;
                                break;
                            case CategoryType.Valrerix:
                                result = true;
                                break;
                            case CategoryType.ServiceCompressor:
                                result = true;
                                break;
                            case CategoryType.PreviousGen:
                                result = true;
                                break;
                            default:
                                result = true;
                                break;
                        }
                        break;
                    default:
                        result = false;
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes one family list as comma-joined indexes into the compressor or condensing unit
        /// string.
        /// </summary>
        private void SetFamilyIndexes(Family[] familyList, bool isCondensingUnit)
        {
            StringBuilder indexList = new StringBuilder();
            foreach (Family family in familyList)
            {
                indexList.Append(family.index.ToString() + ",");
            }
            // Removes the trailing separator that the loop adds after every index; an empty list
            // stores "".
            string indexString = indexList.ToString().TrimEnd(',');
            if (isCondensingUnit)
            {
                CondensingUnitFamilyIndexes = indexString;
            }
            else
            {
                CompressorFamilyIndexes = indexString;
            }
        }

        /// <summary>
        /// Parses CustomFamilyIndexes into GUIDs, dropping entries that IsGuid rejects; a null
        /// string gives an empty list.
        /// </summary>
        public List<Guid> GetCustomFamilyIndexes()
        {
            List<Guid> result = new List<Guid>();
            if (CustomFamilyIndexes != null)
            {
                string[] indexes = CustomFamilyIndexes.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string index in indexes)
                {
                    if (IsGuid(index))
                    {
                        result.Add(new Guid(index));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Checks for the hyphenated 8-4-4-4-12 hex GUID pattern; null or empty input returns
        /// false, and a new Regex is built on each call.
        /// </summary>
        private static bool IsGuid(string stringValue)
        {
            const string regexValidationTest =
                "[a-fA-F0-9]{8}(\\-[a-fA-F0-9]{4}){3}\\-[a-fA-F0-9]{12}";
            if (String.IsNullOrEmpty(stringValue))
            {
                return false;
            }

            System.Text.RegularExpressions.Regex validationTest =
                new System.Text.RegularExpressions.Regex(regexValidationTest);

            return validationTest.IsMatch(stringValue);
        }

        /// <summary>
        /// Guid.ToString() produces the hyphenated form, so the stored values pass IsGuid when read
        /// back by GetCustomFamilyIndexes.
        /// </summary>
        public void SetCustomFamilyIndexes(List<Guid> indexes)
        {
            StringBuilder result = new StringBuilder();
            foreach (Guid index in indexes)
            {
                if (result.Length > 0)
                {
                    result.Append(",");
                }
                result.Append(index.ToString());
            }
            CustomFamilyIndexes = result.ToString();
        }

        #endregion
    }
}
