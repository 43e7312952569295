/*
 * A table with string column headers, rows, numeric header values, column widths and an optional
 * highlighted operating-conditions cell. The constructor creates every list and string empty, so
 * none is null on a new instance.
 */
using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class TableViewModel : ViewModelBase
    {
        public bool IsCondensingUnit { get; set; }

        public bool IsPreliminaryData { get; set; }

        public List<string> ColumnHeaders { get; set; }

        public List<TableRowViewModel> RowData { get; set; }

        public string ViewParameter { get; set; }

        public string DisplayName { get; set; }

        public bool IsTranscritical { get; set; }

        public double SubCooling { get; set; }

        public string TempDiffUnit { get; set; }

        public string Unit { get; set; }

        public bool ShowOpConds { get; set; }

        /// <summary>
        /// OpCondsRow and OpCondsColumn start at -1, meaning no cell, and ShowOpConds starts false.
        /// </summary>
        public int OpCondsRow { get; set; }

        public int OpCondsColumn { get; set; }

        /// <summary>
        /// The numeric header values are held apart from the ColumnHeaders strings. Nothing here
        /// keeps their counts, or the ColumnWidths count, in step with the headers or RowData.
        /// </summary>
        public List<double> ColumnHeaderValues { get; set; }

        public List<double> RowHeaderValues { get; set; }

        public List<int> ColumnWidths { get; set; }

        public TableViewModel()
        {
            ColumnHeaders = new List<string>();
            RowData = new List<TableRowViewModel>();
            ViewParameter = string.Empty;
            Unit = string.Empty;
            DisplayName = string.Empty;
            TempDiffUnit = string.Empty;
            OpCondsColumn = -1;
            OpCondsRow = -1;
            ShowOpConds = false;
            ColumnHeaderValues = new List<double>();
            RowHeaderValues = new List<double>();
            ColumnWidths = new List<int>();
        }
    }
}
