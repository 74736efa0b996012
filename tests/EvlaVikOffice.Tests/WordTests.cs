/*
 * Drives the Word handler and the PDF wrapper the way a COM client would, then reopens each saved
 * file with NPOI, PdfPig or pdftotext to check what was really written. The tests cover the
 * document collection, text and formatting, sections and headers, bookmarks, legacy form fields,
 * protection, other save formats and adding PDF pages. Most of them work on the document
 * WordFixture builds in the test's folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using EvlaVik.Office.Word;
using NPOI.OpenXmlFormats.Wordprocessing;
using NPOI.XWPF.UserModel;
using Xunit;

namespace EvlaVik.Office.Tests
{
    /// <summary>
    /// What the Word part and the PDF wrapper do, called as a COM client calls them and
    /// checked by reading the saved document back.
    /// </summary>
    public class WordTests
    {
        private readonly string folder = OfficeFolder.New();

        private static XWPFDocument Read(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return new XWPFDocument(stream);
            }
        }

        [Fact]
        public void DocumentsAreMadeOpenedAndSavedTogether()
        {
            string fixture = WordFixture.Build(folder);
            var handler = new WordHandler();
            WordDocument opened = handler.Documents.Open(fixture);
            opened.AppendText(" opened");
            WordDocument fromTemplate = handler.Documents.Add(fixture);
            // A document from a template gets the bare relative name Document.docx until PathName
            // is changed.
            Assert.Equal("Document.docx", fromTemplate.PathName);
            fromTemplate.PathName = Path.Combine(folder, "from template.docx");
            fromTemplate.AppendText(" templated");
            handler.Documents.FromStream(new MemoryStream(File.ReadAllBytes(fixture)));
            Assert.Equal(3, handler.Documents.Count);

            // SaveAll throws for the pathless stream document. The two asserts below show that the
            // first two documents were written before it threw, so documents are saved in
            // collection order.
            Assert.Throws<ArgumentException>(() => handler.Documents.SaveAll());
            Assert.Equal("Dear Sir, opened", Read(fixture).Paragraphs[0].Text);
            Assert.Equal("Dear Sir, templated", Read(fromTemplate.PathName).Paragraphs[0].Text);
            Assert.Equal("", handler.Documents.Add().Sections.FirstParagraph.Text);
            handler.Dispose();
        }

        [Fact]
        public void TextParagraphsAndHeaderAreWritten()
        {
            WordDocument document = new WordHandler().Documents.Add();
            WordTextRange title = document.AppendText("Title");
            title.Bold = true;
            title.Italic = true;
            title.FontName = "Arial";
            title.FontSize = 16;
            document.AppendLineBreak();
            document.AppendText("after the break");
            WordParagraph paragraph = document.Sections.First.AddParagraph();
            paragraph.AppendText("Second paragraph");
            // AddParagraph starts a new paragraph, and the AppendText after it lands there.
            // "Third" thus gets its own paragraph, and "Second paragraph" is left unchanged.
            paragraph.AddParagraph();
            paragraph.AppendText("Third");
            document.Header.AppendText("Head");
            document.Header.AppendLineBreak();
            document.Header.AppendText("line");
            string path = Path.Combine(folder, "text.docx");
            document.SaveAs(path);

            XWPFDocument saved = Read(path);
            Assert.Equal(new[] { "Title\nafter the break", "Second paragraph", "Third" }, saved.Paragraphs.Select(p => p.Text));
            XWPFRun run = saved.Paragraphs[0].Runs[0];
            Assert.True(run.IsBold && run.IsItalic);
            Assert.Equal("Arial", run.FontFamily);
            Assert.Equal(16, run.FontSize);
            Assert.Equal("Head\nline", saved.GetHeaderFooterPolicy().GetDefaultHeader().Text.TrimEnd('\n'));
            // Exactly two breaks are expected, one in the body and one in the header, both of type
            // textWrapping.
            Assert.Equal(new[] { "textWrapping", "textWrapping" }, saved.Paragraphs.Concat(saved.GetHeaderFooterPolicy().GetDefaultHeader().Paragraphs)
                .SelectMany(p => p.Runs).SelectMany(r => r.GetCTR().Items.OfType<CT_Br>()).Select(b => b.type.ToString()));

            // Add on a section makes a new section after it. AddParagraph on the first section
            // still writes into that first section, so "Fourth" comes before "Next section".
            document.Sections.First.Add().AddParagraph().AppendText("Next section");
            document.Sections.First.AddParagraph().AppendText("Fourth");
            Assert.Equal("Title\nafter the break", document.Sections.FirstParagraph.Text);
            document.SaveAs(path);
            saved = Read(path);
            Assert.Equal(new[] { "Title\nafter the break", "Second paragraph", "Third", "Fourth", "Next section" }, saved.Paragraphs.Select(p => p.Text));
            // Only "Fourth", the last paragraph of the first section, carries a sectPr in its
            // paragraph properties; the paragraph of the last section has none.
            Assert.Equal(new[] { false, false, false, true, false }, saved.Paragraphs.Select(p => p.GetCTP().pPr?.sectPr != null));
            Assert.Equal(2, new WordHandler().Documents.Open(path).Sections.Count);
        }

        [Fact]
        public void BookmarksAreReadReplacedAndAppended()
        {
            WordDocument document = new WordHandler().Documents.Open(WordFixture.Build(folder));
            Assert.Equal(3, document.Bookmarks.Count);
            Assert.True(document.Bookmarks.Exists("Name"));
            Assert.True(document.Bookmarks.Exists("InTable"));
            // JumpTo returns null for an unknown name rather than throwing.
            Assert.Null(document.Bookmarks.JumpTo("Nobody"));
            WordBookmark name = document.Bookmarks.JumpTo("Name");
            Assert.Equal("Name", name.Name);
            Assert.Equal("Dear Sir,", name.Text);
            Assert.False(name.IsIncompatible);
            name.Text = "Madam";
            name.AppendText("!").Bold = true;
            // Setting Text replaces only the bookmarked "Sir", and AppendText adds right after the
            // new text. Text still reads the whole paragraph, so the comma stays at the end.
            Assert.Equal("Dear Madam!,", name.Text);
            // Span crosses a paragraph boundary, which is what IsIncompatible reports.
            Assert.True(document.Bookmarks.JumpTo("Span").IsIncompatible);
            document.Bookmarks.JumpTo("InTable").Text = "replaced";
            document.Save();

            Assert.Equal("Dear Madam!,", Read(document.PathName).Paragraphs[0].Text);
            // InTable sits in a table cell, so this shows that bookmarks in tables are found and
            // changed.
            Assert.Equal("replaced", Read(document.PathName).Tables[0].GetRow(0).GetCell(0).GetText());
        }

        [Fact]
        public void FormFieldsAreListedNamedAndFilled()
        {
            WordDocument document = new WordHandler().Documents.Open(WordFixture.Build(folder));
            // Fields are listed in document order, table cells included. The field with no name
            // element gets "_FormField2", matching its place as the second field.
            Assert.Equal(new[] { "City", "_FormField2", "Agree", "Zip", "TableField" }, document.Fields.Cast<WordField>().Select(f => f.Name));
            WordField city = document.Fields.FindByName("City");
            Assert.Equal("Bergen", city.Text);
            Assert.Equal("Oslo", city.DefaultText);
            Assert.Equal(20, city.MaxLength);
            Assert.True(city.MaxWidth > city.TextWidth && city.TextWidth > 0);
            WordField agree = document.Fields.FindByName("Agree");
            // A check box has no text input, so MaxLength is -1 and both widths are 0. A text
            // input with no maxLength gives 0 instead.
            Assert.Equal(-1, agree.MaxLength);
            Assert.Equal(0, agree.MaxWidth);
            Assert.Equal(0, agree.TextWidth);
            Assert.Equal("", agree.DefaultText);
            // The reopened values below show that this Text is not stored for a check box: it
            // reads back as null.
            agree.Text = "X";
            WordField unnamed = document.Fields.FindByName("_FormField2");
            Assert.Equal(0, unnamed.MaxLength);
            Assert.True(unnamed.MaxWidth > 0);
            Assert.Equal("Bodo", document.Fields.FindByName("TableField").Text);
            Assert.Null(document.Fields.FindByName("city"));
            city.Text = "Trondheim";
            city.MaxLength = 30;
            document.Save();

            using (var main = new StreamReader(Read(document.PathName).GetPackagePart().GetInputStream()))
            {
                // The saved main document part must hold no attribute with an empty value.
                Assert.DoesNotContain("w:val=\"\"", main.ReadToEnd());
            }
            WordDocument reopened = new WordHandler().Documents.Open(document.PathName);
            Assert.Equal(new[] { "Trondheim", "unnamed", null, "5003", "Bodo" }, reopened.Fields.Cast<WordField>().Select(f => f.Text));
            // Only City's change to 30 is kept. Zip and TableField, whose text inputs set no
            // maxLength, read 0 like the nameless field, and the check box keeps -1.
            Assert.Equal(new[] { 30, 0, -1, 0, 0 }, reopened.Fields.Cast<WordField>().Select(f => f.MaxLength));
            Assert.Equal("_FormField2", reopened.Fields.Cast<WordField>().ElementAt(1).Name);
        }

        [Fact]
        public void DocumentsAreProtectedAndUnprotected()
        {
            WordDocument document = new WordHandler().Documents.Add();
            document.Protect(WordDocument.ProtectionTypes.AllowOnlyFormFields, "secret");
            Assert.Equal(WordDocument.ProtectionTypes.AllowOnlyFormFields, document.ProtectionType);
            document.UseFormFieldShading = false;
            string path = Path.Combine(folder, "protected.docx");
            document.SaveAs(path);
            XWPFDocument saved = Read(path);
            Assert.True(saved.IsEnforcedFillingFormsProtection());
            // The saved password can be checked by NPOI, and a wrong one fails.
            Assert.True(saved.ValidateProtectionPassword("secret"));
            Assert.False(saved.ValidateProtectionPassword("guess"));
            Assert.False(new WordHandler().Documents.Open(path).UseFormFieldShading);

            document.Unprotect("secret");
            Assert.Equal(WordDocument.ProtectionTypes.None, document.ProtectionType);
            // Setting ProtectionType directly after Unprotect enforces read-only protection
            // without a password, so "secret" no longer validates.
            document.ProtectionType = WordDocument.ProtectionTypes.AllowOnlyReading;
            document.SaveAs(path);
            Assert.True(Read(path).IsEnforcedReadonlyProtection());
            Assert.False(Read(path).ValidateProtectionPassword("secret"));
        }

        [Fact]
        public void DocumentsAreSavedInFormatsAndAsPdf()
        {
            WordDocument document = new WordHandler().Documents.Add();
            document.AppendText("Report body");
            document.Sections.First.AddParagraph().AppendText("Second line");
            document.PdfSettings.EmbedFonts = false;
            document.PdfSettings.ImageQualityPercentage = 50;
            string pdf = Path.Combine(folder, "report.pdf");
            document.SaveAsPdf(pdf);
            using (var read = UglyToad.PdfPig.PdfDocument.Open(pdf))
            {
                Assert.Contains("Report body", read.GetPage(1).Text);
                Assert.Contains("Second line", read.GetPage(1).Text);
            }
            Assert.False(document.PdfSettings.EmbedFonts);
            Assert.Equal(50, document.PdfSettings.ImageQualityPercentage);

            document.SaveAsFormat(Path.Combine(folder, "report.txt"), WordDocument.SaveFileFormats.Txt);
            Assert.Equal(new[] { "Report body", "Second line" }, File.ReadAllLines(Path.Combine(folder, "report.txt")));
            document.SaveAsFormat(Path.Combine(folder, "report.dotx"), WordDocument.SaveFileFormats.Dotx);
            XWPFDocument template = Read(Path.Combine(folder, "report.dotx"));
            Assert.Equal("Report body", template.Paragraphs[0].Text);
            // Dotx is written with the template content type, not the document one.
            Assert.Equal(XWPFRelation.TEMPLATE.ContentType, template.GetPackagePart().ContentType);
            var rtf = Assert.Throws<NotSupportedException>(() => document.SaveAsFormat(Path.Combine(folder, "report.rtf"), WordDocument.SaveFileFormats.Rtf));
            // Rtf is refused with a NotSupportedException whose message names the format.
            Assert.Contains("Rtf", rtf.Message);
        }

        [Fact]
        public void PdfWrapperListsAndAddsPages()
        {
            var source = new Syncfusion.Pdf.PdfDocument();
            source.Pages.Add();
            source.Pages.Add();
            var pdf = new EvlaVik.Office.Pdf.PdfDocument(source);
            Assert.Equal(2, pdf.PdfPages.Count);
            ((EvlaVik.Office.Pdf.PdfPage)pdf.PdfPages[0]).Add().Add();
            string path = Path.Combine(folder, "pages.pdf");
            pdf.SaveAs(path);
            pdf.Close();

            using (var read = UglyToad.PdfPig.PdfDocument.Open(path))
            {
                Assert.Equal(4, read.NumberOfPages);
            }
            // pdftotext reads the saved file as a second reader, and any message it writes on
            // standard error fails the test.
            var pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "\"" + path + "\" \"" + path + ".txt\"") { UseShellExecute = false, RedirectStandardError = true });
            // Standard error is read to its end before WaitForExit, so a full error pipe cannot
            // block the process while the test waits for it.
            Assert.Equal("", pdftotext.StandardError.ReadToEnd());
            pdftotext.WaitForExit();
        }
    }
}
