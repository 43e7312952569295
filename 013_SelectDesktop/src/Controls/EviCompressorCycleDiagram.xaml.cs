/*
 * Hosts a diagram control whose XAML bindings resolve against the control itself. Its
 * SystemDiagramViewModel is exposed through a ViewModel dependency property, so a parent view can
 * bind it or set it directly. The XAML wires mouse and visibility events to the handlers below.
 */
namespace SelectDesktop.Controls {
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows;
    using SelectDesktop.Extensions;
    using SelectDesktop.ViewModels;

    /// <summary>
    /// Interaction logic for EviCompressorCycleDiagram.xaml
    /// </summary>
    public partial class EviCompressorCycleDiagram : System.Windows.Controls.UserControl {
		private bool _loadingInProgress;

        /// <summary>
        /// Registered without metadata, so the view model starts as null until a parent sets or
        /// binds it, and bindings through it yield nothing before then.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ViewModelProperty = 
                DependencyProperty.Register("ViewModel", typeof(SystemDiagramViewModel), typeof(EviCompressorCycleDiagram));

        public SystemDiagramViewModel ViewModel {
            get { return this.GetValue(ViewModelProperty) as SystemDiagramViewModel; }
            set { this.SetValue(ViewModelProperty, value); }
        }

		#region constructors
        public EviCompressorCycleDiagram() {
            this.InitializeComponent();

            // Setting DataContext to this, rather than to the view model, means the XAML must bind
            // through the ViewModel property path.
            DataContext = this;
		}
		#endregion

		private void HandleClickOutsideOfControl(object sender, MouseButtonEventArgs e) {
		}

		private void LiqTemp_MouseDown(object sender, MouseButtonEventArgs e) {
		}

		private void spinEdit_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
		}

		private void spinEdit_LostMouseCapture(object sender, MouseEventArgs e) {
		}

		private void DischargeLine_MouseDown(object sender, MouseButtonEventArgs e) {
		}

		private void SuctionLine_MouseDown(object sender, MouseButtonEventArgs e) {
		}

		private void Superheat_MouseDown(object sender, MouseButtonEventArgs e) {
		}

		private void SuctionGasReturn_MouseDown(object sender, MouseButtonEventArgs e) {
		}

		private void EviLiquidLineTempRise_MouseDown(object sender, MouseButtonEventArgs e) {
		}
	}
}
