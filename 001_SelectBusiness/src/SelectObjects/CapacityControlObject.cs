/*
 * Adjusts base capacity, power, mass flow and current values according to the capacity control
 * method chosen at construction. The constructor splits a flat coefficient array into four
 * ten-term sets and maps the integer kind to a CapControlMethod. Each getter then takes a base
 * value plus operating inputs and returns it corrected. Methods 1, 2 and 4 add a speed polynomial
 * with te and tc terms, method 3 scales by a speed factor and method 101 scales by load. Any
 * combination a getter does not handle returns the base value unchanged.
 */
namespace SelectBusiness.SelectObjects
{
    public class CapacityControlObject
    {
        /// <summary>
        /// Each array holds ten coefficients copied from one block of ten in the constructor's
        /// array.
        /// </summary>
        private double[] capacity;
        private double[] power;
        private double[] massFlow;
        private double[] current;

        public CapacityControlObject(int kind, double[] coefficients)
        {
            this.capacity = new double[10];
            this.power =  new double[10];
            this.massFlow =  new double[10];
            this.current =  new double[10];
            // Only arrays of at least 40 values are copied: entries 0-9 go to capacity, 10-19 to
            // power, 20-29 to massFlow and 30-39 to current, and anything further is ignored. A
            // shorter array leaves every coefficient zero, so methods 1, 2 and 4 add nothing while
            // method 3 scales to zero.
            if (coefficients.Length > 40 - 1)
            {
                for (int index = 0; index < 10; index++)
                {
                    this.capacity [index] = coefficients [index];
                    this.power [index] = coefficients [10 + index];
                    this.massFlow [index] = coefficients [20 + index];
                    this.current [index] = coefficients [30 + index];
                }
            }
            // Any kind other than 1-4, 101 or 102 stays noCapControl. Under it, and under
            // method102, which no getter tests for, every getter returns its input unchanged and
            // getCurrentFromPower returns 0.
            this.CapControlKind = CapControlMethod.noCapControl;
            switch (kind)
            {
                case 1:
                    this.CapControlKind = CapControlMethod.method1;
                    break;
                case 2:
                    this.CapControlKind = CapControlMethod.method2;
                    break;
                case 3:
                    this.CapControlKind = CapControlMethod.method3;
                    break;
                case 4:
                    this.CapControlKind = CapControlMethod.method4;
                    break;
                case 101:
                    this.CapControlKind = CapControlMethod.method101;
                    break;
                case 102:
                    this.CapControlKind = CapControlMethod.method102;
                    break;
            }
        }

        public CapControlMethod CapControlKind { get; set; }

        public double getCapacity(double cappy, double speed, double load, double te, double tc)
        {
            // Only method 1 multiplies speed by 60, so a speed of 50 enters the polynomial below
            // as 3000.
            if (this.CapControlKind == CapControlMethod.method1)
                speed = speed * 60;


            if ((this.CapControlKind == CapControlMethod.method1) || (this.CapControlKind == CapControlMethod.method2) || (this.CapControlKind == CapControlMethod.method4))
            {
                // The correction is speed times a quadratic in te and tc, plus speed squared times
                // a term linear in te, tc and speed. Example: method 2, speed 50, only capacity[0]
                // = 0.1 nonzero gives 50 × 0.1 = 5, so 100 becomes 105.
                double addition = speed * (this.capacity[0] + this.capacity[1] * te + this.capacity[2] * tc + this.capacity[3] * te * te + this.capacity[4] * te * tc + this.capacity[5] * tc * tc + (speed * (this.capacity[6] + this.capacity[7] * te + this.capacity[8] * tc + this.capacity[9] * speed)));
                cappy += addition;
            }
            else if (this.CapControlKind == CapControlMethod.method3)
            {
                // Method 3 only scales: speed/50 × capacity[0] × a quadratic in speed. With
                // capacity[0] = capacity[1] = 1, the other terms 0 and speed 25, cappy is halved.
                double factor = this.capacity[3] * speed * speed + this.capacity[2] * speed + this.capacity[1];
                cappy = cappy * (speed / 50.0) * this.capacity[0] * factor;
            }
            else if (this.CapControlKind == CapControlMethod.method101)
            {
                // Load counts as a percentage only from 10 to 100 inclusive. A load of 60 gives
                // 0.6 × cappy, while 5 or 120 give 0.
                if ((load >= 10.0) && (load <= 100.0))
                    cappy = cappy * (load / 100.0);
                else
                    cappy = 0;
            }
            return cappy;
        }

