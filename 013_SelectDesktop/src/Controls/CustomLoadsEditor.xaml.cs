/*
 * Hosts a MainViewModel in a user control: the ViewModel dependency property stores it, and
 * because DataContext is the control itself, XAML bindings reach the model through the ViewModel
 * path.
 */
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    public partial class CustomLoadsEditor : UserControl
    {
        public static readonly System.Windows.DependencyProperty ViewModelProperty = System.Windows.DependencyProperty.Register(
            "ViewModel", typeof(MainViewModel), typeof(CustomLoadsEditor));

        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public CustomLoadsEditor()
        {
            InitializeComponent();
            DataContext = this;
        }
    }
}
