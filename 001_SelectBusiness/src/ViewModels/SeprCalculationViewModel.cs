/*
 * View model for a SEPR calculation, holding a list of data items, flags for the low- and
 * medium-temperature parts, and text for capacity control, contact details and the two degradation
 * coefficients.
 */
using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    public class SeprCalculationViewModel : ViewModelBase
    {
        public List<SeprDataItemViewModel> Items { get; set; }

        public bool HasLt { get; set; }

        public bool HasMt { get; set; }

        public bool UsesCopLt { get; set; }

        public bool UsesCopMt { get; set; }

        public string CapacityControl { get; set; }

        public string ContactDetails { get; set; }

        public string DegredationCoefficientLt { get; set; }

        public string DegredationCoefficientMt { get; set; }

        /// <summary>
        /// The list starts empty so callers can add items without a null check.
        /// </summary>
        public SeprCalculationViewModel()
        {
            Items = new List<SeprDataItemViewModel>();
        }
    }
}
