/*
 * Wraps one ExcelHandler for COM callers, exposes it through Handler, and uses it to build a
 * workbook with three worksheets.
 */
using EvlaVik.Office.Excel;

namespace EvlaVik.Office.Test
{
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class ExcelTest
    {
        private ExcelHandler excelHandler;

        public ExcelHandler Handler
        {
            get { return excelHandler; }
        }

        public ExcelTest()
        {
            // Created once, so Handler and CreateComplexObject share one handler.
            excelHandler = new ExcelHandler();
        }

        public void CreateComplexObject()
        {
            var workbook = excelHandler.Workbooks.Create();
            workbook.Worksheets.Create("Sheet");
            workbook.Worksheets.Create("Two");
            workbook.Worksheets.Create("Three");
        }
    }
}
