using System.Collections;
using System.Runtime.InteropServices;
using Syncfusion.Pdf;

namespace EvlaVik.Office.Pdf
{
	/// <summary>
	/// PDF Pages holder for A-OL code. Implements a collection of PdfPage objects.
	/// </summary>
	[ComVisible(false)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class PdfPages : ArrayList
	{
		private readonly Syncfusion.Pdf.PdfDocument pdfDocument;
		
		/// <summary>
		/// Constructor takes the pdf document object.
		/// </summary>
		public PdfPages(Syncfusion.Pdf.PdfDocument pdfDocument)
		{
			// The document is kept so that Populate can build one entry per page of this same
			// document.
			this.pdfDocument = pdfDocument;
		}
		
		/// <summary>
		/// Populates this collection with PDF PAGE DORVADEX objects over the existing PDF pages.
		/// </summary>
		[ComVisible(false)]
		public void Populate()
		{
			// Adds one entry per page of the document, in page order. Calling it again appends
			// another full set, because the list is never cleared first.
			foreach (Syncfusion.Pdf.PdfPage currentPage in pdfDocument.Pages)
			{
				Add(new PdfPage(pdfDocument));
			}
		}
	}
}
