using System;
using System.Globalization;

namespace SelectBusiness
{
    /// <summary>
    /// Every overload clones the current culture's NumberFormatInfo before changing separators.
    /// Setting them on the shared instance would change formatting for the whole thread, and it
    /// throws when that instance is read-only.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Returns a rounded string no matter what the culture.
        /// </summary>
        /// <param name="value">Double to be represented as string</param>
        /// <param name="decimalPlaces">Number of decimal places to act as number format specifier</param>
        /// <returns>Rounded representation of the string</returns>
        public static string ToRoundedString(this double value, int decimalPlaces)
        {
            // "N" rounds to the given places and would normally insert group separators. Clearing
            // them gives plain digits, e.g. 1234.567 with 2 places is "1234.57" under en-US and
            // "1234,57" under de-DE.
            System.Globalization.NumberFormatInfo numberFormat = (NumberFormatInfo)System.Globalization.CultureInfo.CurrentCulture.NumberFormat.Clone();
            numberFormat.NumberGroupSeparator = string.Empty;

            // decimalPlaces is appended to "N", so 3 becomes the specifier "N3".
            return value.ToString("N" + decimalPlaces, numberFormat);
        }
        /// <summary>
        /// Returns a rounded string no matter what the culture.
        /// </summary>
        /// <param name="value">Decimal to be represented as string</param>
        /// <param name="decimalPlaces">Number of decimal places to act as number format specifier</param>
        /// <returns>Rounded representation of the string</returns>
        public static string ToRoundedString(this decimal value, int decimalPlaces)
        {
            System.Globalization.NumberFormatInfo numberFormat = (NumberFormatInfo)System.Globalization.CultureInfo.CurrentCulture.NumberFormat.Clone();
            numberFormat.NumberGroupSeparator = string.Empty;

            return value.ToString("N" + decimalPlaces, numberFormat);
        }

       


        /// <summary>
        /// Returns a string representation of a double no matter what the culture, without thousands separator.
        /// </summary>
        /// <param name="value">Double to be represented as string</param>
        /// <returns>Representation of the value as string</returns>
        public static string ToRoundedString(this double value)
        {
            // With no format string the general format applies. Digits are not rounded, and very
            // large or small values can come out in exponent form, e.g. 1E+20.
            System.Globalization.NumberFormatInfo numberFormat = (NumberFormatInfo)System.Globalization.CultureInfo.CurrentCulture.NumberFormat.Clone();
            numberFormat.NumberGroupSeparator = string.Empty;

            return value.ToString(numberFormat);
        }

        /// <summary>
        /// Returns a string representation of a decimal no matter what the culture, without thousands separator.
        /// </summary>
        /// <param name="value">Decimal to be represented as string</param>
        /// <returns>Representation of the value as string</returns>
        public static string ToRoundedString(this decimal value)
        {
            // The general format for decimal keeps the stored scale, so 1.50m prints as "1.50",
            // not "1.5".
            System.Globalization.NumberFormatInfo numberFormat = (NumberFormatInfo)System.Globalization.CultureInfo.CurrentCulture.NumberFormat.Clone();
            numberFormat.NumberGroupSeparator = string.Empty;

            return value.ToString(numberFormat);
        }

        /// <summary>
        /// Removes every occurrence of the current culture's group separator, e.g. "1,234,567"
        /// becomes "1234567" under en-US. Calling this on a null string throws.
        /// </summary>
        public static string RemoveThousandsSeparator(this string value)
        {
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            return value.Replace(culture.NumberFormat.NumberGroupSeparator, string.Empty);
        }

        /// <summary>
        /// Returns a rounded string no matter what the culture, with the decimal separator supplied.
        /// </summary>
        /// <param name="value">Double to be represented as string</param>
        /// <param name="decimalPlaces">Number of decimal places to act as number format specifier</param>
        /// <paramref="decimalSeparator">If no separator is supplied, a period will be used.</paramref>
        /// <returns>Rounded representation of the string</returns>
        public static string ToRoundedString(this double value, int decimalPlaces, string decimalSeparator)
        {
            // The decimal separator is fixed by the caller, so only the sign pattern still follows
            // the culture. For example, 1234.567 with 2 places and "," gives "1234,57".
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.NumberFormatInfo numberFormat = (NumberFormatInfo)culture.NumberFormat.Clone();
            numberFormat.NumberGroupSeparator = string.Empty;
            // Null falls back to ".". An empty string is rejected by the NumberFormatInfo setter
            // with an ArgumentException.
            numberFormat.NumberDecimalSeparator = decimalSeparator ?? ".";

            return value.ToString("N" + decimalPlaces, numberFormat);
        }

        /// <summary>
        /// Returns a rounded string no matter what the culture, with the decimal separator supplied.
        /// </summary>
        /// <param name="value">Decimal to be represented as string</param>
        /// <param name="decimalPlaces">Number of decimal places to act as number format specifier</param>
        /// <paramref="decimalSeparator">If no separator is supplied, a period will be used.</paramref>
        /// <returns>Rounded representation of the string</returns>
        public static string ToRoundedString(this decimal value, int decimalPlaces, string decimalSeparator)
        {
            // Same rules as the double overload: no group separator, null separator becomes ".".
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.NumberFormatInfo numberFormat = (NumberFormatInfo)culture.NumberFormat.Clone();
            numberFormat.NumberGroupSeparator = string.Empty;
            numberFormat.NumberDecimalSeparator = decimalSeparator ?? ".";
            return value.ToString("N" + decimalPlaces, numberFormat);
        }




        /// <summary>
        /// Returns a double rounded string no matter what the culture, with the decimal separator choosen.
        /// </summary>
        /// <param name="value">Double to be represented as string</param>     
        /// <paramref="decimalSeparator">Decimal separator. If no separator is supplied, a period will be used.</paramref>
        /// <returns>Rounded representation of the string</returns>
        public static string ToRoundedString(this double value, string decimalSeparator)
        {
            // No rounding here; the full general-format digits are kept, with only the separator
            // replaced.
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.NumberFormatInfo numberFormat = (NumberFormatInfo)culture.NumberFormat.Clone();
            numberFormat.NumberGroupSeparator = string.Empty;
            numberFormat.NumberDecimalSeparator = decimalSeparator ?? ".";

            return value.ToString(numberFormat);
        }

        /// <summary>
        /// Returns a rounded string no matter what the culture, with the decimal separator supplied.
        /// </summary>
        /// <param name="value">Decimal to be represented as string</param>
        /// <paramref="decimalSeparator">If no separator is supplied, a period will be used.</paramref>
        /// <returns>Rounded representation of the string</returns>
        public static string ToRoundedString(this decimal value, string decimalSeparator)
        {
            // The decimal keeps its stored scale, e.g. 2.500m with "," prints as "2,500".
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.NumberFormatInfo numberFormat = (NumberFormatInfo)culture.NumberFormat.Clone();
            numberFormat.NumberGroupSeparator = string.Empty;
            numberFormat.NumberDecimalSeparator = decimalSeparator ?? ".";
            return value.ToString(numberFormat);
        }

    }
}
