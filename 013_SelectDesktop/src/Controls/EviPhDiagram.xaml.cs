/*
 * Code-behind for the EviPhDiagram control, which lets the user pick a system variable on the
 * diagram: each click handler passes one SystemVariables value to ViewModel.SetVariable.
 * DataContext is set to the control itself, so ViewModel must be assigned by the host.
 */
using System.Windows;
using System.Windows.Controls;
using SelectDesktop.ViewModels;
using SelectBusiness.Concrete;
using System.Windows.Markup;
using System.Windows.Media.Effects;
using SelectDesktop.Tools;
using SelectDesktop.Extensions;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for EviPhDiagram.xaml
    /// </summary>
    public partial class EviPhDiagram : UserControl
    {
        public SystemDiagramViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as SystemDiagramViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }
        /// <summary>
        /// Registered without metadata, so the default value is null and no change callback runs.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(SystemDiagramViewModel), typeof(EviPhDiagram));

        public EviPhDiagram()
        {
            InitializeComponent();
            DataContext = this;
        }

        private void btnLiquidTemp_Click(object sender, RoutedEventArgs e)
        {
            // ViewModel is read at click time; if the host never assigned it, this call throws
            // NullReferenceException.
            ViewModel.SetVariable(SystemVariables.LiquidTemperature);
        }

        private void btnUsefulSuperheat_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SetVariable(SystemVariables.UsefulSuperheat);
        }

        private void btnEviLiquidLine_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SetVariable(SystemVariables.EviLiquidLineTempRise);
        }

        private void btnSuctionGasReturn_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.SetVariable(SystemVariables.SuctionGasReturn);
        }
    }
}
