/*
 * Computes a seasonal performance figure for a condensing unit by running the unit's own calculate
 * method at a fixed evaporating condition and a series of ambient temperatures, then reducing the
 * results to one weighted ratio. CalcSEPR fills Capacity, COP and Power slot by slot (slot 0 at
 * 32, 1 at 25, 2 at 15, 3 at 5, 4 at 43 degrees) and either returns COP[0] or passes the arrays to
 * DoCalc. One OpConditions object is built in the constructor and changed in place on every step.
 * SeprCalculationLt and SeprCalculationMt pick the low or medium temperature variant.
 */
using SelectBusiness.SelectObjects;

namespace SelectBusiness.SelectObjects
{
    public class SeprCalculation
    {
        private CondensingUnit unit = null;
        private OpConditions opConds = null;
        /// <summary>
        /// Table of 58 weights; DoCalc multiplies entry i into the demand of the one-degree bin at
        /// -19 + i, so index 0 is -19 and index 57 is 38.
        /// </summary>
        private static readonly double[] HJ = { 0.0833514, 0.40726992, 0.64624272, 1.0535214, 1.74119016, 2.97860148 ,
                                      3.79300116, 5.68540644, 8.93701332, 11.81149344, 17.286108, 
                                      20.0184396, 28.7313546, 39.70615416, 56.6130768, 76.36247928, 
                                      106.06553688, 153.22201848, 203.41358604, 247.9751016, 282.00658908, 
                                      275.91311556, 300.61126104, 310.76731596, 336.47734656, 350.47721064,
                                      363.49446552, 368.90629716, 371.63433636, 377.32216056, 376.52806656,
                                      386.4211638, 389.84300376, 384.44798256, 370.4541366, 344.96386812,
                                      328.02474372, 305.36266752, 261.86878572, 223.89860952, 196.30562568,
                                      163.04456268, 141.77634264, 121.92957276, 104.46010044, 85.76880084,
                                      71.5381896, 56.57438388, 43.3481592, 31.0240218, 20.20615764, 
                                      11.85032652, 8.1678678, 3.829653, 2.0913624, 1.20755724, 0.52179816, 0.4013832 };
        #region Properties

        public double EvapTemp { get; set; }
        public double Electricity { get; set; }
        public double Sepr { get; set; }
        public double[] Capacity { get; set; }
        public double[] Power { get; set; }
        public double[] COP { get; set; }
        /// <summary>
        /// Ambient actually reached per slot; slots 2 and 3 are overwritten when a failing step is
        /// retried at a higher ambient.
        /// </summary>
        public double[] Ambient { get; set; }
        /// <summary>
        /// Fixed rating ambients in slot order, set on opConds before each calculate call; unlike
        /// Ambient they never change.
        /// </summary>
        private readonly double[] ambi = { 32, 25, 15, 5, 43 };
        public double DegradeCoeff { get; set; }
        /// <summary>
        /// True when capacity at 32 degrees is below the limit (2 for LT, 5 for MT); the result is
        /// then COP[0] and slots 2 and 3 are not calculated.
        /// </summary>
        public bool UsesCOP { get; set; }
        public ErrorCode Error { get; set; }
        public bool UseMaxAmbient { get; set; }
        public bool IsDigital { get; set; }

        #endregion

        #region Constructors

