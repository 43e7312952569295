/*
 * One display cell in a selection list, holding the shown text, the underlying value and a text
 * colour name.
 */
using System;

namespace SelectBusiness.ViewModels
{
    public class SelectionListCellViewModel : ViewModelBase
    {
        public string DisplayValue { get; set; }
        public object Value { get; set; }
        public string TextColour { get; set; }

        /// <summary>
        /// Leaves TextColour null, unlike the other constructors.
        /// </summary>
        public SelectionListCellViewModel()
        {
            DisplayValue = string.Empty;
        }

        public SelectionListCellViewModel(string displayValue, object value)
        {
            DisplayValue = displayValue;
            Value = value;
            TextColour = "Default";
        }

        public SelectionListCellViewModel(string displayValue, object value, string textColour)
        {
            DisplayValue = displayValue;
            Value = value;
            // A colour name starting with "TechData" is shown as "Default". A null colour throws
            // here.
            if (textColour.StartsWith("TechData"))
            {
                TextColour = "Default";
            }
            else
            {
                TextColour = textColour;
            }
        }
    }
}
