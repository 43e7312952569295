/*
 * Formats a double or decimal with a set number of decimal places, using the decimal separator of
 * the culture that matches the app's language setting, and parses text back the same way. Any
 * other input, null included, formats as zero.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using SelectBusiness;

namespace SelectDesktop.ValueConverters
{
    public class DoubleToStringConverter : DependencyObject, IValueConverter
    {
        public int DecimalPlaces { get; set; }
        public bool TrimZeroes { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double doubleValue = 0;
            if (value is double)
            {
                doubleValue = (double)value;
            }

            if (value is decimal)
            {
                decimal decimalValue = (decimal)value;
                doubleValue = (double)decimalValue;
            }

            // Falls back to a dot when no culture's two-letter language name matches the setting.
            var theCulture = AppLanguageCulture();
            string cultureDecimalSeparator = theCulture != null ? theCulture.NumberFormat.NumberDecimalSeparator : ".";
            var returnString = doubleValue.ToRoundedString(DecimalPlaces, cultureDecimalSeparator);
            // Re-rounds with one place fewer while the text ends in 0, so 2.500 becomes 2.50 and
            // then 2.5. Because the place counter stops at zero, a whole number such as 10 keeps
            // its own zero.
            if (TrimZeroes && DecimalPlaces > 0)
            {
                var trimZeroesPlaces = DecimalPlaces;
                while (returnString.EndsWith("0") && trimZeroesPlaces > 0)
                {
                    trimZeroesPlaces--;
                    returnString = doubleValue.ToRoundedString(trimZeroesPlaces, cultureDecimalSeparator);
                }
            }


            return returnString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            double returndouble = 0;
            // Unparseable text returns zero, and parsing follows the app language setting,
            // as formatting does, falling back to a dot.
            var theCulture = AppLanguageCulture();
            IFormatProvider provider = theCulture != null ? theCulture.NumberFormat : CultureInfo.InvariantCulture.NumberFormat;
            double.TryParse((string)value, NumberStyles.Float | NumberStyles.AllowThousands, provider, out returndouble);
            return returndouble;
        }

        /// <summary>
        /// The culture of the app language setting, or null when none matches.
        /// </summary>
        private static CultureInfo AppLanguageCulture()
        {
            // Scans every culture on each call and takes the first match. Many cultures share one
            // language name, so enumeration order decides which culture's separator is used.
            return CultureInfo.GetCultures(CultureTypes.AllCultures)
                .FirstOrDefault(c => c.TwoLetterISOLanguageName == Properties.Settings.Default.Language);
        }
    }
}
