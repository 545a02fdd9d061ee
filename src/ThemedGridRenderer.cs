/*
 * Paints grid chrome from a fixed palette by answering GridRenderer.OnDrawCell's requests for a
 * background brush and border pen per cell type. Solid brushes are made in the constructor, pens
 * on first use, and vertical gradients are rebuilt whenever the cell rectangle changes. After the
 * base pass, the top-left cell also gets a cached triangular corner bitmap near its bottom-right
 * edge. Subclasses supply the sixteen colors and may override GetCornerSize and GetCornerInset.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.List;

internal abstract class ThemedGridRenderer : GridRenderer
{
    /// <summary>
    /// Raw colors kept because the gradients, pens and corner bitmap are built from them later, not
    /// in the constructor.
    /// </summary>
    private Color captionStart, captionEnd, hotCellStart, hotCellEnd, focusCellStart, focusCellEnd,
        tlEdge, borderColor, hotBorderColor, tlEdgeStart, tlEdgeEnd;
    /// <summary>
    /// Created once in the constructor and returned as-is for every matching cell.
    /// </summary>
    private SolidBrush _normalBrush, _hcBrush, _recordSelectorBrush, _hotRecordSelectorBrush,
        _selectedRecordSelectorBrush;
    private Pen _edgeBorderPen, _normalBorderPen, _hotborderPen;
    /// <summary>
    /// A LinearGradientBrush is bound to its rectangle, so each field holds the last brush built
    /// and is replaced whenever a cell of another size or position asks for it.
    /// </summary>
    private LinearGradientBrush _captionBrush, _hotCellBrush, _focusCellBrush;
    /// <summary>
    /// Built lazily by Corner and kept for the renderer's lifetime.
    /// </summary>
    protected Bitmap cornerImage;

    public ThemedGridRenderer(
        Color bg, Color hc, 
        Color captionStart, Color captionEnd, 
        Color hotCellStart, Color hotCellEnd, 
        Color focusCellStart, Color focusCellEnd,
        Color rowSelectorBg, Color hotRowSelectorBg, Color selectedRowSelectorBg,
        Color tlEdge, Color borderColor, Color hotBorderColor,
        Color tlEdgeStart, Color tlEdgeEnd)
    {
        this.captionStart = captionStart;
        this.captionEnd = captionEnd;
        this.hotCellStart = hotCellStart;
        this.hotCellEnd = hotCellEnd;
        this.focusCellStart = focusCellStart;
        this.focusCellEnd = focusCellEnd;

        this.tlEdge = tlEdge;
        this.borderColor = borderColor;
        this.hotBorderColor = hotBorderColor;
        this.tlEdgeStart = tlEdgeStart;
        this.tlEdgeEnd = tlEdgeEnd;

        _normalBrush = new SolidBrush(bg);
        _hcBrush = new SolidBrush(hc);
        _recordSelectorBrush = new SolidBrush(rowSelectorBg);
        _hotRecordSelectorBrush = new SolidBrush(hotRowSelectorBg);
        _selectedRecordSelectorBrush = new SolidBrush(selectedRowSelectorBg);
    }


    /// <summary>
    /// Null for Highlight, Cursor, Normal and any other unlisted type means the base class fills
    /// nothing for that cell.
    /// </summary>
    public override Brush GetBackgroundBrush(C1.Win.List.ListBase.Frame grid, CellType cellType, Rectangle r)
    {
        switch (cellType)
        {
            case CellType.TopLeft:
            case CellType.BottomLeft:
                return _normalBrush;
            case CellType.Highlight:
            case CellType.Cursor:
				return null;
            case CellType.Caption:
            case CellType.ColumnHeader:
            case CellType.ColumnFooter:
                // Caption, header and footer share one field, so alternating rectangles rebuild it
                // each time: a header at (0,0,80,20) followed by a footer at (0,200,80,20)
                // disposes and recreates the brush.
                _captionBrush = CreateHeaderGradient(_captionBrush, r, captionStart, captionEnd);
                return _captionBrush;
            case CellType.ColumnHeaderHot:
            case CellType.ColumnFooterHot:
                _hotCellBrush = CreateHeaderGradient(_hotCellBrush, r, hotCellStart, hotCellEnd);
                return _hotCellBrush;
            case CellType.ColumnHeaderSelected:
            case CellType.ColumnFooterSelected:
                _focusCellBrush = CreateHeaderGradient(_focusCellBrush, r, focusCellStart, focusCellEnd);
                return _focusCellBrush;
            case CellType.RecordSelector:
                return _recordSelectorBrush;
            case CellType.RecordSelectorHot:
                return _hotRecordSelectorBrush;
            case CellType.RecordSelectorSelected:
                return _selectedRecordSelectorBrush;
            default:
                return null;
        }
    }

    /// <summary>
    /// One pen per group, made on first request with the color fixed at construction and reused
    /// afterwards; hot and selected header, footer and record-selector cells all share the hot pen.
    /// </summary>
    public override Pen GetBorderPen(CellType cellType)
    {
        switch (cellType)
        {
			case CellType.TopLeft:
			case CellType.BottomLeft:
				if ((object)_edgeBorderPen == null)
                    _edgeBorderPen = new Pen(this.tlEdge);
                return _edgeBorderPen;
            case CellType.Caption:
			case CellType.ColumnHeader:
			case CellType.ColumnFooter:
            case CellType.RecordSelector:
				if ((object)_normalBorderPen == null)
                    _normalBorderPen = new Pen(this.borderColor);
                return _normalBorderPen;
            case CellType.ColumnHeaderSelected:
            case CellType.ColumnHeaderHot:
			case CellType.ColumnFooterSelected:
			case CellType.ColumnFooterHot:
			case CellType.RecordSelectorSelected:
			case CellType.RecordSelectorHot:
                if ((object)_hotborderPen == null)
                    _hotborderPen = new Pen(this.hotBorderColor);
                return _hotborderPen;
            default:
                return null;
        }
    }

    /// <summary>
    /// Gap in pixels kept between the corner image and the cell's right and bottom edges.
    /// </summary>
    protected virtual int GetCornerInset()
    {
        return 1;
    }

    public override void OnDrawCell(C1.Win.List.ListBase.Frame grid, OwnerDrawCellEventArgs e, CellType cellType)
    {
        // Background and border are painted first so the corner image lands on top of them.
        base.OnDrawCell(grid, e, cellType);

        if (cellType == CellType.TopLeft)
        {
            Image img = Corner;
            if (img != null)
            {
                int offset = GetCornerInset();
                Rectangle r = e.CellRect;
                r.Size = img.Size;
                // Example: a 30x25 cell with an 11x11 image and inset 1 gives offset (18, 13),
                // leaving one pixel to the right and below. A cell smaller than image plus inset
                // fails the Contains check and gets no corner.
                r.Offset(e.CellRect.Width - img.Width - offset, e.CellRect.Height - img.Height - offset);
                if (e.CellRect.Contains(r))
                    e.Graphics.DrawImage(img, r);
            }
        }
    }

    /// <summary>
    /// Side length of the square corner bitmap; read only when the bitmap is first built.
    /// </summary>
    protected virtual int GetCornerSize()
    {
        return 11;
    }

    private Image Corner
    {
        get
        {
            if ((object)cornerImage == null)
            {
                int dim = GetCornerSize();
                cornerImage = new Bitmap(dim, dim);
                Rectangle r = new Rectangle(Point.Empty, cornerImage.Size);
                using (Graphics g = Graphics.FromImage(cornerImage))
                {
                    using (Brush br = new LinearGradientBrush(r, tlEdgeStart, tlEdgeEnd, LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(Brushes.Transparent, r);
                        // Triangle filling the lower-right half of the square, shaded top to
                        // bottom from tlEdgeStart to tlEdgeEnd.
                        Point[] pts = new Point[] { new Point(0, dim), new Point(dim, dim), new Point(dim, 0) };
                        g.FillPolygon(br, pts);
                    }
                }
            }
            return cornerImage;
        }
    }

    /// <summary>
    /// Returns br when it was built for the same rectangle; otherwise disposes it and makes a new
    /// vertical gradient. Callers must store the result back into their field, because the passed
    /// brush may have been disposed. An empty rectangle yields null, which the base treats as no
    /// background.
    /// </summary>
    protected static LinearGradientBrush CreateHeaderGradient(LinearGradientBrush br, 
        Rectangle r, Color start, Color end)
    {
        if (r.Width < 1 || r.Height < 1)
            return null;

        if ((object)br == null || br.Rectangle != r)
        {
            if (br != null)
                br.Dispose();
            br = new LinearGradientBrush(r, start, end, LinearGradientMode.Vertical);
        }
        return br;
    }
}
