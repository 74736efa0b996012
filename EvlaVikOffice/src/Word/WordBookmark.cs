using System;
using System.Runtime.InteropServices;
using ComInterface = System.Runtime.InteropServices.ClassInterfaceType;
using Syncfusion.DocIO.DLS;

namespace EvlaVik.Office.Word
{
    /// <summary>
    /// 
    /// </summary>
    [ClassInterface(ComInterface.AutoDual), ComVisible(true)]
    public class WordBookmark
    {
        private readonly Syncfusion.DocIO.DLS.WordDocument wordDocument;
        private string key;
        private IWParagraph OwnerParagraph { get; set; }
        private readonly BookmarksNavigator navigator;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="wordDocument"></param>
        /// <param name="bookmarkName"></param>
        public WordBookmark(Syncfusion.DocIO.DLS.WordDocument wordDocument, string bookmarkName)
        {
            this.wordDocument = wordDocument;
            key = bookmarkName;
            // When no bookmark has that name, OwnerParagraph and navigator stay null and
            // IsIncompatible stays false; Text then returns "" and AppendText returns null.
            if (this.wordDocument.Bookmarks.FindByName(bookmarkName) is Bookmark bookmark)
            {
                OwnerParagraph = bookmark.BookmarkStart.OwnerParagraph;
                // A start and end in different paragraphs mark the bookmark incompatible, which
                // makes AppendText and ReplaceText throw.
                IsIncompatible = bookmark.BookmarkStart.OwnerParagraph !=
                                 bookmark.BookmarkEnd.OwnerParagraph;
                navigator = new BookmarksNavigator(wordDocument);
                // The navigator is left positioned on this bookmark so ReplaceText can delete its
                // content.
                navigator.MoveToBookmark(bookmarkName);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public string Name
        {
            get
            {
                // Looks up by the current key, which the indexer can change; paragraph and
                // navigator still refer to the bookmark from the constructor.
                return wordDocument.Bookmarks[key].Name;
            }
        }

        /// <summary>
        /// True if this bookmark is part of a range across multiple paragraphs. They cannot be used in mail-merge, and may break if multiple bookmarks share a paragraph.
        /// </summary>
        public bool IsIncompatible { get; private set; }

        /// <summary>
        /// 
        /// </summary>
        public string Text
        {
            // Returns the whole owner paragraph's text, not only the bookmarked part.
            get { return OwnerParagraph?.Text ?? ""; }
            set { ReplaceText(value); }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public object this[object key]
        {
            get
            {
                // A non-string key becomes null; the same instance is returned.
                this.key = key as string;
                return this;
            }
        }

        /// <summary>
        /// Appends text to the bookmarked location.
        /// </summary>
        /// <param name="text"></param>
        public WordTextRange AppendText(string text)
        {
            if (IsIncompatible)
            {
                throw new NotSupportedException("Incompatible bookmark range: bookmarks start and end must be contained in the same paragraph.");
            }

            if (OwnerParagraph is null)
            {
                return null;
            }

            // Text is inserted at the end of the bookmarked content, inside the bookmark.
            return new WordTextRange(navigator.InsertText(text));
        }

        /// <summary>
        /// Replaces content at the bookmarked location.
        /// </summary>
        /// <param name="text"></param>
        public WordTextRange ReplaceText(string text)
        {
            // An incompatible bookmark keeps its content, and AppendText then throws.
            if (!IsIncompatible)
            {
                navigator?.DeleteBookmarkContent(true);
            }
            return AppendText(text);
        }
    }
}
