/*
 * Scales capacity and power with speed using a flat coefficient array. Index 0 holds the capacity
 * factor and 10 the power factor. Indexes 1 to 9 and 11 to 19 hold their polynomial coefficients,
 * and 20 to 28 and 30 to 38 fill the mass-flow and current sets. An array shorter than 40 leaves
 * everything zero, so the adjust methods then return 0.
 */
namespace SelectBusiness.SelectObjects
{
    public class InverterObject
    {
        private double capFactor;
        private double powerFactor;
        private double[] capacity;
        private double[] power;
        private double[] massFlow;
        private double[] current;

        public InverterObject(double[] coefficients)
        {

            capacity = new double[9];
            power = new double[9];
            massFlow = new double[9];
            current = new double[9];

            if (coefficients.Length > 39)
            {
                capFactor=coefficients[0];
                powerFactor=coefficients[10];
                for (int i = 1; i<10; i++)
                {
                    capacity[i - 1] = coefficients[i];
                    power[i - 1] = coefficients[10 + i];
                }
                for (int i=0; i<9;i++)
                {
                    massFlow[i] = coefficients[20 + i];
                    current[i]=coefficients[30 + i];
                }
            }
        }

        /// <summary>
        /// rpm / 30 gives the speed x used in the quadratic, which uses only the first three
        /// coefficients. At 1500 rpm x is 50, so x / 50 is 1 and the result is cappy times
        /// capFactor times the quadratic evaluated at 50.
        /// </summary>
        public double  adjustCapacity(double cappy, double rpm)
        {
            double x = rpm / 30.0;
            double y = capacity[2]*x*x+capacity[1]*x+capacity[0];
            cappy = cappy * (x / 50.0)*capFactor*y;
            return cappy;
        }

        public double adjustPower(double pel, double rpm)
        {
            double x = rpm / 30.0;
            double y = power[2] * x * x + power[1] * x + power[0];
            pel = pel * (x / 50.0) * powerFactor * y;
            return pel;
        }
        /// <summary>
        /// Linear in pel, using the first two current coefficients; rpm does not enter the result.
        /// </summary>
        public double adJustCurrent(double pel, double rpm)
        {
            double a = current[0];
            double b = current[1];
            return a*pel + b;
        }
   
    }
}
