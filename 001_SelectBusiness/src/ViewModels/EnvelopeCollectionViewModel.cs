/*
 * Carries operating points, axis limits, optional max pressure and max power lines, and three
 * lists of envelopes drawn hatched, dashed or plain.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels {
    public class EnvelopeCollectionViewModel : ViewModelBase {
        public double Evap { get; set; }
        public double Cond { get; set; }
        public double EvapMax { get; set; }
        public double EvapMin { get; set; }
        public double CondMax { get; set; }
        public double CondMin { get; set; }
        public bool CondIsBar { get; set; }
        /// <summary>
        /// Each Has flag pairs with the value after it; the value is 0 until set.
        /// </summary>
        public bool HasMaxPressureLine { get; set; }
        public double MaxPressureLineValue { get; set; }
        public bool HasMaxPowerLine { get; set; }
        public double MaxPowerLineValue { get; set; }
        public List<EnvelopeViewModel> HatchedEnvelopes { get; set; }
        public List<EnvelopeViewModel> DashedEnvelopes { get; set; }
        public List<EnvelopeViewModel> Envelopes { get; set; }
        public bool ConditionsInsideEnvelope { get; set; }

        /// <summary>
        /// Starts the three envelope lists empty, never null; the numbers and flags keep their
        /// defaults of 0 and false.
        /// </summary>
        public EnvelopeCollectionViewModel() {
            DashedEnvelopes = new List<EnvelopeViewModel>();
            Envelopes = new List<EnvelopeViewModel>();
            HatchedEnvelopes = new List<EnvelopeViewModel>();
        }
    }
}
