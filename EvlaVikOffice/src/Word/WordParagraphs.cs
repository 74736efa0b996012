/*
 * Lists a section's paragraphs as WordParagraph wrappers, and adds new paragraphs to the section.
 */
using Syncfusion.DocIO.DLS;
using System.Collections;
using System.Runtime.InteropServices;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;

namespace EvlaVik.Office.Word
{
    /// <summary>
    /// 
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(true)]
    public class WordParagraphs : ArrayList
    {
        private readonly IWSection section;
        private IWParagraph paragraph;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="section"></param>
        public WordParagraphs(IWSection section)
        {
            this.section = section;
        }

        /// <summary>
        /// 
        /// </summary>
        public WordParagraph First => this[0] as WordParagraph;

        /// <summary>
        /// 
        /// </summary>
        public WordParagraph Add()
        {
            // Adds the paragraph to the section only; the returned wrapper is not put in this
            // list, so Count and First are unchanged.
            paragraph = section.AddParagraph();
            return new WordParagraph(section, paragraph);
        }

        /// <summary>
        /// 
        /// </summary>
        [ComVisible(false)]
        public void Populate()
        {
            foreach (IWParagraph item in section.Paragraphs)
            {
                // Calls ArrayList's Add(object), not the parameterless Add above, so no paragraph
                // is created. Populate appends without clearing the list.
                Add(new WordParagraph(section, item));
            }
        }
    }
}
