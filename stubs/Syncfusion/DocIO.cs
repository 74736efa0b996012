// Stand-in for Syncfusion's DocIO library: Word documents, their sections, paragraphs, text ranges,
// headers, bookmarks, legacy form fields and protection, handing on to NPOI's XWPF.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using NPOI.OpenXmlFormats.Wordprocessing;
using NPOI.XWPF.UserModel;

namespace Syncfusion.DocIO
{
    /// <summary>
    /// Numbered as EvlaVik's SaveFileFormats, which is cast to it.
    /// </summary>
    public enum FormatType
    {
        Doc = 0, Dot = 1, Docx = 2, StrictDocx = 3, Word2007 = 4, Word2010 = 5, Word2013 = 6, Word2007Dotx = 7, Word2010Dotx = 8,
        Word2013Dotx = 9, Dotx = 10, Word2007Docm = 11, Word2010Docm = 12, Word2013Docm = 13, Docm = 14, Word2007Dotm = 15,
        Word2010Dotm = 16, Word2013Dotm = 17, Dotm = 18, WordML = 19, Rtf = 20, Txt = 21, Epub = 23, XML = 24, Automatic = 25,
        Html = 26, Odt = 27
    }

    /// <summary>
    /// Numbered as EvlaVik's ProtectionTypes, which is cast to it.
    /// </summary>
    public enum ProtectionType { NoProtection = -1, AllowOnlyRevisions = 0, AllowOnlyComments = 1, AllowOnlyFormFields = 2, AllowOnlyReading = 3 }
}

namespace Syncfusion.DocIO.DLS
{
    using Syncfusion.DocIO;

    /// <summary>
    /// A Word document over an XWPF document; its sections end at the paragraphs that carry section breaks,
    /// and share the document's header.
    /// </summary>
    public class WordDocument : IDisposable
    {
        private readonly Dictionary<XWPFParagraph, WParagraph> paragraphs = new Dictionary<XWPFParagraph, WParagraph>();

        public WordDocument()
        {
            Document = new XWPFDocument();
        }

        public WordDocument(string fileName)
        {
            Open(fileName);
        }

        internal XWPFDocument Document { get; private set; }
        public IEnumerable<WSection> Sections => SectionElements().Select((elements, index) => new WSection(this, index)).ToList();
        public BookmarkCollection Bookmarks => new BookmarkCollection(this);
        public DocumentProperties Properties => new DocumentProperties(this);

        /// <summary>
        /// The body elements of each section: a section ends at a paragraph with section properties, and the
        /// last section's properties are the body's.
        /// </summary>
        internal List<List<IBodyElement>> SectionElements()
        {
            var sections = new List<List<IBodyElement>> { new List<IBodyElement>() };
            foreach (IBodyElement element in Document.BodyElements)
            {
                sections.Last().Add(element);
                if (element is XWPFParagraph paragraph && paragraph.GetCTP().pPr?.sectPr != null)
                {
                    sections.Add(new List<IBodyElement>());
                }
            }
            return sections;
        }

        /// <summary>
        /// A new, empty section after the others: the last section's last paragraph, or a new one, takes the
        /// body's section properties, and the body gets new ones with the same page size, margins and header.
        /// </summary>
        public IWSection AddSection()
        {
            CT_Body body = Document.Document.body;
            CT_SectPr properties = body.sectPr ?? body.AddNewSectPr();
            XWPFParagraph last = SectionElements().Last().LastOrDefault() as XWPFParagraph ?? Document.CreateParagraph();
            (last.GetCTP().pPr ?? last.GetCTP().AddNewPPr()).sectPr = properties;
            body.sectPr = new CT_SectPr
            {
                pgSz = properties.pgSz,
                pgMar = properties.pgMar,
                headerReference = properties.headerReference.Select(r => new CT_HdrFtrRef { id = r.id, type = r.type }).ToList()
            };
            return Sections.Last();
        }

