/*
 * Holds a WPF color with an integer range start, three channel range ratios and X, Y and Z
 * offsets, all independently settable with no validation.
 */
using System.Windows.Media;
namespace DevExpress.Xpf.Editors {
	public class ColorChooserColorInfo {
		public Color Color { get; set; }
		public int RangeStart { get; set; }
		public double MaxChannelRangeRatio { get; set; }
		public double MiddleChannelRangeRatio { get; set; }
		public double MinChannelRangeRatio { get; set; }
		public double ZOffset { get; set; }
		public double XOffset { get; set; }
		public double YOffset { get; set; }
	}
}
