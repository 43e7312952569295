using System.ComponentModel;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    /// <summary>
    /// A small view model to group together Display Name/Units and a param
    /// </summary>
    public class ParamViewModel : ViewModelBase
    {
        public string DisplayName { get; set; }
        public string Unit { get; set; }
        public Params ActualParam { get; set; }

        /// <summary>
        /// Strings start empty rather than null. ActualParam keeps the enum default.
        /// </summary>
        public ParamViewModel()
        {
            DisplayName = string.Empty;
            Unit = string.Empty;
        }
    }
}
