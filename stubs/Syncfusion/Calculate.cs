// Stand-in for Syncfusion's Calculate library: formulas are parsed and computed by ClosedXML.
using System;
using System.Collections.Generic;
using System.Globalization;
using ClosedXML.Excel;
using Syncfusion.XlsIO;

namespace Syncfusion.Calculate
{
    /// <summary>
    /// Computes a formula that refers to no workbook.
    /// </summary>
    public class CalcQuickBase : IDisposable
    {
        public CalcQuickBase(bool resetStaticMembers)
        {
        }

        public string ParseAndCompute(string formulaText)
        {
            return CalcEngine.Compute(() => XLWorkbook.EvaluateExpr(formulaText.TrimStart('=')));
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// Computes formulas in the context of one worksheet.
    /// </summary>
    public class CalcEngine
    {
        private readonly IWorksheet worksheet;

        public CalcEngine(IWorksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        /// <summary>
        /// The texts of formula errors.
        /// </summary>
        public List<string> FormulaErrorStrings { get; } = new List<string> { "#NULL!", "#DIV/0!", "#VALUE!", "#REF!", "#NAME?", "#NUM!", "#N/A" };

        /// <summary>
        /// Computes the formula; one that does not parse throws ArgumentException.
        /// </summary>
        public string ParseAndComputeFormula(string formulaText)
        {
            return Compute(() => worksheet.Sheet.Evaluate(formulaText.TrimStart('=')));
        }

        internal static string Compute(Func<XLCellValue> evaluate)
        {
            try
            {
                return Text(evaluate());
            }
            catch (ClosedXML.Excel.CalcEngine.ExpressionParseException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }

        internal static string Text(XLCellValue value)
        {
            return value.IsNumber ? value.GetNumber().ToString(CultureInfo.CurrentCulture)
                : value.IsBoolean ? value.GetBoolean().ToString().ToUpperInvariant()
                : value.ToString(CultureInfo.CurrentCulture);
        }
    }
}
