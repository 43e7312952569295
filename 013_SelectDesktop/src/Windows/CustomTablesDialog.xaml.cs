/*
 * Window code for editing custom tables. It uses a CustomTableSelectionViewModel taken from the
 * main view model and a TableCreationViewModel for the header editor. Two events link them:
 * choosing a table loads it into the editor, and each editor status change is written back into
 * the selected table and refreshes the selection. The buttons add, delete or set the default
 * through the selection view model with the current user's ID.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectDesktop.Extensions;
using SelectDesktop.Properties;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// The user's custom tables: add, delete, choose the default, and edit the selected table's
    /// headers. Edits go to the custom data at once and are saved on OK.
    /// </summary>
    public partial class CustomTablesDialog : DXWindow
    {
        private readonly ILanguageProvider _languageTranslator;

        public MainViewModel ViewModel { get; set; }
        public CustomTableSelectionViewModel SelectionViewModel { get; set; }
        public TableCreationViewModel TableCreation { get; set; }

        public CustomTablesDialog(MainViewModel viewModel)
        {
            InitializeComponent();
            _languageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            ViewModel = viewModel;
            TableCreation = new TableCreationViewModel();
            SelectionViewModel = ViewModel.GetCustomTableSelectionViewModel();
            SelectionViewModel.SelectedTableUpdated += SelectionViewModel_SelectedTableUpdated;
            TableCreation.StatusUpdated += TableCreation_StatusUpdated;
            // The window is its own data context, so the XAML binds to ViewModel,
            // SelectionViewModel and TableCreation through it.
            DataContext = this;
        }

        /// <summary>
        /// The editor shows the custom table chosen; the standard table has nothing to edit.
        /// </summary>
        private void SelectionViewModel_SelectedTableUpdated(object sender, System.EventArgs e)
        {
            var option = SelectionViewModel.SelectedTable;
            if (option != null && option.CustomTable != null)
                TableCreation.UpdateViewModel(option.CustomTable, false);
            else
                TableCreation.Clear();
        }

        private void TableCreation_StatusUpdated(object sender, System.EventArgs e)
        {
            var option = SelectionViewModel.SelectedTable;
            // Nothing is written back for the standard table, which has no CustomTable.
            if (option == null || option.CustomTable == null)
                return;
            var customTable = option.CustomTable;
            TableCreation.PopulateCustomTable(ref customTable);
            SelectionViewModel.UpdateSelectedTable();
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Empty or whitespace-only names are refused with a message translated into the
            // language in Settings.Default.Language.
            if (string.IsNullOrWhiteSpace(txtNewTableName.Text))
            {
                MessageBox.Show(_languageTranslator.GetTranslatedWord(Settings.Default.Language, "CustomTableNoName"));
                return;
            }
            if (SelectionViewModel.CustomTableNameExists(txtNewTableName.Text))
            {
                MessageBox.Show(_languageTranslator.GetTranslatedWord(Settings.Default.Language, "CustomTableNameExists"));
                return;
            }
            SelectionViewModel.AddNewCustomTable(ViewModel.UserDetails.UserId, txtNewTableName.Text.Trim());
            txtNewTableName.Text = string.Empty;
        }

        private void btnSetDefault_Click(object sender, RoutedEventArgs e)
        {
            SelectionViewModel.SetCurrentSelectedTableAsDefault();
        }

        private void btnDeleteItem_Click(object sender, RoutedEventArgs e)
        {
            // The sender must be an ExtendedButton, or the cast throws. Its Tag holds the row's
            // option, and rows without a CustomTable cannot be deleted.
            var option = ((ExtendedButton)sender).Tag as CustomTableOptionViewModel;
            if (option != null && option.CustomTable != null &&
                MessageBox.Show(_languageTranslator.GetTranslatedWord(Settings.Default.Language, "ConfirmDeleteCustomTable"),
                    _languageTranslator.GetTranslatedWord(Settings.Default.Language, "DeleteCustomTable"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                SelectionViewModel.DeleteCustomTable(ViewModel.UserDetails.UserId, option.CustomTable);
            }
        }

        /// <summary>
        /// Closing the window any other way skips SaveCustomTables.
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            SelectionViewModel.SaveCustomTables();
            Close();
        }
    }
}
