using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core.Native;
using SelectDesktop.Extensions;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// The performance tables of the selected model; a click on a cell takes its conditions.
    /// </summary>
    public partial class DisplayTable : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(DisplayTable));

        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public DisplayTable()
        {
            InitializeComponent();
            // The control is its own DataContext, so bindings go through the ViewModel property.
            DataContext = this;
        }

        /// <summary>
        /// The cell under the mouse carries its column and row; the conditions of that cell become
        /// the project's.
        /// </summary>
        private void Table_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var cell = LayoutHelper.FindParentObject<DisplayTableCell>(e.OriginalSource as DependencyObject);
            if (ViewModel != null && cell != null && cell.CellData != null)
                ViewModel.SetOperatingConditionsFromTable(cell.CellData.ColumnIndex, cell.CellData.RowIndex, cell.CellData.IsTranscrit);
        }
    }
}
