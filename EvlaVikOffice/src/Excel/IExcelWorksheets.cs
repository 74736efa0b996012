using Syncfusion.XlsIO;

namespace EvlaVik.Office.Excel
{
    /// <summary>
    /// Create takes no sheet name, so implementers must choose it.
    /// </summary>
    public interface IExcelWorksheets
    {
        /// <summary>
        /// Create a new worksheet.
        /// </summary>
        /// <returns>WorkSheet</returns>
        ExcelWorksheet Create();
    }
}
