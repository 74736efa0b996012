/*
 * Writes a small .docx with NPOI that holds every shape the Word tests look for. It contains a
 * bookmark inside one paragraph, a bookmark crossing two paragraphs, four legacy form fields in a
 * row, and a one-row table with a bookmark in one cell and a field in the other. Bookmark starts
 * and ends are paired by a shared id string. FormField builds each field from pairs of field data
 * and their element kinds.
 */
using System.IO;
using System.Linq;
using NPOI.OpenXmlFormats.Wordprocessing;
using NPOI.XWPF.UserModel;

namespace EvlaVik.Office.Tests
{
    /// <summary>
    /// Builds, through NPOI, a document with bookmarks and legacy form fields, as Word saves them.
    /// </summary>
    internal static class WordFixture
    {
        public static string Build(string folder)
        {
            var document = new XWPFDocument();
            XWPFParagraph greeting = document.CreateParagraph();
            greeting.CreateRun().SetText("Dear ");
            // Start and end share the id "1", which pairs them, so the bookmark covers only the
            // "Sir" run.
            greeting.GetCTP().AddNewBookmarkStart().Set("Name", "1");
            greeting.CreateRun().SetText("Sir");
            greeting.GetCTP().AddNewBookmarkEnd().id = "1";
            greeting.CreateRun().SetText(",");

            XWPFParagraph first = document.CreateParagraph();
            first.GetCTP().AddNewBookmarkStart().Set("Span", "2");
            first.CreateRun().SetText("Spans two");
            XWPFParagraph second = document.CreateParagraph();
            second.CreateRun().SetText("paragraphs");
            // This end sits in the next paragraph, so the bookmark crosses a paragraph boundary.
            second.GetCTP().AddNewBookmarkEnd().id = "2";

            XWPFParagraph form = document.CreateParagraph();
            // City has the result "Bergen", a different default "Oslo" and a maxLength of 20; each
            // data item is followed by the FFDataItemsType naming its element.
            FormField(form, "FORMTEXT", "Bergen", new CT_FFName { val = "City" }, FFDataItemsType.name,
                new CT_FFTextInput { @default = new CT_String { val = "Oslo" }, maxLength = new CT_DecimalNumber { val = "20" } }, FFDataItemsType.textInput);
            // This text field has no name element, so it is the one nameless field.
            FormField(form, "FORMTEXT", "unnamed", new CT_FFTextInput { maxLength = null }, FFDataItemsType.textInput);
            FormField(form, "FORMCHECKBOX", null, new CT_FFName { val = "Agree" }, FFDataItemsType.name, new CT_FFCheckBox(), FFDataItemsType.checkBox);
            // Zip's text input leaves maxLength null.
            FormField(form, "FORMTEXT", "5003", new CT_FFName { val = "Zip" }, FFDataItemsType.name, new CT_FFTextInput { maxLength = null }, FFDataItemsType.textInput);

            // Cell 0 gets the InTable bookmark and cell 1 a form field, so both lookups must reach
            // into tables.
            XWPFTable table = document.CreateTable(1, 2);
            XWPFParagraph marked = table.GetRow(0).GetCell(0).Paragraphs[0];
            marked.GetCTP().AddNewBookmarkStart().Set("InTable", "3");
            marked.CreateRun().SetText("in a cell");
            marked.GetCTP().AddNewBookmarkEnd().id = "3";
            FormField(table.GetRow(0).GetCell(1).Paragraphs[0], "FORMTEXT", "Bodo", new CT_FFName { val = "TableField" }, FFDataItemsType.name, new CT_FFTextInput(), FFDataItemsType.textInput);

            string path = Path.Combine(folder, "fixture.docx");
            using (FileStream stream = File.Create(path))
            {
                document.Write(stream);
            }
            return path;
        }

        private static void Set(this CT_Bookmark bookmark, string name, string id)
        {
            bookmark.name = name;
            bookmark.id = id;
        }

        /// <summary>
        /// Begin (with the field data), instruction, separate, result, end; a null result, as a check box
        /// has, leaves out the separate and the result.
        /// </summary>
        private static void FormField(XWPFParagraph paragraph, string instruction, string result, params object[] data)
        {
            // Items and element kinds come from alternating positions of data. Even indexes are
            // the field data objects and odd indexes are their FFDataItemsType. The data must
            // therefore come in such pairs, or the Cast fails on a value of another type.
            var ffData = new CT_FFData
            {
                Items = data.Where((item, i) => i % 2 == 0).ToArray(),
                ItemsElementName = data.Where((item, i) => i % 2 == 1).Cast<FFDataItemsType>().ToArray()
            };
            CT_FldChar begin = paragraph.CreateRun().GetCTR().AddNewFldChar();
            begin.fldCharType = ST_FldCharType.begin;
            begin.ffData = ffData;
            // The instruction is padded with a space on each side, as in " FORMTEXT ".
            paragraph.CreateRun().GetCTR().AddNewInstrText().Value = " " + instruction + " ";
            if (result != null)
            {
                paragraph.CreateRun().GetCTR().AddNewFldChar().fldCharType = ST_FldCharType.separate;
                paragraph.CreateRun().SetText(result);
            }
            paragraph.CreateRun().GetCTR().AddNewFldChar().fldCharType = ST_FldCharType.end;
        }
    }
}
