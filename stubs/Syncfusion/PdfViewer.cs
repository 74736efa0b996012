// Stand-in for Syncfusion's PDF viewer control, which is not rebuilt: it loads a PDF's page texts through
// PdfPig and prints them, a page each, through System.Drawing.Printing.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace Syncfusion.Windows.Forms.PdfViewer
{
    public class PdfViewerControl : Control
    {
        private List<string> pages = new List<string>();
        private int printed;

        public PdfViewerControl()
        {
            PrintDocument.BeginPrint += BeginPrint;
            PrintDocument.PrintPage += PrintPage;
        }

        public PrintDocument PrintDocument { get; } = new PrintDocument();

        public void Load(Stream stream)
        {
            stream.Position = 0;
            using (var document = UglyToad.PdfPig.PdfDocument.Open(stream))
            {
                pages = document.GetPages().Select(p => ContentOrderTextExtractor.GetText(p)).ToList();
            }
        }

        /// <summary>
        /// Prints on the document's printer, after the print dialog when asked for and accepted.
        /// </summary>
        public void Print(bool showPrintDialog)
        {
            if (showPrintDialog)
            {
                using (var dialog = new PrintDialog { Document = PrintDocument })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                }
            }
            PrintDocument.Print();
        }

        /// <summary>
        /// A paper size given by its kind alone takes its measures from the printer's paper of that kind.
        /// </summary>
        private void BeginPrint(object sender, PrintEventArgs e)
        {
            printed = 0;
            PaperSize size = PrintDocument.DefaultPageSettings.PaperSize;
            if (size.Width == 0 || size.Height == 0)
            {
                PrintDocument.DefaultPageSettings.PaperSize = PrintDocument.PrinterSettings.PaperSizes.Cast<PaperSize>().FirstOrDefault(p => p.RawKind == size.RawKind)
                    ?? PrintDocument.PrinterSettings.DefaultPageSettings.PaperSize;
            }
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            using (var font = new Font(FontFamily.GenericSansSerif, 10))
            {
                e.Graphics.DrawString(pages.Count > printed ? pages[printed] : string.Empty, font, Brushes.Black, e.MarginBounds);
            }
            printed++;
            e.HasMorePages = printed < pages.Count;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PrintDocument.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
