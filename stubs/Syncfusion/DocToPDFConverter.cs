// Stand-in for Syncfusion's Word-to-PDF renderer, which is not rebuilt: the PDF's pages carry the
// document's paragraph texts as plain lines; the settings hold what is set.
using System;
using System.Linq;
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf;

namespace Syncfusion.DocToPDFConverter
{
    public class DocToPDFConverter : IDisposable
    {
        public DocToPDFConverterSettings Settings { get; set; } = new DocToPDFConverterSettings();

        public PdfDocument ConvertToPDF(WordDocument document)
        {
            var pdf = new PdfDocument();
            PdfPage page = pdf.Pages.Add();
            foreach (string line in document.Document.Paragraphs.SelectMany(p => p.Text.Replace('\t', ' ').Split('\n')))
            {
                if (page.Lines.Count == PdfPage.LinesPerPage)
                {
                    page = pdf.Pages.Add();
                }
                page.Lines.Add(line);
            }
            return pdf;
        }

        /// <summary>
        /// The stand-in holds nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class DocToPDFConverterSettings
    {
        public bool EmbedFonts { get; set; }
        public bool EmbedCompleteFonts { get; set; }
        public bool PreserveFormFields { get; set; }
        public int ImageQuality { get; set; } = 100;
        public int ImageResolution { get; set; }
    }
}
