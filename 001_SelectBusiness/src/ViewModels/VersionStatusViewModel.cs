/*
 * Carries the result of a key and version check: key flags, expiry date and a status entry for
 * each file.
 */
using System;
using System.Collections.Generic;


namespace SelectBusiness.ViewModels
{
    public class VersionStatusViewModel
    {
        public bool KeyFileExists { get; set; }
        public bool KeyRequired { get; set; }
        public bool IsInvalidKey { get; set; }
        /// <summary>
        /// Worked out from IsInvalidKey with no storage of its own, so it cannot be set. A new
        /// instance, whose IsInvalidKey defaults to false, reports a valid key.
        /// </summary>
        public bool IsValidKey { get { return !IsInvalidKey; } }
        public bool IsInvalidVersion { get; set; }
        public DateTime KeyExpiryDate { get; set; }
        public List<FileStatusViewModel> FileStatuses { get; set; }

        /// <summary>
        /// FileStatuses starts empty rather than null, so callers can add entries straight away.
        /// </summary>
        public VersionStatusViewModel()
        {
            FileStatuses = new List<FileStatusViewModel>();
        }
    }
}
