/*
 * Holds one selectable model: identity and codes, drawings, technical item lists and a PerfData
 * store of calculated results. Subclasses override the virtual capability checks and calculate;
 * the base versions report no capability and do no work. calculateTable, calculateSpeed and
 * getEndSpeed call calculate repeatedly on the conditions they are given and read results back
 * through getValue, so they rely on calculate refreshing performanceValues. RequiredHzSpeed is the
 * only stored speed, and the rpm properties convert to and from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelectBusiness.SelectObjects.Interfaces;
using SelectBusiness.ViewModels;

namespace SelectBusiness.SelectObjects
{
    public class BaseModel
    {

        /// <summary>
        /// Every list and the PerfData store start out non-null, so getValue, setValue and
        /// NativeMotorCode can be called before any data is loaded. Drawings, refrigerant and
        /// powerSupply stay null until they are assigned.
        /// </summary>
        public BaseModel()
        {
            performanceValues = new PerfData();
            MotorCodes = new List<MotorCode>();
            MechanicalData = new List<TechItem>();
            ElectricalData = new List<TechItem>();
            AccessoriesIncluded = new List<TechItem>();
            AccessoriesOptional = new List<TechItem>();
        }

        public int index { get; set; }
        public string modelName { get; set; }
        public int mechInd { get; set; }
        public char compUnit { get; set; }
        public char brand { get; set; }
        public int SuggestedPackNumber { get; set; }
        public double nominalVoltage { get; set; }

        // drawings
        public DrawingData Drawing2d { get; set; }
        public DrawingData Drawing3d { get; set; }
        public DrawingData PhotoRealismDrawing { get; set; }
        // other properties
        public List<MotorCode> MotorCodes;
        public List<TechItem> MechanicalData;
        public List<TechItem> ElectricalData;
        public List<TechItem> AccessoriesIncluded;
        public List<TechItem> AccessoriesOptional;
        /// <summary>
        /// Shared result store: setValue writes it, getValue reads it, and calculateTable copies it
        /// into each table cell.
        /// </summary>
        protected PerfData performanceValues;
        public string SparePartsKey { get; set; }

        /// <summary>
        /// Gives the first motor code in the list, or null when there is none.
        /// </summary>
        public MotorCode NativeMotorCode 
        { 
            get
            {
                return this.MotorCodes.Count == 0 ? null : this.MotorCodes.First();
            }
        }

        /// <summary>
        /// Casts appRange directly, so any integer passes through, including values with no named
        /// member.
        /// </summary>
        public BaseUnitApplicationRange ApplicationRange
        {
            get
            {
                return (BaseUnitApplicationRange)appRange;
            }
        }

        /// <summary>
        /// appRange 3 belongs to both the low and the medium sets. For example, appRange 4 passes
        /// only AllModels and HighTempModels, while 0 or a negative value still passes
        /// LowAndMediumTempModels, because that test is only an upper bound. An unknown filter
        /// value throws.
        /// </summary>
        public bool ApplicationRangeIsInFilterSet(ModelFilterOptions filterOption)
        {
            switch (filterOption)
            {
                case ModelFilterOptions.AllModels:
                    return true;
                case ModelFilterOptions.LowTempModels:
                    return appRange == 1 || appRange == 3;
                case ModelFilterOptions.MediumTempModels:
                    return appRange == 2 || appRange == 3;
                case ModelFilterOptions.LowAndMediumTempModels:
                    return appRange <= 3;
                case ModelFilterOptions.HighTempModels:
                    return appRange > 3;
                default:
                    throw new ArgumentOutOfRangeException("filterOption");
            }
        }

        public const double MAXADDSCEVI = 5.6;
        public const int MAXADDSC = 3;

        public bool isHlr { get; set; }
        public int idDraw2d { get; set; }
        public int idDraw3d { get; set; }
        public int idDrawPr { get; set; }
        public String idIntroText { get; set; }
        public int appRange { get; set; }
        public int stdCond { get; set; }

        public ErrorCode errorCode { get; set; }
        public Family family { get; set; }
        public Refrigerant refrigerant { get; set; }
        public PowerSupply powerSupply { get; set; }

        /// <summary>
        /// Uses a factor of 60 on RequiredHzSpeed: 50 Hz reads as 3000, and setting 2950 stores
        /// about 49.17 Hz, which reads back rounded to 2950.
        /// </summary>
        public int RequiredScrollVsRpmSpeed
        {
            get { return (int)Math.Round(RequiredHzSpeed*60); }
            set { RequiredHzSpeed = value / 60.0; }
        }

        /// <summary>
        /// Uses a factor of 30 on RequiredHzSpeed: 50 Hz reads as 1500, and setting 1500 stores 50
        /// Hz.
        /// </summary>
        public int RequiredInverterRpmSpeed
        {
            get { return (int)Math.Round(RequiredHzSpeed * 30); }
            set { RequiredHzSpeed = value / 30.0; }
        }

        /// <summary>
        /// The only stored speed. Both rpm views, calculateSpeed and getEndSpeed read and write
        /// this value.
        /// </summary>
        public double RequiredHzSpeed { get; set; }

        /// <summary>
        /// Uses the factor 30 when isInverter is true and 60 otherwise, so the same Hz value shows
        /// as a different rpm depending on the model type.
        /// </summary>
        public int RequiredRpmSpeed
        {
            get
            {
                return isInverter() ? RequiredInverterRpmSpeed : RequiredScrollVsRpmSpeed;
            }
            set
            {
                if (isInverter())
                    RequiredInverterRpmSpeed = value;
                else
                    RequiredScrollVsRpmSpeed = value;
            }
        }
        public int requiredLoading { get; set; }

        public double getValue(Params param)
        {
            return performanceValues.getValue(param);
        }

        public void setValue(Params param, double value)
        {
            performanceValues.setValue(value, param);
        }

        /// <summary>
        /// Gives the figure that calculateSpeed compares with the required capacity: heating
        /// capacity for heat pumps, pressure difference for valves, and cooling capacity for every
        /// other class.
        /// </summary>
        public double getPrimaryValue(ProductClass mode)
        {
            if (mode == ProductClass.HeatPump)
            {
                return this.getValue(Params.HeatingCapacity);
            }
            else if (mode == ProductClass.Valve)
            {
                return this.getValue(Params.PressureDiff);
            }
            else
            {
                return this.getValue(Params.Capacity);
            }
        }

        // Other methods
        public override string ToString()
        {
            return modelName;
        }

        public virtual double getVSpeed()
        {
            return 0.0;
        }

        public virtual bool isPrelim()
        {
            return false;
        }

        public virtual bool isEVI()
        {
            return false;
        }

        public virtual bool isTL()
        {
            return false;
        }

        /// <summary>
        /// With the base value noCapControl, calculateSpeed returns at once without calculating
        /// anything.
        /// </summary>
        public virtual CapControlMethod capacityControl()
        {
            return CapControlMethod.noCapControl;
        }

        public virtual bool isInverter()
        {
            return false;
        }

        public virtual bool isVariableSpeed()
        {
            return false;
        }

        public virtual bool isDigital()
        {
            return false;
        }

        /// <summary>
        /// Reads from powerSupply, so that field must be assigned before this is called.
        /// </summary>
        public virtual double getVNom()
        {
            return powerSupply.nominalVoltage;
        }

        /// <summary>
        /// A base model has no envelope: all four limits are zero and the false result reports
        /// that.
        /// </summary>
        public virtual bool getEnvelopeLimits(out double minEvap, out double maxEvap, out double minCond, out double maxCond)
        {
            minEvap = maxEvap = minCond = maxCond = 0.0;
            return false;
        }

        public virtual void setStandardTable(TableObject table, MeasurementUnits units)
        {
            
        }

        protected virtual void setTableRows(TableObject table, double monCond,double maxCond)
        {
            
        }

        public virtual void setTableColumns(TableObject table, double minEvap, double maxEvap, MeasurementUnits units)
        {
            
        }

        /// <summary>
        /// Fills every cell of the table. Rows supply the condensing-side value and columns supply
        /// the evaporating temperature. Each cell receives a copy of the results of one calculate
        /// call made without adjusting to the requirement. calculateCycle runs once on the new
        /// OpConditions before the loops; after that, each cell only changes temperatures and
        /// pressures on it.
        /// </summary>
        public virtual void calculateTable(TableObject table, OpConditions conditions, ProductClass mode, MeasurementUnits dispUnits)
        {
            OpConditions opTest = new OpConditions(conditions);

            opTest.calculateCycle(this.refrigerant);

            foreach (SelectTableRow row in table.theRows)
            {
                double condPressure = 0;
                // Clearing first lets the same table be recalculated without appending a second
                // set of cells to the row.
                row.perfValues.Clear();

                //Get conditions
                if (mode == ProductClass.CondUnit)
                {
                    // For condensing units the row value is the ambient temperature.
                    double ambient = row.rowValue;
                    opTest.ambient = ambient;
                }
                else if (this.isTL())
                {
                    // For TL models the row value is the gas temperature. Below the refrigerant's
                    // critical temperature it also serves as the condensing temperature, and its
                    // saturation pressure from p1_p_B becomes the discharge and condensing
                    // pressure for the whole row.
                    double cgt = row.rowValue;
                    opTest.CoolGasTemperature = cgt;

                    if (cgt < this.refrigerant.critTemp)
                    {
                        condPressure = this.refrigerant.p1_p_B(cgt);

                        opTest.CondensingTemperature = cgt;
                        opTest.satDis = cgt;
                        opTest.pressDis = condPressure;
                        opTest.CondensingPressure = condPressure;
                    }
                }
                else
                {
                    // For all other models the row value is the condensing temperature.
                    double condTemp = row.rowValue;
                    opTest.CondensingTemperature = condTemp;
                    opTest.satDis = condTemp;
                }

                // Column values are used as evaporating temperatures, whatever the loop variable
                // is called.
                foreach (double evapPress in table.columnValues)
                {
                    double evapTemp = evapPress;
                    opTest.EvaporatingTemperature = evapTemp;
                    opTest.satSuc = evapTemp;

                    // Above the critical temperature there is no saturation pressure, so
                    // getBestPressure picks the condensing pressure for each column instead.
                    if (this.isTL() && opTest.CoolGasTemperature > this.refrigerant.critTemp)
                    {
                        getBestPressure(opTest, out condPressure);

                        opTest.pressDis = condPressure;
                        opTest.CondensingPressure = condPressure; 
                    }

                    calculate(opTest, mode, false);

                    // A copy is needed because the next calculate call overwrites
                    // performanceValues. TL cells also record the condensing pressure that was
                    // used. For a supercritical row using the base getBestPressure, that pressure
                    // is 0.
                    PerfData perf = new PerfData(this.performanceValues);

                    if (this.isTL())
                        perf.setValue(condPressure, Params.CondPressure);

                    row.perfValues.Add(perf);
                }
            }
        }

        /// <summary>
        /// The base version reports NoData, meaning nothing was calculated.
        /// </summary>
        public virtual ErrorCode calculate(OpConditions opConditions, ProductClass mode)
        {
            return ErrorCode.NoData;
        }

        /// <summary>
        /// The base version does nothing and reports NoError, leaving performanceValues unchanged.
        /// The table and speed searches depend on subclasses overriding it.
        /// </summary>
        public virtual ErrorCode calculate(OpConditions opConditions, ProductClass mode, Boolean shouldAdjusttoRequirement) 
        {
            return ErrorCode.NoError;
        }

        /// <summary>
        /// Acts only when matchRequirement is set. Digital models are checked first and get a
        /// loading calculation; variable-speed models get a speed search in 1.0 Hz steps toward
        /// opConditions.reqCap.
        /// </summary>
        public virtual void adjustToRequirement(OpConditions opConditions, ProductClass mode)
        {
            if (opConditions.matchRequirement)
            {
                if (this.isDigital())
                {
                    this.calculateLoading(opConditions, mode, opConditions.reqCap);
                }
                else if (this.isVariableSpeed())
                {
                    this.calculateSpeed(opConditions, mode, opConditions.reqCap, 1.0);
                }
            }
        }

        public virtual int getARI_ISO(ProductClass mode, int dispunit, int refcode)
        {
            return 0;
        }

        public virtual bool isOpen()
        {
            return false;
        }

        public virtual bool isRPM()
        {
            return false;
        }

        /// <summary>
        /// This model keeps its own PerfData instance and fills it through copyFrom.
        /// </summary>
        public void copyPerfFrom(BaseModel model)
        {
            performanceValues.copyFrom(model.performanceValues);
        }

        /// <summary>
        /// The base loading is a fixed 100.
        /// </summary>
        protected virtual int calculateLoading(OpConditions opConditions, ProductClass mode, double requiredCap)
        {
            return 100;
        }

        protected virtual ErrorCode getBestPressure(OpConditions opConditions, out double p)
        {
            p = 0.0;
            return ErrorCode.NoError;
        }

        /// <summary>
        /// Searches for the speed at which the primary value meets requiredCap, but only when
        /// capacityControl is method1 to method4; an error code below NoData counts as success. The
        /// search starts at getVSpeed, steps down while the value exceeds requiredCap or up while
        /// it falls short, then recalculates at the chosen speed and returns that result.
        /// </summary>
        public ErrorCode calculateSpeed(OpConditions opConditions,ProductClass mode,double requiredCap,double step)
        {
            bool notDone = true;
            bool sucessFindingSpeed = true;

            if (this.capacityControl() != CapControlMethod.method1 &&
                this.capacityControl() != CapControlMethod.method2 &&
                this.capacityControl() != CapControlMethod.method3 &&
                this.capacityControl() != CapControlMethod.method4 )
                return ErrorCode.NoError ;

            double bestSpeed = getVSpeed();
            double higestSpeed = getVSpeed();

            this.RequiredHzSpeed = bestSpeed;
            // If the starting speed already fails, the search is skipped and 50 Hz is used for the
            // final calculation.
            if (this.calculate(opConditions, mode, false) < ErrorCode.NoData)
            {
                double headValue = getPrimaryValue(mode);

                // Example with a start of 60, step 1 and requiredCap 10: values of 12 at 60, 11 at
                // 59 and 9.8 at 58 stop the loop at 58 with bestSpeed 59. The model then runs at
                // 59, which still meets the requirement.
                if (headValue > requiredCap)
                {
                    while (notDone)
                    {
                        this.RequiredHzSpeed -= step;

                        // 16 Hz is the lower bound. Reaching it, or a failing calculation, ends
                        // the search and keeps the last speed whose value still exceeded
                        // requiredCap.
                        if (this.RequiredHzSpeed < 16.0)
                        {
                            notDone = false;
                            sucessFindingSpeed = false;
                        }
                        else if (this.calculate(opConditions, mode, false) < ErrorCode.NoData)
                        {
                            headValue = getPrimaryValue(mode);

                            if (headValue > requiredCap)
                            {
                                bestSpeed = this.RequiredHzSpeed;
                            }
                            else
                            {
                                higestSpeed = this.RequiredHzSpeed;
                                notDone = false;
                            }
                        }
                        else
                        {
                            notDone = false;
                            sucessFindingSpeed = false;
                        }
                    }

                    if (!sucessFindingSpeed)
                    {
                        this.RequiredHzSpeed = bestSpeed;
                    }
                }
                else
                {
                    while (notDone)
                    {
                        // In the upward search, bestSpeed becomes the first speed whose value
                        // reaches requiredCap. Going above 150 Hz, or a failing calculation, keeps
                        // the last speed that was still short of it instead.
                        this.RequiredHzSpeed += step;

                        if (this.RequiredHzSpeed > 150.0)
                        {
                            notDone = false;
                            sucessFindingSpeed = false;
                        }
                        else if (this.calculate(opConditions, mode, false) < ErrorCode.NoData)
                        {
                            headValue = getPrimaryValue(mode);

                            if (headValue < requiredCap)
                            {
                                higestSpeed = this.RequiredHzSpeed;
                            }
                            else
                            {
                                bestSpeed = this.RequiredHzSpeed;
                                notDone = false;
                            }
                        }
                        else
                        {
                            notDone = false;
                            sucessFindingSpeed = false;
                        }
                    }

                    if (!sucessFindingSpeed)
                    {
                        this.RequiredHzSpeed = higestSpeed;
                    }
                }

                // A successful search in either direction ends at bestSpeed, whose value was at or
                // above requiredCap.
                if (sucessFindingSpeed)
                {
                    this.RequiredHzSpeed = bestSpeed;
                }
            }
            else
            {
                this.RequiredHzSpeed = 50.0;
            }

            // This final calculate makes performanceValues match the chosen speed, because the
            // loop's last calculation may have been at a different speed.
            return this.calculate(opConditions, mode, false);
        }

        /// <summary>
        /// Moves from getVSpeed in steps of step (negative to go down) until calculate fails, then
        /// steps back once and recalculates, so the results belong to the last working speed. In
        /// that case it returns the starting code. Below 10 Hz it returns LowSpeed and above 200 Hz
        /// it returns HighSpeed, leaving RequiredHzSpeed past the bound and the results from the
        /// last successful step. If the starting speed already fails, that code is returned without
        /// stepping.
        /// </summary>
        public ErrorCode getEndSpeed(OpConditions opConditions, ProductClass mode, double step)
        {
            this.RequiredHzSpeed = this.getVSpeed();
            ErrorCode ret = this.calculate(opConditions, mode, false);

            if (ret < ErrorCode.NoData)
            {
                bool notDone = true;

                while (notDone)
                {
                    this.RequiredHzSpeed += step;

                    if (this.RequiredHzSpeed < 10.0)
                    {
                        notDone = false;
                        ret = ErrorCode.LowSpeed;
                    }
                    else if (this.RequiredHzSpeed > 200.0)
                    {
                        notDone = false;
                        ret = ErrorCode.HighSpeed;
                    }
                    else if (this.calculate(opConditions, mode, false) >= ErrorCode.NoData)
                    {
                        this.RequiredHzSpeed -= step;
                        this.calculate(opConditions, mode, false);
                        notDone = false;
                    }

                }

            }

            return ret;

        }

        public virtual bool isCert()
        {
            return false;
        }

    }

}
