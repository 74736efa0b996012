/*
 * Drives the Excel wrapper the way a COM client would: through ExcelHandler, its Workbooks
 * collection, then worksheets, ranges and page setup. Results are checked by reading the saved
 * workbook back with ClosedXML, the Open XML SDK or EPPlus. Each test creates its own in-memory
 * workbook and, where it saves, writes into a folder made for the test class instance, so reading
 * back proves what the wrapper wrote and not only what it reports about itself. Cells are reached
 * by address through the sheet's Range indexer.
 */
using System;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using DocumentFormat.OpenXml.Packaging;
using EvlaVik.Office.Excel;
using EvlaVik.Office.Test;
using Xunit;

namespace EvlaVik.Office.Tests
{
    /// <summary>
    /// What the Excel part does, called as a COM client calls it and checked by reading the
    /// saved workbook back.
    /// </summary>
    public class ExcelTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder.
        /// </summary>
        private readonly string folder = OfficeFolder.New();

        private static ExcelRange Cell(ExcelWorksheet sheet, string key) => (ExcelRange)sheet.Range[key];

        [Fact]
        public void WorkbooksAreCreatedOpenedAndSaved()
        {
            var handler = new ExcelHandler();
            ExcelWorkbook workbook = handler.Workbooks.Create();
            // Unnamed sheets are called Sheet1, Sheet2 in creation order. SelectWorksheet matches
            // names regardless of case and returns null when none matches.
            workbook.Worksheets.Create().Range.SetContext("A1").Value = "first";
            workbook.Worksheets.Create();
            workbook.Worksheets.Create("Data");
            Assert.Equal("Data", workbook.SelectWorksheet("data").Name);
            Assert.Null(workbook.SelectWorksheet("Missing"));
            // At this point the sheet named Data is the active one.
            Assert.Equal("Data", workbook.ActiveWorksheet.Name);
            string path = Path.Combine(folder, "book.xlsx");
            // Save writes to the path held in PathName.
            workbook.PathName = path;
            workbook.Save();

            using (var saved = new XLWorkbook(path))
            {
                Assert.Equal(new[] { "Sheet1", "Sheet2", "Data" }, saved.Worksheets.Select(s => s.Name));
            }

            // An opened workbook starts on its first sheet, and Save writes it back to the path it
            // came from; the stream read below confirms this by finding four sheets.
            ExcelWorkbook opened = handler.Workbooks.Open(path);
            Assert.Equal(new[] { "Sheet1", "Sheet2", "Data" }, opened.Worksheets.Cast<ExcelWorksheet>().Select(s => s.Name));
            Assert.Equal("Sheet1", opened.ActiveWorksheet.Name);
            opened.Worksheets.Create("Added");
            opened.Save();
            // FromStream loads the same bytes without a path and keeps the cell value set on the
            // first sheet.
            ExcelWorkbook streamed = handler.Workbooks.FromStream(new MemoryStream(File.ReadAllBytes(path)));
            Assert.Equal("first", Cell(streamed.ActiveWorksheet, "A1").Value);
            Assert.Equal(4, streamed.Worksheets.Count);

            string template = Path.Combine(folder, "book.xltx");
            // Saving as the template type marks the package as a template. The 97–2003 format is
            // refused with a NotSupportedException whose message names .xls.
            streamed.SaveAsFormat(template, ExcelWorkbook.ExcelFileVersions.Excel2016, ExcelWorkbook.ExcelSaveTypes.ExcelTemplate);
            using (var document = SpreadsheetDocument.Open(template, false))
            {
                Assert.Equal(DocumentFormat.OpenXml.SpreadsheetDocumentType.Template, document.DocumentType);
            }
            var notWritten = Assert.Throws<NotSupportedException>(() => streamed.SaveAsFormat(Path.Combine(folder, "book.xls"), ExcelWorkbook.ExcelFileVersions.Excel97To2003));
            Assert.Contains(".xls", notWritten.Message);

            ExcelWorkbook first = handler.Workbooks.Create();
            first.Worksheets.Create("Only");
            // A second workbook created in the same handler does not leak its sheets into the
            // first workbook's save.
            handler.Workbooks.Create();
            string firstPath = Path.Combine(folder, "first.xlsx");
            first.SaveAs(firstPath);
            using (var saved = new XLWorkbook(firstPath))
            {
                Assert.Equal(new[] { "Only" }, saved.Worksheets.Select(s => s.Name));
            }

            var test = new ExcelTest();
            // The helper's workbook sits at index 0 of its handler's Workbooks, holding Sheet1
            // followed by two named sheets.
            test.CreateComplexObject();
            Assert.Equal(new[] { "Sheet1", "Two", "Three" }, ((ExcelWorkbook)test.Handler.Workbooks[0]).Worksheets.Cast<ExcelWorksheet>().Select(s => s.Name));
        }