        /// <summary>
        /// A new paragraph at the end of a section: the last section's goes at the end of the body; another's
        /// goes after the section's last paragraph and takes over its section break.
        /// </summary>
        internal XWPFParagraph AddParagraph(int section)
        {
            List<List<IBodyElement>> sections = SectionElements();
            if (section == sections.Count - 1)
            {
                return Document.CreateParagraph();
            }
            var last = (XWPFParagraph)sections[section].Last();
            var added = new XWPFParagraph(new CT_P(), Document);
            int at = Document.Document.body.Items.IndexOf(last.GetCTP()) + 1;
            Document.Document.body.Items.Insert(at, added.GetCTP());
            Document.Document.body.ItemsElementName.Insert(at, DocumentBodyItemChoiceType.p);
            // XWPF keeps its own lists of the body's paragraphs and elements, and lets nothing be inserted in them.
            FieldInfo paragraphs = typeof(XWPFDocument).GetField("paragraphs", BindingFlags.NonPublic | BindingFlags.Instance);
            FieldInfo elements = typeof(XWPFDocument).GetField("bodyElements", BindingFlags.NonPublic | BindingFlags.Instance);
            ((List<XWPFParagraph>)paragraphs.GetValue(Document)).Insert(Document.Paragraphs.IndexOf(last) + 1, added);
            ((List<IBodyElement>)elements.GetValue(Document)).Insert(Document.BodyElements.IndexOf(last) + 1, added);
            added.GetCTP().AddNewPPr().sectPr = last.GetCTP().pPr.sectPr;
            last.GetCTP().pPr.sectPr = null;
            return added;
        }

        /// <summary>
        /// One wrapper a paragraph, so that wrappers of the same paragraph are the same object.
        /// </summary>
        internal WParagraph Wrap(XWPFParagraph paragraph)
        {
            if (!paragraphs.TryGetValue(paragraph, out WParagraph wrapped))
            {
                paragraphs[paragraph] = wrapped = new WParagraph(paragraph);
            }
            return wrapped;
        }

        public void Open(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                Open(stream, FormatType.Docx);
            }
        }

        public void Open(Stream stream, FormatType formatType)
        {
            paragraphs.Clear();
            Document = new XWPFDocument(stream);
        }

        public WordDocument Clone()
        {
            var clone = new WordDocument();
            using (var stream = new MemoryStream())
            {
                Document.Write(stream);
                clone.Open(new MemoryStream(stream.ToArray()), FormatType.Docx);
            }
            return clone;
        }

        public void EnsureMinimal()
        {
            if (Document.Paragraphs.Count == 0)
            {
                Document.CreateParagraph();
            }
        }

        public void Save(string fileName)
        {
            string extension = Path.GetExtension(fileName).ToLowerInvariant();
            if (extension != ".txt" && extension != ".docx" && extension != ".docm" && extension != ".dotx" && extension != ".dotm")
            {
                throw new NotSupportedException(extension + " documents can't be written");
            }
            Save(fileName, extension == ".txt" ? FormatType.Txt : extension == ".docm" ? FormatType.Docm
                : extension == ".dotx" ? FormatType.Dotx : extension == ".dotm" ? FormatType.Dotm : FormatType.Docx);
        }

        /// <summary>
        /// Writes the Word 2007 and later formats and plain text; the others can't be written here. The main
        /// part gets the content type of the format: document, template or macro-enabled.
        /// </summary>
        public void Save(string fileName, FormatType formatType)
        {
            if (formatType == FormatType.Txt)
            {
                File.WriteAllLines(fileName, Document.Paragraphs.Select(p => p.Text));
                return;
            }
            if (formatType < FormatType.Docx || formatType > FormatType.Dotm)
            {
                throw new NotSupportedException(formatType + " documents can't be written");
            }
            // NPOI reads a text form field with no maximum length as one with an empty maxLength, which would be
            // written with an empty value.
            foreach (CT_FFTextInput input in new IBody[] { Document }.Concat(Document.HeaderList).Concat(Document.FooterList).SelectMany(WTextBody.AllParagraphs)
                .SelectMany(p => p.Runs).Select(r => WFormField.Begin(r)?.ffData).Where(d => d != null).SelectMany(d => d.Items.OfType<CT_FFTextInput>()))
            {
                if (string.IsNullOrEmpty(input.maxLength?.val))
                {
                    input.maxLength = null;
                }
            }
            Document.GetPackagePart().ContentType = (formatType >= FormatType.Word2007Dotm ? XWPFRelation.MACRO_TEMPLATE_DOCUMENT
                : formatType >= FormatType.Word2007Docm ? XWPFRelation.MACRO_DOCUMENT
                : formatType >= FormatType.Word2007Dotx ? XWPFRelation.TEMPLATE : XWPFRelation.DOCUMENT).ContentType;
            using (FileStream stream = File.Create(fileName))
            {
                Document.Write(stream);
            }
        }

