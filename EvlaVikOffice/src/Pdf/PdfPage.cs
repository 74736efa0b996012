/*
 * Wraps a Syncfusion PDF document so COM-style callers can append pages to it.
 */
using System.Runtime.InteropServices;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;

namespace EvlaVik.Office.Pdf
{
    /// <summary>
    /// 
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(false)]
    public class PdfPage
    {
        private readonly Syncfusion.Pdf.PdfDocument pdfDocument;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="pdfDocument"></param>
        public PdfPage(Syncfusion.Pdf.PdfDocument pdfDocument)
        {
            this.pdfDocument = pdfDocument;
        }

        /// <summary>
        /// 
        /// </summary>
        public PdfPage Add()
        {
            // Appends a blank page to the wrapped document's page collection.
            pdfDocument.Pages.Add();
            // Returns this wrapper, not the new page, so calls chain: Add().Add() adds two pages.
            return this;
        }
    }
}
