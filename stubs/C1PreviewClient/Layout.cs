// Stand-in for the print-preview engine C1.C1PreviewClient (outside code that cannot be had): the layout of a document onto pages.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace C1.C1PreviewClient
{
    /// <summary>
    /// Lays a document out onto pages: the page header and footer on every page, the body objects
    /// one below the other between them, tables flowing over as many pages as their rows need
    /// (and onto horizontal pages when wider than the page and allowed to split). All sizes are
    /// in document units (1/300 inch).
    /// </summary>
    internal class LayoutEngine
    {
        private const double MinRowSlice = 20;
        private readonly C1PrintDocument document;
        private readonly Graphics graphics;
        private readonly float measureDpi;
        private readonly List<DocPage> pages = new List<DocPage>();
        private double pageWidth;
        private double pageHeight;
        private RectangleF body;
        // The page the body continues on, and how far down its body area is filled.
        private DocPage current;
        private double cursorY;

        public LayoutEngine(C1PrintDocument document)
        {
            this.document = document;
            graphics = document.dg;
            measureDpi = graphics.DpiX;
        }

        /// <summary>
        /// A length that refers to no other object, in document units.
        /// </summary>
        internal static double Absolute(C1PrintDocument document, Unit unit)
        {
            return unit.AsUnit.Evaluate(new Context(document, null), DimensionEnum.Width);
        }

        private double Absolute(Unit unit)
        {
            return Absolute(document, unit);
        }

        public List<DocPage> Generate()
        {
            C1PageSettings settings = document.dw.PageSettings;
            pageWidth = Absolute(settings.Width);
            pageHeight = Absolute(settings.Height);
            if (settings.Landscape)
            {
                double w = pageWidth;
                pageWidth = pageHeight;
                pageHeight = w;
            }
            double left = Absolute(settings.LeftMargin), top = Absolute(settings.TopMargin);
            double contentWidth = pageWidth - left - Absolute(settings.RightMargin);
            double contentHeight = pageHeight - top - Absolute(settings.BottomMargin);
            Node header = document.dw.p == null ? null : new Siblings(this, new[] { document.dw.p }, contentWidth, double.NaN, StackingRulesEnum.BlockTopToBottom).Build(0, false);
            Node footer = document.dw.q == null ? null : new Siblings(this, new[] { document.dw.q }, contentWidth, double.NaN, StackingRulesEnum.BlockTopToBottom).Build(0, false);
            double headerHeight = header == null ? 0 : header.H;
            double footerHeight = footer == null ? 0 : footer.H;
            body = new RectangleF((float)left, (float)(top + headerHeight), (float)contentWidth, (float)(contentHeight - headerHeight - footerHeight));

            current = NewPage();
            cursorY = 0;
            foreach (RenderObject o in document.Body.f)
            {
                if (o.cp == VisibilityEnum.Collapse)
                    continue;
                if (o is RenderTable)
                    PlaceTable((RenderTable)o);
                else
                    PlaceBlock(o);
            }

            RectangleF pageClip = new RectangleF(0, 0, (float)pageWidth, (float)pageHeight);
            for (int i = 0; i < pages.Count; i++)
            {
                DocPage page = pages[i];
                if (header != null)
                    Emit(header, left, top, pageClip, page);
                if (footer != null)
                    Emit(footer, left, top + contentHeight - footerHeight, pageClip, page);
                foreach (PageItem item in page.Items)
                {
                    TextItem text = item as TextItem;
                    if (text != null)
                        text.Text = ReplaceTags(text.Text, name => TagValue(name, page, i + 1));
                }
            }
            return pages;
        }

        private DocPage NewPage()
        {
            DocPage page = new DocPage(pageWidth, pageHeight);
            pages.Add(page);
            return page;
        }

        private string TagValue(string name, DocPage page, int pageNo)
        {
            switch (name)
            {
                case "PageNo": return pageNo.ToString();
                case "PageCount": return pages.Count.ToString();
                case "PageX": return page.PageX.ToString();
                case "PageXCount": return page.PageXCount.ToString();
                case "PageY": return page.PageY.ToString();
                case "PageYCount": return page.PageYCount.ToString();
                default: return null;
            }
        }

        /// <summary>
        /// Replaces each tag (a name between the document's tag delimiters) by its value; a tag
        /// whose value is null stays as it is.
        /// </summary>
        private string ReplaceTags(string text, Func<string, string> value)
        {
            string open = document.TagOpenParen, close = document.TagCloseParen;
            int start = text.IndexOf(open, StringComparison.Ordinal);
            while (start >= 0)
            {
                int end = text.IndexOf(close, start + open.Length, StringComparison.Ordinal);
                if (end < 0)
                    break;
                string replacement = value(text.Substring(start + open.Length, end - start - open.Length));
                if (replacement != null)
                {
                    text = text.Substring(0, start) + replacement + text.Substring(end + close.Length);
                    start = text.IndexOf(open, start + replacement.Length, StringComparison.Ordinal);
                }
                else
                    start = text.IndexOf(open, end + close.Length, StringComparison.Ordinal);
            }
            return text;
        }

        // A body object other than a table: below the previous one, on a new page when it does not fit.
        private void PlaceBlock(RenderObject o)
        {
            Node node = new Siblings(this, new[] { o }, body.Width, double.NaN, StackingRulesEnum.BlockTopToBottom).Build(0, false);
            if (cursorY > 0 && cursorY + node.H > body.Height)
            {
                current = NewPage();
                cursorY = 0;
            }
            Emit(node, body.X, body.Y + cursorY, new RectangleF(0, 0, (float)pageWidth, (float)pageHeight), current);
            cursorY += node.H;
        }

        #region Objects

        /// <summary>
        /// A laid-out object: its box in the parent's content box, and its laid-out children.
        /// </summary>
        private class Node
        {
            public RenderObject Obj;
            public double X, Y, W, H;
            public List<Node> Children = new List<Node>();
        }

        /// <summary>
        /// Evaluates lengths: references go through the given function (for an object: to the
        /// parent's content box, the object's siblings and the object itself).
        /// </summary>
        private class Context : LengthContext
        {
            private readonly C1PrintDocument document;
            private readonly Func<ReferenceEnum, DimensionEnum, double> references;

            public Context(C1PrintDocument document, Func<ReferenceEnum, DimensionEnum, double> references)
            {
                this.document = document;
                this.references = references;
            }

            public override double Reference(ReferenceEnum reference, DimensionEnum dimension)
            {
                return references == null ? double.NaN : references(reference, dimension);
            }

            public override double ToDocument(double value, UnitTypeEnum units)
            {
                if (units == UnitTypeEnum.Default)
                    units = document.DefaultUnit;
                return StreamHelper.ConvertUnits(value, units, UnitTypeEnum.Document, document.dg.DpiX, 0);
            }
        }

        /// <summary>
        /// Lays out the children of one container in its content box (width pw, height ph, NaN when
        /// not known yet). Each position and size is computed when first needed, so that an object
        /// may refer to a sibling after it.
        /// </summary>
        private class Siblings
        {
            private const int X = 0, Y = 1, W = 2, H = 3;
            private readonly LayoutEngine engine;
            private readonly IList<RenderObject> objects;
            private readonly double pw, ph;
            private readonly StackingRulesEnum stacking;
            private readonly double?[,] values;
            private readonly bool[,] busy;

            public Siblings(LayoutEngine engine, IList<RenderObject> objects, double pw, double ph, StackingRulesEnum stacking)
            {
                this.engine = engine;
                this.objects = objects;
                this.pw = pw;
                this.ph = ph;
                this.stacking = stacking;
                values = new double?[objects.Count, 4];
                busy = new bool[objects.Count, 4];
            }

            private double Get(int i, int what)
            {
                if (values[i, what].HasValue)
                    return values[i, what].Value;
                // A length that depends on itself has no value.
                if (busy[i, what])
                    return double.NaN;
                busy[i, what] = true;
                double v = Compute(i, what);
                busy[i, what] = false;
                values[i, what] = v;
                return v;
            }

            private double Eval(int i, Unit unit, DimensionEnum axis)
            {
                return unit.AsUnit.Evaluate(new Context(engine.document, (r, dimension) => Reference(i, r, dimension)), axis);
            }

            private double Compute(int i, int what)
            {
                RenderObject o = objects[i];
                bool collapsed = o.cp == VisibilityEnum.Collapse;
                double v;
                switch (what)
                {
                    case W:
                        if (collapsed)
                            return 0;
                        v = o.ca.IsEmpty ? pw : o.ca.IsAuto ? double.NaN : Eval(i, o.ca, DimensionEnum.Width);
                        return double.IsNaN(v) ? engine.NaturalWidth(o, pw) : v;
                    case H:
                        if (collapsed)
                            return 0;
                        v = o.cb.IsEmpty || o.cb.IsAuto ? double.NaN : Eval(i, o.cb, DimensionEnum.Height);
                        return double.IsNaN(v) ? engine.ContentHeight(o, Get(i, W)) : v;
                    case X:
                        if (o.by.IsEmpty)
                            return stacking == StackingRulesEnum.BlockLeftToRight ? FlowEnd(i, W) : 0;
                        v = Eval(i, o.by, DimensionEnum.Width);
                        return double.IsNaN(v) ? 0 : v;
                    default:
                        if (o.bz.IsEmpty)
                            return stacking == StackingRulesEnum.BlockTopToBottom ? FlowEnd(i, H) : 0;
                        v = Eval(i, o.bz, DimensionEnum.Height);
                        return double.IsNaN(v) ? 0 : v;
                }
            }

            // The far edge (right or bottom) of the previous sibling that is placed by stacking.
            private double FlowEnd(int i, int size)
            {
                for (int j = i - 1; j >= 0; j--)
                {
                    RenderObject o = objects[j];
                    if (o.cp != VisibilityEnum.Collapse && (size == W ? o.by.IsEmpty : o.bz.IsEmpty))
                        return Get(j, size - 2) + Get(j, size);
                }
                return 0;
            }

            public double Reference(int i, ReferenceEnum reference, DimensionEnum dimension)
            {
                if (reference == ReferenceEnum.Parent)
                {
                    switch (dimension)
                    {
                        case DimensionEnum.Width:
                        case DimensionEnum.Right: return pw;
                        case DimensionEnum.Height:
                        case DimensionEnum.Bottom: return ph;
                        default: return 0;
                    }
                }
                int j = reference == ReferenceEnum.Self ? i : reference == ReferenceEnum.Prev ? i - 1 : i + 1;
                if (j < 0 || j >= objects.Count)
                    return 0;
                switch (dimension)
                {
                    case DimensionEnum.Width: return Get(j, W);
                    case DimensionEnum.Height: return Get(j, H);
                    case DimensionEnum.Left: return Get(j, X);
                    case DimensionEnum.Top: return Get(j, Y);
                    case DimensionEnum.Right: return Get(j, X) + Get(j, W);
                    default: return Get(j, Y) + Get(j, H);
                }
            }

            public double Height(int i)
            {
                return Get(i, H);
            }

            /// <summary>
            /// The laid-out object; fill: an object without a height of its own is at least as high
            /// as the container (a cell's content fills the cell).
            /// </summary>
            public Node Build(int i, bool fill)
            {
                double h = Get(i, H);
                if (fill && objects[i].cb.IsEmpty && h < ph)
                    h = ph;
                Node node = engine.BuildNode(objects[i], Get(i, W), h);
                node.X = Get(i, X);
                node.Y = Get(i, Y);
                return node;
            }

            public List<Node> BuildAll()
            {
                List<Node> nodes = new List<Node>();
                for (int i = 0; i < objects.Count; i++)
                    nodes.Add(Build(i, false));
                return nodes;
            }
        }

        private static List<RenderObject> Children(RenderObject o)
        {
            List<RenderObject> list = new List<RenderObject>();
            foreach (RenderObject child in o.br)
                list.Add(child);
            return list;
        }

        private Node BuildNode(RenderObject o, double w, double h)
        {
            Node node = new Node { Obj = o, W = w, H = h };
            if (o.br.Count > 0)
                node.Children = new Siblings(this, Children(o), w - HorzSpace(o.cg), h - VertSpace(o.cg), o.bs).BuildAll();
            return node;
        }

        // The padding and border widths on the left and right (top and bottom) of a box.
        private double HorzSpace(Style style)
        {
            return Absolute(style.Padding.Left) + Absolute(style.Padding.Right) + Absolute(style.Borders.Left.Width) + Absolute(style.Borders.Right.Width);
        }

        private double VertSpace(Style style)
        {
            return Absolute(style.Padding.Top) + Absolute(style.Padding.Bottom) + Absolute(style.Borders.Top.Width) + Absolute(style.Borders.Bottom.Width);
        }

        private Image ImageOf(RenderImage image)
        {
            return image.c ?? (image.d == null ? null : document.Dictionary.Find(image.d));
        }

        // An image's size in document units; an image without a resolution has screen pixels.
        private double ImageWidth(Image image)
        {
            return image.Width * 300.0 / (image.HorizontalResolution > 0 ? image.HorizontalResolution : measureDpi);
        }

        private double ImageHeight(Image image)
        {
            return image.Height * 300.0 / (image.VerticalResolution > 0 ? image.VerticalResolution : measureDpi);
        }

        /// <summary>
        /// The size of the text on one line (width NaN) or wrapped at the width. Tags count as two
        /// digits.
        /// </summary>
        private SizeF MeasureText(string text, Font font, double width)
        {
            text = ReplaceTags(text, name => "99");
            float px = double.IsNaN(width) ? 0 : (float)(width * measureDpi / 300);
            using (StringFormat format = PagePainter.Format(AlignHorzEnum.Left, AlignVertEnum.Top, !double.IsNaN(width)))
            {
                SizeF size = graphics.MeasureString(text.Length == 0 ? " " : text, PagePainter.PixelFont(font, measureDpi), new SizeF(px, 0), format);
                // A pixel more, so that the text drawn at another resolution does not wrap or clip.
                return new SizeF((size.Width + 1) * 300 / measureDpi, (size.Height + 1) * 300 / measureDpi);
            }
        }

        /// <summary>
        /// The width an object needs (ca = auto): a text on one line, an image's own width, the
        /// extent of an area's children; at most the width available.
        /// </summary>
        private double NaturalWidth(RenderObject o, double available)
        {
            double w;
            if (o is RenderText)
                w = MeasureText(((RenderText)o).Text, o.cg.Font, double.NaN).Width;
            else if (o is RenderImage)
            {
                Image image = ImageOf((RenderImage)o);
                w = image == null ? 0 : ImageWidth(image);
            }
            else
            {
                w = 0;
                foreach (Node child in new Siblings(this, Children(o), available, double.NaN, o.bs).BuildAll())
                    w = Math.Max(w, child.X + child.W);
            }
            w += HorzSpace(o.cg);
            return double.IsNaN(available) ? w : Math.Min(w, available);
        }

        /// <summary>
        /// The height the content of an object needs at the width.
        /// </summary>
        private double ContentHeight(RenderObject o, double width)
        {
            double inner = width - HorzSpace(o.cg);
            double h = 0;
            if (o is RenderText)
                h = MeasureText(((RenderText)o).Text, o.cg.Font, o.cg.WordWrap ? inner : double.NaN).Height;
            else if (o is RenderImage)
            {
                Image image = ImageOf((RenderImage)o);
                if (image != null)
                {
                    h = ImageHeight(image);
                    ImageAlign align = o.cg.ImageAlign;
                    if ((align.BestFit || (align.StretchHorz && align.KeepAspectRatio)) && inner < ImageWidth(image))
                        h *= inner / ImageWidth(image);
                }
            }
            else
            {
                foreach (Node child in new Siblings(this, Children(o), inner, double.NaN, o.bs).BuildAll())
                    h = Math.Max(h, child.Y + child.H);
            }
            return h + VertSpace(o.cg);
        }

        #endregion

        #region Drawing

        private static RectangleF Rect(double x, double y, double w, double h)
        {
            return new RectangleF((float)x, (float)y, (float)Math.Max(0, w), (float)Math.Max(0, h));
        }

        /// <summary>
        /// Adds the items of a laid-out object (and its children) to the page, the object's
        /// parent content box being at (ox, oy).
        /// </summary>
        private void Emit(Node node, double ox, double oy, RectangleF clip, DocPage page)
        {
            RenderObject o = node.Obj;
            if (o.cp == VisibilityEnum.Collapse)
                return;
            RectangleF box = Rect(ox + node.X, oy + node.Y, node.W, node.H);
            RectangleF containerClip = clip;
            clip = RectangleF.Intersect(clip, box);
            Style style = o.cg;
            EmitBox(style, box, clip, containerClip, page);
            RectangleF inner = Inner(style, box, style);
            if (o is RenderText)
            {
                page.Items.Add(new TextItem
                {
                    Rect = inner, Clip = clip, Text = ((RenderText)o).Text, Font = style.Font, Color = style.TextColor,
                    AlignHorz = style.TextAlignHorz, AlignVert = style.TextAlignVert, WordWrap = style.WordWrap
                });
            }
            else if (o is RenderImage)
            {
                Image image = ImageOf((RenderImage)o);
                if (image != null)
                    EmitImage(image, style.ImageAlign, inner, clip, page);
            }
            foreach (Node child in node.Children)
                Emit(child, inner.X, inner.Y, clip, page);
        }

        // The box less its border widths (from borderStyle) and padding (from paddingStyle).
        private RectangleF Inner(Style borderStyle, RectangleF box, Style paddingStyle)
        {
            double l = Absolute(paddingStyle.Padding.Left) + Absolute(borderStyle.Borders.Left.Width);
            double t = Absolute(paddingStyle.Padding.Top) + Absolute(borderStyle.Borders.Top.Width);
            double r = Absolute(paddingStyle.Padding.Right) + Absolute(borderStyle.Borders.Right.Width);
            double b = Absolute(paddingStyle.Padding.Bottom) + Absolute(borderStyle.Borders.Bottom.Width);
            return Rect(box.X + l, box.Y + t, box.Width - l - r, box.Height - t - b);
        }

        // The background and borders of a box; the borders are clipped by the container only.
        private void EmitBox(Style style, RectangleF box, RectangleF clip, RectangleF containerClip, DocPage page)
        {
            Color back = style.BackColor;
            if (back.A > 0)
                page.Items.Add(new FillItem { Rect = box, Color = back, Clip = clip });
            if (style.BackgroundImage != null)
                EmitImage(style.BackgroundImage, style.BackgroundImageAlign, box, clip, page);
            StyleSides<LineDef> borders = style.Borders;
            for (int side = 0; side < 4; side++)
                EmitLine(borders[side], box, side, containerClip, page);
        }

        // A line along a side (0 left, 1 top, 2 right, 3 bottom) of the box, centred on the edge.
        private void EmitLine(LineDef line, RectangleF box, int side, RectangleF clip, DocPage page)
        {
            float width = (float)Absolute(line.Width);
            if (width <= 0 || line.Color.A == 0)
                return;
            PointF from = side == 2 ? new PointF(box.Right, box.Top) : side == 3 ? new PointF(box.Left, box.Bottom) : new PointF(box.Left, box.Top);
            PointF to = side == 0 ? new PointF(box.Left, box.Bottom) : side == 1 ? new PointF(box.Right, box.Top) : new PointF(box.Right, box.Bottom);
            page.Items.Add(new LineItem { From = from, To = to, Width = width, Color = line.Color, Clip = clip });
        }

        /// <summary>
        /// An image placed in the rectangle by the alignment: tiled, stretched, scaled to fit
        /// (keeping its aspect ratio or not) or at its own size, aligned.
        /// </summary>
        private void EmitImage(Image image, ImageAlign align, RectangleF r, RectangleF clip, DocPage page)
        {
            clip = RectangleF.Intersect(clip, r);
            double iw = ImageWidth(image), ih = ImageHeight(image);
            if (align.TileHorz || align.TileVert)
            {
                for (double y = r.Top; y < r.Bottom; y += align.TileVert ? ih : double.MaxValue)
                {
                    for (double x = r.Left; x < r.Right; x += align.TileHorz ? iw : double.MaxValue)
                        page.Items.Add(new ImageItem { Image = image, Rect = Rect(x, y, iw, ih), Clip = clip });
                }
                return;
            }
            double w = iw, h = ih;
            if (align.BestFit || (align.StretchHorz && align.StretchVert && align.KeepAspectRatio))
            {
                double scale = Math.Min(r.Width / iw, r.Height / ih);
                w = iw * scale;
                h = ih * scale;
            }
            else
            {
                if (align.StretchHorz)
                    w = r.Width;
                if (align.StretchVert)
                    h = r.Height;
                if (align.KeepAspectRatio && align.StretchHorz != align.StretchVert)
                {
                    if (align.StretchHorz)
                        h = ih * w / iw;
                    else
                        w = iw * h / ih;
                }
            }
            double x0 = align.AlignHorz == ImageAlignHorzEnum.Left ? r.Left : align.AlignHorz == ImageAlignHorzEnum.Center ? r.Left + (r.Width - w) / 2 : r.Right - w;
            double y0 = align.AlignVert == ImageAlignVertEnum.Top ? r.Top : align.AlignVert == ImageAlignVertEnum.Center ? r.Top + (r.Height - h) / 2 : r.Bottom - h;
            page.Items.Add(new ImageItem { Image = image, Rect = Rect(x0, y0, w, h), Clip = clip });
        }

        #endregion

        #region Tables

        /// <summary>
        /// A part of a row on a page: the row, from Offset down (a row split between pages has
        /// several parts), at Y in the page's part of the table.
        /// </summary>
        private struct RowSlice
        {
            public int Row;
            public double Offset, Height, Y;
        }

        private void PlaceTable(RenderTable table)
        {
            double[] colW = ColumnWidths(table, body.Width);
            List<int[]> groups = ColumnGroups(table, colW, body.Width);
            double[] rowH = RowHeights(table, colW);
            List<List<RowSlice>> parts = Paginate(table, rowH, body.Height - cursorY, body.Height);
            CellIndex cells = new CellIndex(table);
            for (int vp = 0; vp < parts.Count; vp++)
            {
                double y0 = vp == 0 ? cursorY : 0;
                for (int hp = 0; hp < groups.Count; hp++)
                {
                    DocPage page = vp == 0 && hp == 0 ? current : NewPage();
                    page.PageX = hp + 1;
                    page.PageXCount = groups.Count;
                    page.PageY = vp + 1;
                    page.PageYCount = parts.Count;
                    EmitTablePart(table, parts[vp], groups[hp], colW, rowH, cells, page, body.X, body.Y + y0);
                    current = page;
                }
                List<RowSlice> last = parts[vp];
                cursorY = y0 + (last.Count == 0 ? 0 : last[last.Count - 1].Y + last[last.Count - 1].Height);
            }
        }

        /// <summary>
        /// The column widths: absolute, or a percentage of the table's width; columns with no width
        /// share the width left (a table of fixed width) or take their content's width.
        /// </summary>
        private double[] ColumnWidths(RenderTable table, double available)
        {
            int n = table.Cols.Count;
            double[] widths = new double[n];
            bool auto = table.ca.IsAuto;
            double tableWidth = auto ? double.NaN : table.ca.IsEmpty ? available
                : table.ca.AsUnit.Evaluate(new Context(document, (r, dimension) => r == ReferenceEnum.Parent && dimension == DimensionEnum.Width ? available : double.NaN), DimensionEnum.Width);
            // Percentages of a column refer to the table's width.
            Context context = new Context(document, (r, dimension) => dimension != DimensionEnum.Width ? double.NaN
                : r == ReferenceEnum.Self ? tableWidth : r == ReferenceEnum.Parent ? available : double.NaN);
            double set = 0;
            int unset = 0;
            for (int c = 0; c < n; c++)
            {
                Unit width = table.Cols[c].Width;
                widths[c] = width.IsEmpty || width.IsAuto ? double.NaN : width.AsUnit.Evaluate(context, DimensionEnum.Width);
                if (double.IsNaN(widths[c]))
                    unset++;
                else
                    set += widths[c];
            }
            for (int c = 0; c < n; c++)
            {
                if (!double.IsNaN(widths[c]))
                    continue;
                if (!auto)
                    widths[c] = Math.Max(0, (tableWidth - set) / unset);
                else
                {
                    widths[c] = 0;
                    foreach (TableCell cell in table.Cells.All)
                    {
                        if (cell.Col == c && cell.SpanCols == 1 && cell.RenderObject != null)
                            widths[c] = Math.Max(widths[c], NaturalWidth(cell.RenderObject, double.NaN) + HorzSpace(cell.CellStyle));
                    }
                }
            }
            return widths;
        }

        /// <summary>
        /// The columns of each horizontal page (first and last), after fitting the table to the
        /// available width: shrinking it (bm), splitting it where it may (bu; preferably before a
        /// PreferredBreak column) or clipping it; then the columns of each page are stretched to
        /// the page width as StretchColumns asks.
        /// </summary>
        private List<int[]> ColumnGroups(RenderTable table, double[] widths, double available)
        {
            int n = widths.Length;
            List<int[]> groups = new List<int[]>();
            double total = 0;
            foreach (double w in widths)
                total += w;
            if (total > available + 0.5 && table.bm)
            {
                for (int c = 0; c < n; c++)
                    widths[c] *= available / total;
            }
            if (total > available + 0.5 && !table.bm && table.bu == SplitBehaviorEnum.SplitIfNeeded)
            {
                int start = 0;
                while (start < n)
                {
                    double w = 0;
                    int end = start;
                    while (end < n && (end == start || w + widths[end] <= available + 0.5))
                        w += widths[end++];
                    if (end < n)
                    {
                        for (int k = end; k > start; k--)
                        {
                            if (table.Cols[k].PageBreakBehavior == PageBreakBehaviorEnum.PreferredBreak)
                            {
                                end = k;
                                break;
                            }
                        }
                    }
                    groups.Add(new[] { start, end - 1 });
                    start = end;
                }
            }
            else
                groups.Add(new[] { 0, n - 1 });
            foreach (int[] g in groups)
            {
                double w = 0;
                for (int c = g[0]; c <= g[1]; c++)
                    w += widths[c];
                if (w <= 0 || w >= available)
                    continue;
                if (table.StretchColumns == StretchTableEnum.AllVectors)
                {
                    for (int c = g[0]; c <= g[1]; c++)
                        widths[c] *= available / w;
                }
                else if (table.StretchColumns == StretchTableEnum.LastVectorOnPage)
                    widths[g[1]] += available - w;
            }
            return groups;
        }

        private static double Sum(double[] values, int first, int last)
        {
            double sum = 0;
            for (int i = first; i <= last; i++)
                sum += values[i];
            return sum;
        }

        // The height of a cell's content at the cell's width, with the cell's padding.
        private double CellHeight(TableCell cell, double width)
        {
            double inner = width - HorzSpace(cell.CellStyle);
            double h = cell.RenderObject == null ? 0
                : new Siblings(this, new[] { cell.RenderObject }, inner, double.NaN, StackingRulesEnum.BlockTopToBottom).Height(0);
            return h + VertSpace(cell.CellStyle);
        }

        /// <summary>
        /// The row heights: absolute, or (unset or auto) the height of the highest cell of the row.
        /// A cell spanning rows that needs more than their heights makes its last auto row higher.
        /// </summary>
        private double[] RowHeights(RenderTable table, double[] colW)
        {
            int n = table.Rows.Count;
            double[] heights = new double[n];
            bool[] auto = new bool[n];
            for (int r = 0; r < n; r++)
            {
                Unit height = table.Rows[r].Height;
                auto[r] = height.IsEmpty || height.IsAuto;
                heights[r] = auto[r] ? 0 : Absolute(height);
            }
            List<TableCell> spanning = new List<TableCell>();
            foreach (TableCell cell in table.Cells.All)
            {
                if (cell.SpanRows > 1)
                    spanning.Add(cell);
                else if (auto[cell.Row])
                    heights[cell.Row] = Math.Max(heights[cell.Row], CellHeight(cell, Sum(colW, cell.Col, Math.Min(colW.Length, cell.Col + cell.SpanCols) - 1)));
            }
            foreach (TableCell cell in spanning)
            {
                int last = Math.Min(n, cell.Row + cell.SpanRows) - 1;
                double need = CellHeight(cell, Sum(colW, cell.Col, Math.Min(colW.Length, cell.Col + cell.SpanCols) - 1)) - Sum(heights, cell.Row, last);
                if (need > 0 && auto[last])
                    heights[last] += need;
            }
            return heights;
        }

        /// <summary>
        /// The rows of each vertical page. The rows of PageHeader groups start every page after the
        /// first and those of PageFooter groups end every page; the other rows follow each other,
        /// a row that does not fit going to the next page, or, when it may split, continuing there.
        /// </summary>
        private List<List<RowSlice>> Paginate(RenderTable table, double[] rowH, double firstAvailable, double available)
        {
            int n = rowH.Length;
            bool[] header = new bool[n], footer = new bool[n];
            foreach (RowGroup g in table.RowGroups)
            {
                for (int r = g.Start; r < Math.Min(n, g.Start + g.Count); r++)
                {
                    header[r] |= g.PageHeader;
                    footer[r] |= g.PageFooter && !g.PageHeader;
                }
            }
            double footerHeight = 0;
            for (int r = 0; r < n; r++)
            {
                if (footer[r])
                    footerHeight += rowH[r];
            }
            List<List<RowSlice>> parts = new List<List<RowSlice>>();
            List<RowSlice> part = new List<RowSlice>();
            double y = 0, room = firstAvailable;
            int bodyRows = 0;
            Action<int, double, double> place = (r, offset, height) =>
            {
                part.Add(new RowSlice { Row = r, Offset = offset, Height = height, Y = y });
                y += height;
            };
            Action endPart = () =>
            {
                for (int r = 0; r < n; r++)
                {
                    if (footer[r])
                        place(r, 0, rowH[r]);
                }
                parts.Add(part);
            };
            Action newPart = () =>
            {
                endPart();
                part = new List<RowSlice>();
                y = 0;
                room = available;
                bodyRows = 0;
                for (int r = 0; r < n; r++)
                {
                    if (header[r])
                        place(r, 0, rowH[r]);
                }
            };
            for (int r = 0; r < n; r++)
            {
                if (footer[r])
                    continue;
                if (header[r])
                {
                    // Header rows come in their place on the first page; newPart repeats them.
                    if (parts.Count == 0)
                        place(r, 0, rowH[r]);
                    continue;
                }
                double offset = 0;
                while (true)
                {
                    double free = room - footerHeight - y;
                    double rest = rowH[r] - offset;
                    if (rest <= free + 0.01 || bodyRows == 0 && (free < MinRowSlice || table.Rows[r].SplitBehavior != SplitBehaviorEnum.SplitIfNeeded))
                    {
                        // A row that fits, or one that fits on no page and cannot be split (it is clipped).
                        place(r, offset, rest);
                        bodyRows++;
                        break;
                    }
                    if (table.Rows[r].SplitBehavior == SplitBehaviorEnum.SplitIfNeeded && free >= MinRowSlice)
                    {
                        place(r, offset, free);
                        bodyRows++;
                        offset += free;
                    }
                    newPart();
                }
            }
            endPart();
            return parts;
        }

        /// <summary>
        /// The cells of a table by the row they start in, and which positions a cell spanning onto
        /// them covers.
        /// </summary>
        private class CellIndex
        {
            public readonly List<TableCell>[] ByRow;
            public readonly bool[,] Covered;
            public readonly int MaxSpanRows = 1;

            public CellIndex(RenderTable table)
            {
                int rows = table.Rows.Count, cols = table.Cols.Count;
                ByRow = new List<TableCell>[rows];
                Covered = new bool[rows, cols];
                foreach (TableCell cell in table.Cells.All)
                {
                    (ByRow[cell.Row] ?? (ByRow[cell.Row] = new List<TableCell>())).Add(cell);
                    MaxSpanRows = Math.Max(MaxSpanRows, cell.SpanRows);
                    for (int r = cell.Row; r < Math.Min(rows, cell.Row + cell.SpanRows); r++)
                    {
                        for (int c = cell.Col; c < Math.Min(cols, cell.Col + cell.SpanCols); c++)
                            Covered[r, c] |= r != cell.Row || c != cell.Col;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the part of the table on a page: the rows of the part and the columns of the
        /// group, with the top left corner at (x0, y0).
        /// </summary>
        private void EmitTablePart(RenderTable table, List<RowSlice> slices, int[] group, double[] colW, double[] rowH, CellIndex cells, DocPage page, double x0, double y0)
        {
            RectangleF pageClip = new RectangleF(0, 0, (float)pageWidth, (float)pageHeight);
            double[] colX = new double[colW.Length + 1];
            for (int c = group[0]; c <= group[1]; c++)
                colX[c + 1] = colX[c] + colW[c];
            double partHeight = slices.Count == 0 ? 0 : slices[slices.Count - 1].Y + slices[slices.Count - 1].Height;
            EmitBox(table.cg, Rect(x0, y0, colX[group[1] + 1] - colX[group[0]], partHeight), pageClip, pageClip, page);

            // Each row is on a page once (a split row once per page); the cells to draw are those
            // that start in the rows of the page or span onto them from above.
            Dictionary<int, RowSlice> sliceOf = new Dictionary<int, RowSlice>();
            SortedSet<int> startRows = new SortedSet<int>();
            foreach (RowSlice slice in slices)
            {
                sliceOf[slice.Row] = slice;
                for (int r = Math.Max(0, slice.Row - cells.MaxSpanRows + 1); r <= slice.Row; r++)
                    startRows.Add(r);
                for (int c = group[0]; c <= group[1]; c++)
                {
                    if (!cells.Covered[slice.Row, c] && table.Cells.Find(slice.Row, c) == null)
                        EmitCellLines(table.CellStyle, Rect(x0 + colX[c] - colX[group[0]], y0 + slice.Y, colW[c], slice.Height), pageClip, page);
                }
            }

            foreach (int startRow in startRows)
            {
                if (cells.ByRow[startRow] != null)
                {
                    foreach (TableCell cell in cells.ByRow[startRow])
                        EmitCell(cell, sliceOf, group, colX, colW, rowH, pageClip, page, x0, y0);
                }
            }
        }

        // A cell, or its part on the page.
        private void EmitCell(TableCell cell, Dictionary<int, RowSlice> sliceOf, int[] group, double[] colX, double[] colW, double[] rowH, RectangleF pageClip, DocPage page, double x0, double y0)
        {
            int lastRow = cell.Row + cell.SpanRows - 1, lastCol = Math.Min(colW.Length - 1, cell.Col + cell.SpanCols - 1);
            int firstVisibleCol = Math.Max(cell.Col, group[0]), lastVisibleCol = Math.Min(lastCol, group[1]);
            if (firstVisibleCol > lastVisibleCol)
                return;
            RowSlice? top = null, bottom = null;
            for (int r = cell.Row; r <= lastRow; r++)
            {
                RowSlice slice;
                if (sliceOf.TryGetValue(r, out slice))
                {
                    if (top == null)
                        top = slice;
                    bottom = slice;
                }
            }
            if (top == null)
                return;
            // The visible part of the cell, and the whole cell as if it were not split.
            double vx = x0 + colX[firstVisibleCol] - colX[group[0]];
            double vy = y0 + top.Value.Y;
            RectangleF visible = Rect(vx, vy, colX[lastVisibleCol + 1] - colX[firstVisibleCol], bottom.Value.Y + bottom.Value.Height - top.Value.Y);
            double wx = vx - Sum(colW, cell.Col, firstVisibleCol - 1);
            double wy = vy - top.Value.Offset - Sum(rowH, cell.Row, top.Value.Row - 1);
            RectangleF whole = Rect(wx, wy, Sum(colW, cell.Col, lastCol), Sum(rowH, cell.Row, Math.Min(rowH.Length - 1, lastRow)));
            RectangleF content = Rect(
                cell.HorzSplitBehavior == CellSplitBehaviorEnum.Copy ? visible.X : whole.X,
                cell.VertSplitBehavior == CellSplitBehaviorEnum.Copy ? visible.Y : whole.Y,
                cell.HorzSplitBehavior == CellSplitBehaviorEnum.Copy ? visible.Width : whole.Width,
                cell.VertSplitBehavior == CellSplitBehaviorEnum.Copy ? visible.Height : whole.Height);
            RectangleF clip = RectangleF.Intersect(pageClip, visible);
            Color back = cell.Style.BackColor;
            if (back.A > 0)
                page.Items.Add(new FillItem { Rect = visible, Color = back, Clip = clip });
            if (cell.RenderObject != null)
            {
                RectangleF inner = Inner(cell.Style, content, cell.CellStyle);
                Node node = new Siblings(this, new[] { cell.RenderObject }, inner.Width, inner.Height, StackingRulesEnum.BlockTopToBottom).Build(0, true);
                Emit(node, inner.X, inner.Y, clip, page);
            }
            EmitCellLines(cell.Style, visible, pageClip, page);
        }

        // The lines around a cell: its borders where set, else the grid lines.
        private void EmitCellLines(Style style, RectangleF rect, RectangleF clip, DocPage page)
        {
            StyleSides<LineDef> borders = style.Borders, grid = style.GridLines;
            for (int side = 0; side < 4; side++)
                EmitLine(borders.IsSet(side) ? borders[side] : grid[side], rect, side, clip, page);
        }

        #endregion
    }
}
