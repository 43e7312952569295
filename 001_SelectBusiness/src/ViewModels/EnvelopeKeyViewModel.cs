/*
 * Carries what an envelope key display shows for one compressor: display flags, the Evap and Cond
 * values, optional max power line text, and a list of key items.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
	public class EnvelopeKeyViewModel : ViewModelBase
	{
		public string CompressorName { get; set; }

		public bool HasMaximalKey { get; set; }

		public bool MaximalKeyIsDashed { get; set; }

		public bool IsCondensingUnit { get; set; }

		public bool IsTranscrit { get; set; }

		public double Evap { get; set; }

		public double Cond { get; set; }

		public List<EnvelopeKeyItemViewModel> EnvelopeKeys { get; set; }
		
		public bool HasMaxPowerLine { get; set; }
		
		public string MaxPowerLineKey { get; set; }

		public bool ConditionsInsideEnvelope { get; set; }

		public EnvelopeKeyViewModel()
		{
			// The list starts empty so items can be added without a null check, while the strings
			// start null.
			EnvelopeKeys = new List<EnvelopeKeyItemViewModel>();
		}
	}
}
