/*
 * Holds one entry of an envelope key: its index, colour, label and cross-hatch flag.
 */
using System.Drawing;

namespace SelectBusiness.ViewModels
{
    public class EnvelopeKeyItemViewModel:ViewModelBase
    {
        public int EnvelopeIndex { get; set; }
        public Color KeyColour { get; set; }
        public string KeyName { get; set; }
        public bool IsCrossHatched { get; set; }
    }
}
