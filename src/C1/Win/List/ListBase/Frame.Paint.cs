namespace C1.Win.List.ListBase
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Win.List.Styles;

    public abstract partial class Frame
    {
        #region styles

        // Frame-level styles besides the ones in Frame.cs: the heading (parent of every split's
        // heading style), the caption and the record selectors.
        internal Style _headingStyle;
        internal Style _captionStyle;
        internal Style _recordSelectorStyle;

        /// <summary>
        /// Set when EvenRowStyle or OddRowStyle was read, so they are saved.
        /// </summary>
        internal bool _rowStyleUsed;

        // the parents of the splits' current-row, even-row and odd-row styles

        /// <summary>
        /// Creates the frame-level styles, each a named built-in style of the frame.
        /// </summary>
        protected virtual void InitializeStyles()
        {
            _lineStyle = AddBuiltInStyle("Normal", null);
            _headingStyle = AddBuiltInStyle("Heading", _lineStyle);
            _headingStyle.BackColor = SystemColors.Control;
            _headingStyle.ForeColor = SystemColors.ControlText;
            _headingStyle.VerticalAlignment = AlignVertEnum.Center;
            _headingStyle.Borders.BorderType = BorderTypeEnum.Raised;
            _captionStyle = AddBuiltInStyle("Caption", _headingStyle);
            _captionStyle.HorizontalAlignment = AlignHorzEnum.Center;
            _footStyle = AddBuiltInStyle("Footer", _headingStyle);
            _recordSelectorStyle = AddBuiltInStyle("RecordSelector", _headingStyle);
            _evenRowStyle = AddBuiltInStyle("EvenRow", _lineStyle);
            _oddRowStyle = AddBuiltInStyle("OddRow", _lineStyle);
            _selStyle = AddBuiltInStyle("Selected", _lineStyle);
            _selStyle.BackColor = SystemColors.Highlight;
            _selStyle.ForeColor = SystemColors.HighlightText;
            _highStyle = AddBuiltInStyle("HighlightRow", _lineStyle);
            _highStyle.BackColor = SystemColors.Highlight;
            _highStyle.ForeColor = SystemColors.HighlightText;
            _cellCaptionHeight = _captionStyle.Font.Height + 4;
        }

        private Style AddBuiltInStyle(string name, Style parent)
        {
            Style style = new Style(_styleSet.AddStyle(name, parent != null ? parent.Node : null), this);
            style.IsBuiltIn = true;
            style.StyleModified += new StyleChangedHandler(OnFrameStyleChanged);
            _styles.Add(style);
            return style;
        }

        /// <summary>
        /// A frame-level style changed: the views derive from it, so they are laid out and drawn
        /// again; the caption follows its style's font unless its height was set.
        /// </summary>
        private void OnFrameStyleChanged(object sender, AttributeFlagsEventArgs e)
        {
            if (_splitter == null)
                return;
            if (sender == _captionStyle && e.Flags == AttributeFlags.Font && !captionHeightSet)
                ResetCaptionHeight();
            _splitter.ForwardNotify(sender, e);
        }

        /// <summary>
        /// Returns the named style, or the normal style for null.
        /// </summary>
        internal Style GetStyle(string name)
        {
            return name == null ? _lineStyle : _styles[name];
        }

        /// <summary>
        /// A style's image was reset: the views are laid out and drawn again.
        /// </summary>
        internal void Changed()
        {
            _splitter.RefreshLayouts();
            Invalidate();
        }

        /// <summary>
        /// The normal style, and every style that derives from it, follows the control's font.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            _lineStyle.Font = Font;
            base.OnFontChanged(e);
        }

        #endregion

        #region look

        internal Color _deadAreaBackColor;

        /// <summary>
        /// The back colour of the filter bar.
        /// </summary>
        internal Color _filterBarBackColor = SystemColors.Window;

        /// <summary>
        /// Whether a column at the right edge is scrolled fully into view.
        /// </summary>
        internal ColumnShowEnum _columnShowMode = ColumnShowEnum.PartiallyVisible;

        /// <summary>
        /// Whether the record-selector header shows a select-all check box.
        /// </summary>
        internal bool ShowHeaderCheckBox;

        /// <summary>
        /// Set on the list of a combo: a row selection hides the current-row look, and a cell tip
        /// takes the focus.
        /// </summary>
        internal bool _isComboList;

        /// <summary>
        /// The custom cell renderer; null draws cells with their styles alone.
        /// </summary>
        internal GridRenderer Renderer;

        private ThemeRenderer themeRenderer;

        /// <summary>
        /// The renderer of the system's visual styles.
        /// </summary>
        internal ThemeRenderer ThemeRenderer
        {
            get
            {
                ThemeRenderer.EnsureRenderer(this, ref themeRenderer);
                return themeRenderer;
            }
        }

        /// <summary>
        /// Draws a cell through <see cref="Renderer"/> and returns the parts it drew, which the
        /// view then leaves out.
        /// </summary>
        internal DrawCellFlags DrawCellWithRenderer(Graphics g, Rectangle r, int split, int row, int col, string text, Style style, GridRenderer.CellType type)
        {
            OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(g, r, split, row, col, text, style);
            Renderer.OnDrawCell(this, e, type);
            return e.DrawCellFlags;
        }

        /// <summary>
        /// Draws the caption and then the splits.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle caption = new Rectangle(0, 0, ClientSize.Width, ClientRect.Y);
            if (caption.Height > 0 && e.ClipRectangle.IntersectsWith(caption))
            {
                DrawCellFlags drawn = DrawCellFlags.None;
                if (Renderer != null)
                    drawn = DrawCellWithRenderer(e.Graphics, caption, -1, -1, -1, _cellCaptionView, _captionStyle, GridRenderer.CellType.Caption);
                _captionStyle.DrawText(e.Graphics, caption, _cellCaptionView, DrawCellFlags.All & ~drawn);
            }
            _splitter.ForwardPaint(e);
            base.OnPaint(e);
        }

        #endregion

        #region images and cursors

        /// <summary>
        /// The images styles refer to by index; C1Combo.Images shows them.
        /// </summary>
        internal C1PropImagesCollection _imgList = new C1PropImagesCollection();

        /// <summary>
        /// Images set for this frame in place of the defaults (record-selector glyphs, corners);
        /// an image missing here is drawn from <see cref="DefaultImages"/>, or not at all.
        /// </summary>
        internal IDictionary _customImages = new Hashtable();

        private IDictionary images;

        /// <summary>
        /// The frame's default images by ImageKeys key.
        /// </summary>
        internal IDictionary DefaultImages
        {
            get
            {
                if (images == null)
                {
                    LoadDefaultFlatImages();
                    LoadDefaultFlatImageIndexes();
                }
                return images;
            }
        }

        /// <summary>
        /// The size-box images (ImageKeys.BoxImage, BoxPressedImage), shared by all lists;
        /// FlatStyle System puts themed ones in their place.
        /// </summary>
        internal static IDictionary s_flatImage = new Hashtable();

        /// <summary>
        /// The cursors by ImageKeys key.
        /// </summary>
        internal static IDictionary s_cursors = CreateCursors();

        private static IDictionary CreateCursors()
        {
            Hashtable cursors = new Hashtable();
            cursors[ImageKeys.MoveColumnCursor] = Cursors.SizeAll;
            cursors[ImageKeys.HeaderCursor] = Cursors.Arrow;
            cursors[ImageKeys.ColumnResizeCursor] = Cursors.VSplit;
            cursors[ImageKeys.RowResizeCursor] = Cursors.HSplit;
            cursors[ImageKeys.HandCursor] = Cursors.Hand;
            return cursors;
        }

        /// <summary>
        /// Puts the plain size-box images in place.
        /// </summary>
        internal void LoadDefaultFlatImages()
        {
            s_flatImage[ImageKeys.BoxImage] = SizeBoxImage(ButtonState.Normal);
            s_flatImage[ImageKeys.BoxPressedImage] = SizeBoxImage(ButtonState.Pushed);
        }

        private static Bitmap SizeBoxImage(ButtonState state)
        {
            Bitmap image = new Bitmap(SystemInformation.VerticalScrollBarWidth, SystemInformation.HorizontalScrollBarHeight);
            using (Graphics g = Graphics.FromImage(image))
                ControlPaint.DrawButton(g, new Rectangle(Point.Empty, image.Size), state);
            return image;
        }

        /// <summary>
        /// Fills the frame's image table with the default glyphs.
        /// </summary>
        internal void LoadDefaultFlatImageIndexes()
        {
            Hashtable table = new Hashtable();
            table[ImageKeys.RecordSelectorCurrent] = MenuGlyphImage(MenuGlyph.Arrow);
            table[ImageKeys.RecordSelectorEdit] = MenuGlyphImage(MenuGlyph.Checkmark);
            table[ImageKeys.RecordSelectorAddNew] = MenuGlyphImage(MenuGlyph.Bullet);
            table[ImageKeys.FilterBar] = TriangleImage(9, 9, new Point(0, 1), new Point(8, 1), new Point(4, 7));
            table[ImageKeys.GroupOpened] = TreeBoxImage(false);
            table[ImageKeys.GroupClosed] = TreeBoxImage(true);
            table[ImageKeys.ColumnDropMarker] = TriangleImage(9, 5, new Point(0, 4), new Point(8, 4), new Point(4, 0));
            table[ImageKeys.SortAscending] = TriangleImage(9, 5, new Point(0, 4), new Point(8, 4), new Point(4, 0));
            table[ImageKeys.SortDescending] = TriangleImage(9, 5, new Point(0, 0), new Point(8, 0), new Point(4, 4));
            images = table;
        }

        private static Bitmap MenuGlyphImage(MenuGlyph glyph)
        {
            Bitmap image = new Bitmap(9, 9);
            using (Graphics g = Graphics.FromImage(image))
                ControlPaint.DrawMenuGlyph(g, new Rectangle(0, 0, 9, 9), glyph, SystemColors.ControlText, Color.White);
            image.MakeTransparent(Color.White);
            return image;
        }

        private static Bitmap TriangleImage(int width, int height, params Point[] corners)
        {
            Bitmap image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.FillPolygon(SystemBrushes.ControlText, corners);
                g.DrawPolygon(SystemPens.ControlText, corners);
            }
            return image;
        }

        // a box with a minus (open group) or a plus (closed group)
        private static Bitmap TreeBoxImage(bool plus)
        {
            Bitmap image = new Bitmap(9, 9);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.FillRectangle(SystemBrushes.Window, 0, 0, 8, 8);
                g.DrawRectangle(SystemPens.ControlDark, 0, 0, 8, 8);
                g.DrawLine(SystemPens.ControlText, 2, 4, 6, 4);
                if (plus)
                    g.DrawLine(SystemPens.ControlText, 4, 2, 4, 6);
            }
            return image;
        }

        #endregion
    }
}
