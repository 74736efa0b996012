using System.IO;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Parsing;

namespace EvlaVik.Office.Word
{
    public partial class WordDocument
    {
        /// <summary>
        /// Writes the converted PDF to memory and loads it back as the document that SaveAsPdf saves.
        /// </summary>
        private PdfLoadedDocument PreparePdf(PdfDocument pdfDocument)
        {
            using (var stream = new MemoryStream())
            {
                pdfDocument.Save(stream);
                return new PdfLoadedDocument(stream.ToArray());
            }
        }
    }
}
