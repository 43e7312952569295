using System;

namespace SelectBusiness.Abstract
{
    /// <summary>
    /// ID is a Guid, unlike the int Index that IFamilyViewModel uses for built-in families.
    /// </summary>
    public interface ICustomFamilyViewModel
    {
        /// <summary>
        /// Unique ID of this custom family
        /// </summary>
        Guid ID { get; set; }

        /// <summary>
        /// Name of the custom family
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Is selected property used by web UI
        /// </summary>
        bool IsSelected { get; set; }
    }
}
