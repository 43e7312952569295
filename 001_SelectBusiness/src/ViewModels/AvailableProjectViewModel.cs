/*
 * Carries a project's name, last-modified time and Guid identifier as settable properties, all
 * left at defaults by the empty constructor.
 */
using System;

namespace SelectBusiness.ViewModels
{
    public class AvailableProjectViewModel : ViewModelBase
    {
        #region Public Properties

        public String Name { get; set; }
        public DateTime LastModified { get; set; }
        public Guid ProjectID { get; set; }

        #endregion

        #region Constructors

        public AvailableProjectViewModel()
        {

        }

        #endregion
    }
}
