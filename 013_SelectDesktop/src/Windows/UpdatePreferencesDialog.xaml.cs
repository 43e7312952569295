/*
 * Shows update preferences from a fresh UpdatePreferencesViewModel bound through the window
 * itself. OK saves them through the view model and then closes; Cancel closes without saving.
 */
using System.Windows;
using DevExpress.Xpf.Core;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Windows
{
    /// <summary>
    /// Interaction logic for UpdatePreferencesDialog.xaml
    /// </summary>
    public partial class UpdatePreferencesDialog : DXWindow
    {
        public UpdatePreferencesViewModel ViewModel { get; set; }

        public UpdatePreferencesDialog()
        {
            InitializeComponent();
            ViewModel = new UpdatePreferencesViewModel();
            DataContext = this;
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void BtnOK_OnClick(object sender, RoutedEventArgs e)
        {
            // Saving comes before Close, so an exception here leaves the dialog open.
            ViewModel.SavePreferences();
            Close();
        }
    }
}
