/*
 * View model holding a list of tables plus flags for mid-point display and for whether a
 * transcritical table is present; the list starts empty.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class TablesViewModel : ViewModelBase
    {
        #region Properties

        public bool IsMidPoint { get; set; }
        public bool HasTranscriticalTable { get; set; }
        public List<TableViewModel> Tables { get; set; }

        #endregion

        #region Constructor

        public TablesViewModel()
        {
            Tables = new List<TableViewModel>();
        }

        #endregion
    }
}
