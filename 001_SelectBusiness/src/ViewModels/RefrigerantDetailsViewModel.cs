using System.Collections.Generic;
using SelectBusiness.SelectObjects;

namespace SelectBusiness.ViewModels
{
    /// <summary>
    /// Display model for one refrigerant, with its properties split by high and low pressure side.
    /// </summary>
    public class RefrigerantDetailsViewModel : ViewModelBase
    {
        #region Public Properties
        public string RefrigerantName { get; set; }

        /*
         * IsGlide - Determines if the refrigerant has gliding properties.
         */
        public bool IsGlide { get; set; }

        /*
         * IsMidPoint - Determines if the refrigerant mid point is the main 
         *              calculation point
         */
        public bool IsMidPoint { get; set; }

        /*
         * HighSideProperties - A list of items that are measured and found on the high pressure
         *                      side of the refrigerant.
         */
        public List<RefrigerantDetailsItemViewModel> HighSideProperties { get; set; }

        /*
         * LowSideProperties - A list of items that are measured and found on the low pressure
         *                      side of the refrigerant.
         */
        public List<RefrigerantDetailsItemViewModel> LowSideProperties { get; set; }

        public RefrigerantDetailsViewModel()
	    {
            // Both lists start empty, never null, so callers can add items straight away.
            HighSideProperties = new List<RefrigerantDetailsItemViewModel>();
            LowSideProperties = new List<RefrigerantDetailsItemViewModel>();
	    }

        #endregion Public Properties
    }
}
