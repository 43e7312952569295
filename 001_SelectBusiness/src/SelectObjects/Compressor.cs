/*
 * Computes a compressor model's performance at given operating conditions and stores the results
 * as Params values. calculate copies the conditions, sets mode-specific flags and passes them to
 * calcComp. calcComp then either rejects low useful superheat, interpolates between child
 * performance records for digital models, iterates EVI at glide mid-points, or runs doCalc once.
 * doCalc converts temperatures to pressures through the refrigerant, checks envelopes with
 * appcheck, evaluates the coefficient form selected by valid_data and writes each result with
 * setValue. calculateLoading and getBestPressure repeat these calculations, sharing
 * requiredLoading, RequiredHzSpeed and the stored performance values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelectBusiness.SelectObjects {

    /// <summary>
    /// One selectable compressor model. It owns a main performance record and up to two child
    /// records for digital part-load stages, and turns them into stored results for a set of
    /// operating conditions.
    /// </summary>
    public class Compressor : BaseModel {
        // Return and status codes
        private const int MINERR = -21;

        /// <summary>
        /// Tolerance shared by the superheat comparisons in calcComp and appcheck, the gastemp test
        /// on envelope headers, the scroll guard in build_in and the end conditions of the table
        /// loops. A value that differs from a limit only by rounding still counts as on the limit.
        /// </summary>
        private const double epsilon = 0.0001;
        /// <summary>
        /// Offset from degrees Celsius to kelvin, used where coefficients are fitted to absolute
        /// temperatures: the valid_data 1 and 11 forms, voleff shape 2 and closs shapes 2 and 3.
        /// </summary>
        private const double KELVIN = 273.15;

        public int bks_idx;
        public int id_66or50; // perfData id for digital 66 or 50
        public int id_33; // perfData id for digital 33
        public int nonUniqueId;
        public int elecInd;
        /// <summary>
        /// Main performance record at full load. It supplies the type, sub type, status and
        /// validity flags tested by the is... methods, the default envelope list, and the 100% end
        /// of every digital interpolation.
        /// </summary>
        public PerformanceData data;
        /// <summary>
        /// Child performance record for the middle digital stage; the constructor leaves it null.
        /// When set, it counts as the 66% point if loaded33 is also set and as the 50% point
        /// otherwise. Without CapControlData on data, its presence alone makes capacityControl
        /// report method102.
        /// </summary>
        public PerformanceData loaded66;
        /// <summary>
        /// Child performance record for the lowest digital stage, the 33% point; the code uses it
        /// only together with loaded66.
        /// </summary>
        public PerformanceData loaded33;
        /// <summary>
        /// Multipliers applied at the end of doCalc: factor_cap scales capacity, mass flow and
        /// subcooler capacity, factor_pel the power and factor_i the current. factor_cap also
        /// selects the multiplier in displacement().
        /// </summary>
        public double factor_cap;
        public double factor_pel;
        public double factor_i;

        /// <summary>
        /// Square root of three, used by crcur to turn input power into line current.
        /// </summary>
        private double ROOT3 = Math.Sqrt(3.0);

        /// <summary>
        /// Only stores identifiers and factors. Both child records start null, so behaviour that
        /// depends on loaded66 or loaded33 applies only after they are assigned.
        /// </summary>
        public Compressor(string aName, int uniqueID, int performanceIndex, int load66Index, int load33Index, int aNonUniqueId, int idRoc, int elecIndex, int idDrawing2d, int idDrawing3d, int idDrawingPr, string introTextId, double capacityFactor, double powerFactor, double currentFactor, int standardConditions, string pssKey) {
            modelName = aName;
            index = uniqueID;
            bks_idx = performanceIndex;
            id_66or50 = load66Index; // references to child performances
            id_33 = load33Index;
            nonUniqueId = aNonUniqueId;
            elecInd = elecIndex;
            mechInd = idRoc;
            idDraw3d = idDrawing3d;
            idDraw2d = idDrawing2d;
            idDrawPr = idDrawingPr;
            idIntroText = introTextId;
            factor_cap = capacityFactor;
            factor_pel = powerFactor;
            factor_i = currentFactor;
            stdCond = standardConditions;
            loaded66 = null;
            loaded33 = null;

            SparePartsKey = pssKey;
        }
        
        private Dictionary<int, List<Envelope>> _interpolatedEnvelopes;
        /// <summary>
        /// Cache of envelope lists built by interpolation, keyed by loading percentage. The getter
        /// creates the dictionary on first use, and EnvelopeList adds an entry the first time a
        /// loading between child points is requested, so later calls reuse it.
        /// </summary>
        private Dictionary<int, List<Envelope>> InterpolatedEnvelopes {
            get { return _interpolatedEnvelopes ?? (_interpolatedEnvelopes = new Dictionary<int, List<Envelope>>()); }
            set { _interpolatedEnvelopes = value; }
        }
        
        /// <summary>
        /// Returns the first envelope flagged IsAsercomEnvelope among those that apply at this
        /// loading, or null when none is flagged.
        /// </summary>
        public Envelope GetAsercomEnvelope(int loading) {
            List<Envelope> envelopes = EnvelopeList(loading);
            return envelopes.FirstOrDefault(envelope => envelope.IsAsercomEnvelope);
        }
        
        /// <summary>
        /// Picks the envelopes for a loading percentage, and only digital models below 100% use the
        /// child records. With both children, loading 50 blends the 33% and 66% lists and loading
        /// 80 blends the 66% and full lists. With only loaded66 it stands for 50%, so loading 75
        /// blends it with the full list. Blended results are cached per loading; every other case
        /// returns a stored list directly.
        /// </summary>
        public List<Envelope> EnvelopeList(int loading) {
            if (isDigital() && loading < 100) {  // if it's digital, we need to deal with the possible child performance records and their envelopes
                // if we have that interpolated envelope already, just use it
                if (InterpolatedEnvelopes.ContainsKey(loading)) {
                    return InterpolatedEnvelopes[loading];
                }

                // if not, decide how to interpolate/extrapolate...
                // if we have child records, we need to interpolate or extrapolate the envelope for the condition and loading
                if (loaded33 != null && loaded66 != null)   // both child records
                {   // default loading values
                    // Below the lowest stage the 33% list is returned unchanged and is not cached,
                    // so no extrapolation is computed.
                    if (loading < 33) { // extrapolate
                        return loaded33.envelopeList;
                    }
                    if (loading >= 33 && loading < 66) // interpolate
                    {
                        InterpolatedEnvelopes[loading] = DigitalEnvelope.GetInterpolatedEnvelopes(loaded33.envelopeList, 33, loaded66.envelopeList, 66, loading);
                        return InterpolatedEnvelopes[loading];
                    }
                    if (loading >= 66 && loading < 100) {
                        InterpolatedEnvelopes[loading] = DigitalEnvelope.GetInterpolatedEnvelopes(loaded66.envelopeList, 66, data.envelopeList, 100, loading);
                        return InterpolatedEnvelopes[loading];
                    }
                }
                // With only one child, that record is treated as the 50% stage, matching the 50 to
                // 100 interpolation in calcComp and calculateLoading.
                if (loaded33 == null && loaded66 != null) // just 66
                {   // default loading values
                    if (loading < 50) {
                        return loaded66.envelopeList;
                    }
                    if (loading >= 50 && loading < 100) {
                        InterpolatedEnvelopes[loading] = DigitalEnvelope.GetInterpolatedEnvelopes(loaded66.envelopeList, 50, data.envelopeList, 100, loading);
                        return InterpolatedEnvelopes[loading];
                    }
                }
            }
            // Reached for non-digital models, for loading of 100 or more, and for digital models
            // with no loaded66, including when only loaded33 is set.
            return data.envelopeList; // just the normal ones
        }

        public override ErrorCode calculate(OpConditions conditions, ProductClass mode) {
            // The short form always allows adjustToRequirement, so only callers passing false to
            // the three-argument form skip it.
            return calculate(conditions, mode, true);
        }

        /// <summary>
        /// Calculates the compressor performance for the given conditions, optionally adjusting
        /// the conditions to the requirement first.
        /// </summary>
        /// <param name="conditions"></param>
        /// <param name="mode"></param>
        /// <param name="shoulAdjustToRequirement"></param>
        /// <returns></returns>
        public override ErrorCode calculate(OpConditions conditions, ProductClass mode, bool shoulAdjustToRequirement) {
            // This should never happen, but let's handle the error condition
            if (!refrigerant.DataAvailable) {
                return ErrorCode.NoData;
            }

            // Copy input to local variable _OpCond because it may be adjusted
            OpConditions _OpCond = new OpConditions(conditions);

            // Adjustment needs both the matchRequirement flag on the conditions and the caller's
            // permission; if either is false, the conditions stay as given.
            if (_OpCond.matchRequirement) {
                if (shoulAdjustToRequirement) {
                    adjustToRequirement(_OpCond, mode);
                }
            }

            // Ratio passed down to calcComp; it stays 1.0 except in Compressor mode, which takes
            // it from the conditions.
            double mod_ratio = 1.0;

            // Set spurious flags used in process, and automatic adjustment of capacity for high and low tests, depending on model type
            if (mode == ProductClass.CondUnit) {
                // Condensing units run with subcooling cleared and useAll set. useAll skips both
                // the useful-superheat rejection in calcComp and the useful-superheat capacity
                // reduction in doCalc. The pressure-drop terms are zeroed as well, so slpd cannot
                // raise the superheat threshold.
                if (_OpCond.satSub != 0) {
                    _OpCond.Subcooling = 0.0;
                    _OpCond.satSub = 0.0;
                }
                _OpCond.useAll = true;
                _OpCond.slpd = 0.0;
                _OpCond.dlpd = 0.0;
            }
            // Heat pumps shouldn't be viewed at anything other than 0% system view
            else if (mode == ProductClass.HeatPump) {
                _OpCond.clearSystemView();
            }
            else if (mode == ProductClass.Compressor) {
                mod_ratio = _OpCond.ratio;
            }
            // calcComp stores its status in errorCode, which the heat pump test below reads.
            calcComp(_OpCond, mod_ratio);

            // Fudge for Heat Pump COP, which is based on the condenser capacity and power
            if (mode == ProductClass.HeatPump && this.errorCode <= ErrorCode.LowSuperheatRiskZone && getValue(Params.Power) != 0) {
                this.setValue(Params.RefCop, getValue(Params.COP));     // allow 'refrigerant' COP to be shown for heat pump
                this.setValue(Params.COP, (getValue(Params.HeatingCapacity) / getValue(Params.Power)));
            }
            return errorCode;
        }
        
        /// <summary>
        /// True if economizer selection
        /// </summary>
        public bool isECO() {
            // Matches the sub type exactly against ECO3K or ECO. doCalc uses this to drop the
            // requested subcooling, and its own ECO3K bit test can then restore it.
            return (data.comp_sub_typ == CompressorSubType.ECO3K || data.comp_sub_typ == CompressorSubType.ECO);
        }

        /// <summary>
        /// True if model has EVI
        /// </summary>
        public override bool isEVI() {
            // valid_data also selects the coefficient form in doCalc. Forms 3 and 4 and every form
            // numbered 10 or more count as EVI, so form 10 is EVI while form 0 is not.
            return data.valid_data == 3 || data.valid_data == 4 || data.valid_data >= 10;
        }

        /// <summary>
        /// True if this model is for use with a transcritical condensing unit, false otherwise.
        /// </summary>
        public override bool isTL() {
            return (data.comp_typ == CompressorType.TL);
        }

        /// <summary>
        /// True if this model has demand cooling, false otherwise.
        /// </summary>
        public bool isDC() {
            return (data.comp_sub_typ == CompressorSubType.DEMAND_COOLING);
        }

        /// <summary>
        /// True if this model is a preliminary release, false otherwise
        /// </summary>
        /// <returns></returns>
        public override bool isPrelim() {
            // The low bit of status marks a preliminary release. Status 3 is both preliminary and,
            // through bit 1 tested in isCert, certified.
            return ((data.status % 2) != 0);
        }

        /// <summary>
        /// What kind of capacity control does this model have?
        /// </summary>
        public override CapControlMethod capacityControl() {
            // CapControlData on the main record takes priority. Without it, the presence of
            // loaded66 alone means the two-stage digital method102; otherwise there is no capacity
            // control.
            if (data.CapControlData != null) {
                return data.CapControlData.CapControlKind;
            }
            else if (this.loaded66 != null) {
                return CapControlMethod.method102;
            }
            return CapControlMethod.noCapControl;
        }

        /// <summary>
        /// Returns true if a speed converter (incl inverter) must be used to run this model
        /// </summary>
        public override bool isInverter() {
            return (capacityControl() == CapControlMethod.method3);
        }

        public override bool isDigital() {
            // Both digital methods qualify: method101 scales displacement by requiredLoading in
            // doCalc, while method102 interpolates between child records in calcComp.
            return capacityControl() == CapControlMethod.method101 || capacityControl() == CapControlMethod.method102;
        }

        public bool IsDigitalForSeprReport() {
            // Also counts models whose sub type carries the INVERTER flag, even when
            // capacityControl reports no digital method.
            return isDigital() || data.comp_sub_typ.HasFlag(CompressorSubType.INVERTER);
        }

        /// <summary>
        /// Returns true if the model can be operated fixed speed but has a default variable 
        /// </summary>
        public override bool isVariableSpeed() {
            // Depends on the enum order: every method after noCapControl up to method4
            // counts as variable.
            return (capacityControl() > CapControlMethod.noCapControl && capacityControl() <= CapControlMethod.method4);
        }

        /// <summary>
        /// Returns true if this is a certified model
        /// </summary>
        public override bool isCert() {
            // return certified model information if this is 50Hz and it flags as certified
            if (powerSupply != null) {
                // Certification requires a 50 Hz supply and bit 1 of status. With no power supply
                // assigned, the model is reported as not certified.
                return powerSupply.frequency == 50 && (data.status & 2) != 0;
            }
            return false;
        }

        /// <summary>
        /// Returns the (factored) displacement for this model, whether tabulated or solved for. Units are m3/sec
        /// </summary>
        public double displacement() {
            // Values of factor_cap above 1.1 are replaced by the fixed multiplier 1.2069; smaller
            // factors are used as given. For example, factor_cap 1.05 with data.disp 0.01 m3/s
            // returns 0.0105 m3/s.
            double facCap = factor_cap;
            if (facCap > 1.1) {	// codes for solved models are high
                facCap = 1.2069;
            }
            return (data.disp * facCap);
        }

        /// <summary>
        /// Report the speed to use for the model, for the particular cap control method that it is run with
        /// </summary>
        public override double getVSpeed() {
            double spd = data.speed;
            // method1 speeds are divided by 60, so a stored 3000 becomes 50; other methods return
            // the stored speed unchanged.
            if (capacityControl() == CapControlMethod.method1) {
                spd = spd / 60.0;
            }
            return spd;
        }

        public override double getVNom() {
            // A non-positive model voltage falls back to the power supply's nominal voltage, so
            // powerSupply must be set for models without their own voltage.
            if (base.nominalVoltage <= 0) {
                return powerSupply.nominalVoltage;
            }
            return base.nominalVoltage;
        }
        
        /// <summary>
        /// Linear blend between a lower-stage snapshot and the current stored values. With
        /// proportion 0.25, a lower value of 4 and a current value of 8 give 4 + 0.25 × 4 = 5.
        /// Proportion 0 returns the lower value and 1 the current one.
        /// </summary>
        private double scaledValue(Params kind, PerfData aPerf, double proportion) {
            double bigvalue = getValue(kind);
            double lowvalue = aPerf.getValue(kind);
            return lowvalue + proportion * (bigvalue - lowvalue);
        }
        
        // This function performs the main calculation and is called repeatedly to support solving operations
        private ErrorCode calcComp(OpConditions opConditions, double rat) {
            ErrorCode status;
            int loading = opConditions.percentLoaded;
            // When matching a requirement, the loading comes from requiredLoading, which
            // calculateLoading sets beforehand.
            if (opConditions.matchRequirement)
                loading = requiredLoading;
                
            if (isDigital())
                setValue(Params.PercentLoaded, loading);

            // Enforce useable superheat against superheat, and overwrite the code accordingly
            if (((opConditions.Superheat + epsilon) < (opConditions.UsefulSuperheat + opConditions.slpd)) && !opConditions.useAll) {
                status = ErrorCode.HighUsefulSht;
            }
            else if (capacityControl() == CapControlMethod.method102 && loading < 100) { // two child performances, meaning two digital stages
                status = ErrorCode.NoError;
                double loadProportion = 1.0;
                PerfData proportionBelowPerfData = null;
                if (loaded33 != null) {
                    if (loading < 33) { // outside of the range, can't be selected
                        // Below 33% no stage is calculated and LowLoading becomes the result.
                        status = ErrorCode.LowLoading;
                    }
                    else if (loading < 66.6) { // use the interval between 33 and 66+e
                        status = doCalc(opConditions, rat, loaded33);
                        proportionBelowPerfData = new PerfData(performanceValues);
                        loadProportion = loading - 33.33;
                    }
                    // Runs for any usable status above 33%. This includes loadings of 66.6 and
                    // more, where the first branch was skipped and status is still NoError.
                    if (status <= ErrorCode.LowSuperheatRiskZone && loading > 33) {
                        status = doCalc(opConditions, rat, loaded66); // use this one
                        // From 66.6% upward, the 66% result becomes the lower snapshot and the
                        // full record supplies the upper values.
                        if (loading >= 66.6) {
                            proportionBelowPerfData = new PerfData(performanceValues); // this becomes the lower base for scaling
                            status = doCalc(opConditions, rat, data);   // replace with this result
                            loadProportion = loading - 66.66; // reset the scalings
                        }
                        // Converts the offset in percent into a fraction of the 33.33-point stage
                        // width.
                        loadProportion = loadProportion / 33.33;
                    }
                }
                else {
                    // With only loaded66, the stages are 50% and 100%. Loading 70 gives (70 −
                    // 50)/50 = 0.4 after calculating both; loading under 50 returns LowLoading.
                    if (loading < 50) // outside of the range, can't be selected
                        status = ErrorCode.LowLoading;
                    else {
                        status = doCalc(opConditions, rat, loaded66);
                        if (status <= ErrorCode.LowSuperheatRiskZone) {
                            proportionBelowPerfData = new PerfData(performanceValues);
                            status = doCalc(opConditions, rat, data);
                            loadProportion = (loading - 50.0) / 50.0;
                        }
                    }
                }
                // Blends the listed results and recomputes COP from the blended capacity and power
                // rather than blending COP itself. At exactly 33% only the 33% stage was
                // calculated, so its values are kept unscaled.
                if (status <= ErrorCode.LowSuperheatRiskZone && loading != 33) {  // the normal condition, scale the values
                    performanceValues.setValue(scaledValue(Params.Capacity, proportionBelowPerfData, loadProportion), Params.Capacity);
                    performanceValues.setValue(scaledValue(Params.Power, proportionBelowPerfData, loadProportion), Params.Power);
                    if (performanceValues.getValue(Params.Power) != 0) {
                        performanceValues.setValue(performanceValues.getValue(Params.Capacity) / performanceValues.getValue(Params.Power), Params.COP);
                    }
                    performanceValues.setValue(scaledValue(Params.Current, proportionBelowPerfData, loadProportion), Params.Current);
                    performanceValues.setValue(scaledValue(Params.VolEfficiency, proportionBelowPerfData, loadProportion), Params.VolEfficiency);
                    performanceValues.setValue(scaledValue(Params.IsenEfficiency, proportionBelowPerfData, loadProportion), Params.IsenEfficiency);
                    performanceValues.setValue(scaledValue(Params.MassFlow, proportionBelowPerfData, loadProportion), Params.MassFlow);
                    performanceValues.setValue(scaledValue(Params.HeatRejection, proportionBelowPerfData, loadProportion), Params.HeatRejection);
                    performanceValues.setValue(scaledValue(Params.HeatingCapacity, proportionBelowPerfData, loadProportion), Params.HeatingCapacity);
                    performanceValues.setValue(scaledValue(Params.DischargeTemp, proportionBelowPerfData, loadProportion), Params.DischargeTemp);
                    performanceValues.setValue(scaledValue(Params.Pfactor, proportionBelowPerfData, loadProportion), Params.Pfactor);
                }
            }
            else if (isEVI() && opConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint 
                && refrigerant.glide != 'N') {
                status = CalculateMidPointEvi(opConditions, rat);
            } else {
                status = doCalc(opConditions, rat, this.data);
            }

            errorCode = status;
            performanceValues.errorCode = status; // provide this for the detailed report
            // Any error above LowSuperheatRiskZone zeroes Params 1 to 25, so this depends on those
            // enum values being the result parameters. Warnings keep their values.
            if (status > ErrorCode.LowSuperheatRiskZone) {
                // set all to zero                
                for (int index = 1; index < 26; index++) {
                    Params val = (Params)index;
                    setValue(val, 0.0);
                }
            }
            // Set after the zeroing, so swept volume appears even for failed points. Displacement
            // in m3/s times 3600 gives m3/h, so 0.01 m3/s becomes 36 m3/h.
            setValue(Params.SweptVol, displacement() * 3600.0);
            setValue(Params.Displacement, displacement() * 3600.0);
            return status;
        }

        /// <summary>
        /// Solves the EVI calculation for mid-point glide conditions by iterating on the dew point
        /// evaporating temperature until the calculated mid-point matches the requested one.
        /// </summary>
        /// <param name="opConditions"></param>
        /// <param name="rat"></param>
        /// <returns></returns>
        private ErrorCode CalculateMidPointEvi(OpConditions opConditions, double rat) {
            // Mutates the passed conditions: it switches them to dew-point protocol and sets
            // useEvapTemp and useCondTemp. For a target mid-point of −10 °C the first dew guess is
            // −8 °C. If doCalc's liquid temperature then gives a mid-point of −11 °C, the next dew
            // guess is −8 + (−10 − (−11)) = −7 °C.
            ErrorCode status = ErrorCode.NoError;

            double pressure;
            if (opConditions.useCondTemp) {
                // Condensing pressure comes from the mid-point temperature when temperatures are
                // given, otherwise directly from the conditions.
                refrigerant.getPressFromMid(opConditions.satDis, out pressure);
            }
            else {
                pressure = opConditions.CondensingPressure;
            }

            double pres;
            double condTemp = refrigerant.p1_t_D(pressure);
            opConditions.CondensingTemperature = condTemp;
            opConditions.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;

            // First the case where the evaporating temperature has been specified
            if (opConditions.useEvapTemp) {
                // Bubble temperature at condensing pressure. Its difference from the liquid
                // temperature returned by doCalc is the subcooling passed to getMidFromPress on
                // each pass.
                double tlbub = refrigerant.p1_t_B(pressure);

                double targetsuc = opConditions.satSuc;   // the requested suction mid-point temp
                double calcsuc = targetsuc;

                // Initial guess is midpoint + 2 for evap
                double satsuc = calcsuc + 2.0;

                pres = refrigerant.p1_p_D(satsuc);
                opConditions.EvaporatingTemperature = satsuc;
                opConditions.RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;
                opConditions.useEvapTemp = true;
                opConditions.useCondTemp = true;
                opConditions.calculateCycle(refrigerant);
                bool goRound = true;
                int iterations = 0;
                while (goRound) {
                    // Each pass recalculates the whole model at the current dew guess; an unusable
                    // status ends the loop and is returned as it is.
                    status = doCalc(opConditions, rat, data);	
                    iterations++;
                    if (status > ErrorCode.LowSuperheatRiskZone) {
                        goRound = false;
                    }
                    else {
                        double tliquid = getValue(Params.LiquidTemp);
                        refrigerant.getMidFromPress(pres, pressure, tlbub - tliquid, out calcsuc, out condTemp);
                        // don't recalc for trivial differences
                        if ((Math.Abs(calcsuc - targetsuc)) < 0.001) {
                            goRound = false;
                        }
                        // Last resort if things go wrong, return
                        else if (iterations > 100) {
                            status = ErrorCode.NoData;
                            goRound = false;
                        }
                        else { // Set out the new targeting and model variables output values
                            satsuc = satsuc + (targetsuc - calcsuc);
                            pres = refrigerant.p1_p_D(satsuc);
                            opConditions.satSuc = satsuc;
                            opConditions.EvaporatingTemperature = satsuc;
                            opConditions.calculateCycle(refrigerant);
                        }
                    }
                }
                
            }
                // Now the case where the evaporating pressure has been specified
            else {
                // With an evaporating pressure there is nothing to solve: its dew temperature is
                // used directly and doCalc runs once.
                pres = opConditions.EvaporatingPressure;
                double satsuc = refrigerant.p1_t_D( pres);
                opConditions.EvaporatingTemperature = satsuc;
                opConditions.useEvapTemp = true;
                opConditions.useCondTemp = true;
                opConditions.calculateCycle( refrigerant);
                status = doCalc(opConditions, rat, data);
            }
            
            return status;
        }

        
        // This is the lower level routine that generates the host of scalar values, given a set of operating conditions and a set of data values
        private ErrorCode doCalc(OpConditions opConditions, double rat, PerformanceData theData) {
            // A missing record, such as an unassigned child stage, yields NoData before any
            // results are written.
            if (theData == null) {
                return ErrorCode.NoData;
            }

            double vnom = getVNom();
            // Open-drive models use zero phases. This forces the power factor to zero and leaves
            // current at its rated value in the EVI branch.
            int phas = powerSupply.phases;
            if (data.comp_typ == CompressorType.OPEN) {
                phas = 0;
            }

            // Prepare the subcooling as required
            double tsc;
            // Economiser models drop the requested subcooling, but models with the ECO3K bit take
            // it back with a cap: 3.0 K without EVI and MAXADDSCEVI with EVI. A request of 5 K on
            // a non-EVI ECO3K model therefore uses 3 K.
            if (!isECO()) {
                tsc = opConditions.satSub;	// subcooling
            }
            else {
                tsc = 0.0;
            }

            if ((data.comp_sub_typ & CompressorSubType.ECO3K) != 0) {
                tsc = opConditions.satSub;
                if (isEVI()) { //EVI
                    if (tsc > MAXADDSCEVI) {
                        tsc = MAXADDSCEVI;
                    }
                }
                else {	// NON EVI
                    if (tsc > 3.0) {
                        tsc = 3.0;
                    }
                }
            }

            // More conversions...
            double tuse = opConditions.satSuc; 	// evaporating
            double tdis = opConditions.satDis;		// condensing

            // Set defaults and clear intermediate values...
            if (!opConditions.advanced) {
                opConditions.heatgain = 0.0;
            }

            bool isCo2 = opConditions.isTranscrit(refrigerant);

            // Displacement used for flow after scaling. method101 scales by requiredLoading, so
            // 60% gives 0.6 × disp; variable-speed methods scale by speed over 50 Hz, so 70 Hz
            // gives 1.4 × disp. Forms 0, 10 and 5 compute vdot from theData.disp directly.
            double disp = theData.disp;
            if (capacityControl() == CapControlMethod.method101) {
                // scale for digital reduction if fixed speed
                if (requiredLoading > 0) {
                    disp = disp * requiredLoading / 100.0;
                }
            }
            else if (isVariableSpeed()) {
                // scale for speed if 'variable'
                if (RequiredHzSpeed > 0) {
                    disp = disp * RequiredHzSpeed / 50.0; // divide by the notional 50Hz
                }
            }

            double mflow = 0;
            double lambda = 0;
            double efficiency = 0;
            double heatingCapacity = 0;
            double pfactor = 0;
            double tsiDew = 0;
            double tinj = 0;
            double mflowinj = 0;
            double subcoolerCap = 0;
            double vflow = 0;
            double capacity = 0;
            double pel = 0;
            double current = 0;
            double tdisch = 0;
            double hsuct = 0;
            double hdisch = 0;
            double ssuct = 0;
            double sdisch = 0;
            double heatRejection = 0;
            double tinjBub = 0;
            double tsiBub = 0;
            double pinj = 0;
            double pinter = 0;
            double tvi = 0;
            double hwork = 0;
            double tliqSaved = 0;

            // Clears the refrigerant error flags so the cumerror test and the checks after the
            // discharge calculation see only errors raised in this call.
            refrigerant.ref_error = false;
            refrigerant.cumerror = false;

            // Set up the main working variables...
            bool useGlide = opConditions.RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint 
                && refrigerant.glide != 'N';
            double tevapMid, tcondMid;
            double tevapDew = tuse;
            double tevapRated = tuse;
            double tcondDew, tcondBub;
            // tevapEnv and tcondEnv keep the requested temperatures for the envelope test,
            // whichever protocol the glide branches below convert them to.
            double tevapEnv = tuse;
            double tcondEnv = tdis;
            double pevap, pcond;
            // Mid-point inputs: pressures come from the mid-point pair and the requested
            // subcooling, and dew and bubble temperatures are read back from those pressures.
            if (useGlide) {
                tevapMid = tuse;
                tcondMid = tdis;
                refrigerant.getPressFromMid(tevapMid, tcondMid, tsc, out pevap, out pcond);
                tevapDew = refrigerant.p1_t_D(pevap);
                tcondBub = refrigerant.p1_t_B(pcond);
                tcondDew = refrigerant.p1_t_D(pcond);
            }
            else if (refrigerant.glide != 'N') {
                tevapDew = tuse;
                tcondDew = tdis;
                pevap = refrigerant.p1_p_D(tuse);
                pcond = refrigerant.p1_p_D(tdis);
                tcondBub = refrigerant.p1_t_B(pcond);
                refrigerant.getMidFromPress(pevap, pcond, tsc, out tevapMid, out tcondMid);
            }
            else {
                pevap = refrigerant.p1_p_D(tuse);
                tevapMid = tuse;
                if (isCo2) {
                    pcond = opConditions.CondensingPressure;
                }
                else {
                    pcond = refrigerant.p1_p_D(tdis);
                }
                tcondMid = tdis;
                tevapDew = tevapMid;
                tevapRated = tevapMid;
                tevapEnv = tevapMid;
                tcondEnv = tcondMid;
                tcondBub = tcondMid;
                tcondDew = tcondMid;
            }

            // Adjust for glide to make things fair for the rated subcooling
            double temp;
            // Coefficients fitted at the rating subcooling are evaluated at a mid-point
            // evaporating temperature computed with that subcooling. A request within 0.1 K of it
            // reuses tevapMid.
            if (refrigerant.glide != 'N') {
                if (Math.Abs(data.subcooling - tsc) < 0.1) {
                    tevapRated = tevapMid;
                }
                else {
                    refrigerant.getMidFromPress(pevap, pcond, data.subcooling, out tevapRated, out temp);
                }
            }
            
            // tsuct - suction gas temperature
            // tsuch - suction gas superheat
            double tsuct, tsuch;
            // With a suction gas return temperature, superheat is derived from it; otherwise
            // suction temperature is the dew temperature plus the requested superheat.
            if (opConditions.useSGR) {	// SGR temperature specified
                tsuct = opConditions.SuctionGasReturnTemperature;
                tsuch = tsuct - tevapDew;	// superheat at compressor
            }
            else {	// SGR not considered, SGR sh temp == comp sh temp
                tsuch = opConditions.Superheat;
                tsuct = tevapDew + tsuch;
            }
            // Liquid temperature at entry to TEV
            double tliq;
            // Transcritical cycles use the gas cooler outlet temperature as the liquid
            // temperature; otherwise it is the condenser bubble temperature less subcooling.
            if (isCo2) {
                tliq = opConditions.CoolGasTemperature;
            }
            else {
                tliq = tcondBub - tsc;
            }
            double tliqOut = tliq;

            // Check the liquid is warmer than the evaporator
            if (theData.valid_data != 3 && theData.valid_data != 4) {
                tliqOut = tliq;
                if (tliq < tevapMid && !isCo2) {
                    return ErrorCode.LowLiquidTemp;
                }
            }

            // Suction gas above 76 °C is rejected before the envelope check.
            if (tsuct > 76.0) {
                return ErrorCode.HighSuperheat;
            }

            // Flag if error condition detected in calling refrigerant tables
            if (refrigerant.cumerror) {
                return ErrorCode.NoApplication;
            }

            ErrorCode status;
            // A point that is not fully inside continues when appcheck's status is usable. That
            // status is what the method returns at its end, so warnings such as
            // LowSuperheatRiskZone reach the caller.
            if (!appcheck(tevapEnv, tcondEnv, pcond, tsuct, tsuch, RequiredHzSpeed, theData, out status) && status > ErrorCode.LowSuperheatRiskZone) {
                return status;
            }

            // Suction gas temperature of the rating
            double tgasRated;
            // tempType 0 stores the rating suction gas as an absolute temperature; any other value
            // means superheat above the evaporating dew temperature.
            if (theData.tempType == 0) {
                tgasRated = theData.gasTemp;
            }
            else {
                tgasRated = tevapDew + theData.gasTemp;
            }

            double hliqRated;
            double dh = 0.0;
            // Refrigerating effect per kilogram at rating conditions, from rated suction gas to
            // rated liquid, or to gas cooler outlet for CO2. Forms 3 and 4 compute their own
            // below.
            if (theData.valid_data != 3 && theData.valid_data != 4) {
                if (isCo2) {
                    hliqRated = refrigerant.p1_h_V(tliq, pcond);
                } else {
                    hliqRated = refrigerant.p1_h_L(tcondBub - theData.subcooling, pcond);
                }
                dh = refrigerant.p1_h_V(tgasRated, pevap) - hliqRated;
            }

            double volEffRated = 0.0;
            double vdot = 0.0;
            double mflowRated = 0.0;
            double capRated = 0.0;
            double te, tc, te2, te3, tc2, tc3;
            double tliqInj = tliq;
            double tlo = tliq;
            
            // valid_data selects the fit: 0 and 10 a physical volumetric-efficiency model, 1 and
            // 11 a nine-term fit in kelvin and absolute pressures, and 2 and 12 a ten-term cubic
            // in evaporating and condensing temperature. Forms 3 and 4 are cubics that add
            // injection temperature or mass flow, 5 uses pressure-ratio efficiencies and 6 fits
            // mass flow against discharge pressure. Any other value returns NoData.
            switch (theData.valid_data) {
                case 0:
                case 10:
                    // Volumetric efficiency times displacement gives suction volume flow, and
                    // dividing by specific volume at rated gas temperature gives mass flow. Power
                    // is isentropic power plus the closs and build_in losses.
                    volEffRated = voleff(pevap, pcond, theData);
                    vdot = volEffRated * theData.disp;
                    mflowRated = vdot / refrigerant.p1_v_V(tgasRated, pevap);
                    capRated = mflowRated * dh;
                    pel = refrigerant.p1_isen(vdot, pevap, pcond, refrigerant.dnisen) + closs(pevap, pcond, tevapDew, tcondMid, theData) + build_in(theData.comp_typ, refrigerant.dnisen, theData.rotind, pevap, pcond, vdot);
                    current = crcur(vnom, pel, theData);
                    break;
                case 1:
                case 11: // absolute pressures, temperatures in K
                    double tcondK = tcondMid + KELVIN;
                    double tevapK = tevapRated + KELVIN;
                    double sqrtPevap = Math.Sqrt(pevap);
                    // The pressure terms include pcond divided by the square root of evaporating
                    // pressure and a separate term in that square root.
                    capRated = theData.coeffCap[0] + theData.coeffCap[1] * tcondK + theData.coeffCap[2] * tevapK + theData.coeffCap[3] * pcond + theData.coeffCap[4] * pevap + theData.coeffCap[5] * tcondK * tevapK + theData.coeffCap[6] * pevap * pcond + theData.coeffCap[7] * pcond / sqrtPevap + theData.coeffCap[8] * sqrtPevap;
                    // Bit 0 of coeffStatus[0] and of coeffStatus[1] marks capacity and power
                    // fitted in watts.
                    if ((theData.coeffStatus[0] & 1) != 0) {
                        // data in W, scale to kW
                        capRated *= 0.001;
                    }
                    // Mass flow is derived as capacity over the rated refrigerating effect;
                    // suction volume flow and volumetric efficiency follow from it, using the
                    // scaled displacement.
                    mflowRated = capRated / dh;
                    vdot = mflowRated * refrigerant.p1_v_V(tgasRated, pevap);
                    volEffRated = vdot / disp;
                    pel = theData.coeffPel[0] + theData.coeffPel[1] * tcondK + theData.coeffPel[2] * tevapK + theData.coeffPel[3] * pcond + theData.coeffPel[4] * pevap + theData.coeffPel[5] * tcondK * tevapK + theData.coeffPel[6] * pevap * pcond + theData.coeffPel[7] * pcond / sqrtPevap + theData.coeffPel[8] * sqrtPevap;
                    if ((theData.coeffStatus[1] & 1) != 0) {
                        // data in W, scale to kW
                        pel *= 0.001;
                    }
                    current = theData.coeffI[0] + theData.coeffI[1] * tcondK + theData.coeffI[2] * tevapK + theData.coeffI[3] * pcond + theData.coeffI[4] * pevap + theData.coeffI[5] * tcondK * tevapK + theData.coeffI[6] * pevap * pcond + theData.coeffI[7] * pcond / sqrtPevap + theData.coeffI[8] * sqrtPevap;
                    break;
                case 2:
                case 12:
                    // Bit 2 of coeffStatus[0] chooses dew temperatures; otherwise the rated
                    // evaporating and mid-point condensing temperatures are used.
                    if ((theData.coeffStatus[0] & 4) != 0) {
                        te = tevapDew;
                        tc = tcondDew;
                    }
                    else {
                        te = tevapRated;
                        tc = tcondMid;
                    }
                    // Bit 0 also means the polynomial expects Fahrenheit and returns capacity in
                    // Btu/h; for example, −10 °C becomes 14 °F.
                    if ((theData.coeffStatus[0] & 1) != 0) {	// fahrenheit
                        te = te * 1.8 + 32.0;
                        tc = tc * 1.8 + 32.0;
                    }
                    te2 = te * te;
                    te3 = te * te2;
                    tc2 = tc * tc;
                    tc3 = tc * tc2;
                    capRated = theData.coeffCap[0] + theData.coeffCap[1] * te + theData.coeffCap[2] * tc + theData.coeffCap[3] * te2 + theData.coeffCap[4] * te * tc + theData.coeffCap[5] * tc2 + theData.coeffCap[6] * te3 + theData.coeffCap[7] * tc * te2 + theData.coeffCap[8] * te * tc2 + theData.coeffCap[9] * tc3;
                    // Capacity control data corrects the full-speed capacity for the required
                    // speed and loading before unit conversion.
                    if (theData.CapControlData != null) {
                        capRated = theData.CapControlData.getCapacity(capRated, RequiredHzSpeed, requiredLoading, te, tc);
                    }
                    if ((theData.coeffStatus[0] & 1) == 1) {
                        // Btu/h to kW
                        capRated = capRated / 3412.14;
                    }
                    // Bit 1 marks watts; bits 0 and 1 are tested independently.
                    if ((theData.coeffStatus[0] & 2) == 2) {
                        // W to kW
                        capRated = capRated * 0.001;
                    }
                    mflowRated = capRated / dh;
                    vdot = mflowRated * refrigerant.p1_v_V(tgasRated, pevap);
                    volEffRated = vdot / disp;
                    pel = theData.coeffPel[0] + theData.coeffPel[1] * te + theData.coeffPel[2] * tc + theData.coeffPel[3] * te2 + theData.coeffPel[4] * te * tc + theData.coeffPel[5] * tc2 + theData.coeffPel[6] * te3 + theData.coeffPel[7] * tc * te2 + theData.coeffPel[8] * te * tc2 + theData.coeffPel[9] * tc3;
                    if (theData.CapControlData != null) {
                        pel = theData.CapControlData.getPower(pel, RequiredHzSpeed, requiredLoading, te, tc);
                    }
                    // For method3 and method4, current comes from power before the watt conversion
                    // below and is not replaced by the current polynomial.
                    if ((capacityControl() == CapControlMethod.method3)
                        || (capacityControl() == CapControlMethod.method4)) {
                        current = theData.CapControlData.getCurrentFromPower(pel);
                    }
                    // Either of the two low bits of coeffStatus[1] marks power in watts.
                    if ((theData.coeffStatus[1] & 3) != 0) {
                        // data reported in watts
                        pel = pel * 0.001;
                    }
                    // digital special scaling
                    if (isDigital() && requiredLoading < 100) {
                        current = 0.0;
                    }
                    else if ((capacityControl() != CapControlMethod.method3) && (capacityControl() != CapControlMethod.method4)) {
                        current = theData.coeffI[0] + theData.coeffI[1] * te + theData.coeffI[2] * tc + theData.coeffI[3] * te2 + theData.coeffI[4] * te * tc + theData.coeffI[5] * tc2 + theData.coeffI[6] * te3 + theData.coeffI[7] * tc * te2 + theData.coeffI[8] * te * tc2 + theData.coeffI[9] * tc3;
                        if ((capacityControl() == CapControlMethod.method1)
                            || (capacityControl() == CapControlMethod.method2)) {
                            current = theData.CapControlData.getCurrent(current, RequiredHzSpeed, requiredLoading, te, tc);
                        }
                    }
                    break;
                case 3:
                    if ((theData.coeffStatus[0] & 4) != 0) {
                        te = tevapDew;
                        tc = tcondDew;
                    }
                    else {
                        te = tevapRated;
                        tc = tcondMid;
                    }
                    if ((theData.coeffStatus[0] & 1) != 0) {
                        // in Fahrenheit
                        te = te * 1.8 + 32.0;
                        tc = tc * 1.8 + 32.0;
                    }
                    te2 = te * te;
                    te3 = te * te2;
                    tc2 = tc * tc;
                    tc3 = tc * tc2;
                    capRated = theData.coeffCap[0] + theData.coeffCap[1] * te + theData.coeffCap[2] * tc + theData.coeffCap[3] * te2 + theData.coeffCap[4] * te * tc + theData.coeffCap[5] * tc2 + theData.coeffCap[6] * te3 + theData.coeffCap[7] * tc * te2 + theData.coeffCap[8] * te * tc2 + theData.coeffCap[9] * tc3;
                    if (theData.CapControlData != null) {
                        capRated = theData.CapControlData.getCapacity(capRated, RequiredHzSpeed, requiredLoading, te, tc);
                    }
                    if ((theData.coeffStatus[0] & 1) == 1) {
                        // Btu/h
                        capRated = capRated / 3412.14;
                    }
                    if ((theData.coeffStatus[0] & 2) == 2) {
                        // W
                        capRated = capRated * 0.001;	// in kW
                    }
                    // injection saturation temperature
                    tinj = theData.coeffMf[0] + theData.coeffMf[1] * te + theData.coeffMf[2] * tc + theData.coeffMf[3] * te2 + theData.coeffMf[4] * te * tc + theData.coeffMf[5] * tc2 + theData.coeffMf[6] * te3 + theData.coeffMf[7] * tc * te2 + theData.coeffMf[8] * te * tc2 + theData.coeffMf[9] * tc3;
                    if (capacityControl() == CapControlMethod.method1 || capacityControl() == CapControlMethod.method2) {
                        tinj = theData.CapControlData.getMassFlow(tinj, RequiredHzSpeed, requiredLoading, te, tc);
                    }
                    if ((theData.coeffStatus[0] & 1) != 0) {
                        tinj = (tinj - 32.0) / 1.8;
                    }
                    pinj = refrigerant.p1_p_D(tinj);
                    tinjBub = refrigerant.p1_t_B(pinj);
                    tliqInj = tinjBub + 5.0;
                    // The rated refrigerating effect is recomputed from that subcooled liquid,
                    // replacing the value set before the switch.
                    hliqRated = refrigerant.p1_h_L(tliqInj, pcond);
                    dh = refrigerant.p1_h_V(tgasRated, pevap) - hliqRated;
                    mflowRated = capRated / dh;
                    vdot = mflowRated * refrigerant.p1_v_V(tgasRated, pevap);
                    volEffRated = vdot / disp;
                    pel = theData.coeffPel[0] + theData.coeffPel[1] * te + theData.coeffPel[2] * tc + theData.coeffPel[3] * te2 + theData.coeffPel[4] * te * tc + theData.coeffPel[5] * tc2 + theData.coeffPel[6] * te3 + theData.coeffPel[7] * tc * te2 + theData.coeffPel[8] * te * tc2 + theData.coeffPel[9] * tc3;
                    if (theData.CapControlData != null) {
                        pel = theData.CapControlData.getPower(pel, RequiredHzSpeed, requiredLoading, te, tc);
                    }
                    if ((capacityControl() == CapControlMethod.method3)
                        || (capacityControl() == CapControlMethod.method4)) {
                        current = theData.CapControlData.getCurrentFromPower(pel);
                    }
                    if ((theData.coeffStatus[1] & 3) != 0) {
                        // data reported in watts
                        pel = pel * 0.001;
                    }
                    // digital special scaling
                    if (isDigital() && requiredLoading < 100) {
                        current = 0.0;
                    }
                    else if ((capacityControl() != CapControlMethod.method3) && (capacityControl() != CapControlMethod.method4)) {
                        current = theData.coeffI[0] + theData.coeffI[1] * te + theData.coeffI[2] * tc + theData.coeffI[3] * te2 + theData.coeffI[4] * te * tc + theData.coeffI[5] * tc2 + theData.coeffI[6] * te3 + theData.coeffI[7] * tc * te2 + theData.coeffI[8] * te * tc2 + theData.coeffI[9] * tc3;
                        if ((capacityControl() == CapControlMethod.method1)
                            || (capacityControl() == CapControlMethod.method2)) {
                            current = theData.CapControlData.getCurrent(current, RequiredHzSpeed, requiredLoading, te, tc);
                        }
                    }
                    break;
                case 4:
                    if ((theData.coeffStatus[0] & 4) != 0) {
                        te = tevapDew;
                        tc = tcondDew;
                    }
                    else {
                        te = tevapRated;
                        tc = tcondMid;
                    }
                    if ((theData.coeffStatus[0] & 1) != 0) {
                        te = te * 1.8 + 32.0;
                        tc = tc * 1.8 + 32.0;
                    }
                    te2 = te * te;
                    te3 = te * te2;
                    tc2 = tc * tc;
                    tc3 = tc * tc2;
                    capRated = theData.coeffCap[0] + theData.coeffCap[1] * te + theData.coeffCap[2] * tc + theData.coeffCap[3] * te2 + theData.coeffCap[4] * te * tc + theData.coeffCap[5] * tc2 + theData.coeffCap[6] * te3 + theData.coeffCap[7] * tc * te2 + theData.coeffCap[8] * te * tc2 + theData.coeffCap[9] * tc3;
                    if (theData.CapControlData != null) {
                        capRated = theData.CapControlData.getCapacity(capRated, RequiredHzSpeed, requiredLoading, te, tc);
                    }
                    if ((theData.coeffStatus[0] & 1) == 1) {
                        // Btu/h
                        capRated = capRated / 3412.14;	// Btu/h to kW conversion
                    }
                    if ((theData.coeffStatus[0] & 2) == 2) {
                        // W
                        capRated = capRated * 0.001; 	// in kW
                    }
                    // This form fits rated mass flow directly. coeffStatus[3] value 1 converts
                    // lbm/h and value 2 converts g/s, so 500 g/s × 0.001 = 0.5.
                    mflowRated = theData.coeffMf[0] + theData.coeffMf[1] * te + theData.coeffMf[2] * tc + theData.coeffMf[3] * te2 + theData.coeffMf[4] * te * tc + theData.coeffMf[5] * tc2 + theData.coeffMf[6] * te3 + theData.coeffMf[7] * tc * te2 + theData.coeffMf[8] * te * tc2 + theData.coeffMf[9] * tc3;
                    if (theData.CapControlData != null) {
                        mflowRated = theData.CapControlData.getMassFlow(mflowRated, RequiredHzSpeed, requiredLoading, te, tc);
                    }
                    if (theData.coeffStatus[3] == 1) // lbm/hr
                    {
                        mflowRated = mflowRated * 0.000126;
                    }
                    if (theData.coeffStatus[3] == 2) {	// g/s
                        mflowRated = mflowRated * 0.001;
                    }
                    // Working backwards, capacity over mass flow gives the liquid enthalpy, then
                    // its temperature, then an injection bubble temperature 5 K lower, mirroring
                    // form 3.
                    dh = capRated / mflowRated;
                    hliqRated = refrigerant.p1_h_V(tgasRated, pevap) - dh;
                    tliqInj = refrigerant.p1_t_liqH(pcond, hliqRated);
                    tinjBub = tliqInj - 5.0;
                    pinj = refrigerant.p1_p_B(tinjBub);
                    tinj = refrigerant.p1_t_D(pinj);
                    pel = theData.coeffPel[0] + theData.coeffPel[1] * te + theData.coeffPel[2] * tc + theData.coeffPel[3] * te2 + theData.coeffPel[4] * te * tc + theData.coeffPel[5] * tc2 + theData.coeffPel[6] * te3 + theData.coeffPel[7] * tc * te2 + theData.coeffPel[8] * te * tc2 + theData.coeffPel[9] * tc3;
                    if (theData.CapControlData != null) {
                        pel = theData.CapControlData.getPower(pel, RequiredHzSpeed, requiredLoading, te, tc);
                    }
                    if ((capacityControl() == CapControlMethod.method3)
                        || (capacityControl() == CapControlMethod.method4)) {
                        current = theData.CapControlData.getCurrentFromPower(pel);
                    }
                    if ((theData.coeffStatus[1] & 3) != 0) {
                        // data reported in watts
                        pel = pel * 0.001;
                    }
                    // digital special scaling
                    if (isDigital() && requiredLoading < 100) {
                        current = 0.0;
                    }
                    else if ((capacityControl() != CapControlMethod.method3) && (capacityControl() != CapControlMethod.method4)) {
                        current = theData.coeffI[0] + theData.coeffI[1] * te + theData.coeffI[2] * tc + theData.coeffI[3] * te2 + theData.coeffI[4] * te * tc + theData.coeffI[5] * tc2 + theData.coeffI[6] * te3 + theData.coeffI[7] * tc * te2 + theData.coeffI[8] * te * tc2 + theData.coeffI[9] * tc3;
                        if ((capacityControl() == CapControlMethod.method1)
                            || (capacityControl() == CapControlMethod.method2)) {
                            current = theData.CapControlData.getCurrent(current, RequiredHzSpeed, requiredLoading, te, tc);
                        }
                    }
                    break;
                case 5: // pressure ratio based efficiencies
                    // The ratio is rejected above maxpr or below minpdiff; each test applies only
                    // when that limit is positive.
                    double pratio = pcond / pevap;
                    if (theData.maxpr > 0 && pratio > theData.maxpr || theData.minpdiff > 0 && pratio < theData.minpdiff) {
                        return ErrorCode.LowPressureDiff;
                    }
                    // Volumetric efficiency is linear in pressure ratio, in percent. Isentropic
                    // efficiency is a ninth-degree polynomial in pressure ratio, evaluated by
                    // Horner's rule from coeffPel[9] down to coeffPel[0], also in percent.
                    volEffRated = theData.coeffCap[0] + (theData.coeffCap[1] * pratio);
                    volEffRated = volEffRated / 100;
                    efficiency = 0;
                    for (int iComp = 9; iComp >= 0; iComp--) {
                        efficiency = pratio * efficiency + theData.coeffPel[iComp];
                    }
                    efficiency = efficiency / 100;
                    vdot = volEffRated * theData.disp;
                    mflowRated = vdot / refrigerant.p1_v_V(tgasRated, pevap);
                    capRated = mflowRated * dh;
                    hsuct = refrigerant.p1_h_V(tgasRated, pevap);
                    temp = refrigerant.p1_s_V(tgasRated, pevap);
                    // The return value overwrites the entropy written into temp through out,
                    // because the assignment happens after the call. temp then holds the
                    // isentropic discharge temperature used for hwork.
                    temp = refrigerant.p1_disotrop(tgasRated, tliq, pevap, pcond, out temp);
                    hwork = refrigerant.p1_h_V(temp, pcond);
                    // Power is mass flow times the isentropic enthalpy rise, divided by the
                    // efficiency fraction; current is not derived for this form.
                    pel = mflowRated * (hwork - hsuct) / efficiency;
                    current = 0;
                    break;
                case 6: // mass flow against evaporating temperature and discharge pressure
                    // Here tc holds the condensing pressure, not a temperature, so the ten-term
                    // polynomial is in evaporating dew temperature and pressure. Capacity control
                    // uses the TL variants, which take no loading.
                    te = tevapDew;
                    te2 = te * te;
                    te3 = te * te2;
                    tc = pcond;
                    tc2 = tc * tc;
                    tc3 = tc * tc2;
                    mflowRated = theData.coeffMf[0] + theData.coeffMf[1] * te + theData.coeffMf[2] * tc + theData.coeffMf[3] * te2 + theData.coeffMf[4] * te * tc + theData.coeffMf[5] * tc2 + theData.coeffMf[6] * te3 + theData.coeffMf[7] * tc * te2 + theData.coeffMf[8] * te * tc2 + theData.coeffMf[9] * tc3;
                    if (theData.CapControlData != null) {
                        mflowRated = theData.CapControlData.getTLMassFlow(mflowRated, RequiredHzSpeed, te, tc);
                    }
                    capRated = mflowRated * dh;
                    vdot = mflowRated * refrigerant.p1_v_V(tgasRated, pevap);
                    volEffRated = vdot / disp;
                    pel = theData.coeffPel[0] + theData.coeffPel[1] * te + theData.coeffPel[2] * tc + theData.coeffPel[3] * te2 + theData.coeffPel[4] * te * tc + theData.coeffPel[5] * tc2 + theData.coeffPel[6] * te3 + theData.coeffPel[7] * tc * te2 + theData.coeffPel[8] * te * tc2 + theData.coeffPel[9] * tc3;
                    if (theData.CapControlData != null) {
                        pel = theData.CapControlData.getTLPower(pel, RequiredHzSpeed, te, tc);
                    }
                    if ((capacityControl() == CapControlMethod.method3)
                        || (capacityControl() == CapControlMethod.method4)) {
                        current = theData.CapControlData.getCurrentFromPower(pel);
                    }
                    if ((theData.coeffStatus[1] & 3) != 0) {
                        // data reported in watts
                        pel = pel * 0.001;
                    }
                    // digital special scaling
                    if (isDigital() && requiredLoading < 100) {
                        current = 0.0;
                    }
                    else if ((capacityControl() != CapControlMethod.method3) && (capacityControl() != CapControlMethod.method4)) {
                        current = theData.coeffI[0] + theData.coeffI[1] * te + theData.coeffI[2] * tc + theData.coeffI[3] * te2 + theData.coeffI[4] * te * tc + theData.coeffI[5] * tc2 + theData.coeffI[6] * te3 + theData.coeffI[7] * tc * te2 + theData.coeffI[8] * te * tc2 + theData.coeffI[9] * tc3;
                        if ((capacityControl() == CapControlMethod.method1)
                            || (capacityControl() == CapControlMethod.method2)) {
                            current = theData.CapControlData.getCurrent(current, RequiredHzSpeed, requiredLoading, te, tc);
                        }
                    }
                    break;
                default: return ErrorCode.NoData;
            }
            // No Errors returned, carryon checking...
            if (pel >= theData.maxpower && theData.maxpower > 0.0) {
                if (theData.valid_data == 0 || theData.valid_data == 10) {
                    return ErrorCode.HighPower;
                }
            }
            // A capacity of 0.01 or less means the fit has no application at this point.
            if (capRated <= 0.01) {
                return ErrorCode.NoApplication;
            }
            // EVI post-processing: it takes the power factor and isentropic efficiency at rating,
            // solves the actual subcooler outlet with getTLO, and recomputes injection flow,
            // capacity and power from them.
            if (isEVI()) {
                tliqSaved = tliq;
                if (phas > 0 && current != 0.0) {
                    // Power factor from kW, volts, phases and amps: 10 kW at 400 V, 3 phases and
                    // 20 A gives 10000 / 400 / 1.732 / 20 ≈ 0.72.
                    pfactor = 1000.0 * pel / vnom / Math.Sqrt(phas) / current;
                }
                else {
                    pfactor = 0.0;
                }
                vdot = mflowRated * refrigerant.p1_v_V(tgasRated, pevap);
                volEffRated = vdot / disp;
                double flowFactor = refrigerant.flowcf2(volEffRated, theData.gFactor, tgasRated, tsuct);
                lambda = volEffRated * flowFactor;

                // rated injection flow and isentropic work
                double hliqCond = refrigerant.p1_h_L(tcondBub - theData.subcooling, pcond);
                double tinjGas = tinj + 5.0;
                double hinjGas = refrigerant.p1_h_V(tinjGas, pinj);
                double hliqSub = refrigerant.p1_h_L(tliqInj, pcond);
                // Injection flow at rating from the subcooler energy balance. The main flow's
                // enthalpy drop from condenser liquid to subcooled liquid equals the injection
                // flow's rise from condenser liquid to injection gas.
                double mflowInjRated = mflowRated * (hliqCond - hliqSub) / (hinjGas - hliqCond);
                ssuct = refrigerant.p1_s_V(tgasRated, pevap);
                hsuct = refrigerant.p1_h_V(tgasRated, pevap);
                temp = ssuct;
                temp = refrigerant.p1_disotrop(tgasRated, tliqInj, pevap, pcond, out temp);
                hwork = refrigerant.p1_h_V(temp, pcond);
                double powerMain = mflowRated * (hwork - hsuct);
                temp = refrigerant.p1_s_V(tinjGas, pinj);
                temp = refrigerant.p1_disotrop(tinjGas, tliqInj, pinj, pcond, out temp);
                double hinjIsen = refrigerant.p1_h_V(temp, pcond);
                double hinj = refrigerant.p1_h_V(tinjGas, pinj);
                // Isentropic power of the main flow plus the injection flow compressed from
                // injection pressure. Dividing by rated power gives the efficiency in percent that
                // is reused below.
                double powerIsen = powerMain + mflowInjRated * (hinjIsen - hinj);
                efficiency = powerIsen / pel * 100.0;
                double vspecInj = refrigerant.p1_v_V(tinjGas, pinj);
                // Total main plus injection volume flow at injection conditions, relative to
                // displacement; getTLO searches for the liquid outlet temperature that reproduces
                // it.
                double lambdaInj = (mflowInjRated + mflowRated) * vspecInj / theData.disp;

                double hxSuperheat = 5.0;
                double approach = 5.0;
                // Defaults of 5 K subcooler superheat and 5 K approach apply unless the conditions
                // select an EVI kind.
                if (opConditions.evikind != 0) {
                    hxSuperheat = opConditions.HXsh;
                    approach = opConditions.deltaTHX;
                }

                // liquid temperature leaving the subcooler at the actual conditions
                temp = tliqInj + (theData.subcooling - tsc) / 5.0;
                tlo = getTLO(temp, pcond, tcondBub, mflowRated, tsc, hxSuperheat, approach, theData.disp, lambdaInj, tliqInj);
                tliq = tlo;
                // The reported liquid temperature cannot exceed the one before subcooling.
                if (tliq > tliqSaved) {
                    tliq = tliqSaved;
                }
                tliqOut = tliq;
                // Actual flows and capacity are recomputed at the suction gas temperature and the
                // solved subcooler outlet. The intermediate pressure comes from that outlet's
                // bubble temperature less the approach.
                mflow = lambda * disp / refrigerant.p1_v_V(tsuct, pevap);
                tsiBub = tlo - approach;
                pinter = refrigerant.p1_p_B(tsiBub);
                tsiDew = refrigerant.p1_t_D(pinter);
                hliqCond = refrigerant.p1_h_L(tcondBub - tsc, pcond);
                tinjGas = tsiDew + hxSuperheat;
                hinjGas = refrigerant.p1_h_V(tinjGas, pinter);
                hliqSub = refrigerant.p1_h_L(tlo, pcond);
                mflowinj = mflow * (hliqCond - hliqSub) / (hinjGas - hliqCond);
                subcoolerCap = mflowinj * (hinjGas - hliqCond);
                ssuct = refrigerant.p1_s_V(tsuct, pevap);
                hsuct = refrigerant.p1_h_V(tsuct, pevap);
                double dhEvap = hsuct - hliqSub;
                capacity = mflow * dhEvap;
                temp = refrigerant.p1_s_V(tinjGas, pinter);
                temp = refrigerant.p1_disotrop(tinjGas, tlo, pinter, pcond, out temp);
                hinjIsen = refrigerant.p1_h_V(temp, pcond);
                hinj = refrigerant.p1_h_V(tinjGas, pinter);
                powerIsen = powerMain + mflowinj * (hinjIsen - hinj);
                // Power at the actual point keeps the rated isentropic efficiency, so powerIsen
                // divided by the efficiency percent gives electrical power.
                pel = powerIsen / efficiency * 100.0;
                // A non-zero heat gain rescales capacity by a ratio of two enthalpy differences.
                // Both are measured from the suction return state: one to the warmed liquid, the
                // other to the subcooled liquid.
                if (opConditions.heatgain != 0.0) {
                    hliqCond = refrigerant.p1_h_L(tlo + opConditions.heatgain, pcond);
                    hinjGas = refrigerant.p1_h_V(opConditions.SuctionGasReturnTemperature, pevap);
                    capacity = capacity * (hinjGas - hliqCond) / (hinjGas - hliqSub);
                }
                // Current follows from the rated power factor. With no phases or a zero power
                // factor, it keeps its rated value.
                if (phas > 0 && pfactor != 0.0) {
                    current = 1000.0 * pel / vnom / Math.Sqrt(phas) / pfactor;
                }

                pel = pel * factor_pel;
                current = current * factor_i;
                subcoolerCap = subcoolerCap * factor_cap;
                mflow = mflow * factor_cap;
                capacity = capacity * factor_cap;

                // Discharge enthalpy adds 0.95 of the electrical power per unit main mass flow to
                // suction enthalpy. Heat rejection is taken down to the condenser bubble point, or
                // the gas state for CO2, and includes the subcooler load.
                hdisch = pel * 0.95 / mflow + hsuct;
                double tdischCalc = refrigerant.p1_dfentha(pcond, tliq, hdisch);
                if (isCo2) {
                    temp = refrigerant.p1_h_V(tliq, pcond);
                }
                else {
                    temp = refrigerant.p1_h_L(tcondBub, pcond);
                }
                hwork = refrigerant.p1_h_V(tdischCalc, pcond);
                heatRejection = mflow * (hwork - temp);
                heatRejection += subcoolerCap;
                if (isCo2) {
                    temp = refrigerant.p1_h_V(tliq, pcond);
                }
                else {
                    temp = refrigerant.p1_h_L(tliq, pcond);
                }
                heatingCapacity = mflow * (hwork - temp);
                // mixed discharge enthalpy of main and injection flows
                hwork = (mflowinj * hinjIsen + mflow * hdisch) / (mflow + mflowinj);
                tdisch = refrigerant.p1_dfentha(pcond, tliq, hwork);
                // Volumetric efficiency is stored in percent.
                lambda = lambda * 100.0;
            }
            else {
                double hliq;
                if (isCo2) {	// liquid knocked out
                    hliq = refrigerant.p1_h_V(tliq, pcond);
                }
                else {	// subcritical
                    hliq = refrigerant.p1_h_L(tliq, pcond);
                }

                double dhEvap;
                // At the rated suction temperature the rated flows are reused unchanged; any other
                // temperature corrects volumetric efficiency with flowcf2.
                if (tsuct == tgasRated) {	// suction gas at the rated temperature
                    hsuct = refrigerant.p1_h_V(tgasRated, pevap);
                    ssuct = refrigerant.p1_s_V(tgasRated, pevap);
                    dhEvap = hsuct - hliq;
                    lambda = volEffRated;
                    vflow = vdot;
                    mflow = mflowRated;
                    capacity = mflowRated * dhEvap;
                }
                else {
                    hsuct = refrigerant.p1_h_V(tsuct, pevap);
                    ssuct = refrigerant.p1_s_V(tsuct, pevap);
                    dhEvap = hsuct - hliq;

                    double flowFactor;
                    // IDEAL compressors take no flow correction. With gFactor2 set, the correction
                    // is the inverse of flowcf2. When the discharge temperature estimated from it
                    // is below 135, the correction is rebuilt in two parts through the cutoff from
                    // getSGRcutoff, the second part using gFactor. Without gFactor2, flowcf2 with
                    // gFactor applies.
                    if (theData.comp_typ == CompressorType.IDEAL) {
                        flowFactor = 1.0;
                    }
                    else if (theData.gFactor2 != 0) {
                        flowFactor = 1 / refrigerant.flowcf2(volEffRated, theData.gFactor2, tgasRated, tsuct);
                        lambda = volEffRated * flowFactor;
                        vflow = lambda * disp;
                        mflow = vflow / refrigerant.p1_v_V(tsuct, pevap);
                        hdisch = pel * 0.95 / mflow + hsuct;
                        tdisch = refrigerant.p1_dfentha(pcond, tliq, hdisch);
                        if (tdisch < 135.0) {
                            // back track the gas temperature until the discharge limit is met
                            double tsgrCutoff = getSGRcutoff(lambda, pevap, pcond, tgasRated, tsuct, disp, pel, tliq, tevapDew, theData);
                            temp = 1 / refrigerant.flowcf2(volEffRated, theData.gFactor2, tgasRated, tsgrCutoff);
                            flowFactor = temp * refrigerant.flowcf2(volEffRated * temp, theData.gFactor, tsgrCutoff, tsuct);
                        }
                    }
                    else {
                        flowFactor = refrigerant.flowcf2(volEffRated, theData.gFactor, tgasRated, tsuct);
                    }

                    lambda = volEffRated * flowFactor;
                    vflow = lambda * disp;
                    mflow = vflow / refrigerant.p1_v_V(tsuct, pevap);
                    capacity = mflow * dhEvap;
                }

                // Form 0 recomputes power from the actual mass flow and suction temperature; form
                // 10 keeps the rated power from the switch.
                if (theData.valid_data == 0) {// the most common branch
                    pel = refrigerant.isen_power(tsuct, tliq, pevap, pcond, mflow) + closs(pevap, pcond, tevapDew, tcondMid, theData) + build_in(theData.comp_typ, refrigerant.dnisen, theData.rotind, pevap, pcond, vdot);
                    current = crcur(vnom, pel, theData);
                }

                pel = pel * factor_pel;
                current = current * factor_i;
                mflow = mflow * factor_cap;
                capacity = capacity * factor_cap;

                // Air-cooled models take the discharge state from isentropic compression, with 145
                // substituted when the tables flag an error. The refrigerant error check that
                // follows still returns NoApplication in that case.
                if ((theData.comp_sub_typ & CompressorSubType.AIR_COOLED) != 0) {
                    tdisch = refrigerant.p1_disotrop(tsuct, tliq, pevap, pcond, out sdisch);
                    if (refrigerant.ref_error) {
                        tdisch = 145.0;
                    }
                    hdisch = refrigerant.p1_h_V(tdisch, pcond);
                    if (refrigerant.ref_error || refrigerant.cumerror) {
                        return ErrorCode.NoApplication;
                    }

                }
                else {
                    // Energy-balance discharge adds 0.95 of power per unit mass flow to suction
                    // enthalpy. Demand-cooling models above 145 report 135, and a
                    // refrigerant-table error reports 145 before the error return below.
                    hdisch = pel * 0.95 / mflow + hsuct;
                    tdisch = refrigerant.p1_dfentha(pcond, tliq, hdisch);
                    if (tdisch > 145.0 && (theData.comp_sub_typ & CompressorSubType.DEMAND_COOLING) != 0) {
                        tdisch = 135.0;
                    } else if (refrigerant.ref_error) {
                        tdisch = 145.0;
                    }
                    sdisch = refrigerant.p1_s_V(tdisch, pcond);
                    if (refrigerant.ref_error || refrigerant.cumerror) {
                        return ErrorCode.NoApplication;
                    }
                }

                // Heat rejection runs from discharge down to bubble liquid, and heating capacity
                // down to the actual liquid temperature. CO2 uses the gas enthalpy at the cooler
                // outlet for both.
                if (isCo2) {
                    temp = refrigerant.p1_h_V(tliq, pcond);
                }
                else {
                    temp = refrigerant.p1_h_L(tcondBub, pcond);
                }
                hwork = refrigerant.p1_h_V(tdisch, pcond);
                heatRejection = mflow * (hwork - temp);

                if (isCo2) {
                    temp = refrigerant.p1_h_V(tliq, pcond);
                }
                else {
                    temp = refrigerant.p1_h_L(tliq, pcond);
                }
                heatingCapacity = mflow * (hwork - temp);

                // Isentropic efficiency in percent compares the isentropic enthalpy rise with the
                // actual rise from full power per unit mass flow; 30 kJ/kg over 40 kJ/kg gives 75.
                temp = ssuct;
                temp = refrigerant.p1_disotrop(tsuct, tliq, pevap, pcond, out temp);
                hwork = refrigerant.p1_h_V(temp, pcond);
                double hdischReal = pel / mflow + hsuct;
                efficiency = (hwork - hsuct) / (hdischReal - hsuct) * 100.0;
                lambda = lambda * 100;

                // Power factor is computed as in the EVI branch and is zero when phases or current
                // are zero.
                if (phas > 0 && current != 0.0) {
                    pfactor = 1000.0 * pel / vnom / Math.Sqrt(phas) / current;
                }
                else {
                    pfactor = 0;
                }
            }
            
            // Capacity is stored before the useful-superheat step, which reads it back and may
            // divide it.
            setValue(Params.HeatingCapacity, heatingCapacity);
            setValue(Params.Capacity, capacity);

            // Adjust capacity to the useful superheat
            if (!opConditions.useAll) {
                if (refrigerant.glide == 'N') {
                    tevapDew = opConditions.EvaporatingTemperature;
                }
                else {
                    tevapDew = refrigerant.p1_t_D(pevap);
                }

                double hBase;
                if (isCo2) {	// liquid knocked out
                    hBase = refrigerant.p1_h_V(tliq, pcond);	// liquid temperature
                }
                else {	// subcritical
                    hBase = refrigerant.p1_h_L(tliq, pcond);
                }

                double hTest = refrigerant.p1_h_V(tevapDew + opConditions.UsefulSuperheat, pevap);
                double hSuct = refrigerant.p1_h_V(opConditions.SuctionGasReturnTemperature, pevap);
                rat = (hSuct - hBase) / (hTest - hBase);

                if (rat > 1.0) {
                    setValue(Params.Capacity, getValue(Params.Capacity) / rat);
                }
            }

            setValue(Params.Power, pel);
            setValue(Params.Current, current);

            // COP is −1 when power is zero, while HeatingCOP below uses 0.
            if (pel != 0.0) {
                setValue(Params.COP, getValue(Params.Capacity) / pel);
            }
            else {
                setValue(Params.COP, -1.0);
            }

            setValue(Params.VolEfficiency, lambda);
            setValue(Params.IsenEfficiency, efficiency);
            // Mass flows are reported at 1000 times the internal unit, the inverse of the g/s
            // conversion in form 4.
            setValue(Params.MassFlow, mflow * 1000.0);
            setValue(Params.HeatRejection, heatRejection);
            setValue(Params.DischargeTemp, tdisch);
            setValue(Params.Pfactor, pfactor);
            setValue(Params.IntermediatePressure, pinter);
            setValue(Params.LiquidTemp, tliqOut);

            // A negative subcooler load or injection flow, which arises when the subcooled liquid
            // enthalpy exceeds the condenser liquid enthalpy, is reported as zero.
            if (subcoolerCap < 0) {
                subcoolerCap = 0;
            }
            setValue(Params.SubcoolerCapacity, subcoolerCap);
            if (mflowinj < 0) {
                mflowinj = 0;
            }
            setValue(Params.InjectionMassFlow, mflowinj * 1000.0);
            setValue(Params.CondPressure, pcond);
            setValue(Params.EvapPressure, pevap);
            setValue(Params.TsiBubble, tsiBub);
            setValue(Params.TsiDew, tsiDew);
            setValue(Params.TVI, tvi);
            setValue(Params.InverterSpeed, RequiredHzSpeed);

            if (pel != 0.0) {
                setValue(Params.HeatingCOP, heatingCapacity / pel);
            }
            else {
                setValue(Params.HeatingCOP, 0.0);
            }

            return status;
        }

        
        /// <summary>
        /// Returns true if this performance data should appear within the envelope
        /// </summary>
        /// <param name="t0">Evaporating temp</param>
        /// <param name="tc">Condensing temp</param>
        /// <param name="pv2">Discharge gas pressure</param>
        /// <param name="sgr">Suction gas return temperature</param>
        /// <param name="sht">Suction gas superheat (at compressor)</param>
        /// <param name="spd">Required speed</param>
        /// <param name="theData">data to analyse</param>
        /// <param name="status">Tells why not to use this data point</param>
        /// <returns></returns>
        private bool appcheck(double t0, double tc, double pv2, double sgr, double sht, double spd, PerformanceData theData, out ErrorCode status) {
            // Too little superheat fails before any envelope is examined.
            if (sht < (theData.MinimumSuperheat - epsilon)) {
                status = ErrorCode.LowSuperheat;
                return false;
            }

            // found means at least one envelope contains the point within its superheat limit.
            // needsFan and Engineering start true and are cleared by any such envelope that is not
            // fan-controlled or not control 3 or 4. Each warning therefore holds only when every
            // qualifying envelope has that property.
            bool found = false;
            status = ErrorCode.NoEnvelope;
            bool fullGood = false;
            ErrorCode result = ErrorCode.NoError;
            bool needsFan = true;
            bool Engineering = true;
            bool foundAsercomEnvelope = false;

            foreach (Envelope envelope in theData.envelopeList) {
                // Null envelopes and envelopes with fewer than two minimum points are skipped.
                if (envelope == null || envelope.envMin.Count <= 1) continue;
                // Choose the right envelope test

                ErrorCode currentStatus;
                // Variable-speed envelopes are tested at the required speed. Pressure envelopes
                // use the discharge pressure and no glide; the others use condensing temperature
                // with the refrigerant's glide.
                if (envelope.isVS()) {
                    VariableEnvelope pkEnv = envelope as VariableEnvelope;
                    if (pkEnv != null) {
                        if (envelope.isPressure) {
                            currentStatus = pkEnv.inside(pv2, t0, 'N', spd);
                        }
                        else {
                            currentStatus = pkEnv.inside(tc, t0, refrigerant.glide, spd);
                        }
                    }
                    else {
                        currentStatus = ErrorCode.NoEnvelope;
                    }
                }
                else {
                    if (envelope.isPressure) {
                        currentStatus = envelope.inside(pv2, t0, 'N');
                    }
                    else {
                        currentStatus = envelope.inside(tc, t0, refrigerant.glide);
                    }
                }

                // INSIDE ENVELOPE - start of first branch
                if (currentStatus == ErrorCode.NoError) {
                    EnvelopeType header = envelope.header;
                    foundAsercomEnvelope = true;
                    if (currentStatus == ErrorCode.NoError) {
                        double dd;
                        // Here we look for superheat limits
                        if (Math.Abs(10.0 - header.gastemp) < epsilon && header.SGR != true) {
                            dd = 11.2;
                        }
                        else {
                            dd = header.gastemp;
                        }

                        if (header.SGR && (sgr > header.gastemp) || ((sht > dd) && (header.SGR != true))) {
                            result = ErrorCode.HighSuperheat;
                        }
                        else {
                            found = true;
                            if (EnvelopeType.FanTypes.Contains(header.control) == false) // not fan controlled
                                needsFan = false;
                            if (header.control < 3 || header.control > 4) // not dig/inverter
                                Engineering = false;
                            if (header.control == 10) {
                                continue;
                            }
                        }
                    }
                } // << END INSIDE ENVELOPE
                else if (currentStatus < status) {
                    // OUTSIDE
                    status = currentStatus;
                }
            }

            {
                ErrorCode currentStatus;

                // Priority of the outcome is NeedsFan, then the superheat risk zone, then
                // Engineering; only a point with none of these is fully good.
                if (found) {
                    if (needsFan) {
                        status = ErrorCode.NeedsFan;
                        fullGood = false;
                    }
                    else if (sht < (theData.MinimumSuperheatRiskZone - epsilon)) // Risk zone
                    {
                        status = ErrorCode.LowSuperheatRiskZone;
                        fullGood = false;
                    }
                    else if (Engineering) {
                        status = ErrorCode.Engineering;
                        fullGood = false;
                    }
                    else {
                        status = ErrorCode.NoError;
                        fullGood = true;
                    }
                }
                else { // Nothing found - figure out why
                    fullGood = false;
                    // Without a qualifying envelope, a superheat rejection overrides the outside
                    // reason.
                    if (result != ErrorCode.NoError) {
                        status = result;
                    } 
                    // A point inside the maximum-superheat triangle becomes NeedsMaxSup. The
                    // controlled-discharge envelope is consulted only when no maximum-superheat
                    // envelope exists and no envelope contained the point. Being inside it, or
                    // inside its triangle when the envelope test reports NoEnvelope, gives
                    // WetInjection.
                    if (theData.MaximumSuperheatEnvelope != null) {
                        if (theData.MaximumSuperheatEnvelope.isInTriangle(tc, t0, refrigerant.glide)) {
                            // in the Zone - fudge
                            status = ErrorCode.NeedsMaxSup;
                        }
                    }

                    else if (theData.ControlledDischargeEnvelope != null && theData.ControlledDischargeEnvelope.envMin.Count > 0 && !foundAsercomEnvelope) {
                        // There is an envelope, as well as no asercom envelope found.
                        currentStatus = theData.ControlledDischargeEnvelope.inside(tc, t0, refrigerant.glide);
                        if (currentStatus == ErrorCode.NoEnvelope && theData.ControlledDischargeEnvelope.isInTriangle(tc, t0, refrigerant.glide)) {
                            currentStatus = ErrorCode.NoError;
                        }
                        if (currentStatus == ErrorCode.NoError) {
                            status = ErrorCode.WetInjection;
                        }
                    }
                }
            }

            // Only NoError returns true; every other outcome returns false with the reason in
            // status.
            return fullGood;
        }
        
        /// <summary>
        /// Volumetric efficiency for forms 0 and 10, from pressure ratio and discharge pressure.
        /// coeffStatus[0] picks one of five shapes; shape 3, for example, is a0 + ab × ratio + aa ×
        /// pd. Any other value gives 0.
        /// </summary>
        private double voleff(double ps, double pd, PerformanceData theData) {
            double a0 = theData.coeffCap[0];
            double ab = theData.coeffCap[1];
            double aa = theData.coeffCap[2];
            double bb = theData.coeffCap[3];
            double ba = theData.coeffCap[4];
            double bab = theData.coeffCap[5];
            double PcondPevap = pd / ps;
            double vol = 0.0;
            switch (theData.coeffStatus[0]) {
                case 1:
                    vol = a0 + ab * PcondPevap + aa * PcondPevap * pd + bb * pd;
                    break;
                case 2:
                    // Shape 2 also uses the discharge dew temperature in kelvin and the square
                    // root of the pressure ratio.
                    double tdis2 = refrigerant.p1_t_D(pd) + KELVIN;
                    vol = a0 + ab * PcondPevap + aa * PcondPevap * pd + bb * tdis2 + ba * ps * ps + bab * Math.Sqrt(PcondPevap);
                    break;
                case 3:
                    vol = a0 + ab * PcondPevap + aa * pd;
                    break;
                case 4:
                    vol = a0 + ab * PcondPevap + aa * PcondPevap * pd + bb * pd + ba * pd * pd;
                    break;
                case 5:
                    vol = a0 + ab * PcondPevap + aa * PcondPevap * pd + bb * pd + ba * PcondPevap * pd * pd;
                    break;
                default:
                    vol = 0.0;
                    break;
            }
            return vol;
        }

        /// <summary>
        /// Returns the power loss polynomial for the coefficient form given in the data
        /// </summary>
        /// <param name="ps">Suction pressure</param>
        /// <param name="pd">Head pressure</param>
        /// <param name="te">Evaporating temperature</param>
        /// <param name="tc">Condensing temperature</param>
        /// <param name="theData">The performance data</param>
        /// <returns></returns>
        private double closs(double ps, double pd, double te, double tc, PerformanceData theData) {
            // Loss power for forms 0 and 10. Bit 0 of coeffStatus[2] swaps the third and fourth
            // coefficients, and bit 1 divides the result by 1000. coeffStatus[1] picks a pressure
            // or kelvin-temperature shape; other values give 0.
            double c0 = theData.coeffPel[0];
            double cb = theData.coeffPel[1];
            double ca, cd;

            if ((theData.coeffStatus[2] & 1) == 0) {
                ca = theData.coeffPel[2];
                cd = theData.coeffPel[3];
            }
            else {
                ca = theData.coeffPel[3];
                cd = theData.coeffPel[2];
            }

            double closs = 0.0;
            double ce, cf;
            switch (theData.coeffStatus[1]) {
                case 1:
                    closs = c0 + cb * ps + ca * ps * pd + cd * pd;
                    break;
                case 2:
                    ce = te + KELVIN;	// Kelvins!
                    cf = tc + KELVIN;
                    closs = c0 + cb * ce + ca * ce * cf + cd * cf;
                    break;
                case 3:
                    ce = te + KELVIN;	// Kelvins!
                    cf = tc + KELVIN;
                    closs = c0 + cb * ps + ca * ce * cf + cd * cf;
                    break;
                case 4:
                    closs = c0 + cb * ps + cd * pd;
                    break;
                default:
                    closs = 0.0;
                    break;
            }
            if ((theData.coeffStatus[2] & 2) != 0) {
                // fudge to scale from W to kW.
                closs = closs / 1000.0;
            }
            return closs;
        }


        /// <summary>
        /// Loss from the built-in volume ratio of a scroll compressor; zero for other types
        /// </summary>
        /// <param name="compTyp">If the compressor is not a scroll no loss is calculated, returns zero</param>
        /// <param name="dnisen">Isentropic exponent</param>
        /// <param name="rotti">Built-in volume ratio</param>
        /// <param name="ps"></param>
        /// <param name="pd"></param>
        /// <param name="vflow"></param>
        private double build_in(CompressorType compTyp, double dnisen, double rotti, double ps, double pd, double vflow) {
            // Only scroll compressors with a positive built-in ratio and isentropic exponent get a
            // loss. It scales with volume flow, and both bracketed factors vanish when the
            // pressure ratio equals the built-in ratio raised to the exponent.
            double build_ins_losses = 0;
            if (compTyp == CompressorType.SCROLL && rotti > epsilon && dnisen > epsilon) {
                double rott = Math.Abs(rotti);
                double pds = Math.Pow(rott, dnisen);
                build_ins_losses = 50.0 * vflow * (pd - pds * ps) * (1 / rott - Math.Pow(ps / pd, (1 / dnisen)));
            }
            return build_ins_losses;
        }
        
        /// <summary>
        /// Calculates current in the compressor motor from the input power
        /// </summary>
        /// <param name="vnom"></param>
        /// <param name="inpower"></param>
        /// <param name="theData"></param>
        private double crcur(double vnom, double inpower, PerformanceData theData) {
            double current;
            // A zero sum of the first three coefficients disables the model and returns 0 A.
            // Otherwise a quadratic in input power is combined, by root sum of squares, with the
            // three-phase line current at basevolt; 10 kW at 400 V gives 10000 / (400 × 1.732) ≈
            // 14.4 A.
            double nomcur = theData.coeffI[0] + theData.coeffI[1] + theData.coeffI[2];
            if (nomcur == 0.0) {
                current = 0.0;
            }
            else {
                double basevolt = theData.coeffI[3];
                // A coeffI[3] below 10 is not taken as a voltage, so the nominal voltage is used
                // instead.
                if (basevolt < 10) {
                    basevolt = vnom;
                }
                double lambda = theData.coeffI[0] + theData.coeffI[1] * inpower + theData.coeffI[2] * inpower * inpower;
                double aimp = 1000 * inpower / (basevolt * ROOT3);
                current = Math.Sqrt(lambda * lambda + aimp * aimp);
            }
            return current;
        }

        /// <summary>
        /// Iterates the liquid temperature leaving the subcooler until the total flow matches the
        /// required volumetric efficiency
        /// </summary>
        /// <returns></returns>
        private double getTLO(double guessTLO, double pv2, double tcBub, double mf, double tu, double hxsuper, double approach, double disp, double lambda, double test) {
            // Steps the guess by 0.1 K, down when the computed volume ratio is below the target
            // and up when above. It stops within 0.01, when the comparison flips relative to the
            // first pass, or after 100 passes, and returns the last guess.
            int count = 0;
            bool goRound = true;
            double tlo;

            tlo = guessTLO;
            bool orderUpper = false;
            while (goRound) {
                count++;
                double evapTemp = tlo - approach; // injection bubble temperature from the liquid temperature and the approach temp
                double pevap = refrigerant.p1_p_B(evapTemp); // injection pressure
                double evapDew = refrigerant.p1_t_D(pevap);
                // Subcooler inlet liquid enthalpy at the requested subcooling; the injection flow
                // follows from the same energy balance used in doCalc.
                double hsuctSC = refrigerant.p1_h_L(tcBub - tu, pv2); // calc the enthalpy
                double tsuctHX = evapDew + hxsuper;
                double vsuctHX = refrigerant.p1_v_V(tsuctHX, pevap); // specific volume of the injection gas
                double hsuctHX = refrigerant.p1_h_V(tsuctHX, pevap); // injection gas enthalpy

                double hlo = refrigerant.p1_h_L(tlo, pv2);
                double calcvi = mf * (hsuctSC - hlo) / (hsuctHX - hsuctSC);

                double calcl = (calcvi + mf) * vsuctHX / disp;

                if (Math.Abs(calcl - lambda) > 0.01) {
                    if (calcl < lambda) {
                        tlo -= 0.1;
                    }
                    else {
                        tlo += 0.1;
                    }
                }
                else {
                    goRound = false;
                }

                if (count == 1) {
                    if (calcl > lambda) {
                        orderUpper = true;
                    }
                }
                else if ((calcl > lambda) != orderUpper) {
                    goRound = false;
                }
                if (count > 100) {
                    goRound = false;
                }
            }
            return tlo;
        }

        /// <summary>
        /// Lowers the suction gas temperature until the discharge temperature falls to the limit
        /// or the evaporating temperature is reached
        /// </summary>
        /// <param name="lambda_rp"></param>
        /// <param name="pv1"></param>
        /// <param name="pv2"></param>
        /// <param name="sgr"></param>
        /// <param name="sgr_rp"></param>
        /// <param name="disp"></param>
        /// <param name="pel"></param>
        /// <param name="tliq"></param>
        /// <param name="evap"></param>
        /// <param name="theData"></param>
        /// <returns></returns>
        private double getSGRcutoff(double lambda_rp, double pv1, double pv2, double sgr, double sgr_rp, double disp, double pel, double tliq, double evap, PerformanceData theData) {
            // Lowers the gas temperature from the sgr argument (doCalc passes the rated one) in 1
            // K steps, recomputing flow and discharge from the fixed power. It stops when
            // p1_dfentha gives 135 or less, or when the temperature reaches the evaporating
            // temperature, which bounds the loop.
            bool keepTrying = true;
            int overallCount = 0;

            while (keepTrying) {
                sgr = sgr - 1;
                overallCount++;

                double factor1 = 1 / refrigerant.flowcf2(lambda_rp, theData.gFactor2, sgr_rp, sgr);
                double lambdaEv = lambda_rp * factor1;
                double v2 = lambdaEv * disp;
                double mf = v2 / refrigerant.p1_v_V(sgr, pv1);
                double hsuct = refrigerant.p1_h_V(sgr, pv1);
                double wtotal = pel * 0.95 / mf + hsuct;
                double hd = refrigerant.p1_dfentha(pv2, tliq, wtotal);
                if (hd <= 135.0) {
                    keepTrying = false;
                }
                if (evap >= sgr) {
                    keepTrying = false;
                }
            }
            return (sgr);
        }
        /// <summary>
        /// For single load models, returns 100.  For multiple load models, works out which single
        /// load produces the required capacity, though it actually breaks up the search for the
        /// digital and inverter cases into slightly different calls
        /// </summary>
        /// <param name="opConditions"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        protected override int calculateLoading(OpConditions opConditions, ProductClass mode, double requiredCap) {
            // Non-digital models keep 100. Digital models with loaded66 compare the full-load
            // primary value with reqCap and interpolate between stages. Without loaded33, the 66%
            // record is the 50% point: 10 kW at full load, 6 kW at the stage and 8 kW required
            // give 100 − 50 × 2/4 = 75.
            double selectionLoading = 100;
            if (isDigital()) {
                if (loaded66 != null) {
                    double sel100 = 0;
                    double sel66 = 0;
                    if (doCalc(opConditions, 1.0, data) <= ErrorCode.LowSuperheatRiskZone) {
                        sel100 = getPrimaryValue(mode);
                        // Interpolation happens only when full load exceeds the requirement.
                        // Otherwise, and on an unusable full or 66% result, the loading stays 100,
                        // while a failed 33% stage gives 66.667. Each doCalc here also overwrites
                        // the stored results.
                        if (sel100 > opConditions.reqCap) {	// only if it has something to interpolate over
                            if (doCalc(opConditions, 1.0, loaded66) <= ErrorCode.LowSuperheatRiskZone) {
                                sel66 = getPrimaryValue(mode);
                                if (loaded33 == null) // linear interpolation between 50 and 100
                                {
                                    if (opConditions.reqCap < sel66) {
                                        selectionLoading = 50;
                                    }
                                    else if (sel100 != sel66) {
                                        selectionLoading = 100 - 50 * (sel100 - opConditions.reqCap) / (sel100 - sel66);
                                    }
                                }
                                else {
                                    // With three stages, a requirement below the 66% result moves
                                    // the bracket down. With 6 kW at 66%, 3 kW at 33% and 4.5 kW
                                    // required, 66.667 − 33.333 × 1.5/3 ≈ 50; at or below the 33%
                                    // value the loading is 33.333.
                                    if (opConditions.reqCap == sel66) {
                                        selectionLoading = 66.6667;
                                    }
                                    else if (opConditions.reqCap < sel66) {
                                        sel100 = sel66;
                                        if (doCalc(opConditions, 1.0, loaded33) <= ErrorCode.LowSuperheatRiskZone) {
                                            sel66 = getPrimaryValue(mode);
                                            if (opConditions.reqCap > sel66) {
                                                if (sel100 != sel66) {
                                                    selectionLoading = 66.667 - 33.333 * (sel100 - opConditions.reqCap) / (sel100 - sel66);
                                                }
                                                else {
                                                    selectionLoading = 66.667;
                                                }
                                            }
                                            else {
                                                selectionLoading = 33.333;
                                            }
                                        }
                                        else {
                                            selectionLoading = 66.667;
                                        }
                                    }
                                    else {
                                        if (sel100 != sel66) {
                                            selectionLoading = 100 - 33.333 * (sel100 - opConditions.reqCap) / (sel100 - sel66);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (doCalc(opConditions, 1.0, data) <= ErrorCode.LowSuperheatRiskZone) {
                    // Digital models without loaded66 scale in proportion, with 10% as the floor;
                    // 20 kW at full load and 5 kW required gives 25%. This branch uses the
                    // requiredCap argument, while the staged branch uses opConditions.reqCap.
                    double sel100 = getPrimaryValue(mode);
                    if (sel100 >= requiredCap) {
                        selectionLoading = 100;
                    }
                    else {
                        selectionLoading = requiredCap / sel100 * 100;
                        if (selectionLoading < 10) {
                            selectionLoading = 10;
                        }
                    }
                }
            }
            // The loading is rounded to a whole percent and stored in requiredLoading, which
            // calcComp and doCalc read afterwards.
            requiredLoading = (int)Math.Round(selectionLoading);
            return requiredLoading;
        }

        /// <summary>
        /// Gets the condensing temperature range that can still be solved for a given evaporating
        /// temperature. This is not simply the envelope because variable speed compressors
        /// are also designed to drive the speed up and down in the normal envelope range, so the speed
        /// envelope has to be used. Returns the range between the two limits of the envelopes.
        /// </summary>
        /// <param name="evap">Evaporating temperature</param>
        /// <param name="condMin">Condensing temperature minimum</param>
        /// <param name="condMax">Condensing temperature maximum</param>
        /// <returns></returns>
        private bool getVSenvelopeRange(double evap, out double condMin, out double condMax) {
            // Sentinels of ±999 mark no limit yet. Variable-speed envelopes are reduced to the
            // envelope at RequiredHzSpeed, and the widest minimum and maximum condensing values
            // over all envelopes are returned. found is true only when both a minimum and a
            // maximum were seen.
            double vsmin = 999.0;
            double vsmax = -999.0;
            bool found = false;

            if (this.data != null) {
                double condmin;
                foreach (Envelope env in this.data.envelopeList) {
                    Envelope forthis = null;
                    if (env.isVS()) {
                        VariableEnvelope pkenv = env as VariableEnvelope;
                        if (pkenv != null) {
                            forthis = pkenv.getSpeedEnvelope(this.RequiredHzSpeed);
                        }
                    }
                    else {
                        forthis = env;
                    }

                    if (forthis != null) {
                        if (forthis.getMinCond(evap, this.refrigerant.glide, out condmin)) {
                            if (condmin < vsmin) {
                                vsmin = condmin;
                            }
                        }
                        if (forthis.getMaxCond(evap, this.refrigerant.glide, out condmin)) {
                            if (condmin > vsmax) {
                                vsmax = condmin;
                            }
                        }
                    }
                }
            }
            if ((vsmax > -900.0) && (vsmin < 900.0)) {
                found = true;
            }
            condMin = vsmin;
            condMax = vsmax;
            return found;
        }

        /// <summary>
        /// Returns the overall envelope for this model after looping through the envelopes
        /// </summary>
        /// <param name="minEvap">Return the minimum evaporating temperature</param>
        /// <param name="maxEvap">Return the maximum evaporating temperature</param>
        /// <param name="minCond">Return the minimum condensing temperature</param>
        /// <param name="maxCond">Return the maximum condensing temperature</param>
        /// <returns></returns>
        public override bool getEnvelopeLimits(out double minEvap, out double maxEvap, out double minCond, out double maxCond) {
            // The first envelope that reports limits initialises the bounds, and later ones widen
            // them. With none, all four stay 0 and the result is false.
            bool found = false;
            minEvap = 0.0;
            maxEvap = 0.0;
            minCond = 0.0;
            maxCond = 0.0;
            double minevap2, maxevap2, mincond2, maxcond2;
            foreach (Envelope env in this.data.envelopeList) {
                if (env.getEnvelopeLimits(out minevap2, out maxevap2, out mincond2, out maxcond2)) {
                    if (found) {
                        if (minEvap > minevap2) {
                            minEvap = minevap2;
                        }
                        if (maxEvap < maxevap2) {
                            maxEvap = maxevap2;
                        }
                        if (minCond > mincond2) {
                            minCond = mincond2;
                        }
                        if (maxCond < maxcond2) {
                            maxCond = maxcond2;
                        }
                    }
                    else {
                        minEvap = minevap2;
                        maxEvap = maxevap2;
                        minCond = mincond2;
                        maxCond = maxcond2;
                        found = true;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Sets the columns in the provided table
        /// </summary>
        /// <param name="table"></param>
        /// <param name="units"></param>
        public override void setStandardTable(TableObject table, MeasurementUnits units) {
            table.clear();
            table.units = units;
            double minCond;
            double maxCond;
            double minEvap;
            double maxEvap;
            // Rows and columns are filled only when envelope limits exist, so a model without them
            // yields an empty table with only the units set.
            if (getEnvelopeLimits(out minEvap, out maxEvap, out minCond, out maxCond)) {
                setTableRows(table, minCond, maxCond);
                setTableColumns(table, minEvap, maxEvap, units);
            }
        }
        public override void setTableColumns(TableObject table, double minEvap, double maxEvap, MeasurementUnits units) {
            // Imperial columns run in 10-degree steps from the converted minimum, each head stored
            // with its SI value. The start is 10 × (round(min) / 10) with integer division, so −37
            // °F starts at −30 and 14 °F at 10.
            if (units == MeasurementUnits.Imperial) {
                double min = UnitConversions.ConvertFromSI(minEvap, Params.CondTemp, units);
                double max = UnitConversions.ConvertFromSI(maxEvap, Params.CondTemp, units);
                double val = 10 * ((int)Math.Round(min) / 10);
                while (val <= max + epsilon) {
                    table.columnHeads.Add(val);
                    table.columnValues.Add(UnitConversions.ConvertToSI(val, Params.CondTemp, MeasurementUnits.Imperial));
                    val = val + 10.0;
                }
            }
            else {
                double max = Math.Round(maxEvap * 100) / 100;
                double min = Math.Round(minEvap * 100) / 100;
                // Metric columns start at a multiple of 5 the same way and step by 5, except that
                // 5 is followed by 7, 7 by 10, and values from 10 to 14 step by 2.5. From −10 °C
                // this gives −10, −5, 0, 5, 7, 10, 12.5, 15, 20, because Math.Round turns 12.5
                // into 12.
                double val = 5 * ((int)Math.Round(min) / 5);
                while (val <= max + epsilon) {
                    table.columnHeads.Add(val);
                    table.columnValues.Add(val);
                    if (Math.Round(val) == 7) {
                        val = val + 3;
                    }
                    else if (Math.Round(val) == 5) {
                        val += 2;
                    }
                    else if (Math.Round(val) > 9 && Math.Round(val) < 15) {
                        val += 2.5;
                    }
                    else {
                        val = val + 5.0;
                    }
                }
            }
        }
        protected override void setTableRows(TableObject table, double minCond, double maxCond) {
            if (table.units == MeasurementUnits.Imperial) {
                // Transcritical models get fixed rows regardless of envelope: 30 to 100 °F in
                // steps of 10, or 5 to 40 °C in steps of 5.
                if (isTL()) {
                    for (int ii = 1; ii <= 8; ii++) {
                        table.theRows.Add(new SelectTableRow((20 + ii * 10), 
                            UnitConversions.ConvertToSI((20 + ii * 10), Params.CondTemp, MeasurementUnits.Imperial)));
                    }
                    return;
                }
                // Imperial rows start at the minimum rounded to 10 degrees, moved up by 10 if
                // rounding went below it, and step by 10 up to the converted maximum.
                double min = UnitConversions.ConvertFromSI(minCond, Params.CondTemp, table.units);
                double val = Math.Round(min / 10.0) * 10.0;
                if (val < min)
                    min = val + 10.0;
                else
                    min = val;
                double max = UnitConversions.ConvertFromSI(maxCond, Params.CondTemp, table.units);
                while (min <= max) {
                    table.theRows.Add(new SelectTableRow(min, UnitConversions.ConvertToSI(min, Params.CondTemp, table.units)));
                    min = min + 10.0;
                }
            }
            else {
                if (isTL()) {
                    for (int ii = 1; ii <= 8; ii++) {
                        table.theRows.Add(new SelectTableRow(ii * 5, ii * 5));
                    }
                    return;
                }
                // Metric rows add the exact minimum first when the multiple-of-5 start lies below
                // minCond, then step by 5. The maximum rounded to 0.1 is appended when it lies
                // within 3.1 of the next step. For minCond 12.3 and maxCond 48.6 the rows are
                // 12.3, 15 to 45, and 48.6.
                double min = 5 * ((int)Math.Round(minCond) / 5);
                double max = Math.Round(maxCond * 100) / 100;
                if (min <= max + epsilon && min < minCond) {
                    table.theRows.Add(new SelectTableRow(minCond, minCond));
                    min = min + 5.0;
                }
                while (min <= max + epsilon) {
                    table.theRows.Add(new SelectTableRow(min, min));
                    min = min + 5.0;
                }
                if (max + 3.1 > min) {
                    min = Math.Round(max, 1);
                    table.theRows.Add(new SelectTableRow(min, min));
                }
            }
        }
        protected override ErrorCode getBestPressure(OpConditions opConditions, out double p) {
            // Non-CO2 refrigerants return the requested condensing pressure with NoError. For CO2
            // above the critical temperature, the gas cooler pressure is searched for the best COP
            // within the envelope range; below it, the pressure is the bubble pressure at the
            // liquid temperature.
            p = opConditions.CondensingPressure;   // going to iterate over p2
            ErrorCode status = ErrorCode.NoError;
            if (refrigerant.isCO2) {
                // supercritical gas cooler - search for the best COP within the envelope
                if (opConditions.CoolGasTemperature > refrigerant.critTemp) {
                    double low, high;
                    if (getVSenvelopeRange(opConditions.satSuc, out low, out high)) {
                        bool checkTop = true;
                        bool checkBottom = true;

                        // The search range runs from one unit above the floored critical pressure,
                        // or the envelope minimum if higher, to the envelope maximum, starting in
                        // the middle.
                        double bottompress = Math.Floor(refrigerant.critPress) + 1;
                        if (bottompress < low) {
                            bottompress = low;
                        }
                        double toppress = high;
                        double exp5 = (toppress - bottompress) / 2.0;
                        double middlepress = (toppress + bottompress) / 2.0;
                        double botCop = 0.0;
                        double highCop = 0.0;

                        // Both pressure fields are set before each calculate so either input path
                        // sees the trial pressure. The passed conditions keep the last trial
                        // pressure afterwards.
                        opConditions.CondensingPressure = middlepress; opConditions.pressDis = middlepress;
                        status = calculate(opConditions, ProductClass.Compressor);
                        double oldCop = getValue(Params.COP);
                        // Each pass calculates both sides of the current best at half the previous
                        // distance and moves to the better one. From 75 to 115 the passes use
                        // offsets 20, 10, 5, 2.5, 1.25, 0.625 and 0.3125, each costing two
                        // calculations. checkTop and checkBottom record whether an edge could
                        // still beat the result.
                        while (exp5 > 0.2) {
                            double lowerPress = middlepress - exp5;
                            double higherPress = middlepress + exp5;
                            opConditions.CondensingPressure = lowerPress;
                            opConditions.pressDis = lowerPress;
                            ErrorCode lowStatus = calculate(opConditions, ProductClass.Compressor);
                            botCop = getValue(Params.COP);
                            opConditions.CondensingPressure = higherPress;
                            opConditions.pressDis = higherPress;
                            ErrorCode highStatus = calculate(opConditions, ProductClass.Compressor);
                            highCop = getValue(Params.COP);

                            if (botCop > oldCop) {
                                middlepress = lowerPress;
                                oldCop = botCop;
                                checkTop = false;
                                status = lowStatus;
                            }
                            else if (highCop > oldCop) {
                                middlepress = higherPress;
                                oldCop = highCop;
                                checkBottom = false;
                                status = highStatus;
                            }
                            else {
                                checkTop = checkBottom = false;
                            }
                            exp5 = exp5 / 2.0;
                        }
                        if (checkBottom) {
                            opConditions.CondensingPressure = bottompress;
                            opConditions.pressDis = bottompress;
                            ErrorCode edgeStatus = calculate(opConditions, ProductClass.Compressor);
                            botCop = getValue(Params.COP);
                            if (botCop > oldCop) {
                                middlepress = bottompress;
                                status = edgeStatus;
                            }
                        }
                        else if (checkTop) {
                            opConditions.CondensingPressure = toppress;
                            opConditions.pressDis = toppress;
                            ErrorCode edgeStatus = calculate(opConditions, ProductClass.Compressor);
                            highCop = getValue(Params.COP);
                            if (highCop > oldCop) {
                                middlepress = toppress;
                                status = edgeStatus;
                            }
                        }
	
                        // p changes only for a usable status; otherwise it keeps the requested
                        // pressure. Without an envelope range the result is NoEnvelope.
                        if (status <= ErrorCode.LowSuperheatRiskZone ) {
                            p = middlepress;
                        }
                        return status;
                    }
                    status = ErrorCode.NoEnvelope;
                }
                else {	// subcritical CO2 case
                    p = refrigerant.p1_p_B(opConditions.LiquidTemperature);
                }
            }
            return status;
        }

        /// <summary>
        /// True if this is an open drive model
        /// </summary>
        public override bool isOpen() {
            // The same test doCalc uses to drop the phase count to zero.
            return data.comp_typ == CompressorType.OPEN;
        }
    }
}
