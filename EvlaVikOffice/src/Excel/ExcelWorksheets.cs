/*
 * Keeps an ArrayList of ExcelWorksheet wrappers for one engine and tracks which one is active.
 * Create wraps a named or auto-numbered sheet, Populate wraps every sheet of a loaded workbook,
 * and SheetExists asks the engine's worksheets rather than this list.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Syncfusion.XlsIO;

namespace EvlaVik.Office.Excel
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ProgId("DORVADEX.Interop.Office.ExcelWorksheets")]
    public class ExcelWorksheets : ArrayList
    {
        private readonly ExcelEngine excelEngine;

        public ExcelWorksheet ActiveWorksheet { get; set; }

        public ExcelWorksheets(ExcelEngine engine)
        {
            excelEngine = engine;
        }

        public ExcelWorksheet Create(string sheetName = "Sheet")
        {
            var name = sheetName;

            // Only the default name triggers numbering, trying Sheet1, then Sheet2 and so on; if
            // Sheet1 and Sheet2 exist, the loop ends on Sheet3.
            if (sheetName == "Sheet")
            {
                int count = 1;
                name = "Sheet" + count;

                while (excelEngine.Excel.Worksheets[name] != null)
                {
                    name = string.Format("{0}{1}", sheetName, count += 1);
                }
            }

            var newWorksheet = new ExcelWorksheet(excelEngine, name);

            // A sheet that already existed is not added again but still becomes active.
            if (newWorksheet.IsNew)
            {
                Add(newWorksheet);
            }

            ActiveWorksheet = newWorksheet;
            return newWorksheet;
        }

        [ComVisible(false)]
        public void Populate(IWorkbook workbook)
        {
            foreach (IWorksheet workbookWorksheet in workbook.Worksheets)
            {
                var worksheet = new ExcelWorksheet(excelEngine, workbookWorksheet.Name);
                Add(worksheet);

                // The workbook's first sheet (index 0) becomes the active one.
                if (workbookWorksheet.Index == 0)
                {
                    ActiveWorksheet = worksheet;
                }
            }
        }

        public bool SheetExists(string name)
        {
            return excelEngine.Excel.Worksheets[name] != null;
        }
    }
}
