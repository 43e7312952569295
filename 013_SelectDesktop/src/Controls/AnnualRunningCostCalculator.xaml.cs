using System.Windows;
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// The annual running cost of the selection and of its comparison case, with the day and night temperature graphs.
    /// </summary>
    public partial class AnnualRunningCostCalculator : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(AnnualRunningCostCalculator));

        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public AnnualRunningCostCalculator()
        {
            InitializeComponent();
            // The control is its own DataContext, so bindings go through the ViewModel property.
            DataContext = this;
        }
    }
}
