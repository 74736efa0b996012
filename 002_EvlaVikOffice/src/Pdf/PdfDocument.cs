using System.Runtime.InteropServices;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;

namespace EvlaVik.Office.Pdf
{
    /// <summary>
    /// 
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(false)]
    public class PdfDocument : IPdfDocument, IOfficeDocument<PdfDocument>
    {

        /// <summary>
        /// 
        /// </summary>
        public PdfPages PdfPages { get; set; }

        /// <summary>
        /// Initiates a new Pdf document.
        /// </summary>
        public PdfDocument(Syncfusion.Pdf.PdfDocument pdfDocument)
        {
            // Only PdfPages holds the Syncfusion document; this wrapper keeps no reference of its
            // own.
            PdfPages = new PdfPages(pdfDocument);
            // Pages are read at construction, so PdfPages is filled before first use.
            PdfPages.Populate();
        }

        /// <summary>
        /// 
        /// </summary>
        public void Save()
        {
        }

        /// <summary>
        /// 
        /// </summary>
        public void SaveAs(string pathName)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// 
        /// </summary>
        public void Delete()
        {
        }
    }
}
