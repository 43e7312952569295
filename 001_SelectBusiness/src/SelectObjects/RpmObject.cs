/*
 * Evaluates four fitted polynomials in rpm, te and tc from one coefficient array, split into four
 * blocks of ten for capacity, power, mass flow and current. Every getter applies the same ten-term
 * form to its own block, so changing the formula means changing all four alike.
 */
namespace SelectBusiness.SelectObjects
{
    public class RpmObject
    {
        private double[] capacity;
        private double[] power;
        private double[] massFlow;
        private double[] current;

        /// <summary>
        /// Coefficient i goes to capacity, i+10 to power, i+20 to mass flow and i+30 to current.
        /// With 39 or fewer values the arrays stay all zero and every getter returns 0. Values past
        /// index 39 are ignored.
        /// </summary>
        public RpmObject(double[] coefficients)
        {
            this.capacity = new double[10];
            this.power = new double[10];
            this.massFlow = new double[10];
            this.current = new double[10];

            if (coefficients.Length > 39)
            {
                for (int i = 0; i < 10; i++)
                {
                    this.capacity[i] = coefficients[i + 0];
                    this.power[i] = coefficients[i + 10];
                    this.massFlow[i] = coefficients[i + 20];
                    this.current[i] = coefficients[i + 30];
                }
            }
        }
    
        /// <summary>
        /// Computes rpm*(c0 + c1*te + c2*tc + c3*te² + c4*te*tc + c5*tc² + rpm*(c6 + c7*te + c8*tc
        /// + c9*rpm)). For example, with only c0 = 2 set and rpm = 3, the result is 6. An rpm of
        /// zero always yields zero.
        /// </summary>
        public double getCapacity(double rpm, double te, double tc)
        {
            return rpm * (this.capacity[0] + (this.capacity[1] * te) + (this.capacity[2] * tc) + (this.capacity[3] * te * te) + (this.capacity[4] * te * tc) + (this.capacity[5] * tc * tc) + (rpm * (this.capacity[6] + (this.capacity[7] * te) + (this.capacity[8] * tc) + (this.capacity[9] * rpm))));
        }

        /// <summary>
        /// Same form as getCapacity, using coefficients 10 to 19.
        /// </summary>
        public double getPower(double rpm, double te, double tc)
        {
            return rpm * (this.power[0] + (this.power[1] * te) + (this.power[2] * tc) + (this.power[3] * te * te) + (this.power[4] * te * tc) + (this.power[5] * tc * tc) + (rpm * (this.power[6] + (this.power[7] * te) + (this.power[8] * tc) + (this.power[9] * rpm))));
        }

        /// <summary>
        /// Same form as getCapacity, using coefficients 20 to 29.
        /// </summary>
        public double getMassflow(double rpm, double te, double tc)
        {
            return rpm * (this.massFlow[0] + (this.massFlow[1] * te) + (this.massFlow[2] * tc) + (this.massFlow[3] * te * te) + (this.massFlow[4] * te * tc) + (this.massFlow[5] * tc * tc) + (rpm * (this.massFlow[6] + (this.massFlow[7] * te) + (this.massFlow[8] * tc) + (this.massFlow[9] * rpm))));
        }

        /// <summary>
        /// Same form as getCapacity, using coefficients 30 to 39.
        /// </summary>
        public double getCurrent(double rpm, double te, double tc)
        {
            return rpm * (this.current[0] + (this.current[1] * te) + (this.current[2] * tc) + (this.current[3] * te * te) + (this.current[4] * te * tc) + (this.current[5] * tc * tc) + (rpm * (this.current[6] + (this.current[7] * te) + (this.current[8] * tc) + (this.current[9] * rpm))));
        }
    }
}
