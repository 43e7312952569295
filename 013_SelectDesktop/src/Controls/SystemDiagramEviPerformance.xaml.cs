/*
 * Hosts a SystemDiagramViewModel in a user control: the ViewModel dependency property stores it,
 * and with DataContext set to the control itself, XAML bindings reach it through the ViewModel
 * path.
 */
using System.Windows;
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    public partial class SystemDiagramEviPerformance : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            "ViewModel", typeof(SystemDiagramViewModel), typeof(SystemDiagramEviPerformance));

        public SystemDiagramViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as SystemDiagramViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public SystemDiagramEviPerformance()
        {
            InitializeComponent();
            DataContext = this;
        }
    }
}
