/*
 * Checks where the Word handlers save and what they refuse. A document made from a template saves
 * as Document.docx in the current directory. Save follows a changed PathName and throws on an
 * empty one. Replacing text in a bookmark that crosses paragraphs throws and leaves the text as it
 * was.
 */
using System;
using System.IO;
using System.Linq;
using EvlaVik.Office.Word;
using NPOI.XWPF.UserModel;
using Xunit;

namespace EvlaVik.Office.Tests
{
    /// <summary>
    /// The rules the Word handlers follow.
    /// </summary>
    public class WordRuleTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test calls OfficeFolder.New for its
        /// own value.
        /// </summary>
        private readonly string folder = OfficeFolder.New();

        private static string FirstParagraph(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return new XWPFDocument(stream).Paragraphs[0].Text;
            }
        }

        [Fact]
        public void DocumentFromTemplateSavesAsDocumentDocxInTheWorkingFolder()
        {
            string template = WordFixture.Build(folder);
            string working = Environment.CurrentDirectory;
            // The working directory is process-wide, so it is switched only around the save and
            // restored in finally, even if the save throws.
            Environment.CurrentDirectory = folder;
            try
            {
                WordDocument document = new WordHandler().Documents.Add(template);
                document.AppendText(" copy");
                document.Save();
            }
            finally
            {
                Environment.CurrentDirectory = working;
            }

            Assert.Equal("Dear Sir, copy", FirstParagraph(Path.Combine(folder, "Document.docx")));
            Assert.Equal("Dear Sir,", FirstParagraph(template));
        }

        [Fact]
        public void SaveWritesToAChangedPathAndNeedsOne()
        {
            string original = WordFixture.Build(folder);
            WordDocument document = new WordHandler().Documents.Open(original);
            document.AppendText(" moved");
            document.PathName = Path.Combine(folder, "moved.docx");
            document.Save();
            Assert.Equal("Dear Sir, moved", FirstParagraph(document.PathName));
            Assert.Equal("Dear Sir,", FirstParagraph(original));

            document.PathName = "";
            Assert.Throws<ArgumentException>(() => document.Save());
            // SaveAsPdf with an empty path throws nothing, and the file list below shows that it
            // writes no file either.
            document.SaveAsPdf("");
            Assert.Equal(new[] { "fixture.docx", "moved.docx" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
        }

        [Fact]
        public void ReplacingTextAcrossParagraphsIsRefusedAndKeepsIt()
        {
            WordDocument document = new WordHandler().Documents.Open(WordFixture.Build(folder));
            WordBookmark span = document.Bookmarks.JumpTo("Span");

            Assert.Throws<NotSupportedException>(() => span.ReplaceText("new"));
            Assert.Equal("Spans two", span.Text);
            // The Name bookmark's Text gives the whole paragraph, "Dear Sir,", not just the
            // bookmarked "Sir".
            Assert.Equal("Dear Sir,", document.Bookmarks.JumpTo("Name").Text);
        }
    }
}