        public ProtectionType ProtectionType
        {
            get => Document.IsEnforcedReadonlyProtection() ? ProtectionType.AllowOnlyReading
                : Document.IsEnforcedFillingFormsProtection() ? ProtectionType.AllowOnlyFormFields
                : Document.IsEnforcedCommentsProtection() ? ProtectionType.AllowOnlyComments
                : Document.IsEnforcedTrackedChangesProtection() ? ProtectionType.AllowOnlyRevisions
                : ProtectionType.NoProtection;
            set => Protect(value);
        }

        public void Protect(ProtectionType type)
        {
            Protect(type, null);
        }

        /// <summary>
        /// Enforces the protection, with the password's SHA-512 hash when one is given; the protection
        /// settings start afresh, so that no earlier password stays.
        /// </summary>
        public void Protect(ProtectionType type, string password)
        {
            new DocumentProperties(this).Settings.documentProtection = null;
            Document.RemoveProtectionEnforcement();
            var hash = NPOI.POIFS.Crypt.HashAlgorithm.sha512;
            switch (type)
            {
                case ProtectionType.AllowOnlyReading: if (password == null) Document.EnforceReadonlyProtection(); else Document.EnforceReadonlyProtection(password, hash); break;
                case ProtectionType.AllowOnlyFormFields: if (password == null) Document.EnforceFillingFormsProtection(); else Document.EnforceFillingFormsProtection(password, hash); break;
                case ProtectionType.AllowOnlyComments: if (password == null) Document.EnforceCommentsProtection(); else Document.EnforceCommentsProtection(password, hash); break;
                case ProtectionType.AllowOnlyRevisions: if (password == null) Document.EnforceTrackedChangesProtection(); else Document.EnforceTrackedChangesProtection(password, hash); break;
            }
        }

