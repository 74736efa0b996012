// Stand-in for Syncfusion's XlsIO library: the engine, workbooks, worksheets, page setup and sorter that
// EvlaVikOffice calls, handing on to ClosedXML; EPPlus encrypts a workbook saved with an open password.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Syncfusion.Calculate;
using Syncfusion.XlsIO.Interfaces;

namespace Syncfusion.XlsIO
{
    public class ExcelEngine : IDisposable
    {
        public Application Excel { get; } = new Application();

        public void Dispose()
        {
            foreach (IWorkbook workbook in Excel.Workbooks.Opened)
            {
                workbook.Close();
            }
        }
    }

    /// <summary>
    /// The application: its workbooks, and the worksheets of the workbook last created or opened.
    /// </summary>
    public class Application
    {
        internal Application()
        {
            Workbooks = new WorkbookCollection(this);
        }

        internal IWorkbook ActiveWorkbook { get; set; }
        public WorkbookCollection Workbooks { get; }
        public WorksheetCollection Worksheets => ActiveWorkbook?.Worksheets;
    }

    public class WorkbookCollection
    {
        private readonly Application application;
        internal readonly List<IWorkbook> Opened = new List<IWorkbook>();

        internal WorkbookCollection(Application application)
        {
            this.application = application;
        }

        public IWorkbook Create() => Add(new Workbook(new XLWorkbook(), null));
        public IWorkbook Open(string fileName) => Add(new Workbook(new XLWorkbook(fileName), fileName));
        public IWorkbook Open(Stream stream) => Add(new Workbook(new XLWorkbook(stream), null));

        private IWorkbook Add(Workbook workbook)
        {
            if (workbook.Book.Worksheets.Count == 0)
            {
                workbook.Book.Worksheets.Add("Sheet1");
            }
            Opened.Add(workbook);
            application.ActiveWorkbook = workbook;
            return workbook;
        }
    }

    public interface IWorkbook
    {
        WorksheetCollection Worksheets { get; }
        string PasswordToOpen { get; set; }
        string FullFileName { get; }
        ExcelVersion Version { get; set; }
        void SetWriteProtectionPassword(string password);
        void Save();
        void SaveAs(string fileName, ExcelSaveType saveType);
        void Close();
        IDataSort CreateDataSorter();
    }

    public class Workbook : IWorkbook
    {
        private string writePassword;
        private ExcelSaveType lastSaveType;

        internal Workbook(XLWorkbook book, string fileName)
        {
            Book = book;
            FullFileName = fileName;
            Worksheets = new WorksheetCollection(this);
        }

        internal XLWorkbook Book { get; }
        public WorksheetCollection Worksheets { get; }
        public string PasswordToOpen { get; set; }
        public string FullFileName { get; private set; }
        public ExcelVersion Version { get; set; } = ExcelVersion.Excel2016;

        public void SetWriteProtectionPassword(string password)
        {
            writePassword = password;
        }

        public void Save()
        {
            SaveAs(FullFileName, lastSaveType);
        }

