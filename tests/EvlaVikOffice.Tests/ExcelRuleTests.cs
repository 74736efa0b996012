/*
 * Checks the smaller rules of the Excel wrapper types reached from ExcelHandler: the default
 * sheet, column-name arithmetic, sort column keys, fit-to-page flags, evaluation error state,
 * calculated value types and how a failed save surfaces. Each test builds an in-memory workbook
 * through Workbooks.Create and reaches cells through the sheet's Range indexer. Only the saving
 * tests touch disk, and the default-sheet test reads its file back with ClosedXML.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using EvlaVik.Office.Excel;
using Syncfusion.ExcelToPdfConverter;
using Xunit;

namespace EvlaVik.Office.Tests
{
    /// <summary>
    /// The rules the Excel handlers follow.
    /// </summary>
    public class ExcelRuleTests
    {
        /// <summary>
        /// Indexing the sheet's Range by an address yields the range for that cell or block; the
        /// cast gives access to the ExcelRange members.
        /// </summary>
        private static ExcelRange Cell(ExcelWorksheet sheet, string key) => (ExcelRange)sheet.Range[key];

        [Fact]
        public void DefaultSheetStaysOnlyWhileItIsTheOnlyOne()
        {
            string folder = OfficeFolder.New();
            ExcelWorkbook empty = new ExcelHandler().Workbooks.Create();
            // A workbook given no sheets is saved with exactly one sheet named '_default'.
            empty.SaveAs(Path.Combine(folder, "empty.xlsx"));
            using (var saved = new XLWorkbook(Path.Combine(folder, "empty.xlsx")))
            {
                Assert.Equal("_default", saved.Worksheets.Single().Name);
            }

            ExcelWorkbook named = new ExcelHandler().Workbooks.Create();
            named.Worksheets.Create("Sheet1");
            // Once a named sheet exists, the default sheet no longer counts. An unnamed sheet
            // takes the next 'SheetN' name, giving a count of 2.
            Assert.Equal("Sheet2", named.Worksheets.Create().Name);
            Assert.Equal(2, named.Worksheets.Count);
            // Creating a sheet under an existing name returns that sheet instead of adding a
            // second one, so the count stays 2.
            Assert.Equal("Sheet1", named.Worksheets.Create("Sheet1").Name);
            Assert.Equal(2, named.Worksheets.Count);
        }

        [Fact]
        public void ColumnNamesAndRowRangesAreTranslated()
        {
            // Letters count in base 26 from A = 1 regardless of case, so AB is 1 × 26 + 2 = 28. An
            // empty or null name gives 0.
            Assert.Equal(new[] { 1, 26, 28, 0, 0 }, new[] { "A", "z", "AB", "", null }.Select(ExcelWorksheet.ColumnNameToInt));
            ExcelWorksheet sheet = new ExcelHandler().Workbooks.Create().Worksheets.Create();
            // Row ranges come back with upper-case column letters.
            Assert.Equal("B2:C3", ((ExcelRange)sheet.Rows("b2:c3")).CurrentRange);
        }

        [Fact]
        public void SortColumnsAreZeroBasedAndTakenOnce()
        {
            ExcelWorksheet sheet = new ExcelHandler().Workbooks.Create().Worksheets.Create();
            Cell(sheet, "A1").Value = "2";
            Cell(sheet, "A2").Value = "1";
            ExcelRange range = sheet.Range.SetContext("A1:C2");
            // With no sort columns added, Sort leaves the rows as they are.
            range.Sort();
            Assert.Equal("2", Cell(sheet, "A1").Value);

            // Sort keys are zero-based offsets from the range's first column, so C in A1:C2 is 2.
            // Column names match regardless of case, so 'c' repeats C and throws.
            range.AddSortColumn("C", ExcelRange.SortOrder.Ascending);
            Assert.Equal(2, range.SortOptions.Keys.Single());
            Assert.Throws<ArgumentException>(() => range.AddSortColumn("c", ExcelRange.SortOrder.Descending));
            range.SortOptions.Clear();
            range.AddSortColumn("A", ExcelRange.SortOrder.Ascending);
            // No header row is assumed by default, so A1 takes part and 1 sorts above 2. Sorting
            // then empties SortOptions, so keys do not carry over to the next sort.
            range.Sort();
            Assert.Equal("1", Cell(sheet, "A1").Value);
            Assert.Empty(range.SortOptions);
        }

        [Fact]
        public void FitToPageFlagsFollowTheLastSingleFit()
        {
            ExcelPageSetup setup = new ExcelHandler().Workbooks.Create().Worksheets.Create().PageSetup;
            // Wide 1 alone fits all columns, and wide and tall both 1 fit the whole sheet. Once
            // wide becomes 2, only the tall fit of 1 remains, which fits all rows.
            setup.FitToPagesWide = 1;
            Assert.Equal(LayoutOptions.FitAllColumnsOnOnePage, setup.FitToPageFlags);
            setup.FitToPagesTall = 1;
            Assert.Equal(LayoutOptions.FitSheetOnOnePage, setup.FitToPageFlags);
            setup.FitToPagesWide = 2;
            Assert.Equal(LayoutOptions.FitAllRowsOnOnePage, setup.FitToPageFlags);
        }

        [Fact]
        public void EvaluateReportsErrorsAndUnparsableFormulas()
        {
            ExcelWorksheet sheet = new ExcelHandler().Workbooks.Create().Worksheets.Create();
            Assert.False(sheet.HasEvaluateError());
            // An error result sets the error state. So does an unparsable formula, which returns
            // the text 'cannot parse' instead of throwing.
            Assert.Equal("#DIV/0!", sheet.Evaluate("=1/0"));
            Assert.True(sheet.HasEvaluateError());
            Assert.Equal("cannot parse", sheet.Evaluate("=SUM(1,"));
            Assert.True(sheet.HasEvaluateError());
            // After an empty result the check with its default argument is still true, while
            // passing false gives false.
            Assert.Equal("", sheet.Evaluate("=\"\""));
            Assert.True(sheet.HasEvaluateError());
            Assert.False(sheet.HasEvaluateError(false));
        }

        [Fact]
        public void CalculatedValueTakesTheFormulaResultType()
        {
            ExcelWorksheet sheet = new ExcelHandler().Workbooks.Create().Worksheets.Create();
            Cell(sheet, "A1").Value = "plain";
            Cell(sheet, "A2").Formula = "=\"a\"&\"b\"";
            Cell(sheet, "A3").Formula = "=1>0";
            Cell(sheet, "A4").Formula = "=2.5*2";
            Cell(sheet, "A5").Formula = "=NA()";

            // CalculatedValueFor reads whatever address it is given, not the range it is called
            // on. Plain values come back as stored; formula results come back as text, with TRUE
            // for a boolean, 5 for 2.5*2 and the error code for an error.
            Assert.Equal(new[] { "plain", "ab", "TRUE", "5", "#N/A" }, new[] { "A1", "A2", "A3", "A4", "A5" }.Select(Cell(sheet, "A1").CalculatedValueFor));
        }

        [Fact]
        public void FailedSaveIsReportedAsLicenceError()
        {
            ExcelWorkbook workbook = new ExcelHandler().Workbooks.Create();
            string file = Path.Combine(OfficeFolder.New(), "file");
            File.WriteAllText(file, "not a folder");
            // A path that runs through an existing file cannot be written. The resulting
            // IOException surfaces as the inner exception of a LicenseException.
            var error = Assert.Throws<LicenseException>(() => workbook.SaveAs(Path.Combine(file, "book.xlsx")));
            Assert.IsAssignableFrom<IOException>(error.InnerException);
        }
    }
}
