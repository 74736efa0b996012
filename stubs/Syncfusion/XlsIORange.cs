// Stand-in for Syncfusion's XlsIO library: ranges of cells with their values, formulas, styles and
// borders, handing on to ClosedXML.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using ClosedXML.Excel;
using Syncfusion.Calculate;

namespace Syncfusion.XlsIO
{
    public interface IRange
    {
        IRange this[string name] { get; }
        string AddressLocal { get; }
        IRange[] Rows { get; }
        IRange[] Columns { get; }
        int Count { get; }
        string Value { get; set; }
        string Text { get; set; }
        string Formula { get; set; }
        string CalculatedValue { get; }
        bool HasFormula { get; }
        bool HasExternalFormula { get; }
        bool HasFormulaStringValue { get; }
        string FormulaStringValue { get; }
        bool HasFormulaDateTime { get; }
        DateTime FormulaDateTime { get; }
        bool HasFormulaBoolValue { get; }
        bool FormulaBoolValue { get; }
        bool HasFormulaNumberValue { get; }
        bool HasFormulaArray { get; }
        bool HasFormulaErrorValue { get; }
        bool IsMerged { get; }
        IRange MergeArea { get; }
        IRange EntireRow { get; }
        double RowHeight { get; set; }
        double ColumnWidth { get; set; }
        string NumberFormat { get; set; }
        ExcelHAlign HorizontalAlignment { get; set; }
        ExcelVAlign VerticalAlignment { get; set; }
        CellStyle CellStyle { get; }
        CellBorders Borders { get; }
        IRange FindFirst(string findValue, ExcelFindType flags);
        void CopyTo(IRange destination, ExcelCopyRangeOptions options);
        void Clear();
        void Merge();
        void UnMerge();
        void AutofitRows();
        void AutofitColumns();
        void BorderAround(ExcelLineStyle borderLine);
        void BorderInside(ExcelLineStyle borderLine);
        void BorderNone();
    }

    public class Range : IRange
    {
        internal Range(IXLRange cells)
        {
            Cells = cells;
        }

        internal IXLRange Cells { get; }
        private IXLCell Cell => Cells.FirstCell();
        private IXLWorksheet Sheet => Cells.Worksheet;

        public IRange this[string name] => new Range(Sheet.Range(name));

        public string AddressLocal
            => Cells.RangeAddress.FirstAddress.Equals(Cells.RangeAddress.LastAddress) ? Cell.Address.ToStringRelative() : Cells.RangeAddress.ToStringRelative();

        public IRange[] Rows => Cells.Rows().Select(r => (IRange)new Range(r.AsRange())).ToArray();
        public IRange[] Columns => Cells.Columns().Select(c => (IRange)new Range(c.AsRange())).ToArray();
        public int Count => Cells.RowCount() * Cells.ColumnCount();

        /// <summary>
        /// A text that starts with "=" sets a formula, one that reads as a number or TRUE/FALSE sets that
        /// value, null clears the value.
        /// </summary>
        public string Value
        {
            get => Cell.HasFormula ? "=" + Cell.FormulaA1 : Cell.Value.ToString(CultureInfo.CurrentCulture);
            set
            {
                if (value != null && value.StartsWith("="))
                {
                    Formula = value;
                }
                else
                {
                    // Text that reads as a date stays a text value in this stub, whereas XlsIO's
                    // Value setter stores it as a date.
                    Cells.Value = value == null ? Blank.Value
                        : double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out double number) ? number
                        : bool.TryParse(value, out bool flag) ? flag
                        : (XLCellValue)value;
                }
            }
        }

        public string Text { get => Cell.GetFormattedString(); set => Cells.Value = value; }
        /// <summary>
        /// A formula that does not parse is refused with ArgumentException: stored in a cell, it would stop
        /// every later calculation of the workbook.
        /// </summary>
        public string Formula
        {
            get => Cell.HasFormula ? "=" + Cell.FormulaA1 : Value;
            set
            {
                try
                {
                    ClosedXML.Parser.FormulaConverter.ToR1C1(value.TrimStart('='), 1, 1);
                }
                catch (ClosedXML.Parser.ParsingException e)
                {
                    throw new ArgumentException(e.Message, e);
                }
                Cells.FormulaA1 = value.TrimStart('=');
            }
        }

