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
        private readonly Syncfusion.Pdf.PdfDocument pdfDocument;

        /// <summary>
        /// 
        /// </summary>
        public PdfPages PdfPages { get; set; }

        /// <summary>
        /// Initiates a new Pdf document.
        /// </summary>
        public PdfDocument(Syncfusion.Pdf.PdfDocument pdfDocument)
        {
            // The wrapper keeps the Syncfusion document for SaveAs and Close; PdfPages holds it too.
            this.pdfDocument = pdfDocument;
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
            pdfDocument.Save(pathName);
        }

        /// <summary>
        /// 
        /// </summary>
        public void Close()
        {
            pdfDocument.Close(true);
        }

        /// <summary>
        /// 
        /// </summary>
        public void Delete()
        {
        }
    }
}
