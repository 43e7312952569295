/*
 * User control that shows data from a MainViewModel supplied through its ViewModel dependency
 * property. The constructor makes the control its own DataContext, so XAML bindings reach the view
 * model through the ViewModel path.
 */
namespace SelectDesktop.Controls {
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// Interaction logic for DisplayMotorCodes.xaml
    /// </summary>
    public partial class DisplayMotorCodes : UserControl {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(SelectDesktop.ViewModels.MainViewModel), typeof(DisplayMotorCodes));
        
        public DisplayMotorCodes() {
            this.InitializeComponent();
            this.DataContext = this;
        }
        
        public SelectDesktop.ViewModels.MainViewModel ViewModel {
            get {
                // Returns null when nothing has been set or when the stored value is not a
                // MainViewModel.
                return this.GetValue(DisplayMotorCodes.ViewModelProperty) as SelectDesktop.ViewModels.MainViewModel;
            }
            set {
                this.SetValue(DisplayMotorCodes.ViewModelProperty, value);
            }
        }
    }
}
