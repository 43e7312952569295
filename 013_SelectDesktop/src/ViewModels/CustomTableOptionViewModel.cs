/*
 * Plain option record for a custom table entry. It raises no change notifications, so bound views
 * only see values present when binding happens.
 */
using System;
using SelectBusiness.ViewModels;

namespace SelectDesktop.ViewModels
{
    public class CustomTableOptionViewModel
    {
        public Guid ID { get; set; }

        public string Name { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Computed inverse of IsSelected, for bindings that need the negated state.
        /// </summary>
        public bool IsNotSelected
        {
            get
            {
                return !IsSelected;
            }
        }

        public bool IsCustom { get; set; }

        public CustomTableViewModel CustomTable { get; set; }
    }
}
