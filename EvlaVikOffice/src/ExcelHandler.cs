/*
 * Exposes a spreadsheet handler to COM that builds one ExcelEngine, an ExcelApplication and a
 * workbook collection tied to that engine when constructed, and tears them down through Dispose or
 * ReleaseResources.
 */
using Syncfusion.XlsIO;
using System;
using System.Runtime.InteropServices;
using EvlaVik.Office.Excel;

namespace EvlaVik.Office
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [ProgId("DORVADEX.Interop.Office.ExcelHandler")]
    public class ExcelHandler : OfficeHandler, IDisposable
    {
        public ExcelWorkbooks? Workbooks { get; set; }
        [ComVisible(false)]
        public string ExportName { get; set; } = "Export";
        public string Delimiter { get; set; } = ",";
        public string TextQualifier { get; set; } = "\"";
        [ComVisible(false)]
        public ExcelEngine? ExcelEngine { get; set; }
        public ExcelApplication? Application { get; set; }


        public ExcelHandler()
        {
            ExcelEngine = new ExcelEngine();
            Application = new ExcelApplication();
            // The workbook collection is handed the same engine that Dispose later disposes.
            Workbooks = new ExcelWorkbooks(ExcelEngine);
        }

        /// <summary>
        /// Runs the same cleanup as Dispose, then forces a garbage collection, but does not
        /// suppress finalization.
        /// </summary>
        public void ReleaseResources()
        {
            Dispose(true);
            System.GC.Collect();
        }


        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed resource cleanup
                Workbooks?.ReleaseResources();
                this.Application = null;
                // The engine is disposed last, after the workbooks created from it have released
                // their resources.
                ExcelEngine?.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }


}
