/*
 * View model for a project's identity and contact details: an optional project id, the project
 * name, and the title, contact, company and address fields.
 */
using System;
namespace SelectBusiness.ViewModels
{
    public class ProjectDetailsViewModel : ViewModelBase {
        #region members
        public Guid? CurrentProjectId { get; set; }
        public string CurrentProjectName { get; set; }
        public string Title { get; set; }
        public string ContactName { get; set; }
        public string CompanyName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressLine2 { get; set; }
        public string AddressLine3 { get; set; }
        public string Town { get; set; }
        public string Region { get; set; }
        public string Country { get; set; }
        public string Postcode { get; set; }
        #endregion
        #region helper functions
        /// <summary>
        /// Every string starts empty rather than null, so reading one yields an empty string until
        /// a caller sets a different value. Only the project id stays null.
        /// </summary>
        public ProjectDetailsViewModel() {
            CurrentProjectName = string.Empty;
            Title             = string.Empty;
            ContactName       = string.Empty;
            CompanyName       = string.Empty;
            AddressLine1      = string.Empty;
            AddressLine2      = string.Empty;
            AddressLine3      = string.Empty;
            Town              = string.Empty;
            Region            = string.Empty;
            Country           = string.Empty;
            Postcode          = string.Empty;
        }
        #endregion
    }
}
