/*
 * Code-behind for the pack selection panel, bound to itself so the XAML can reach the
 * MainViewModel through ViewModel. Each item button carries its PackCompressorViewModel in Tag.
 * The handlers cast sender and Tag and pass that item to the view model's add or remove method,
 * and the close button toggles the panel through the view model.
 */
using System.Windows;
using System.Windows.Controls;
using SelectBusiness.ViewModels;
using SelectDesktop.Extensions;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    public partial class PackSelection
    {
        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(PackSelection));

        public PackSelection()
        {
            InitializeComponent();

            DataContext = this;
        }

        private void btnSelectionListAdd_Click(object sender, RoutedEventArgs e)
        {
            // The cast expects these handlers to be wired to ExtendedButton controls whose Tag
            // holds a PackCompressorViewModel; any other sender or tag throws
            // InvalidCastException.
            var button = (ExtendedButton)sender;

            var packCompressor = (PackCompressorViewModel)button.Tag;

            ViewModel.AddPackCompressor(packCompressor);
        }

        private void btnPackItemAdd_Click(object sender, RoutedEventArgs e)
        {
            var button = (ExtendedButton)sender;

            var packCompressor = (PackCompressorViewModel)button.Tag;

            ViewModel.AddPackCompressor(packCompressor);
        }

        private void btnPackItemRemove_Click(object sender, RoutedEventArgs e)
        {
            var button = (ExtendedButton)sender;

            var packCompressor = (PackCompressorViewModel)button.Tag;

            ViewModel.RemovePackCompressor(packCompressor);
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.TogglePackSelection();
        }
    }
}
