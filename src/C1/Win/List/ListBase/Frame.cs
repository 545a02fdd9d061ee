namespace C1.Win.List.ListBase
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using C1.Win.List.Util;

    /// <summary>
    /// The control base of the list: it owns the splits (views), the data columns, the selection
    /// collections, the frame-level styles and the data binding that the views draw from.
    /// </summary>
    [ToolboxItem(false)]
    public abstract partial class Frame : Control, ISupportInitialize
    {
        #region shared fields

        // One object for each group of names the callers use (see the alias properties below).
        internal SplitManager _splitter;
        internal SplitCollection splits;
        internal SelectedRowCollection selectedIndices;
        internal SelectedColumnCollection selectedColumns;
        internal C1DataColumnCollection columns;
        internal StyleContext _styleSet;
        internal GridStyleCollection _styles;
        internal CellPosition _movedWithMouse;
        internal RangeSelectionTracker _rangeSelectionTracker;

        // Font-height caches keyed by font name and size x 100. Style keeps Font.Height in the
        // first, the views keep row heights (Font.Height + 2) in the second, so they stay apart.
        internal static Dictionary<string, Dictionary<int, int>> _fontHeights = new Dictionary<string, Dictionary<int, int>>();
        internal static Dictionary<string, Dictionary<int, int>> _fontRowHeights = new Dictionary<string, Dictionary<int, int>>();

        internal int _rowHeight;
        internal string _cellCaptionView = string.Empty;
        internal int _cellCaptionHeight;
        internal FlatModeEnum _flatStyle = FlatModeEnum.System;
        internal SelectionModeEnum _selectionMode = SelectionModeEnum.One;
        internal bool _hotTracking;
        internal bool _columnHeaders = true;
        internal bool _columnFooters;
        internal bool _emptyRows;
        internal bool _scrollTips;
        internal CellTipEnum _cellTips = CellTipEnum.NoCellTips;
        internal int _cellTipWidth;

        // Frame-level parents of every view style.
        internal Style _lineStyle;
        internal Style _evenRowStyle;
        internal Style _oddRowStyle;
        internal Style _footStyle;
        internal Style _selStyle;
        internal Style _highStyle;

        internal GridLines _rowDivider;

        /// <summary>
        /// Sorting by a header click is allowed (C1List.AllowSort).
        /// </summary>
        internal bool _allowSort = true;

        /// <summary>
        /// False between BeginInit and EndInit: the views then skip rescaling their columns.
        /// </summary>
        internal bool _initialized = true;

        #endregion

        #region aliases

        internal SplitCollection _splits => splits;

        /// <summary>
        /// Gets the collection of splits.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SplitCollection Splits => splits;

        /// <summary>
        /// The row divider lines (View.GridLines).
        /// </summary>
        internal GridLines GetRowDivider()
        {
            return _rowDivider;
        }

        #endregion

        #region construction

        /// <summary>
        /// Creates the styles, the columns, the selection collections and the helpers, then the
        /// first split, in the order the views need them.
        /// </summary>
        protected Frame() : base()
        {
            _styleSet = new StyleContext();
            _styles = new GridStyleCollection(this);
            InitializeStyles();
            if (_lineStyle != null && _lineStyle.Font != null)
                _rowHeight = _lineStyle.Font.Height + 2;

            columns = new C1DataColumnCollection(this);
            selectedIndices = new SelectedRowCollection(this);
            selectedColumns = new SelectedColumnCollection(this);
            _rangeSelectionTracker = new RangeSelectionTracker(this);
            _movedWithMouse = new CellPosition();
            _rowDivider = new GridLines();

            splits = new SplitCollection(this);
            View view = CreateView();
            _splitter = new SplitManager(view, this);
        }

        /// <summary>
        /// Creates the view of the first split.
        /// </summary>
        internal abstract View CreateView();

        /// <summary>
        /// Creates a view copied from <paramref name="source"/> (a new split).
        /// </summary>
        internal abstract View CreateView(View source);

        #endregion

        #region ISupportInitialize

        /// <summary>
        /// Signals the object that initialization is starting: binding and column rescaling wait
        /// for <see cref="EndInit"/>.
        /// </summary>
        public virtual void BeginInit()
        {
            _initialized = false;
        }

        /// <summary>
        /// Signals the object that initialization is complete: applies a data source set
        /// meanwhile, lays the splits out again and applies a pending selection.
        /// </summary>
        public virtual void EndInit()
        {
            _initialized = true;
            if (_bindingPending)
            {
                _bindingPending = false;
                SetDataSource(DataSource, new BindingMemberInfo(_dataMember), true);
            }
            else if (DataSource == null && columns.Count == 0)
            {
                // Nothing to bind: a designer still gets columns to draw.
                EnsureDefaultColumns();
            }
            _splitter.RefreshLayouts();
            ApplyPendingSelection();
            Invalidate();
        }

        #endregion

        #region design mode and host

        /// <summary>
        /// True when the control is hosted by a designer.
        /// </summary>
        internal virtual bool IsDesignMode()
        {
            return DesignMode;
        }

        internal bool IsDesignTime()
        {
            return IsDesignMode();
        }

        /// <summary>
        /// The control that owns the focus and hosts the list (the list itself here).
        /// </summary>
        internal virtual Control Ctrl => this;

        #endregion

        /// <summary>
        /// Releases the data connection and the splits.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unbind();
                if (splits != null)
                {
                    foreach (View view in splits)
                        view.Dispose(true);
                }
            }
            base.Dispose(disposing);
        }
    }
}
