/*
 * Models a heat pump built on one Compressor. For a given ambient and water flow temperature, it
 * steps the evaporator temperature difference from deltaA toward deltaB. At each step it asks the
 * compressor for the speed that delivers the cooling capacity interpolated for that difference. It
 * keeps the heating points just below, and at or above, the required heating capacity, and
 * calculate interpolates between them. willRun only checks that some difference can be matched.
 * setDeltaT and setIncrements must be called first, and both searches write into the OpConditions
 * they are given.
 */
using System;

namespace SelectBusiness.SelectObjects
{
    public class HeatPump : BaseModel
    {
        private Compressor comp;

        private double deltaA;  // delta at point A   (internal heating capacity)
        private double deltaB;
        private double capA;
        private double capB;
        /// <summary>
        /// Step sizes for the delta and speed searches. calculate replaces values below 0.01 with
        /// 0.1 and 0.01 respectively.
        /// </summary>
        private double deltaStep;
        /// <summary>
        /// Added to the water flow temperature to give the condensing temperature.
        /// </summary>
        private double condTD;
        private double capRed;
        private double powRed;
        private double below;   
        private double above;
        private double speedStep;

        /// <summary>
        /// Refrigerant and power supply are taken from the compressor, so the cycle calculation and
        /// getVNom use the compressor's values.
        /// </summary>
        public HeatPump(string name, int ID, Compressor aComp)
        {
            modelName = name;
            index = ID;
            comp = aComp;
            refrigerant = comp.refrigerant;
            powerSupply = comp.powerSupply;
        }

        public void setDeltaT(double deltaAtA, double deltaAtB, double capacityAtA, double capacityAtB, double condensingTD)
        {
            deltaA = deltaAtA;  // delta at point A   (internal heating capacity)
            deltaB = deltaAtB;
            capA = capacityAtA;
            capB = capacityAtB;
            condTD = condensingTD;
        }

        public void setDefrost(double capacityReduction, double powerReduction, double belowEvap, double aboveAirOn)
        {
            capRed = capacityReduction;
            powRed = powerReduction;
            below = belowEvap;   
            above = aboveAirOn;
        }

        public void setIncrements(double stepForSpeed, double stepForDelta)
        {
            speedStep = stepForSpeed;
            deltaStep = stepForDelta;
        }

