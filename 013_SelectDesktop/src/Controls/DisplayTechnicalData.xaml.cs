/*
 * A control that shows the selected model's technical data through its ViewModel property.
 */
using System.Windows;
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// The mechanical and electrical data of the selected model.
    /// </summary>
    public partial class DisplayTechnicalData : UserControl
    {
        /// <summary>
        /// It is registered without metadata, so the default is null and no change callback runs.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(DisplayTechnicalData));

        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public DisplayTechnicalData()
        {
            InitializeComponent();
            // With the control as its own context, bindings in its markup reach the model through
            // ViewModel.
            DataContext = this;
        }
    }
}
