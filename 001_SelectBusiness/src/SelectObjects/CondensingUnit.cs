/*
 * A condensing unit built around one compressor. Its performance comes from iterating the
 * condensing temperature until the compressor's heat rejection, divided by the unit's rate, agrees
 * with it. Units flagged isHlr skip that iteration and take the compressor's own result. Most
 * capability and envelope queries are answered by the compressor. The constructor takes
 * refrigerant, power supply and the isHlr flag from the compressor and creates the LT and MT SEPR
 * calculators that SeprStatus asks for. CalcSepr runs whichever of those calculators exist.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    #region CondensingUnit Class

    /// <summary>Contains condensing unit specific data only.</summary>
    public class CondensingUnit : BaseModel
    {
        #region Public Properties

        /// <summary>Holds reference to the compressor name.</summary>
        public string compName { get; set; }

        /// <summary>Gets nominal capacity, used in sorting be nominal capacity.</summary>
        public double rate { get; set; }

        /// <summary>Holds reference to the fan power in kW.</summary>
        public double fanPower { get; set; }

        /// <summary>Holds reference to the max. pressure in bar, given in MaxOP.</summary>
        public double maxPressure { get; set; }

        /// <summary>Gets a compressor of the condensing unit.</summary>
        public Compressor comp { get; set; }

        /// <summary>Gets/Sets a value indicating whether the condensing unit is a master in a master-follower installation.</summary>
        public bool isMaster { get; set; }

        /// <summary>Gets asercom certification.</summary>
        public int asercomCert { get; set; }

        // <summary>Gets SEPR status: 0 = none, 1 = SEPR LT, 2 = SEPR MT</summary>
        public int SeprStatus { get; set; }

        /// <summary>Gets whether rated at Dew or Mid point.</summary>
        public TemperatureRef RatingPoint { get; set; }

        /// <summary>Gets the type (fixed or variable speed).</summary>
        public CuType Type { get; set; }

        public Co2UnitData Co2Data { get; set; }

        public SeprCalculationLt SeprLt { get; set; }

        public SeprCalculationMt SeprMt { get; set; }

        #endregion Public Properties

        #region Constructors

        public CondensingUnit()
        {
        }

        public CondensingUnit(string name, int anID, Compressor aComp,
                              double aRate, double aFan, int idU, int idDrawing2d,
                              int idDrawing3d, int idDrawingPr, string introTextId,
                              int aStdCond, double aMaxOp,
                              int cert, string pssKey, int seprStatus, char ratingAtMidOrDew,
                              CuType cuType)
        {
            this.modelName = name;
            this.index = anID;
            this.comp = aComp;
            this.rate = aRate;
            this.fanPower = aFan;
            this.idDraw2d = idDrawing2d;
            this.idDraw3d = idDrawing3d;
            this.idDrawPr = idDrawingPr;
            this.idIntroText = introTextId;
            this.mechInd = idU;
            this.maxPressure = aMaxOp;
            this.stdCond = aStdCond;
            // This reads through comp, so it depends on comp having been assigned a few lines
            // above.
            this.refrigerant = comp.refrigerant;
            this.powerSupply = comp.powerSupply;
            this.isHlr = aComp.isHlr;
            this.asercomCert = cert;
            this.SparePartsKey = pssKey;
            this.SeprStatus = seprStatus;
            // Only an upper-case 'D' selects dew point; any other character, including 'd', gives
            // mid point.
            this.RatingPoint = ratingAtMidOrDew == 'D' ? TemperatureRef.DewPoint : TemperatureRef.MidPoint;
            this.Type = cuType;
            // This comes last so the SEPR calculators are created after SeprStatus and every other
            // field has been set.
            this.SetupSepr();
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Status 1 creates only the LT calculator, 2 only the MT calculator and 3 both; any other
        /// value, 0 included, leaves both null.
        /// </summary>
        private void SetupSepr()
        {
            if (this.SeprStatus == 1 || this.SeprStatus == 3)
            {
                this.SeprLt = new SeprCalculationLt(this);
            }
            else
            {
                this.SeprLt = null;
            }

            if (this.SeprStatus == 2 || this.SeprStatus == 3)
            {
                this.SeprMt = new SeprCalculationMt(this);
            }
            else
            {
                this.SeprMt = null;
            }
        }
        
        /// <summary>
        /// Converts maxPressure to a saturation temperature. A refrigerant whose glide is 'M' gets
        /// its mid point; any other gets p1_t_D. When maxPressure is zero or negative the result is
        /// Double.MinValue, and calcUnit only reads this property when maxPressure is positive.
        /// </summary>
        public double MaxPressureAsTemp
        {
            get
            {
                double retVal = Double.MinValue;

                if (this.maxPressure > 0)
                {
                    if (this.refrigerant.glide == 'M')
                    {
                        this.refrigerant.getMidFromPress(this.maxPressure, out retVal);
                    }
                    else
                    {
                        retVal = this.refrigerant.p1_t_D(this.maxPressure);
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// These capability queries are answered by the wrapped compressor.
        /// </summary>
        public override bool isPrelim()
        {
            return comp.isPrelim();
        }

        public override bool isEVI()
        {
            return comp.isEVI();
        }

        public override bool isOpen()
        {
            return comp.isOpen();
        }

        public override bool isRPM()
        {
            return comp.isRPM();
        }

        public override bool getEnvelopeLimits(out double cmin, out double cmax, out double emin, out double emax)
        {
            return comp.getEnvelopeLimits(out cmin, out cmax, out emin, out emax);
        }

        /// <summary>
        /// HLR units use the compressor's table. Other units take their columns from the
        /// compressor's condensing limits and their rows from the fixed list in setTableRows.
        /// </summary>
        public override void setStandardTable(TableObject table, MeasurementUnits units)
        {
            if (isHlr)
            {
                comp.setStandardTable(table, units);
            }
            else
            {
                table.clear();
                table.units = units;
                double cmin, cmax, emin, emax;
                comp.getEnvelopeLimits(out cmin, out cmax, out emin, out emax);
                comp.setTableColumns(table, cmin, cmax, units);
                setTableRows(table, emin, emax);
            }
        }

        protected override void setTableRows(TableObject table, double minCond, double maxcond)
        {
            // The same six rows are added whatever limits are passed, and each value is used as
            // both arguments of SelectTableRow.
            int[] rows = { 27, 32, 38, 43, 46, 49 };
            for (int i = 0; i < rows.Length; i++)
            {
                SelectTableRow aRow = new SelectTableRow(rows[i], rows[i]);
                table.theRows.Add(aRow);
            }
        }

        /// <summary>
        /// shouldAdjusttoRequirement is ignored, so this gives the same result as the two-argument
        /// overload.
        /// </summary>
        public override ErrorCode calculate(OpConditions opConditions, ProductClass mode, bool shouldAdjusttoRequirement)
        {
            // Overload for polymorphism.
            return calculate(opConditions, mode);
        }

        public override ErrorCode calculate(OpConditions opConditions, ProductClass mode)
        {
            ErrorCode code;
            if (isHlr)
            {
                code = comp.calculate(opConditions, ProductClass.Compressor);
                copyPerfFrom(comp);
            }
            else
            {
                // With no explicit condensing temperature, the iteration starts 5 above ambient
                // with a floor of 30. For example, ambient 32 starts at 37 and ambient 20 starts
                // at 30. For non-HLR units mode is not used.
                double amb = opConditions.ambient + 5;
                if (amb < 30) amb = 30;
                code = calcUnit(opConditions, amb, 0, false);
            }
            return code;
        }

        /// <summary>Used to calculate the performance of the condensing unit for a particular set of duty conditions.</summary>
        public ErrorCode calculate(OpConditions opConditions, double condTemp)
        {
            if (isHlr)
            {
                ErrorCode code = comp.calculate(opConditions, ProductClass.Compressor);
                copyPerfFrom(comp);
                return code;
            }
            return calcUnit(opConditions, condTemp, 0, false);
        }

        /// <summary>Used to calculate the performance of the condensing unit for a particular set of duty conditions.</summary>
        public ErrorCode calculateWithMinCond(OpConditions opConditions, double minCond)
        {
            if (isHlr)
            {
                ErrorCode code = comp.calculate(opConditions, ProductClass.Compressor);
                copyPerfFrom(comp);
                return code;
            }
            // This starts from the same point as calculate, but passes minCond so that calcUnit
            // raises a lower converged temperature to it.
            double amb = opConditions.ambient + 5;
            if (amb < 30) amb = 30;
            return calcUnit(opConditions, amb, minCond, true);
        }

        /// <summary>
        /// Shared by all non-HLR calculations. Whatever the result code, it copies the compressor's
        /// performance back into this unit, but it adds fan power, computes COP and records the
        /// condensing temperature only for codes below HighCond.
        /// </summary>
        private ErrorCode calcUnit(OpConditions opConditions, double condTemp, double minCond, bool useMin)
        {
            // With no refrigerant data it returns before anything is copied, so earlier
            // performance values stay in place.
            if (!refrigerant.DataAvailable)
                return ErrorCode.NoData;
            // The iteration runs on a separate OpConditions with useAll forced on, zero subcooling
            // and ratio 1. The caller's own useAll is read later to decide whether the duty-point
            // capacity correction applies.
            OpConditions oc = new OpConditions(opConditions);
            oc.useAll = true;
            oc.Subcooling = 0;
            oc.ratio = 1;
            oc.clearSystemView();
            ErrorCode retVal = ErrorCode.NoError;
            bool done = true;
            double currentConds = condTemp;
            int iterations = 0;
            do
            {
                iterations++;
                done = true;
                try
                {
                    // A rate below 0.001 in magnitude is reported as LowCondRating instead of
                    // being calculated, because rate is the divisor in the next estimate.
                    if (Math.Abs(rate) < 0.001)
                        retVal = ErrorCode.LowCondRating;
                    else
                    {
                        oc.CondensingTemperature = currentConds;
                        oc.satDis = currentConds;
                        retVal = comp.calculate(oc, ProductClass.CondUnit);
                    }
                }
                catch (Exception)
                {
                    // Any exception from the compressor becomes NoApplication, which sends this
                    // pass into the lift-temperature branch below.
                    retVal = ErrorCode.NoApplication;
                }
                // This depends on the ErrorCode ordering: codes below HighCond count as usable
                // results.
                if (retVal < ErrorCode.HighCond)
                {
                    // Next estimate is ambient plus heat rejection divided by rate. For example,
                    // ambient 32, heat rejection 10 and rate 2 give 37.
                    double newCondC = oc.ambient + comp.getValue(Params.HeatRejection) / rate;
                    // Conditions count as mid point only when the mid-point protocol is selected
                    // and the refrigerant's glide is not 'N'.
                    bool midPoint = oc.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint && refrigerant.glide.ToString() != "N";
                    // These two blocks move the estimate from the unit's rating reference to the
                    // one the conditions use. A mid-point-rated unit under dew-based conditions
                    // goes through pressure to a dew temperature; a dew-rated unit under mid-point
                    // conditions goes to a mid point.
                    if (RatingPoint == TemperatureRef.MidPoint && !midPoint)
                    {
                        double press;
                        refrigerant.getPressFromMid(newCondC, out press);
                        newCondC = refrigerant.p1_t_D(press);
                    }
                    if (RatingPoint == TemperatureRef.DewPoint)
                    {
                        if (midPoint)
                        {
                            double press = refrigerant.p1_p_D(newCondC);
                            refrigerant.getMidFromPress(press, out newCondC);
                        }
                    }
                    // The loop converges once old and new differ by no more than 0.005. Otherwise
                    // it tries their average, for example 37 and 39 giving 38. The 21st
                    // unconverged pass stops with HighIterations.
                    if (Math.Abs(currentConds - newCondC) > 0.005)
                    {
                        if (iterations > 20)
                            retVal = ErrorCode.HighIterations;
                        else
                        {
                            currentConds = (currentConds + newCondC) / 2;
                            done = false;
                        }
                    }
                }
                else if (currentConds < 40 && iterations < 3) // Only lift temperature if we are within 3 iterations
                {
                    currentConds += 5;
                    done = false;
                }
            } while (!done);
            // A converged temperature below the requested minimum is replaced by that minimum and
            // calculated once more, without iterating again.
            if (useMin && currentConds < minCond)
            {
                currentConds = minCond;
                oc.CondensingTemperature = currentConds;
                oc.satDis = currentConds;
                retVal = comp.calculate(oc, ProductClass.CondUnit);
            }
            // A usable result is still marked HighCond when the temperature equivalent of
            // maxPressure is below the final condensing temperature.
            if (retVal < ErrorCode.HighCond && maxPressure > 0)
            {
                double maxT = MaxPressureAsTemp;
                if (maxT < currentConds)
                {
                    retVal = ErrorCode.HighCond;
                }
            }

            // Copy back the compressor settings.
            copyPerfFrom(comp);
            if (retVal < ErrorCode.HighCond)
            {
                // For a condensing unit NeedsFan is treated as a plain success.
                if (retVal == ErrorCode.NeedsFan)
                    retVal = ErrorCode.NoError;
                // When the caller's conditions do not use all, capacity is rescaled using the
                // enthalpy ratio computed below.
                if (!opConditions.useAll)
                {
                    // Has to calculate the capacity at duty eva point.
                    double Tevap, heatPower, press, suctionPress, dTsup, Tdis, hevap, hDC;
                    press = refrigerant.p1_p_D(oc.satDis);
                    if (refrigerant.glide == 'N')
                        Tevap = oc.satDis;
                    else
                        Tevap = refrigerant.p1_t_B(press);
                    heatPower = oc.EvaporatingTemperature;
                    dTsup = opConditions.UsefulSuperheat;
                    suctionPress = refrigerant.p1_p_D(oc.satSuc);
                    Tdis = opConditions.SuctionGasReturnTemperature;
                    hevap = refrigerant.p1_h_L(Tevap, press);
                    hDC = refrigerant.p1_h_V(heatPower + dTsup, suctionPress);
                    double hDuty = refrigerant.p1_h_V(Tdis, suctionPress);
                    double ratio2 = (hDuty - hevap) / (hDC - hevap);
                    // Only a ratio above 1 is applied, so this correction can reduce capacity but
                    // never raise it. For example, a ratio of 1.25 turns capacity 10 into 8.
                    if (ratio2 > 1)
                    {
                        performanceValues.setValue(performanceValues.getValue(Params.Capacity) / ratio2, Params.Capacity);
                    }
                }
                // Fan power divided by 1000 is added to the compressor's power; for example, power
                // 2 with fanPower 150 gives 2.15. COP is then capacity divided by this total, or
                // -1 when the total is zero.
                double ctPower = performanceValues.getValue(Params.Power);
                ctPower += fanPower / 1000;
                performanceValues.setValue(ctPower, Params.Power);
                // Use standard calculation of COP..
                if (ctPower != 0)
                    performanceValues.setValue(performanceValues.getValue(Params.Capacity) / ctPower, Params.COP);
                else
                    performanceValues.setValue(-1, Params.COP);
                // The recorded condensing temperature is the converged value, or minCond if that
                // was applied.
                performanceValues.setValue(currentConds, Params.CondTemp);
                performanceValues.errorCode = retVal;
            }
            return retVal;
        }

        /// <summary>Special SEPR calculation for condensing units</summary>
        public void CalcSepr()
        {
            // Runs whichever calculators SetupSepr created; a unit with neither does nothing.
            if (SeprLt != null)
            {
                SeprLt.CalcSEPR();
            }

            if (SeprMt != null)
            {
                SeprMt.CalcSEPR();
            }
        }

        /// <summary>Returns true if the CU is ASERCOM certified</summary>
        public override bool isCert()
        {
            // Only the value 1 counts as certified.
            return asercomCert == 1;
        }

        public bool IsDigitalForSeprReport()
        {
            return this.comp.IsDigitalForSeprReport();
        }

        #endregion Public Methods
    }

    #endregion CondensingUnit Class
}