        public void Close()
        {
            Document.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class DocumentProperties
    {
        internal readonly CT_Settings Settings;

        internal DocumentProperties(WordDocument document)
        {
            XWPFSettings part = document.Document.GetRelations().OfType<XWPFSettings>().First();
            Settings = (CT_Settings)typeof(XWPFSettings).GetField("ctSettings", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(part);
        }

        /// <summary>
        /// Shading of form fields: the settings' doNotShadeFormData turned around.
        /// </summary>
        public bool FormFieldShading
        {
            get => Settings.doNotShadeFormData == null || Settings.doNotShadeFormData.val == false;
            set => Settings.doNotShadeFormData = value ? null : new CT_OnOff { val = true };
        }
    }

    public interface IWSection
    {
        WordDocument Document { get; }
        IEnumerable<IWParagraph> Paragraphs { get; }
        HeadersFooters HeadersFooters { get; }
        IWParagraph AddParagraph();
    }

    public class WSection : IWSection
    {
        private readonly WordDocument document;
        private readonly int index;

        internal WSection(WordDocument document, int index)
        {
            this.document = document;
            this.index = index;
        }

        public WordDocument Document => document;
        public WTextBody Body => new WTextBody(document, document.Document, index);
        public IEnumerable<IWParagraph> Paragraphs => Body.Paragraphs;
        public IWParagraph AddParagraph() => Body.AddParagraph();

        /// <summary>
        /// The body and the default header, which the sections share and the first one holds.
        /// </summary>
        public IEnumerable<WTextBody> ChildEntities => index == 0 ? new[] { Body, HeadersFooters.Header } : new[] { Body };

        public HeadersFooters HeadersFooters => new HeadersFooters(document);
    }

    public class HeadersFooters
    {
        private readonly WordDocument document;

        internal HeadersFooters(WordDocument document)
        {
            this.document = document;
        }

        /// <summary>
        /// The default header, made when the document has none.
        /// </summary>
        public HeaderFooter Header
        {
            get
            {
                var policy = document.Document.GetHeaderFooterPolicy() ?? document.Document.CreateHeaderFooterPolicy();
                return new HeaderFooter(document, policy.GetDefaultHeader() ?? policy.CreateHeader(NPOI.XWPF.Model.XWPFHeaderFooterPolicy.DEFAULT));
            }
        }
    }

    /// <summary>
    /// The paragraphs of a section of the document body, or of a header.
    /// </summary>
    public class WTextBody
    {
        private readonly WordDocument document;
        private readonly IBody body;
        private readonly int section;

        internal WTextBody(WordDocument document, IBody body, int section = -1)
        {
            this.document = document;
            this.body = body;
            this.section = section;
        }

        private IEnumerable<IBodyElement> Elements => body is XWPFDocument ? document.SectionElements()[section] : body.BodyElements;

        internal IEnumerable<WParagraph> Paragraphs => Elements.OfType<XWPFParagraph>().Select(document.Wrap).ToList();

        /// <summary>
        /// The body's paragraphs with those in the cells of its tables, in document order.
        /// </summary>
        internal static IEnumerable<XWPFParagraph> AllParagraphs(IBody body) => AllParagraphs(body.BodyElements);

        private static IEnumerable<XWPFParagraph> AllParagraphs(IEnumerable<IBodyElement> elements)
            => elements.SelectMany(element => element is XWPFTable table ? table.Rows.SelectMany(row => row.GetTableCells()).SelectMany(cell => AllParagraphs(cell))
                : element is XWPFParagraph paragraph ? new[] { paragraph } : Enumerable.Empty<XWPFParagraph>());

        public WParagraph LastParagraph => Paragraphs.LastOrDefault();

        public IWParagraph AddParagraph()
            => document.Wrap(body is XWPFDocument ? document.AddParagraph(section) : ((XWPFHeaderFooter)body).CreateParagraph());

        public void EnsureMinimum()
        {
            if (!Paragraphs.Any())
            {
                AddParagraph();
            }
        }

        /// <summary>
        /// The legacy form fields: each starts at a field-begin run that carries form-field data.
        /// </summary>
        public IEnumerable<WFormField> FormFields
            => AllParagraphs(Elements).SelectMany(p => p.Runs.Where(r => WFormField.Begin(r)?.ffData != null)
                .Select(r => WFormField.Begin(r).ffData.ItemsElementName.Contains(FFDataItemsType.textInput) ? new WTextFormField(p, r) : new WFormField(p, r))).ToList();
    }

    public class HeaderFooter : WTextBody
    {
        internal HeaderFooter(WordDocument document, XWPFHeaderFooter header) : base(document, header)
        {
        }
    }

    public interface IWParagraph
    {
        string Text { get; }
        IWTextRange AppendText(string text);
        void AppendBreak(BreakType breakType);
    }

    public class WParagraph : IWParagraph
    {
        internal WParagraph(XWPFParagraph paragraph)
        {
            Paragraph = paragraph;
        }

        internal XWPFParagraph Paragraph { get; }
        public string Text => Paragraph.Text;

        public IWTextRange AppendText(string text)
        {
            XWPFRun run = Paragraph.CreateRun();
            run.SetText(text);
            return new WTextRange(run);
        }

        public void AppendBreak(BreakType breakType)
        {
            Paragraph.CreateRun().AddBreak(NPOI.XWPF.UserModel.BreakType.TEXTWRAPPING);
        }
    }

    public enum BreakType { LineBreak }

    public class ParagraphItem
    {
        public WParagraph OwnerParagraph { get; internal set; }
    }

    public interface IWTextRange
    {
        string Text { get; set; }
        WCharacterFormat CharacterFormat { get; }
    }

    public class WTextRange : IWTextRange
    {
        internal WTextRange(XWPFRun run)
        {
            Run = run;
        }

        internal XWPFRun Run { get; }
        public virtual string Text { get => Run.Text; set => Run.SetText(value, 0); }
        public WCharacterFormat CharacterFormat => new WCharacterFormat(Run);
    }

    public class WCharacterFormat
    {
        private readonly XWPFRun run;

        internal WCharacterFormat(XWPFRun run)
        {
            this.run = run;
        }

        public bool Bold { get => run.IsBold; set => run.IsBold = value; }
        public bool Italic { get => run.IsItalic; set => run.IsItalic = value; }

        /// <summary>
        /// In points; 11, the default of new documents, when the run sets none.
        /// </summary>
        public float FontSize { get => run.FontSize > 0 ? (float)run.FontSize : 11; set => run.FontSize = value; }

        /// <summary>
        /// Calibri, the default of new documents, when the run sets none.
        /// </summary>
        public string FontName { get => run.FontFamily ?? "Calibri"; set => run.FontFamily = value; }
        public Font Font => new Font(FontName, FontSize);
    }

    /// <summary>
    /// A legacy form field: its begin run holds the field data, its result lies between the separate and
    /// end runs.
    /// </summary>
    public class WFormField : WTextRange
    {
        private readonly XWPFParagraph paragraph;

        internal WFormField(XWPFParagraph paragraph, XWPFRun begin) : base(begin)
        {
            this.paragraph = paragraph;
        }

        internal static CT_FldChar Begin(XWPFRun run)
            => run.GetCTR().Items.OfType<CT_FldChar>().FirstOrDefault(f => f.fldCharType == ST_FldCharType.begin);

        internal CT_FFData Data => Begin(Run).ffData;

        internal object DataItem(FFDataItemsType type)
        {
            int index = Array.IndexOf(Data.ItemsElementName, type);
            return index < 0 ? null : Data.Items[index];
        }

        /// <summary>
        /// The runs between the separate and the field's own end; none for a field with no result, as a
        /// check box.
        /// </summary>
        private List<XWPFRun> ResultRuns
        {
            get
            {
                List<XWPFRun> runs = paragraph.Runs.SkipWhile(r => r != Run)
                    .TakeWhile(r => !r.GetCTR().Items.OfType<CT_FldChar>().Any(f => f.fldCharType == ST_FldCharType.end)).ToList();
                return runs.SkipWhile(r => !r.GetCTR().Items.OfType<CT_FldChar>().Any(f => f.fldCharType == ST_FldCharType.separate)).Skip(1).ToList();
            }
        }

        /// <summary>
        /// Null when the field data has no name.
        /// </summary>
        public string Name
        {
            get => (DataItem(FFDataItemsType.name) as CT_FFName)?.val;
            set
            {
                if (DataItem(FFDataItemsType.name) is CT_FFName name)
                {
                    name.val = value;
                    return;
                }
                Data.Items = Data.Items.Concat(new object[] { new CT_FFName { val = value } }).ToArray();
                Data.ItemsElementName = Data.ItemsElementName.Concat(new[] { FFDataItemsType.name }).ToArray();
            }
        }

        /// <summary>
        /// The field's result text.
        /// </summary>
        public string FieldValue => string.Concat(ResultRuns.Select(r => r.Text));

        public override string Text
        {
            get => FieldValue;
            set
            {
                List<XWPFRun> runs = ResultRuns;
                if (runs.Count == 0)
                {
                    return;
                }
                runs.First().SetText(value, 0);
                foreach (XWPFRun run in runs.Skip(1))
                {
                    paragraph.RemoveRun(paragraph.Runs.IndexOf(run));
                }
            }
        }
    }

    public class WTextFormField : WFormField
    {
        internal WTextFormField(XWPFParagraph paragraph, XWPFRun begin) : base(paragraph, begin)
        {
        }

        private CT_FFTextInput TextInput => (CT_FFTextInput)DataItem(FFDataItemsType.textInput);
        public string DefaultText => TextInput.@default?.val;

        /// <summary>
        /// 0 for no limit, where NPOI hands back an empty maxLength.
        /// </summary>
        public int MaximumLength
        {
            get => string.IsNullOrEmpty(TextInput.maxLength?.val) ? 0 : int.Parse(TextInput.maxLength.val);
            set => TextInput.maxLength = new CT_DecimalNumber { val = value.ToString() };
        }
    }

    public class Bookmark
    {
        internal CT_Bookmark Start { get; set; }
        internal CT_MarkupRange End { get; set; }
        public string Name => Start.name;
        public ParagraphItem BookmarkStart { get; } = new ParagraphItem();
        public ParagraphItem BookmarkEnd { get; } = new ParagraphItem();
    }

    /// <summary>
    /// The bookmarks of the document body, found where they start and end.
    /// </summary>
    public class BookmarkCollection
    {
        private readonly List<Bookmark> bookmarks = new List<Bookmark>();

        internal BookmarkCollection(WordDocument document)
        {
            foreach (XWPFParagraph paragraph in WTextBody.AllParagraphs(document.Document))
            {
                foreach (CT_Bookmark start in paragraph.GetCTP().GetBookmarkStartList())
                {
                    var bookmark = new Bookmark { Start = start };
                    bookmark.BookmarkStart.OwnerParagraph = document.Wrap(paragraph);
                    bookmarks.Add(bookmark);
                }
                foreach (CT_MarkupRange end in paragraph.GetCTP().GetBookmarkEndList())
                {
                    Bookmark bookmark = bookmarks.FirstOrDefault(b => b.Start.id == end.id);
                    if (bookmark != null)
                    {
                        bookmark.End = end;
                        bookmark.BookmarkEnd.OwnerParagraph = document.Wrap(paragraph);
                    }
                }
            }
        }

        public int Count => bookmarks.Count;
        public Bookmark this[string name] => FindByName(name);
        public Bookmark FindByName(string name) => bookmarks.FirstOrDefault(b => b.Name == name);
    }

    public class BookmarksNavigator
    {
        private readonly WordDocument document;
        private Bookmark current;

        public BookmarksNavigator(WordDocument document)
        {
            this.document = document;
        }

        public void MoveToBookmark(string name)
        {
            current = document.Bookmarks.FindByName(name) ?? throw new ArgumentException("No bookmark named '" + name + "'");
        }

        /// <summary>
        /// Inserts a run with the text just before the bookmark's end, inside the bookmark.
        /// </summary>
        public IWTextRange InsertText(string text)
        {
            XWPFParagraph paragraph = current.BookmarkEnd.OwnerParagraph.Paragraph;
            ArrayList items = paragraph.GetCTP().Items;
            List<ParagraphItemsChoiceType> names = paragraph.GetCTP().ItemsElementName;
            XWPFRun run = paragraph.InsertNewRun(items.Cast<object>().Take(items.IndexOf(current.End)).OfType<CT_R>().Count());
            // NPOI puts the run just before the next run, which may lie beyond the bookmark's end.
            int at = items.IndexOf(run.GetCTR());
            ParagraphItemsChoiceType name = names[at];
            items.RemoveAt(at);
            names.RemoveAt(at);
            names.Insert(items.IndexOf(current.End), name);
            items.Insert(items.IndexOf(current.End), run.GetCTR());
            run.SetText(text);
            return new WTextRange(run);
        }

        /// <summary>
        /// Removes the runs between the bookmark's start and end, across paragraphs.
        /// </summary>
        public void DeleteBookmarkContent(bool saveFormatting)
        {
            bool inside = false;
            foreach (XWPFParagraph paragraph in WTextBody.AllParagraphs(document.Document))
            {
                foreach (object item in paragraph.GetCTP().Items.Cast<object>().ToList())
                {
                    if (item is CT_Bookmark start && start.id == current.Start.id)
                    {
                        inside = true;
                    }
                    else if (item == current.End)
                    {
                        return;
                    }
                    else if (inside && item is CT_R run)
                    {
                        paragraph.RemoveRun(paragraph.Runs.ToList().FindIndex(r => r.GetCTR() == run));
                    }
                }
            }
        }
    }
}
