/*
 * Raises its own Click event, with itself as sender, when its content is clicked, and holds a
 * MainViewModel in a bindable dependency property so that clicking the icon turns on that view
 * model's system view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    public partial class MiniCompressorCycleDiagram : UserControl
    {
        public event EventHandler Click;

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(MiniCompressorCycleDiagram));

        public MainViewModel ViewModel
        {
            get => (MainViewModel)this.GetValue(ViewModelProperty);
            set => this.SetValue(ViewModelProperty, value);
        }

        public MiniCompressorCycleDiagram()
        {
            InitializeComponent();
        }

        private void control_Click(object sender, RoutedEventArgs e)
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        private void Icon_Click(object sender, MouseButtonEventArgs e)
        {
            // The property defaults to null, so ViewModel must be set before the icon is clicked.
            ViewModel.SystemView = true;
        }
    }
}
