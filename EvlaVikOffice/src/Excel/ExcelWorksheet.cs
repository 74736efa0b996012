/*
 * Wraps one Syncfusion XlsIO worksheet for COM clients, finding it by name in the engine's
 * worksheets or creating it, and exposes rows, columns, ranges, protection, formula evaluation and
 * printing. Most members pass straight through to the wrapped IWorksheet, and row and column
 * helpers take either 1-based numbers or letter names converted by ColumnNameToInt. UsedRange and
 * Rows both re-point the single ExcelRange held in Range, so a reference obtained earlier follows
 * the latest address. Evaluate stores its result in a field that HasEvaluateError reads
 * afterwards, so the two must be called in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Syncfusion.Calculate;
using Syncfusion.ExcelToPdfConverter;
using Syncfusion.Windows.Forms.PdfViewer;
using Syncfusion.XlsIO;

namespace EvlaVik.Office.Excel
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("DORVADEX.Interop.Office.ExcelWorksheet")]
    public class ExcelWorksheet : IDisposable
    {
        private readonly IWorksheet worksheet;
        private readonly ExcelEngine excelEngine;
        /// <summary>
        /// Last result of Evaluate, kept so HasEvaluateError can classify it; null until Evaluate
        /// first runs.
        /// </summary>
        private string evaluationResult;
        /// <summary>
        /// Sentinel stored when the calc engine rejects a formula with ArgumentException;
        /// HasEvaluateError counts it as an error.
        /// </summary>
        private const string CannotParseResult = "cannot parse";

        /// <summary>
        /// Hidden from COM; Dispose(bool) empties it by disposing the last entry until none remain.
        /// </summary>
        [ComVisible(false)]
        public Dictionary<string, ExcelRange> RangeClones { get; set; } = new Dictionary<string, ExcelRange>();

        public ExcelWorksheet(ExcelEngine engine, string sheetName)
        {
            excelEngine = engine;
            // A null lookup means no sheet of that name exists; IsNew records this before the
            // fallback creates one, and ExcelWorksheets.Create uses it to decide whether to add
            // the wrapper to its list.
            var existingWorksheet = engine.Excel.Worksheets[sheetName];
            IsNew = existingWorksheet == null;
            worksheet = existingWorksheet ?? engine.Excel.Worksheets.Create(sheetName);
            // This is the shared range that UsedRange and Rows re-point; Column builds separate
            // instances instead.
            Range = new ExcelRange(engine, worksheet, this);
            PageSetup = new ExcelPageSetup(worksheet);
            PrinterSettings = new PrinterSettings();
        }

        public string Name { get { return worksheet.Name; } set { worksheet.Name = value;  } }
        public int ZoomPercent { get { return worksheet.Zoom; } set { worksheet.Zoom = value; } }
        public bool IsPasswordProtected { get { return worksheet.IsPasswordProtected; } }
        public ExcelRange Range { get; set; }

        public bool IsNew { get; internal set; }
        public PrinterSettings PrinterSettings { get; set; }



        public ExcelRange UsedRange
        {
            get
            {
                // Moves the shared Range to the used area's address, so references obtained
                // earlier from Range or Rows see this address too.
                Range.SetContext(worksheet.UsedRange.AddressLocal);
                return Range;
            }
        }

        public string[] MergedRanges
        {
            get
            {
                var ranges = worksheet.MergedCells;
                // Null is passed on to the caller rather than turned into an empty array.
                if (ranges == null)
                {
                    return null;
                }

                return ranges.Select(x => x.AddressLocal).ToArray();
            }
        }

        public ExcelPageSetup PageSetup { get; set; }

        public void ProtectSheet(string password)
        {
            worksheet.Protect(password, ExcelSheetProtection.All);
        }

        public void UnprotectSheet(string password)
        {
            worksheet.Unprotect(password);
        }

        public string Evaluate(string formulaValue)
        {
            // The calc engine is created on first evaluation and then stays on the worksheet for
            // later calls.
            if (worksheet.CalcEngine == null)
            {
                worksheet.CalcEngine = new CalcEngine(worksheet);
            }

            try
            {
                evaluationResult = worksheet.CalcEngine.ParseAndComputeFormula(formulaValue);
            }
            catch (ArgumentException)
            {
                evaluationResult = CannotParseResult;
            }

            return evaluationResult;
        }

        /// <summary>
        /// An empty result is an error only when emptyStringIsError is true. Otherwise the result
        /// is an error if the formula did not parse or if it is one of the engine's formula error
        /// strings. Before any evaluation, or with no calc engine, this returns false.
        /// </summary>
        public bool HasEvaluateError(bool emptyStringIsError = true)
        {
            if (evaluationResult == string.Empty)
            {
                return emptyStringIsError;
            }

            // The null-conditional call compared with true makes a missing calc engine count as no
            // error instead of throwing.
            return evaluationResult == CannotParseResult || worksheet.CalcEngine?.FormulaErrorStrings.Contains(evaluationResult) == true;
        }

        public void PrintOut(bool showDialog = false)
        {
            // Printing goes through PDF: the sheet is converted with gridline and fit-to-page
            // options taken from PageSetup, saved to memory, loaded into a viewer control and
            // printed from there.
            var pdfConverter = new ExcelToPdfConverter(worksheet);
            var settings = new ExcelToPdfConverterSettings
            {
                DisplayGridLines = PageSetup.PrintGridlines ? GridLinesDisplayStyle.Visible : GridLinesDisplayStyle.Invisible,
                LayoutOptions = PageSetup.FitToPageFlags
            };

            var pdfDocument = pdfConverter.Convert(settings);
            // The XlsIO paper size enum value is used directly as the printer's raw paper kind.
            PrinterSettings.PaperSize = new System.Drawing.Printing.PaperSize() { RawKind = (int)worksheet.PageSetup.PaperSize };

            using (var stream = new System.IO.MemoryStream())
            {
                using (var pdfViewer = new PdfViewerControl())
                {
                    // The stream and viewer are disposed only after Print returns, so the loaded
                    // PDF stays available while printing.
                    pdfDocument.Save(stream);
                    pdfViewer.Load(stream);
                    pdfViewer.PrintDocument.DefaultPageSettings.PaperSize = PrinterSettings.PaperSize;
                    pdfViewer.PrintDocument.DefaultPageSettings.Landscape = worksheet.PageSetup.Orientation == ExcelPageOrientation.Landscape;
                    pdfViewer.Print(showDialog);
                }
            }
        }

        public void CopyRange(string sourceRangeKey, string destinationRangeKey, bool keepFormatting = true)
        {
            // keepFormatting true copies with ExcelCopyRangeOptions.All, false with None.
            worksheet.Range[sourceRangeKey].CopyTo(worksheet.Range[destinationRangeKey], keepFormatting ? ExcelCopyRangeOptions.All : ExcelCopyRangeOptions.None);
        }

        public void MoveRange(string sourceRangeKey, string destinationRangeKey, bool keepFormatting = true)
        {
            // Copy runs before Clear so the destination receives the source content before the
            // source is wiped.
            CopyRange(sourceRangeKey, destinationRangeKey, keepFormatting);
            worksheet.Range[sourceRangeKey].Clear();
        }

        /// <summary>
        /// Releases the cloned ranges.
        /// </summary>
        public void ReleaseResources()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases the cloned ranges and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && RangeClones.Any())
            {
                // The loop ends only when RangeClones is empty; nothing here removes entries, so
                // each clone's Dispose must take itself out of the dictionary.
                while (RangeClones.Count > 0)
                {
                    RangeClones.Last().Value.Dispose();
                }
            }
        }

        #region Rows

        /// <summary>
        /// Counts rows of the used range only, not the whole sheet.
        /// </summary>
        public int RowCount { get { return worksheet.UsedRange.Rows.Length; } }

        /// <summary>
        /// A purely numeric "first:last" such as "5:8" becomes "A5:A8", and a single row "5"
        /// becomes "A5:A5". Input with letters is passed through unchanged. This also re-points
        /// the shared Range.
        /// </summary>
        public object Rows(string range)
        {
            var rangesString = range;

            if (!range.Any(char.IsLetter))
            {
                var rangeArray = range.Split(':');
                rangesString = string.Format("A{0}:A{1}", rangeArray[0], rangeArray[rangeArray.Length - 1]);
            }

            // Returns what SetContext returns on the shared Range, which is also left pointing at
            // this address.
            return Range.SetContext(rangesString);
        }

        public void DeleteRow(int row) { worksheet.DeleteRow(row); }
        public void DeleteRows(int firstRow, int count)
        {
            worksheet.DeleteRow(firstRow, count);
        }

        public void InsertRow(int row) { worksheet.InsertRow(row); }
        public void InsertRows(int row, int count) { worksheet.InsertRow(row, count); }

        public void ShowRow(int row) { worksheet.ShowRow(row, true); }
        public void ShowRows(int firstRow, int count)
        {
            // Visits rows firstRow through firstRow + count - 1; ShowRows(3, 2) shows rows 3 and
            // 4, and a count of zero or less does nothing.
            for (var rowNumber = 0; rowNumber < count; rowNumber++)
            {
                ShowRow(firstRow + rowNumber);
            }
        }

        public void HideRow(int row) { worksheet.ShowRow(row, false); }
        public void HideRows(int firstRow, int count)
        {
            // Same span as ShowRows: HideRows(3, 2) hides rows 3 and 4.
            for (var rowNumber = 0; rowNumber < count; rowNumber++)
            {
                HideRow(firstRow + rowNumber);
            }
        }

        public bool IsRowVisible(int row) { return worksheet.IsRowVisible(row); }

        public void AutofitRow(int row) { worksheet.AutofitRow(row); }
        public void AutofitRows(int firstRow, int count)
        {
            for (var rowNumber = 0; rowNumber < count; rowNumber++)
            {
                AutofitRow(firstRow + rowNumber);
            }
        }

        #endregion

        #region Columns

        public int ColumnCount { get { return worksheet.UsedRange.Columns.Length; } }

        public void DeleteColumn(int columnNumber) { worksheet.DeleteColumn(columnNumber); }
        /// <summary>
        /// Letter names go through ColumnNameToInt, so "C" deletes column 3.
        /// </summary>
        public void DeleteColumnByName(string columnName) { worksheet.DeleteColumn(ColumnNameToInt(columnName)); }

        public void DeleteColumns(int firstColumn, int count)
        {
            worksheet.DeleteColumn(firstColumn, count);
        }

        public void DeleteColumnsByName(string firstColumnName, int count)
        {
            worksheet.DeleteColumn(ColumnNameToInt(firstColumnName), count);
        }

        public void InsertColumn(int columnNumber) { worksheet.InsertColumn(columnNumber); }
        public void InsertColumns(int columnNumber, int count) { worksheet.InsertColumn(columnNumber, count); }
        public void InsertColumnsByName(string firstColumnName, int count) { worksheet.InsertColumn(ColumnNameToInt(firstColumnName), count); }

        public void ShowColumn(int columnNumber) { worksheet.ShowColumn(columnNumber, true); }
        public void ShowColumnByName(string columnName) { worksheet.ShowColumn(ColumnNameToInt(columnName), true); }

        public void ShowColumnsByName(string columnName, int count)
        {
            // Columns run from the named one onward: ShowColumnsByName("B", 3) shows columns 2, 3
            // and 4.
            var firstColumn = ColumnNameToInt(columnName);
            for (var columnNumber = 0; columnNumber < count; columnNumber++)
            {
                worksheet.ShowColumn(firstColumn + columnNumber, true);
            }
        }

        public void HideColumn(int columnNumber) { worksheet.ShowColumn(columnNumber, false); }
        public void HideColumnByName(string columnName) { worksheet.ShowColumn(ColumnNameToInt(columnName), false); }

        public void HideColumnsByName(string columnName, int count)
        {
            var firstColumn = ColumnNameToInt(columnName);
            for (var columnNumber = 0; columnNumber < count; columnNumber++)
            {
                worksheet.ShowColumn(firstColumn + columnNumber, false);
            }
        }

        public bool IsColumnVisibleByName(string columnName) { return worksheet.IsColumnVisible(ColumnNameToInt(columnName)); }
        public bool IsColumnVisible(int columnNumber) { return worksheet.IsColumnVisible(columnNumber); }

        public void AutofitColumn(int columnNumber) { worksheet.AutofitColumn(columnNumber); }
        public void AutofitColumnByName(string columnName) { worksheet.AutofitColumn(ColumnNameToInt(columnName)); }
        /// <summary>
        /// Columns is read with a zero-based index, so the 1-based number is reduced by one: "C"
        /// gives 3 and reads index 2.
        /// </summary>
        public double GetColumnWidth(string columnName) { return worksheet.Columns[ColumnNameToInt(columnName) - 1].ColumnWidth; }
        public ExcelRange Column(string columnName)
        {
            // A fresh ExcelRange rather than the shared Range, so pointing it at the column's
            // first cell ("B" gives "B1") leaves other references untouched.
            var range = new ExcelRange(excelEngine, worksheet, this);
            range.SetContext(columnName + "1");
            return range;
        }

        public void AutofitColumns(int firstColumn, int count)
        {
            for (var columnNumber = 0; columnNumber < count; columnNumber++)
            {
                AutofitColumn(firstColumn + columnNumber);
            }
        }

        /// <summary>
        /// Converts a column name (Excel style) to an integer.
        /// </summary>
        /// <param name="columnName">Column name (eg. A, Z, AA, etc.)</param>
        /// <returns>1-based column number; for example, A=1, Z=26, AA=27, etc.</returns>
        public static int ColumnNameToInt(string columnName)
        {
            // Upper-casing first makes "aa" give the same result as "AA".
            columnName = columnName?.ToUpperInvariant();
            var sum = 0;

            // Null or empty input returns 0, which is below every valid 1-based column.
            if (string.IsNullOrEmpty(columnName))
            {
                return 0;
            }

            for (var i = 0; i < columnName.Length; i++)
            {
                // Base-26 accumulation with A=1: for "AB" the sum is 1 after A, then 1 * 26 + 2 =
                // 28.
                sum *= 26;
                sum += columnName[i] - 'A' + 1;
            }

            return sum;
        }
        #endregion
    }
}
