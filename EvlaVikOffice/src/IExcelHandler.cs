/*
 * Declares one lookup that turns an object argument into a worksheet name.
 */
namespace EvlaVik.Office
{
    public interface IExcelHandler
    {
        string GetWorksheetName(object worksheetName);
    }
}
