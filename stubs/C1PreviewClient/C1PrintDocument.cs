// Stand-in for the print-preview engine C1.C1PreviewClient (outside code that cannot be had): the document, its page settings and C1d files.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using C1.C1PreviewClient.NativeSerialization;
using C1.C1PreviewClient.Util;

namespace C1.C1PreviewClient
{
    /// <summary>
    /// A document: a body of objects that flows over pages, a page header and footer repeated on
    /// every page, page settings, and a dictionary of named images. It is laid out into
    /// <see cref="Pages"/>, which are previewed, printed, or saved as C1d.
    /// </summary>
    internal class C1PrintDocument : IC1NativeSerializable
    {
        private const string C1dSignature = "C1d document";
        private readonly Style style = new Style();
        private readonly DocumentBody body;
        private readonly PageLayout pageLayout;
        private readonly Dictionary dictionary = new Dictionary();
        private List<DocPage> pages;

        public C1PrintDocument()
        {
            body = new DocumentBody(this);
            pageLayout = new PageLayout(this);
        }

        /// <summary>
        /// The Graphics text is measured on.
        /// </summary>
        public Graphics dg { get; set; } = ImageHelper.MeasureGraphics;

        public string TagOpenParen { get; set; } = "[";

        public string TagCloseParen { get; set; } = "]";

        /// <summary>
        /// The unit of lengths given as plain numbers.
        /// </summary>
        public UnitTypeEnum DefaultUnit { get; set; } = UnitTypeEnum.Document;

        /// <summary>
        /// The root of the ambient styles.
        /// </summary>
        public Style Style
        {
            get { return style; }
        }

        public DocumentBody Body
        {
            get { return body; }
        }

        /// <summary>
        /// The page settings, header and footer.
        /// </summary>
        public PageLayout dw
        {
            get { return pageLayout; }
        }

        public Dictionary Dictionary
        {
            get { return dictionary; }
        }

        /// <summary>
        /// Clears the document: body, header, footer, dictionary and pages.
        /// </summary>
        public void t()
        {
            body.f.Clear();
            pageLayout.p = null;
            pageLayout.q = null;
            dictionary.Clear();
            pages = null;
        }

        /// <summary>
        /// The pages, laid out when first asked for.
        /// </summary>
        internal IList<DocPage> Pages
        {
            get
            {
                if (pages == null)
                    pages = new LayoutEngine(this).Generate();
                return pages;
            }
        }

        public void Save(Stream stream, C1DocumentFormatEnum format)
        {
            using (BinarySerializer writer = new BinarySerializer(stream))
            {
                writer.WriteString(C1dSignature);
                writer.WriteNativeSerializable(this, false, false);
            }
        }

        public void SaveAs(string fileName, C1DocumentFormatEnum format)
        {
            using (FileStream stream = File.Create(fileName))
                Save(stream, format);
        }

        /// <summary>
        /// Replaces the contents of the document with a document saved by <see cref="Save"/>.
        /// </summary>
        public void Load(Stream stream, C1DocumentFormatEnum format)
        {
            using (SerializationReader reader = new SerializationReader(stream))
            {
                if (reader.ReadString() != C1dSignature)
                    throw new InvalidDataException("The stream holds no C1d document.");
                t();
                reader.ReadObject(this, null, typeof(C1PrintDocument));
            }
        }

        /// <summary>
        /// Prints the pages on the printer of the settings (the default printer when null). Each
        /// page is drawn into a bitmap that is then drawn onto the printer page.
        /// </summary>
        internal void Print(PrinterSettings printerSettings)
        {
            PagePrinter.Print(this, printerSettings);
        }

        public void Serialize(SerializationWriter s)
        {
            s.WriteInt32(1);
            s.WriteString(TagOpenParen);
            s.WriteInt32(2);
            s.WriteString(TagCloseParen);
            s.WriteInt32(3);
            s.WriteEnum((long)DefaultUnit);
            s.WriteInt32(4);
            s.WriteCustom(pageLayout.PageSettings);
            s.WriteInt32(5);
            s.WriteObject(pageLayout.p, true, true);
            s.WriteInt32(6);
            s.WriteObject(pageLayout.q, true, true);
            s.WriteInt32(7);
            s.WriteObject(style, false, true);
            s.WriteInt32(8);
            s.WriteObject(body, false, true);
            s.WriteInt32(9);
            s.WriteObject(dictionary, false, true);
        }

