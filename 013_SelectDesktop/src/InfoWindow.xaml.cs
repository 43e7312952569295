/*
 * A simple window that shows an info view model and records when it has closed. Callers assign
 * ViewModel after construction, and the window itself is the binding source throughout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using System.ComponentModel;

using SelectBusiness.Abstract;
using SelectBusiness.Concrete;
using SelectBusiness.ViewModels;

using SelectDesktop.ViewModels;

namespace SelectDesktop
{
    /// <summary>
    /// Interaction logic for InfoWindow.xaml
    /// </summary>
    public partial class InfoWindow : Window
    {
        /// <summary>
        /// Set from the Closing handler. A closed WPF window cannot be shown again, so holders can
        /// test this flag first.
        /// </summary>
        public bool IsClosed { get; set; }

        private InfoViewModel _viewModel;

        /// <summary>Set after the window is made, so the bindings read it again.</summary>
        public InfoViewModel ViewModel
        {
            get { return _viewModel; }
            // Clearing DataContext first matters because assigning the same object again raises no
            // change and bindings would keep the old values.
            set { _viewModel = value; DataContext = null; DataContext = this; }
        }

        public InfoWindow()
        {
            InitializeComponent();

            this.DataContext = this;
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            this.IsClosed = true;
        }

        private void BtnContinue_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