        [Fact]
        public void RangesHoldValuesFormulasMergesAndCopies()
        {
            ExcelWorksheet sheet = new ExcelHandler().Workbooks.Create().Worksheets.Create();
            Cell(sheet, "A1").Value = "2";
            Cell(sheet, "A2").Value = "3";
            // The formula text is kept as written, and its calculated value is 5 from the two
            // values above.
            Cell(sheet, "A3").Formula = "=SUM(A1:A2)";
            Cell(sheet, "B1").Text = "needle";
            Assert.Equal("=SUM(A1:A2)", Cell(sheet, "A3").Formula);
            Assert.Equal("5", Cell(sheet, "A3").CalculatedValue);
            // The used range spans A1:B3 from the filled cells. A two-column, three-row block
            // counts 6 cells, and lower-case addresses are accepted.
            Assert.Equal("A1:B3", sheet.UsedRange.CurrentRange);
            Assert.Equal(6, Cell(sheet, "a1:b3").Count);
            Assert.Equal(3, sheet.RowCount);
            // Contains searches the cell texts of the range for the given string.
            Assert.True(sheet.Range.Contains("needle"));
            Assert.False(sheet.Range.Contains("hay"));

            // Any cell inside a merged block reports the whole block as its merged area, while a
            // cell outside one reports itself.
            Cell(sheet, "C1:D2").Merge();
            Assert.True(Cell(sheet, "D2").IsMerged);
            Assert.Equal("C1:D2", Cell(sheet, "D2").MergedArea.CurrentRange);
            Assert.Equal(new[] { "C1:D2" }, sheet.MergedRanges);
            Assert.Equal("A1", Cell(sheet, "A1").MergedArea.CurrentRange);

            // Copying shifts relative references by the same offset, four columns right, so
            // SUM(A1:A2) becomes SUM(E1:E2). Moving, unlike copying, clears the source cell.
            Cell(sheet, "A1:A3").CopyTo("E1");
            Assert.Equal("=SUM(E1:E2)", Cell(sheet, "E3").Formula);
            Cell(sheet, "B1").MoveTo("F1");
            Assert.Equal("needle", Cell(sheet, "F1").Text);
            Assert.Equal("", Cell(sheet, "B1").Text);
            // Clear removes formulas as well as values.
            Cell(sheet, "E1:E3").Clear();
            Assert.Equal("", Cell(sheet, "E3").Formula);
            // Row ranges are given in column A only: '5:8' gives A5:A8 and a single row gives
            // A5:A5. A column name gives its first cell.
            Assert.Equal("A5:A8", ((ExcelRange)sheet.Rows("5:8")).CurrentRange);
            Assert.Equal("A5:A5", ((ExcelRange)sheet.Rows("5")).CurrentRange);
            Assert.Equal("B1", sheet.Column("B").CurrentRange);
            // Releasing resources leaves the sheet's data readable afterwards.
            sheet.ReleaseResources();
            Assert.Equal("needle", Cell(sheet, "F1").Text);
            Assert.Equal("2", Cell(sheet, "A1").Value);
        }

