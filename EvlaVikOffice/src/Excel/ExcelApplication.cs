using System.Collections.Generic;
using Syncfusion.Calculate;
using Syncfusion.XlsIO;

namespace EvlaVik.Office.Excel
{
	/// <summary>
	/// The mostly unused ExcelApplication class knows of all Excel workbooks interpreted by Office Services.
	/// </summary>
	public class ExcelApplication : IExcelApplication
	{
		/// <summary>
		/// Interpreted workbooks.
		/// </summary>
		public IList<IWorkbook> Workbooks { get; set; }

		/// <summary>
		/// Returns this instance.
		/// </summary>
		public ExcelApplication Create()
		{
			return this;
		}

		/// <summary>
		/// Quick evaluate of formula value.
		/// </summary>
		/// <param name="formulaValue">An Excel formula to compute.</param>
		/// <returns>The calculation result value.</returns>
		public string SimpleEvaluate(string formulaValue)
		{
			// A fresh calculation engine is made for each call and disposed afterwards. The
			// formula therefore cannot refer to any workbook's cells, and nothing is kept between
			// calls.
			using (CalcQuickBase calc = new CalcQuickBase(true))
			{
				return calc.ParseAndCompute(formulaValue);
			}
		}
	}
}