        /// <summary>
        /// This stub reads the value ClosedXML computes on demand, even when
        /// EnableSheetCalculations was never called, while XlsIO gives no calculated value until
        /// that call.
        /// </summary>
        public string CalculatedValue => CalcEngine.Text(Cell.Value);
        public bool HasFormula => Cell.HasFormula;
        /// <summary>
        /// Any '[' in the formula counts, so a structured reference such as Table1[Amount] reads as
        /// external here, unlike XlsIO.
        /// </summary>
        public bool HasExternalFormula => Cell.HasFormula && Cell.FormulaA1.Contains("[");
        public bool HasFormulaStringValue => Cell.HasFormula && Cell.Value.IsText;
        public string FormulaStringValue => Cell.Value.GetText();
        public bool HasFormulaDateTime => Cell.HasFormula && Cell.Value.IsDateTime;
        public DateTime FormulaDateTime => Cell.Value.GetDateTime();
        public bool HasFormulaBoolValue => Cell.HasFormula && Cell.Value.IsBoolean;
        public bool FormulaBoolValue => Cell.Value.GetBoolean();
        public bool HasFormulaNumberValue => Cell.HasFormula && Cell.Value.IsNumber;
        public bool HasFormulaArray => Cell.HasArrayFormula;
        public bool HasFormulaErrorValue => Cell.HasFormula && Cell.Value.IsError;
        public bool IsMerged => Cell.IsMerged();
        public IRange MergeArea => Cell.MergedRange() is IXLRange merged ? new Range(merged) : null;
        public IRange EntireRow => new Range(Sheet.Range(Cells.RangeAddress.FirstAddress.RowNumber, 1, Cells.RangeAddress.LastAddress.RowNumber, XLHelper.MaxColumnNumber));

        public double RowHeight
        {
            get => Sheet.Row(Cell.Address.RowNumber).Height;
            set => Sheet.Rows(Cells.RangeAddress.FirstAddress.RowNumber, Cells.RangeAddress.LastAddress.RowNumber).Height = value;
        }

        public double ColumnWidth
        {
            get => Sheet.Column(Cell.Address.ColumnNumber).Width;
            set => Sheet.Columns(Cells.RangeAddress.FirstAddress.ColumnNumber, Cells.RangeAddress.LastAddress.ColumnNumber).Width = value;
        }

        public string NumberFormat
        {
            get => string.IsNullOrEmpty(Cell.Style.NumberFormat.Format) ? "General" : Cell.Style.NumberFormat.Format;
            set => Cells.Style.NumberFormat.Format = value;
        }

        public ExcelHAlign HorizontalAlignment { get => (ExcelHAlign)Cell.Style.Alignment.Horizontal; set => Cells.Style.Alignment.Horizontal = (XLAlignmentHorizontalValues)value; }
        public ExcelVAlign VerticalAlignment { get => (ExcelVAlign)Cell.Style.Alignment.Vertical; set => Cells.Style.Alignment.Vertical = (XLAlignmentVerticalValues)value; }
        public CellStyle CellStyle => new CellStyle(this);
        public CellBorders Borders => new CellBorders(this);

        /// <summary>
        /// The first used cell of the sheet whose text is the one sought; null when none is.
        /// </summary>
        public IRange FindFirst(string findValue, ExcelFindType flags)
            => Sheet.CellsUsed().FirstOrDefault(c => c.GetFormattedString() == findValue) is IXLCell found ? new Range(found.AsRange()) : null;

        /// <summary>
        /// Copies values, formulas and formats; with None, values and formulas only.
        /// </summary>
        public void CopyTo(IRange destination, ExcelCopyRangeOptions options)
        {
            IXLCell target = ((Range)destination).Cell;
            if (options != ExcelCopyRangeOptions.None)
            {
                Cells.CopyTo(target);
                return;
            }
            foreach (IXLCell cell in Cells.Cells())
            {
                IXLCell to = target.CellBelow(cell.Address.RowNumber - Cell.Address.RowNumber).CellRight(cell.Address.ColumnNumber - Cell.Address.ColumnNumber);
                if (cell.HasFormula)
                {
                    to.FormulaA1 = cell.FormulaA1;
                }
                else
                {
                    to.Value = cell.Value;
                }
            }
        }

