// Stand-in for the print-preview engine C1.C1PreviewClient (outside code that cannot be had): laid-out pages, drawing them, and printing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Drawing.Text;

namespace C1.C1PreviewClient
{
    /// <summary>
    /// A laid-out page: its size and what is drawn on it, in document units (1/300 inch) from the
    /// page's top left corner. PageX/PageY are the horizontal/vertical page numbers of a table
    /// split onto several pages.
    /// </summary>
    internal class DocPage
    {
        public readonly List<PageItem> Items = new List<PageItem>();

        public DocPage(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }

        public double Height { get; }

        public int PageX { get; set; } = 1;

        public int PageXCount { get; set; } = 1;

        public int PageY { get; set; } = 1;

        public int PageYCount { get; set; } = 1;
    }

    /// <summary>
    /// Something drawn on a page, clipped to Clip.
    /// </summary>
    internal abstract class PageItem
    {
        public RectangleF Clip;
    }

    internal class FillItem : PageItem
    {
        public RectangleF Rect;
        public Color Color;
    }

    internal class LineItem : PageItem
    {
        public PointF From;
        public PointF To;
        public float Width;
        public Color Color;
    }

    internal class TextItem : PageItem
    {
        public RectangleF Rect;
        public string Text;
        public Font Font;
        public Color Color;
        public AlignHorzEnum AlignHorz;
        public AlignVertEnum AlignVert;
        public bool WordWrap;
    }

    internal class ImageItem : PageItem
    {
        public RectangleF Rect;
        public Image Image;
    }

    /// <summary>
    /// Draws pages in device pixels: text is drawn with fonts sized in pixels, since the text
    /// functions of libgdiplus ignore the page unit.
    /// </summary>
    internal static class PagePainter
    {
        private static readonly Dictionary<KeyValuePair<Font, float>, Font> fonts = new Dictionary<KeyValuePair<Font, float>, Font>();

        /// <summary>
        /// The font at the size it has at the resolution (dots per inch), in pixels.
        /// </summary>
        internal static Font PixelFont(Font font, float dpi)
        {
            KeyValuePair<Font, float> key = new KeyValuePair<Font, float>(font, dpi);
            Font result;
            lock (fonts)
            {
                if (!fonts.TryGetValue(key, out result))
                {
                    result = new Font(font.FontFamily, font.SizeInPoints * dpi / 72f, font.Style, GraphicsUnit.Pixel);
                    fonts.Add(key, result);
                }
            }
            return result;
        }

        internal static StringFormat Format(AlignHorzEnum horz, AlignVertEnum vert, bool wordWrap)
        {
            StringFormat format = new StringFormat();
            format.Alignment = horz == AlignHorzEnum.Left ? StringAlignment.Near : horz == AlignHorzEnum.Center ? StringAlignment.Center : StringAlignment.Far;
            format.LineAlignment = vert == AlignVertEnum.Top ? StringAlignment.Near : vert == AlignVertEnum.Center ? StringAlignment.Center : StringAlignment.Far;
            if (!wordWrap)
                format.FormatFlags |= StringFormatFlags.NoWrap;
            return format;
        }

        private static RectangleF Scale(RectangleF r, float scale)
        {
            return new RectangleF(r.X * scale, r.Y * scale, r.Width * scale, r.Height * scale);
        }

        /// <summary>
        /// Draws the page at scale pixels per document unit.
        /// </summary>
        public static void Paint(Graphics g, DocPage page, float scale)
        {
            g.PageUnit = GraphicsUnit.Pixel;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            foreach (PageItem item in page.Items)
            {
                g.SetClip(Scale(item.Clip, scale));
                if (item is FillItem)
                {
                    FillItem fill = (FillItem)item;
                    using (Brush brush = new SolidBrush(fill.Color))
                        g.FillRectangle(brush, Scale(fill.Rect, scale));
                }
                else if (item is LineItem)
                {
                    LineItem line = (LineItem)item;
                    using (Pen pen = new Pen(line.Color, Math.Max(1f, line.Width * scale)))
                        g.DrawLine(pen, line.From.X * scale, line.From.Y * scale, line.To.X * scale, line.To.Y * scale);
                }
                else if (item is TextItem)
                {
                    TextItem text = (TextItem)item;
                    using (Brush brush = new SolidBrush(text.Color))
                    using (StringFormat format = Format(text.AlignHorz, text.AlignVert, text.WordWrap))
                        g.DrawString(text.Text, PixelFont(text.Font, scale * 300), brush, Scale(text.Rect, scale), format);
                }
                else
                {
                    ImageItem image = (ImageItem)item;
                    g.DrawImage(image.Image, Scale(image.Rect, scale));
                }
            }
            g.ResetClip();
        }

        /// <summary>
        /// The page drawn on a white bitmap of the resolution.
        /// </summary>
        public static Bitmap Render(DocPage page, float dpi)
        {
            float scale = dpi / 300f;
            Bitmap bitmap = new Bitmap(Math.Max(1, (int)Math.Ceiling(page.Width * scale)), Math.Max(1, (int)Math.Ceiling(page.Height * scale)));
            bitmap.SetResolution(dpi, dpi);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                Paint(g, page, scale);
            }
            return bitmap;
        }
    }

    /// <summary>
    /// Prints the pages of a document through System.Drawing.Printing. Text drawn on Mono's printer
    /// Graphics lands at the wrong place, so each page is drawn into a bitmap, which is drawn onto
    /// the printer page in hundredths of an inch.
    /// </summary>
    internal static class PagePrinter
    {
        private const float PrintDpi = 200f;

        public static void Print(C1PrintDocument document, PrinterSettings printerSettings)
        {
            IList<DocPage> pages = document.Pages;
            C1PageSettings settings = document.dw.PageSettings;
            using (PrintDocument printDocument = new PrintDocument())
            {
                if (printerSettings != null)
                    printDocument.PrinterSettings = printerSettings;
                printDocument.PrintController = new StandardPrintController();
                printDocument.DefaultPageSettings.Landscape = settings.Landscape;
                if (!settings.UsePrinterPaperSize)
                {
                    printDocument.DefaultPageSettings.PaperSize = new PaperSize(settings.PaperKind.ToString(),
                        (int)Math.Round(LayoutEngine.Absolute(document, settings.Width) / 3),
                        (int)Math.Round(LayoutEngine.Absolute(document, settings.Height) / 3));
                }
                int index = 0;
                printDocument.PrintPage += delegate(object sender, PrintPageEventArgs e)
                {
                    DocPage page = pages[index++];
                    using (Bitmap bitmap = PagePainter.Render(page, PrintDpi))
                    {
                        e.Graphics.PageUnit = GraphicsUnit.Display;
                        e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        e.Graphics.DrawImage(bitmap, new RectangleF(-e.PageSettings.HardMarginX, -e.PageSettings.HardMarginY,
                            (float)(page.Width / 3), (float)(page.Height / 3)));
                    }
                    e.HasMorePages = index < pages.Count;
                };
                printDocument.Print();
            }
        }
    }
}
