/*
 * Holds what a selection result list shows: column headers and sub-headers, flags for the optional
 * loading, speed and refrigerant columns, compressor rows split into all, valid and error lists,
 * and the selected model.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class SelectionListViewModel : ViewModelBase
    {
        public bool IsCondensingUnitView { get; set; }
        public bool HasLoadingColumn { get; set; }
        public bool HasSpeedColumn { get; set; }
        public bool HasRefrigerantColumn { get; set; }
        public string SpeedUnit { get; set; }
        public BaseModelViewModel SelectedModel { get; set; }
        public List<string> DataColumnHeaders { get; set; }
        public List<string> DataColumnSubHeaders { get; set; }
        public List<SelectionListItemViewModel> AllCompressors { get; set; }
        public List<SelectionListItemViewModel> ValidCompressors { get; set; }
        public List<SelectionListItemViewModel> ErrorCompressors { get; set; }
        public bool IsMidPoint { get; set; }

        /// <summary>
        /// All five lists start empty, so callers can add rows without null checks. SpeedUnit and
        /// SelectedModel stay null until they are set.
        /// </summary>
        public SelectionListViewModel()
        {
            DataColumnHeaders = new List<string>();
            DataColumnSubHeaders = new List<string>();
            ValidCompressors = new List<SelectionListItemViewModel>();
            ErrorCompressors = new List<SelectionListItemViewModel>();
            AllCompressors = new List<SelectionListItemViewModel>();
        }
    }
}
