/*
 * Holds the conditions and model details that go with a table of polynomial coefficient rows,
 * including speed, load and digital settings.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels {
    public class PolynomialsViewModel : ViewModelBase {
        public string RefrigerantName { get; set; }
        public string ModelName { get; set; }
        public double LiquidSubcooling { get; set; }
        public double Voltage { get; set; }
        public string PowerSupplyName { get; set; }
        public double SuctionReturnTemp { get; set; }
        public double SuctionSuperheat { get; set; }
        public bool UseSGR { get; set; }
        public int Speed { get; set; }
        public bool IsVariableSpeed { get; set; }
        public int PercentLoaded { get; set; }
        public bool IsDigital { get; set; }
        /// <summary>
        /// X, S and D are kept as plain strings; the constructor leaves them null, as it does both
        /// unit strings.
        /// </summary>
        public string X { get; set; }
        public string S { get; set; }
        public string D { get; set; }
        public string TemperatureUnit { get; set; }
        public string TempDiffUnit { get; set; }
        public List<PolynomialsRowViewModel> CoefficientRows { get; set; }

        /// <summary>
        /// Sets the three names to empty strings and creates an empty row list, so these are never
        /// null after construction.
        /// </summary>
        public PolynomialsViewModel() {
            RefrigerantName = string.Empty;
            ModelName = string.Empty;
            PowerSupplyName = string.Empty;
            CoefficientRows = new List<PolynomialsRowViewModel>();
        }
    }
}
