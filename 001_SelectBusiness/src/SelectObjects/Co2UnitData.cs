/*
 * Holds a liquid receiver pressure, a minimum and maximum speed, and first-degree and constant
 * coefficients at each speed, with no logic of its own.
 */
namespace SelectBusiness.SelectObjects {
	public class Co2UnitData {

        public double LiqReceiverPressure { get; set; }
        public int FunctionMinSpeed { get; set; }
        public int FunctionMaxSpeed { get; set; }
        public double DeltaTMinSpeedFirstDegreeTermCoeff { get; set; }
        public double DeltaTMaxSpeedFirstDegreeTermCoeff { get; set; }
        public double DeltaTMinSpeedConstantTerm { get; set; }
        public double DeltaTMaxSpeedConstantTerm { get; set; }
    }
}
