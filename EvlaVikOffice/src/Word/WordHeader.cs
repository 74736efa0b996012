using System.Runtime.InteropServices;
using Syncfusion.DocIO.DLS;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;

namespace EvlaVik.Office.Word
{
    /// <summary>
    /// 
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(true)]
    public class WordHeader
    {
        private readonly IWSection section;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="section"></param>
        public WordHeader(IWSection section)
        {
            // EnsureMinimum makes sure the header has a paragraph, so LastParagraph in the methods
            // below is never null.
            this.section = section;
            this.section.HeadersFooters.Header.EnsureMinimum();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="text"></param>
        public WordTextRange AppendText(string text)
        {
            // Each call appends to the header's last paragraph and returns a new wrapper around
            // the new range.
            return new WordTextRange(section.HeadersFooters.Header.LastParagraph.AppendText(text));
        }

        /// <summary>
        /// Appends new-line break to the document at the end of the paragraphs.
        /// </summary>
        public void AppendLineBreak()
        {
            section.HeadersFooters.Header.LastParagraph.AppendBreak(BreakType.LineBreak);
        }
    }
}
