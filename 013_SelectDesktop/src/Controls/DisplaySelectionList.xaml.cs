/*
 * User control for the selection list grid. It forwards sorting, column choice and clipboard copy
 * to the MainViewModel supplied through its ViewModel property, and its XAML binds to the control
 * itself as DataContext.
 */
namespace SelectDesktop.Controls {
    using SelectDesktop.Windows;
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// Interaction logic for DisplaySelectionList.xaml
    /// </summary>
    public partial class DisplaySelectionList : UserControl {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(SelectDesktop.ViewModels.MainViewModel), typeof(DisplaySelectionList));
        
        public DisplaySelectionList() {
            this.InitializeComponent();
            this.DataContext = this;
        }
        
        public SelectDesktop.ViewModels.MainViewModel ViewModel {
            get {
                return this.GetValue(DisplaySelectionList.ViewModelProperty) as SelectDesktop.ViewModels.MainViewModel;
            }
            set {
                this.SetValue(DisplaySelectionList.ViewModelProperty, value);
            }
        }
        
        /// <summary>
        /// Records the clicked column's display position on the view model and marks the event
        /// handled, so the DataGrid does not sort its rows itself. StatusUpdated is then called on
        /// the view model.
        /// </summary>
        private void DataGrid_Sorting(object sender, DataGridSortingEventArgs e) {
            ViewModel.SelectionListSortColumn = e.Column.DisplayIndex;
            e.Handled = true;
            ViewModel.StatusUpdated();
        }
        
        private void btnChooseColumns_Click(object sender, RoutedEventArgs e) {
            if ((ViewModel != null)) {
                // The dialog starts from the current column set, and its Owner ties it to the
                // hosting window. The chosen columns are applied only when the dialog reports
                // IsOkay.
                SelectionListColumnsDialog dialog = new SelectionListColumnsDialog(ViewModel.GetSelectionListColumns());
                dialog.Owner = Window.GetWindow(this);
                dialog.ShowDialog();
                if (dialog.IsOkay) {
                    ViewModel.SetSelectionListColumns(dialog.SelectedColumns);
                }
            }
        }
        
        private void btnCopy_Click(object sender, RoutedEventArgs e) {
            ViewModel.CopySelectionListToClipboard();
        }
    }
}
