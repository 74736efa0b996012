/*
 * Wraps one paragraph of a Word section for appending text and line breaks. AddParagraph moves the
 * wrapper to a new paragraph at the end of the section, so later appends land there.
 */
using Syncfusion.DocIO.DLS;
using System.Runtime.InteropServices;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;

namespace EvlaVik.Office.Word
{
    /// <summary>
    /// 
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(true)]
    public class WordParagraph
    {
        private readonly IWSection section;
        /// <summary>
        /// Not readonly because AddParagraph replaces it; the earlier paragraph stays in the
        /// document.
        /// </summary>
        private IWParagraph paragraph;
        /// <summary>
        /// Keeps the range returned by the latest AppendText call.
        /// </summary>
        private IWTextRange textRange;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="section"></param>
        public WordParagraph(IWSection section, IWParagraph paragraph)
        {
            this.section = section;
            this.paragraph = paragraph;
        }

        /// <summary>
        /// 
        /// </summary>
        public string Text
        {
            get
            {
                return paragraph.Text;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public void AddParagraph()
        {
            paragraph = section.AddParagraph();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public WordTextRange AppendText(string text)
        {
            // Each call adds a new run after the paragraph's existing content and returns it
            // wrapped for formatting.
            textRange = paragraph.AppendText(text);
            return new WordTextRange(textRange);
        }

        public void AppendLineBreak()
        {
            paragraph.AppendBreak(BreakType.LineBreak);
        }
    }
}
