/*
 * Wraps a Syncfusion DocIO document for COM callers. The constructors load a blank, template, file
 * or stream document into the private wordDocument field, then build section, bookmark and field
 * views over it. Editing goes through the first section's first paragraph, and protection and
 * format enums reach the library by numeric cast. Saving either writes back to the opened file or
 * saves to a new path, and PDF export converts, prepares and writes the result.
 */
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIO;
using Syncfusion.DocToPDFConverter;
using Syncfusion.Pdf;
using Syncfusion.Windows.Forms.PdfViewer;
using Syncfusion.Pdf.Parsing;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace EvlaVik.Office.Word
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public partial class WordDocument : IWordDocument, IOfficeDocument<WordDocument>, IDisposable
    {
        #region Private fields
        /// <summary>
        /// Created by the parameterless constructor and replaced only when a template is loaded;
        /// every member reads and writes through it.
        /// </summary>
        private readonly Syncfusion.DocIO.DLS.WordDocument wordDocument;
        public string PathName { get; set; }
        /// <summary>
        /// Stays null unless a non-empty path was given; Save compares PathName against it to
        /// choose between writing in place and SaveAs.
        /// </summary>
        private readonly string originalPathName;
        #endregion

        public WordSections Sections { get; set; }
        public WordBookmarks Bookmarks { get; set; }
        public WordFields Fields { get; set; }
        public WordPdfSettings PdfSettings { get; set; }

        /// <summary>
        /// Reads the first section's header, so Sections must have been built by one of the loading
        /// constructors.
        /// </summary>
        public WordHeader Header { get { return this.Sections.First.Header; } }

        public bool UseFormFieldShading
        {
            get => wordDocument.Properties.FormFieldShading;
            set => wordDocument.Properties.FormFieldShading = value;
        }


        #region Constructors

        /// <summary>
        /// The chained parameterless constructor runs first, so a blank minimal document and
        /// PdfSettings already exist. With a null or empty path the blank document is kept and
        /// PathName stays null. For a template, PathName becomes "Document.docx", which differs
        /// from originalPathName, so a later Save goes through SaveAs and never writes to the
        /// template path.
        /// </summary>
        public WordDocument(string pathNameOfExistingDocument, bool isTemplate = false) : this()
        {
            if (!string.IsNullOrEmpty(pathNameOfExistingDocument))
            {
                this.originalPathName = pathNameOfExistingDocument;
                if (isTemplate)
                {
                    Syncfusion.DocIO.DLS.WordDocument template = new Syncfusion.DocIO.DLS.WordDocument(pathNameOfExistingDocument);
                    // The template is loaded, cloned and closed, so the template file itself is
                    // never written by this object. The blank document it replaces is closed.
                    wordDocument.Close();
                    wordDocument = template.Clone();
                    template.Close();
                    this.PathName = "Document.docx";
                }
                else
                {
                    this.PathName = pathNameOfExistingDocument;
                    wordDocument.Open(pathNameOfExistingDocument);
                }
            }

            Sections = new WordSections(wordDocument);
            Bookmarks = new WordBookmarks(wordDocument);

            this.Sections.Populate();

            Fields = new WordFields(wordDocument);
            Fields.Populate();
        }


        /// <summary>
        /// Opens the stream as Docx; PathName and originalPathName stay null, so Save throws until
        /// PathName is set.
        /// </summary>
        public WordDocument(System.IO.MemoryStream docStream) : this()
        {
            wordDocument.Open(docStream, FormatType.Docx);

            Sections = new WordSections(wordDocument);
            Bookmarks = new WordBookmarks(wordDocument);

            this.Sections.Populate();

            Fields = new WordFields(wordDocument);
            Fields.Populate();
        }

        public WordDocument()
        {
            wordDocument = new Syncfusion.DocIO.DLS.WordDocument();
            wordDocument.EnsureMinimal();
            PdfSettings = new WordPdfSettings();
        }
        #endregion

        public WordTextRange AppendText(string text)
        {
            return this.Sections.FirstParagraph.AppendText(text);
        }

        public void AppendLineBreak()
        {
            this.Sections.FirstParagraph.AppendLineBreak();
        }

        /// <summary>
        /// Each value is cast by number to Syncfusion.DocIO.ProtectionType, so the numbers must
        /// match the library's members.
        /// </summary>
        public enum ProtectionTypes
        {
            None = -1,
            AllowOnlyRevisions = 0,
            AllowOnlyComments = 1,
            AllowOnlyFormFields = 2,
            AllowOnlyReading = 3
        }

        public ProtectionTypes ProtectionType {
            get => (ProtectionTypes)wordDocument.ProtectionType;
            set => wordDocument.ProtectionType = (Syncfusion.DocIO.ProtectionType)value;

        }

        /// <summary>
        /// A null or empty password uses the overload without a password; any other string protects
        /// with it.
        /// </summary>
        public void Protect(ProtectionTypes protectionType, string? password = "")
        {
            if (!string.IsNullOrEmpty(password))
            {
                wordDocument.Protect((Syncfusion.DocIO.ProtectionType)protectionType, password);
            } else
            {
                wordDocument.Protect((Syncfusion.DocIO.ProtectionType)protectionType);
            }
        }

        public void Unprotect(string? password = "")
        {
            this.Protect(ProtectionTypes.None, password);
        }
        public void Close()
        {
            wordDocument.Close();
        }

        /// <summary>
        /// Throws ArgumentException when PathName is null or empty. Example: a document opened from
        /// a.docx is saved back to a.docx; if PathName is changed to b.docx, the save goes through
        /// SaveAs.
        /// </summary>
        public void Save()
        {
            if (string.IsNullOrEmpty(PathName)) { throw new ArgumentException("PathName of document not provided"); }
            if (PathName ==  originalPathName)
            {
                wordDocument.Save(PathName);
            } else
            {
                SaveAs(PathName);
            }
        }

        /// <summary>
        /// Cast by number to FormatType in SaveAsFormat, so the values follow the library enum, not
        /// declaration order; Automatic is 25 though it is listed first.
        /// </summary>
        public enum SaveFileFormats
        {
            Automatic = 25,
            Doc = 0,
            Docm = 14,
            Docx = 2,
            Dot = 1,
            Dotm = 18,
            Dotx = 10,
            Epub = 23,
            Html = 26,
            Odt = 27,
            Rtf = 20,
            StrictDocx = 3,
            Txt = 21,
            Word2007 = 4,
            Word2007Docm = 11,
            Word2007Dotm = 15,
            Word2007Dotx = 7,
            Word2010 = 5,
            Word2010Docm = 12,
            Word2010Dotm = 16,
            Word2010Dotx = 8,
            Word2013 = 6,
            Word2013Docm = 13,
            Word2013Dotm = 17,
            Word2013Dotx = 9,
            WordML = 19,
            XML = 24
        }

        public void SaveAs(string pathName)
        {
            
            wordDocument.Save(pathName);
        }

        public void SaveAsFormat(string pathName, SaveFileFormats format)
        {
            wordDocument.Save(pathName, (FormatType)format);
        }

        /// <summary>
        /// Returns without writing when the path is null or empty. The converter is disposed and
        /// the converted PDF closed before saving, so only the document returned by PreparePdf is
        /// written, and it is closed even if saving throws.
        /// </summary>
        public void SaveAsPdf(string? pathName)
        {
            if (string.IsNullOrEmpty(pathName)) { return; }
            DocToPDFConverter converter = new DocToPDFConverter { Settings = PdfSettings.SettingsObject };
            PdfDocument convertedPdf = converter.ConvertToPDF(wordDocument);
            converter.Dispose();

            PdfLoadedDocument loadedDocument = this.PreparePdf(convertedPdf);
            convertedPdf.Close(true);
            try
            {
                loadedDocument.Save(pathName);
            }
            finally
            {
                // Closes the loaded PDF after it has been written to disk, or when writing fails.
                loadedDocument.Close(true);
            }
        }
        [ComVisible(false)]
        public void Delete()
        {
            if (File.Exists(PathName))
            {
                PathName.Contains(OfficeHandler.TempFilePath);
            }

        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && wordDocument != null)
            {
                wordDocument.Dispose();
            }
        }
    }
}
