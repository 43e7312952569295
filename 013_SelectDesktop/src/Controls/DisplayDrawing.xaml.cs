/*
 * Code-behind for a drawing view whose bindings resolve against the control itself, which exposes
 * the MainViewModel through the ViewModel dependency property. On load the toolbar hides its
 * overflow area. The PDF button saves the view model's drawing to a file the user picks and
 * remembers that folder, and the 3D button hands off to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using SelectDesktop.ViewModels;

namespace SelectDesktop.Controls
{
    /// <summary>
    /// Interaction logic for DisplayDrawing.xaml
    /// </summary>
    public partial class DisplayDrawing
    {
        #region view model implementation

        public MainViewModel ViewModel
        {
            get { return GetValue(ViewModelProperty) as MainViewModel; }
            set { SetValue(ViewModelProperty, value); }
        }

        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register("ViewModel", typeof(MainViewModel), typeof(DisplayDrawing));

        #endregion view model implementation

        #region methods

        public DisplayDrawing()
        {
            InitializeComponent();
            // Setting the DataContext to the control lets the XAML bind through ViewModel instead
            // of inheriting the parent's context.
            DataContext = this;
        }

        #region event handlers

        private void ToolBar_Loaded(object sender, RoutedEventArgs e)
        {
            var toolBar = sender as ToolBar;
            // The overflow part is looked up by name in the toolbar's template; if the template
            // has no such part, nothing is hidden.
            var overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            if (overflowGrid != null)
            {
                overflowGrid.Visibility = Visibility.Collapsed;
            }
        }

        private void btnOpenPdf_Click(object sender, RoutedEventArgs e)
        {
            // Without a PDF on the view model the button does nothing and no dialog opens.
            if (ViewModel.DrawingPdf != null)
            {
                var saveFileDialog = new SaveFileDialog
                {
                    InitialDirectory = ViewModel.LastSaveDirectory,
                    FileName = ViewModel.DrawingName,
                    DefaultExt = ".pdf",
                    Filter = string.Format("{0} (*.pdf)|*.pdf", "*** pdf files (tb translated) ***")
                };
                saveFileDialog.OverwritePrompt = true;
                if (saveFileDialog.ShowDialog() == true)
                {
                    ViewModel.ExportDrawing(saveFileDialog.FileName);
                    // The folder is cut at the last backslash, so C:\Drawings\part.pdf is
                    // remembered as C:\Drawings for the next dialog.
                    ViewModel.LastSaveDirectory = saveFileDialog.FileName.Substring(0, saveFileDialog.FileName.LastIndexOf(@"\"));
                }
            }
        }

        private void btDownload3DFile_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.Open3dDrawingWebLink();
        }

        #endregion event handlers

        #endregion methods
    }
}
