/*
 * Abstract list control built on Frame. It shows rows from one of two sources: a data source bound
 * through a currency manager, or, in AddItem mode, an internal DataTable whose rows come from
 * delimited strings. Property setters copy their value to every split or view, then redo the
 * layout and repaint. Selection goes through the SelectedIndex setter. It stores the target in
 * pendingIndex, lets SelectionChanging cancel, updates SelectedIndices, and moves Row and Bookmark
 * while preventSelectionChanged is set so the currency manager's echo is ignored. Then it raises
 * SelectionChanged, RowChange and SelectedValueChanged. Events live in the component's Events
 * list, keyed by the static objects at the end of the class.
 */
namespace C1.Win.List.ListBase
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Win.List.Util;
    using C1.Win.List.Design;
    using C1.Win.List.Localization;

    /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Class"]/*'/>
    public abstract class C1ListBase : Frame
    {
        /// <summary>
        /// Container assigned by InitializeComponent. Dispose disposes it only when disposing is
        /// true and the field is non-null, so a control whose container was never created skips
        /// that step.
        /// </summary>
        private Container components;

        #region components

        /// <summary>
        /// Sub-divider line settings, separate from the row divider. The constructor creates it
        /// from _rowDivider, and rowDivider_Change rebuilds it on every divider change while
        /// keeping its own Color. RowSubDividerColor and GridLinesOverride read and write this
        /// instance.
        /// </summary>
        internal C1.Win.List.Util.GridLines gridLines;
        /// <summary>
        /// Starts as true in the constructor. AutoCreateColumnsEnabled is its internal accessor.
        /// </summary>
        internal bool autoCreateColumns;
        internal int _addItemIndex;
        /// <summary>
        /// Column name used for item text, incremental search and WillChangeToText. The
        /// DisplayMember setter stores null as an empty string, so code that reads it can test
        /// Length without a null check.
        /// </summary>
        internal string displayMember;
        internal string valueMember;
        internal bool valueTranslate;
        /// <summary>
        /// Index whose selection is being offered to SelectionChanging handlers; -1 means no change
        /// is pending. TrySelectIndex and the SelectedIndex setter set it before asking and reset
        /// it to -1 on cancel. WillChangeToIndex, WillChangeToText and WillChangeToValue read it.
        /// </summary>
        internal int pendingIndex;
        internal bool _alternatingRows;
        /// <summary>
        /// Normal means rows come from the bound data source. AddItem means rows live in dataTable
        /// and are managed by AddItem, InsertItem, RemoveItem, ClearItems and SetAddItemData. Each
        /// of those methods returns at once in Normal mode.
        /// </summary>
        internal DataModeEnum dataMode;
        /// <summary>
        /// Backing table for AddItem mode. Its column count is AddItemCols. Switching DataMode to
        /// AddItem replaces it with a new empty table and binds the list to that table.
        /// </summary>
        internal DataTable dataTable;
        /// <summary>
        /// Character InsertItem and AddItem use to split an item string into cells; ';' by default.
        /// AddItemTitles splits titles on a literal ';' and does not read this field.
        /// </summary>
        internal char addItemSeparator;
        internal DataViewEnum dataViewMode;
        internal object _dataSource;
        /// <summary>
        /// Re-entrancy guard for the SelectedIndex setter. It is true only while that setter
        /// assigns Row and Bookmark, so the position reported back by the currency manager does not
        /// start a second selection change.
        /// </summary>
        private bool preventSelectionChanged;
        /// <summary>
        /// Set at the end of a SelectedIndex change when the new index is not -1.
        /// ApplyPendingSelection reads it to decide whether to call ApplySelectionChange, then
        /// clears it.
        /// </summary>
        private bool pendingRowChange;
        /// <summary>
        /// When true, the SelectedIndex setter skips RowChange. Set and cleared by
        /// BeginSuppressRowChange and EndSuppressRowChange, so callers must pair those calls.
        /// </summary>
        private bool suppressRowChange;
        /// <summary>
        /// When true, the SelectedIndex setter changes the selection without raising
        /// SelectionChanging, so handlers cannot cancel. Set and cleared by BeginSuppressSelection
        /// and EndSuppressSelection.
        /// </summary>
        private bool suppressSelection;
        internal EventHandler _displayMemberChangedHandler;
        /// <summary>
        /// Row height the user asked for through ItemHeight. Zero or less means automatic: the
        /// getter then returns _rowHeight, ShouldSerializeItemHeight returns false, and the height
        /// follows the font.
        /// </summary>
        internal int itemHeightOverride;
        /// <summary>
        /// Header height asked for through ColumnCaptionHeight; zero means automatic. While it is
        /// zero, a font change lets ResetColumnCaptionHeight recompute the header height.
        /// </summary>
        private int columnCaptionHeightOverride;
        /// <summary>
        /// Footer height asked for through ColumnFooterHeight, with the same zero-means-automatic
        /// rule as the header override.
        /// </summary>
        private int columnFooterHeightOverride;
        /// <summary>
        /// True only while OnFontChanged runs its base handler and its height resets. Code reached
        /// from there can read FontChanging to tell a font-driven size change from a user one.
        /// </summary>
        private bool fontChanging;
        
        /// <summary>
        /// Raises RowChange with empty arguments. The SelectedIndex setter calls it unless
        /// suppressRowChange is set, and ApplySelectionChange calls it with no such check.
        /// </summary>
        internal void RaiseRowChange()
        {
            EventArgs e = new EventArgs();
            OnRowChange(e);
        }

        /// <summary>
        /// Raises the obsolete SelChange with its own CancelEventArgs, whose result is dropped,
        /// then SelectionChanging with a second one. Only the second decides, so the method returns
        /// false only when a SelectionChanging handler sets Cancel. Callers set pendingIndex first
        /// so handlers can read the target through WillChangeToIndex.
        /// </summary>
        internal bool TrySelectionChange()
        {
            OnSelChange(new CancelEventArgs());
            CancelEventArgs e = new CancelEventArgs();
            OnSelectionChanging(e);
            return !e.Cancel;
        }

        /// <summary>
        /// Offers index to SelectionChanging handlers without changing the selection. On cancel,
        /// pendingIndex goes back to -1 so WillChangeToIndex stops reporting a target. On success
        /// it keeps index, and the caller is expected to finish the change.
        /// </summary>
        internal bool TrySelectIndex(int index)
        {            
            pendingIndex = index;
            bool okay = TrySelectionChange();
            if(!okay)
                pendingIndex = -1;
            return okay;
        }
        #endregion

        
        #region Constructor
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Constructor"]/*' />
        protected C1ListBase() : base()
        {
            // Defaults match the DefaultValue attributes on the public properties: columns are
            // auto-created, both member names are empty, no change is pending, the item separator
            // is ';', and the mode is Normal with an empty DataTable ready for AddItem mode.
            autoCreateColumns = true;
            _addItemIndex = -1;
            displayMember = string.Empty;
            valueMember = string.Empty;
            pendingIndex = -1;
            addItemSeparator = ';';
            dataTable = new DataTable();
            dataMode = DataModeEnum.Normal;
            // The divider style is set before rowDivider_Change is attached, so this first
            // assignment is not routed through the handler. gridLines is then built from the
            // configured divider, which gives the sub-divider the same starting settings.
            RowDivider.Style = LineStyleEnum.None;
            _rowDivider.Changed += new global::C1.Win.List.Util.GridLines.GridLinesChangedHandler(this.rowDivider_Change);
            gridLines = new global::C1.Win.List.Util.GridLines(_rowDivider);
            
            // The dead area is the part of the control not covered by rows or columns. OnPaint
            // fills it with this color, and DeadAreaBackColor exposes it.
            _deadAreaBackColor = SystemColors.ControlDark;
            if (base.Splits[0] != null && this.DisplayMember != string.Empty && base.Splits[0].DisplayColumns.Count > 0)
            {
                base.Splits[0].DisplayColumns[this.DisplayMember].Style.BackColor = SystemColors.Info;
            }
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Dispose"]/*' />
        protected override void Dispose(bool disposing) {      
            // The divider handler is detached whether or not disposing is true, so the divider
            // object no longer refers back to this control. Only managed components are released
            // inside the disposing branch.
            _rowDivider.Changed -= new global::C1.Win.List.Util.GridLines.GridLinesChangedHandler(this.rowDivider_Change);
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="InitializeComponent"]/*' />
        private void InitializeComponent()
        {
            this.components = new Container();
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="EndInit"]/*' />
        [C1Description("C1ListBase.EndInit", "Signals the object that initialization is complete.")]
        public override void EndInit()
        {
            // Base initialization runs first so splits, styles and data are in place before the
            // size and column widths are computed from them. The integral-height fit is done here
            // because the IntegralHeight setter does not fit at design time.
            base.EndInit();  

            if(_integralHeight)
            {
                this.FitHeightToRows();
            }
            
            // With SpringMode on, each split recomputes its column widths once initialization
            // ends, because widths set during initialization may not match the final size.
            if(SpringMode)
            	foreach (View view in _splits)
            	        view.ComputeColumnWidths();
            
            this.RefreshDesignState();
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="CreateView(View)"]/*' />		
        internal override View CreateView()
        {
            // Factory used by the base Frame. Every view this list creates is a ListViewBase:
            // either new for this control or built from an existing view.
            return new ListViewBase(this);
        }
        internal override View CreateView(View view)
        {
            return new ListViewBase(view);
        }
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="InitializeStyles"]/*' />
        protected override void InitializeStyles()
        {
            base.InitializeStyles();
        }

        internal override void EnsureDefaultColumns()
        {
            // At design time with no data list, two placeholder columns numbered 0 and 1 are added
            // before the base runs, so the designer has columns to show. At run time, or once data
            // is bound, only the base handling runs.
            if(_dataList == null && this.IsDesignTime())
            {
                
                // Add some dummy columns. 
                C1DataColumn c1 = new C1DataColumn();
                c1._colNum = 0;
                columns.Add( c1 );

                c1 = new C1DataColumn();
                c1._colNum = 1;
                columns.Add(c1);
            }
            base.EnsureDefaultColumns();
        }
        
        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="SetSelectedIndex(Int32)"]/*' />    
        internal override void SetSelectedIndexInternal(int index)
        {
            // The property is assigned only when the index differs, so an unchanged index does not
            // run the change events again. The base handling runs in both cases. While the
            // SelectedIndex setter moves Row and Bookmark, the position the currency manager
            // reports back (it turns -1 into 0) is not a new selection.
            if (preventSelectionChanged)
                return;
            if (this.SelectedIndex != index)
            {
                this.SelectedIndex = index;
            }
            base.SetSelectedIndexInternal(index);
        }
        
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SetDataSource(Object, BindingMemberInfo, Boolean)"]/*' />
        protected override void SetDataSource(object datasource, BindingMemberInfo newDisplayMember, bool force)
        {
            // The base performs the binding. RefreshDesignState is then called so the design
            // surface can reflect the new source.
            base.SetDataSource(datasource, newDisplayMember, force);
            this.RefreshDesignState();
        }

        internal void RefreshDesignState()
        {
        }

        #region public properties

        [DefaultValue(false)]
        [C1Category("Display")]
        [C1Description("C1ListBase.AllowHorizontalSplit", "Specifies if a user is allowed to create horizontal splits.")]
        [Layout]
        public bool AllowHorizontalSplit
        {
            // The getter returns the control-level flag. The setter also passes it to the
            // splitter's last row, which is where the user starts a horizontal split.
            get => _allowHorizontalSplit;

            set
            {
                _allowHorizontalSplit = value;
                _splitter.LastRowAllowHorizontalSplit = value;
                if (DesignMode)
                    this.RefreshDesignState();
            }
        }

        [DefaultValue(false)]
        [C1Category("Display")]
        [C1Description("C1ListBase.AllowVerticalSplit", "Specifies if a user is allowed to create vertical splits.")]
        [Layout]
        public bool AllowVerticalSplit
        {
            get => _allowVerticalSplit;

            set
            {
                _allowVerticalSplit = value;
                // Same pattern as AllowHorizontalSplit, but applied to the splitter's first
                // column, which governs vertical splitting.
                _splitter.FirstColumnAllowVerticalSplit = value;
                if (DesignMode)
                    this.RefreshDesignState();
            }
        }

        [DefaultValue(RowSizingEnum.AllRows)]
        [C1Category("Behavior")]
        [Browsable(false)]
        [C1Description("C1ListBase.AllowRowSizing", "Specifies if a user is allowed to resize the rows in the list.")]
        [Layout]
        public RowSizingEnum AllowRowSizing
        {
            // Read from the active view only. The setter compares against that value, so when
            // splits differ, a value equal to the active view's sizing mode is not pushed to the
            // other splits.
            get => _splitter.ActiveView.rowSizingMode;
            set
            {
                // Each split receives the value through its own AllowRowSizing property, which
                // keeps all splits consistent after any effective change.
                if (value != AllowRowSizing)
                    foreach (Split split in _splits)
                        split.AllowRowSizing = value;
            }
        }

        #region AllowColMove
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="AllowColMove"]/*' />
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1ListBase.AllowColMove", "Enables/disables interactive column movement.")]
        public bool AllowColMove
        {
            // The getter reports the active view's flag. The setter writes every split, so all
            // splits allow or forbid column moves together.
            get => _splitter.ActiveView.allowColumnMove;
            set
            {
                foreach(Split split in _splits)
                {
                    split.AllowColMove = value;
                }
            }
        }
        #endregion

        #region AlternatingRows
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="AlternatingRows"]/*' />
        [DefaultValue(false)]
        [C1Category("Appearance")]
        [C1Description("C1ListBase.AlternatingRows", "Determines if a list or split displays odd-numbered rows in one style and even-numbered rows in another.")]
        [Layout]
        public bool AlternatingRows
        {
            // Reads the active view's flag. The setter sets AlternatingRowStyle on every split and
            // repaints, since row colors change without a layout change.
            get => _splitter.ActiveView.alternatingRows;
            
            set
            {
                foreach(Split split in _splits)
                {
                    split.AlternatingRowStyle = value;
                }
                Invalidate();
            }
        }
        #endregion

        #region AddItemSeparator member
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="AddItemSeparator"]/*' />
        [DefaultValue(';')]
        [C1Category("Data")]
        [C1Description("C1ListBase.AddItemSeparator", "Determines the separation string for columns when using the AddItem method in AddItem mode.")]
        public char AddItemSeparator
        {
            get => addItemSeparator;
            set => addItemSeparator = value;
        }
        #endregion

        #region Bookmark member
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Bookmark"]/*' />
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1ListBase.Bookmark", "Returns or sets the bookmark identifying the current row in the list.")]
        public int Bookmark
        {
            // Bookmark is the currency manager's Position. With no currency manager the getter
            // returns -1 and the setter does nothing.
            get
            {
                if(_currencyManager != null)
                    return _currencyManager.Position;
                return -1;
            }
            set
            {
                if(_currencyManager != null)
                    _currencyManager.Position = value;
            }
        }
        #endregion

        #region CaptionStyle
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="CaptionStyle"]/*' />
        [C1Category("Styles")]
        [C1Description("C1ListBase.CaptionStyle", "Returns or sets the Style object that controls the appearance of the caption area.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style CaptionStyle
        {
            // CaptionStyle, FooterStyle, HeadingStyle, HighLightRowStyle, SelectedStyle and Style
            // all expose the base style fields directly. Assigning one replaces the object the
            // base class draws with.
            get => base._captionStyle;
            set => base._captionStyle = value;
        }
        #endregion

        #region CellTips
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="CellTips"]/*' />
        [DefaultValue(CellTipEnum.NoCellTips)]
        [C1Description("C1ListBase.CellTips", "Determines whether the list displays a pop-up text window when the cursor is idle.")]
        [C1Category("Display")]
        [Layout]
        public CellTipEnum CellTips
        {
            get => _cellTips;
            set
            {
                // Any mode other than NoCellTips restarts the tip timer, so the delay counts from
                // this change. NoCellTips stops the timer so no tip is fetched.
                _cellTips = value;
                if(value != CellTipEnum.NoCellTips)
                {
                   _cellTipTimer.Stop();
                   _cellTipTimer.Start();
                }
                else
                {
                    _cellTipTimer.Stop();
                }
            }
        }
        #endregion

        #region CellTipsDelay
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="CellTipsDelay"]/*' />
        [DefaultValue(500)]
        [C1Description("C1ListBase.CellTipsDelay", "Determines the amount of time before the cell tip window is displayed.")]
        [C1Category("Display")]
        [Layout]
        public int CellTipsDelay 
        {
            get => _cellTipDelay;
            set 
            {
                // The equality check uses the raw value. Values of zero or less become 500 ms. For
                // example, with the delay at 300, setting -5 stores 500 and sets the timer
                // interval to 500. With the delay already 500, setting 0 also ends at 500.
                if(_cellTipDelay != value)
                {
                    if(value <= 0)
                    {
                        value = 500;
                    }
                    _cellTipDelay = value;
                    _cellTipTimer.Interval = value;
                }
            }
        }
        #endregion

        #region CellTipsWidth
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="CellTipsWidth"]/*' />
        [DefaultValue(0)]
        [C1Description("C1ListBase.CellTipsWidth", "Returns or sets the width of the cell tip window.")]
        [C1Category("Display")]
        [Layout]
        public int CellTipsWidth
        {
            get => _cellTipWidth;
            set
            {
                // -1 is the smallest accepted width; anything lower throws. Zero and positive
                // widths are stored as they are.
                if(value < -1)
                    throw new ArgumentOutOfRangeException(Strings.ValueShouldBeGreater);
                _cellTipWidth = value;
            }
        }
        #endregion

        #region Col member
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Col"]/*' />
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1ListBase.Col", "Returns or sets the column position of the current cell.")]
        public int Col
        {
            // Col is the active view's current column. The setter goes through SetCurrentColumn so
            // the view can apply its own rules rather than taking a raw field write.
            get => _splitter.ActiveView.currentColumn;
            set => _splitter.ActiveView.SetCurrentColumn(value);
        }
        #endregion

        #region ColumnFooters
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ColumnFooters"]/*' />
        [C1Category("Display")]
        [DefaultValue(false)]
        [C1Description("C1ListBase.ColumnFooters", "Specifies whether footers are displayed.")]    
        [Layout]
        public bool ColumnFooters 
        {
            get => _columnFooters;
            set 
            {
                // Work happens only on a real change. The flag goes to every view's showFooter,
                // then the splitter redoes all layouts so row areas shrink or grow to fit the
                // footer band, and the control repaints.
                if (_columnFooters != value) 
                {
                    _columnFooters = value;
                    foreach (View view in _splits)
                        view.showFooter = value;
                    _splitter.RefreshLayouts();
                    Invalidate();
                }
            }
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ColumnHeaders"]/*' />
        #region ColumnHeaders
        [C1Category("Display")]
        [DefaultValue(true)]
        [C1Description("C1ListBase.ColumnHeaders", "Specifies whether headers are displayed.")]
        [Layout]
        public bool ColumnHeaders 
        {
            get => _columnHeaders;
            set 
            {
                // Mirrors ColumnFooters: every view's showColumnHeaders is updated before the
                // control-level field, then all layouts are refreshed and the control repaints.
                if (_columnHeaders != value) 
                {
                    foreach (View view in _splits)
                        view.showColumnHeaders = value;
                    _columnHeaders = value;
                    _splitter.RefreshLayouts();
                    Invalidate();
                }
            }
        }
        #endregion

        #region ColumnCaptionHeight
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ColumnCaptionHeight"]/*' />    
        [C1Category("Display")]
        [C1Description("C1ListBase.ColumnCaptionHeight", "Returns or sets the height of the column headers.")]    
        public int ColumnCaptionHeight 
        {
            get
            {
                // With no stored override, the getter reports the height the active view actually
                // uses. Otherwise it returns the override, even if the view's height has been
                // changed since.
                if (columnCaptionHeightOverride <= 0)
                    return _splitter.ActiveView.columnHeaderHeight;
                return columnCaptionHeightOverride;
            }
            set
            {
                // Negative values throw. Zero is stored as "automatic" and turns into the heading
                // font height plus 4. For example, a 13 px heading font gives 17. The comparison
                // uses the raw value, so setting 0 recomputes whenever the current header height
                // is not 0.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("ColumnCaptionHeight");
                columnCaptionHeightOverride = value;
                if (_splitter.ActiveView.columnHeaderHeight != value) 
                {
                    if (value == 0) {
                        _splitter.ActiveView.columnHeaderHeight = _splitter.ActiveView.headingStyle.Font.Height + 4;
                    } else {
                        _splitter.ActiveView.columnHeaderHeight = value;
                    }
                    // Only the active view is resized and laid out here. Other splits keep their
                    // header height.
                    _splitter.ActiveView.RecalcLayout();
                    Invalidate();
                }
            }
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ShouldSerializeColumnCaptionHeight"]/*' />
        protected virtual bool ShouldSerializeColumnCaptionHeight()
        {
            // Designer serialization hook: the height is written only when the user asked for one.
            // ResetColumnCaptionHeight clears nothing itself, it only recomputes.
            return columnCaptionHeightOverride > 0;
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ResetColumnCaptionHeight"]/*' />
        protected virtual void ResetColumnCaptionHeight()
        {
            // Runs on font changes through ResetSizes. It recomputes the active view's header
            // height as the font height of the even-row style plus 4, only when no override is
            // stored and that style and font exist; otherwise it does nothing.
            if (!ShouldSerializeColumnCaptionHeight() && _splitter.ActiveView.evenRowStyle != null && _splitter.ActiveView.evenRowStyle.Font != null)
            {
                _splitter.ActiveView.columnHeaderHeight = _splitter.ActiveView.evenRowStyle.Font.Height + 4;
            }
        }
        #endregion
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ColumnFooterHeight"]/*' />
        #region ColumnFooterHeight
        [C1Category("Display")]
        [C1Description("C1ListBase.ColumnFooterHeight", "Returns or sets the height of the column footers.")]    
        public int ColumnFooterHeight 
        {
            get
            {
                // Same rule as ColumnCaptionHeight: a stored positive override wins, otherwise the
                // active view's footer row height is reported.
                if (columnFooterHeightOverride <= 0)
                    return _splitter.ActiveView.footerRowHeight;
                return columnFooterHeightOverride;
            }
            set 
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("ColumnFooterHeight");
                // Zero becomes the footer style font height plus 4, so a 12 px footer font gives
                // 16. As with the header, only the active view is resized.
                columnFooterHeightOverride = value;
                if (_splitter.ActiveView.footerRowHeight != value) 
                {
                    if (value == 0) {
                        _splitter.ActiveView.footerRowHeight = _splitter.ActiveView.footerStyle.Font.Height + 4;
                    } else {
                        _splitter.ActiveView.footerRowHeight = value;
                    }
                    _splitter.ActiveView.RecalcLayout();
                    Invalidate();
                }
            }
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ShouldSerializeColumnFooterHeight"]/*' />
        protected virtual bool ShouldSerializeColumnFooterHeight()
        {
            // The footer height is serialized only when an explicit positive value was set.
            return columnFooterHeightOverride > 0;
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ResetColumnFooterHeight"]/*' />
        protected virtual void ResetColumnFooterHeight()
        {
            // Recomputes the automatic footer height from the footer style font plus 4. It is
            // skipped when an override is stored or when the style or its font is null.
            if (!ShouldSerializeColumnFooterHeight() && _splitter.ActiveView.footerStyle != null && _splitter.ActiveView.footerStyle.Font != null)
            {
                _splitter.ActiveView.footerRowHeight = _splitter.ActiveView.footerStyle.Font.Height + 4;
            }
        }
        #endregion

        #region Columns
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Columns"]/*' />
        [C1Category("Data")]
        [C1Description("C1ListBase.Columns", "Returns a collection of C1DataColumn objects.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1DataColumnCollection Columns
        {
			// Returns the live column collection. Callers that add or remove columns change the
			// list's columns directly.
			get { return columns;}
        }
		#endregion

        #region CurrentCellVisible
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="CurrentCellVisible"]/*' />
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1ListBase.CurrentCellVisible", "Returns or sets the visibility of the current cell.")]
		[Obsolete("Will be removed.")]
        public bool CurrentCellVisible 
        {
            // The getter reads the active split. The setter acts only on true and sets it on every
            // split; assigning false leaves every split unchanged.
            get => ((Split)_splitter.ActiveView).CurrentCellVisible;
            set 
            {
                if(value == true)
                {
                    foreach (Split split in _splits)
                        split.CurrentCellVisible = true;
                }
            }
        }
        #endregion

        #region DataMode
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="DataMode"]/*'/>
        [C1Category("Data")]
        [C1Description("C1ListBase.DataMode", "Specifies the normal or additem mode.")]
        [DefaultValue(DataModeEnum.Normal)]
        public DataModeEnum DataMode
        {
            get => this.dataMode;
            set
            {
                // Switching to Normal only marks the local position as in use. Switching to
                // AddItem discards any previous AddItem table, creates an empty one and binds to
                // it with an empty display member, so AddItem-mode rows never mix with bound data.
                if(this.dataMode != value)
                {
                    this.dataMode = value;
                    if(this.dataMode == DataModeEnum.Normal)
                    {
                        _localUsed = true;
                    }
                    else
                    {
                        _localUsed = false;
                        this.dataTable = new DataTable();
                        this.SetDataSource(this.dataTable, new BindingMemberInfo(""), false);
                    }
                }
            }
        }
        #endregion

        #region DataView
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="DataView"]/*' />
        [C1Category("Display")]
        [C1Description("C1ListBase.DataView", "Returns or sets the method by which the list will display data.")]
        [DefaultValue(DataViewEnum.Normal)]
        [Layout]
        public DataViewEnum DataView 
        {
            get => this.dataViewMode;

            set 
            {
                // A change of display method replaces every split's view object through
                // RebuildDataViews, then repaints. Setting the current value again does nothing.
                if(this.dataViewMode != value)
                {
                    this.dataViewMode = value;
                    this.RebuildDataViews();
                    Invalidate();
                }
            }
        }
        #endregion

        #region DeadAreaBackColor
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="DeadAreaBackColor"]/*' />
		[C1Category("Appearance")]
		[C1Description("C1ListBase.DeadAreaBackColor", "Controls the background color of the dead area in the list.")]
        public Color DeadAreaBackColor 
        {
            get => _deadAreaBackColor;
            set 
			{
                // Only a change repaints; OnPaint reads the field on each paint.
                if (_deadAreaBackColor != value) 
				{
                    _deadAreaBackColor = value;
                    Invalidate();
                }
            }
        }
        #endregion

        #region DefColWidth
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="DefColWidth"]/*' />  
        [DefaultValue(0)]
        [C1Description("C1ListBase.DefColWidth", "Specifies column width for auto-created columns.")]
        [C1Category("Data")]
        [Layout]
        public int DefColWidth
        {
            get => _defColWidth;
            set => _defColWidth = value;
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="DestinationCol"]/*' />
        #region DestinationCol
        [Browsable(false)]
        [C1Description("C1ListBase.DestinationCol", "Indicates which list column will be the destination after cell movement.")]
        [Obsolete("Will be removed.")]
        public int DestinationCol
        {
            // DestinationCol, DestinationRow and DestinationSplit read the matching fields of
            // _movedWithMouse and have no setters.
            get => _movedWithMouse.Col;
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="DestinationRow"]/*'/>
        #region DestinationRow
        [Browsable(false)]
        [C1Description("C1ListBase.DestinationRow", "Indicates which list row will be the destination after cell movement.")]
        [Obsolete("Will be removed.")]
        public int DestinationRow
        {
            get => _movedWithMouse.Row;
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="DestinationSplit"]/*'/>
        #region DestinationSplit
        [Browsable(false)]
        [C1Description("C1ListBase.DestinationSplit", "Indicates which list split will be the destination after cell movement.")]
        [Obsolete("Will be removed.")]
        public int DestinationSplit
        {
            get => _movedWithMouse.Split;
        }
        #endregion

        #region EmptyRows
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="EmptyRows"]/*' />
        [C1Category("Display")]
        [DefaultValue(false)]
        [C1Description("C1ListBase.EmptyRows", "Returns or sets a value that determines how the list displays rows below the last data row.")]
        [Layout]
        public bool EmptyRows
        {
            get => _emptyRows;
            set
            {
                // Empty rows affect only painting, so a change repaints without a layout pass.
                if (_emptyRows != value) 
                {
                    _emptyRows = value;
                    Invalidate();
                }
            }
        }
        #endregion

        #region EvenRowStyle
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="EvenRowStyle"]/*' />		
        [C1Category("Styles")]
        [C1Description("C1ListBase.EvenRowStyle", "Returns or sets the Style object that controls the appearance of an even-numbered row.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style EvenRowStyle
        {
            get
            {
                // Reading EvenRowStyle or OddRowStyle sets _rowStyleUsed, so any access, even a
                // read, marks the row styles as used. Assigning replaces the style without setting
                // the flag.
                _rowStyleUsed = true;
                return base._evenRowStyle;
            }

            set => _evenRowStyle = value;
        }
        #endregion

        #region RightToLeft
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="RightToLeft"]/*'/>
        [C1Category("Appearance")]
        [C1Description("C1ListBase.RightToLeft", "When True, applies right to left text functionality.")]
        public override RightToLeft RightToLeft
        {
            get => base.RightToLeft;

            set
            {
                // The base control applies the direction. Then every split layout is rebuilt,
                // because column order and scroll bar placement depend on it.
                base.RightToLeft = value;
                _splitter.RefreshLayouts();
                Invalidate();
            }
        }
        #endregion

        #region ExtendRightColumn
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ExtendRightColumn"]/*' />
        [C1Category("Display")]
        [DefaultValue(false)]
        [C1Description("C1ListBase.ExtendRightColumn", "Returns or sets whether the last column will extend to fill the dead area of the list.")]
        [Layout]
        public bool ExtendRightColumn
        {
            // The getter reads the active view. The setter writes stretchLastColumn on every view
            // and relayouts so the last column can take up the dead area.
            get => _splitter.ActiveView.stretchLastColumn;
            set 
            {
                foreach (View view in _splits)
                    view.stretchLastColumn = value;
                _splitter.RefreshLayouts();
                Invalidate();
            }
        }
		#endregion

        #region FetchRowStyles
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="FetchRowStyles"]/*' />
        [C1Category("Behavior")]
        [DefaultValue(false)]
        [C1Description("C1ListBase.FetchRowStyles", "Specifies whether the FetchRowStyle event will be fired.")]
        public bool FetchRowStyles
        {
            // Turns the FetchRowStyle callback on or off for every view. The repaint makes rows
            // already shown pick up or drop fetched styles at once.
            get => _splitter.ActiveView.fetchRowStyles;
            set 
            {
                foreach (View view in _splits)
                    view.fetchRowStyles = value;
                Invalidate();
            }
        }
        #endregion

        #region TopIndex
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="TopIndex"]/*' />
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1ListBase.TopIndex", "Returns or sets a value containing the bookmark for the first visible row in a list or split.")]
        public int TopIndex
        {
            // TopIndex is the active split's FirstRow. The setter scrolls every split to the same
            // first row.
            get => ((Split)_splitter.ActiveView).FirstRow;
            set
            {
                foreach (Split split in _splits)
                    split.FirstRow = value;
            }
        }
        #endregion

        #region ColumnWidth
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ColumnWidth"]/*' />
		[C1Category("Appearance")]
		[DefaultValue(-1)]        
		[C1Description("C1ListBase.ColumnWidth", "Returns or sets the column width for each column in the control.")]
		public int ColumnWidth
		{
			get
			{
                // Returns -1 when there are no columns or no first split, and when the display
                // columns do not all share one width. When they do, the first split's first
                // display column width is returned. For example, widths 80, 80, 80 give 80 and
                // widths 80, 90 give -1.
                if (Columns.Count == 0)
				        return -1;
                if( Splits.Count > 0 && Splits[0] != null)
                {
				    if( IsCommonColWidth() )
				    {
					    // A common width also needs the focused split to have display columns;
					    // otherwise -1 is returned.
					    if( FocusedSplit != null && FocusedSplit.DisplayColumns.Count > 0 )
						    return Splits[0].DisplayColumns[0].Width;
                        return -1;
                    }
                    return -1;
				}
				return -1;
			}

            set
            {
                // Accepted range is -1 through 1073741823. The width is then assigned to every
                // display column in every split, including hidden or frozen ones.
                if(value < -1 || value > 1073741823)
                {
                    throw new ArgumentOutOfRangeException();
                }
                foreach (Split split in Splits)
                {
                    foreach (C1DisplayColumn column in split.DisplayColumns)
                    {
                        column.Width = value;
                    }
                }
            }
            
		}

        /// <summary>
        /// Walks all display columns of all splits and fails on the first width that differs from
        /// the one before it. A list with no columns counts as common. For example, widths 80, 80,
        /// 90 return false at the third column.
        /// </summary>
        private bool IsCommonColWidth()
        {
            int col = -1;
            foreach(Split split in Splits)
            {
                foreach(C1DisplayColumn column in split.DisplayColumns)
                {
                    if(col != -1 && col != column.Width)
                    {
                        return false;
                    }
                    col = column.Width;
                }
            }
            return true;
        }

		#endregion

        #region FlatStyle
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="FlatStyle"]/*' />
        [C1Category("Appearance")]
        [C1Description("C1ListBase.FlatStyle", "Determines the appearance of the list.")]
        [Layout]
        [DefaultValue(FlatModeEnum.System)]
        public FlatModeEnum FlatStyle 
        {
            get => _flatStyle;
            set 
            {
                if (_flatStyle != value) 
                {
                    // The size-box images are rebuilt only when visual styles are active. Entering
                    // System draws themed pressed and unpressed size boxes at the size of the
                    // current pressed image and stores them in s_flatImage. Leaving System reloads
                    // the default images and their indexes.
                    if(ThemeRenderer.IsThemed)
                    {
                        if(value == FlatModeEnum.System)
                        {
                            Image curImage = (Image)s_flatImage[ImageKeys.BoxPressedImage];
                            int w = curImage.Width, h = curImage.Height;
                            Bitmap moveUp = new Bitmap(w, h);
                            using(Graphics graphic = Graphics.FromImage(moveUp))
                                ThemedBmp.DrawSizeBox(graphic, new Rectangle(0,0,w,h), true);
                            s_flatImage[ImageKeys.BoxPressedImage] = moveUp;

                            Bitmap unpress = new Bitmap(w, h);
                            using(Graphics graphic = Graphics.FromImage(unpress))
                                ThemedBmp.DrawSizeBox(graphic, new Rectangle(0,0,w,h), false);
                            s_flatImage[ImageKeys.BoxImage] = unpress;
                        }
                        else if(_flatStyle == FlatModeEnum.System)
                        {
                            base.LoadDefaultFlatImages();
                            base.LoadDefaultFlatImageIndexes();
                        }
                    }
                    // The new style is stored before the heading borders are set, so the repaint
                    // below sees both.
                    _flatStyle = value;
                    switch(value)
                    {
                        // Standard and System give column headings raised borders. Flat and Popup
                        // give flat borders with zero left and top widths, so adjacent headings do
                        // not draw double lines.
                        case FlatModeEnum.Standard : 
                        case FlatModeEnum.System :
                            _headingStyle.Borders.BorderType = BorderTypeEnum.Raised;
                            break;
                        case FlatModeEnum.Flat : 
                        case FlatModeEnum.Popup :
                            _headingStyle.Borders.BorderType = BorderTypeEnum.Flat;
                            _headingStyle.Borders.Left = 0;
                            _headingStyle.Borders.Top = 0;
                            break;
                    }
                    Invalidate();
                }
            }
        }
        #endregion

        #region FooterStyle
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="FooterStyle"]/*' />		
		[C1Category("Styles")]
		[C1Description("C1ListBase.FooterStyle", "Returns the Style object that controls the appearance of column footers.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style FooterStyle
        {
            get => base._footStyle;
            set => base._footStyle = value;
		}
		#endregion
		
        #region HeadingStyle
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="HeadingStyle"]/*' />		
		[C1Category("Styles")]
		[C1Description("C1ListBase.HeadingStyle", "Returns the Style object that controls the appearance of column heading.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style HeadingStyle
        {
			get => base._headingStyle;
            set => base._headingStyle = value;
        }
		#endregion

        #region HighLightRowStyle
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="HighLightRowStyle"]/*' />		
		[C1Category("Styles")]
		[C1Description("C1ListBase.HighLightRowStyle", "Returns the Style object that controls the appearance of hight light row.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style HighLightRowStyle
        {
			get => base._highStyle;
            set => base._highStyle = value;
        }
#endregion
		
		#region HScrollBar
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="HScrollBar"]/*' />		
		[C1Category("ScrollBars")]
		[C1Description("C1ListBase.HScrollBar", "Returns the HBar object that controls the appearance of the horizontal scrollbar.")]
        [Browsable(true)]
		public HBar HScrollBar
		{
			get
			{
                // Scroll bars belong to the active view, so with no active view both HScrollBar
                // and VScrollBar return null. Callers such as ResumeBinding need an active view.
                if (_splitter.ActiveView != null)
                    return _splitter.ActiveView.horizontalScrollBar;
                return null;
			}
		}
		#endregion

		#region VScrollBar
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="VScrollBar"]/*' />		
		[C1Category("ScrollBars")]
		[C1Description("C1ListBase.VScrollBar", "Returns or sets the VBar object that controls the appearance of the vertical scrollbar.")]
		public VBar VScrollBar
		{
			get
			{
                if (_splitter.ActiveView != null)
                    return _splitter.ActiveView.verticalScrollBar;
                return null;
			}
		}
		#endregion
		
		#region IntegralHeight
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="IntegralHeight"]/*' />		
		[DefaultValue(false)]
		[Browsable(false)]
		[C1Description("C1ListBase.IntegralHeight", "Controls whether partial rows are displayed.")]
		public bool IntegralHeight
		{
			get { return this._integralHeight; }
			set 
			{ 
				// At run time the height is fitted right away. At design time only the flag is
				// stored, and EndInit applies it once initialization completes.
				this._integralHeight = value;
				if(!this.IsDesignTime())
                {
					this.FitHeightToRows();
                }
			}
		}
		#endregion

		#region LeftCol
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="LeftCol"]/*' />		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1ListBase.LeftCol", "Returns or sets the zero-based index of the leftmost column in a list or split.")]
		public int LeftCol
		{
            // LeftCol reads the active view's first visible column index. The setter scrolls every
            // split to that column.
            get => _splitter.ActiveView.GetFirstColumnIndex();
            set 
            {
                foreach (Split split in _splits)
                    split.LeftCol = value;
            }
		}
		#endregion

        #region DisplayMember
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="DisplayMember"]/*' />
        [C1Description("C1ListBase.DisplayMember", "Returns or sets the DataSource field used for incremental search.")]
        [C1Category("Data")]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public string DisplayMember
        {
            get => this.displayMember;

            set
            {
                // Null becomes an empty string so the field never holds null. DisplayMemberChanged
                // is raised only for a real change, so assigning the same name twice raises it
                // once.
                if(value == null)
                {
                    value = string.Empty;
                }
                if(this.displayMember != value)
                {
                    this.displayMember = value;
                    System.EventArgs e = new System.EventArgs();
                    OnDisplayMemberChanged(e);
                }
            }
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="FindItemIndex(Object, C1DataColumn)"]/*' />
        #region Find it

        private int FindItemIndex(object value, C1DataColumn c1col)
        {
            // Linear search over every row for the first cell in c1col that equals value; returns
            // its row index, or -1. value must not be null, since GetType is called on it. The
            // column's data type picks the comparison, and both sides are converted to that type
            // with the invariant culture.
            Type colType = c1col.DataType;
            Type objType = value.GetType();
            int listCount = this.ListCount;
            int index = -1;

            for(int counter = 0; counter < listCount; counter++)
            {
                object item = this.GetCellText(counter, c1col);
                                
                // DBNull matches only a DBNull cell. Any other cell is skipped without a typed
                // comparison, so no conversion of DBNull is tried.
                if(Convert.IsDBNull(value))
                {
                    if(Convert.IsDBNull(item))
                    {
                        index = counter;
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

                bool equal = false;
                try
                {
                    // Numeric, boolean, date and char columns convert both the cell and the search
                    // value before comparing. For example, searching an Int32 column for the
                    // string "42" matches a cell holding 42.
                    if(colType == typeof(System.Int32))
                    {
                        equal = Convert.ToInt32(item, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if(colType == typeof(System.Int16))
                    {
                        equal = Convert.ToInt16(item, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToInt16(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if(colType == typeof(System.Int64))
                    {
                        equal = Convert.ToInt64(item, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if(colType == typeof(System.String))
                    {
                        // String columns compare case-insensitively in the invariant culture, so
                        // "abc" matches a cell holding "ABC".
                        equal = string.Compare(Convert.ToString(item, System.Globalization.CultureInfo.InvariantCulture), Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), true, System.Globalization.CultureInfo.InvariantCulture) == 0;
                    }
                    else if(colType == typeof(System.Boolean))
                    {
                        equal = Convert.ToBoolean(item, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToBoolean(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if(colType == typeof(System.Single))
                    {
                        equal = Convert.ToSingle(item, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if(colType == typeof(System.Double))
                    {
                        equal = Convert.ToDouble(item, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if(colType == typeof(System.Decimal))
                    {
                        equal = Convert.ToDecimal(item, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToDecimal(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if(colType == typeof(System.DateTime))
                    {
                        equal = Convert.ToDateTime(item, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToDateTime(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if(colType == typeof(System.Byte))
                    {
                        equal = Convert.ToByte(item, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToByte(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if(colType == typeof(System.Char))
                    {
                        equal = Convert.ToChar(item, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToChar(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else if(colType == typeof(System.Guid))
                    {
                        // Guid cells are cast directly and compared with value through CompareTo.
                        // A cell or value of another type throws, and the catch below skips that
                        // row.
                        equal = ((System.Guid)item).CompareTo(value) == 0;
                    }
                    else if(colType.IsEnum && colType == objType)
                    {
                        // Enum columns match only when the search value has the exact enum type.
                        // The two are then compared by their string names.
                        equal = Convert.ToString(item, System.Globalization.CultureInfo.InvariantCulture) == Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // For any other column type, both operands are typed as object, so ==
                        // compares references.
                        equal =  (item == value);
                    }
                }
                catch
                {
                    // A failed conversion skips that row rather than ending the search, so a value
                    // that cannot be converted returns -1 after checking every row.
                    continue;
                }

                if(equal)
                {
                    index = counter;
                    break;
                }
            }
            return index;
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SelectedValue"]/*' />
        #region SelectedValue
        [Browsable(false)]
        [System.ComponentModel.Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1ListBase.SelectedValue", "Gets or sets the value of the member property specified by the ValueMember property.")]
        public object SelectedValue
        {
            get
            {
                // Returns null when no ValueMember is set or nothing is selected. A dotted
                // ValueMember such as "Orders.Id" is reduced to "Id" before the column lookup, and
                // a missing column also yields null.
                if(ValueMember == string.Empty)
                    return null;
                if(SelectedIndex < 0)
                    return null;
                string valueMember = this.GetFieldName(ValueMember);
                C1DataColumn c1 = Columns[valueMember];
                if(c1 != null)
                    return c1.CellValue(SelectedIndex);
                return null;
            }
            set
            {
                // Null throws and an empty ValueMember ignores the assignment. A value not found
                // in the value column clears the selection by setting SelectedIndex to -1. A found
                // row becomes selected only when it differs from the current one, so the selection
                // events are not raised again for the same row.
                if(value == null)
                    throw new ArgumentNullException();
                if(ValueMember == string.Empty)
                    return;
                string valueMember = this.GetFieldName(this.valueMember);
                C1DataColumn c1 = Columns[valueMember];
                int pos = this.FindItemIndex( value, c1);
                if( pos == -1)
                {
                    SelectedIndex = -1;
                    return;
                }
                if(SelectedIndex != pos)
                    this.SelectedIndex = pos;
            }
        }
        #endregion
                
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SelectedText"]/*' />
        #region SelectedText
        [Browsable(false)]
        [System.ComponentModel.Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1ListBase.SelectedText", "Gets or sets the text of the current selected row specified by the DisplayMember property.")]
        public string SelectedText
        {
            // Text of the selected row in DisplayMember, or in column 0 when no DisplayMember is
            // set. It is empty when nothing is selected or at design time.
            get => this.GetTextAt(SelectedIndex);
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ValueMember"]/*'/>
        #region ValueMember
        [C1Description("C1ListBase.ValueMember", "Specifies the field name for binding purposes.")]
        [C1Category("Data")]
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public string ValueMember
        {
            get => this.valueMember;
            set
            {
                // Same rules as DisplayMember: null is stored as empty, and ValueMemberChanged is
                // raised only for a real change.
                if(value == null)
                {
                    value = string.Empty;
                }
                if(this.valueMember != value)
                {
                    this.valueMember = value;
                    System.EventArgs e = new System.EventArgs();
                    OnValueMemberChanged(e);
                }
            }
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="OddRowStyle"]/*' />
        #region OddRowStyle
        [C1Category("Styles")]
        [C1Description("C1ListBase.OddRowStyle", "Returns or sets the Style object that controls the appearance of an odd-numbered row.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style OddRowStyle
        {
            get
            {
                _rowStyleUsed = true;
                return base._oddRowStyle;
            }
            
            set => _oddRowStyle = value;
        }
        #endregion

        #region PartialRightColumn
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="PartialRightColumn"]/*' />
        [Browsable(false)]
        [DefaultValue(false)]
		[Obsolete("This property is obsolete.")]
        [C1Description("C1ListBase.PartialRightColumn", "True if rightmost column can be clipped to the edge of a split.")]
        public bool PartialRightColumn
        {
            // Reads the active view's headerHot flag. The setter writes headerHot on every split,
            // and only when the value differs from the active view's.
            get => _splitter.ActiveView.headerHot;

            set
            {
                if(value != this.PartialRightColumn)
                    foreach (Split split in _splits)
                        split.headerHot = value;
            }
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Row"]/*'/>
        #region Row
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1ListBase.Row", "Returns or sets the position of current list row relative to the first displayed row.")]
		public int Row 
        {
            // Row is relative to the first displayed row. For example, with current row 12 and top
            // row 10 it returns 2. The setter passes the value to the splitter, which moves the
            // current row in every view.
            get => _splitter.ActiveView.currentRow - _splitter.ActiveView.GetTopRow();
            set => _splitter.SetViewsCurrentRow(value);
		}
		#endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="RowDivider"]/*' />
        #region RowDivider
        [C1Category("Appearance")]
        [C1Description("C1ListBase.RowDivider", "Determines the style of the border drawn between list rows.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Layout]
		public C1.Win.List.Util.GridLines RowDivider
        {
            get => _rowDivider;
            set
            {
				// A different divider is not kept as given: a new GridLines is built from it and
				// the handler moves from the old divider to the new one. Later changes to the
				// object that was passed in are therefore not watched.
				if(value!= _rowDivider)
				{
					if(_rowDivider != null)
						_rowDivider.Changed -=new global::C1.Win.List.Util.GridLines.GridLinesChangedHandler(this.rowDivider_Change);
					_rowDivider = new global::C1.Win.List.Util.GridLines(value);
					_rowDivider.Changed +=new global::C1.Win.List.Util.GridLines.GridLinesChangedHandler(this.rowDivider_Change);
					Invalidate();
				}
            }
        }
		
        internal C1.Win.List.Util.GridLines GridLinesOverride
        {
            get => gridLines;
            set
            {
                // Internal access to the sub-divider lines. A different object is taken in as a
                // new GridLines built from it, followed by a repaint.
                if(this.gridLines != value)
                {
                    this.gridLines = new global::C1.Win.List.Util.GridLines(value);
                    Invalidate();
                }
            }
        }
        
        #endregion

        #region RowSubDividerColor
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="RowSubDividerColor"]/*' />		
		[C1Category("Appearance")]
		[C1Description("C1ListBase.RowSubDividerColor", "Returns or sets the color of a RowSubDivider.")]
        [Browsable(false)]
        public Color RowSubDividerColor
        {
			get { return gridLines.Color; }
            set
            {
                // Changes only the sub-divider color. rowDivider_Change carries this color over
                // when the row divider changes.
                if(this.gridLines.Color != value)
                {
                    this.gridLines.Color = value;
                    Invalidate();
                }
            }
        }
        #endregion

        #region ItemHeight
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ItemHeight"]/*' />	
        [C1Category("Appearance")]
        [C1Description("C1ListBase.ItemHeight", "Returns or sets the height of all list rows.")]
        [Layout]
        public int ItemHeight
        {
            get
            {
                // Returns the explicit height when one is stored, otherwise the row height
                // currently in use.
                if (itemHeightOverride <= 0)
                    return _rowHeight;
                return itemHeightOverride;
            }
            set 
            {
                // Negative values throw. Zero is stored as "automatic" and resolves to the normal
                // style font height plus 2, so a 13 px font gives 15. Layouts are refreshed only
                // when the resolved height differs from the current row height.
                if (value < 0)
                    throw new ArgumentOutOfRangeException("ItemHeight");
				itemHeightOverride = value;
				if (value <= 0) {
                    value = this._lineStyle.Font.Height + 2;
                }
				if (_rowHeight != value) 
				{
					_rowHeight = value;
					_splitter.RefreshLayouts();
					Invalidate();
				}
            }
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ShouldSerializeItemHeight"]/*' />
        protected virtual bool ShouldSerializeItemHeight()
        {
            // Item height is serialized only when an explicit positive height was set.
            return itemHeightOverride > 0;
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ResetItemHeight"]/*' />
        protected internal virtual void ResetItemHeight()
        {
            // Clears the explicit height and, when the normal style and its font exist, resets the
            // row height to font height plus 2. It does not refresh layouts itself; OnFontChanged
            // follows it with ResetSizes, which updates the views.
            itemHeightOverride = 0;
            if (_lineStyle != null && _lineStyle.Font != null)
            {
                _rowHeight = _lineStyle.Font.Height + 2;
            }
        }
        #endregion

        internal bool FontChanging
        {
            get => fontChanging;

            set
            {
                fontChanging = value;
            }
        }

        #region OnFontChanged
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="OnFontChanged"]/*' />
        protected override void OnFontChanged(System.EventArgs e)
        {
            // FontChanging stays true across the base handler and both resets. Item height is
            // reset before ResetSizes so the views are updated once with the new row height.
            this.FontChanging = true;
            base.OnFontChanged(e);
            ResetItemHeight();
            this.ResetSizes();
            this.FontChanging = false;
        }

        internal void ResetSizes()
        {
            // The caption height is reset only when no caption height is serialized, which keeps
            // an explicit caption height across font changes. Header and footer resets apply the
            // same rule through their own override fields, and UpdateViews applies the new sizes.
            if (!base.ShouldSerializeCaptionHeight())
            {
                base.ResetCaptionHeight();
            }
            ResetColumnCaptionHeight();
            ResetColumnFooterHeight();
            this.UpdateViews();
        }
        #endregion
		
        #region FocusedSplit
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="FocusedSplit"]/*' />		
        [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Split FocusedSplit
        {
            // Casts the active view to Split. Code elsewhere that casts ActiveView in the same way
            // relies on every active view being a Split.
            get => (Split)_splitter.ActiveView;
        }
        #endregion

        #region AutoCreateColumns
        [DefaultValue(true)]
        internal bool AutoCreateColumnsEnabled {
			get { return autoCreateColumns; }
			set { autoCreateColumns = value; }
		}
		#endregion

		#region HotTracking
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="HotTracking"]/*' />		
		[C1Category("Behavior")]
		[C1Description("C1ListBase.HotTracking", "Controls whether rows are automatically highlighted as the mouse is moved over the C1List control.")]
        [DefaultValue(false)]
        public bool HotTracking
        {
            get { return this._hotTracking; }
            set { this._hotTracking = value; }
        }
		#endregion
		
		#region ScrollTips
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ScrollTips"]/*' />		
		[C1Category("Display")]
		[C1Description("C1ListBase.ScrollTips", "Determines whether the list displays a pop-up text window when the scrollbar thumb is dragged.")]
		[DefaultValue(false)]
		[Layout]
		public bool ScrollTips
		{
			get{return _scrollTips;}
			set{_scrollTips = value;}
		}
		#endregion

        #region SelectedIndex

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SelectedIndex"]/*'/>
        [Browsable(false)]
        [System.ComponentModel.Bindable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1ListBase.SelectedIndex", "Returns or sets the bookmark of the currently selected item.")]
        public int SelectedIndex
        {
            // SelectedIndex is the active view's current row, not a selected-indices entry, so in
            // multi-select modes it reports the focused row.
            get => _splitter.ActiveView.currentRow;
            set
            {
                // An assignment made while the setter is moving Row and Bookmark is ignored.
                if (preventSelectionChanged)
                    return;
                preventSelectionChanged = false;
                // In SelectionMode None every assignment is ignored. Values below -1, at or above
                // ListCount, or at or above the active view's row count are also ignored without
                // an exception.
                if(this.SelectionMode == SelectionModeEnum.None)
                    return;
                if(value < -1 || value >= this.ListCount)
                    return;
                if(value >= _splitter.ActiveView.rows.Count)
                    return;
                // Assigning the current index does not move the row. It can still add that row to
                // SelectedIndices, if SelectionChanging allows it, when the row is not already in
                // the set. In CheckBox mode it raises SelectionChanged so check state can be
                // refreshed.
                if(value == SelectedIndex) // if the selection index is same as the selectedIndex
                {
                    if(value != -1)
                    {
                        if(!selectedIndices.Contains(value))
                        {
                            // Check if the changing of the row is cancelled.
                            if (TrySelectionChange())
                                AddSelectedIndex(value);
                            else
                                pendingIndex = -1;
                        }
                        if(this.SelectionMode == SelectionModeEnum.CheckBox)
                            OnSelectionChanged(System.EventArgs.Empty);
                    }
                }
                else  // now value not equals to selectedIndex
                {
                    // The target is stored before asking, so SelectionChanging handlers can read
                    // it through WillChangeToIndex. With suppressSelection set, no one is asked
                    // and the change cannot be cancelled.
                    pendingIndex = value;
                    
                    // Check if the changing of the row is cancelled.
                    if ((!suppressSelection)&&(!TrySelectionChange()))
                    {
                        pendingIndex = -1;
                        return;
                    }
                    // One clears the old selection, and so does MultiExtended unless Ctrl is held,
                    // as with Ctrl+click in a list box. In other modes the new row is added next
                    // to existing selections.
                    if (this.SelectionMode == SelectionModeEnum.One)
                    {
                        selectedIndices.Clear(true);
                    }
                    if(this.SelectionMode == SelectionModeEnum.MultiExtended)
                    {
                        if((Control.ModifierKeys & System.Windows.Forms.Keys.Control) == 0)
                        {
                            selectedIndices.Clear(true);
                        }
                    }
                    // A failure while adding to SelectedIndices is swallowed, so the row still
                    // moves and the events below are still raised.
                    try
                    {
                        if (value != -1)
                            AddSelectedIndex(value);
                    }
                    catch
                    {
                    }
                    // Row and Bookmark are moved with the guard set, because the currency manager
                    // reports its new position back into this setter. Bookmark sets the currency
                    // manager Position directly.
                    preventSelectionChanged = true;
                    Row = value;
                    Bookmark = value;
                    preventSelectionChanged = false;
                    // Events follow the move in a fixed order: SelectionChanged, then RowChange
                    // unless suppressed, then SelectedValueChanged when a ValueMember is set.
                    // Handlers therefore see the new row in place.
                    OnSelectionChanged(System.EventArgs.Empty);

                    if (!suppressRowChange)
                        this.RaiseRowChange();
                    if (this.ValueMember.Trim() != string.Empty)
                    {
                        System.EventArgs e = new System.EventArgs();
                        OnSelectedValueChanged(e);
                    }
                    // A row change is recorded only for a real row, so ApplyPendingSelection does
                    // not report a change again for a cleared selection.
                    pendingRowChange = value != -1;
                }
            }
        }
        #endregion

        #region WillChangeToIndex

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="WillChangeToIndex"]/*' />
        [Browsable(false)]
        [C1Description("C1ListBase.WillChangeToIndex", "Returns the bookmark identifying the will-be selected item in a control.")]
        public int WillChangeToIndex
        {
            get
            {
                // Returns -1 at design time. Otherwise it returns pendingIndex, which is -1 when
                // no change is pending or the last one was cancelled.
                if(this.IsDesignTime())
                    return -1;
                return pendingIndex;
            }
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="WillChangeToText"]/*'/>
        #region WillChangeToText

        [Browsable(false), C1Description("C1ListBase.GetDisplayText", "Returns the string identifying the text for the item to be selected.")]
        public string WillChangeToText
        {
            get => this.GetTextAt(this.pendingIndex);
        }

        /// <summary>
        /// Returns an empty string for design time or a negative index, so an unselected list
        /// yields "" rather than an exception. With no DisplayMember it reads column 0.
        /// </summary>
        internal string GetTextAt(int index)
        {
            if(this.IsDesignTime())
                return string.Empty;
            if(index < 0)
                return string.Empty;
            if(this.DisplayMember.Length == 0)
                return this.GetItemText(index, 0);
            return this.GetItemText(index, this.DisplayMember);
        }
        #endregion
        
        #region WillChangeToValue

        [Browsable(false), C1Description("C1ListBase.WillChangeToValue", "Returns the object identifying the value to be selected.")]
        public object WillChangeToValue
        {
            get
            {
                if(this.IsDesignTime())
                    return null;
                // Returns null at design time, without a ValueMember, or when no change is
                // pending. Otherwise it reads the value column cell at pendingIndex, using the
                // part of ValueMember after the last dot as the column name.
                if(this.valueMember.Length == 0)
                    return null;
                string valuemember = this.GetFieldName(this.valueMember);
                C1DataColumn c1col = this.Columns[valuemember];
                if(WillChangeToIndex == -1)
                    return null;
                return this.Columns[valuemember].CellValue(pendingIndex);
            }
        }
        #endregion

        #region Selection

        #region SelectedIndices member
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SelectedIndices"]/*' />	
        [Browsable(false)]
        [C1Description("C1ListBase.SelectedIndices", "Returns the SelectedRowCollection object.")]
        public SelectedRowCollection SelectedIndices
        {
            get => this.selectedIndices;
        }
        #endregion
        
        #region SelectedCols member

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SelectedCols"]/*' />	
        [Browsable(false)]
        [C1Description("C1ListBase.SelectedCols", "Returns the SelectedColumnCollection object.")]
        public SelectedColumnCollection SelectedCols
        {
            get => this.selectedColumns;
        }
        #endregion

        #region SelectedStyle
        
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SelectedStyle"]/*' />		
		[C1Category("Styles")]
		[C1Description("C1ListBase.SelectedStyle", "Returns the Style object that controls the appearance of selected cells.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style SelectedStyle
        {
			get => base._selStyle;
            set => base._selStyle = value;
        }
        #endregion
        #endregion

        #region Splits
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Split"]/*' />
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1ListBase.Split", "Returns current split number.")]
        [C1Category("Display")]
        public int Split
        {
            // Position of the active view in the split collection; SplitIndex returns the same
            // value.
            get => _splits.IndexOf(_splitter.ActiveView);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Splits"]/*' />
        [C1Description("C1ListBase.Splits", "Returns a Collection of Split objects.")]
        [C1Category("Display")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SplitCollection Splits
        {
            get => _splits;
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SplitIndex"]/*' />
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("C1ListBase.SplitIndex", "Sets/returns index of the current split in the grid")]
        [C1Category("Display")]
        public int SplitIndex
        {
            get => _splits.IndexOf(_splitter.ActiveView);
            // The setter asks the splitter to activate the split at that index. An index outside
            // the collection fails in the indexer before the splitter is reached.
            set => _splitter.TrySetActiveView(_splits[value]);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SpringMode"]/*' />
        [C1Category("Behavior")]
        [DefaultValue(false)]
        [C1Description("C1ListBase.SpringMode", "Specifies whether the columns will resize when the list is resized.")]
        public bool SpringMode
        {
            get => _splitter.ActiveView.resizeOnLayout;
            set
            {
                // Every view gets the flag. Only turning it on at run time forces a refresh, which
                // makes columns resize to the current width right away.
                foreach (View view in _splits)
                    view.resizeOnLayout = value;
                if (value && !DesignMode)
                    _splitter.ForwardRefresh();
            }
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Style"]/*' />		
		[C1Category("Styles")]
		[C1Description("C1ListBase.Style", "Returns or sets the normal Style object for the list.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Style Style
        {
            get => base._lineStyle;
            set => base._lineStyle = value;
        }

        #region Styles
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Styles"]/*'/>		
        [C1Category("Styles")]
        [C1Description("C1ListBase.Styles", "Returns a collection of named Style objects.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public GridStyleCollection Styles
        {
            get => _styles;
        }
        #endregion

        #region ValueTranslate
        
        [DefaultValue(false)]
        [Browsable(false)]
        [Obsolete("Will be removed.")]
        public bool ValueTranslate
        {
            get{return this.valueTranslate;}
            set{this.valueTranslate = value;}
        }
		#endregion
		
		#region VisibleCols
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="VisibleCols"]/*'/>		
		[Browsable(false)]
		[C1Description("C1ListBase.VisibleCols", "Returns the number of visible columns in the current split.")]
		public int VisibleCols
		{
			get{return _splitter.ActiveView.VisibleColumnCount;}
        }
		#endregion
		
		#region VisibleRows
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="VisibleRows"]/*' />		
		[Browsable(false)]
		[C1Description("C1ListBase.VisibleRows", "Returns the number of visible rows in the list.")]
		public int VisibleRows
		{
			get
            {
                // Counts the rows from the active view's top row to its bottom row, inclusive. For
                // example, top 10 and bottom 24 give 15. Either bound being -1 (nothing shown)
                // gives 0.
                int bottom = _splitter.ActiveView.GetBottomRow();
                int top = _splitter.ActiveView.GetTopRow();
                if(bottom == -1 || top == -1)
                    return 0;
                return (bottom - top + 1);
            }
            
		}
		#endregion

        #endregion

        #region AddCellStyle (condition, style)
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="AddCellStyle(CellStyleFlag, Style)"]/*' />
		[C1Description("C1ListBase.AddCellStyle", "Controls the font and color of cells within a list, column, or split according to value.")]
        public void AddCellStyle(
            CellStyleFlag condition, 
            Style style)
        {
			// Cell conditions are attached to the normal style, so they apply to the whole list.
			// The repaint makes existing cells pick up the new style.
			_lineStyle.AddCellCondition(condition, style);
			Invalidate();
        }
		#endregion

		#region AddRegexCellStyle

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="AddRegexCellStyle(CellStyleCondition, Style, String)"]/*' />
		[C1Description("C1ListBase.AddRegexCellStyle", "Controls the font and color of cells within a list, column, or split according to their contents.")]
        public void AddRegexCellStyle(
            CellStyleFlag condition,
            Style style,
            string regex)
        {
			// Registers a condition that applies the style only to cells whose text matches regex.
			// ClearRegexCellStyle removes it again by the same condition and pattern.
			_lineStyle.AddNamedCellCondition(condition, regex, style);
			Invalidate();
        }

        #endregion

        #region ClearRegexStyle    
        public void ClearRegexCellStyle(CellStyleFlag condition)
        {
			// This overload passes an empty pattern to RemoveNamedCondition; what that removes is
			// decided there.
			_lineStyle.RemoveNamedCondition(condition, "");
			Invalidate();
        }

        public void ClearRegexCellStyle(
            CellStyleFlag condition,
            string regex)
        {
			_lineStyle.RemoveNamedCondition(condition, regex);
			Invalidate();
        }
        #endregion

        #region AddItemMethods
        
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="AddItemTitles(String)"]/*' />
        [C1Description("C1ListBase.AddItemTitles", "Sets the column titles in the AddItem mode.")]
        public void AddItemTitles(string titles)
        {
            // Only for AddItem mode. Titles are split on ';' and the table grows to as many
            // columns as there are titles. For example, "Id;Name;Price" on a 2-column table adds a
            // third column, then renames columns 0 to 2. Existing extra columns keep their names.
            if(dataMode != DataModeEnum.AddItem)
                return;
            string[] content = titles.Split(';');
            int itemCount = content.Length;
            int addItemCols = this.AddItemCols;

            // Add new columns if the length of items is bigger 
            // than the current add item columns
            if(itemCount > addItemCols)
            {
                this.AddItemCols = itemCount;
            }
            for(int count = 0 ; count < itemCount ; count++)
            {
                this.dataTable.Columns[count].ColumnName = content[count];
            }

            // Column names changed, so the list's named columns are rebuilt to match the table.
            InitNamedColumns();
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="AddItem(String)"]/*' />
        [C1Description("C1ListBase.AddItem", "Add a new item to the end in the AddItem mode.")]
        public void AddItem(string newItem)
        {
            // Appends by inserting at the current row count, so AddItem follows the same splitting
            // and column-growth rules as InsertItem.
            if(dataMode != DataModeEnum.AddItem)
                return;
            int rowCount = this.dataTable.Rows.Count;
            InsertItem(newItem, rowCount);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="InsertItem(String, Int32)"]/*' />
        [C1Description("C1ListBase.InsertItem", "Inserts a new item at the index position in the AddItem mode.")]
        public void InsertItem(string item, int index)
        {
            if(dataMode != DataModeEnum.AddItem)
                return;

            // A negative index throws. An index past the end is passed to
            // DataRowCollection.InsertAt, which places the row at the end.
            if(index < 0)
                throw new ArgumentOutOfRangeException();

            // The item is split on AddItemSeparator, and the table grows to fit. For example,
            // "1;Apple;Red" with ';' fills three cells. Fewer fields than columns leave the rest
            // at the column default.
            string[] content = item.Split(this.addItemSeparator);
            int itemCount = content.Length;
            if(itemCount > this.AddItemCols)
            {
                this.AddItemCols = itemCount;
            }

            DataRow row = this.dataTable.NewRow();
            for(int count = 0 ; count < itemCount ; count ++)
            {
                 row[count] = content[count];
            }
            this.dataTable.Rows.InsertAt(row, index);
            // While binding is suspended the new row stays a pending change. ResumeBinding accepts
            // all changes when it runs.
            if(!_resumebinding)
                this.dataTable.AcceptChanges();
            OnListCountChanged();
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="RemoveItem(Int32)"]/*' />
        [C1Description("C1ListBase.RemoveItem", "Removes the item at the given position in the AddItem mode.")]
        public void RemoveItem(int index)
        {
            if(dataMode != DataModeEnum.AddItem)
                return;
            // BeforeDelete handlers can cancel, and the row is then kept. Removal goes through the
            // binding list so the bound view sees it, and the table's changes are then accepted.
            CancelEventArgs cancelArgs = new CancelEventArgs();
            OnBeforeDelete(cancelArgs);
            if (cancelArgs.Cancel)
                return;
            try
            {
                int oldIndex = this.SelectedIndex;

                _bindingList.RemoveAt(index);
                this.dataTable.AcceptChanges();

                OnAfterDelete(EventArgs.Empty);

                // The selection is kept on the same item where possible. For example, with row 5
                // selected, removing row 2 selects row 4. When the last row was selected and
                // removed, the index is clamped to ListCount - 1. An empty list leaves the
                // selection alone.
                if (index < oldIndex)
                    oldIndex--;
                if (oldIndex >= this.ListCount)
                    oldIndex = this.ListCount - 1;
                if (oldIndex >= 0)
                    this.SelectedIndex = oldIndex;
            }
            catch
            {
            }
            // Errors during removal are swallowed, but ListCount listeners are still notified.
            OnListCountChanged();
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ClearItems()"]/*' />
        [C1Description("C1ListBase.ClearItems", "Clear all of the items in the AddItem mode.")]
        public void ClearItems()
        {
            if(this.DataMode != DataModeEnum.AddItem)
                return;
            // Any sort is removed before the row-count check, so calling this on an empty list
            // still clears the sort.
            if(_bindingList != null)
            {
                _bindingList.RemoveSort();
            }            
            if(this.dataTable.Rows.Count <= 0)
                return;
            // When the local position is not in use, the stored temporary position is reset
            // because the rows it pointed to are about to go.
            if (!this._localUsed)
                this._tempPosition = -1;
            this.dataTable.Rows.Clear();
            this.dataTable.AcceptChanges();            
            OnListCountChanged();
        }
        #endregion AddItemMethods

        #region OnListCountChanged
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="OnListCountChanged()"]/*' />
        protected virtual void OnListCountChanged()
        {
        }
        #endregion

        #region SuspendBinding
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SuspendBinding()"]/*' />
        [C1Description("C1ListBase.SuspendBinding", "Temporary suspension of data binding notifications from the datasource.")]
        public override void SuspendBinding()
        {
            // _resumebinding marks the suspended state. InsertItem reads it to postpone
            // AcceptChanges. Without a currency manager nothing happens and the flag stays false.
            if(this._currencyManager != null)
            {
                _resumebinding = true;
                this._currencyManager.SuspendBinding();
            }            
        }
        #endregion

        #region ResumeBinding
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ResumeBinding()"]/*' />
        [C1Description("C1ListBase.ResumeBinding", "Resumes data binding notification from the datasource.")]
        public override void ResumeBinding()
        {
            try
            {
                if(this._currencyManager!= null)
                {
                    // After the currency manager resumes, pending rows are accepted, columns are
                    // rebuilt, and both scroll bar maximums are zeroed. Any failure is swallowed,
                    // but the finally block always clears the suspended flag, so AddItem calls
                    // accept changes again.
                    this._currencyManager.ResumeBinding();
                    this.dataTable.AcceptChanges();
                    this.RebuildColumns();
                    VScrollBar.Maximum = 0;
                    HScrollBar.Maximum = 0;
                }
            }
            catch
            {
            }
            finally
            {
                _resumebinding = false;
            }
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ListCount"]/*' />
        #region ListCount
        [Browsable(false)]
        [C1Description("C1ListBase.ListCount", "Returns the total row number for the control.")]
        public int ListCount
        {
            // Row count of the current source, so in AddItem mode it follows the DataTable rows.
            get => this.GetRowCount();
        }
        #endregion

        #region AddItemCols
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="AddItemCols"]/*' />
        [Browsable(false)]
        [C1Category("Data")]
        [C1Description("C1ListBase.AddItemCols", "Returns or sets the column number for the AddItem mode.")]
        [DefaultValue(0)]
        public int AddItemCols
        {
            // The AddItem column count is the DataTable's column count, so AddItemTitles and
            // InsertItem grow it through this setter.
            get => this.dataTable.Columns.Count;

            set
            {
                if(value < 0)
                    throw new ArgumentOutOfRangeException();
                int oldAdditemCols = this.dataTable.Columns.Count;
                if(value == oldAdditemCols)
                    return;
                else if(value > oldAdditemCols)
                {
                    // New table columns take their name and number format from the matching
                    // existing column, copying its Caption into an empty DataField, so later
                    // binding finds the field. Positions without a column get names like "Column
                    // 3" and no format.
                    for(int count = oldAdditemCols; count < value; count++)
                    {
                        DataColumn column = new DataColumn();
                        if(columns != null && count < columns.Count)
                        {
                            C1DataColumn c1col = columns[count];
                            if (string.IsNullOrEmpty(c1col.DataField))
                                c1col.DataField = c1col.Caption;

                            column.ColumnName = c1col.Caption;
                            FormatHelper.SetNumberFormat(column, columns[count].NumberFormat);
                        }
                        else
                        {
                            column.ColumnName = "Column " + count.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            FormatHelper.SetNumberFormat(column, "");
                        }
                        this.dataTable.Columns.Add(column);
                    }
                }
                else
                {
                    // Shrinking removes the column at the new count repeatedly. For example, going
                    // from 5 to 3 removes index 3 twice, dropping the last two columns and their
                    // data.
                    int index = value;
                    for(int count = 0; count < oldAdditemCols - value; count++)
                    {
                        this.dataTable.Columns.RemoveAt(index);
                    }
                }
                // The named columns are rebuilt to match the table after both growth and
                // shrinking.
                InitNamedColumns();
            }
        }
        #endregion

        #region CellContaining(x,y,row,col)
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="CellContaining(Int32, Int32, Int32*, Int32*)"]/*' />
        [C1Description("C1ListBase.CellContaining", "Returns the cell position for a set of coordinates.")]
        public bool CellContaining(
            int x, int y,
            out int rowAt,
            out int colAt)
        {
            // Both outputs start at -1. Only the split under the point is hit-tested, so a point
            // outside every split returns false with -1 for row and column.
            rowAt = -1;
            colAt = -1;
            int split = this.SplitContaining(x, y);
            if(split != -1)
            {
                Split spl = _splits[split];
                Point p = new Point(x, y);
                return spl.HitTestCell(p, out rowAt, out colAt);
            }
            return false;
        }
        #endregion

        #region SetAddItemData (row, col, data)
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SetAddItemData(Int32, Int32, String)"]/*' />
        [C1Description("C1ListBase.SetAddItemData", "Updates the cell data for the AddItem mode.")]
        public void SetAddItemData(
            int row,
            int col,
            string data)
        {
            // Does nothing outside AddItem mode or without a table. Row and column must be inside
            // the table, otherwise the method throws; cells are then written as raw strings.
            if (this.dataMode != DataModeEnum.AddItem)
                return;
            if (this.dataTable== null)
                return;
            int rowCount = this.dataTable.Rows.Count;
            int colCount = this.dataTable.Columns.Count;
            if((row < 0)||(col < 0)||(row > rowCount - 1)||(col > colCount - 1))
            {
                throw new ArgumentOutOfRangeException();
            }
            this.dataTable.Rows[row][col] = data;
        }
        #endregion

        #region CaptureImage
        [Browsable(false)]        
        public System.Drawing.Image CaptureImage()
        {
            return null;
        }
        #endregion
        #region ClearStyles
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ClearCellStyle(CellStyleFlag)"]/*' />
        [C1Description("C1ListBase.ClearCellStyle", "Removes a cell condition established with a previous call to the AddCellStyle method.")]
        public void ClearCellStyle(
            CellStyleFlag condition)
        {
			_lineStyle.RemoveCondition(condition);
			Invalidate();
        }			
        #endregion

        #region ClearSelCols()
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ClearSelCols()"]/*' />
        [C1Description("C1ListBase.ClearSelCols", "Deselects all selected columns in the current split.")]
        public void ClearSelCols()
        {
            // Clears selected columns only; selected rows are left alone. Sort calls it before
            // reordering data.
            this.selectedColumns.Clear();
        }
        #endregion

        #region ClearSelected()
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ClearSelected()"]/*' />
        [C1Description("C1ListBase.ClearSelected", "Clears all selected rows.")]
        public void ClearSelected()
        {
            // Clears SelectedIndices without going through the SelectedIndex setter, so no
            // selection events are raised here.
            this.selectedIndices.Clear();
        }
        #endregion
        #region ColContaining(x)
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ColContaining(Int32)"]/*' />
        [C1Description("C1ListBase.ColContaining", "Returns the column index containing the specified coordinate.")]
        public int ColContaining(int x)
        {
            // Only x matters: each split is tested in order and the first hit ends the loop. When
            // no split hits, the result is the out value written by the last split tested; with no
            // splits it stays -1.
            int index = -1;
            Point pt = new Point(x, 0);
            foreach (View view in _splits)
            {
                if (view.HitTestCellFromPoint(pt, out index)) 
                    break;
            }            
            return index;
        }
        #endregion

        #region GetCellData
        internal override string GetFormattedText(int row, C1DataColumn c1col)
        {
            // Starts from the base formatted text. A NumberFormat of "FormatText Event" passes
            // that text through the FormatText event and uses what handlers leave in e.Value. Any
            // other non-empty format formats the raw cell text with FormatHelper. An empty format
            // returns the base text.
            string data = base.GetFormattedText(row, c1col).ToString(System.Globalization.CultureInfo.InvariantCulture);

            string format = c1col.NumberFormat;            
            if(format != null && format.Length > 0)                            
            {
                if(format == "FormatText Event")
                {
                    FormatTextEventArgs e = new FormatTextEventArgs(columns.IndexOf(c1col), row, data);
                    OnFormatText(e);
                    data = e.Value;
                }
                else
                {
                    return FormatHelper.Format(this.GetCellText(row, c1col), format);
                }
            }
            return data;
        }
        #endregion
        #region GetDisplayText

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="GetDisplayText(Int32, Int32)"]/*' />
        [C1Description("C1ListBase.GetDisplayText", "Gets the display text for the specified row and column.")]
        public string GetDisplayText(
            int rowIndex,
            int colIndex)
        {
            // colIndex counts display columns of the first split, not the Columns collection, so
            // after a column move the same index can point at a different data column.
            C1DataColumn c1col = this.Splits[0].DisplayColumns[colIndex].DataColumn;
            return this.GetFormattedText(rowIndex, c1col);
        }

        internal string GetItemTextTranslated(int rowIndex, int colIndex)
        {
            // Reads the raw cell text and, when the column's ValueItems has Translate set,
            // replaces it with the translation, cast to string.
            string item = this.GetItemText(rowIndex, colIndex);
            ValueItems valueItems = Columns[colIndex].ValueItems;
            if(valueItems != null && valueItems.Translate)
                item = (string)valueItems.Translation(item);
            return item;
        }

        internal string GetItemTextTranslated(int rowIndex, string colname)
        {
            string item = this.GetItemText(rowIndex, colname);
            ValueItems valueItems = Columns[colname].ValueItems;
            if(valueItems != null && valueItems.Translate)
                item = (string)valueItems.Translation(item);
            return item;
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="GetItemText(Int32, Int32)"]/*' />
        #region GetItemText

        [C1Description("C1ListBase.GetItemText", "Gets the cell text for any cell.")]
        public string GetItemText(
            int rowIndex,
            int colIndex)
        {
            // The numeric overload reads column colIndex of the Columns collection, not display
            // order.
            return (this.Columns[(int)colIndex].CellText(rowIndex));
        }

        [C1Description("C1ListBase.GetItemText", "Gets the cell text for any cell.")]
        public string GetItemText(
            int rowIndex,
            string colName)
        {
            // An empty column name falls back to column 0, matching GetTextAt's behaviour when no
            // DisplayMember is set.
            if(colName.Length == 0)
                return (this.Columns[0].CellText(rowIndex));
            return (this.Columns[colName].CellText(rowIndex));
        }        
		#endregion
			
		#region Sort (col, dir)
		/// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Sort(Int32, SortDirEnum)"]/*' />
        [C1Description("C1ListBase.Sort", "Sorts a specific column for the control.")]
        public void Sort(
			int col,
			SortDirEnum dir)
        {
			// Selected columns are cleared before sorting. Sorting happens only with a currency
			// manager and a column SortField. The direction is stored on the column first, so
			// header painting can show it even when no sort is applied.
			this.BeginIndexChunk();
			ClearSelCols();
			C1DataColumn c1 = (C1DataColumn)Columns[col];
            
			if(this.HasCurrencyManager() && c1.SortField != null)
			{
				c1.Sortdir = dir;
				if(dir == SortDirEnum.None)
				{
                    // None removes an existing sort from the binding list, and no AfterSort is
                    // raised for that.
                    if(_bindingList.IsSorted ==true)
					    _bindingList.RemoveSort();
				}
                else
                {
				    // ASC maps to Ascending and every other direction to Descending. AfterSort is
				    // raised with an empty filter after the binding list reorders.
				    _bindingList.ApplySort(c1.SortField, (dir == SortDirEnum.ASC)? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
                OnAfterSort(new FilterEventArgs(""));
            }
			}
        }


        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Sort(String, SortDirEnum)"]/*' />
        [C1Description("C1ListBase.Sort", "Sorts a specific column for the control.")]
        public void Sort(
            string colName,
            SortDirEnum dir)
        {
            this.BeginIndexChunk();

            ClearSelCols();
            C1DataColumn c1col = Columns[colName];
            // The name overload stores the direction the same way. For None it returns after
            // storing it, so it neither touches the binding list nor raises AfterSort.
            if(this.HasCurrencyManager() && c1col.SortField != null)
            {
                c1col.Sortdir = dir;
                if(dir == SortDirEnum.None)
                {
                    return;
                }
                _bindingList.ApplySort(c1col.SortField, (dir == SortDirEnum.ASC) ? System.ComponentModel.ListSortDirection.Ascending : System.ComponentModel.ListSortDirection.Descending);
                OnAfterSort(new FilterEventArgs(""));
            }
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="AfterSort"]/*' />
        #region AfterSort
        [C1Description("C1ListBase.AfterSort", "Fires after a column is sorted by clicking the column header.")]
        public event FilterEventHandler AfterSort
        {
            add => base.Events.AddHandler(EventAfterSort, value);
            remove => base.Events.RemoveHandler(EventAfterSort, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnAfterSort(FilterEventArgs)"]/*'/>
        protected override void OnAfterSort(FilterEventArgs e)
        {
            // Looks the handler up by its key in the Events list. The as cast yields null for a
            // missing entry, and nothing is raised then.
            FilterEventHandler handler = base.Events[EventAfterSort] as FilterEventHandler;
            if(handler != null)
                handler(this, e);
        }
        #endregion
			
		#region HoldFields()
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="HoldFields()"]/*' />
        [C1Description("C1ListBase.HoldFields", "Holds the current column/field layout.")]
        public void HoldFields()
        {
			// Only sets the flag; the rebinding code reads it to keep the current column layout.
			this._holdFields = true;
        }
        #endregion

        #region PointAt(x,y)
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="PointAt(Int32, Int32)"]/*' />
        [C1Description("C1ListBase.PointAt", "Returns one of the PointAtEnum constants, which indicates the kind of list element beneath the specified coordinate pair.")]
        public PointAtEnum PointAt(
            int x,
            int y)
        {
            // Checks run in order: outside the client area, then the caption band, then a split,
            // then the size boxes between splits, then the rest of the frame. The first match
            // wins.
            if(!this.ClientRectangle.Contains(x, y))
            {
                return (PointAtEnum.NotInList);
            }

            // The caption band spans from the top of the control down to where the frame starts. A
            // frame starting at y = 0 means there is no caption, so the band is skipped.
            Rectangle frame = this.ClientRect;
            Rectangle caption = new Rectangle(0, 0, frame.Width, frame.Y);
            if(frame.Y > 0 && caption.Contains(x, y))
            {
                return PointAtEnum.AtCaption;
            }
            int split = this.SplitContaining(x, y);
            if(split >= 0) // point is in one of the splits.
            {
                // Within a split, the split itself decides which part was hit.
                return _splits[split].GetPointAt(x, y);
            }
            else
            {
                // Within the Splitter but not within any Split, so it must be at a sizebox between two horizontal or two vertical splits..
                if( ( this._currentCursor == DragState.HSplit ) || 
                     (this._currentCursor == DragState.VSplit ) ||
                    (this.EVModeCheckFrozen(x,y ) ||
                    this.EHModeCheckFrozen(x,y ) ) )
                {                    
                    return PointAtEnum.AtSplitSizeBox;
                }
                else
                {
                    if (frame.Contains(x, y))
                    {
                        // In some other part of the Split control (the dead area, the bookmarks area...)
                        return (PointAtEnum.AtDataArea);
                    }
                    else
                    {
                        // not in the list at all.
                        return PointAtEnum.NotInList;
                    }
                }
            }
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="RowTop(Int32)"]/*' />
        #region RowTop
        [C1Description("C1ListBase.RowTop", "Returns the Y coordinate of the top of a visible row.")]
        public int RowTop(int row)
        {
            // Passes the row to the active view; what it does with rows that are not displayed is
            // decided there.
            return _splitter.ActiveView.GetRowTop(row);
        }
        #endregion
        
        #region Rebind()

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Rebind"]/*' />
        [C1Description("C1ListBase.Rebind", "Re-establishes the connection with the bound data source.")]
        public void Rebind()
        {
			// Rebind and Rebind(bool) go through the base rebinding. The bool overload tells it
			// whether to keep the current fields.
			this.Rebinding();
        }
        #endregion
        #region Rebind(holdfield)

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Rebind(Boolean)"]/*' />
        [C1Description("C1ListBase.Rebind", "Re-establishes the connection with the bound data source.")]        
        public void Rebind(bool holdFields)
        {
			this.Rebinding(holdFields);
        }
        #endregion
        #region RowContaining(y)
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="RowContaining(Int32)"]/*' />        
        [C1Description("C1ListBase.RowContaining", "Returns the zero-based index of the display row containing the specified coordinate.")]
        public int RowContaining(int y)
        {
			// Only y matters: splits are tested in order and the first hit ends the loop. With no
			// hit, the result is what the last split wrote out; with no splits it is -1.
			int row = -1;
			Point pt = new Point(0,y);
			foreach (View view in _splits)
            {
                if (view.HitTestRow(pt, out row))
                    break;
			}
			return row;
        }
		#endregion
        #region MouseDown

        /// <summary>
        /// Each split is checked for a header hit. A hit raises the column header event; then, if
        /// the split's cursor is neither the arrow nor the default (such as a resize cursor), the
        /// loop stops without sorting. Otherwise the split marks the click and toggles and applies
        /// the sort, and the method returns.
        /// </summary>
        internal void HandleMouseClick(Point p)
        {
            int col = -1;
            foreach (View view in _splits)
            {
                // see the user point at which column header, fire event and sort
                if (view.HitTestColumnHeader(p, out col))
                {
                    this.BaseOnColHead(new ColEventArgs(col));
                    if (view.CurrentCursor != view.GetArrowCursor() && view.CurrentCursor != System.Windows.Forms.Cursors.Default)
                        break;
                    view.headerClickedFlag = true;
                    view.ToggleSortOnClick(col);
                    view.SortByHeaderClick(col);
                    return;
                }
                // A footer hit raises the footer event and moves on to the next split, so only
                // header hits end the method early.
                int c = view.HitTestColumnFooterIndex(p);
                if (c != -1)
                    this.BaseOnColFoot(new ColEventArgs(c));
            }
        }
        
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="IndexFromPoint(Point)"]/*' />
        [C1Description("C1ListBase.IndexFromPoint", "Returns the row index for a given point.")]
        public int IndexFromPoint(Point p)
        {
            // Only the y coordinate is used, through RowContaining.
            return this.RowContaining(p.Y);
        }
        #endregion
        #region Scroll

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SplitContaining(Int32, Int32)"]/*' />
        [C1Description("C1ListBase.SplitContaining", "Returns the Index value of the split containing the specified coordinate pair.")]
        public int SplitContaining(int x, int y)
        {
            // Returns the first split whose client rectangle contains the point, or -1.
            // Overlapping rectangles resolve to the lower index.
            for (int i = 0; i < _splits.Count; i++)
            {
                if (_splits[i].ClientRect.Contains(x, y))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ScrollCtl(Int32, Int32)"]/*' />
        [C1Description("C1ListBase.ScrollCtl", "Scrolls the list data area by the specified number of rows and columns.")]
        public void ScrollCtl(int cols, int rows)
        {
            ScrollCore(cols, rows);
        }
        #endregion

        #region GridImportExport

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ExportToDelimitedFile(String, RowSelectorEnum)"]/*' />
        [C1Description("C1ListBase.ExportToDelimitedFile", "Exports the specified rows from the list to the specified file as delimited ASCII text.")]
        public void ExportToDelimitedFile(
            string outPath,
            RowSelectorEnum selector)
        {
            // Every ExportToDelimitedFile overload opens the writer first and throws when the path
            // cannot be opened, so nothing is exported to a file that is not there. Each then
            // hands this list and the row selector to a different export routine.
            ListExporter grid = new ListExporter(outPath);
            
            if(grid.TryOpenWriter() == false)
                throw new Exception(Strings.FilePathCanNotBeFound);
            grid.ExportRows(this, selector);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ExportToDelimitedFile(String, RowSelectorEnum, String)"]/*' />
        [C1Description("C1ListBase.ExportToDelimitedFile", "Exports the specified rows from the list to the specified file as delimited ASCII text.")]        
        public void ExportToDelimitedFile(
            string outPath,
            RowSelectorEnum selector,
            string delim)
        {
            ListExporter grid = new ListExporter(outPath);
            
            if(grid.TryOpenWriter() == false)
                throw new Exception(Strings.FilePathCanNotBeFound);
            grid.ExportRowsSeparated(this, selector, delim);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ExportToDelimitedFile(String, RowSelectorEnum, String, String)"]/*' />
        [C1Description("C1ListBase.ExportToDelimitedFile", "Exports the specified rows from the list to the specified file as delimited ASCII text.")]
        public void ExportToDelimitedFile(
            string outPath,
            RowSelectorEnum selector,
            string delim,
            string prefix)
        {
            ListExporter grid = new ListExporter(outPath);
            
            if(grid.TryOpenWriter() == false)
                throw new Exception(Strings.FilePathCanNotBeFound);
            grid.ExportRowsDelimited(this, selector, delim, prefix);
        }
	
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ExportToDelimitedFile(String, RowSelectorEnum, String, String, String)"]/*' />
        [C1Description("C1ListBase.ExportToDelimitedFile", "Exports the specified rows from the list to the specified file as delimited ASCII text.")]
        public void ExportToDelimitedFile(
            string outPath,
            RowSelectorEnum selector,
            string delim,
            string prefix,
            string suffix)
        {
            ListExporter grid = new ListExporter(outPath);
            
            if(grid.TryOpenWriter() == false)
                throw new Exception(Strings.FilePathCanNotBeFound);
            grid.ExportRowsWrapped(this, selector, delim, prefix, suffix);
        }
		
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ExportToDelimitedFile(String, RowSelectorEnum, String, String, String, Boolean)"]/*' />	
        [C1Description("C1ListBase.ExportToDelimitedFile", "Exports the specified rows from the list to the specified file as delimited ASCII text.")]
        public void ExportToDelimitedFile(
            string outPath, 
            RowSelectorEnum selector,
            string delim,
            string prefix,
            string suffix,
            bool headers)
        {
            ListExporter grid = new ListExporter(outPath);
            
            if(grid.TryOpenWriter() == false)
                throw new Exception(Strings.FilePathCanNotBeFound);
            grid.ExportRowsWithHeader(this, selector, delim, prefix, suffix, headers);
        }
        #endregion

        #region Split
        #region InsertVerticalSplit
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="InsertVerticalSplit(Int32)"]/*' />
        [C1Description("C1ListBase.InsertVerticalSplit", "Inserts a vertical split at the specified index.")]
        public void InsertVerticalSplit(int idx)
        {
            // Heights are recomputed after the split row is inserted. Each split gets (height -
            // gaps * 5) / count, and the rounding remainder goes to the last one. For example,
            // height 300 with 3 splits: (300 - 10) / 3 = 96, and the last gets 96 + 2 = 98, so 96
            // + 96 + 98 + 10 = 300.
            Rectangle frame = ClientRect;
            int height = frame.Height;

            _splitter.InsertSplitRow(idx);
            int len = _splits.AcrossSplits;
            int spl = (height - (len - 1) * 5) / len;
            for (int i = 0; i < len; i++)
            {
                _splitter.SetRowHeight(i, spl);
                height = height - spl;
            }
            height = height - (len - 1) * 5;
            if (height != 0)
            {
                _splitter.SetRowHeight(_splits.AcrossSplits - 1, spl + height);
            }
            // The splitter's split permission is reapplied after the insert, then layout, layout
            // refresh and column link sync run in that order, so new splits scroll together with
            // their neighbours.
            _splitter.FirstColumnAllowVerticalSplit = this.AllowVerticalSplit;
            _splitter.LayoutSplits(ClientRect);
            _splitter.RefreshLayouts();
            _splitter.SyncColumnLinks();
            Invalidate();
        }
        #endregion
        
        #region RemoveVerticalSplit
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="RemoveVerticalSplit(Int32)"]/*' />
        [C1Description("C1ListBase.RemoveVerticalSplit", "Removes a vertical split at the specified index.")]
        public void RemoveVerticalSplit(int idx)
        {
            // The last split cannot be removed. Otherwise the remaining heights are divided again
            // as in InsertVerticalSplit, using 5-pixel gaps and giving the remainder to the last
            // split.
            if (_splits.AcrossSplits == 1)
            {
                // This is the last vertical split. It cannot be removed.
                throw new Exception(Strings.CantRemoveLastVerticalSplit);
            }
            Rectangle frame = this.ClientRect;
            int height = frame.Height;

            _splitter.RemoveSplitRow(idx);
            int numberOfSplit = _splits.AcrossSplits;
            int singleSplitWidth = (height - (numberOfSplit - 1) * 5) / numberOfSplit;
            for (int i = 0; i < numberOfSplit; i++)
            {
                _splitter.SetRowHeight(i, singleSplitWidth);
                height = height - singleSplitWidth;
            }
            height = height - (numberOfSplit - 1) * 5;
            if (height != 0)
            {
                _splitter.SetRowHeight(_splits.AcrossSplits - 1, singleSplitWidth + height);
            }
            _splitter.FirstColumnAllowVerticalSplit = this.AllowVerticalSplit;
            _splitter.LayoutSplits(this.ClientRect);
            _splitter.RefreshLayouts();
            Invalidate();
        }
        #endregion

        #region InsertHorizontalSplit
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="InsertHorizontalSplit(Int32)"]/*' />
        [C1Description("C1ListBase.InsertHorizontalSplit", "Inserts a horizontal split at the specified index.")]
        public void InsertHorizontalSplit(int idx)
        {

            // Horizontal insertion divides width the same way. For example, width 400 with 3
            // splits: (400 - 10) / 3 = 130 each, and the last gets 130 + 0 = 130. Row links are
            // then synced so vertically adjacent splits scroll together.
            Rectangle frame = ClientRect;

            int width = frame.Width;
            
            _splitter.InsertSplitColumn(idx);

            int len = _splits.DownSplits;
            int spl = (width - (len - 1) * 5) / len;
            for (int i = 0; i < len; i++)
            {
                _splitter.SetColumnWidth(i, spl);
                width = width - spl;
            }
            width = width - (len - 1) * 5;
            if (width != 0)
            {
                _splitter.SetColumnWidth(_splits.DownSplits - 1, spl + width);
            }
            _splitter.LastRowAllowHorizontalSplit = this.AllowHorizontalSplit;
            _splitter.LayoutSplits(this.ClientRect);
            _splitter.RefreshLayouts();
            _splitter.SyncRowLinks();
            Invalidate();
        }
        #endregion

        #region RemoveHorizontalSplit
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="RemoveHorizontalSplit(Int32)"]/*' />
        [C1Description("C1ListBase.RemoveHorizontalSplit", "Removes a horizontal split at the specified index.")]
        public void RemoveHorizontalSplit(int idx)
        {
            // The last split cannot be removed. After the column is removed, widths are divided
            // again. For example, width 400 with 2 splits: (400 - 5) / 2 = 197, and the last gets
            // 197 + 1 = 198.
            if (_splits.DownSplits == 1)
            {
                throw new Exception(Strings.CantRemoveLastHorizontalSplit);
            }

            Rectangle frame = ClientRect;
            int width = frame.Width;
            _splitter.RemoveSplitColumn(idx);
            int numberOfSplit = _splits.DownSplits;
            int singleSplitWidth = (width - (numberOfSplit - 1) * 5) / numberOfSplit;
            for (int i = 0; i < numberOfSplit; i++)
            {
                _splitter.SetColumnWidth(i, singleSplitWidth);
                width = width - singleSplitWidth;
            }
            width = width - (numberOfSplit - 1) * 5;
            if (width != 0)
            {
                _splitter.SetColumnWidth(_splits.DownSplits - 1, singleSplitWidth + width);
            }
            // When a single split is left, its column is made scalable again so it fills the width
            // and its scroll bar can show.
            if (_splits.DownSplits == 1) // Allow the scroll bar to show if there the horizontal split only has one.
                _splitter.SetColumnSize(0, 1, SizeModeEnum.Scalable);
            _splitter.LastRowAllowHorizontalSplit = this.AllowHorizontalSplit;
            _splitter.LayoutSplits(this.ClientRect);
            _splitter.RefreshLayouts();
            Invalidate();
        }
        #endregion
        #endregion

        #region Event Handler
        
        #region NotifyHandler
        /// <summary>
        /// The three Raise helpers fetch the delegate stored under the key and invoke it only when
        /// it has the expected delegate type, so an unhooked event costs only a lookup.
        /// </summary>
        internal void RaiseColEvent(
            object handler,
            ColEventArgs e)
        {
            ColEventHandler h = base.Events[handler] as ColEventHandler;
            if(h != null)
                h(this, e);
        }
        internal void RaiseCancelEvent(
            object handler,
            CancelEventArgs e)
        {
            CancelEventHandler h = base.Events[handler] as CancelEventHandler;
            if(h != null)
                h(this, e);
        }
        internal void RaiseEvent(
            object handler,
            EventArgs e)
        {
            EventHandler h = base.Events[handler] as EventHandler;
            if(h != null)
                h(this, e);
        }
        #endregion
        #region Form events
        // Event Handlers        
        
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="HeadClick"]/*' />
        [C1Description("C1ListBase.ColHeadClick", "Fires when the headers of the control is clicked.")]
        public event ColEventHandler ColHeadClick
        {
            add => base.Events.AddHandler(EventHeadClick, value);
            remove => base.Events.RemoveHandler(EventHeadClick, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnColHead(ColEventArgs)"]/*'/>
        protected override void OnHeadClick(ColEventArgs e)
        {
            // Header and footer clicks are raised through RaiseColEvent with their own keys.
            RaiseColEvent(EventHeadClick, e);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="FootClick"]/*' />
        [C1Description("C1ListBase.ColFootClick", "Fires when the footer of the control is clicked.")]
        public event ColEventHandler ColFootClick
        {
            add => base.Events.AddHandler(EventFootClick, value);
            remove => base.Events.RemoveHandler(EventFootClick, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnColFoot(ColEventArgs)"]/*'/>
        protected override void OnFootClick(ColEventArgs e)
        {
            RaiseColEvent(EventFootClick, e);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ColMove"]/*' />		
        [C1Description("C1ListBase.ColMove", "Fires when the user has finished moving the selected columns.")]
        public event ColMoveEventHandler ColMove
        {
            add => base.Events.AddHandler(EventColMove, value);
            remove => base.Events.RemoveHandler(EventColMove, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnColMove(ColMoveEventArgs)"]/*'/>
        protected override void OnColMove(ColMoveEventArgs e)
        {
            ColMoveEventHandler handler = base.Events[EventColMove] as ColMoveEventHandler;
            if(handler != null)
                handler(this, e);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SelChange"]/*' />
        [C1Description("C1ListBase.ColSelected", "Fires when a column is selected.")]
        public event ColEventHandler ColSelected
        {
            add => base.Events.AddHandler(EventColSelChange, value);
            remove => base.Events.RemoveHandler(EventColSelChange, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnColSelChange(ColEventArgs)"]/*'/>
        protected override void OnColSelected(ColEventArgs e)
        {
            ColEventHandler handler = base.Events[EventColSelChange] as ColEventHandler;
            if(handler != null)
                handler(this, e);
        }
        
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ColResize"]/*' />		
        [C1Description("C1ListBase.ColResize", "Fires after the user has finished resizing a column.")]
        public event ColResizeEventHandler ColResize
        {
            add => base.Events.AddHandler(EventColResize, value);
            remove => base.Events.RemoveHandler(EventColResize, value);
        }
		
        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnColResize(ColResizeEventArgs)"]/*'/>
        protected override void OnColResize(ColResizeEventArgs e)
        {
            ColResizeEventHandler handler = base.Events[EventColResize] as ColResizeEventHandler;
            if(handler != null)
                handler(this, e);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="RowResize"]/*' />		
        [C1Description("C1ListBase.RowResize", "Fires when the user has finished resizing a list row.")]
        public event CancelEventHandler RowResize
        {
            add => base.Events.AddHandler(EventRowResize, value);
            remove => base.Events.RemoveHandler(EventRowResize, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnRowResize(CancelEventArgs)"]/*'/>
        protected override void OnRowResize(CancelEventArgs e)
        {
            RaiseCancelEvent(EventRowResize, e);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Scroll_1"]/*' />
        [C1Description("C1ListBase.OnScroll", "Fires when the user scrolls the list horizontally or vertically using the scroll bars.")]
        public event CancelEventHandler OnScroll {
            add => base.Events.AddHandler(EventScroll, value);
            remove => base.Events.RemoveHandler(EventScroll, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnScroll1(CancelEventArgs)"]/*'/>
        protected override void OnScroll1(CancelEventArgs e)
        {
            RaiseCancelEvent(EventScroll, e);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="RowChange"]/*' />		
        [C1Description("C1ListBase.RowChange", "Fires when the user changes a row in the list.")]
        public event EventHandler RowChange
        {
            add => base.Events.AddHandler(EventRowChange, value);
            remove => base.Events.RemoveHandler(EventRowChange, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnRowChange(EventArgs)"]/*'/>
        protected virtual void OnRowChange(EventArgs e)
        {
            // OnRowChange is virtual, not an override, so derived lists can act on row changes
            // before or instead of the RowChange handlers.
            RaiseEvent(EventRowChange, e);
        }

        internal event RowColChangeEventHandler RowColChange
        {
            add => base.Events.AddHandler(EventRowColChange, value);
            remove => base.Events.RemoveHandler(EventRowColChange, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnRowColChange(RowColChangeEventArgs)"]/*'/>
        protected override void OnRowColChange(RowColChangeEventArgs e)
        {
            RowColChangeEventHandler handler = base.Events[EventRowColChange] as RowColChangeEventHandler;
            if(handler != null)
                handler(this, e);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="TopChange"]/*' />		
        [C1Description("C1ListBase.TopIndexChange", "Fires when the first displayed row of a control or split is changed.")]
        public event SplitEventHandler TopIndexChange
        {
            add => base.Events.AddHandler(EventTopRowChange, value);
            remove => base.Events.RemoveHandler(EventTopRowChange, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnTopRowChange(SplitEventArgs)"]/*'/>
        protected override void OnTopIndexChange(SplitEventArgs e)
        {
            SplitEventHandler handler = base.Events[EventTopRowChange] as SplitEventHandler;
            if(handler != null)
                handler(this, e);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="LeftChange"]/*'/>
        [C1Description("C1ListBase.LeftColChange", "Fires when the first visible column of a list or split is changed.")]
        public event SplitEventHandler LeftColChange
        {
            add => base.Events.AddHandler(EventLeftColChange, value);
            remove => base.Events.RemoveHandler(EventLeftColChange, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnLeftColChange(SplitEventArgs)"]/*'/>
        protected override void OnLeftColChange(SplitEventArgs e)
        {
            SplitEventHandler handler = base.Events[EventLeftColChange] as SplitEventHandler;
            if(handler != null)
                handler(this, e);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SelChange_1"]/*' />
        [C1Description("C1ListBase.SelChange", "Fires when the user selects a different range of rows or columns.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use 'SelectionChanging' or 'SelectionChanged'.")]
        public event CancelEventHandler SelChange
        {
            add => base.Events.AddHandler(EventSelChange, value);
            remove => base.Events.RemoveHandler(EventSelChange, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnSelChange(CancelEventArgs)"]/*'/>
        [Obsolete("Use 'OnSelectionChanging' or 'OnSelectionChanged'.")]
        protected override void OnSelChange(CancelEventArgs e)
        {
            // Raising the obsolete SelChange stays in place because TrySelectionChange still calls
            // it before SelectionChanging.
            RaiseCancelEvent(EventSelChange, e);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SplitChange"]/*' />
        [C1Description("C1ListBase.SplitChange", "Occurs whenever a Split changes focus.")]
        public event EventHandler SplitChange
        {
            add => base.Events.AddHandler(EventSplitChange, value);
            remove => base.Events.RemoveHandler(EventSplitChange, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnSplitChange(EventArgs)"]/*'/>
        protected override void OnSplitChange(EventArgs e)
        {
            RaiseEvent(EventSplitChange, e);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SplitRemoved"]/*' />
        [C1Description("C1ListBase.SplitRemoved", "Occurs whenever horizontal or vertical splits are removed.")]
        public event EventHandler SplitRemoved
        {
            add => base.Events.AddHandler(EventSplitRemoved, value);
            remove => base.Events.RemoveHandler(EventSplitRemoved, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnSplitRemoved(EventArgs)"]/*'/>
        protected override void OnSplitRemoved(EventArgs e)
        {
            RaiseEvent(EventSplitRemoved, e);
        }

        #endregion

        #region DisplayMemberChanged

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="DisplayMemberChanged"]/*' />
        [C1Description("C1ListBase.DisplayMemberChanged", "Occurs when the DisplayMember property changes.")]
        public event EventHandler DisplayMemberChanged
        {
            add => base.Events.AddHandler(DisplayMemberChangedKey, value);
            remove => base.Events.RemoveHandler(DisplayMemberChangedKey, value);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="OnDisplayMemberChanged(EventArgs)"]/*'/>
        protected virtual void OnDisplayMemberChanged(EventArgs e)
        {
            // DisplayMemberChanged, ValueMemberChanged and SelectedValueChanged use internal keys,
            // so other classes in the assembly can look up or raise the same events.
            RaiseEvent(DisplayMemberChangedKey, e);
        }
        
        #endregion
        #region DataSourceChanged

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="DataSourceChanged"]/*' />
        [C1Description("C1ListBase.DataSourceChanged", "Fires when a bound data source is changed or requeried.")]
        public event EventHandler DataSourceChanged
        {
            add => base.Events.AddHandler(EventDataSourceChanged, value);
            remove => base.Events.RemoveHandler(EventDataSourceChanged, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnDataSourceChanged(EventArgs)"]/*'/>
        protected override void OnDataSourceChanged(EventArgs e)
        {
            this.RaiseEvent(EventDataSourceChanged, e);
        }
        #endregion
        #region ValueMemberChanged

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="ValueMemberChanged"]/*' />
        [C1Description("C1ListBase.ValueMemberChanged", "Occurs when the ValueMember property changes.")]
        public event EventHandler ValueMemberChanged
        {
            add => base.Events.AddHandler(ValueMemberChangedKey, value);
            remove => base.Events.RemoveHandler(ValueMemberChangedKey, value);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="OnValueMemberChanged(EventArgs)"]/*'/>
        protected virtual void OnValueMemberChanged(EventArgs e)
        {
            RaiseEvent(ValueMemberChangedKey, e);
        }
        #endregion
        #region SelectedValueChanged

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SelectedValueChanged"]/*' />
        [C1Description("C1ListBase.SelectedValueChanged", "Occurs when the SelectedValue property changes.")]        
        public event EventHandler SelectedValueChanged
        {
            add => base.Events.AddHandler(SelectedValueChangedKey, value);
            remove => base.Events.RemoveHandler(SelectedValueChangedKey, value);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="OnSelectedValueChanged(EventArgs)"]/*'/>
        protected virtual void OnSelectedValueChanged(EventArgs e)
        {
            RaiseEvent(SelectedValueChangedKey, e);
        }
        #endregion

        internal void ApplySelectionChange()
        {
            // pendingIndex is cleared first, so handlers see no pending target. SelectionChanged
            // is raised only when SelectionChanging is not cancelled, but RowChange and
            // SelectedValueChanged, when a ValueMember is set, are raised either way.
            pendingIndex = -1;
            if (TrySelectionChange())
            {
                OnSelectionChanged(System.EventArgs.Empty);
            }
            this.RaiseRowChange();
            if (this.ValueMember.Trim() != string.Empty)
            {
                System.EventArgs e = new System.EventArgs();
                OnSelectedValueChanged(e);
            }
        }

        #region FetchRowStyle

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="FetchRowStyle"]/*' />
        [C1Description("C1ListBase.FetchRowStyle", "Fires whenever the list is about to display a row of data and the FetchRowStyles property is True.")]
        public event FetchRowStyleEventHandler FetchRowStyle
        {
            add => base.Events.AddHandler(EventFetchRowStyle, value);
            remove => base.Events.RemoveHandler(EventFetchRowStyle, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnFetchRowStyle(FetchRowStyleEventArgs)"]/*'/>
        protected override void OnFetchRowStyle(FetchRowStyleEventArgs e)
        {
            FetchRowStyleEventHandler handler = base.Events[EventFetchRowStyle] as FetchRowStyleEventHandler;
            if(handler != null)
                handler(this, e);
        }
        #endregion

        #region UnboundColumnFetch

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="UnboundColumnFetch"]/*' />
        [C1Description("C1ListBase.UnboundColumnFetch", "Fires when the control needs to display the value of a cell in an unbound column.")]
        public event UnboundColumnFetchEventHandler UnboundColumnFetch
        {
            add => base.Events.AddHandler(EventUnboundColFetch, value);
            remove => base.Events.RemoveHandler(EventUnboundColFetch, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnUnboundColumnFetch(UnboundColumnFetchEventArgs)"]/*'/>
        protected override void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e)
        {
            UnboundColumnFetchEventHandler handler = base.Events[EventUnboundColFetch] as UnboundColumnFetchEventHandler;
            if(handler != null)
                handler(this, e);
        }
        #endregion

        #region FetchCellStyle (row, col, selected, attributes)        

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="FetchCellStyle"]/*' />
        [C1Description("C1ListBase.FetchCellStyle", "Fires when the list is about to display cell data in a column whose FetchStyle property is set to True.")]
        public event FetchCellStyleEventHandler FetchCellStyle
        {
            add => base.Events.AddHandler(EventFetchCellStyle, value);
            remove => base.Events.RemoveHandler(EventFetchCellStyle, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnFetchCellStyle(FetchCellStyleEventArgs)"]/*'/>
        protected override void OnFetchCellStyle(FetchCellStyleEventArgs e)
        {
            FetchCellStyleEventHandler handler = base.Events[EventFetchCellStyle] as FetchCellStyleEventHandler;
            if(handler != null)
                handler(this, e);
        }
        #endregion

        #region FetchCellTips

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="FetchCellTips"]/*' />
        [C1Description("C1ListBase.FetchCellTips", "Fires when the control has focus and the cursor is idle for a small amount of time (defined by the CellTipsDelay property) over a data cell, column header, column footer, split header or control caption bar.")]
        public event FetchCellTipsEventHandler FetchCellTips
        {
            add => base.Events.AddHandler(EventFetchCellTips, value);
            remove => base.Events.RemoveHandler(EventFetchCellTips, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnFetchCellTips(FetchCellTipsEventArgs)"]/*'/>
        protected override void OnFetchCellTips(FetchCellTipsEventArgs e)
        {
            FetchCellTipsEventHandler handler = base.Events[EventFetchCellTips] as FetchCellTipsEventHandler;
            if(handler != null)
                handler(this, e);
        }
        #endregion

        private void rowDivider_Change(object sender, EventArgs e)
        {
			// The sub-divider is rebuilt from the changed row divider so it takes on the divider's
			// new settings. Its previous color is saved first and restored, so RowSubDividerColor
			// survives divider changes. Layouts refresh because the divider size changes row
			// pitch.
			Color subDividerColor = gridLines.Color;
			this.gridLines = new global::C1.Win.List.Util.GridLines(_rowDivider);
			this.gridLines.Color = subDividerColor;
			this._splitter.RefreshLayouts();
			Invalidate();
		}

        internal void FitHeightToRows()
        {
            // Does nothing unless IntegralHeight is on. The client height is reduced by every band
            // that is not rows: the caption, the active view's columnFooterHeight when it has
            // split header text, column headers, footers and a visible horizontal scroll bar.
            if (!this._integralHeight)
            {
                return;
            }

            int height = this.ClientRectangle.Height;
            if (_cellCaptionView.Length > 0)
                height = height - this._cellCaptionHeight;

            if (this._splitter.ActiveView.splitHeaderText.Length > 0)
                height = height - this._splitter.ActiveView.columnFooterHeight;

            if (this._columnHeaders)
                height = height - this._splitter.ActiveView.columnHeaderHeight;

            if (this._columnFooters)
                height = height - this._splitter.ActiveView.footerRowHeight;

            if (this._splitter.ActiveView.horizontalScrollBar.Visible)
                height = height - this._splitter.ActiveView.horizontalScrollBar.Height;

            int visibleRows = GetVisibleRowCount();
            // Each row takes the row height plus the divider size. For example, 10 visible rows of
            // 16 px with a 1 px divider need 170 px.
            int totalRowHeight = (this._rowHeight + this.RowDivider.Size) * visibleRows;

            // With one row or none there is nothing to fit, so the size is left alone.
            if (visibleRows <= 1)
            {
                return;
            }
            // The difference is made positive, so the control is reduced by it in both cases. For
            // example, 175 px available against 170 px needed lowers the height by 5.
            int rowExcess = totalRowHeight - height;
            if (rowExcess < 0)
                rowExcess = -rowExcess;
            
            Size desiredSize = new Size(this.Size.Width, (this.Size.Height - rowExcess));
            this.Size = desiredSize;
            Invalidate();
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnFormatText(FormatTextEventArgs)"]/*'/>
        protected override void OnFormatText(FormatTextEventArgs e)
        {                        
            FormatTextEventHandler handler = base.Events[EventFormatText] as FormatTextEventHandler;
            if(handler != null)
                handler(this, e);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="FormatText"]/*'/>
        [C1Description("C1ListBase.FormatText", "Fires when the list is about to display cell data in a column whose NumberFormat property is set.")]
        public event FormatTextEventHandler FormatText
        {
            add => base.Events.AddHandler(EventFormatText, value);
            remove => base.Events.RemoveHandler(EventFormatText, value);
        }

        #region fires
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="Error"]/*'/>
        [C1Description("C1ListBase.Error", "Fires when a data access error occurs.")]
        public event ErrorEventHandler Error
        {
            add => base.Events.AddHandler(EventError, value);
            remove => base.Events.RemoveHandler(EventError, value);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="OnError(ErrorEventArgs)"]/*'/>
        protected override void OnError(ErrorEventArgs e)
        {
            // Handlers run first and can set Handled. Otherwise the exception message is shown in
            // a modal error box, and _errorShown is true while the box is open.
            ErrorEventHandler handler = base.Events[EventError] as ErrorEventHandler;
            if(handler != null)
                handler(this, e);
            if(!e.Handled)
            {
                _errorShown = true;
                MessageBox.Show(e.Exception.Message, "C1List", MessageBoxButtons.OK, MessageBoxIcon.Error);
                _errorShown = false;
            }
        }
        #endregion
        #region Custom Draw
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="OnwnerDrawCell(OwnerDrawCellEventArgs)"]/*'/>
        protected override void OnOwnerDrawCell(OwnerDrawCellEventArgs e)
        {
            OwnerDrawCellEventHandler handler = base.Events[EventOwnerDrawCell] as OwnerDrawCellEventHandler;
            if(handler != null)
                handler(this, e);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="OwnerDrawCell"]/*'/>
        [C1Description("C1ListBase.OwnerDrawCell", "Fires just before the cell is to be painted when the column's OwnerDraw is true.")]
        public event OwnerDrawCellEventHandler OwnerDrawCell
        {
            add => base.Events.AddHandler(EventOwnerDrawCell, value);
            remove => base.Events.RemoveHandler(EventOwnerDrawCell, value);
        }
        #endregion
        #region LayoutReady

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="OnLayoutReady(EventArgs)"]/*' />
        protected override void OnLayoutReady(EventArgs e)
        {
            this.RaiseEvent(EventLayoutReady, e);
        }

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="LayoutReady"]/*' />
        [C1Description("C1ListBase.LayoutReady", "Fires when asynchronous downloading of a control layout file has been completed.")]
        public event EventHandler LayoutReady
        {
            add => base.Events.AddHandler(EventLayoutReady, value);
            remove => base.Events.RemoveHandler(EventLayoutReady, value);
        }
        #endregion

        #region FetchScrollTips

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="FetchScrollTips"]/*' />
        [C1Description("C1ListBase.FetchScrollTips", "Fires whenever the list has focus and the scrollbar thumb is moved using the mouse.")]
        public event FetchScrollTipsEventHandler FetchScrollTips
        {
            add => base.Events.AddHandler(EventFetchScrollTips, value);
            remove => base.Events.RemoveHandler(EventFetchScrollTips, value);
        }

        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="OnFetchScrollTips(FetchScrollTipsEventArgs)"]/*'/>
        protected override void OnFetchScrollTips(FetchScrollTipsEventArgs e)
        {
            FetchScrollTipsEventHandler handler = base.Events[EventFetchScrollTips] as FetchScrollTipsEventHandler;
            if(handler != null)
                handler(this, e);
        }
        #endregion
		#endregion
		
        #region Tools Function

        /// <summary>
        /// Largest row count over all splits, or 0 with no splits.
        /// </summary>
        private int MaxListCount()
        {
            int maxListCount = 0;
            foreach(Split split in _splits)
            {
                if(split.rows.Count > maxListCount)
                {
                    maxListCount = split.rows.Count;
                }
            }
            return maxListCount;
        }
        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="FindIndexOf(Int32)"]/*'/>
        internal int IndexInSelection(int row)
        {
            // Position of row within SelectedIndices, or -1 when the row is not selected or
            // nothing is selected.
            int n = this.SelectedIndices.Count;
            if(n == 0)
                return -1;
            int ret = -1;
            for(int count = 0; count < n; count++)
            {
                if(row == this.SelectedIndices[count])
                {
                    ret = count;
                        break;
                }
            }
            return ret;
        }
        /// <include file='doc_Gen/Frame..xml' path='doc/members[@name="ContainsRow(Int32)"]/*'/>
        internal bool IsRowSelected(int row)
        {
            // The empty check avoids the search when nothing is selected; GetSelected uses this
            // test.
            if(this.SelectedIndices.Count == 0)
                return false;
            return this.SelectedIndices.Contains(row);
        }
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="GetSelected(Int32)"]/*' />
        [C1Description("C1ListBase.GetSelected", "Checks whether the given row is selected.")]
        public bool GetSelected(int index)
        {
            return this.IsRowSelected(index);
        }
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SetSelected(Int32, Boolean)"]/*' />
        [C1Description("C1ListBase.SetSelected", "Selects or unselects a row from the code.")]
        public void SetSelected(int index, bool value)
        {
            // SelectionMode None ignores the call. Selecting goes through SelectItem only when the
            // row is not already selected. Deselecting removes the row's entry if it has one;
            // neither path moves the current row.
            if(this.SelectionMode == SelectionModeEnum.None)
                return;
            if(value)
            {
                    if(!this.IsRowSelected(index))
                    {
                    this.selectedIndices.SelectItem(index, true);
                    }
            }
            else
            {
                this.RemoveSelectedIndex(index);
            }
        }
        internal void AddSelectedIndex(int index)
        {
            // Adds the row only when missing, so SelectedIndices holds each row at most once.
            if(this.SelectedIndices.IndexOf(index) == -1)
            {
                this.SelectedIndices.Add(index);
            }
        }
        internal void RemoveSelectedIndex(int index)
        {
            // Looks up the row's position in the set and removes that entry; a row that is not
            // selected is ignored.
            int pos = this.SelectedIndices.IndexOf(index);
            if(pos >= 0)
            {
                this.SelectedIndices.RemoveItem(pos, true);
            }
        }
        internal void ClearSelectedIndices()
        {
            this.SelectedIndices.Clear();
        }
        internal void ChangeSelection(
            int preRowIndex,
            int currentRowIndex)
        {
            // Moving from one row to another deselects the old row, then selects the new one
            // through SelectedIndex. If the index did not move (the change was cancelled, ignored
            // or out of range), the old row is added back so the selection is unchanged.
            if(preRowIndex != currentRowIndex)
            {
                if(preRowIndex >= 0)
                {
                    this.RemoveSelectedIndex(preRowIndex);
                }
                this.SelectedIndex = currentRowIndex;
                if(this.SelectedIndex == preRowIndex)
                {
                    this.AddSelectedIndex(preRowIndex);
                }
            }
        }

        internal void RebuildDataViews()
        {
            // Every split in the grid is replaced by a view of the type DataView selects:
            // ListBoxView for Normal, SubLineColumnSplit for MultipleLines. The split flags are
            // copied, the old view is disposed, and if it was active the new one becomes active.
            // Sizes and layouts are then refreshed once for all splits.
            for (int i = 0; i < _splits.AcrossSplits; ++i)
            {
                for (int j = 0; j < _splits.DownSplits; ++j)
                {
                    View view = _splits[i, j];
                    View newview = null;
                    switch (this.dataViewMode)
                    {
                        case DataViewEnum.Normal:
                            newview = new ListBoxView(view);
                            break;
                        case DataViewEnum.MultipleLines:
                            newview = new SubLineColumnSplit(view);
                            break;
                    }
                    newview.AllowHorizontalSplit = view.AllowHorizontalSplit;
                    newview.AllowVerticalSplit = view.AllowVerticalSplit;
                    view.Dispose(true);
                    _splits[i, j] = (Split)newview;
                    if (_splitter.ActiveView == view)
                        _splitter.TrySetActiveView(newview);
                }
            }
            this.ResizeSplit(true);
            _splitter.RefreshLayouts();
        }
        #endregion

        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="OnPaint(PaintEventArgs)"]/*' />
        protected override void OnPaint(PaintEventArgs e)
        {
            // The visible region is filled with the dead area color first, and the base paint
            // draws rows over it, so only uncovered parts keep the fill. With a background image
            // the fill is skipped so the image shows.
            using (SolidBrush brush = new SolidBrush(_deadAreaBackColor))
            {
                if (BackgroundImage == null)
                    e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }
            base.OnPaint(e);
        }

        internal string GetFieldName(string member)
        {
            // Keeps the text after the last dot. For example, "Orders.CustomerID" becomes
            // "CustomerID" and is not trimmed, while a name without a dot is trimmed.
            int index = member.LastIndexOf(".");
            if (index < 0)
                return member.Trim();
            return member.Substring(index + 1);
        }

        #region SelectionMode
        /// <include file='doc_Gen/C1ListBase.xml' path='doc/members[@name="SelectionMode"]/*'/>		
        [C1Category("Behavior")]
        [C1Description("C1ListBase.SelectionMode", "Returns or sets the type of selection allowed in the list.")]
        [DefaultValue(SelectionModeEnum.One)]
        public SelectionModeEnum SelectionMode
        {
            get => _selectionMode;

            set
            {
                // Changing to None or One with rows selected clears them and resets SelectedIndex
                // to -1. This runs before the mode is stored, so the reset passes through the
                // SelectedIndex setter under the previous mode.
                if(value != this._selectionMode)
                {
                    // Clear the selected indices if the mode is none
                    if( value == SelectionModeEnum.None || value == SelectionModeEnum.One)
                        if( this.selectedIndices.Count > 0)
                        {
                            this.selectedIndices.Clear();
                            this.SelectedIndex = -1;                           
                        }
                    SelectionModeEnum oldMode = _selectionMode;
                    _selectionMode = value;
                    // Record selectors show only in CheckBox mode. When leaving CheckBox mode,
                    // each split with display columns scrolls to its first column, and every split
                    // recomputes its layout for the changed selector column.
                    bool showCheckBox = (value == SelectionModeEnum.CheckBox);                    
                    foreach(Split split in _splits)
                    {
                        split.showRecordSelectors = showCheckBox;
                        if(oldMode == SelectionModeEnum.CheckBox && split.displayColumns.Count > 0)
                        {
                            split.ScrollToColumn(split.GetFirstColumnIndex());
                        }
                        split.RecalcLayout();
                    }
                    base.Invalidate(false);
                }
            }
        }
        #endregion

        internal override void ApplyPendingSelection()
        {
            // When a target index was stored, it is applied. If that target is -1 and a row change
            // is pending, the pending change is reported once through ApplySelectionChange and the
            // flag is cleared.
            if (_hasSelectedIndexToChange)
            {
                SelectedIndex = SelectedIndexToChange;
                if (SelectedIndexToChange == -1 && pendingRowChange)
                {
                    this.ApplySelectionChange();
                    pendingRowChange = false;
                    return;
                }
            }
            else
            {
                // With no stored target, the current index is assigned to itself. This adds the
                // current row to the selection set when it is missing, and a pending row change is
                // then reported and cleared.
                SelectedIndex = SelectedIndex;
                if (pendingRowChange)
                {
                    this.ApplySelectionChange();
                    pendingRowChange = false;
                }
            }
        }

        protected internal override bool canCreateSplits()
        {
            // This list always lets the base Frame create splits.
            return true;
        }

        /// <summary>
        /// Suppress methods set a flag the SelectedIndex setter reads. Each Begin must be followed
        /// by the matching End, otherwise row changes or SelectionChanging stay off for every later
        /// change.
        /// </summary>
        internal void BeginSuppressRowChange()
        {
            suppressRowChange = true;
        }

        internal void EndSuppressRowChange()
        {
            suppressRowChange = false;
        }

        internal void BeginSuppressSelection()
        {
            suppressSelection = true;
        }

        internal void EndSuppressSelection()
        {
            suppressSelection = false;
        }

        /// <summary>
        /// Unique keys for the Events list. Each add and remove accessor and its matching On method
        /// use the same key, so a wrong key pairing would lose handlers without any error.
        /// </summary>
        private static readonly object EventHeadClick = new object();
        private static readonly object EventFootClick = new object();
        private static readonly object EventColResize = new object();
        private static readonly object EventRowResize = new object();
        private static readonly object EventColMove = new object();
        private static readonly object EventColSelChange = new object();
        private static readonly object EventScroll = new object();
        private static readonly object EventRowChange = new object();
        private static readonly object EventRowColChange = new object();
        private static readonly object EventTopRowChange = new object();
        private static readonly object EventLeftColChange = new object();
        private static readonly object EventSelChange = new object();
        private static readonly object EventSplitChange = new object();
        private static readonly object EventSplitRemoved = new object();
        private static readonly object EventDataSourceChanged = new object();
        private static readonly object EventFetchRowStyle = new object();
        private static readonly object EventUnboundColFetch = new object();
        private static readonly object EventFetchCellStyle = new object();
        private static readonly object EventFormatText = new object();
        private static readonly object EventError = new object();
        private static readonly object EventOwnerDrawCell = new object();
        private static readonly object EventLayoutReady = new object();
        private static readonly object EventFetchScrollTips = new object();
        private static readonly object EventFetchCellTips = new object();
        private static readonly object EventAfterSort = new object();
        /// <summary>
        /// These three keys are internal, unlike the others, so code elsewhere in the assembly can
        /// use the member-changed and value-changed events.
        /// </summary>
        internal static readonly object DisplayMemberChangedKey = new object();
        internal static readonly object ValueMemberChangedKey = new object();
        internal static readonly object SelectedValueChangedKey = new object();
    }
}
