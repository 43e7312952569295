/*
 * Code-behind for the Families control: it exposes a MainViewModel through the ViewModel
 * dependency property and sets DataContext to itself, so XAML bindings read the data through that
 * property.
 */
using System.Windows;
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for Families.xaml
    /// </summary>
    public partial class Families : UserControl
    {
        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(Families));

        public Families()
        {
            InitializeComponent();
            
            this.DataContext = this;
        }

    }
}
