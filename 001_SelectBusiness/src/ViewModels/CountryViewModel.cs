/*
 * View model pairing a country's two-letter ISO code with its display name.
 */
namespace SelectBusiness.ViewModels
{
    public class CountryViewModel : ViewModelBase
    {
        #region Properties

        public string ISOTwoLetterCode { get; set; }
        public string DisplayName { get; set; }

        #endregion
    }
}