        public SeprCalculation(CondensingUnit condUnit)
        {
            this.unit = condUnit;
            // Must run before any CalcSEPR, which only overrides a few fields of opConds before
            // passing it to the unit.
            SetupOpConds();
            Capacity = new double[5];
            Power = new double[5];
            COP = new double[5];
            Ambient = new double[5] { 32, 25, 15, 5, 43 };
            IsDigital = condUnit.IsDigitalForSeprReport();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Baseline conditions for every run; CalcSEPR later overrides evaporating temperature,
        /// suction gas return temperature, useSGR and ambient.
        /// </summary>
        void SetupOpConds()
        {
            opConds = new OpConditions();
            opConds.Subcooling = 0;
            opConds.SuctionGasReturnTemperature = 20;
            opConds.Superheat = 10;
            opConds.UsefulSuperheat = 20;
            opConds.EvaporatingTemperature = -10;

            opConds.useEvapTemp = true;
            opConds.useCondTemp = true;
            opConds.CondensingTemperature = 30;
            opConds.reqCap = 20;
            opConds.ambient = 32;
            opConds.CondensingPressure = 30;
            opConds.pressDis = 30;
            opConds.useLiq = true;
            opConds.LiquidTemperature = 0;
            opConds.CoolGasTemperature = 30;
            opConds.number = 1;
            opConds.useSGR = false;
            opConds.advanced = false;

            opConds.slpd = 0;
            opConds.dlpd = 0;
            opConds.satSuc = -10;
            opConds.satDis = 30;
            opConds.satSub = 0;
            opConds.heatgain = 0;
            opConds.nightPercent = 66.7;
            opConds.SpeedHz = 50;
            opConds.percentLoaded = 100;
            opConds.alcoSysPD = 1.5;
            opConds.alcoCompPD = 0.1;
            opConds.alcoDiff = 0.15;
            opConds.totnetcap = 40;
            opConds.baseload = 0;
            opConds.useBase = false;
            opConds.capsteps = 2;
            opConds.numNetunits = 4;
            opConds.netkind = 2;
            opConds.ratio = 1;
            opConds.demand = 0;
            opConds.minamb = -18;
            opConds.deltaTSC = 5;
            opConds.deltaTHX = 5;
            opConds.HXsh = 5;
            opConds.TLO = 0d;
            opConds.waterFlowTemp = 30;
            opConds.airOnTemp = -10;
            opConds.evikind = 0;
            opConds.useAll = true;
        }

        /// <summary>
        /// Fraction of full demand at an ambient: 1 at 32 or above, else linear with anything below
        /// 5 clamped to 5. With DoCalc's MT values (x 0.6, y 0.4, tD 5, z 27), 25 degrees gives 0.6
        /// + 0.4 * 20 / 27 ≈ 0.896, and 5 or below gives 0.6.
        /// </summary>
        protected double PartLoadFactor(double temp, double x, double y, int tD, double z)
        {
            if (temp >= 32)
            {
                return 1.0;
            }
            double sink = temp;
            if (temp < 5)
            {
                sink = 5;
            }
            return (x + y * (sink - tD) / z);
        }

        /// <summary>
        /// Sums weighted demand over all 58 bins and divides by the sum of weighted demand over
        /// each bin's COP, storing the divisor in Electricity; COP values are read from the COP
        /// property filled by CalcSEPR.
        /// </summary>
        protected double DoCalc(bool isLt, double[] dc, double[] cop)
        {
            double[] dxBin = new double[5];
            double[] loadFactor = new double[5];
            double[] copAtBinTwo = new double[5];
            int temp_high = 32, temp_low = 25, temp_mid = 15, btD = 5;
            // Digital units get no degradation; others use 0.25.
            double degradationValue = IsDigital ? 0d : 0.25;
            double energy = 0, bandSpeed = 0, percentTimePerHour = 0;
            int dt_temp_sat, dt_temp_uhigh, dt_temp_ulow, dt_temp_low;
            double x, y, tC, tempBinCounter;
            double heatValue = 0;
            // 32 - 5 = 27, the span over which PartLoadFactor rises from x to 1; both the LT and
            // MT x, y pairs add up to 1.
            var tempdiff = temp_high - btD;
            x = isLt ? 0.8 : 0.6;
            y = isLt ? 0.2 : 0.4;
            dt_temp_sat = 51;
            dt_temp_uhigh = 44;
            dt_temp_ulow = 34;
            dt_temp_low = 24;

            // Demand per rating slot: full capacity at 32, scaled at 25 and 15, and x at 5, which
            // is what PartLoadFactor gives there.
            dxBin[0] = dc[0];
            dxBin[1] = dc[0] * PartLoadFactor(temp_low, x, y, btD, tempdiff);
            dxBin[2] = dc[0] * PartLoadFactor(temp_mid, x, y, btD, tempdiff);
            dxBin[3] = dc[0] * x;
            for (int i = 0; i <= 3; i++)
            {
                // A load factor below 1 means the unit has more capacity than demand at that
                // ambient.
                loadFactor[i] = dxBin[i] / dc[i];
            }
            copAtBinTwo[0] = COP[0];
            for (int i = 1; i <= 3; i++)
            {
                // Oversized slots lose COP by degradation * (1 - loadFactor): COP 2.0 at load
                // factor 0.8 becomes 2.0 * (1 - 0.25 * 0.2) = 1.9. Slot 0 is copied as is since
                // its demand equals its capacity.
                if (dc[i] > dxBin[i])
                {
                    copAtBinTwo[i] = COP[i] * (1 - degradationValue * (1 - loadFactor[i]));
                }
                else
                {
                    copAtBinTwo[i] = COP[i];
                }
            }
            // Bins -19 to 5 use weights 0 to 24 and the 5-degree COP; demand stays at x because of
            // the clamp.
            for (int i = 0; i <= 24; i++)
            {
                tC = (-19 + i);
                {
                    heatValue = PartLoadFactor(tC, x, y, btD, tempdiff) * dc[0] * HJ[i];
                    percentTimePerHour += heatValue;
                    energy = heatValue / copAtBinTwo[3];
                    bandSpeed += energy;
                }
            }
            // Bins 6 to 15 use weights 25 to 34 with COP linear from the 5-degree to the 15-degree
            // value; at i = 5 (10 degrees) the divisor is their midpoint.
            for (int i = 1; i <= 10; i++)
            {
                tC = ((-19 + i) + dt_temp_low);
                heatValue = PartLoadFactor(tC, x, y, btD, tempdiff) * dc[0] * HJ[i + dt_temp_low];
                percentTimePerHour += heatValue;
                tempBinCounter = dt_temp_ulow - dt_temp_low;
                energy = heatValue / (copAtBinTwo[3] - (i * (copAtBinTwo[3] - copAtBinTwo[2]) / tempBinCounter));
                bandSpeed += energy;
            }
            // Bins 16 to 25, weights 35 to 44, COP linear from the 15-degree to the 25-degree
            // value.
            for (int i = 1; i <= 10; i++)
            {
                tC = ((-19 + i) + dt_temp_ulow);
                heatValue = PartLoadFactor(tC, x, y, btD, tempdiff) * dc[0] * HJ[i + dt_temp_ulow];
                percentTimePerHour += heatValue;
                tempBinCounter = dt_temp_uhigh - dt_temp_ulow;
                energy = heatValue / (copAtBinTwo[2] - (i * (copAtBinTwo[2] - copAtBinTwo[1]) / tempBinCounter));
                bandSpeed += energy;
            }
            // Bins 26 to 32, weights 45 to 51, COP linear over 7 steps from the 25-degree to the
            // 32-degree value.
            for (int i = 1; i <= 7; i++)
            {
                tC = ((-19 + i) + dt_temp_uhigh);
                heatValue = PartLoadFactor(tC, x, y, btD, tempdiff) * dc[0] * HJ[i + dt_temp_uhigh];
                percentTimePerHour += heatValue;
                tempBinCounter = dt_temp_sat - dt_temp_uhigh;
                energy = heatValue / (copAtBinTwo[1] - (i * (copAtBinTwo[1] - copAtBinTwo[0]) / tempBinCounter));
                bandSpeed += energy;
            }
            // Bins 33 to 38, weights 52 to 57, at full demand and the 32-degree COP; the five
            // loops use each weight once.
            for (int i = 1; i <= 6; i++)
            {
                tC = ((-19 + i) + dt_temp_sat);
                heatValue = PartLoadFactor(tC, x, y, btD, tempdiff) * dc[0] * HJ[i + dt_temp_sat];
                percentTimePerHour += heatValue;
                energy = heatValue / (copAtBinTwo[0]);
                bandSpeed += energy;
            }
            Electricity = bandSpeed;
            DegradeCoeff = degradationValue;
            // The ratio is the harmonic mean of the bin COPs weighted by demand times weight.
            return percentTimePerHour / bandSpeed;
        }

        protected double CalcSEPR(bool isLt)
        {
            // Clears slots 0 to 3 so a step that fails leaves zeros there.
            for (int i = 0; i <= 3; i++)
            {
                COP[i] = 0.0;
                Capacity[i] = 0.0;
                Power[i] = 0.0;
            }
            Electricity = 0.0;
            EvapTemp = isLt ? -35 : -10;
            opConds.EvaporatingTemperature = isLt ? -35 : -10;
            opConds.SuctionGasReturnTemperature = 20.0;
            opConds.useSGR = true;
            Error = ErrorCode.NoError;
            double capacityLimit = isLt ? 2 : 5;
            // Runs once per call, after the evaporating and suction settings are set and before
            // the first unit.calculate.
            opConds.calculateCycle(unit.refrigerant);

            opConds.ambient = ambi[0];
            ErrorCode error = unit.calculate(opConds, ProductClass.CondUnit);
            if (error == ErrorCode.NoError)
            {
                Capacity[0] = unit.getValue(Params.Capacity);
                COP[0] = unit.getValue(Params.COP);
                Power[0] = unit.getValue(Params.Power);
                // Example: an LT unit with capacity 1.5 at 32 degrees sets UsesCOP, so only the 25
                // and 43 degree steps follow.
                UsesCOP = Capacity[0] < capacityLimit;
            }
            else
            {
                Error = error;
            }

            if (UsesCOP)
            {
                opConds.ambient = ambi[1];
                error = unit.calculate(opConds, ProductClass.CondUnit);
                if (error == ErrorCode.NoError)
                {
                    Capacity[1] = unit.getValue(Params.Capacity);
                    COP[1] = unit.getValue(Params.COP);
                    Power[1] = unit.getValue(Params.Power);
                }
                else
                {
                    Error = error;
                }
            }
            else
            {
                // The full path needs the 32-degree step to have succeeded; a failure at 25
                // records Error and stops here.
                if (Error == ErrorCode.NoError)
                {
                    opConds.ambient = ambi[1];
                    error = unit.calculate(opConds, ProductClass.CondUnit);
                    if (error == ErrorCode.NoError)
                    {
                        Capacity[1] = unit.getValue(Params.Capacity);
                        COP[1] = unit.getValue(Params.COP);
                        Power[1] = unit.getValue(Params.Power);

                        opConds.ambient = ambi[2];

                        error = unit.calculate(opConds, ProductClass.CondUnit);
                        // On failure the ambient is set to 16 and raised before each retry, so
                        // retries run at 17, 18 and upward until calculate succeeds.
                        if (error != ErrorCode.NoError)
                        {
                            opConds.ambient = ambi[2] + 1;
                            while (error != ErrorCode.NoError)
                            {
                                opConds.ambient += 1;
                                error = unit.calculate(opConds, ProductClass.CondUnit);
                            }
                            Ambient[2] = opConds.ambient;

                            Capacity[2] = unit.getValue(Params.Capacity);
                            COP[2] = unit.getValue(Params.COP);
                            Power[2] = unit.getValue(Params.Power);
                            // The reached ambient and its results also fill slot 3, so the
                            // 5-degree step is not attempted.
                            Ambient[3] = Ambient[2];
                            Capacity[3] = Capacity[2];
                            COP[3] = COP[2];
                            Power[3] = Power[2];
                        }
                        else
                        {
                            Capacity[2] = unit.getValue(Params.Capacity);
                            COP[2] = unit.getValue(Params.COP);
                            Power[2] = unit.getValue(Params.Power);

                            opConds.ambient = ambi[3];

                            error = unit.calculate(opConds, ProductClass.CondUnit);
                            // Same retry for 5 degrees, first at 7; slot 3 is read from whichever
                            // ambient succeeded.
                            if (error != ErrorCode.NoError)
                            {
                                opConds.ambient = ambi[3] + 1;
                                while (error != ErrorCode.NoError)
                                {
                                    opConds.ambient += 1;
                                    error = unit.calculate(opConds, ProductClass.CondUnit);
                                }
                                Ambient[3] = opConds.ambient;
                            }
                            Capacity[3] = unit.getValue(Params.Capacity);
                            COP[3] = unit.getValue(Params.COP);
                            Power[3] = unit.getValue(Params.Power);
                        }
                    }
                    else
                    {
                        Error = error;
                    }
                }
            }
            // Runs on every path; it never sets Error or changes the result, and slot 4 is filled
            // only when it succeeds.
            opConds.ambient = ambi[4];
            UseMaxAmbient = unit.calculate(opConds, ProductClass.CondUnit) == ErrorCode.NoError;
            if (UseMaxAmbient)
            {
                Capacity[4] = unit.getValue(Params.Capacity);
                COP[4] = unit.getValue(Params.COP);
                Power[4] = unit.getValue(Params.Power);
            }

            // Any recorded error returns -1 and leaves Sepr unchanged.
            if (Error != ErrorCode.NoError)
            {
                return -1.0;
            }
            else if (UsesCOP)
            {
                Sepr = COP[0];
                return Sepr;
            }
            else
            {
                Sepr = DoCalc(isLt, Capacity, COP);
                return Sepr;
            }
        }

        #endregion
    }    

    /// <summary>
    /// Low temperature variant: evaporating at -35, capacity limit 2, part-load pair 0.8 and 0.2.
    /// </summary>
    public class SeprCalculationLt : SeprCalculation
    {
        #region Constructors

        public SeprCalculationLt(CondensingUnit condUnit) : base(condUnit) { }

        #endregion

        #region Methods

        public double CalcSEPR()
        {
            return base.CalcSEPR(true);
        }
        #endregion
    }

    /// <summary>
    /// Medium temperature variant: evaporating at -10, capacity limit 5, part-load pair 0.6 and
    /// 0.4.
    /// </summary>
    public class SeprCalculationMt : SeprCalculation
    {
        #region Constructors

        public SeprCalculationMt(CondensingUnit condUnit) : base(condUnit) { }

        #endregion

        #region Methods

        public double CalcSEPR()
        {
            return base.CalcSEPR(false);
        }
        #endregion
    }

}
