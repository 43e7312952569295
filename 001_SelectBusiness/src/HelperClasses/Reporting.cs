using System.IO;
using HtmlRenderer;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace SelectBusiness.HelperClasses
{
    /// <summary>
    /// Builds a report's PDF: the cover's pages, then the report rendered from its HTML with the
    /// page header and footer, then the drawing's pages.
    /// </summary>
    public class Reporting
    {
        /// <summary>
        /// A null or empty cover or drawing is left out.
        /// </summary>
        public byte[] PdfReport(string html, int headerHeight, string header, int footerHeight, string footer, Stream drawingPdf, byte[] cover)
        {
            var report = new HtmlToPdfConverter().Convert(html, headerHeight, header, footerHeight, footer);
            using (var document = new PdfDocument())
            using (var output = new MemoryStream())
            {
                if (cover != null && cover.Length > 0)
                    AddPages(document, new MemoryStream(cover));
                AddPages(document, new MemoryStream(report));
                if (drawingPdf != null && drawingPdf.Length > 0)
                {
                    var drawing = new MemoryStream();
                    drawingPdf.Position = 0;
                    drawingPdf.CopyTo(drawing);
                    drawingPdf.Position = 0;
                    AddPages(document, drawing);
                }
                document.Save(output, false);
                return output.ToArray();
            }
        }

        private static void AddPages(PdfDocument document, Stream pdf)
        {
            using (var source = PdfReader.Open(pdf, PdfDocumentOpenMode.Import))
            {
                foreach (var page in source.Pages)
                    document.AddPage(page);
            }
        }
    }
}
