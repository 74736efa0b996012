using Syncfusion.XlsIO;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace EvlaVik.Office.Excel
{
    /// <summary>
    ///     Represents a range of cells in a spreadsheet.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [ProgId("DORVADEX.Interop.Office.ExcelRange")]
    public class ExcelRange : IDisposable
    {
        /// <summary>
        ///     Represents a location of borders in a spreadsheet.
        /// </summary>
        public enum Borders
        {
            /// <summary>
            ///     Represents an edge top side of the range;
            /// </summary>
            EdgeTop = ExcelBordersIndex.EdgeTop,
            /// <summary>
            ///     Represents an edge right side of the range;
            /// </summary>
            EdgeRight = ExcelBordersIndex.EdgeRight,
            /// <summary>
            ///     Represents an edge bottom side of the range;
            /// </summary>
            EdgeBottom = ExcelBordersIndex.EdgeBottom,
            /// <summary>
            ///     Represents an edge left side of the range;
            /// </summary>
            EdgeLeft = ExcelBordersIndex.EdgeLeft,
            /// <summary>
            ///     Represents a diagonal line from the upper-left corner to the lower-right corner of each cell in the range.
            /// </summary>
            DiagonalDown = ExcelBordersIndex.DiagonalDown,
            /// <summary>
            ///     Represents a diagonal line from the lower-left corner to the upper-right corner of each cell in the range.
            /// </summary>
            DiagonalUp = ExcelBordersIndex.DiagonalUp,
        }

        /// <summary>
        /// Members take the values 0 to 7 in declaration order. GetBorderStyle casts the library's
        /// numeric line style straight to this enum, so the order here must match those numbers.
        /// </summary>
        public enum LineStyles
        {
            None,
            Thin,
            Medium,
            Dashed,
            Dotted,
            Thick,
            Double,
            Hair,
        }

        /// <summary>
        ///     Alignment of text horizontally in the cell
        /// </summary>
        public enum HAlign
        {
            Left = ExcelHAlign.HAlignLeft,
            Right = ExcelHAlign.HAlignRight,
            Justify = ExcelHAlign.HAlignJustify,
            Distributed = ExcelHAlign.HAlignDistributed,
            Center = ExcelHAlign.HAlignCenter,
            General = ExcelHAlign.HAlignGeneral,
            Fill = ExcelHAlign.HAlignFill,
            CenterAcrossSelection = ExcelHAlign.HAlignCenterAcrossSelection
        }

        /// <summary>
        ///     Alignment of the text vertically in the cell
        /// </summary>
        public enum VAlign
        {
            Top = ExcelVAlign.VAlignTop,
            Center = ExcelVAlign.VAlignCenter,
            Bottom = ExcelVAlign.VAlignBottom,
            Justify = ExcelVAlign.VAlignJustify,
            Distributed = ExcelVAlign.VAlignDistributed
        }

        /// <summary>
        /// Each member mirrors an OrderBy value so that Sort can cast it directly.
        /// </summary>
        public enum SortOrder
        {
            Ascending = OrderBy.Ascending,
            Descending = OrderBy.Descending,
            OnTop = OrderBy.OnTop,
            OnBottom = OrderBy.OnBottom,
        }

        private readonly ExcelEngine excelEngine;
        private readonly IWorksheet worksheet;
        private readonly ExcelWorksheet parentWorksheet;
        private string key;

        /// <summary>
        /// Hidden from COM because scripting clients cannot use the generic dictionary. They queue
        /// columns through AddSortColumn instead.
        /// </summary>
        [ComVisible(false)]
        public Dictionary<int, SortOrder> SortOptions { get; set; } = new Dictionary<int, SortOrder>();

        /// <summary>
        /// The key starts unset. Give it an address through SetContext or the indexer before using
        /// any member that reads the key.
        /// </summary>
        public ExcelRange(ExcelEngine engine, IWorksheet worksheet, ExcelWorksheet parentWorksheet)
        {
            excelEngine = engine;
            this.worksheet = worksheet;
            this.parentWorksheet = parentWorksheet;
        }

        /// <summary>
        ///     The named range Key.
        /// </summary>
        public string Key
        {
            // Unlike SetContext and the indexer, the setter neither upper-cases the address nor
            // registers a clone.
            get { return key; }
            set { key = value; }
        }

        /// <summary>
        /// Only string keys are handled. Any other key type returns null rather than throwing.
        /// </summary>
        public object this[object key]
        {
            get
            {
                if (key is string)
                {
                    // This changes the key of the object the indexer is called on, not just the
                    // returned clone. The receiver points at the new address afterwards.
                    this.key = ((string)key).ToUpperInvariant();
                    return GetRangeClone();
                }

                return null;
            }
        }

        /// <summary>
        ///     Returns a range of cells that you use *in place of a variable* since Excel Interop does not offer them.
        /// </summary>
        /// <param name="key">Excel range address.</param>
        /// <returns>ExcelRange.</returns>
        public ExcelRange SetContext(string key)
        {
            // Upper-casing makes "a1" and "A1" share one cache entry in RangeClones. A null key
            // throws here.
            this.key = key.ToUpperInvariant();
            return GetRangeClone();
        }

        /// <summary>
        ///     Autofits the height of rows for the selected range.
        /// </summary>
        public void AutofitRows()
        {
            worksheet.Range[key].AutofitRows();
        }

        /// <summary>
        ///     Autofits the width of columns for the selected range.
        /// </summary>
        public void AutofitColumns()
        {
            worksheet.Range[key].AutofitColumns();
        }

        /// <summary>
        ///     Clear the cell of values and style.
        /// </summary>
        public void Clear()
        {
            worksheet.Range[key].Clear();
        }

        /// <summary>
        ///     Searched value.
        /// </summary>
        /// <returns>Value <c>true</c> if found else <c>false</c>.</returns>
        public bool Contains(object key)
        {
            // This searches worksheet.Range, not the cells at this object's key. The parameter
            // hides the field of the same name, and a key that is not a string throws
            // InvalidCastException.
            return worksheet.Range.FindFirst((string)key, ExcelFindType.Text) != null;
        }

        /// <summary>
        ///     Copy a range from one cell or a range of cells to another cell or range of cells
        /// </summary>
        /// <param name="destinationKey">Destination cell address</param>
        /// <param name="keepFormatting">Set to <c>true</c> keep the formatting</param>
        public void CopyTo(string destinationKey, bool keepFormatting = true)
        {
            worksheet.Range[key].CopyTo(worksheet.Range[destinationKey],
                (keepFormatting) ? ExcelCopyRangeOptions.CopyValueAndSourceFormatting : ExcelCopyRangeOptions.None);
        }

        /// <summary>
        ///     Cut a range from one cell or a range of cells to another cell or range of cells
        /// </summary>
        /// <param name="destinationKey">Destination cell address</param>
        /// <param name="keepFormatting">Set to <c>true</c> keep the formatting</param>
        public void MoveTo(string destinationKey, bool keepFormatting = true)
        {
            // The copy has to happen before the clear, or there would be nothing left to copy. If
            // the destination overlaps the source, the overlapping cells are also cleared, because
            // Clear runs after the copy.
            CopyTo(destinationKey, keepFormatting);
            // Clear removes both the values and the styles from the source.
            worksheet.Range[key].Clear();
        }

        /// <summary>
        /// Sort a range of cells based on SortOptions provided
        /// </summary>
        /// <param name="hasHeader">Excel Range has header or not</param>
        public void Sort(bool hasHeader = false)
        {
            // With no sort columns queued this returns without creating a sorter, so nothing
            // changes.
            if (SortOptions.Count == 0) return;
            IDataSort sortRange = worksheet.Workbook.CreateDataSorter();
            sortRange.Orientation = SortOrientation.TopToBottom;
            // When true, the first row of the range is kept out of the sort.
            sortRange.HasHeader = hasHeader;
            sortRange.SortRange = worksheet.Range[key];

            // Fields are added in the dictionary's enumeration order, and the first field added
            // takes sort priority.
            foreach (KeyValuePair<int, SortOrder> kvp in SortOptions)
            {
                // This cast is valid because every SortOrder member is defined as the matching
                // OrderBy value.
                sortRange.SortFields.Add(kvp.Key, SortOn.Values, (OrderBy)kvp.Value);
            }

            sortRange.Sort();
            // The queue is cleared only after a successful sort. If Sort throws, the columns stay
            // queued for the next call.
            SortOptions = new Dictionary<int, SortOrder>();
        }

        /// <summary>
        /// Supports sorting of columns by name.
        /// Add columns to the list of columns to sort by. 
        /// Sort options will control how sorting is done.
        /// </summary>
        /// <param name="columnName">The name of the column to sort by</param>
        /// <param name="sortOrder">What order to sort by</param>
        public void AddSortColumn(string columnName, SortOrder sortOrder)
        {
            // Turns the column letters into a number.
            int columnByInt = ExcelWorksheet.ColumnNameToInt(columnName);
            // Subtracting 1 gives the zero-based field index passed to the sorter; a name that
            // maps to 3 becomes field 2. Adding the same column twice throws, because
            // Dictionary.Add rejects duplicate keys.
            SortOptions.Add(columnByInt - 1, sortOrder);
        }

        /// <summary>
        /// Returns one shared object per address. The first request for a key stores a clone in the
        /// parent worksheet's RangeClones, and every later request for the same key returns that
        /// stored object. State set on the clone, such as pending SortOptions, is therefore seen by
        /// every caller that asks for the same address.
        /// </summary>
        private ExcelRange GetRangeClone()
        {
            if (!parentWorksheet.RangeClones.ContainsKey(key))
            {
                // MemberwiseClone shares the engine, worksheet and parent references with this
                // object. It copies the current key, which stays fixed on the clone even after
                // this object's key changes again.
                var clone = (ExcelRange)MemberwiseClone();
                // A fresh dictionary is needed because MemberwiseClone copies only the reference.
                // Without it the clone and this object would add sort columns to the same
                // dictionary.
                clone.SortOptions = new Dictionary<int, SortOrder>();
                parentWorksheet.RangeClones.Add(key, clone);
            }

            return parentWorksheet.RangeClones[key];
        }

        /// <summary>
        ///     Releases resources used by this object.
        /// </summary>
        public void ReleaseResources()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the cache entry for the current key is dropped, and nothing happens when no
            // entry exists; the cells keep their contents. No finalizer is defined, so this runs
            // only when it is called directly.
            if (disposing && parentWorksheet.RangeClones.ContainsKey(key))
            {
                parentWorksheet.RangeClones.Remove(key);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     The value of the range of cells.
        /// </summary>
        public string Value
        {
            get { return worksheet.Range[key].Value; }
            set { worksheet.Range[key].Value = value; }
        }

        /// <summary>
        ///     The current range of cells.
        /// </summary>
        public string CurrentRange
        {
            get { return key; }
        }

        /// <summary>
        ///     The calculated value of a range of cells.
        /// </summary>
        public string CalculatedValue
        {
            get { return CalculatedValueFor(key); }
        }

        /// <summary>
        ///     Determines the number of cells in the range of cells.
        /// </summary>
        public int Count
        {
            get { return worksheet.Range[key].Count; }
        }

        /// <summary>
        ///     Indicates the number of columns in a range of cells.
        /// </summary>
        public int ColumnCount
        {
            get { return worksheet.Range[key].Columns.Length; }
        }

        /// <summary>
        ///     Indicates the number of rows in a range of cells.
        /// </summary>
        public int RowCount
        {
            get { return worksheet.Range[key].Rows.Length; }
        }

        /// <summary>
        ///     Value that determines whether the worksheet holding the range is password protected.
        /// </summary>
        public bool IsReadOnly
        {
            get { return worksheet.IsPasswordProtected; }
        }

        /// <summary>
        ///     Value that determines whether a Range object represents a merged range of cells.
        /// </summary>
        public bool IsMerged
        {
            get { return worksheet.Range[key].IsMerged; }
        }

        /// <summary>
        ///     Retrieves or sets the standard height of all the rows in the range, expressed in points.
        /// </summary>
        public double RowHeight
        {
            get { return worksheet.Range[key].RowHeight; }
            set { worksheet.Range[key].RowHeight = value; }
        }

        /// <summary>
        ///     Retrieves or sets the width of all columns within the range.
        /// </summary>
        public double ColumnWidth
        {
            get { return worksheet.Range[key].ColumnWidth; }
            set { worksheet.Range[key].ColumnWidth = value; }
        }

        /// <summary>
        ///     Gets or sets the text that is displayed in a cell.
        /// </summary>
        public string Text
        {
            get { return worksheet.Range[key].Text; }
            set { worksheet.Range[key].Text = value; }
        }

        /// <summary>
        ///     Gets or sets the formula
        /// </summary>
        public string Formula
        {
            get { return worksheet.Range[key].Formula; }
            set { worksheet.Range[key].Formula = value; }
        }

        /// <summary>
        ///     Returns a Range object that represents the merged range that contains the specified cell.
        /// </summary>
        public ExcelRange MergedArea
        {
            get
            {
                // SetContext sets r's own key and also registers a cached clone for that address.
                // The method returns r itself, not the cached clone. A cell outside any merged
                // range is its own merged area.
                var r = new ExcelRange(excelEngine, worksheet, parentWorksheet);
                r.SetContext(worksheet.Range[key].MergeArea?.AddressLocal ?? key);
                return r;
            }
        }

        /// <summary>
        ///     Gets calculated value for any range in the worksheet.
        /// </summary>
        public string CalculatedValueFor(string forRange)
        {
            // Calculations are switched on only for the duration of this call and switched off
            // again before it returns.
            worksheet.EnableSheetCalculations();
            var range = worksheet.Range[forRange];
            string calculatedValue = string.Empty;
            // A plain value is used only when the cell has no formula. The checks that follow
            // overwrite it when the formula yields a typed result, so the last check that matches
            // wins. If none match, the result is an empty string.
            if (range != null && !range.HasFormula && !range.HasExternalFormula)
                calculatedValue = range.Value;

            if (range != null && range.HasFormulaStringValue)
                calculatedValue = range.FormulaStringValue;

            // "G" formats with the current culture's general date and time pattern, so the text
            // varies between machines.
            if (range != null && range.HasFormulaDateTime)
                calculatedValue = range.FormulaDateTime.ToString("G");

            // Gives TRUE or FALSE in upper case, the way the spreadsheet shows booleans.
            if (range != null && range.HasFormulaBoolValue)
                calculatedValue = range.FormulaBoolValue.ToString().ToUpper();

            // Number, array and error results take the library's CalculatedValue text rather than
            // a typed property.
            if ((range != null && range.HasFormulaNumberValue) || (range != null && range.HasFormulaArray) ||
                (range != null && range.HasFormulaErrorValue))
                calculatedValue = worksheet.Range[forRange].CalculatedValue;

            worksheet.DisableSheetCalculations();
            return calculatedValue;
        }

        /// <summary>
        ///     A flag that indicates whether Excel wraps the text in the cell.
        /// </summary>
        public bool WrapText
        {
            get { return worksheet.Range[key].CellStyle.WrapText; }
            set { worksheet.Range[key].CellStyle.WrapText = value; }
        }

        /// <summary>
        ///     Gets or sets the angle to which text is rotated in this cell.
        ///     The rotation should be in degree.
        /// </summary>
        public int Rotation
        {
            // The value is in degrees.
            get { return worksheet.Range[key].CellStyle.Rotation; }
            set { worksheet.Range[key].CellStyle.Rotation = value; }
        }

        /// <summary>
        /// Gets or sets a flag that indicates whether this cell is locked.
        /// </summary>
        public bool Locked
        {
            get { return worksheet.Range[key].CellStyle.Locked; }
            set { worksheet.Range[key].CellStyle.Locked = value; }
        }

        /// <summary>
        ///     Gets or sets a flag that indicates whether the cell text is bold.
        /// </summary>
        public bool Bold
        {
            get { return worksheet.Range[key].CellStyle.Font.Bold; }
            set { worksheet.Range[key].CellStyle.Font.Bold = value; }
        }

        /// <summary>
        ///     Gets or sets a flag that indicates whether the cell text is italic.
        /// </summary>
        public bool Italic
        {
            get { return worksheet.Range[key].CellStyle.Font.Italic; }
            set { worksheet.Range[key].CellStyle.Font.Italic = value; }
        }

        /// <summary>
        ///     Gets or sets the cell's font name.
        /// </summary>
        public string FontName
        {
            get { return worksheet.Range[key].CellStyle.Font.FontName; }
            set { worksheet.Range[key].CellStyle.Font.FontName = value; }
        }

        /// <summary>
        ///     Gets or sets the cell's font size in points.
        /// </summary>
        public double FontSize
        {
            get { return worksheet.Range[key].CellStyle.Font.Size; }
            set { worksheet.Range[key].CellStyle.Font.Size = value; }
        }

        /// <summary>
        ///     Gets or sets the cell's interior color, as a hexadecimal.
        /// </summary>
        public string Color
        {
            get { return ColorTranslator.ToHtml(worksheet.Range[key].CellStyle.Color); }
            // FromHtml accepts "#RRGGBB" or a colour name. Text it cannot parse throws.
            set { worksheet.Range[key].CellStyle.Color = ColorTranslator.FromHtml(value); }
        }

        /// <summary>
        ///     Gets or sets the cell's font color, as a hexadecimal.
        /// </summary>
        public string TextColor
        {
            get { return ColorTranslator.ToHtml(worksheet.Range[key].CellStyle.Font.RGBColor); }
            set { worksheet.Range[key].CellStyle.Font.RGBColor = ColorTranslator.FromHtml(value); }
        }

        /// <summary>
        ///     Gets or sets the cell's border color, as a hexadecimal.
        /// </summary>
        public string BorderColor
        {
            get { return ColorTranslator.ToHtml(worksheet.Range[key].Borders.ColorRGB); }
            set { worksheet.Range[key].Borders.ColorRGB = ColorTranslator.FromHtml(value); }
        }

#pragma warning disable CS0618 // Type or member is obsolete
        /// <summary>
        ///     Gets or sets the cell's interior color value.
        /// </summary>
        public int ColorRgb
        {
            // ToWin32 packs the colour as 0x00BBGGRR, so red (255, 0, 0) gives 255 and blue (0, 0,
            // 255) gives 16711680. FromWin32 reads numbers in that same layout.
            get { return ColorTranslator.ToWin32(worksheet.Range[key].CellStyle.Color); }
            set { worksheet.Range[key].CellStyle.Color = ColorTranslator.FromWin32(value); }
        }

        /// <summary>
        ///     Gets or sets the cell's font color value.
        /// </summary>
        public int TextColorRgb
        {
            get { return ColorTranslator.ToWin32(worksheet.Range[key].CellStyle.Font.RGBColor); }
            set { worksheet.Range[key].CellStyle.Font.RGBColor = ColorTranslator.FromWin32(value); }
        }

        /// <summary>
        ///     Gets or sets the cell's interior color, as an RGB value for the row in which the invoking range is located.
        /// </summary>
        public int RowColor
        {
            get
            {
                // EntireRow covers every row the range touches, not just the cells at key.
                var range = worksheet.Range[key].EntireRow;
                return ColorTranslator.ToWin32(range.CellStyle.Color);
            }
            set { worksheet.Range[key].EntireRow.CellStyle.Color = ColorTranslator.FromWin32(value); }
        }

        /// <summary>
        ///     Clears shading for the row in which the invoking range is located.
        /// </summary>
        public void ClearRowShading()
        {
            // Setting the fill pattern to none removes the shading across the whole rows.
            worksheet.Range[key].EntireRow.CellStyle.FillPattern = ExcelPattern.None;
        }
#pragma warning restore CS0618 // Type or member is obsolete

        /// <summary>
        ///     Gets or sets the base number format of the cell.
        /// </summary>
        public string NumberFormat
        {
            get { return worksheet.Range[key].NumberFormat; }
            set { worksheet.Range[key].NumberFormat = value; }
        }

        /// <summary>
        ///     Merges a range.
        /// </summary>
        public void Merge()
        {
            worksheet.Range[key].Merge();
        }

        /// <summary>
        ///     Splits away all cells from a range that had been merged.
        /// </summary>
        public void UnMerge()
        {
            worksheet.Range[key].UnMerge();
        }

        /// <summary>
        ///     Gets or sets the horizontal alignment of text in the cell.
        /// </summary>
        public HAlign HorizontalAlignment
        {
            get { return (HAlign)worksheet.Range[key].HorizontalAlignment; }
            set { worksheet.Range[key].HorizontalAlignment = (ExcelHAlign)value; }
        }

        /// <summary>
        ///     Gets or sets the vertical alignment of text in the cell.
        /// </summary>
        public VAlign VerticalAlignment
        {
            get { return (VAlign)worksheet.Range[key].VerticalAlignment; }
            set { worksheet.Range[key].VerticalAlignment = (ExcelVAlign)value; }
        }

        /// <summary>
        ///     Sets a border around the specified range
        /// </summary>
        public void SetBorderAround(int LineStyle = (int)ExcelLineStyle.Thin)
        {
            worksheet.Range[key].BorderAround((ExcelLineStyle)LineStyle);
        }

        /// <summary>
        ///     Sets inside borders.
        /// </summary>
        public void SetBorderInside(int LineStyle = (int)ExcelLineStyle.Thin)
        {
            worksheet.Range[key].BorderInside((ExcelLineStyle)LineStyle);
        }

        /// <summary>
        ///     Sets the line style of the given border of the range.
        /// </summary>
        public void SetBorder(Borders border, int LineStyle = (int)ExcelLineStyle.Thin)
        {
            // The int is cast to ExcelLineStyle without a range check.
            worksheet.Range[key].Borders[(ExcelBordersIndex)border].LineStyle = (ExcelLineStyle)LineStyle;
        }

        /// <summary>
        ///     Returns the border type.
        /// </summary>
        public LineStyles GetBorderStyle(Borders border)
        {
            return (LineStyles)worksheet.Range[key].Borders[(ExcelBordersIndex)border].LineStyle;
        }

        /// <summary>
        ///     Clears the borders of the range.
        /// </summary>
        public void ClearBorders()
        {
            worksheet.Range[key].BorderNone();
        }
    }
}
