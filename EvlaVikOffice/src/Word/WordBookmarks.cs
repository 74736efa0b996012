/*
 * Gives COM callers access to a Word document's bookmarks by name. Count reads the document's
 * collection, Exists checks a name, and JumpTo and Add return a WordBookmark wrapper for a name.
 */
using System.Runtime.InteropServices;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;
using Syncfusion.DocIO.DLS;

namespace EvlaVik.Office.Word
{
    /// <summary>
    /// 
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(true)]
    public class WordBookmarks
    {
        private readonly Syncfusion.DocIO.DLS.WordDocument wordDocument;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="wordDocument"></param>
        public WordBookmarks(Syncfusion.DocIO.DLS.WordDocument wordDocument)
        {
            this.wordDocument = wordDocument;
        }

        /// <summary>
        /// 
        /// </summary>
        public int Count => wordDocument.Bookmarks.Count;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="bookmarkName"></param>
        public WordBookmark Add(string bookmarkName)
        {
            // Builds a wrapper without checking Exists and without creating a bookmark in the
            // document. For an unknown name the wrapper has no paragraph, so its AppendText
            // returns null.
            return new WordBookmark(wordDocument, bookmarkName);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="bookmarkName"></param>
        [DispId(0)]
        public WordBookmark JumpTo(string bookmarkName)
        {
            // An unknown name gives null instead of a wrapper. DispId 0 makes JumpTo the default
            // member, so a COM caller's bookmarks("name") reaches it.
            if (!Exists(bookmarkName))
            {
                return null;
            }
            return new WordBookmark(wordDocument, bookmarkName);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="bookmarkName"></param>
        /// <returns></returns>
        public bool Exists(string bookmarkName)
        {
            // A null lookup result counts as absent.
            return wordDocument.Bookmarks[bookmarkName] != null;
        }
    }
}