        public void Deserialize(SerializationReader s, int field)
        {
            switch (field)
            {
                case 1: TagOpenParen = s.ReadString(); break;
                case 2: TagCloseParen = s.ReadString(); break;
                case 3: DefaultUnit = (UnitTypeEnum)s.ReadEnum(); break;
                case 4: s.ReadCustom(pageLayout.PageSettings); break;
                case 5: pageLayout.p = (RenderObject)s.ReadObject(null, null, null); break;
                case 6: pageLayout.q = (RenderObject)s.ReadObject(null, null, null); break;
                case 7: s.ReadObject(style, null, typeof(Style)); break;
                case 8: s.ReadObject(body, null, typeof(DocumentBody)); break;
                case 9: s.ReadObject(dictionary, null, typeof(Dictionary)); break;
                default: throw new InvalidDataException("Unknown field " + field + " of a document");
            }
        }
    }

    /// <summary>
    /// The objects of the document body (f), which flow from page to page.
    /// </summary>
    internal class DocumentBody : IStyleOwner, IC1NativeSerializable
    {
        private readonly C1PrintDocument document;
        private readonly RenderObjectCollection children;

        internal DocumentBody(C1PrintDocument document)
        {
            this.document = document;
            children = new RenderObjectCollection(this);
        }

        /// <summary>The objects of the body.</summary>
        public RenderObjectCollection f
        {
            get { return children; }
        }

        Style IStyleOwner.Style
        {
            get { return document.Style; }
        }

        public void Serialize(SerializationWriter s)
        {
            s.WriteInt32(1);
            s.WriteObject(children, false, true);
        }

        public void Deserialize(SerializationReader s, int field)
        {
            s.ReadObject(children, null, typeof(RenderObjectCollection));
        }
    }

    /// <summary>
    /// The page settings and the page header (p) and footer (q) of a document.
    /// </summary>
    internal class PageLayout
    {
        private readonly C1PrintDocument document;
        private RenderObject header;
        private RenderObject footer;

        internal PageLayout(C1PrintDocument document)
        {
            this.document = document;
        }

        public C1PageSettings PageSettings { get; set; } = new C1PageSettings();

        /// <summary>The page header, at the top of every page.</summary>
        public RenderObject p
        {
            get { return header; }
            set { header = Attach(value); }
        }

        /// <summary>The page footer, at the bottom of every page.</summary>
        public RenderObject q
        {
            get { return footer; }
            set { footer = Attach(value); }
        }

        private RenderObject Attach(RenderObject value)
        {
            if (value != null)
                value.cg.AmbientParent = document.Style;
            return value;
        }
    }

    /// <summary>
    /// A named image of the dictionary.
    /// </summary>
    internal class DictionaryImage : IComparable, IC1NativeSerializable
    {
        private DictionaryImage()
        {
        }

        public DictionaryImage(string name, Image image)
        {
            Name = name;
            Image = image;
        }

        public string Name { get; private set; }

        public Image Image { get; private set; }

        /// <summary>
        /// Orders by name; compares with another item or with a name.
        /// </summary>
        public int CompareTo(object obj)
        {
            DictionaryImage other = obj as DictionaryImage;
            return string.CompareOrdinal(Name, other != null ? other.Name : (string)obj);
        }

        public void Serialize(SerializationWriter s)
        {
            s.WriteInt32(1);
            s.WriteString(Name);
            s.WriteInt32(2);
            s.WriteImage(Image);
        }

        public void Deserialize(SerializationReader s, int field)
        {
            if (field == 1)
                Name = s.ReadString();
            else
                Image = s.ReadImage();
        }
    }

    /// <summary>
    /// The named images of a document, kept sorted by name.
    /// </summary>
    internal class Dictionary : FastList
    {
        /// <summary>
        /// The index of the named item, or -1.
        /// </summary>
        public int c(string name)
        {
            return IndexOfItem(name);
        }

        /// <summary>Adds an item.</summary>
        public void a(DictionaryImage item)
        {
            AddSorted(item);
        }

        /// <summary>
        /// The image of the name, or null.
        /// </summary>
        internal Image Find(string name)
        {
            int index = c(name);
            return index < 0 ? null : ((DictionaryImage)Items[index]).Image;
        }
    }

