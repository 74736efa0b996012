// Stand-in for Syncfusion's PDF library: a document of pages that carry lines of text, written through
// PdfPig with a standard font.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        public PdfPageCollection Pages { get; } = new PdfPageCollection();

        public void Save(Stream stream)
        {
            byte[] bytes = Build();
            stream.Write(bytes, 0, bytes.Length);
        }

        public void Save(string fileName)
        {
            File.WriteAllBytes(fileName, Build());
        }

        /// <summary>
        /// Closing completely drops the pages.
        /// </summary>
        public void Close(bool completely)
        {
            if (completely)
            {
                Pages.Clear();
            }
        }

        /// <summary>
        /// One A4 page for each page, its lines from the top in 10-point Helvetica.
        /// </summary>
        internal byte[] Build()
        {
            var builder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(Standard14Font.Helvetica);
            foreach (PdfPage page in Pages)
            {
                PdfPageBuilder pageBuilder = builder.AddPage(PageSize.A4);
                if (page.Lines.Count == 0)
                {
                    // PdfPig compresses an empty content stream into a broken one; an empty page gets a colour reset.
                    pageBuilder.ResetColor();
                }
                double y = 800;
                foreach (string line in page.Lines)
                {
                    pageBuilder.AddText(line, 10, new PdfPoint(40, y), font);
                    y -= 14;
                }
            }
            return builder.Build();
        }
    }

    public class PdfPageCollection : IEnumerable<PdfPage>
    {
        private readonly List<PdfPage> pages = new List<PdfPage>();

        public int Count => pages.Count;

        internal void Clear() => pages.Clear();

        public PdfPage Add()
        {
            var page = new PdfPage();
            pages.Add(page);
            return page;
        }

        public IEnumerator<PdfPage> GetEnumerator() => pages.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class PdfPage
    {
        /// <summary>
        /// The page's text, a line each; 55 fit on a page.
        /// </summary>
        internal List<string> Lines { get; } = new List<string>();
        internal const int LinesPerPage = 55;
    }
}

namespace Syncfusion.Pdf.Parsing
{
    /// <summary>
    /// A PDF read from its bytes through PdfPig.
    /// </summary>
    public class PdfLoadedDocument
    {
        private byte[] file;

        public PdfLoadedDocument(byte[] file)
        {
            using (UglyToad.PdfPig.PdfDocument.Open(file))
            {
            }
            this.file = file;
        }

        public void Save(string fileName)
        {
            File.WriteAllBytes(fileName, file);
        }

        public void Close(bool completely)
        {
            if (completely)
            {
                file = null;
            }
        }
    }
}
