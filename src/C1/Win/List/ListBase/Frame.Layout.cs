namespace C1.Win.List.ListBase
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Win.List.Localization;

    public abstract partial class Frame
    {
        #region layout fields

        /// <summary>
        /// Gap between neighbouring splits, the one SplitManager leaves when it lays them out.
        /// </summary>
        internal const int SplitterWidth = 5;

        internal bool _allowHorizontalSplit;
        internal bool _allowVerticalSplit;
        internal bool _integralHeight;
        internal int _defColWidth;

        /// <summary>
        /// Read by a style whose font changes: with all columns shown, or for a list only viewed,
        /// the layout is not recalculated.
        /// </summary>
        internal bool AllColsVisible;
        internal bool _ForViewOnly;

        /// <summary>
        /// Set by the list of a combo, whose focus stays in the combo's editor.
        /// </summary>
        internal bool IndicateFocus;

        /// <summary>
        /// The frame-level drag under way: HSplit or VSplit while a splitter bar is dragged.
        /// </summary>
        internal DragState _currentCursor = DragState.None;

        /// <summary>
        /// The area the splits were last laid out in; Empty makes the next layout share the whole
        /// area among the splits again.
        /// </summary>
        internal Rectangle _layoutBounds = Rectangle.Empty;

        private bool captionHeightSet;
        private bool autoSizing;
        private BorderStyle borderStyle = BorderStyle.Fixed3D;

        #endregion

        #region caption and border

        /// <summary>
        /// Gets or sets the caption shown above the splits.
        /// </summary>
        [DefaultValue("")]
        [Localizable(true)]
        [C1Category("Display")]
        [C1Description("Frame.Caption", "Returns or sets the caption shown above the list.")]
        public string Caption
        {
            get { return _cellCaptionView; }
            set
            {
                if (value == null)
                    value = string.Empty;
                if (_cellCaptionView != value)
                {
                    _cellCaptionView = value;
                    ResizeSplit(false);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the caption; a negative value takes the height from the
        /// caption style's font, 0 hides the caption.
        /// </summary>
        [C1Category("Display")]
        [C1Description("Frame.CaptionHeight", "Returns or sets the height of the caption area.")]
        public int CaptionHeight
        {
            get { return _cellCaptionHeight; }
            set
            {
                captionHeightSet = value >= 0;
                if (value < 0)
                    value = _captionStyle.Font.Height + 4;
                if (_cellCaptionHeight != value)
                {
                    _cellCaptionHeight = value;
                    ResizeSplit(false);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns whether the caption height was set explicitly.
        /// </summary>
        protected internal bool ShouldSerializeCaptionHeight()
        {
            return captionHeightSet;
        }

        /// <summary>
        /// Takes the caption height from the caption style's font again.
        /// </summary>
        protected internal void ResetCaptionHeight()
        {
            CaptionHeight = -1;
        }

        /// <summary>
        /// Gets or sets the border of the list, also drawn between its splits.
        /// </summary>
        [DefaultValue(BorderStyle.Fixed3D)]
        [C1Category("Appearance")]
        [C1Description("Frame.BorderStyle", "Returns or sets the border style of the list.")]
        public BorderStyle BorderStyle
        {
            get { return borderStyle; }
            set
            {
                if (borderStyle != value)
                {
                    borderStyle = value;
                    _splitter.SetBorderStyle(value);
                    RecreateHandle();
                    ResizeSplit(true);
                }
            }
        }

        /// <summary>
        /// Adds the window border that <see cref="BorderStyle"/> asks for.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if (borderStyle == BorderStyle.Fixed3D)
                    cp.ExStyle |= 0x200;        // WS_EX_CLIENTEDGE
                else if (borderStyle == BorderStyle.FixedSingle)
                    cp.Style |= 0x800000;       // WS_BORDER
                return cp;
            }
        }

        #endregion

        #region areas

        /// <summary>
        /// The area the splits share: the client area below the caption.
        /// </summary>
        internal Rectangle ClientRect
        {
            get
            {
                Rectangle r = ClientRectangle;
                int caption = _cellCaptionView.Length > 0 ? Math.Min(Math.Max(_cellCaptionHeight, 0), r.Height) : 0;
                r.Y += caption;
                r.Height -= caption;
                return r;
            }
        }

        internal Rectangle DataBounds
        {
            get { return ClientRect; }
        }

        /// <summary>
        /// Lays the splits out in the data area when it changed since the last layout, or always
        /// when <paramref name="force"/> is set (after the views were replaced).
        /// </summary>
        internal void ResizeSplit(bool force)
        {
            if (_splitter == null)
                return;
            Rectangle bounds = DataBounds;
            if (!force && bounds == _layoutBounds)
                return;
            _splitter.OnBoundsChanged(_layoutBounds, bounds);
            _layoutBounds = bounds;
            _splitter.RefreshLayouts();
            Invalidate();
        }

        /// <summary>
        /// After a font change: lays the splits out again and recomputes every view.
        /// </summary>
        internal void UpdateViews()
        {
            ResizeSplit(true);
        }

        /// <summary>
        /// A style's font changed: rows follow the normal style's font unless a fixed item height
        /// is set, and the views are laid out again when the row height changes.
        /// </summary>
        internal void Recalculate()
        {
            if (_splitter == null || ((C1ListBase)this).itemHeightOverride > 0 || _rowHeight == _lineStyle.Font.Height + 2)
                return;
            _rowHeight = _lineStyle.Font.Height + 2;
            _splitter.RefreshLayouts();
            Invalidate();
        }

        /// <summary>
        /// Split.Height: gives split row <paramref name="splitRow"/> the height and shares the
        /// rest among the other rows in proportion to their heights.
        /// </summary>
        internal void SetSplitRowHeight(int splitRow, int height)
        {
            int rows = splits.Rows;
            int avail = DataBounds.Height - (rows - 1) * SplitterWidth;
            height = Math.Max(0, Math.Min(height, avail));
            int others = 0, last = -1;
            for (int row = 0; row < rows; row++)
            {
                if (row != splitRow)
                {
                    others += splits[row, 0].ClientRect.Height;
                    last = row;
                }
            }
            int rest = avail - height, left = rest;
            for (int row = 0; row < rows; row++)
            {
                if (row == splitRow)
                    continue;
                int h = (row == last) ? left
                    : (others > 0 ? splits[row, 0].ClientRect.Height * rest / others : rest / (rows - 1));
                left -= h;
                _splitter.SetRowHeight(row, h);
            }
            _splitter.SetRowHeight(splitRow, height);
            _splitter.LayoutSplits(DataBounds);
            _splitter.RefreshLayouts();
            Invalidate();
        }

        /// <summary>
        /// Whether (x, y) is on a splitter bar between two split rows.
        /// </summary>
        internal bool EVModeCheckFrozen(int x, int y)
        {
            return SplitBarAt(x, y, true) >= 0;
        }

        /// <summary>
        /// Whether (x, y) is on a splitter bar between two split columns.
        /// </summary>
        internal bool EHModeCheckFrozen(int x, int y)
        {
            return SplitBarAt(x, y, false) >= 0;
        }

        /// <summary>
        /// The index of the split row (or column) whose bar below (or right of) it holds (x, y);
        /// -1 when on none.
        /// </summary>
        private int SplitBarAt(int x, int y, bool rows)
        {
            for (int i = 0; i < (rows ? splits.Rows : splits.Columns) - 1; i++)
            {
                Rectangle r = rows ? splits[i, 0].ClientRect : splits[0, i].ClientRect;
                Rectangle bar = rows ? new Rectangle(DataBounds.X, r.Bottom, DataBounds.Width, SplitterWidth)
                    : new Rectangle(r.Right, DataBounds.Y, SplitterWidth, DataBounds.Height);
                if (bar.Contains(x, y))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Moves the bar after split row (or column) <paramref name="index"/> to
        /// <paramref name="pos"/>: the two splits beside it share their size anew, the others
        /// keep theirs.
        /// </summary>
        private void MoveSplitBar(bool rows, int index, int pos)
        {
            Rectangle a = rows ? splits[index, 0].ClientRect : splits[0, index].ClientRect;
            Rectangle b = rows ? splits[index + 1, 0].ClientRect : splits[0, index + 1].ClientRect;
            int total = rows ? a.Height + b.Height : a.Width + b.Width;
            int size = Math.Max(0, Math.Min(total, pos - (rows ? a.Y : a.X)));
            if (rows)
            {
                _splitter.SetRowHeight(index, size);
                _splitter.SetRowHeight(index + 1, total - size);
            }
            else
            {
                _splitter.SetColumnWidth(index, size);
                _splitter.SetColumnWidth(index + 1, total - size);
            }
            _splitter.LayoutSplits(DataBounds);
            _splitter.RefreshLayouts();
            Invalidate();
        }

        #endregion

        #region sizes

        /// <summary>
        /// Gets whether horizontal splits are allowed; accessibility navigation sets C1List._accessibilityNavigating to
        /// move across split columns all the same.
        /// </summary>
        internal bool AllowHorizontalSplit
        {
            get
            {
                C1List list = this as C1List;
                return _allowHorizontalSplit || (list != null && list._accessibilityNavigating);
            }
        }

        /// <summary>
        /// Whether the user may create splits by dragging a split box.
        /// </summary>
        protected internal virtual bool canCreateSplits()
        {
            return false;
        }

        /// <summary>
        /// The width of a new display column; 0 keeps the column's own default.
        /// </summary>
        internal int DefaultColumnWidth
        {
            get { return _defColWidth > 0 ? _defColWidth : 0; }
        }

        /// <summary>
        /// The item height, set or taken from the font: greater than 0, it makes the views size
        /// rows with GetRowHeight, which adds the row divider and the sub-lines.
        /// </summary>
        internal int RowItemHeight
        {
            get
            {
                C1ListBase list = this as C1ListBase;
                return list != null ? list.ItemHeight : 0;
            }
        }

        /// <summary>
        /// The height of one sub-line, set by the multi-line view: the row height.
        /// </summary>
        internal int _autoSize
        {
            get { return _rowHeight; }
            set { _rowHeight = value; }
        }

        /// <summary>
        /// The number of rows that fit whole in the data area of the active split.
        /// </summary>
        internal int GetVisibleRowCount()
        {
            int rowHeight = _rowHeight + _rowDivider.Size;
            return rowHeight > 0 ? _splitter.ActiveView.GetDataRect().Height / rowHeight : 0;
        }

        /// <summary>
        /// Fits the control's height to whole rows when IntegralHeight is on.
        /// </summary>
        internal virtual void AutoSizeControlInternal()
        {
            C1ListBase list = this as C1ListBase;
            if (list != null && !IsDesignMode())
                list.FitHeightToRows();
        }

        /// <summary>
        /// Lays the splits out in the new area.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            ResizeSplit(false);
        }

        /// <summary>
        /// Lays the splits out in the new size and fits the height to whole rows (once: the
        /// resize that fitting makes is not fitted again).
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeSplit(false);
            if (_splitter != null && !autoSizing)
            {
                autoSizing = true;
                AutoSizeControlInternal();
                autoSizing = false;
            }
        }

        #endregion

        #region split notifications

        /// <summary>
        /// SplitManager: another split got the focus.
        /// </summary>
        internal void OnFocusedSplitTab(EventArgs e)
        {
            OnSplitChange(e);
        }

        /// <summary>
        /// SplitManager: a split was removed.
        /// </summary>
        internal void OnRemovedSplitTab(EventArgs e)
        {
            OnSplitRemoved(e);
        }

        /// <summary>
        /// View.BeginUpdate: while a drag runs in <paramref name="view"/>, the view gets all
        /// mouse input, even outside its bounds.
        /// </summary>
        internal void LockView(View view)
        {
            _splitter.LockView(view);
        }

        /// <summary>
        /// View.EndUpdate: the drag ended.
        /// </summary>
        internal void UnlockView()
        {
            _splitter.UnlockView();
        }

        #endregion
    }
}
