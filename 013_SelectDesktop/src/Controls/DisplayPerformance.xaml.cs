/*
 * Code-behind for a performance panel that reads the main view model from its ViewModel dependency
 * property and opens documentation or spare-parts links. The control makes itself its own
 * DataContext, so its XAML binds through the ViewModel property rather than to an inherited
 * context.
 */
using System.Windows;
using System.Windows.Controls;

using System.Diagnostics;

using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    public partial class DisplayPerformance : UserControl
    {
        // Using a DependencyProperty as the backing store for ViewModel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(DisplayPerformance));

        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public DisplayPerformance()
        {
            InitializeComponent();

            // The control's own properties become the binding source, so the ViewModel value set
            // by the host is what the markup sees.
            this.DataContext = this;
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            if (ViewModel.DocumentationUrlAvailable)
            {
                // Process.Start with a URL string hands it to the shell, which opens it in the
                // default handler for that address. This only runs when the view model reports a
                // link is available.
                System.Diagnostics.Process.Start(ViewModel.DocumentationUrl);
            }
        }

        private void BtnSpareParts_OnClick(object sender, RoutedEventArgs e)
        {
            if (ViewModel.SparePartsUrlAvailable)
            {
                System.Diagnostics.Process.Start(ViewModel.SparePartsUrl);
            }
        }
    }
}
