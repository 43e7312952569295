/*
 * Code-behind for a user control that draws a compressor cycle diagram with five ExtendedSpinEdit
 * inputs; the generated Connect method stores those inputs in fields and routes MouseDown from
 * each paired Image and WrapPanel to the matching handler below. The constructor sets DataContext
 * to the control itself, so the host must assign ViewModel directly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SelectDesktop.ViewModels;
using SelectBusiness.Concrete;
using System.Windows.Markup;
using System.Windows.Media.Effects;
using SelectDesktop.Tools;
using SelectDesktop.Extensions;
using DevExpress.Xpf.Core;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for CompressorCycleDiagram.xaml
    /// </summary>
    public partial class CompressorCycleDiagram : UserControl
    {
        public SystemDiagramViewModel ViewModel
        {
            // The getter uses as, so it yields null when the property is unset or holds an object
            // of another type.
            get { return GetValue(ViewModelProperty) as SystemDiagramViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(SystemDiagramViewModel), typeof(CompressorCycleDiagram));

        public CompressorCycleDiagram()
        {
            InitializeComponent();
            // Replacing the inherited DataContext makes XAML bindings resolve against this
            // control, reaching the data through ViewModel.
            DataContext = this;

        }

        private void LiqTemp_MouseDown(object sender, MouseButtonEventArgs e)
        {
          
        }

        private bool _loadingInProgress = false;

        private void spinEdit_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            
        }

        private void HandleClickOutsideOfControl(object sender, MouseButtonEventArgs e)
        {

        }

        private void spinEdit_LostMouseCapture(object sender, MouseEventArgs e)
        {

        }

        private void DischargeLine_MouseDown(object sender, MouseButtonEventArgs e)
        {
          
        }

        private void SuctionLine_MouseDown(object sender, MouseButtonEventArgs e)
        {
         
        }
        private void Superheat_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
        }

        private void SuctionGasReturn_MouseDown(object sender, MouseButtonEventArgs e)
        {
           
        }
    }
}