        [Fact]
        public void FormattingIsSaved()
        {
            ExcelWorkbook workbook = new ExcelHandler().Workbooks.Create();
            ExcelWorksheet sheet = workbook.Worksheets.Create();
            ExcelRange header = Cell(sheet, "A1:B1");
            // Settings made on A1:B1 apply to every cell in it, so B1 is the cell read back.
            header.Value = "Head";
            header.Bold = true;
            header.Italic = true;
            header.FontName = "Arial";
            header.FontSize = 14;
            header.Color = "#FFFF00";
            // The integer colour is read with its low byte as red, so 0x0000FF is saved as red,
            // while the '#RRGGBB' string keeps its usual order (#FFFF00 is 255, 255, 0).
            header.TextColorRgb = 0x0000FF;
            header.NumberFormat = "0.00";
            header.HorizontalAlignment = ExcelRange.HAlign.Center;
            header.VerticalAlignment = ExcelRange.VAlign.Top;
            header.WrapText = true;
            header.Rotation = 45;
            header.Locked = false;
            // The border around the range gives B1 a thick right edge, the dotted diagonal is set
            // as DiagonalUp, and BorderColor recolours the edges, the top one included.
            header.SetBorderAround((int)ExcelRange.LineStyles.Thick);
            header.SetBorder(ExcelRange.Borders.DiagonalUp, (int)ExcelRange.LineStyles.Dotted);
            header.BorderColor = "#008000";
            header.RowHeight = 30;
            header.ColumnWidth = 25;
            // RowColor shades the whole row, which is checked far out at column Z. ClearRowShading
            // removes the shading again, leaving no fill pattern.
            Cell(sheet, "A3").RowColor = 0x00FF00;
            Cell(sheet, "A4").RowColor = 0x00FF00;
            Cell(sheet, "A4").ClearRowShading();
            Assert.Equal(ExcelRange.LineStyles.Thick, header.GetBorderStyle(ExcelRange.Borders.EdgeLeft));
            Assert.Equal(0x0000FF, header.TextColorRgb);
            Assert.Equal("#FFFF00", header.Color);
            string path = Path.Combine(folder, "format.xlsx");
            workbook.SaveAs(path);

            using (var saved = new XLWorkbook(path))
            {
                IXLStyle style = saved.Worksheet("Sheet1").Cell("B1").Style;
                Assert.True(style.Font.Bold && style.Font.Italic);
                Assert.Equal("Arial", style.Font.FontName);
                Assert.Equal(14, style.Font.FontSize);
                Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 0).ToArgb(), style.Fill.BackgroundColor.Color.ToArgb());
                Assert.Equal(System.Drawing.Color.Red.ToArgb(), style.Font.FontColor.Color.ToArgb());
                Assert.Equal("0.00", style.NumberFormat.Format);
                Assert.Equal(XLAlignmentHorizontalValues.Center, style.Alignment.Horizontal);
                Assert.Equal(XLAlignmentVerticalValues.Top, style.Alignment.Vertical);
                Assert.True(style.Alignment.WrapText);
                Assert.Equal(45, style.Alignment.TextRotation);
                Assert.False(style.Protection.Locked);
                Assert.Equal(XLBorderStyleValues.Thick, style.Border.RightBorder);
                Assert.Equal(XLBorderStyleValues.Dotted, style.Border.DiagonalBorder);
                Assert.True(style.Border.DiagonalUp);
                Assert.Equal(System.Drawing.Color.FromArgb(0, 128, 0).ToArgb(), style.Border.TopBorderColor.Color.ToArgb());
                Assert.Equal(30, saved.Worksheet("Sheet1").Row(1).Height);
                Assert.Equal(25, saved.Worksheet("Sheet1").Column(2).Width);
                // 0x00FF00 is symmetric under either byte order, so it reads back as pure green
                // (Lime).
                Assert.Equal(System.Drawing.Color.Lime.ToArgb(), saved.Worksheet("Sheet1").Cell("Z3").Style.Fill.BackgroundColor.Color.ToArgb());
                Assert.Equal(XLFillPatternValues.None, saved.Worksheet("Sheet1").Cell("Z4").Style.Fill.PatternType);
            }
        }

        [Fact]
        public void RowsAreSortedByColumns()
        {
            ExcelWorkbook workbook = new ExcelHandler().Workbooks.Create();
            ExcelWorksheet sheet = workbook.Worksheets.Create();
            string[,] rows = { { "Name", "Team", "Score" }, { "Ann", "B", "3" }, { "Bob", "A", "1" }, { "Cid", "B", "7" }, { "Dan", "A", "5" } };
            for (int row = 0; row < 5; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    Cell(sheet, "ABC"[column] + (row + 1).ToString()).Value = rows[row, column];
                }
            }
            // Sort(true) keeps row 1 as a header, and keys apply in the order added: Team
            // ascending, then Score descending. That gives team A with scores 5 then 1, followed
            // by team B with 7 then 3.
            ExcelRange table = sheet.Range.SetContext("A1:C5");
            table.AddSortColumn("B", ExcelRange.SortOrder.Ascending);
            table.AddSortColumn("C", ExcelRange.SortOrder.Descending);
            table.Sort(true);
            Assert.Equal(new[] { "Dan", "Bob", "Cid", "Ann" }, new[] { "A2", "A3", "A4", "A5" }.Select(key => Cell(sheet, key).Value));
            // A fresh range from SetContext holds only the new key. Sorting by Score ascending
            // orders the scores 1, 3, 5, 7, which is also their text order since each is a single
            // digit.
            ExcelRange again = sheet.Range.SetContext("A1:C5");
            again.AddSortColumn("C", ExcelRange.SortOrder.Ascending);
            again.Sort(true);
            string path = Path.Combine(folder, "sorted.xlsx");
            workbook.SaveAs(path);

            using (var saved = new XLWorkbook(path))
            {
                Assert.Equal(new[] { "Name", "Bob", "Ann", "Dan", "Cid" }, saved.Worksheet("Sheet1").Column(1).CellsUsed().Select(c => c.GetString()));
            }
        }

        [Fact]
        public void RowsAndColumnsAreInsertedDeletedHiddenAndFitted()
        {
            ExcelWorkbook workbook = new ExcelHandler().Workbooks.Create();
            ExcelWorksheet sheet = workbook.Worksheets.Create();
            for (int row = 1; row <= 4; row++)
            {
                Cell(sheet, "A" + row).Value = row.ToString();
            }
            Cell(sheet, "B1").Value = "b";
            Cell(sheet, "C4").Text = "a long text that needs a wide column";
            // Inserting two rows at row 2 moves the values 2 to 4 down to rows 4 to 6. Deleting
            // row 1 then removes 1 and 'b', so 2 to 4 sit in rows 3 to 5 and the long text sits in
            // C5.
            sheet.InsertRows(2, 2);
            sheet.DeleteRow(1);
            // Hiding rows 1 and 2 and then showing row 2 leaves only row 1 hidden.
            sheet.HideRows(1, 2);
            sheet.ShowRow(2);
            // Inserting column 1 shifts everything right, so the values move to column B and the
            // text to D. Deleting column C, which is now empty, brings the text back to C.
            sheet.InsertColumn(1);
            sheet.DeleteColumnByName("C");
            // The new, empty column A is hidden, and fitting C to its long text makes it wider
            // than 20.
            sheet.HideColumnByName("A");
            sheet.AutofitColumnByName("C");
            Assert.False(sheet.IsRowVisible(1));
            Assert.True(sheet.IsRowVisible(2));
            Assert.False(sheet.IsColumnVisibleByName("A"));
            Assert.True(sheet.GetColumnWidth("C") > 20);
            string path = Path.Combine(folder, "rows.xlsx");
            workbook.SaveAs(path);

            using (var saved = new XLWorkbook(path))
            {
                IXLWorksheet read = saved.Worksheet("Sheet1");
                Assert.Equal(new[] { "", "", "2", "3", "4" }, Enumerable.Range(1, 5).Select(r => read.Cell(r, 2).GetString()));
                Assert.Equal("a long text that needs a wide column", read.Cell("C5").GetString());
                Assert.True(read.Row(1).IsHidden);
                Assert.False(read.Row(2).IsHidden);
                Assert.True(read.Column(1).IsHidden);
            }
        }

        [Fact]
        public void FormulasAreEvaluated()
        {
            var handler = new ExcelHandler();
            ExcelWorkbook workbook = handler.Workbooks.Create();
            ExcelWorksheet sheet = workbook.Worksheets.Create();
            Cell(sheet, "A1").Value = "4";

            // The application evaluates a formula without any sheet, the workbook resolves
            // sheet-qualified references, and a sheet resolves plain references against itself.
            Assert.Equal("7", handler.Application.SimpleEvaluate("=3+4"));
            Assert.Equal("12", workbook.Evaluate("=Sheet1!A1*3"));
            // Evaluating through the workbook adds no worksheet.
            Assert.Equal(1, workbook.Worksheets.Count);
            Assert.Equal("5", sheet.Evaluate("=A1+1"));
            Assert.False(sheet.HasEvaluateError());
            // Unlike the sheet, the workbook throws ArgumentException on an unparsable formula,
            // and it still evaluates normally afterwards.
            Assert.Throws<ArgumentException>(() => workbook.Evaluate("=SUM(1,"));
            Assert.Equal("2", workbook.Evaluate("=1+1"));
        }

        [Fact]
        public void SheetsAndWorkbooksAreProtected()
        {
            ExcelWorkbook workbook = new ExcelHandler().Workbooks.Create();
            ExcelWorksheet sheet = workbook.Worksheets.Create();
            Cell(sheet, "A1").Value = "secret";
            // Protecting the sheet makes its cells report read-only, and the protection is saved
            // with the sheet.
            sheet.ProtectSheet("sheet");
            Assert.True(sheet.IsPasswordProtected);
            Assert.True(Cell(sheet, "A1").IsReadOnly);
            // The file's sharing settings store the write password as the value 83AF, not as the
            // password text.
            workbook.SetWritePassword("password");
            string writeProtected = Path.Combine(folder, "write.xlsx");
            workbook.SaveAs(writeProtected);
            using (var document = SpreadsheetDocument.Open(writeProtected, false))
            {
                Assert.Equal("83AF", document.WorkbookPart.Workbook.FileSharing.ReservationPassword.Value);
            }
            using (var saved = new XLWorkbook(writeProtected))
            {
                Assert.True(saved.Worksheet("Sheet1").Protection.IsPasswordProtected);
            }

            // After the sheet is unprotected, LockWorkbook returns the password it was given. The
            // saved file then needs that password: ClosedXML cannot open it, while EPPlus opens it
            // with the password and finds the cell value intact.
            sheet.UnprotectSheet("sheet");
            Assert.False(sheet.IsPasswordProtected);
            Assert.Equal("open", workbook.LockWorkbook("open"));
            string locked = Path.Combine(folder, "locked.xlsx");
            workbook.SaveAs(locked);
            Assert.ThrowsAny<Exception>(() => new XLWorkbook(locked));
            using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(locked), "open"))
            {
                Assert.Equal("secret", package.Workbook.Worksheets["Sheet1"].Cells["A1"].Value);
            }
        }

        [Fact]
        public void PageSetupIsSaved()
        {
            ExcelWorkbook workbook = new ExcelHandler().Workbooks.Create();
            ExcelPageSetup setup = workbook.Worksheets.Create().PageSetup;
            setup.TopMargin = 1.5;
            setup.BottomMargin = 1.25;
            setup.LeftMargin = 0.5;
            setup.RightMargin = 0.75;
            setup.Orientation = ExcelPageSetup.PageOrientation.Landscape;
            setup.PaperSize = ExcelPageSetup.PaperSizes.PaperA3;
            setup.Zoom = 80;
            setup.FitToPagesWide = 2;
            setup.FitToPagesTall = 3;
            // Title rows and columns use absolute notation, so '$1:$2' and '$A:$B' are saved as
            // repeat rows 1 to 2 and repeat columns 1 to 2.
            setup.TitleRows = "$1:$2";
            setup.TitleColumns = "$A:$B";
            setup.PrintHeadings = true;
            setup.PrintGridlines = true;
            // Headings, gridlines and the at-end comment placement are saved as sheet print
            // settings.
            setup.PrintCommentLocation = ExcelPageSetup.CommentPrintLocation.AtEnd;
            Assert.Equal("$1:$2", setup.TitleRows);
            string path = Path.Combine(folder, "setup.xlsx");
            workbook.SaveAs(path);

            using (var saved = new XLWorkbook(path))
            {
                IXLPageSetup read = saved.Worksheet("Sheet1").PageSetup;
                // Margins are saved in the order set: top, bottom, left, right.
                Assert.Equal(new[] { 1.5, 1.25, 0.5, 0.75 }, new[] { read.Margins.Top, read.Margins.Bottom, read.Margins.Left, read.Margins.Right });
                Assert.Equal(XLPageOrientation.Landscape, read.PageOrientation);
                Assert.Equal(XLPaperSize.A3Paper, read.PaperSize);
                Assert.Equal(2, read.PagesWide);
                Assert.Equal(3, read.PagesTall);
                Assert.Equal(new[] { 1, 2, 1, 2 }, new[] { read.FirstRowToRepeatAtTop, read.LastRowToRepeatAtTop, read.FirstColumnToRepeatAtLeft, read.LastColumnToRepeatAtLeft });
                Assert.True(read.ShowRowAndColumnHeadings && read.ShowGridlines);
                Assert.Equal(XLShowCommentsValues.AtEnd, read.ShowComments);
            }
            // The page setup stays usable after the workbook has been saved.
            setup.Zoom = 80;
            Assert.Equal(80, setup.Zoom);
        }
    }
}
