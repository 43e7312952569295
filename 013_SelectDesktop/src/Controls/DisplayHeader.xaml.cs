/*
 * Code-behind for a header control that steps the shared main view model's selected base model
 * backwards or forwards and closes its side panels. The view model comes from the ViewModel
 * dependency property, so the host must bind or set it before the buttons do anything.
 */
using System.Windows;
using System.Windows.Controls;

using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    public partial class DisplayHeader : UserControl
    {
        private const int DECREMENT_BY_ONE = -1;

        private const int INCREMENT_BY_ONE = 1;

        // Using a DependencyProperty as the backing store for ViewModel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(DisplayHeader));

        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public DisplayHeader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Steps back one base model. Clicks are ignored while no view model has been assigned.
        /// </summary>
        private void btnPrevious_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.ChangeSelectedBaseModelByAmount(DECREMENT_BY_ONE);
            }
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.ChangeSelectedBaseModelByAmount(INCREMENT_BY_ONE);
            }
        }

        /// <summary>
        /// Each toggle runs only when its flag is on, so a click switches off whichever of the pack
        /// and annual running cost displays is showing and leaves hidden ones hidden.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            if (ViewModel.ShowPack)
            {
                ViewModel.TogglePackSelection();
            }
            if (ViewModel.ShowAnnualRunningCost)
            {
                ViewModel.ToggleAnnualRunningCost();
            }
        }
    }
}
