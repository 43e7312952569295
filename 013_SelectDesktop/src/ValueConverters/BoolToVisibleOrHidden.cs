/*
 * Converts a bool to a WPF Visibility and back. IsInverted flips the meaning, and CollapseHidden
 * picks Collapsed instead of Hidden for the not-shown case.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace SelectDesktop.ValueConverters
{
    public class BoolToVisibleOrHidden : IValueConverter
    {
        public bool IsInverted { get; set; }
        public bool CollapseHidden { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool booleanValue = false;
            if (value != null)
            {
                booleanValue = (bool)value;
            }

            // Visible when the value differs from IsInverted: true with IsInverted false, or false
            // with IsInverted true. Null counts as false.
            if (booleanValue != IsInverted)
            {
                return Visibility.Visible;
            }
            else
            {
                if (CollapseHidden)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Hidden;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibilityValue = (Visibility)value;
            if (visibilityValue == Visibility.Visible)
            {
                return !IsInverted;
            }
            // Hidden and Collapsed both map back to the not-shown state.
            return IsInverted;
        }
    }
}
