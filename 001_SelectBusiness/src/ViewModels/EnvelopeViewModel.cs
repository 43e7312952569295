/*
 * Drawing settings for one operating envelope: colours, the minimum and maximum point lists, and
 * the dashed, hatched and ignore flags.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SelectBusiness.ViewModels
{
    public class EnvelopeViewModel : ViewModelBase
    {
        public Color MainColour { get; set; }
        public Color ColourForTopAndBottomLines { get; set; }
        public Color EvapColour { get; set; }
        public List<PointF> EnvMin { get; set; }
        public List<PointF> EnvMax { get; set; }
        public bool DrawDashed { get; set; }
        public bool FillHatched { get; set; }
        public bool IgnoreEnvMax { get; set; }
        public int EnvelopeIndex { get; set; }






        /// <summary>
        /// Colours default to light grey and the point lists start empty. EnvelopeIndex starts at
        /// -1 until one is assigned.
        /// </summary>
        public EnvelopeViewModel()
        {
            MainColour = Color.LightGray;
            ColourForTopAndBottomLines = Color.LightGray;
            EvapColour = Color.LightGray;
            EnvMin = new List<PointF>();
            EnvMax = new List<PointF>();
            EnvelopeIndex = -1;
        }

    }
}
