using System;
namespace SelectBusiness.SelectObjects {
    /// <summary>
    /// This describes the operating conditions of a compressor selection (project)
    /// </summary>
    public class OpConditions {
        private const double epsilon = 0.0001;

        /// <summary>
        /// useAll starts true, which skips the Carnot ratio and the low useful superheat check in
        /// calculateAdvanced. ratio starts at 1.0, the lowest value that check can leave.
        /// </summary>
        public OpConditions() {
            useAll = true;
            ratio = 1.0;
            HXsh = 5.0;
        }

        public OpConditions(OpConditions opConditions) {
            Subcooling = opConditions.Subcooling;
            SuctionGasReturnTemperature = opConditions.SuctionGasReturnTemperature;
            Superheat = opConditions.Superheat;
            UsefulSuperheat = opConditions.UsefulSuperheat;
            EvaporatingTemperature = opConditions.EvaporatingTemperature;
            CondensingTemperature = opConditions.CondensingTemperature;
            EvapSuperheat = opConditions.EvapSuperheat;
            reqCap = opConditions.reqCap;
            LiquidTemperature = opConditions.LiquidTemperature;

            CoolGasTemperature = opConditions.CoolGasTemperature;

            ambient = opConditions.ambient;
            satDis = opConditions.satDis;
            satSuc = opConditions.satSuc;
            satSub = opConditions.satSub;
            slpd = opConditions.slpd;
            dlpd = opConditions.dlpd;
            heatgain = opConditions.heatgain;
            alcoSysPD = opConditions.alcoSysPD;
            alcoCompPD = opConditions.alcoCompPD;
            alcoDiff = opConditions.alcoDiff;
            ratio = opConditions.ratio;
            nightPercent = opConditions.nightPercent;
            CondensingPressure = opConditions.CondensingPressure;
            EvaporatingPressure = opConditions.EvaporatingPressure;
            pressDis = opConditions.pressDis;
            pressSuc = opConditions.pressSuc;
            demand = opConditions.demand;
            minamb = opConditions.minamb;
            SpeedHz = opConditions.SpeedHz;
            percentLoaded = opConditions.percentLoaded;
            deltaTHX = opConditions.deltaTHX;
            deltaTSC = opConditions.deltaTSC;
            TLO = opConditions.TLO;
            HXsh = opConditions.HXsh;
            totnetcap = opConditions.totnetcap;
            baseload = opConditions.baseload;
            waterFlowTemp = opConditions.waterFlowTemp;
            airOnTemp = opConditions.airOnTemp;
            capsteps = opConditions.capsteps;
            numNetunits = opConditions.numNetunits;
            netkind = opConditions.netkind;
            number = opConditions.number;
            evikind = opConditions.evikind;

            useEvapTemp = opConditions.useEvapTemp;
            useCondTemp = opConditions.useCondTemp;
            useSGR = opConditions.useSGR;
            advanced = opConditions.advanced;
            useLiq = opConditions.useLiq;
            useAll = opConditions.useAll;
            useBase = opConditions.useBase;
            matchRequirement = opConditions.matchRequirement;
            conditError = opConditions.conditError;

            reqCap = opConditions.reqCap;
            RefrigerantProtocol = opConditions.RefrigerantProtocol;
        }

        /// <summary>
        /// This is the amount of subcooling in the liquid's temperature below the point from which it started to
        /// change to liquid phase.  It is the liquid's temperature minus the condensing temperature.
        /// Adjusted by: EvaporatingTemperature, CondensingTemperature
        /// </summary>
        public double Subcooling { get; set; }

        public double SuctionGasReturnTemperature { get; set; }

        public double Superheat { get; set; }

        public double UsefulSuperheat { get; set; }

        public double EvaporatingTemperature { get; set; }

        public double CondensingTemperature { get; set; }

        public double EvapSuperheat { get; set; }

        /// <summary>
        /// This is the amount of cooling this selection must deliver.
        /// </summary>
        public double reqCap { get; set; }

        public double LiquidTemperature { get; set; }

