using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    /// <summary>
    /// Model used to organize and inject the properties of a model into an 
    /// appropriate data structure so that it can be easily used when presenting 
    /// the Technical data.
    /// </summary>
    public class TechnicalDataViewModel : ViewModelBase
    {
        /// <summary>
        /// The name of the model.
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// List of the mechanical data.
        /// </summary>
        public List<TechItemViewModel> MechanicalData { get; set; }

        /// <summary>
        /// List of the electrical data.
        /// </summary>
        public List<TechItemViewModel> ElectricalData { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public TechnicalDataViewModel()
        {
            // Empty name and lists rather than nulls, so a view can render a model with no data
            // without null checks.
            ModelName = string.Empty;
            MechanicalData = new List<TechItemViewModel>();
            ElectricalData = new List<TechItemViewModel>();
        }
    }
}
