/*
 * Dialog that collects a comment for sharing and exposes it through Caption. The window title is
 * built from the culture-specific resource strings. Clicking the button stores the text and ends
 * the dialog with a true result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Resources;
using MapMeasurement.Utilities;

namespace MapMeasurement
{
    /// <summary>
    /// Interaction logic for FbShareWindow.xaml
    /// </summary>
    public partial class FbShareWindow
    {
        public string Caption { get; set; }
        private ResourceManager resourceManager = new ResourceManager("MapMeasurement.Properties.Resources", System.Reflection.Assembly.GetExecutingAssembly());

        public FbShareWindow()
        {
            InitializeComponent();

            Title = string.Format("{0} - {1}", Utility.GetCultureStringValue(resourceManager, "APPLICATION_NAME"), Utility.GetCultureStringValue(resourceManager, "WINDOW_TITLE_FACEBOOK_SHARE"));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Caption = txtComments.Text;
            // Caption is set first so it is ready when ShowDialog returns true; setting
            // DialogResult closes a modal window.
            this.DialogResult = true;
        }
    }
}