        /// <summary>
        /// This is the cool gas cooling line in units for CO2 compressors.
        /// </summary>
        public double CoolGasTemperature { get; set; }

        #region calcalate

        public double ambient { get; set; }

        public double satDis { get; set; }

        public double satSuc { get; set; }

        public double satSub { get; set; }

        public double slpd { get; set; }

        public double dlpd { get; set; }

        public double heatgain { get; set; }

        public double alcoSysPD { get; set; }

        public double alcoCompPD { get; set; }

        public double alcoDiff { get; set; }

        public double ratio { get; set; }

        public double nightPercent { get; set; }

        public double CondensingPressure { get; set; }

        public double EvaporatingPressure { get; set; }

        public double pressSuc { get; set; }

        public double pressDis { get; set; }

        public double demand { get; set; }

        public double minamb { get; set; }

        public double SpeedHz { get; set; }

        public int percentLoaded { get; set; }

        public double deltaTSC { get; set; }

        public double deltaTHX { get; set; }

        public double TLO { get; set; }

        /// <summary>
        /// This is the amount of superheat used in the refrigeration cycle calculation itself.
        /// </summary>
        public double HXsh { get; set; }

        public double totnetcap { get; set; }

        public double baseload { get; set; }

        public double waterFlowTemp { get; set; }

        public double airOnTemp { get; set; }

        public int capsteps { get; set; }

        public int numNetunits { get; set; }

        public int netkind { get; set; }

        public int number { get; set; }

        public int evikind { get; set; }

        #endregion calcalate

        #region flags

        public bool useCondTemp { get; set; }

        public bool useEvapTemp { get; set; }

        public bool useSGR { get; set; }

        public bool advanced { get; set; }

        public bool useLiq { get; set; }

        public bool useAll { get; set; }

        public bool useBase { get; set; }

        public bool matchRequirement { get; set; }

        public bool conditError { get; set; }

        public GlideRefrigerantProtocol RefrigerantProtocol { get; set; }

        #endregion flags

