using System.Windows;
using System.Windows.Controls;


using SelectBusiness.Concrete;
using SelectBusiness.ViewModels;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for RefrigerantDetails.xaml
    /// </summary>
    public partial class RefrigerantDetails : UserControl
    {
        /// <summary>
        /// This is a dependency property so the parent can bind it.
        /// </summary>
        public SystemDiagramViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as SystemDiagramViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        // Using a DependencyProperty as the backing store for ViewModel.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(SystemDiagramViewModel), typeof(RefrigerantDetails));

        public RefrigerantDetails()
        {
            InitializeComponent();

            // The DataContext is the control itself, so a ViewModel binding set on this element
            // needs an explicit source such as ElementName or RelativeSource.
            this.DataContext = this;
        }
    }
}
