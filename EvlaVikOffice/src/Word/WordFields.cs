/*
 * Gathers the form fields found in the text bodies of a Word document's sections into this
 * ArrayList as WordField wrappers, and looks them up by name. Populate must run before FindByName
 * can find anything. Populate appends without clearing, so calling it twice lists each field
 * twice.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;
using Syncfusion.DocIO.DLS;

namespace EvlaVik.Office.Word
{
    /// <summary>
    /// 
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(true)]
    public class WordFields : ArrayList
    {
        private readonly Syncfusion.DocIO.DLS.WordDocument wordDocument;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="wordDocument"></param>
        public WordFields(Syncfusion.DocIO.DLS.WordDocument wordDocument)
        {
            this.wordDocument = wordDocument;
        }

        /// <summary>
        /// 
        /// </summary>
        [ComVisible(false)]
        public void Populate()
        {
            foreach (WSection section in wordDocument.Sections)
            {
                foreach (WTextBody textBody in section.ChildEntities)
                {

                    foreach (WFormField item in textBody.FormFields)
                    {
                        // Unnamed fields get a name written into the document, numbered from the
                        // count collected so far; for example, the third field collected becomes
                        // _FormField3 if it has no name.
                        if (item.Name is null)
                        {
                            item.Name = String.Format("_FormField{0}", (Count + 1));
                        }

                        var field = new WordField(item);
                        Add(field);
                    }
                }
            }
        }

        /// <summary>
        /// Finds a <see cref="WordField"/> by its <see cref="WFormField.Name"/>.
        /// </summary>
        public WordField FindByName(string name)
        {
            // Searches a snapshot of the list in order and returns the first exact, case-sensitive
            // match, or null.
            foreach (WordField field in ToArray().Cast<WordField>())
            {
                if (field.Name == name)
                {
                    return field;
                }
            }
            return null;
        }
    }
}
