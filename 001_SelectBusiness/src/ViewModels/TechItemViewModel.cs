/*
 * Pairs a name with display text, either kept as given or rebuilt from a number with as many
 * decimals as the given text shows.
 */
using System;

namespace SelectBusiness.ViewModels
{
    /// <summary>
    /// Viewmodel for a technical item with a name and a value
    /// </summary>
    public class TechItemViewModel
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public TechItemViewModel(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public TechItemViewModel(string name, string value, decimal numericValue, string decimalSeparator)
        {
            Name = name;

            // A zero number keeps the given text unchanged.
            if (numericValue != 0)
            {
                int decimalsToShow = 0;
                if (value.Contains("."))
                {
                    // Counts the characters after the last dot; for "12.345", length 6 minus (2 +
                    // 1) gives 3 decimals.
                    decimalsToShow = value.Length - (value.LastIndexOf(".") + 1);
                }

                Value = numericValue.ToRoundedString(decimalsToShow, decimalSeparator);
            }
            else
            {
                Value = value;
            }
        }
    }
}
