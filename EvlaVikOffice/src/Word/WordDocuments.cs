/*
 * Keeps a list of the Word documents created through Add, Open or FromStream so they can be
 * counted, saved together and disposed together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace EvlaVik.Office.Word
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class WordDocuments : IDisposable
    {
        private List<WordDocument> documents;
        public int Count
        {
            get
            {
                return this.documents.Count;
            }
        }
        public WordDocuments()
        {
            this.documents = new List<WordDocument>();
        }

        /// <summary>
        /// The default empty path yields a blank document with no PathName, so SaveAll throws on it
        /// until a path is assigned.
        /// </summary>
        public WordDocument Add(string templatePathname = "")
        {
            return Track(new WordDocument(templatePathname, true));
        }

        public WordDocument Open(string documentFilename)
        {
            return Track(new WordDocument(documentFilename, false));
        }

        [ComVisible(false)]
        public WordDocument FromStream(MemoryStream docStream)
        { 
            return Track(new WordDocument(docStream));
        }

        /// <summary>
        /// Keeps the document in this collection, for Count, SaveAll and Dispose.
        /// </summary>
        private WordDocument Track(WordDocument document)
        {
            this.documents.Add(document);
            return document;
        }

        /// <summary>
        /// Saves in the order documents were added; an exception from one document's Save stops the
        /// loop and leaves later documents unsaved.
        /// </summary>
        public void SaveAll()
        {
            foreach (WordDocument document in this.documents)
            {
                document.Save();
            }
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposes each tracked document, then drops the list; a second call finds null and
        /// returns at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.documents == null) { return; }
            foreach (var document in this.documents)
            {
                document.Dispose();
            }
            this.documents = null;
        }
    }
}
