namespace EvlaVik.Office.Excel
{
    /// <summary>
    /// Marks the application class of the Excel handlers.
    /// </summary>
    public interface IExcelApplication
    {
    }
}
