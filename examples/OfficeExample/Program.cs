/*
 * Takes one output folder and, through the EvlaVik Office library, writes a sorted sales workbook,
 * a Word report and a PDF copy of the report there, then lists the installed printers. Each
 * handler sits in a using block, so the Excel handler is disposed before the Word one is created.
 * The exit code is 1 on a wrong argument count and 0 otherwise.
 */
using System;
using System.IO;
using EvlaVik.Office;
using EvlaVik.Office.Excel;
using EvlaVik.Office.Word;

namespace OfficeExample
{
    /// <summary>
    /// Does a COM client's part with the Office library: a workbook, a document and the printers.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: OfficeExample.exe OUTDIR");
                return 1;
            }
            // GetFullPath resolves a relative argument against the current directory;
            // CreateDirectory also makes any missing parent folders and does nothing if the folder
            // already exists.
            string folder = Path.GetFullPath(args[0]);
            Directory.CreateDirectory(folder);

            using (var excel = new ExcelHandler())
            {
                ExcelWorkbook workbook = excel.Workbooks.Create();
                ExcelWorksheet sales = workbook.Worksheets.Create("Sales");
                workbook.Worksheets.Create("Notes");
                string[,] rows = { { "Region", "Amount" }, { "North", "120" }, { "South", "80" }, { "East", "150" } };
                // Array row 0 goes to sheet row 1, so the header lands in A1:B1 and the three
                // regions fill rows 2 to 4.
                for (int row = 0; row < rows.GetLength(0); row++)
                {
                    sales.Range.SetContext("A" + (row + 1)).Value = rows[row, 0];
                    sales.Range.SetContext("B" + (row + 1)).Value = rows[row, 1];
                }
                ExcelRange total = sales.Range.SetContext("B6");
                total.Formula = "=SUM(B2:B4)";
                Console.WriteLine("Total: " + total.CalculatedValue);
                sales.Range.SetContext("A1:B1").Bold = true;
                // The sorted block stops at row 4, so the total in B6 stays where it is when the
                // rows are reordered.
                ExcelRange table = sales.Range.SetContext("A1:B4");
                table.AddSortColumn("B", ExcelRange.SortOrder.Descending);
                table.Sort(true);
                string xlsx = Path.Combine(folder, "sales.xlsx");
                workbook.SaveAs(xlsx);
                Console.WriteLine("Wrote " + xlsx);
            }

            using (var word = new WordHandler())
            {
                WordDocument document = word.Documents.Add();
                document.AppendText("Sales were counted by region.");
                document.Header.AppendText("Sales report");
                string docx = Path.Combine(folder, "report.docx");
                document.SaveAs(docx);
                Console.WriteLine("Wrote " + docx);
                string pdf = Path.Combine(folder, "report.pdf");
                document.SaveAsPdf(pdf);
                Console.WriteLine("Wrote " + pdf);
            }

            Console.WriteLine("Printers: " + string.Join(", ", new PrinterHandler().InstalledPrinters));
            return 0;
        }
    }
}