    /// <summary>
    /// The paper (kind and size), orientation and margins of the pages. Width and Height are the
    /// paper's; Landscape turns the page.
    /// </summary>
    internal class C1PageSettings : IC1NativeSerializable
    {
        private PaperKind paperKind;

        public C1PageSettings()
        {
            PaperKind = PaperKind.A4;
            LeftMargin = TopMargin = RightMargin = BottomMargin = new Unit(100, UnitTypeEnum.InHs);
        }

        /// <summary>
        /// True: the paper of the printer's page settings is used when printing.
        /// </summary>
        public bool UsePrinterPaperSize { get; set; }

        /// <summary>
        /// Setting a known kind also sets the paper size.
        /// </summary>
        public PaperKind PaperKind
        {
            get { return paperKind; }
            set
            {
                paperKind = value;
                PaperSize size = PaperByKind(value);
                if (size != null)
                {
                    Width = new Unit(size.Width, UnitTypeEnum.InHs);
                    Height = new Unit(size.Height, UnitTypeEnum.InHs);
                }
            }
        }

        public bool Landscape { get; set; }

        public Unit Width { get; set; }

        public Unit Height { get; set; }

        public Unit LeftMargin { get; set; }

        public Unit TopMargin { get; set; }

        public Unit RightMargin { get; set; }

        public Unit BottomMargin { get; set; }

        /// <summary>
        /// Takes paper, orientation and margins from the printer's page settings.
        /// </summary>
        public void AssignFrom(PageSettings settings)
        {
            UsePrinterPaperSize = true;
            PaperKind = settings.PaperSize.Kind;
            Width = new Unit(settings.PaperSize.Width, UnitTypeEnum.InHs);
            Height = new Unit(settings.PaperSize.Height, UnitTypeEnum.InHs);
            Landscape = settings.Landscape;
            LeftMargin = new Unit(settings.Margins.Left, UnitTypeEnum.InHs);
            TopMargin = new Unit(settings.Margins.Top, UnitTypeEnum.InHs);
            RightMargin = new Unit(settings.Margins.Right, UnitTypeEnum.InHs);
            BottomMargin = new Unit(settings.Margins.Bottom, UnitTypeEnum.InHs);
        }

        /// <summary>
        /// The size, in hundredths of an inch, of a known paper kind; null for other kinds.
        /// </summary>
        public static PaperSize PaperByKind(PaperKind kind)
        {
            switch (kind)
            {
                case PaperKind.Letter: return new PaperSize(kind.ToString(), 850, 1100);
                case PaperKind.Legal: return new PaperSize(kind.ToString(), 850, 1400);
                case PaperKind.Executive: return new PaperSize(kind.ToString(), 725, 1050);
                case PaperKind.A3: return new PaperSize(kind.ToString(), 1169, 1654);
                case PaperKind.A4: return new PaperSize(kind.ToString(), 827, 1169);
                case PaperKind.A5: return new PaperSize(kind.ToString(), 583, 827);
                default: return null;
            }
        }

        public void Serialize(SerializationWriter s)
        {
            s.WriteInt32(1);
            s.WriteBoolean(UsePrinterPaperSize);
            s.WriteInt32(2);
            s.WriteEnum((long)paperKind);
            s.WriteInt32(3);
            s.WriteBoolean(Landscape);
            Unit[] lengths = { Width, Height, LeftMargin, TopMargin, RightMargin, BottomMargin };
            for (int i = 0; i < lengths.Length; i++)
                RenderObject.WriteUnit(s, 4 + i, lengths[i]);
        }

        public void Deserialize(SerializationReader s, int field)
        {
            switch (field)
            {
                case 1: UsePrinterPaperSize = s.ReadBoolean(); break;
                case 2: paperKind = (PaperKind)s.ReadEnum(); break;
                case 3: Landscape = s.ReadBoolean(); break;
                case 4: Width = new Unit(s.ReadLength()); break;
                case 5: Height = new Unit(s.ReadLength()); break;
                case 6: LeftMargin = new Unit(s.ReadLength()); break;
                case 7: TopMargin = new Unit(s.ReadLength()); break;
                case 8: RightMargin = new Unit(s.ReadLength()); break;
                case 9: BottomMargin = new Unit(s.ReadLength()); break;
                default: throw new InvalidDataException("Unknown field " + field + " of page settings");
            }
        }
    }
}