        public void Clear() => Cells.Clear();
        public void Merge() => Cells.Merge();
        public void UnMerge() => Cells.Unmerge();
        public void AutofitRows() => Sheet.Rows(Cells.RangeAddress.FirstAddress.RowNumber, Cells.RangeAddress.LastAddress.RowNumber).AdjustToContents();
        public void AutofitColumns() => Sheet.Columns(Cells.RangeAddress.FirstAddress.ColumnNumber, Cells.RangeAddress.LastAddress.ColumnNumber).AdjustToContents();
        public void BorderAround(ExcelLineStyle borderLine) => Cells.Style.Border.OutsideBorder = CellBorder.ToClosedXml(borderLine);
        public void BorderInside(ExcelLineStyle borderLine) => Cells.Style.Border.InsideBorder = CellBorder.ToClosedXml(borderLine);

        public void BorderNone()
        {
            Cells.Style.Border.OutsideBorder = XLBorderStyleValues.None;
            Cells.Style.Border.InsideBorder = XLBorderStyleValues.None;
        }

        /// <summary>
        /// The colour as it shows, with a theme colour taken from the workbook's theme; plain ARGB, with no
        /// colour name, so that it reads back as hex.
        /// </summary>
        internal Color ToColor(XLColor color)
            => Color.FromArgb((color.ColorType == XLColorType.Theme ? Sheet.Workbook.Theme.ResolveThemeColor(color.ThemeColor).Color : color.Color).ToArgb());

