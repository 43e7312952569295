// Stand-in for an HTML-to-PDF renderer. Laying out HTML is a renderer's work, which this stand-in
// does not do: it gives one blank A4 page for the document, leaving the header and footer heights
// free, so that the PDF a caller builds around it has the report's place and page count of one.
using System.IO;
using PdfSharp;
using PdfSharp.Pdf;

namespace HtmlRenderer
{
    public class HtmlToPdfConverter
    {
        public byte[] Convert(string html, int headerHeight, string headerHtml, int footerHeight, string footerHtml)
        {
            using (var document = new PdfDocument())
            using (var stream = new MemoryStream())
            {
                document.AddPage().Size = PageSize.A4;
                document.Save(stream, false);
                return stream.ToArray();
            }
        }
    }
}
