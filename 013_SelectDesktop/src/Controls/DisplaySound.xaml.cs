/*
 * Hosts the sound graph and asks the view model to redraw its image at the current pixel size of
 * the graph container whenever the control loads or is resized. Nothing happens while no view
 * model is set.
 */
using System.Windows;
using System.Windows.Controls;
using SelectConfiguration;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls {
	public partial class DisplaySound : UserControl
	{
		public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(DisplaySound));

		public MainViewModel ViewModel
		{
			get { return GetValue(ViewModelProperty) as MainViewModel; }
			set { SetValue(ViewModelProperty, value); }
		}

		public DisplaySound()
		{
			InitializeComponent();
			// Bindings in the markup resolve against this control, so they reach the view model
			// through the ViewModel property.
			DataContext = this;
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			UpdateGraph();
		}

		private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateGraph();
		}

		protected void UpdateGraph()
		{
			if(ViewModel != null) {
				// Sizes are truncated to whole pixels, so 320.6 by 180.4 is passed as 320 by 180.
				this.ViewModel.UpdateSoundImage(
					((int)(this.dpGraphContainer.ActualWidth)), ((int)(this.dpGraphContainer.ActualHeight))
				);
			}
		}
	}
}