        /// <summary>
        /// A style read from the first cell and written to the whole range.
        /// </summary>
        internal IXLStyle ReadStyle => Cell.Style;
        internal IXLStyle WriteStyle => Cells.Style;
    }

    public class CellStyle
    {
        private readonly Range range;

        internal CellStyle(Range range)
        {
            this.range = range;
        }

        public bool WrapText { get => range.ReadStyle.Alignment.WrapText; set => range.WriteStyle.Alignment.WrapText = value; }
        public int Rotation { get => range.ReadStyle.Alignment.TextRotation; set => range.WriteStyle.Alignment.TextRotation = value; }
        public bool Locked { get => range.ReadStyle.Protection.Locked; set => range.WriteStyle.Protection.Locked = value; }
        public Color Color { get => range.ToColor(range.ReadStyle.Fill.BackgroundColor); set => range.WriteStyle.Fill.BackgroundColor = XLColor.FromColor(value); }

        public ExcelPattern FillPattern
        {
            // Every ClosedXML pattern other than None, such as Gray125, reads back as Solid, and
            // only None or Solid can be written, whereas XlsIO keeps its many hatched and shaded
            // patterns.
            get => range.ReadStyle.Fill.PatternType == XLFillPatternValues.None ? ExcelPattern.None : ExcelPattern.Solid;
            set => range.WriteStyle.Fill.PatternType = value == ExcelPattern.None ? XLFillPatternValues.None : XLFillPatternValues.Solid;
        }

        public CellFont Font => new CellFont(range);
    }

    public class CellFont
    {
        private readonly Range range;

        internal CellFont(Range range)
        {
            this.range = range;
        }

        public bool Bold { get => range.ReadStyle.Font.Bold; set => range.WriteStyle.Font.Bold = value; }
        public bool Italic { get => range.ReadStyle.Font.Italic; set => range.WriteStyle.Font.Italic = value; }
        public string FontName { get => range.ReadStyle.Font.FontName; set => range.WriteStyle.Font.FontName = value; }
        public double Size { get => range.ReadStyle.Font.FontSize; set => range.WriteStyle.Font.FontSize = value; }
        public Color RGBColor { get => range.ToColor(range.ReadStyle.Font.FontColor); set => range.WriteStyle.Font.FontColor = XLColor.FromColor(value); }
    }

    public class CellBorders
    {
        private readonly Range range;

        internal CellBorders(Range range)
        {
            this.range = range;
        }

        /// <summary>
        /// The colour of all the range's borders; read from the first cell's top border.
        /// </summary>
        public Color ColorRGB
        {
            get => range.ToColor(range.ReadStyle.Border.TopBorderColor);
            set
            {
                range.WriteStyle.Border.OutsideBorderColor = XLColor.FromColor(value);
                range.WriteStyle.Border.InsideBorderColor = XLColor.FromColor(value);
            }
        }

        public CellBorder this[ExcelBordersIndex index] => new CellBorder(range, index);
    }

    public class CellBorder
    {
        private readonly Range range;
        private readonly ExcelBordersIndex index;

        internal CellBorder(Range range, ExcelBordersIndex index)
        {
            this.range = range;
            this.index = index;
        }

        public ExcelLineStyle LineStyle
        {
            get
            {
                IXLBorder border = range.ReadStyle.Border;
                XLBorderStyleValues style = index == ExcelBordersIndex.EdgeTop ? border.TopBorder
                    : index == ExcelBordersIndex.EdgeBottom ? border.BottomBorder
                    : index == ExcelBordersIndex.EdgeLeft ? border.LeftBorder
                    : index == ExcelBordersIndex.EdgeRight ? border.RightBorder
                    : (index == ExcelBordersIndex.DiagonalDown ? border.DiagonalDown : border.DiagonalUp) ? border.DiagonalBorder : XLBorderStyleValues.None;
                // A ClosedXML style with no member of the same name here, such as DashDot or
                // MediumDashed, reads back as Thin, while XlsIO has its own dash-dot and medium
                // dashed line styles.
                return Enum.TryParse(style.ToString(), out ExcelLineStyle lineStyle) ? lineStyle : ExcelLineStyle.Thin;
            }
            set
            {
                IXLBorder border = range.WriteStyle.Border;
                XLBorderStyleValues style = ToClosedXml(value);
                switch (index)
                {
                    case ExcelBordersIndex.EdgeTop: border.TopBorder = style; break;
                    case ExcelBordersIndex.EdgeBottom: border.BottomBorder = style; break;
                    case ExcelBordersIndex.EdgeLeft: border.LeftBorder = style; break;
                    case ExcelBordersIndex.EdgeRight: border.RightBorder = style; break;
                    default:
                        border.DiagonalBorder = style;
                        border.DiagonalDown = index == ExcelBordersIndex.DiagonalDown || range.ReadStyle.Border.DiagonalDown;
                        border.DiagonalUp = index == ExcelBordersIndex.DiagonalUp || range.ReadStyle.Border.DiagonalUp;
                        break;
                }
            }
        }

        internal static XLBorderStyleValues ToClosedXml(ExcelLineStyle lineStyle)
            => (XLBorderStyleValues)Enum.Parse(typeof(XLBorderStyleValues), lineStyle.ToString());
    }

    public enum ExcelBordersIndex { DiagonalDown = 5, DiagonalUp = 6, EdgeLeft = 7, EdgeTop = 8, EdgeBottom = 9, EdgeRight = 10 }

    /// <summary>
    /// Numbered as EvlaVik's LineStyles, which the line style is cast to.
    /// </summary>
    public enum ExcelLineStyle { None = 0, Thin = 1, Medium = 2, Dashed = 3, Dotted = 4, Thick = 5, Double = 6, Hair = 7 }

    public enum ExcelHAlign
    {
        HAlignGeneral = XLAlignmentHorizontalValues.General,
        HAlignLeft = XLAlignmentHorizontalValues.Left,
        HAlignCenter = XLAlignmentHorizontalValues.Center,
        HAlignRight = XLAlignmentHorizontalValues.Right,
        HAlignFill = XLAlignmentHorizontalValues.Fill,
        HAlignJustify = XLAlignmentHorizontalValues.Justify,
        HAlignCenterAcrossSelection = XLAlignmentHorizontalValues.CenterContinuous,
        HAlignDistributed = XLAlignmentHorizontalValues.Distributed
    }

    public enum ExcelVAlign
    {
        VAlignTop = XLAlignmentVerticalValues.Top,
        VAlignCenter = XLAlignmentVerticalValues.Center,
        VAlignBottom = XLAlignmentVerticalValues.Bottom,
        VAlignJustify = XLAlignmentVerticalValues.Justify,
        VAlignDistributed = XLAlignmentVerticalValues.Distributed
    }

    public enum ExcelPattern { None, Solid }

    public enum ExcelFindType { Text }

    public enum ExcelCopyRangeOptions { None, All, CopyValueAndSourceFormatting }
}
