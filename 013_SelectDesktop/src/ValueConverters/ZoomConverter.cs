/*
 * Shows a zoom factor as a whole percentage: 1.25 gives "125%", and 12.5 gives "1,250%" in
 * cultures that group digits with commas. Null passes through unchanged, and converting back is
 * not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace SelectDesktop.ValueConverters
{
    public class ZoomConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                double val = (double) value;
                return string.Format("{0}%", (val*100.0).ToString("N0"));
            }
            else
            {
                return value;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
