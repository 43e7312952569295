/*
 * Lets a user build and edit named custom families of models. The constructor loads the selection
 * view model in a fixed order: refrigerants, power supplies, the user's families, available
 * models, then family models. The button handlers validate input and pass the current user id to
 * SelectionViewModel, which does the adding, removing and deleting. Messages are translated for
 * the language in the settings. The width of the family list column follows the list's actual
 * width.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.ViewModels;
using SelectDesktop.Extensions;
using SelectDesktop.Properties;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Windows
{
    public partial class CustomFamiliesDialog : DXWindow
    {
        private readonly ILanguageProvider _languageTranslator;

        public MainViewModel ViewModel { get; set; }
        public CustomFamilySelectionViewModel SelectionViewModel { get; set; }

        public CustomFamiliesDialog(MainViewModel viewModel)
        {
            InitializeComponent();
            _languageTranslator = LanguageProvider.GetInstance(LanguageDataProvider.Instance);
            ViewModel = viewModel;
            // PopulateCustomFamilies needs UserDetails to be present on the main view model.
            SelectionViewModel = ViewModel.GetCustomFamilySelectionViewModel();
            SelectionViewModel.PopulateAvailableRefrigerants();
            SelectionViewModel.PopulateAvailablePowerSupplies();
            SelectionViewModel.PopulateCustomFamilies(viewModel.UserDetails.UserId);
            SelectionViewModel.PopulateAvailableModels();
            SelectionViewModel.PopulateFamilyModels();
            // This runs before layout, when ActualWidth is still 0, so the width starts at the
            // floor of 10.
            SetCustomFamiliesWidth();
            // Bindings reach the data through this window's ViewModel and SelectionViewModel
            // properties.
            DataContext = this;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Empty or whitespace-only names are rejected. Valid names are trimmed before both the
            // existence check and the add, so "  Pump " is checked and stored as "Pump".
            if (string.IsNullOrWhiteSpace(txtNewFamilyName.Text))
            {
                MessageBox.Show(_languageTranslator.GetTranslatedWord(Settings.Default.Language, "CustomFamilyNoName"));
                return;
            }
            if (SelectionViewModel.CustomFamilyNameExists(txtNewFamilyName.Text.Trim()))
            {
                MessageBox.Show(_languageTranslator.GetTranslatedWord(Settings.Default.Language, "CustomFamilyNameExists"));
                return;
            }
            SelectionViewModel.AddNewCustomFamily(ViewModel.UserDetails.UserId, txtNewFamilyName.Text.Trim());
            // The text box is cleared only after a successful add.
            txtNewFamilyName.Text = string.Empty;
        }

        private void btnAddModels_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens if no models are selected or no family is selected.
            if (lstAvailableModels.SelectedItems.Count > 0 && SelectionViewModel.SelectedFamily != null)
            {
                // The selection is copied first because the next step clears SelectedItems, which
                // would empty the collection being read.
                List<BaseModelViewModel> selectedModels = new List<BaseModelViewModel>();
                foreach (BaseModelViewModel bmvm in lstAvailableModels.SelectedItems)
                {
                    selectedModels.Add(bmvm);
                }
                lstAvailableModels.SelectedItems.Clear();
                SelectionViewModel.AddModelsToCustomFamily(ViewModel.UserDetails.UserId, selectedModels);
            }
        }

        private void btnRemoveModels_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the add handler, but works on the family's current models.
            if (lstFamilyModels.SelectedItems.Count > 0 && SelectionViewModel.SelectedFamily != null)
            {
                List<BaseModelViewModel> selectedModels = new List<BaseModelViewModel>();
                foreach (BaseModelViewModel bmvm in lstFamilyModels.SelectedItems)
                {
                    selectedModels.Add(bmvm);
                }
                lstFamilyModels.SelectedItems.Clear();
                SelectionViewModel.RemoveModelsFromCustomFamily(ViewModel.UserDetails.UserId, selectedModels);
            }
        }

        private void btnDeleteItem_Click(object sender, RoutedEventArgs e)
        {
            // The handler expects an ExtendedButton whose Tag holds the row's
            // CustomFamilyViewModel. A button with a null Tag does nothing.
            ExtendedButton eBtn = (ExtendedButton) sender;

            if (eBtn.Tag != null)
            {
                // The family is deleted only when the user answers Yes to the confirmation.
                if (MessageBox.Show(
                        _languageTranslator.GetTranslatedWord(Settings.Default.Language, "ConfirmDeleteCustomFamily"),
                        _languageTranslator.GetTranslatedWord(Settings.Default.Language, "DeleteCustomFamily"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    CustomFamilyViewModel cfmvm = (CustomFamilyViewModel) eBtn.Tag;
                    SelectionViewModel.DeleteCustomFamily(ViewModel.UserDetails.UserId, cfmvm);
                }
            }
        }

        private void lstFamilies_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetCustomFamiliesWidth();
        }

        protected void SetCustomFamiliesWidth()
        {
            // Leaves 40 units of margin inside the list. A 250-wide list gives 210, and anything
            // under 50 wide is raised to 10.
            double columnWidth = lstFamilies.ActualWidth - 40;
            if (columnWidth < 10)
                columnWidth = 10;
            SelectionViewModel.CustomFamiliesWidth = columnWidth;
        }
    }
}
