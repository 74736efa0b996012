namespace EvlaVik.Office.Excel
{
    /// <summary>
    /// Marks the workbook class of the Excel handlers.
    /// </summary>
    public interface IExcelWorkbook
    {
    }
}
