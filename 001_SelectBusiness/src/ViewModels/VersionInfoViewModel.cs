using System;

namespace SelectBusiness.ViewModels
{
    /// <summary>
    /// Viewmodel to present version information to the GUI.
    /// </summary>
    public class VersionInfoViewModel : ViewModelBase
    { 
        /// <summary>
        /// Gets or sets the data version.
        /// </summary>
        public int DataVersion { get; set; }

        /// <summary>
        /// Gets or sets the data revision.
        /// </summary>
        public int DataRevision { get; set; }

        /// <summary>
        /// Gets or sets the (actual) software version.
        /// </summary>
        public Version SoftwareVersion { get; set; }
    }
}
