/*
 * Data for a selection list table: a flag for the condensing-unit view, flags and a unit label for
 * the optional speed and percent-loaded columns, six fixed header cells, and the rows. The
 * constructor creates every header cell and an empty row list, so a view can set header text and
 * add rows straight away. A table with more than six columns has no header property to hold the
 * extra ones.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class SelectionListTableViewModel : ViewModelBase
    {
        #region Public Properties

        public bool IsCondensingUnitView { get; set; }

        public bool HasSpeedColumn { get; set; }

        public bool HasPercentLoadedColumn { get; set; }

        public string SpeedUnit { get; set; }

        public SelectionListHeaderCellViewModel ColumnHeader1 { get; set; }

        public SelectionListHeaderCellViewModel ColumnHeader2 { get; set; }

        public SelectionListHeaderCellViewModel ColumnHeader3 { get; set; }

        public SelectionListHeaderCellViewModel ColumnHeader4 { get; set; }

        public SelectionListHeaderCellViewModel ColumnHeader5 { get; set; }

        public SelectionListHeaderCellViewModel ColumnHeader6 { get; set; }

        public List<SelectionListRowViewModel> Rows { get; set; }

        #endregion Public Properties

        #region Public Constructors

        public SelectionListTableViewModel()
        {
            ColumnHeader1 = new SelectionListHeaderCellViewModel();
            ColumnHeader2 = new SelectionListHeaderCellViewModel();
            ColumnHeader3 = new SelectionListHeaderCellViewModel();
            ColumnHeader4 = new SelectionListHeaderCellViewModel();
            ColumnHeader5 = new SelectionListHeaderCellViewModel();
            ColumnHeader6 = new SelectionListHeaderCellViewModel();
            Rows = new List<SelectionListRowViewModel>();
        }

        #endregion Public Constructors
    }
}
