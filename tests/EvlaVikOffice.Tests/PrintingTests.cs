/*
 * Exercises printing and printer settings on a machine whose default printer is a CUPS PDF printer
 * named "PDF", which writes each job as a file under $HOME/PDF. The first test prints a worksheet
 * and polls that folder for a new PDF. The second reads printer settings and sets some of them.
 * The third checks handler properties that need no printer.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using EvlaVik.Office.Excel;
using Xunit;

namespace EvlaVik.Office.Tests
{
    /// <summary>
    /// Printing on the default printer, CUPS's PDF printer, which writes what it prints into $HOME/PDF;
    /// and the handler's own facts.
    /// </summary>
    public class PrintingTests
    {
        [Fact]
        public void WorksheetPrintsOnTheDefaultPrinter()
        {
            string printed = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            // Files already in the folder are recorded so that Except below picks out only the PDF
            // this job produces; a missing folder counts as empty.
            string[] before = Directory.Exists(printed) ? Directory.GetFiles(printed, "*.pdf") : new string[0];
            ExcelWorksheet sheet = new ExcelHandler().Workbooks.Create().Worksheets.Create();
            ((ExcelRange)sheet.Range["A1"]).Value = "Printed cell";
            sheet.PageSetup.PaperSize = ExcelPageSetup.PaperSizes.PaperA4;
            sheet.PrintOut();

            string pdf = null;
            // Polls up to 60 times at 500 ms, so the job has about 30 seconds to appear before the
            // assertion fails.
            for (int wait = 0; wait < 60 && pdf == null; wait++)
            {
                Thread.Sleep(500);
                pdf = Directory.Exists(printed) ? Directory.GetFiles(printed, "*.pdf").Except(before).FirstOrDefault() : null;
            }
            Assert.NotNull(pdf);
            // A short pause before opening, so a file that has only just appeared has time to be
            // completed.
            Thread.Sleep(500);
            using (var document = UglyToad.PdfPig.PdfDocument.Open(pdf))
            {
                Assert.Contains("Printed", document.GetPage(1).Text);
                // 595 points is the width of an A4 page, so this shows that the PaperSize set
                // above reached the printer.
                Assert.Equal(595, Math.Round(document.GetPage(1).Width));
            }
        }

        [Fact]
        public void PrintersAndTheirSettingsAreRead()
        {
            // The printer list must hold "PDF", and the settings below expect it to be the default
            // printer.
            Assert.Contains("PDF", new PrinterHandler().InstalledPrinters);
            var settings = new PrinterSettings();
            Assert.Equal("PDF", settings.PrinterName);
            Assert.True(settings.IsValid);
            Assert.True(settings.IsDefaultPrinter("PDF"));
            Assert.NotEmpty(settings.PaperSizes);
            settings.Copies = 3;
            settings.PageFrom = 2;
            settings.PageTo = 4;
            settings.PrintToFile = true;
            settings.DuplexType = PrinterSettings.DuplexTypes.LongEdge;
            Assert.Equal(new[] { 3, 2, 4 }, new[] { settings.Copies, settings.PageFrom, settings.PageTo });
            Assert.True(settings.PrintToFile);
            Assert.Equal(PrinterSettings.DuplexTypes.LongEdge, settings.DuplexType);
        }

        [Fact]
        public void HandlerDoublesOutputPathBackslashesAndHasNoLicence()
        {
            var handler = new ExcelHandler { OutputPath = @"C:\out\a.pdf" };
            // A local path comes back with each backslash doubled, while the UNC path below is
            // returned exactly as set.
            Assert.Equal(@"C:\\out\\a.pdf", handler.OutputPath);
            handler.OutputPath = @"\\server\share\a.pdf";
            Assert.Equal(@"\\server\share\a.pdf", handler.OutputPath);
            Assert.Equal(typeof(ExcelHandler).Assembly.GetName().Version.ToString(), handler.Version());
            Assert.False(handler.IsLicenseValid());
        }
    }
}
