/*
 * Holds a cell's row and column indexes along with the IsTranscrit flag.
 */
namespace SelectDesktop.ViewModels
{
    public class TableCellDataViewModel
    {
        public bool IsTranscrit { get; set; }
        public int ColumnIndex { get; set; }
        public int RowIndex { get; set; }
    }
}
