/*
 * Negates a bool in both binding directions. A null or non-bool value fails on the unboxing cast.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SelectDesktop.ValueConverters
{
    public class BoolInverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !((bool)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !((bool)value);
        }
    }
}
