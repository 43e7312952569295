using System.Globalization;
using SelectBusiness.SelectObjects;

namespace SelectBusiness
{
    /// <summary>
    /// Helper class providing the culture info formatting data
    /// </summary>
    public static class NumberFormatProvider
    {
        /// <summary>
        /// Sets up the format string to use when displaying a double value
        /// as a table value.
        /// </summary>
        /// <param name="value">Value to be formatted.</param>
        /// <param name="numberofDecimalPlaces">Number of decimal places to show.</param>
        /// <returns></returns>
        public static string FormatTableDouble(double value, int numberofDecimalPlaces = 2)
        {
            // Builds a custom format with that many fixed decimals: 2 gives "0.00", so 3.14159
            // shows as 3.14. Zero or a negative count gives "0", which rounds to a whole number.
            // The current culture supplies the decimal separator.
            string format = "0";
            if (numberofDecimalPlaces > 0)
            {
                format += ".";
                for (int i = 0; i < numberofDecimalPlaces; i++)
                {
                    format += "0";
                }
            }
            return value.ToString(format, CultureInfo.CurrentCulture.NumberFormat);
        }
    }
}
