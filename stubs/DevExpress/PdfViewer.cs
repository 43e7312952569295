// Stand-in for DevExpress.Xpf.PdfViewer: PDF pages are a renderer's work, which the stand-in does not do;
// the control holds the document it is given and shows its size, and zooms a factor of its own.
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.PdfViewer
{
    public class PdfCommandProvider : FrameworkElement
    {
    }

    public class PdfViewerControl : ContentControl
    {
        public static readonly DependencyProperty DocumentSourceProperty = DependencyProperty.Register("DocumentSource", typeof(object), typeof(PdfViewerControl),
            new PropertyMetadata((d, e) => ((PdfViewerControl)d).Content = e.NewValue is Stream ? "PDF, " + ((Stream)e.NewValue).Length + " bytes" : null));

        public PdfViewerControl()
        {
            ZoomFactor = 1;
            PrintDocumentCommand = new DelegateCommand(() => { });
            ZoomInCommand = new DelegateCommand(() => ZoomFactor *= 1.25);
            ZoomOutCommand = new DelegateCommand(() => ZoomFactor /= 1.25);
        }

        public object DocumentSource { get { return GetValue(DocumentSourceProperty); } set { SetValue(DocumentSourceProperty, value); } }

        public PdfCommandProvider CommandProvider { get; set; }

        public double ZoomFactor { get; private set; }

        public ICommand PrintDocumentCommand { get; private set; }

        public ICommand ZoomInCommand { get; private set; }

        public ICommand ZoomOutCommand { get; private set; }
    }
}