        /// <summary>
        /// This must run after calcPressures has reset satSuc and satDis, because it moves them in
        /// place. Called a second time on its own, it would apply the pressure drops twice.
        /// </summary>
        private ErrorCode calculateAdvanced(Refrigerant refrig) {
            // Mid-point conversion applies only to a refrigerant with glide. A glide of 'N' is
            // handled as having none.
            bool useDewConvert = RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint &&
                                !(refrig.glide == 'N');

            // cumerror is cleared here so that the Carnot check below reacts only to lookups made
            // in this call.
            refrig.cumerror = false;
            ErrorCode ret = ErrorCode.NoError;
            bool ok = true;

            if (advanced) {
                // advanced calc so set up compressor system pressure drop
                satSuc -= slpd;
                satDis += dlpd;
                // useSGR decides whether the return temperature or the superheat is the input. The
                // other one is derived from the shifted satSuc.
                if (useSGR) {
                    Superheat = SuctionGasReturnTemperature - satSuc;
                }
                else {
                    SuctionGasReturnTemperature = satSuc + Superheat;
                }
                // set up subcooling using compressor system pressure drop
                if (slpd > 0.0 || dlpd > 0.0) {
                    if (useDewConvert) {
                        if (!isTranscrit(refrig)) {
                            double psuc;
                            double pdis;

                            // Adjust the pressures in the condenser and compressor due to loss of subcooling
                            refrig.getPressFromMid(satDis, out pdis);
                            pressDis = pdis;

                            double tb = refrig.p1_t_B(pressDis);
                            satSub = tb - LiquidTemperature;

                            refrig.getPressFromMid(satSuc, satDis, satSub, out psuc, out pdis);
                            pressDis = pdis;
                            pressSuc = psuc;
                        }
                    }
                    else {
                        pressSuc = refrig.p1_p_D(satSuc);     // suction pressure

                        if (!isTranscrit(refrig)) {
                            pressDis = refrig.p1_p_D(satDis); // discharge pressure
                            double cmpTb = refrig.p1_t_B(pressDis);// condensing temperature
                            satSub = cmpTb - LiquidTemperature;     // subcooling temperature
                        } else
                            satSub = Subcooling;
                    }
                }

                // check if useful superheat is OK
                if (ok) {
                    double evapTemp;
                    // With glide, the dew temperature at the evaporating pressure is used, not the
                    // entered mid-point temperature.
                    if (refrig.glide == 'N')
                        evapTemp = EvaporatingTemperature;
                    else
                        evapTemp = refrig.p1_t_D(EvaporatingPressure);

                    // Useful superheat cannot reach past the return temperature. For example, evap
                    // -10 plus useful 8 gives -2, which is above an SGR of -5, so this returns
                    // HighUsefulSht.
                    if (UsefulSuperheat + evapTemp > SuctionGasReturnTemperature + epsilon) {
                        ok = false; // useful superheat too high
                        ret = ErrorCode.HighUsefulSht;
                    }

                    // carnot check
                    if (ok && !useAll) {
                        // A transcritical cycle has no condensed liquid, so the gas cooler exit
                        // temperature takes the place of the liquid temperature.
                        double h2 = refrig.p1_h_L(isTranscrit(refrig) ? CoolGasTemperature : LiquidTemperature,
                            pressDis);
                        double h3 = refrig.p1_h_V(evapTemp + UsefulSuperheat, EvaporatingPressure);
                        double h4 = refrig.p1_h_V(SuctionGasReturnTemperature, pressSuc);

                        // This is the enthalpy gain to the return state over the gain to the
                        // useful superheat state. For example, h2 200, h3 400 and h4 410 give
                        // 1.05.
                        ratio = (h4 - h2) / (h3 - h2);

                        // limit to one
                        if (ratio < 1.0) {
                            ratio = 1.0;
                        }

                        // check if Carnot calc was out of bounds
                        if (refrig.cumerror) {
                            ret = ErrorCode.NoApplication;
                        }
                    }

                    // useful superheat too low
                    if (Superheat + epsilon < UsefulSuperheat && !useAll) {
                        ret = ErrorCode.HighUsefulSht;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Calculates the pressures on the system given the value for subcooling and useful superheat.
        /// If given the pressures, it calculates the temperatures for the system.
        /// </summary>
        /// <param name="refrig">The refrigerant to operate on.</param>
        /// <returns><c>true</c> if the calculation was completed OK, otherwise <c>false</c>.</returns>
        private bool calcPressures(Refrigerant refrig) {
            // A null refrigerant makes calculateCycle set conditError and return NoData.
            if (refrig == null) return false;

            double cmpTb;
            double evapTemp;
            bool ok = true;
            bool useDewConvert = RefrigerantProtocol == GlideRefrigerantProtocol.MidPoint &&
                                !(refrig.glide == 'N');

            if (refrig.isCO2) {
                // A temperature below absolute zero is replaced with 30.
                if (CondensingTemperature < -290.0)
                    CondensingTemperature = 30.0;

                // A CO2 condensing temperature above critical has no saturation pressure. A
                // subcritical pressure is therefore lifted to 1 above the critical pressure.
                if (useCondTemp && CondensingTemperature > refrig.critTemp && CondensingPressure < refrig.critPress)
                    CondensingPressure = refrig.critPress + 1.0;
            }

            // Calculate P2 and Tb for saturated subcooled condensate
            satDis = CondensingTemperature;
            pressDis = CondensingPressure;
            if (!isTranscrit(refrig)) {
                // useCondTemp picks the input side: either the temperature gives the pressure, or
                // the pressure gives the temperature.
                if (useCondTemp) {
                    if (useDewConvert) {
                        double cmpPd;
                        refrig.getPressFromMid(CondensingTemperature, out cmpPd);
                        CondensingPressure = cmpPd;
                    }
                    else CondensingPressure = refrig.p1_p_D(CondensingTemperature);
                }
                else if (useDewConvert) {
                    double tmid;
                    refrig.getMidFromPress(CondensingPressure, out tmid);
                    CondensingTemperature = tmid;
                }
                else CondensingTemperature = refrig.p1_t_D(CondensingPressure);
            }

            // Discharge Conditions
            satDis = CondensingTemperature;
            pressDis = CondensingPressure;

            // Calculate Tsc = Tb for default subcooling

            if (refrig.glide == 'N' || isTranscrit(refrig))
                cmpTb = CondensingTemperature;
            else
                cmpTb = refrig.p1_t_B(CondensingPressure);     // Condensing temperature

            // Set subcooling

            if (!isTranscrit(refrig)) {
                if (useLiq)
                    Subcooling = cmpTb - LiquidTemperature;
                else
                    LiquidTemperature = cmpTb - Subcooling;
            }
            else {
                // A liquid temperature below absolute zero is replaced with 35.
                if (LiquidTemperature < -275.0) {
                    LiquidTemperature = 35.0;
                }
            }

            // Subcooling Conditions
            satSub = Subcooling;

            // Use evaporating temperature to calculate evaporating pressure

            if (useEvapTemp) {
                if (useDewConvert) {
                    double s1, s2;
                    // Only the suction pressure is kept. evapTemp becomes the dew temperature at
                    // that pressure.
                    refrig.getPressFromMid(EvaporatingTemperature, CondensingTemperature, Subcooling, out s1, out s2);
                    evapTemp = refrig.p1_t_D(s1);
                    EvaporatingPressure = s1;
                }
                else {
                    EvaporatingPressure = refrig.p1_p_D(EvaporatingTemperature);
                    evapTemp = EvaporatingTemperature;
                }
            }
            else {
                // Superheat is always measured from the dew temperature evapTemp, even when
                // EvaporatingTemperature holds the mid-point value.
                evapTemp = refrig.p1_t_D(EvaporatingPressure);   // Evaporating Temperature

                if (useDewConvert) {
                    double s1, s2;
                    refrig.getMidFromPress(EvaporatingPressure, CondensingPressure, Subcooling, out s1, out s2);
                    EvaporatingTemperature = s1;
                }
                else {
                    EvaporatingTemperature = evapTemp;
                }
            }

            // Suction Conditions
            satSuc = EvaporatingTemperature;
            pressSuc = EvaporatingPressure;

            // Calculate superheat
            if (useSGR) {
                Superheat = SuctionGasReturnTemperature - evapTemp;
            }
            else {
                SuctionGasReturnTemperature = evapTemp + Superheat;
            }

            // Without the advanced view, all of the superheat counts as useful.
            if (!advanced)
                // advanced uses Usefulsuperheat
                UsefulSuperheat = Superheat;
            return ok;
        }

        /// <summary>
        /// Perform the compressor cycle calculation using the data in this instance to calc the conditions.
        /// This method takes into accout whether the inut data was from a pressure or temp.
        /// if advanced conditions are set it will calculation the pressure drops, etc.
        /// </summary>
        /// <param name="refrig">The refrig to operate on.</param>
        public ErrorCode calculateCycle(Refrigerant refrig) {
            // Pressures are worked out first and the advanced pressure drops applied after.
            // calculateAdvanced is reached only if calcPressures succeeded.
            conditError = !calcPressures(refrig);
            if (conditError) return ErrorCode.NoData;
            if (advanced) return calculateAdvanced(refrig);
            return ErrorCode.NoError;
        }

        /// <summary>
        /// This reruns the cycle under the mid-point protocol and then restores the caller's
        /// protocol. The error code is discarded, and refrigerants without glide are left
        /// untouched.
        /// </summary>
        public void ConvertDewToMid(Refrigerant refrig) {
            if (refrig.glide != 'N') {
                GlideRefrigerantProtocol oldProtocol = RefrigerantProtocol;
                RefrigerantProtocol = GlideRefrigerantProtocol.MidPoint;

                calculateCycle(refrig);
                RefrigerantProtocol = oldProtocol;
            }
        }

        /// <summary>
        /// This reruns the cycle under the dew-point protocol and then restores the caller's
        /// protocol. The error code is discarded.
        /// </summary>
        public void ConvertMidToDew(Refrigerant refrig) {
            if (refrig.glide != 'N') {
                GlideRefrigerantProtocol oldProtocol = RefrigerantProtocol;
                RefrigerantProtocol = GlideRefrigerantProtocol.DewPoint;

                calculateCycle(refrig);
                RefrigerantProtocol = oldProtocol;
            }
        }

        /// <summary>
        /// Codes outside 1 to 7 only clear subcooling and the system view and switch to temperature
        /// inputs.
        /// </summary>
        public void setARI(int ari) {
            // Clear subcooling and set use Cond and EvapTemps
            Subcooling = 0.0;
            satSub = 0.0;
            // clearSystemView runs before the case sets superheat, so UsefulSuperheat keeps the
            // value derived from the old settings.
            clearSystemView();
            useEvapTemp = true;
            useCondTemp = true;
            useLiq = false;

            int ps = ari;
            switch (ps) {
                case 1: // ARI 520; 20Td, 10Tsh
                    SuctionGasReturnTemperature = 20.0;
                    useSGR = true;
                    break;

                case 2: // ARI 540; 10Tsh
                    Superheat = 10.0;
                    useSGR = false;
                    break;

                case 3: // ARI 530; 18.33Tdsh
                    SuctionGasReturnTemperature = 18.333333333333332;
                    useSGR = true;
                    break;

                case 4: // ARI 710; 11.11Tsh, 8.33Tsc
                    Superheat = 11.111111111111110;
                    Subcooling = 8.333333333333334;
                    satSub = 8.333333333333334;
                    useSGR = false;
                    break;

                case 5: // ARI 720; 10Tsh
                    Superheat = 10.0;
                    useSGR = false;
                    break;

                case 6: // ARI 760; 11.11Tsh
                    Superheat = 11.111111111111110;
                    useSGR = false;
                    break;

                case 7: // ARI 765; 5Tsh, 4Tsc
                    Superheat = 5.0;
                    Subcooling = 4.0;
                    satSub = 4.0;
                    useSGR = false;
                    break;
            }
        }

        /// <summary>
        /// This returns to the simple view: no line pressure drops or heat gain, saturated values
        /// equal to the base values, and useful superheat equal to total superheat.
        /// </summary>
        public void clearSystemView() {
            advanced = false;
            useAll = true;
            slpd = 0.0;
            dlpd = 0.0;
            heatgain = 0.0;
            satDis = CondensingTemperature;
            satSuc = EvaporatingTemperature;
            satSub = Subcooling;
            if (useSGR)
                Superheat = SuctionGasReturnTemperature - satSuc;
            else
                SuctionGasReturnTemperature = satSuc + Superheat;

            UsefulSuperheat = Superheat;
        }

        /// <summary>
        /// This reads satDis and pressDis, which calcPressures sets from the condensing values.
        /// Either one above critical counts as transcritical.
        /// </summary>
        public bool isTranscrit(Refrigerant refrig) {
            return refrig.isCO2 && (satDis > refrig.critTemp || pressDis > refrig.critPress);
        }

        /// <summary>
        /// Calculates the cooling line on an air cooled CO2 compressor based on ambient temperature and speed.
        /// </summary>
        public double GetCoolGasTemperatureTgcForCo2Unit(Co2UnitData unitData)
        {
            var minSpeedDeltaT = ambient * unitData.DeltaTMinSpeedFirstDegreeTermCoeff + unitData.DeltaTMinSpeedConstantTerm;
            var maxSpeedDeltaT = ambient * unitData.DeltaTMaxSpeedFirstDegreeTermCoeff + unitData.DeltaTMaxSpeedConstantTerm;

            // no interpolation normally on min and max values of compressor function
            if (SpeedHz <= unitData.FunctionMinSpeed - epsilon)
                return minSpeedDeltaT + ambient;
            // Epsilon keeps a speed exactly at a limit on the interpolation path, which gives the
            // same end value there.
            if (SpeedHz >= unitData.FunctionMaxSpeed + epsilon)
                return maxSpeedDeltaT + ambient;

            // variable speed value between min/max speeds interpolation required
            var speedRange = unitData.FunctionMaxSpeed - unitData.FunctionMinSpeed;
            var deltaTRange = maxSpeedDeltaT - minSpeedDeltaT;
            var speedOffset = SpeedHz - unitData.FunctionMinSpeed;
            // For example, limits of 30 and 60 Hz at 45 Hz give a fraction of 0.5. With delta T
            // from 5 to 9 that gives 7, and an ambient of 25 gives 32.
            var deltaTValue = (speedOffset / speedRange) * deltaTRange + minSpeedDeltaT;
            return deltaTValue + ambient;
        }

        /// <summary>
        /// Calculates the absolute discharge pressure for a CO2 compresssor from the cool gas temperature using a
        /// third order polynomial that fits the experimental data very well.
        /// </summary>
        public double DischAbsPressureForCo2Unit
        {
            // For example, a cool gas temperature of 10 gives -1.7 + 15.28 - 15.115 + 29 = 27.465.
            get
            {
                // Refrigerant pressure calculated as a function of temperature with a 3rd order polynomial
                return - 0.0017 * Math.Pow(CoolGasTemperature, 3.0) + 0.1528 * Math.Pow(CoolGasTemperature, 2.0) - 1.5115 * CoolGasTemperature + 29.0;
            }
        }

        /// <summary>
        /// Compute suction refrigerant temperature from evaporating temperature and evap superheat (CO2 units).
        /// </summary>
        /// <remarks>
        /// Evap superheat means the amount of superheat gained in the evaporators.
        ///
        /// This function must first compute the evap exit SUPERHEAT temperature (degC) and then reduce it
        /// by the suction line heat gain computed from the cooling line temperature/pressure and cool gas heat exchanger
        /// pressure, is then computed to give the suction superheat temperature.
        /// </remarks>
        /// <param name="refrigerant">Refrigerant for which to compute results (typically CO2).</param>
        /// <param name="evapSuperheat">The evap SUPERHEAT (temperature difference between inlet and exit of evaporator).</param>
        /// <param name="receiverPressure">Receiver pressure.</param>
        /// <returns>The suction refrigerant temperature.</returns>
        public double SuctionSuperheatFromEvapSuperheat(Refrigerant refrigerant, double evapSuperheat,
            double receiverPressure) {
            // The small offsets move each lookup off the saturation line onto the intended liquid
            // or vapour side.
            const double TinyOffsetDegC = 0.0001;

            // This depends on CoolGasTemperature, which must be set before the call.
            double pgc = DischAbsPressureForCo2Unit;

            var tbSatRecCond = refrigerant.p1_t_B(receiverPressure); // condensing temperature at receiver conds
            var tfRecCond = refrigerant.p1_t_D(receiverPressure); // condensing temperature at receiver conds
            double hRecLiq = refrigerant.p1_h_L(tbSatRecCond - TinyOffsetDegC, receiverPressure); //      #LIQUID
            double hRecVapor = refrigerant.p1_h_V(tfRecCond + TinyOffsetDegC, receiverPressure); //      #VAPOR

            double hCoolGas = refrigerant.p1_h_V(CoolGasTemperature + TinyOffsetDegC, pgc); //  H_good
            double hEvapExitSup = refrigerant.p1_h_V(EvaporatingTemperature + evapSuperheat + TinyOffsetDegC,
                EvaporatingPressure); //       H_hot

            // This is the flow ratio from an enthalpy balance. For example, cool gas 300, receiver
            // liquid 200 and receiver vapour 430 give 100 / 130 = 0.769.
            var mraitomra = (hCoolGas - hRecLiq) / (hRecVapor - hCoolGas);
            // This is the flow-weighted mix of evaporator exit vapour and receiver vapour. For
            // example, 450 with 430 at a ratio of 0.769 gives about 441.3.
            var momo = (hEvapExitSup + (hRecVapor * mraitomra)) / (mraitomra + 1);

            double tempsh = refrigerant.p1_t_vH(EvaporatingPressure, momo);
            return tempsh;
        }
    }
}
