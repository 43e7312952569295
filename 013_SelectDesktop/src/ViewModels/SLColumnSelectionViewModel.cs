/*
 * Bindable choice of one column for a numbered position in a selection list, offering the
 * candidates in AvailableColumns and holding the pick in SelectedColumn.
 */
using System.Collections.ObjectModel;
using DevExpress.Mvvm;

namespace SelectDesktop.ViewModels
{
    public class SLColumnSelectionViewModel : BindableBase
    {
        private int _columnNumber;
        private SelectionListColumnViewModel _selectedColumn;

        public int ColumnNumber
        {
            get { return _columnNumber; }
            set { SetProperty(ref _columnNumber, value, () => ColumnNumber); }
        }

        public ObservableCollection<SelectionListColumnViewModel> AvailableColumns { get; set; }

        public SelectionListColumnViewModel SelectedColumn
        {
            get { return _selectedColumn; }
            set
            {
                SetProperty(ref _selectedColumn, value, () => SelectedColumn);
            }
        }

        public SLColumnSelectionViewModel()
        {
            // The collection starts empty here so bindings and callers can add candidates without
            // a null check, unless a caller replaces it through the public setter.
            AvailableColumns = new ObservableCollection<SelectionListColumnViewModel>();
        }
    }
}
