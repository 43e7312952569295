using System.Collections.Generic;

namespace SelectBusiness.ViewModels
{
    public class TableRowViewModel : ViewModelBase
    {

        /// <summary>
        /// Text label at the start of the row.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Flag used to indicate if the Header is actually on the same row as one or more of the
        /// other row values.
        /// </summary>
        public bool IsTranscritHeader { get; set; }

        /// <summary>
        /// Collection of all the row values. Includes the values on transcritical header rows.
        /// </summary>
        public List<string> RowValues { get; set; }

        /// <summary>
        /// Collection parallel to RowValues that contains any error values.
        /// </summary>
        public List<string> ErrorValues { get; set; }

        /// <summary>
        /// This cell contains a calculated optimal pressure (HP or IP). 
        /// This is used in user selected (non system duty point) mode only
        /// </summary>
        public List<double> CalculatedOptimumPressure { get; set; }

        public TableRowViewModel()
        {
            // Lists start empty, never null. ErrorValues parallels RowValues, so add to both
            // together to keep positions aligned.
            Header = string.Empty;
            RowValues = new List<string>();
            ErrorValues = new List<string>();
            CalculatedOptimumPressure = new List<double>();
        }
    }
}
