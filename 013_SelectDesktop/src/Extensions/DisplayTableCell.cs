/*
 * A Border that also carries the view model of the table cell it shows.
 */
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Extensions
{
    public class DisplayTableCell : Border
    {
        public TableCellDataViewModel CellData { get; set; }
    }
}
