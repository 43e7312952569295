/*
 * View model listing a user's custom tables and the ID of the selected one; the list starts empty,
 * and SelectedTableID starts as Guid.Empty until set.
 */
using System;
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class CustomTablesViewModel : ViewModelBase
    {
        #region Properties

        public Guid SelectedTableID { get; set; }
        public List<CustomTableViewModel> CustomTables { get; set; }

        #endregion

        #region Constructor

        public CustomTablesViewModel()
        {
            CustomTables = new List<CustomTableViewModel>();
        }

        #endregion
    }
}
