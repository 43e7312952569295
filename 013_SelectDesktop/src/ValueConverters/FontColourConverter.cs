/*
 * Picks a readable text colour for a background given as a colour string.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace SelectDesktop.ValueConverters
{
    public class FontColourConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, 
            System.Globalization.CultureInfo culture)
        {
            string s = (string)value;
            Color myColor = (Color)ColorConverter.ConvertFromString(s);
            // Alpha is ignored and integer division truncates. For example, "#FF336699" gives
            // (51+102+153)/3 = 102, which is above 100, so the text is Black.
            int avg = (myColor.R + myColor.G + myColor.B) / 3;
            if (avg <= 100)
            {
                return "White";
            }
            else
            {
                return "Black";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