        public override ErrorCode calculate(OpConditions opConditions, ProductClass mode)
        {
            ErrorCode ret = ErrorCode.NoError;

            // All outputs are zeroed first, so a search that finds nothing leaves zero results
            // alongside the NoApplication code.
            this.setValue(Params.Capacity, 0.0);
            this.setValue(Params.Power, 0.0);
            this.setValue(Params.HeatingCapacity, 0.0);
            this.setValue(Params.HeatRejection, 0.0);
            this.setValue(Params.HeatingCOP, 0.0);
            this.setValue(Params.MassFlow, 0.0);
            this.setValue(Params.COP, 0.0);
            this.setValue(Params.Current, 0.0);
            this.setValue(Params.VolEfficiency, 0.0);
            this.setValue(Params.IsenEfficiency, 0.0);

            // Guards against steps that are too small, which would make the loops run for a very
            // long time.
            if (deltaStep < 0.01)
                deltaStep = 0.1;
            if (speedStep < 0.01)
                speedStep = 0.01;

            opConditions.CondensingTemperature = opConditions.waterFlowTemp + condTD;

            double delta = deltaA;
            double bestDelta = 0.0;
            double altDelta = 0.0;
            double bestHeat = 0.0;
            double altHeat = 0.0;
            double bestSpeed = 0.0;
            double bestPower = 0.0;
            double altPower = 0.0;
            double altSpeed = 0.0;
            double bestCurrent = 0.0;
            double bestCap = 0.0;
            double altCurrent = 0.0;
            double altCap = 0.0;
           
            // The required heating capacity is saved here because opConditions.reqCap is
            // overwritten with the cooling target in the loop and is not restored. Callers
            // therefore see it changed after the call.
            double reqCap = opConditions.reqCap;
            int iteration = 0;
            bool notFound = true;

            // Runs until the first delta whose heating reaches reqCap, or until delta passes
            // deltaB.
            while (delta <= deltaB && notFound != false)
            {
                iteration++;

                // A larger delta lowers the evaporating temperature. SpeedHz is reset to 50 on the
                // conditions and the cycle is recalculated for the new evaporating temperature.
                double evapTemp = opConditions.ambient - delta;
                double reqCoolCap = this.coolingCap(delta);

                opConditions.EvaporatingTemperature = evapTemp;

                opConditions.SpeedHz = 50.0;
                opConditions.calculateCycle(this.refrigerant);

                opConditions.matchRequirement = true;
                opConditions.reqCap = reqCoolCap;


                if (comp.calculateSpeed(opConditions, ProductClass.Compressor, reqCoolCap, speedStep) < ErrorCode.NoData)
                {
                    double heat = comp.getValue(Params.HeatingCapacity);
                    double cool = comp.getValue(Params.Capacity);

                    // A point counts only if the compressor's cooling capacity lands within 0.5 of
                    // the target. Results from a speed search that stopped short of the target are
                    // therefore dropped.
                    bool k = Math.Abs(cool - reqCoolCap) < 0.5;
                    if (k)
                    {
                        // Points below reqCap keep the highest heating value found, stored in
                        // altHeat and the best* values. The first point at or above reqCap goes
                        // into bestHeat and the alt* values, and ends the loop.
                        if (heat < reqCap)
                        {
                            if (heat > altHeat)
                            {
                                bestDelta = delta;
                                altHeat = heat;
                                bestSpeed = comp.RequiredHzSpeed;
                                bestPower = comp.getValue(Params.Power);
                                bestCurrent = comp.getValue(Params.Current);
                                bestCap = comp.getValue(Params.Capacity);
                            }
                        }
                        else if (bestHeat == 0.0 || bestHeat > heat)
                        {
                            altDelta = delta;
                            bestHeat = heat;
                            altSpeed = comp.RequiredHzSpeed;
                            altPower = comp.getValue(Params.Power);
                            altCurrent = comp.getValue(Params.Current);
                            altCap = comp.getValue(Params.Capacity);
                            notFound = false;
                        }

                    }
                }
                delta += deltaStep;
            }

            // A delta of 0.0 marks that nothing was recorded, so a real delta of exactly 0.0
            // cannot be told apart from no point. Cases: no point gives NoApplication; only the
            // point at or above reqCap gives LowSpeed; only points below gives HighSpeed; both
            // give an interpolated result.
            if (bestDelta == 0.0 && altDelta == 0.0)
            {
                this.performanceValues.setValue(0.0, Params.HeatingCapacity);
                this.performanceValues.setValue(0.0, Params.Power);
                this.performanceValues.setValue(0.0, Params.Current);
                this.performanceValues.setValue(0.0, Params.Capacity);
                ret = ErrorCode.NoApplication;
            }
            else if (bestDelta == 0.0)
            {
                this.performanceValues.setValue(bestHeat, Params.HeatingCapacity);
                this.performanceValues.setValue(altPower, Params.Power);
                this.performanceValues.setValue(altCurrent, Params.Current);
                this.performanceValues.setValue(altCap, Params.Capacity);
                this.RequiredHzSpeed = (int)Math.Round(altSpeed);
                ret = ErrorCode.LowSpeed;
            }
            else if (altDelta == 0.0)
            {
                this.performanceValues.setValue(altHeat, Params.HeatingCapacity);
                this.performanceValues.setValue(bestPower, Params.Power);
                this.performanceValues.setValue(bestCurrent, Params.Current);
                this.performanceValues.setValue(bestCap, Params.Capacity);
                this.RequiredHzSpeed = (int)Math.Round(bestSpeed);
                ret = ErrorCode.HighSpeed;
            }
            else if (bestHeat != altHeat)
            {
                // Linear interpolation on heating. With altHeat 8, bestHeat 12 and reqCap 9, the
                // ratio is 0.25, so power is bestPower plus a quarter of the way to altPower, and
                // heating is reported as exactly reqCap.
                double ratio = (reqCap - altHeat) / (bestHeat - altHeat);

                this.performanceValues.setValue(reqCap, Params.HeatingCapacity);
                this.performanceValues.setValue(bestPower + ratio * (altPower - bestPower), Params.Power);
                this.performanceValues.setValue(bestCurrent + ratio * (altCurrent - bestCurrent), Params.Current);
                this.performanceValues.setValue(bestCap + ratio * (altCap - bestCap), Params.Capacity);
                // Speeds are rounded to whole Hz before being stored.
                this.RequiredHzSpeed = (int)Math.Round(bestSpeed + ratio * (altSpeed - bestSpeed));
            }
            else
            {
                this.performanceValues.setValue(bestHeat, Params.HeatingCapacity);
                this.performanceValues.setValue(altPower, Params.Power);
                this.performanceValues.setValue(altCurrent, Params.Current);
                this.performanceValues.setValue(altCap, Params.Capacity);
                this.RequiredHzSpeed = (int)Math.Round(altSpeed);
            }

            // COP values are derived only when power is non-zero, which avoids dividing by zero;
            // otherwise they stay at the zeros set at the start.
            if (getValue(Params.Power) != 0)
            {
                setValue(Params.HeatingCOP, this.getValue(Params.HeatingCapacity) / this.getValue(Params.Power));
                setValue(Params.COP, this.getValue(Params.Capacity) / this.getValue(Params.Power));
            }

            return ret;
        }

        public override double getVSpeed()
        {
            return this.comp.getVSpeed();
        }

        /// <summary>
        /// Returns true at the first delta, from deltaA up to but not including deltaB, where the
        /// compressor meets the interpolated cooling target within 0.5. Like calculate, it changes
        /// the conditions passed in, but it leaves SpeedHz as it is.
        /// </summary>
        public Boolean willRun(OpConditions opConditions)
        {
            for (double delta = deltaA; delta < deltaB; delta += deltaStep)
            {
                opConditions.EvaporatingTemperature = opConditions.ambient - delta;
                opConditions.CondensingTemperature = opConditions.waterFlowTemp + condTD;
                double reqCoolCap = this.coolingCap(delta);
                opConditions.calculateCycle(this.refrigerant);
                opConditions.matchRequirement = true;
                opConditions.reqCap = reqCoolCap;

                if (comp.calculateSpeed(opConditions, ProductClass.Compressor, reqCoolCap, speedStep) < ErrorCode.NoData)
                {
                    double cool = comp.getValue(Params.Capacity);
                    bool k = Math.Abs(cool - reqCoolCap) < 0.5;

                    if (k)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// A straight line from capA at deltaA to capB at deltaB, and zero outside that range. For
        /// example, deltaA 5, deltaB 10, capA 4 and capB 6 give 5 at delta 7.5.
        /// </summary>
        private double coolingCap(double delta)
        {
            if (delta >= deltaA && delta <= deltaB)
                return capA + (delta - deltaA) * (capB - capA) / (deltaB - deltaA);
            else
                return 0.0;
        }
    }
}
