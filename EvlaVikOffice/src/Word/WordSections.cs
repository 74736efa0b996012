/*
 * Lists a Word document's sections as WordSection wrappers, each with its paragraphs listed. It
 * also offers shortcuts to the first section and to that section's first paragraph.
 */
using System.Collections;
using System.Runtime.InteropServices;
using Syncfusion.DocIO.DLS;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;

namespace EvlaVik.Office.Word
{
    /// <summary>
    /// 
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(true)]
    public class WordSections : ArrayList
    {
        private readonly Syncfusion.DocIO.DLS.WordDocument wordDocument;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="wordDocument"></param>
        public WordSections(Syncfusion.DocIO.DLS.WordDocument wordDocument)
        {
            this.wordDocument = wordDocument;
        }

        /// <summary>
        /// 
        /// </summary>
        public WordSection First => this[0] as WordSection;

        /// <summary>
        /// 
        /// </summary>
        public WordParagraph FirstParagraph => First.Paragraphs.First;

        /// <summary>
        /// 
        /// </summary>
        [ComVisible(false)]
        public void Populate()
        {
            WordSection section;
            foreach (IWSection item in wordDocument.Sections)
            {
                // Building a WordSection calls EnsureMinimum on the section's header, so Populate
                // can change the document.
                section = new WordSection(item);
                // Paragraph lists are filled here; sections made later through WordSection.Add are
                // not added to this list.
                section.Paragraphs.Populate();
                Add(section);
            }
        }
    }
}
