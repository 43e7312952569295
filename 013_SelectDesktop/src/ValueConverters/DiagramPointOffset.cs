/*
 * Subtracts 5 from double values going to the view and adds 5 coming back. A round trip therefore
 * restores the value, for example 120 to 115 and back to 120. Values that are not double, boxed
 * ints included, pass through unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace SelectDesktop.ValueConverters
{
    public class DiagramPointOffset : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                return (double)value - 5;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                return (double)value + 5;
            }
            return value;
        }
    }
}
