using System.Runtime.InteropServices;
using Syncfusion.DocIO.DLS;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;

namespace EvlaVik.Office.Word
{
    /// <summary>
    /// 
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(true)]
    public class WordSection
    {
        private readonly IWSection section;

        /// <summary>
        /// 
        /// </summary>
        public WordParagraphs Paragraphs { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public WordHeader Header { get; set; }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="section"></param>
        public WordSection(IWSection section)
        {
            this.section = section;
            Paragraphs = new WordParagraphs(section);
            // Creating the header wrapper runs EnsureMinimum, so just wrapping a section can add a
            // header paragraph to the document.
            Header = new WordHeader(section);
        }

        /// <summary>
        /// 
        /// </summary>
        public WordSection Add()
        {
            // A new, empty section is added after the document's last one and returned; this
            // section is left as it was.
            return new WordSection(section.Document.AddSection());
        }

        /// <summary>
        /// 
        /// </summary>
        public WordParagraph AddParagraph()
        {
            // The paragraph goes to the end of this section.
            return Paragraphs.Add();
        }
    }
}