        /// <summary>
        /// Writes .xlsx through ClosedXML; then the Open XML SDK makes it a template or macro-enabled kind
        /// and puts the write password into its sharing settings, and EPPlus encrypts it with the open
        /// password.
        /// </summary>
        public void SaveAs(string fileName, ExcelSaveType saveType)
        {
            if (Version == ExcelVersion.Excel97to2003 || saveType == ExcelSaveType.SaveAsODS || saveType == ExcelSaveType.SaveAsBinary)
            {
                // In this stub, Excel 97-2003 workbooks throw NotSupportedException instead of
                // being written, unlike XlsIO, which writes them as .xls; the ODS and binary save
                // types throw as well.
                throw new NotSupportedException((Version == ExcelVersion.Excel97to2003 ? "Excel 97-2003 (.xls)" : saveType.ToString()) + " workbooks can't be written");
            }
            Book.SaveAs(fileName);
            using (SpreadsheetDocument document = SpreadsheetDocument.Open(fileName, true))
            {
                if (saveType != ExcelSaveType.SaveAsXLSX)
                {
                    document.ChangeDocumentType(saveType == ExcelSaveType.SaveAsTemplate ? SpreadsheetDocumentType.Template
                        : saveType == ExcelSaveType.SaveAsMacro ? SpreadsheetDocumentType.MacroEnabledWorkbook : SpreadsheetDocumentType.MacroEnabledTemplate);
                }
                if (!string.IsNullOrEmpty(writePassword))
                {
                    var workbook = document.WorkbookPart.Workbook;
                    var sharing = new DocumentFormat.OpenXml.Spreadsheet.FileSharing { ReservationPassword = PasswordHash(writePassword), ReadOnlyRecommended = true };
                    workbook.InsertAt(sharing, workbook.FileVersion == null ? 0 : 1);
                }
            }
            if (!string.IsNullOrEmpty(PasswordToOpen))
            {
                using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(fileName)))
                {
                    package.Save(PasswordToOpen);
                }
            }
            FullFileName = fileName;
            lastSaveType = saveType;
        }

        /// <summary>
        /// The 16-bit password hash of the legacy spreadsheet formats, as hex.
        /// </summary>
        private static string PasswordHash(string password)
        {
            int hash = 0;
            for (int i = password.Length - 1; i >= 0; i--)
            {
                hash = ((hash >> 14) & 1) | ((hash << 1) & 0x7FFF);
                hash ^= password[i];
            }
            hash = ((hash >> 14) & 1) | ((hash << 1) & 0x7FFF);
            return (hash ^ password.Length ^ 0xCE4B).ToString("X4");
        }

        public void Close()
        {
            Book.Dispose();
        }

        public IDataSort CreateDataSorter() => new DataSort();
    }

    public class WorksheetCollection : IEnumerable<IWorksheet>
    {
        private readonly Workbook workbook;

        internal WorksheetCollection(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count => workbook.Book.Worksheets.Count;

        /// <summary>
        /// Zero-based.
        /// </summary>
        public IWorksheet this[int index] => new Worksheet(workbook, workbook.Book.Worksheet(index + 1));

        /// <summary>
        /// Null when the workbook has no sheet of that name.
        /// </summary>
        public IWorksheet this[string name] => workbook.Book.Worksheets.TryGetWorksheet(name, out IXLWorksheet sheet) ? new Worksheet(workbook, sheet) : null;

        public IWorksheet Create(string name) => new Worksheet(workbook, workbook.Book.Worksheets.Add(name));

        public void Remove(IWorksheet sheet)
        {
            sheet.Remove();
        }

        public IEnumerator<IWorksheet> GetEnumerator() => workbook.Book.Worksheets.Select(s => (IWorksheet)new Worksheet(workbook, s)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface ITabSheet
    {
        IWorkbook Workbook { get; }
        bool IsPasswordProtected { get; }
    }

    public interface IWorksheet : ITabSheet
    {
        IXLWorksheet Sheet { get; }
        string Name { get; set; }
        int Index { get; }
        int Zoom { get; set; }
        IRange Range { get; }
        IRange this[int row, int column] { get; }
        IRange UsedRange { get; }
        IRange[] MergedCells { get; }
        IRange[] Columns { get; }
        IPageSetup PageSetup { get; }
        CalcEngine CalcEngine { get; set; }
        void Remove();
        void Protect(string password, ExcelSheetProtection options);
        void Unprotect(string password);
        void EnableSheetCalculations();
        void DisableSheetCalculations();
        void DeleteRow(int index, int count = 1);
        void InsertRow(int index, int count = 1);
        void ShowRow(int index, bool isVisible);
        bool IsRowVisible(int index);
        void AutofitRow(int index);
        void DeleteColumn(int index, int count = 1);
        void InsertColumn(int index, int count = 1);
        void ShowColumn(int index, bool isVisible);
        bool IsColumnVisible(int index);
        void AutofitColumn(int index);
    }

    public class Worksheet : IWorksheet
    {
        internal Worksheet(Workbook workbook, IXLWorksheet sheet)
        {
            Workbook = workbook;
            Sheet = sheet;
        }

        public IWorkbook Workbook { get; }
        public IXLWorksheet Sheet { get; }
        public bool IsPasswordProtected => Sheet.Protection.IsPasswordProtected;
        public string Name { get => Sheet.Name; set => Sheet.Name = value; }
        public int Index => Sheet.Position - 1;
        public int Zoom { get => Sheet.SheetView.ZoomScale; set => Sheet.SheetView.ZoomScale = value; }
        public IRange Range => new Range(Sheet.Range("A1"));
        public IRange this[int row, int column] => new Range(Sheet.Cell(row, column).AsRange());
        public IRange UsedRange => new Range(Sheet.RangeUsed() ?? Sheet.Range("A1"));
        public IRange[] MergedCells => Sheet.MergedRanges.Select(r => (IRange)new Range(r)).ToArray();

        /// <summary>
        /// The columns from A to the last one used, zero-based.
        /// </summary>
        public IRange[] Columns => Enumerable.Range(1, Sheet.LastColumnUsed()?.ColumnNumber() ?? 1).Select(c => (IRange)new Range(Sheet.Column(c).AsRange())).ToArray();
        public IPageSetup PageSetup => new PageSetup(Sheet.PageSetup);
        /// <summary>
        /// EnableSheetCalculations never sets this in the stub, so it stays null unless assigned,
        /// unlike XlsIO, whose EnableSheetCalculations gives the sheet a calculation engine.
        /// </summary>
        public CalcEngine CalcEngine { get; set; }

        public void Remove() => Sheet.Delete();
        /// <summary>
        /// The options argument is ignored and only the password is applied, unlike XlsIO, which
        /// protects the sheet according to the given options.
        /// </summary>
        public void Protect(string password, ExcelSheetProtection options) => Sheet.Protect(password);
        public void Unprotect(string password) => Sheet.Unprotect(password);

        /// <summary>
        /// Recomputes every formula of the workbook.
        /// </summary>
        public void EnableSheetCalculations() => Sheet.Workbook.RecalculateAllFormulas();

        /// <summary>
        /// ClosedXML computes on demand; there is nothing to switch off.
        /// </summary>
        public void DisableSheetCalculations()
        {
        }

        public void DeleteRow(int index, int count = 1) => Sheet.Rows(index, index + count - 1).Delete();
        public void InsertRow(int index, int count = 1) => Sheet.Row(index).InsertRowsAbove(count);
        public void ShowRow(int index, bool isVisible) => (isVisible ? (Action)(() => Sheet.Row(index).Unhide()) : () => Sheet.Row(index).Hide())();
        public bool IsRowVisible(int index) => !Sheet.Row(index).IsHidden;
        public void AutofitRow(int index) => Sheet.Row(index).AdjustToContents();
        public void DeleteColumn(int index, int count = 1) => Sheet.Columns(index, index + count - 1).Delete();
        public void InsertColumn(int index, int count = 1) => Sheet.Column(index).InsertColumnsBefore(count);
        public void ShowColumn(int index, bool isVisible) => (isVisible ? (Action)(() => Sheet.Column(index).Unhide()) : () => Sheet.Column(index).Hide())();
        public bool IsColumnVisible(int index) => !Sheet.Column(index).IsHidden;
        public void AutofitColumn(int index) => Sheet.Column(index).AdjustToContents();
    }

    public interface IDataSort
    {
        SortOrientation Orientation { get; set; }
        bool HasHeader { get; set; }
        IRange SortRange { get; set; }
        SortFieldCollection SortFields { get; }
        void Sort();
    }

    public class DataSort : IDataSort
    {
        public SortOrientation Orientation { get; set; }
        public bool HasHeader { get; set; }
        public IRange SortRange { get; set; }
        public SortFieldCollection SortFields { get; } = new SortFieldCollection();

        /// <summary>
        /// Sorts the rows of the range, less its first row with a header, by the fields in order; a
        /// field's key is the zero-based column of the sheet.
        /// </summary>
        public void Sort()
        {
            IXLRange range = ((Range)SortRange).Cells;
            if (HasHeader)
            {
                range = range.Range(2, 1, range.RowCount(), range.ColumnCount());
            }
            int firstColumn = range.RangeAddress.FirstAddress.ColumnNumber;
            // ClosedXML hands back the same range for the same address, with the sort columns of an earlier sort.
            range.SortColumns.Clear();
            foreach (KeyValuePair<int, OrderBy> field in SortFields.Fields)
            {
                // OnTop and OnBottom throw here, whereas XlsIO sorts by cell or font colour with
                // them when a colour is set on the sort field.
                if (field.Value != OrderBy.Ascending && field.Value != OrderBy.Descending)
                {
                    throw new NotSupportedException("Sorting " + field.Value + " needs a colour to sort by");
                }
                range.SortColumns.Add(field.Key + 2 - firstColumn, field.Value == OrderBy.Ascending ? XLSortOrder.Ascending : XLSortOrder.Descending);
            }
            range.Sort();
        }
    }

    public class SortFieldCollection
    {
        internal readonly List<KeyValuePair<int, OrderBy>> Fields = new List<KeyValuePair<int, OrderBy>>();

        /// <summary>
        /// sortBasedOn is dropped and every field sorts on values, while XlsIO can also sort on
        /// cell colour or font colour.
        /// </summary>
        public void Add(int key, SortOn sortBasedOn, OrderBy orderBy)
        {
            Fields.Add(new KeyValuePair<int, OrderBy>(key, orderBy));
        }
    }

    public class PageSetup : IPageSetup
    {
        private static readonly XLShowCommentsValues[] CommentLocations = { XLShowCommentsValues.AsDisplayed, XLShowCommentsValues.None, XLShowCommentsValues.AtEnd };
        private readonly IXLPageSetup setup;

        internal PageSetup(IXLPageSetup setup)
        {
            this.setup = setup;
        }

        public bool PrintHeadings { get => setup.ShowRowAndColumnHeadings; set => setup.ShowRowAndColumnHeadings = value; }
        public bool PrintGridlines { get => setup.ShowGridlines; set => setup.ShowGridlines = value; }
        public ExcelPrintLocation PrintComments { get => (ExcelPrintLocation)Array.IndexOf(CommentLocations, setup.ShowComments); set => setup.ShowComments = CommentLocations[(int)value]; }

        /// <summary>
        /// Columns as "$A:$B"; null when none repeat.
        /// </summary>
        public string PrintTitleColumns
        {
            get => setup.FirstColumnToRepeatAtLeft == 0 ? null : "$" + XLHelper.GetColumnLetterFromNumber(setup.FirstColumnToRepeatAtLeft) + ":$" + XLHelper.GetColumnLetterFromNumber(setup.LastColumnToRepeatAtLeft);
            set => setup.SetColumnsToRepeatAtLeft(value.Replace("$", ""));
        }

        /// <summary>
        /// Rows as "$1:$2"; null when none repeat.
        /// </summary>
        public string PrintTitleRows
        {
            get => setup.FirstRowToRepeatAtTop == 0 ? null : "$" + setup.FirstRowToRepeatAtTop + ":$" + setup.LastRowToRepeatAtTop;
            set => setup.SetRowsToRepeatAtTop(value.Replace("$", ""));
        }

        public double BottomMargin { get => setup.Margins.Bottom; set => setup.Margins.Bottom = value; }
        public double TopMargin { get => setup.Margins.Top; set => setup.Margins.Top = value; }
        public double LeftMargin { get => setup.Margins.Left; set => setup.Margins.Left = value; }
        public double RightMargin { get => setup.Margins.Right; set => setup.Margins.Right = value; }
        public ExcelPageOrientation Orientation { get => setup.PageOrientation == XLPageOrientation.Landscape ? ExcelPageOrientation.Landscape : ExcelPageOrientation.Portrait; set => setup.PageOrientation = (XLPageOrientation)value; }
        public int Zoom { get => setup.Scale; set => setup.Scale = value; }
        public int FitToPagesWide { get => setup.PagesWide; set => setup.PagesWide = value; }
        public int FitToPagesTall { get => setup.PagesTall; set => setup.PagesTall = value; }
        public ExcelPaperSize PaperSize { get => (ExcelPaperSize)setup.PaperSize; set => setup.PaperSize = (XLPaperSize)value; }
    }

    public enum ExcelVersion { Excel97to2003 = 0, Excel2007 = 1, Excel2010 = 2, Excel2013 = 3, Excel2016 = 4, Excel2019 = 5 }

    /// <summary>
    /// Numbered as EvlaVik's ExcelSaveTypes, which is cast to it.
    /// </summary>
    public enum ExcelSaveType { SaveAsXLSX = 0, SaveAsTemplate = 1, SaveAsODS = 2, SaveAsMacro = 3, SaveAsMacroTemplate = 4, SaveAsBinary = 5 }

    public enum ExcelSheetProtection { All }

    public enum SortOrientation { TopToBottom }

    public enum SortOn { Values }

    public enum OrderBy { Ascending, Descending, OnTop, OnBottom }

    public enum ExcelPrintLocation { PrintInPlace = 0, PrintNoComments = 1, PrintSheetEnd = 2 }

    public enum ExcelPageOrientation { Portrait = 1, Landscape = 2 }

    /// <summary>
    /// The paper kinds of the printing system, as EvlaVik's PaperSizes numbers them.
    /// </summary>
    public enum ExcelPaperSize
    {
        PaperLetter = 1, PaperLetterSmall = 2, PaperTabloid = 3, PaperLedger = 4, PaperLegal = 5, PaperStatement = 6, PaperExecutive = 7,
        PaperA3 = 8, PaperA4 = 9, PaperA4Small = 10, PaperA5 = 11, PaperB4 = 12, PaperB5 = 13, PaperFolio = 14, PaperQuarto = 15,
        Paper10x14 = 16, Paper11x17 = 17, PaperNote = 18, PaperEnvelope9 = 19, PaperEnvelope10 = 20, PaperEnvelope11 = 21,
        PaperEnvelope12 = 22, PaperEnvelope14 = 23, PaperEnvelopeDL = 27, PaperEnvelopeMonarch = 37, PaperEnvelopePersonal = 38, PaperUser = 256
    }
}

namespace Syncfusion.XlsIO.Interfaces
{
    public interface IPageSetup
    {
        bool PrintHeadings { get; set; }
        bool PrintGridlines { get; set; }
        ExcelPrintLocation PrintComments { get; set; }
        string PrintTitleColumns { get; set; }
        string PrintTitleRows { get; set; }
        double BottomMargin { get; set; }
        double TopMargin { get; set; }
        double LeftMargin { get; set; }
        double RightMargin { get; set; }
        ExcelPageOrientation Orientation { get; set; }
        int Zoom { get; set; }
        int FitToPagesWide { get; set; }
        int FitToPagesTall { get; set; }
        ExcelPaperSize PaperSize { get; set; }
    }
}
