/*
 * Turns a colour string into a slightly darker or lighter colour string for gradient stops. The
 * Darken property chooses the direction, and ConvertBack ignores its input and returns a fixed
 * opaque white value.
 */
using System;

using System.Windows.Data;
using System.Windows.Media;

namespace SelectDesktop.ValueConverters
{
    public class GradientBrushConverter: IValueConverter
    {
        public bool Darken { get; set; }

        public object Convert(object value, Type targetType, object parameter, 
            System.Globalization.CultureInfo culture)
        {
            string s = (string)value;
            Color myColor = (Color)ColorConverter.ConvertFromString(s);
            byte r = 0;
            byte g = 0;
            byte b = 0;

            int baseRed = myColor.R;
            int baseGreen = myColor.G;
            int baseBlue = myColor.B;

            // Clamping each channel to 10..245 keeps the ±10 shift inside the byte range, so the
            // casts below never wrap.
            if (baseRed > 245) baseRed = 245;
            if (baseGreen > 245) baseGreen = 245;
            if (baseBlue > 245) baseBlue = 245;

            if (baseRed < 10) baseRed = 10;
            if (baseGreen < 10) baseGreen = 10;
            if (baseBlue < 10) baseBlue = 10;

            if (Darken)
            {
                // The local named b holds the green value and g holds the blue value. Because
                // FromArgb receives them in the order r, b, g, each channel still ends up in its
                // own slot.
                r = (byte)(baseRed - 10);
                b = (byte)(baseGreen - 10);
                g = (byte)(baseBlue - 10);
            }
            else
            {
                r = (byte)(baseRed + 10);
                b = (byte)(baseGreen + 10);
                g = (byte)(baseBlue + 10);
            }
            // Alpha is always opaque. Example: "#FF0080F8" clamps to 10,128,245, which becomes
            // 0,118,235 when darkening or 20,138,255 when lightening.
            var newColor = Color.FromArgb(255, r, b, g);

            var cc = new ColorConverter();
            // The result is a colour string again, so the output can feed another string-based
            // converter or binding.
            return cc.ConvertToString(newColor);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return "#ffffffff";
        }
    }
}
