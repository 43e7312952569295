/*
 * A control that binds to itself and asks the main view model to redraw the envelope image each
 * time it is resized, passing the new size in whole pixels.
 */
using System.Windows;
using System.Windows.Controls;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// The operating envelope of the selected model, drawn to the size the control has.
    /// </summary>
    public partial class DisplayEnvelope : UserControl
    {
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(DisplayEnvelope));

        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public DisplayEnvelope()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// The double sizes are cast to int, so fractions are dropped. For example, 300.7 by 200.2
        /// becomes 300 by 200.
        /// </summary>
        private void Envelope_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // If no view model is bound yet, the resize is ignored and that size is not drawn.
            if (ViewModel != null)
                ViewModel.UpdateEnvelopeImage((int)e.NewSize.Width, (int)e.NewSize.Height);
        }
    }
}
