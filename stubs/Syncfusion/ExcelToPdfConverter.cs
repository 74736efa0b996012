// Stand-in for Syncfusion's Excel-to-PDF renderer, which is not rebuilt: the PDF's pages carry the texts
// of the sheet's used rows as plain lines; the settings hold what is set.
using System.Linq;
using ClosedXML.Excel;
using Syncfusion.Pdf;
using Syncfusion.XlsIO;

namespace Syncfusion.ExcelToPdfConverter
{
    public class ExcelToPdfConverter
    {
        private readonly IWorksheet worksheet;

        public ExcelToPdfConverter(IWorksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public PdfDocument Convert(ExcelToPdfConverterSettings settings)
        {
            var document = new PdfDocument();
            PdfPage page = document.Pages.Add();
            foreach (IXLRangeRow row in worksheet.Sheet.RangeUsed()?.Rows() ?? Enumerable.Empty<IXLRangeRow>())
            {
                if (page.Lines.Count == PdfPage.LinesPerPage)
                {
                    page = document.Pages.Add();
                }
                page.Lines.Add(string.Join("    ", row.Cells().Select(c => c.GetFormattedString())));
            }
            return document;
        }
    }

    public class ExcelToPdfConverterSettings
    {
        public GridLinesDisplayStyle DisplayGridLines { get; set; }
        public LayoutOptions LayoutOptions { get; set; }
    }

    public enum GridLinesDisplayStyle { Auto, Visible, Invisible }

    public enum LayoutOptions { NoScaling, FitAllColumnsOnOnePage, FitAllRowsOnOnePage, FitSheetOnOnePage }
}
