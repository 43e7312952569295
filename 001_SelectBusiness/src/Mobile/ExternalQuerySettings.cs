/*
 * Holds the inputs of an external query as plain settable values: three selection indices, the
 * power frequency, evaporating and condensing conditions, gas return and liquid temperatures,
 * superheat and subcooling, and four boolean flags.
 */
namespace SelectBusiness.Mobile
{
    public class ExternalQuerySettings
    {
        public int BaseModelIndex { get; set; }
        public int RefrigerantIndex { get; set; }
        public int PowerSupplyIndex { get; set; }
        public int PowerFrequency { get; set; }
        public double EvaporatingTemperature { get; set; }
        public double EvaporatingPressure { get; set; }
        public double CondensingPressure { get; set; }
        public double CondensingTemperature { get; set; }
        public double SuctionGasReturnTemperature { get; set; }
        public double Superheat { get; set; }
        public double Subcooling { get; set; }
        public double LiquidTemperature { get; set; }
        /// <summary>
        /// These flags are stored beside the numeric values, and nothing in this class ties a flag
        /// to its value.
        /// </summary>
        public bool useEvapTemp { get; set; }
        public bool useCondTemp { get; set; }
        public bool useSGR { get; set; }
        public bool useLiq { get; set; }
    }
}