        public double getPower(double pel, double speed, double load, double te, double tc)
        {
            if (this.CapControlKind == CapControlMethod.method1)
                speed = speed * 60;

            if ((this.CapControlKind == CapControlMethod.method1) || (this.CapControlKind == CapControlMethod.method2) || (this.CapControlKind == CapControlMethod.method4))
            {
                double addition = speed * (this.power[0] + this.power[1] * te + this.power[2] * tc + this.power[3] * te * te + this.power[4] * te * tc + this.power[5] * tc * tc + (speed * (this.power[6] + this.power[7] * te + this.power[8] * tc + this.power[9] * speed)));
                pel = addition + pel;
            }
            else if (this.CapControlKind == CapControlMethod.method3)
            {
                double factor = this.power[3] * speed * speed + this.power[2] * speed + this.power[1];
                pel = pel * (speed / 50.0) * this.power[0] * factor;
            }
            else if (this.CapControlKind == CapControlMethod.method101)
            {
                // There is no load range check here. With power[0] = 0.8, power[1] = 0.2 and load
                // 50 the factor is 0.6.
                double factor = this.power[0] * load / 100.0 + this.power[1];
                pel *= factor;

            }
            return pel;
        }

        public double getMassFlow(double mFlow, double speed, double load, double te, double tc)
        {
            if (this.CapControlKind == CapControlMethod.method1)
                speed = speed * 60;


            // Methods 3 and 101 leave mFlow unchanged.
            if ((this.CapControlKind == CapControlMethod.method1) || (this.CapControlKind == CapControlMethod.method2) || (this.CapControlKind == CapControlMethod.method4))
            {
                double addition = speed * (this.massFlow[0] + this.massFlow[1] * te + this.massFlow[2] * tc + this.massFlow[3] * te * te + this.massFlow[4] * te * tc + this.massFlow[5] * tc * tc + (speed * (this.massFlow[6] + this.massFlow[7] * te + this.massFlow[8] * tc + this.massFlow[9] * speed)));
                mFlow = mFlow + addition;
            }
            return mFlow;
        }

        public double getCurrent(double cur, double speed, double load, double te, double tc)
        {
            if (this.CapControlKind == CapControlMethod.method1)
                speed = speed * 60;

           // Only methods 1 and 2 correct current, so method 4 leaves cur unchanged here.
           if ((this.CapControlKind == CapControlMethod.method1) || (this.CapControlKind == CapControlMethod.method2))
           {
                double addition = speed * (this.current[0] + this.current[1] * te + this.current[2] * tc + this.current[3] * te * te + this.current[4] * te * tc + this.current[5] * tc * tc + (speed * (this.current[6] + this.current[7] * te + this.current[8] * tc + this.current[9] * speed)));
                cur = cur + addition;
            }
            return cur;
        }

        public double getTLMassFlow(double mf, double speed, double te, double pc)
        {
            // This is the getMassFlow polynomial with pc in place of tc, applied only for methods
            // 1 and 2. getTLPower does the same with the power coefficients.
            if ((this.CapControlKind == CapControlMethod.method1) || (this.CapControlKind == CapControlMethod.method2))
            {
                if (this.CapControlKind == CapControlMethod.method1)
                    speed = speed * 60;

                double addition = speed * (this.massFlow[0] + this.massFlow[1] * te + this.massFlow[2] * pc + this.massFlow[3] * te * te + this.massFlow[4] * te * pc + this.massFlow[5] * pc * pc + (speed * (this.massFlow[6] + this.massFlow[7] * te + this.massFlow[8] * pc + this.massFlow[9] * speed)));
                return mf + addition;
            }
            return mf;
        }

        public double getTLPower(double pel, double speed, double te, double pc)
        {
            if ((this.CapControlKind == CapControlMethod.method1) || (this.CapControlKind == CapControlMethod.method2))
            {
                if (this.CapControlKind == CapControlMethod.method1)
                    speed = speed * 60;

                double addition = speed * (this.power[0] + this.power[1] * te + this.power[2] * pc + this.power[3] * te * te + this.power[4] * te * pc + this.power[5] * pc * pc + (speed * (this.power[6] + this.power[7] * te + this.power[8] * pc + this.power[9] * speed)));
                return pel + addition;
            }
            return pel;
        }

        /// <summary>
        /// Uses no base value. Method 3 returns current[0]·pel + current[1], method 4 a cubic in
        /// pel in Horner form, and other methods return 0. For example, method 3 with current[0] =
        /// 2, current[1] = 1 and pel 3 gives 7.
        /// </summary>
        public double getCurrentFromPower(double pel)
        {
 
            if ((this.CapControlKind == CapControlMethod.method3))
            {
                double Isub = current[0] * pel + current[1];
                return Isub;
            }
            else if ((this.CapControlKind == CapControlMethod.method4))
            {
                double Isub = ((current[0] * pel + current[1]) * pel + current[2]) * pel + current[3];
                return Isub;
            }
            else
            {
                return 0;
            }
        }
    }
}
