/*
 * Carries a model name and two lists of tech items, one of included accessories and one of
 * optional ones.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels {
    public class AccessoriesViewModel : ViewModelBase {
        public string ModelName { get; set; }
        public List<TechItemViewModel> AccessoriesIncluded { get; set; }
        public List<TechItemViewModel> AccessoriesOptional { get; set; }

        /// <summary>
        /// Starts all three members empty rather than null, so callers can add to the lists at
        /// once.
        /// </summary>
        public AccessoriesViewModel() {
            ModelName = string.Empty;
            AccessoriesIncluded = new List<TechItemViewModel>();
            AccessoriesOptional = new List<TechItemViewModel>();
        }
    }
}
