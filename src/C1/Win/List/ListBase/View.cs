/*
 * Holds the layout, styles, scroll position, selection tracking and mouse and keyboard state for
 * one pane of a list control hosted by a Frame, and paints that pane. RecalcLayout drives the
 * geometry: ComputeAreas splits clientRect into header, data and footer rectangles, LayoutColumns
 * assigns each column's OffsetX, ComputeRowsHeight gives each row state its Y, and
 * UpdateScrollBars sizes the bars from the totals. OnPaintView draws in layers from those
 * rectangles, and the hit tests map points back to rows and columns with the same arithmetic.
 * Mouse handlers move dragState through pending, active and finished phases, and keyboard moves
 * first record a target and raise a cancelable event before moving. The cached top, bottom, left
 * and right indexes are reset to -1 whenever a scroll offset changes and are rebuilt on the next
 * request.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using C1.Win.List.Util;
using C1.Win.List.Styles;

namespace C1.Win.List.ListBase
{
	/// <summary>
	/// Contains information about the basic layout and appearance of a view including its dimensions,
	/// style and any data static text
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class View : IDisposable
	{
		internal const int SplitBorderWidth = 3;
		/// <summary>
		/// The host Frame; every drawing surface, selection list, event and invalidation goes
		/// through it, and several helpers do nothing while it is null.
		/// </summary>
		internal Frame grid;
		private bool disposed;
		internal int level;
		internal C1DisplayColumnCollection displayColumns;
		internal C1DisplayColumnCollection secondaryColumns;
		/// <summary>
		/// clientRect is the pane's whole area; headerRect, dataRect and footerRect are carved out
		/// of it by ComputeAreas and hold client coordinates of the Frame.
		/// </summary>
		internal Rectangle clientRect;
		internal Rectangle headerRect;
		internal Rectangle dataRect;
		internal Rectangle footerRect;
		/// <summary>
		/// columnFooterHeight is also the height of the split header band reserved at the top when
		/// splitHeaderText is not empty.
		/// </summary>
		internal int columnHeaderHeight;
		internal int columnFooterHeight;
		internal bool showFooter;
		internal int footerRowHeight;
		internal bool marqueeVisible;
		internal Style defaultStyle;
		internal Style headingStyle;
		internal Style recordSelectorStyle;
		internal Style footerStyle;
		internal Style evenRowStyle;
		internal Style oddRowStyle;
		internal Style selectedStyle;
		internal Style currentStyle;
		internal Style alternateEvenStyle;
		internal Style alternateOddStyle;
		internal Style highlightStyle;
		internal Style rowStyle;
		private Border3DSide borderSides;
		internal bool alternatingRows;
		internal bool fetchRowStyles;
		internal bool showRecordSelectors;
		/// <summary>
		/// Current phase of a mouse gesture; HandleMouseMove and HandleMouseUp dispatch on it, so
		/// every drag path must return it to None when finished.
		/// </summary>
		internal DragState dragState;
		internal int moveFromColumn;
		internal int moveToColumn;
		/// <summary>
		/// Repeats auto scrolling while a drag is outside the pane; OnAutoScrollTimer stops it on
		/// each tick and AutoScroll restarts it if scrolling should continue.
		/// </summary>
		internal System.Timers.Timer autoScrollTimer;
		internal bool rowSizingPending;
		private bool allowHorizontalSplit;
		private bool allowVerticalSplit;
		internal bool resizeOnLayout;
		internal SizeModeEnum sizeMode;
		internal bool stretchLastColumn;
		/// <summary>
		/// A ColumnSelector, handed the grid's selected columns; SortByHeaderClick passes header
		/// clicks to it.
		/// </summary>
		internal ColumnSelector rowSelectTracker;
		/// <summary>
		/// A RowSelectionHandler over the grid's selected row indices; cleared together with the
		/// ColumnSelector when selection resets.
		/// </summary>
		internal RowSelectionHandler columnSelectTracker;
		internal bool previousAllowRowSelect;
		internal MoveImage moveIndicator;
		internal InsertionMarker columnDragImage;
		internal Region clipRegion;
		/// <summary>
		/// Row index of the first row in view, or -1 when it must be recomputed by GetTopRow.
		/// </summary>
		internal int topRowCache;
		/// <summary>
		/// Vertical scroll position in pixels of row content; row Y values are measured in the same
		/// space.
		/// </summary>
		internal int topRowOffset;
		internal int totalRowHeight;
		internal int currentColumn;
		/// <summary>
		/// Horizontal scroll position in pixels; subtracted from the OffsetX of scrollable columns
		/// but not from fixed ones.
		/// </summary>
		internal int leftColumnOffset;
		internal int totalColumnWidth;
		private SplitHoverTracker splitHoverTracker;
		internal VBar verticalScrollBar;
		internal HBar horizontalScrollBar;
		internal bool suppressEvents;
		internal bool editingValue;
		internal bool focusPending;
		internal bool readOnlyView;
		internal bool clearingColumns;
		internal bool autoScrolling;
		internal ButtonState mouseButtonState;
		internal ResizeTarget headerPressState;
		internal bool hasFocusOverride;
		internal bool headerHot;
		/// <summary>
		/// True after the parameterless constructor until ChangeFrame attaches a frame; while true,
		/// setting ClientRect does not rescale columns.
		/// </summary>
		bool m_serializing;
		/// <summary>
		/// Width of the fixed columns including dividers, set by ComputeRowsWidth; hit tests treat
		/// scrollable columns as starting this far right of dataRect.Left.
		/// </summary>
		internal int visibleColumnsWidth;
		/// <summary>
		/// Index of the first scrollable column shown next to the fixed columns, or -1 when
		/// GetFirstScrollableColumn must recompute it.
		/// </summary>
		internal int firstScrollableColumn;
		/// <summary>
		/// Pixel offset at which firstScrollableColumn starts; HandleHScroll advances it column by
		/// column when fixed columns are present.
		/// </summary>
		internal int nextColumnOffset;
		internal bool resizeStarted;
		internal bool headerClickedFlag;
		internal bool columnMovedFlag;
		internal bool allowRowSizingFlag;
		internal int savedRowIndex;
		/// <summary>
		/// sizableColumnsWidth and sizingDataWidth are captured by ComputeColumnWidths and used as
		/// the reference sizes when ApplyColumnResize rescales columns.
		/// </summary>
		private int sizableColumnsWidth;
		private int sizingDataWidth;
		internal bool layoutInProgress;
		/// <summary>
		/// One SplitState per data row, holding its Y, explicit Height, measured Level and
		/// visibility; the add-new row gets an extra entry.
		/// </summary>
		internal SplitStateCollection rows = new SplitStateCollection();
		internal string emptyCellText = string.Empty;
		internal string emptyRowText = string.Empty;
		internal bool showColumnHeaders = true;
		internal string splitHeaderText = string.Empty;
		internal MarqueeMode marqueeStyle = MarqueeMode.HighlightRow;
		private BorderStyle borderStyle = BorderStyle.Fixed3D;
		/// <summary>
		/// Besides the scroll bar width, this is the width of the record selector column returned
		/// by RecordSelectorWidth.
		/// </summary>
		internal int scrollBarWidth = SystemInformation.VerticalScrollBarWidth;
		internal int defaultScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
		internal int resizingColumn = -1;
		internal int resizingRow = -1;
		internal Point dragStartPoint = Point.Empty;
		internal Point lastMousePoint = Point.Empty;
		/// <summary>
		/// Cursor clip in force before a row or column resize began; ReleaseCursorClip puts it
		/// back.
		/// </summary>
		private Rectangle savedCursorClip = Rectangle.Empty;
		/// <summary>
		/// A 3 by 3 dead zone around the press point; a column move or range selection starts only
		/// after the pointer leaves it.
		/// </summary>
		internal Rectangle moveDragRect = Rectangle.Empty;
		internal RowSizingEnum rowSizingMode = RowSizingEnum.AllRows;
		internal bool allowColumnMove = true;
		/// <summary>
		/// Meaning depends on sizeMode: a number of columns for NumberOfColumns, a pixel width for
		/// Exact.
		/// </summary>
		internal int fixedSizeValue = 1;
		internal bool allowColumnSizing = true;
		internal bool allowColumnSelect = true;
		internal bool allowHeaderClick = true;
		internal bool allowRowSelectClick = true;
		internal ArrayList savedSelectedRows = new ArrayList();
		internal ArrayList savedSelectedColumns = new ArrayList();
		internal int currentRow = -1;
		internal int hotRow = -1;
		internal int bottomRowCache = -1;
		internal int leftColumnCache = -1;
		internal int rightColumnCache = -1;
		/// <summary>
		/// Views with equal listIndex scroll vertically together through SyncTopRows; listIndexCopy
		/// is the key used for the horizontal column link.
		/// </summary>
		internal int listIndex = 1;
		internal int listIndexCopy = 1;
		internal Point mouseLocation = Point.Empty;
		internal bool allowFocus = true;
		internal Size defaultImageSize = Size.Empty;
		/// <summary>
		/// Holds the column index of a pressed header or footer button, set in HandleMouseDown and
		/// cleared to -1 by ClearHeaderPress.
		/// </summary>
		internal int cachedRowIndex = -1;
		/// <summary>
		/// Only its Count is read: that many leading display columns are treated as fixed and do
		/// not scroll horizontally.
		/// </summary>
		internal ArrayList fixedColumns = new ArrayList();
		internal int lastFixedColumn = -1;
		internal bool scrollOffsetAdjusted = true;
		private int pressedRecordSelector = -1;
		private int hoverRow = -1;
		private int hoverColumn = -1;
		private int hotHeaderColumn = -1;
		private int hotFooterColumn = -1;
		/// <summary>
		/// Cell under the last mouse press, with X holding the column and Y the row; a later click
		/// is handled only if it lands on the same cell.
		/// </summary>
		internal Point mouseDownCell = Point.Empty;

		#region Constructors and Disposal
		/// <summary>
		/// Builds a frameless view whose styles belong to the view itself; scroll bars are created
		/// hidden but not added to any control, and no timer, trackers or rows exist until
		/// ChangeFrame attaches a frame and calls Clone.
		/// </summary>
		internal View()
		{
			this.splitHoverTracker = new SplitHoverTracker(this);

			this.defaultStyle = new Style(this);
			this.evenRowStyle = new Style(this);
			this.footerStyle = new Style(this);
			this.oddRowStyle = new Style(this);
			this.selectedStyle = new Style(this);
			this.currentStyle = new Style(this);
			this.alternateEvenStyle = new Style(this);
			this.alternateOddStyle = new Style(this);
			this.headingStyle = new Style(this);
			this.recordSelectorStyle = new Style(this);
			this.highlightStyle = new Style(this);

			this.CreateScrollBars();
			this.displayColumns = new C1DisplayColumnCollection(this);
			// Stays set until ChangeFrame, so ClientRect assignments made while the view is being
			// loaded do not rescale columns.
			m_serializing = true;
		}

		/// <summary>
		/// Builds a view on a frame: CreateStyles must run first because it reads the frame's
		/// styles, and Clone then needs the frame for the scroll bar controls, default images and
		/// selection lists.
		/// </summary>
		internal View(Frame control)
		{
			this.grid = control;

			this.splitHoverTracker = new SplitHoverTracker(this);

			this.CreateStyles();
			this.Clone();

			// Band heights are the font height plus 4 pixels, so a 13 pixel font gives a 17 pixel
			// header, footer row and column footer band.
			this.columnHeaderHeight = this.headingStyle.Font.Height + 4;
			this.footerRowHeight = this.footerStyle.Font.Height + 4;
			this.columnFooterHeight = this.headingStyle.Font.Height + 4;
			this.displayColumns = new C1DisplayColumnCollection(this);
		}

		// copy constructor
		internal View(View view)
		{
			// Copy constructor: every field is first reset to its declared default, then the
			// display settings, styles, columns and scroll bar styles of the source view are
			// copied onto the same frame.
			this.rows = new SplitStateCollection();
			this.emptyCellText = string.Empty;
			this.emptyRowText = string.Empty;
			this.showColumnHeaders = true;
			this.splitHeaderText = string.Empty;
			this.marqueeStyle = MarqueeMode.HighlightRow;
			this.borderStyle = BorderStyle.Fixed3D;
			this.scrollBarWidth = SystemInformation.VerticalScrollBarWidth;
			this.defaultScrollBarWidth = SystemInformation.VerticalScrollBarWidth;
			this.resizingColumn = -1;
			this.resizingRow = -1;
			this.dragStartPoint = Point.Empty;
			this.lastMousePoint = Point.Empty;
			this.savedCursorClip = Rectangle.Empty;
			this.moveDragRect = Rectangle.Empty;
			this.rowSizingMode = RowSizingEnum.AllRows;
			this.allowColumnMove = true;
			this.fixedSizeValue = 1;
			this.allowColumnSizing = true;
			this.allowColumnSelect = true;
			this.allowHeaderClick = true;
			this.allowRowSelectClick = true;
			this.savedSelectedRows = new ArrayList();
			this.savedSelectedColumns = new ArrayList();
			this.currentRow = -1;
			this.hotRow = -1;
			this.bottomRowCache = -1;
			this.leftColumnCache = -1;
			this.rightColumnCache = -1;
			this.listIndex = 1;
			this.listIndexCopy = 1;
			this.mouseLocation = Point.Empty;
			this.allowFocus = true;
			this.defaultImageSize = Size.Empty;
			this.cachedRowIndex = -1;
			this.fixedColumns = new ArrayList();
			this.lastFixedColumn = -1;
			this.scrollOffsetAdjusted = true;
			this.pressedRecordSelector = -1;
			this.hoverRow = -1;
			this.hoverColumn = -1;
			this.hotHeaderColumn = -1;
			this.hotFooterColumn = -1;
			this.mouseDownCell = Point.Empty;

			this.grid = view.grid;

			// Needs grid, which was assigned on the line before.
			LoadDefaultImageSize();
			this.splitHoverTracker = new SplitHoverTracker(this);

			// Each style is copied into a new Style object, and afterwards the even row and record
			// selector copies are reset.
			this.defaultStyle = new Style(view.defaultStyle);
			this.evenRowStyle = new Style(view.evenRowStyle);
			this.footerStyle = new Style(view.footerStyle);
			this.selectedStyle = new Style(view.selectedStyle);
			this.oddRowStyle = new Style(view.oddRowStyle);
			this.currentStyle = new Style(view.currentStyle);
			this.alternateEvenStyle = new Style(view.alternateEvenStyle);
			this.alternateOddStyle = new Style(view.alternateOddStyle);
			this.headingStyle = new Style(view.headingStyle);
			this.recordSelectorStyle = new Style(view.recordSelectorStyle);
			this.highlightStyle = new Style(view.highlightStyle);
			this.evenRowStyle.Reset();
			this.recordSelectorStyle.Reset();

			// Font changes on the row, footer and heading styles recompute band heights; Dispose
			// unsubscribes exactly these five handlers.
			this.evenRowStyle.StyleModified += new StyleChangedHandler(this.OnStyleFontChanged);
			this.footerStyle.StyleModified += new StyleChangedHandler(this.OnFooterStyleFontChanged);
			this.headingStyle.StyleModified += new StyleChangedHandler(this.OnStyleChanged);
			this.defaultStyle.StyleModified += new StyleChangedHandler(this.OnDefaultStyleChanged);
			this.recordSelectorStyle.StyleModified += new StyleChangedHandler(this.OnRecordSelectorStyleChanged);
		
			this.dataRect = view.dataRect;
			this.showColumnHeaders = view.showColumnHeaders;
			this.showFooter = view.showFooter;
			this.columnHeaderHeight = view.columnHeaderHeight;
			this.footerRowHeight = view.footerRowHeight;
			this.leftColumnCache = -1;
			this.scrollBarWidth = view.scrollBarWidth;
			this.showRecordSelectors = view.showRecordSelectors;
			this.rowSizingMode = view.rowSizingMode;
			this.allowHeaderClick = view.allowHeaderClick;
			this.allowColumnSizing = view.allowColumnSizing;
			this.allowColumnSelect = view.allowColumnSelect;
			this.allowHorizontalSplit = view.allowHorizontalSplit;
			this.allowVerticalSplit = view.allowVerticalSplit;
			this.stretchLastColumn = view.stretchLastColumn;
			this.fetchRowStyles = view.fetchRowStyles;
			this.currentRow = view.currentRow;
			this.topRowCache = view.topRowCache;
			this.currentColumn = view.currentColumn;
			this.borderStyle = view.BorderStyle;
			this.borderSides = view.borderSides;
			this.borderStyle = view.borderStyle;

			this.clientRect = view.clientRect;
			this.alternatingRows = view.alternatingRows;
			this.allowColumnMove = view.allowColumnMove;
			this.splitHeaderText = view.splitHeaderText;
			this.columnFooterHeight = view.columnFooterHeight;

			// The column collection is rebuilt from the source view's columns with this view as
			// owner.
			this.displayColumns = new C1DisplayColumnCollection(this, view.displayColumns);

			// Row states are created fresh for the frame's current row count, so per-row heights
			// and visibility are not carried over.
			this.ResetRows(this.grid.GetRowCount());

			// Called after grid is set, so the new bars are added to the frame's controls and then
			// take the source bars' sizes and styles.
			this.CreateScrollBars();

			this.verticalScrollBar.Width = view.verticalScrollBar.Width;
			this.verticalScrollBar.Style = view.verticalScrollBar.Style;
			this.horizontalScrollBar.Height = view.horizontalScrollBar.Height;
			this.horizontalScrollBar.Style = view.horizontalScrollBar.Style;

			// Assigns the same list object, so both views report the same fixed column count.
			this.fixedColumns = view.fixedColumns;

			// This copy uses a 100 ms auto scroll interval, where Clone uses 50 ms.
			this.autoScrollTimer = new System.Timers.Timer(100.0);
			this.autoScrollTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnAutoScrollTimer);

			rowSelectTracker = new ColumnSelector(this, this.grid.selectedColumns);
			columnSelectTracker = new RowSelectionHandler(this, this.grid.selectedIndices);

			this.listIndex = view.listIndex;
			this.listIndexCopy = view.listIndexCopy;

			this.emptyCellText = (string)view.emptyCellText.Clone();
		}

		#endregion

		#region IDisposable
		/// <summary>
		/// implements IDisposable interface
		/// </summary>
		/// <remarks>
		/// 	<para>Releases all resources.</para>
		/// </remarks>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Implements IDisposable interface
		/// </summary>
		/// <remarks>
		/// <para>Releases all resources.</para>
		/// </remarks>
		/// <param name="disposing">If false, only frees unmanaged resources</param>
		public virtual void Dispose(bool disposing)
		{
			// Runs its work only once; managed cleanup happens only when disposing is true, but
			// the disposed flag is set in both cases.
			if(!this.disposed) 
			{
				if(disposing) 
				{
					// free managed resources
					this.grid.Controls.Remove((Control)this.verticalScrollBar.InnerCtrl);
					this.grid.Controls.Remove((Control)this.horizontalScrollBar.InnerCtrl);
					((Control)this.verticalScrollBar.InnerCtrl).LocationChanged -= new EventHandler(this.OnVScrollLocationChanged);
					((Control)this.horizontalScrollBar.InnerCtrl).LocationChanged -= new EventHandler(this.OnHScrollLocationChanged);

					this.verticalScrollBar.Dispose(true);
					this.horizontalScrollBar.Dispose(true);

					// The timer is stopped before its handler is removed and it is disposed, so no
					// tick arrives during teardown; the null makes later timer checks skip it.
					this.autoScrollTimer.Stop();
					this.autoScrollTimer.Elapsed -= new System.Timers.ElapsedEventHandler(this.OnAutoScrollTimer);
					this.autoScrollTimer.Dispose();
					this.autoScrollTimer = null;

					this.evenRowStyle.StyleModified -= new StyleChangedHandler(this.OnStyleFontChanged);
					this.footerStyle.StyleModified -= new StyleChangedHandler(this.OnFooterStyleFontChanged);
					this.headingStyle.StyleModified -= new StyleChangedHandler(this.OnStyleChanged);
					this.defaultStyle.StyleModified -= new StyleChangedHandler(this.OnDefaultStyleChanged);
					this.recordSelectorStyle.StyleModified -= new StyleChangedHandler(this.OnRecordSelectorStyleChanged);
				
					// Each display column is disposed, then this view's styles are removed from
					// the frame's named style provider.
					foreach (C1DisplayColumn dc in this.displayColumns)
					{
						dc.Dispose();
					}
				
					this.grid._styles.RemoveStyleFromNamedStylesProvider(this.defaultStyle.Name);
					this.grid._styles.RemoveStyleFromNamedStylesProvider(this.headingStyle.Name);
					this.grid._styles.RemoveStyleFromNamedStylesProvider(this.recordSelectorStyle.Name);
					this.grid._styles.RemoveStyleFromNamedStylesProvider(this.footerStyle.Name);
					this.grid._styles.RemoveStyleFromNamedStylesProvider(this.evenRowStyle.Name);
					this.grid._styles.RemoveStyleFromNamedStylesProvider(this.oddRowStyle.Name);
					this.grid._styles.RemoveStyleFromNamedStylesProvider(this.selectedStyle.Name);
					this.grid._styles.RemoveStyleFromNamedStylesProvider(this.currentStyle.Name);
					this.grid._styles.RemoveStyleFromNamedStylesProvider(this.alternateEvenStyle.Name);
					this.grid._styles.RemoveStyleFromNamedStylesProvider(this.alternateOddStyle.Name);
					this.grid._styles.RemoveStyleFromNamedStylesProvider(this.highlightStyle.Name);
				}
				this.disposed = true;
			}
		}
		#endregion

		#region Internal
		/// <summary>
		/// Creates the frame-dependent parts: scroll bars if still missing, a new 50 ms auto scroll
		/// timer, the default image size, the two selection trackers and a row state list sized to
		/// RowCount.
		/// </summary>
		internal void Clone() 
		{
			this.CreateScrollBars();

			this.autoScrollTimer = new System.Timers.Timer(50.0);
			this.autoScrollTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.OnAutoScrollTimer);

			this.LoadDefaultImageSize();
			
			this.rowSelectTracker = new ColumnSelector(this, this.grid.selectedColumns);
			this.columnSelectTracker = new RowSelectionHandler(this, this.grid.selectedIndices);

			this.ResetRows(this.RowCount);
		}

		/// <summary>
		/// Moves the view onto frame: styles and columns are rebound first, then Clone builds the
		/// frame-dependent parts, the header, footer and record selector flags are taken from the
		/// frame, and band heights still at zero are filled from fonts.
		/// </summary>
		internal virtual void ChangeFrame(Frame frame)
		{
			grid = frame;

			defaultStyle.AttachFrame(frame);
			evenRowStyle.AttachFrame(frame);
			footerStyle.AttachFrame(frame);
			oddRowStyle.AttachFrame(frame);
			selectedStyle.AttachFrame(frame);
			currentStyle.AttachFrame(frame);
			alternateEvenStyle.AttachFrame(frame);
			alternateOddStyle.AttachFrame(frame);
			headingStyle.AttachFrame(frame);
			recordSelectorStyle.AttachFrame(frame);
			highlightStyle.AttachFrame(frame);

			foreach (C1DisplayColumn dc in this.displayColumns)
			{
				dc.Rebind(this);
			}

			this.Clone();

			showColumnHeaders = frame._columnHeaders;
			showFooter = frame._columnFooters;
			// Record selectors are shown only in CheckBox selection mode, where they hold the row
			// check boxes.
			showRecordSelectors = frame._selectionMode == SelectionModeEnum.CheckBox;

			if (this.columnHeaderHeight == 0) 
			{
				this.columnHeaderHeight = this.headingStyle.Font.Height + 4;
			}

			if (this.footerRowHeight == 0) 
			{
				this.footerRowHeight = this.footerStyle.Font.Height + 4;
			}

			if (this.columnFooterHeight == 0) 
			{
				this.columnFooterHeight = this.headingStyle.Font.Height + 4;
			}

			// EndInit from the parent.
			m_serializing = false;

			evenRowStyle.StyleModified += new StyleChangedHandler(this.OnStyleFontChanged);
			footerStyle.StyleModified += new StyleChangedHandler(this.OnFooterStyleFontChanged);
			headingStyle.StyleModified += new StyleChangedHandler(this.OnStyleChanged);
			defaultStyle.StyleModified += new StyleChangedHandler(this.OnDefaultStyleChanged);
			recordSelectorStyle.StyleModified += new StyleChangedHandler(this.OnRecordSelectorStyleChanged);

			// A width still equal to the system width captured at creation is refreshed from the
			// current system metric; a custom width is kept.
			if (this.scrollBarWidth == this.defaultScrollBarWidth)
				this.scrollBarWidth = SystemInformation.VerticalScrollBarWidth;
		}

		/// <summary>
		/// Returns string representation of this object.
		/// </summary>
		/// <returns>string</returns>
		public override string ToString()
		{
			string s = "";
			return s;
		}

		/// <summary>
		/// Returns the number of fixed columns.
		/// </summary>
		public int FixedCols()
		{
			// Number of leading display columns that stay in place during horizontal scrolling.
			return this.fixedColumns.Count;
		}
		#endregion

		#region Private
		/// <summary>
		/// Each view style derives from a frame style; the heading style derives from the view's
		/// even row style, which itself derives from the frame heading style, so heading changes
		/// made on the frame flow through both.
		/// </summary>
		private void CreateStyles()
		{
			this.defaultStyle = Style.CreateDerived(null,	this.grid._lineStyle);
			this.evenRowStyle = Style.CreateDerived(null,	this.grid._headingStyle);
			this.footerStyle = Style.CreateDerived(null,	this.grid._footStyle);
			this.oddRowStyle = Style.CreateDerived(null,	this.grid._lineStyle);
			this.selectedStyle = Style.CreateDerived(null,	this.grid._selStyle);
			this.currentStyle = Style.CreateDerived(null,	this.grid._highStyle);
			this.alternateEvenStyle = Style.CreateDerived(null,	this.grid._evenRowStyle);
			this.alternateOddStyle = Style.CreateDerived(null,	this.grid._oddRowStyle);
			this.headingStyle = Style.CreateDerived(null,	this.evenRowStyle);
			this.recordSelectorStyle = Style.CreateDerived(null,	this.grid._recordSelectorStyle);
			this.highlightStyle = Style.CreateDerived(null,	this.grid._lineStyle);
			this.headingStyle.HorizontalAlignment = AlignHorzEnum.Near;

			this.evenRowStyle.StyleModified += new StyleChangedHandler(this.OnStyleFontChanged);
			this.footerStyle.StyleModified += new StyleChangedHandler(this.OnFooterStyleFontChanged);
			this.headingStyle.StyleModified += new StyleChangedHandler(this.OnStyleChanged);
			this.defaultStyle.StyleModified += new StyleChangedHandler(this.OnDefaultStyleChanged);
			this.recordSelectorStyle.StyleModified += new StyleChangedHandler(this.OnRecordSelectorStyleChanged);
		}

		/// <summary>
		/// Each bar is created only when missing, hidden at first, with a LocationChanged handler
		/// that re-lays the bars if they end up outside the frame; the inner controls are added to
		/// the frame whenever one is present.
		/// </summary>
		private void CreateScrollBars() 
		{
			if(this.verticalScrollBar == null) 
			{
				this.verticalScrollBar = new VBar(this);
				this.verticalScrollBar.SetVisible(false);
				((Control)this.verticalScrollBar.InnerCtrl).LocationChanged += new EventHandler(this.OnVScrollLocationChanged);
			}

			if(this.horizontalScrollBar == null) 
			{
				this.horizontalScrollBar = new HBar(this);
				this.horizontalScrollBar.SetVisible(false);
				((Control)this.horizontalScrollBar.InnerCtrl).LocationChanged += new EventHandler(this.OnHScrollLocationChanged);
			}

			if(this.grid != null) 
			{
				this.grid.Controls.Add((Control)this.verticalScrollBar.InnerCtrl);
				this.grid.Controls.Add((Control)this.horizontalScrollBar.InnerCtrl);
			}
		}

		/// <summary>
		/// The size of the closed group image is kept as defaultImageSize.
		/// </summary>
		private void LoadDefaultImageSize() 
		{
			Bitmap tmp = (Bitmap)this.grid.DefaultImages[ImageKeys.GroupClosed];
			this.defaultImageSize = tmp.Size;
		}
		#endregion

#pragma warning disable 618
		#region Frame Methods
		// overridable factory method that returns the left start position to draw the columns
		protected virtual int getLeftStartPos()
		{
			// Base offset of the first column; LayoutColumns and ComputeRowsWidth start from it,
			// and a derived view can return a different start.
			return 0;
		}

		// return the width of fixed columns in the array
		internal int ComputeRowsWidth()
		{
			// Lays out only the fixed columns: each visible one gets OffsetX from the running
			// position, and their total width with dividers is stored in visibleColumnsWidth and
			// returned. For widths 50 and 70 with 1 pixel dividers the offsets are 0 and 51 and
			// the result is 122; firstScrollableColumn is then set to the fixed count, and with no
			// fixed columns 0 is returned and firstScrollableColumn is left as it was.
			this.visibleColumnsWidth = 0;

			int numfixcols = this.fixedColumns.Count;
			if (numfixcols <= 0) 
				return 0;

			int left = this.getLeftStartPos();

			for (int i = 0; i < numfixcols; i++) 
			{
				C1DisplayColumn dc = this.displayColumns[i]; 

				if ((dc != null) && dc.Visible) 
				{
					dc.OffsetX = left; 
					left += dc.Width + dc.ColumnDivider.Width; 
					this.visibleColumnsWidth += dc.Width + dc.ColumnDivider.Width;
				}
			}

			this.firstScrollableColumn = numfixcols;

			return this.visibleColumnsWidth;
		}

		// Returns the display width of all visible columns.
		internal int ComputeColumnsWidth()
		{
			// Sum of width plus divider for every visible column, without stretching of the last
			// column.
			int w = 0;
			int ncols = this.ColumnCount;

			for (int i = 0; i < ncols; i++) 
			{
				C1DisplayColumn dc = this.displayColumns[i];

				if ((dc != null) && dc.Visible) 
				{
					w += dc.Width + dc.ColumnDivider.Width;
				}
			}

			return w;
		}

		// Calculates the position at which each column is drawn.
		internal virtual void LayoutColumns()
		{
			// Assigns OffsetX to visible columns left to right and sums their widths into
			// totalColumnWidth, which becomes the horizontal scroll range. Widths 80 and 60 with 1
			// pixel dividers give offsets 0 and 81 and a total of 142. With fixed columns,
			// scrollable columns before firstScrollableColumn keep their previous offsets and are
			// not counted.
			int left = this.getLeftStartPos();
			this.totalColumnWidth = 0;

			int ncols = this.ColumnCount;
			for (int i = 0; i < ncols; i++) 
			{
				int nfixcols = this.fixedColumns.Count;
				C1DisplayColumn dc = this.displayColumns[i];

				if ((dc != null) && dc.Visible) 
				{ 
					if (nfixcols == 0) 
					{
						dc.OffsetX = left; 
						left += dc.Width + dc.ColumnDivider.Width;
						this.totalColumnWidth += dc.Width + dc.ColumnDivider.Width;
					} 
					else if ((i < nfixcols) || (i >= this.firstScrollableColumn)) 
					{
						dc.OffsetX = left; 
						left += dc.Width + dc.ColumnDivider.Width;
						this.totalColumnWidth += dc.Width + dc.ColumnDivider.Width;
					}
				}
			}
		}

		/// <summary>
		/// Gives each visible row its content Y and sums totalRowHeight. When the frame is not a
		/// C1ListBase, has a fixed item height, sizes all rows in CheckBox mode, or the row has an
		/// explicit height, GetRowHeight is used; otherwise the row height is measured from the
		/// font of the row's first visible column.
		/// </summary>
		internal void ComputeRowsHeight()
		{
			int totrowheight = 0;
			this.totalRowHeight = 0;

			// if there are no display rows in frame, do nothing.
			if (this.rows.Count == 0) 
				return;

			// Limits the loop to rows that have a state entry even if the frame reports more rows.
			int endRow = Math.Min(this.RowCount, this.rows.Count);
			int numCols = this.displayColumns.Count;

			for (int i = 0; i < endRow; i++) 
			{
				SplitState dr = this.rows[i]; 
				if ((dr != null) && dr.Visible) 
				{
					// Set the top position for this row.
					dr.Y = totrowheight;

					C1ListBase list = this.grid as C1ListBase;
					if ( (list == null) || (list.RowItemHeight > 0 || (list.SelectionMode == SelectionModeEnum.CheckBox && list.AllowRowSizing == RowSizingEnum.AllRows) || this.rows[i].Height > 0) ) 
					{
						int ht = this.GetRowHeight(i);
						totrowheight += ht;
						this.totalRowHeight += ht;
					} 
					else 
					{
						// The font of the first visible column determines the row height.
						int ht = 0;
						for (int colindex = 0; colindex < numCols; colindex++) 
						{
							if (this.displayColumns[colindex].Visible) 
							{
								System.Drawing.Font font = this.ComputeCellStyle(i, colindex, this.GetCellText(i, this.displayColumns[colindex]), false, false, false).Font;
								// The font size times 100 is the cache key within a font name, so
								// 9.75 points becomes 975.
								int fHeight = (int)(font.Size * 100);
								string fName = font.Name;

								Dictionary<int, int> dict;
								int height = 0;

								// Heights are cached per font name and size in a dictionary shared
								// through Frame, and are computed as the font height plus 2 the
								// first time a combination is seen.
								if (!Frame._fontRowHeights.TryGetValue(fName, out dict))
								{
									height = font.Height + 2;
									dict = new Dictionary<int, int> { { fHeight, height } };
									Frame._fontRowHeights.Add(fName, dict);
								}
								else if (!dict.TryGetValue(fHeight, out height))
								{
									height = font.Height + 2;
									Frame._fontRowHeights[fName].Add(fHeight, height);
								}

								// The measured height is stored in the row's Level, where
								// GetRowHeight picks it up; only the first visible column is
								// measured.
								this.rows[i].Level = ht = height;
								break;
							}
						}

						// add row height to totrowheight
						totrowheight += ht;
						this.totalRowHeight += ht;
					}
				}
			}
		}

		/// <summary>
		/// Records the data area width and the total width of visible sizable columns, then gives
		/// each such column its share as ScaleFactor: widths 100 and 300 give 0.25 and 0.75.
		/// </summary>
		internal void ComputeColumnWidths()
		{
			this.sizableColumnsWidth = 0;
			this.sizingDataWidth = this.dataRect.Width;
			for (int i=0; i<this.ColumnCount; i++) 
			{
				C1DisplayColumn dc = this.displayColumns[i];
				if ((dc != null) && dc.Visible && dc.AllowSizing) 
				{
					this.sizableColumnsWidth += dc.Width;
				}
			}
			for (int i=0; i<this.ColumnCount; i++) 
			{
				C1DisplayColumn dc = this.displayColumns[i];
				if ((dc != null) && dc.Visible && dc.AllowSizing) 
				{
					dc.ScaleFactor = (float)(dc.Width)/(float)(this.sizableColumnsWidth);
				}
			}
		}

		/// <summary>
		/// Rescales sizable columns to a new pane size, only when resizeOnLayout is set and the
		/// frame is initialized. Each new width is the available width divided by the width
		/// captured in ComputeColumnWidths, times the captured total and the column's share: with
		/// 400 captured, columns 100 and 300, and 600 now available, they become 150 and 450.
		/// </summary>
		internal void ApplyColumnResize(Rectangle oldSize, Rectangle newSize) 
		{
			if (!this.resizeOnLayout) 
				return;

			if (!this.grid._initialized)
				return;

			int wth = newSize.Width - this.RecordSelectorWidth;

			for (int i=0; i<this.ColumnCount; i++) 
			{
				C1DisplayColumn dc = this.displayColumns[i];
				if ((dc != null) && dc.Visible && dc.AllowSizing) 
				{
					int newWidth = (int)((float)(wth)/(float)(this.sizingDataWidth)*this.sizableColumnsWidth*dc.ScaleFactor);
					// A result below the column's MinWidth leaves that column's width unchanged.
					if (newWidth >= dc.MinWidth)
						dc.SetWidth(newWidth);
				}
			}
			this.InvalidateGrid();
		}

		private void DrawSplitHeader(PaintEventArgs e) 
		{
			// The split header is a band of columnFooterHeight at the top of the client area, the
			// same band computeRectAreas reserves, and is drawn only when it has text and lies in
			// the clip.
			if (this.splitHeaderText.Length == 0)
				return;

			Rectangle rcSpltTitle = this.ClientRect;
			rcSpltTitle.Height = this.columnFooterHeight;

			if (!e.ClipRectangle.IntersectsWith(rcSpltTitle))
				return;

			this.headingStyle.DrawText(e.Graphics, rcSpltTitle, this.splitHeaderText);
		}

		/// <summary>
		/// Returns the rectangle that the record selector should be drawn in.
		/// </summary>
		/// <param name="row">
		///		Row index to get rect. -1 gets the header area, -2 gets the footer area.
		///	</param>
		protected internal virtual Rectangle getRecordSelectorRect(int row) 
		{
			// Row 0 or greater gives that row's band in the data area, -1 the header band at the
			// top of headerRect, and any other negative the footer band. The rectangle is the
			// record selector column, at the left of clientRect or at its right edge in
			// right-to-left layout, and has zero width when selectors are hidden.
			Rectangle rc = this.headerRect;

			if (row >= 0) 
			{
				rc = this.dataRect;
				rc.Height = this.GetRowHeight(row);
				rc.Y = this.GetRowTop(row);
			}
			else if(row == -1)
			{
				rc.Height = this.columnHeaderHeight;
			}
			else 
			{
				rc.Height = this.footerRowHeight;
				rc.Y = this.footerRect.Top;
			}
			rc.X = this.clientRect.X;
			if (this.grid.RightToLeft == RightToLeft.Yes)
				rc.X = this.clientRect.Right - this.RecordSelectorWidth;
			rc.Width = this.RecordSelectorWidth;

			return rc;
		}

		// clip the drawing area around the record selectors
		internal void SetHeaderClip(PaintEventArgs e) 
		{
			// Replaces the clip with the record selector column spanning the data rows, so row
			// selectors cannot paint over headers or footers.
			Rectangle rc = this.dataRect;
			rc.X = this.clientRect.X;
			rc.Width = this.RecordSelectorWidth;
			if (this.grid.RightToLeft == RightToLeft.Yes)
				rc.X = this.clientRect.Right - this.RecordSelectorWidth;
			e.Graphics.SetClip(rc);
		}

		/// <summary>
		/// The custom image is used when set, otherwise the frame's default image for the same key.
		/// </summary>
		private Image GetSelectorImageB() 
		{
			Image i = (Image)this.grid._customImages[ImageKeys.RecordSelectorEdit];
			if (i == null)
				i = (Image)this.grid.DefaultImages[ImageKeys.RecordSelectorEdit];
			return i;
		}

		private Image GetSelectorImageA() 
		{
			Image i = (Image)this.grid._customImages[ImageKeys.RecordSelectorCurrent];
			if (i == null)
				i = (Image)this.grid.DefaultImages[ImageKeys.RecordSelectorCurrent];
			return i;
		}

		private Image GetSelectorImageC() 
		{
			Image i = (Image)this.grid._customImages[ImageKeys.RecordSelectorAddNew];
			if (i == null)
				i = (Image)this.grid.DefaultImages[ImageKeys.RecordSelectorAddNew];
			return i;
		}

		// Stretch the bottom filler graphic across the view window
		internal void DrawRowFooterArea(PaintEventArgs e) 
		{
			// Fills the record selector column below the last row with the custom filler image,
			// one default row height at a time, until the data area's bottom; with no rows it
			// starts at the top of the data area.
			Rectangle r;
			if (this.rows.Count > 0) 
			{
				int bottomRow = this.GetBottomRow();
				r = this.getRecordSelectorRect(bottomRow);
				r.Y = r.Bottom;
			} 
			else 
			{
				r = ClientRect;
				r.Y = this.dataRect.Top;
				r.Height = this.GridLinesHelper;
				r.Width = this.RecordSelectorWidth;
			}

			if (r.Bottom >= this.dataRect.Bottom)
				return;

			while (r.Top < this.dataRect.Bottom) 
			{
				Image i = (Image)this.grid._customImages[ImageKeys.RecordSelectorFiller];
				this.recordSelectorStyle.DrawImage(e.Graphics, r, i);
				r.Offset(0, this.GridLinesHelper);
			}
		}

		// Draw a record selector
		internal void DrawRecordSelector(Graphics g, int row, Rectangle rPaint) 
		{
			// Paints one record selector: fill with the selector back color, shrink by a pixel,
			// draw the cell base through the renderer or the style, then a check box. The header
			// selector (row -1) shows the select-all state; data rows show Checked when their
			// index is selected.
			Rectangle rr = this.getRecordSelectorRect(row);
		    if(!rPaint.IntersectsWith(rr))
				return;

			using (SolidBrush br = new SolidBrush(this.recordSelectorStyle.BackColor))
			{
				g.FillRectangle(br, rr);
			}

			rr.Inflate(-1, -1);

			// draw record selector
			if (rr.Width > 0 && rr.Height > 0) 
			{
				Style htcell = this.recordSelectorStyle.Clone2();
				bool anySelectedRows = false; 
				Point pos = new Point(Control.MousePosition.X, Control.MousePosition.Y);
				Point ptm = this.grid.PointToClient(pos);
				// The pressed look is used while the left button is held down over this selector.
				if (rr.Contains(ptm) && Control.MouseButtons == System.Windows.Forms.MouseButtons.Left) 
					anySelectedRows = true;

				if (this.grid.Renderer != null)
				{
					int nView = this.grid.splits.IndexOf(this);
					GridRenderer.CellType type = GridRenderer.CellType.RecordSelector;
					if (anySelectedRows) type = GridRenderer.CellType.RecordSelectorSelected;
					// The renderer reports which parts it drew, and the style draws only the
					// remaining background, border and content.
					DrawCellFlags flags = this.grid.DrawCellWithRenderer(g, rr, nView, row, -1, "", htcell, type);
					htcell.DrawText(g, rr, "", false, anySelectedRows, (DrawCellFlags.Background | DrawCellFlags.Border | DrawCellFlags.Content) & ~flags);
				}
				else
				htcell.DrawText(g, rr, "", false, anySelectedRows);

				ButtonState bs = ButtonState.Normal;
				if (row == -1) 
					bs = this.GetSelectAllState();
				else
					bs = this.IsRowSelected(row) ? ButtonState.Checked : ButtonState.Normal;
				
				ControlPaint.DrawCheckBox(g, rr, bs);
			}
		}

		// draw the row headers
		internal virtual void PaintRows(PaintEventArgs e) 
		{
			// Draws selectors for every row from the top to the bottom row in view, skipping
			// hidden rows; nothing is drawn without rows or visible columns.
			if (this.RowCount <= 0 || this.VisibleColumnCount <= 0)
				return;

			for (int i = this.GetTopRow(); i <= this.GetBottomRow(); i++) 
			{
				if (this.rows.Count > 0) 
				{
					if (!this.rows[i].Visible)
						continue;
				}
				this.DrawRecordSelector(e.Graphics, i, e.ClipRectangle);
			}
		}

		// draw the record selector header, footer and rows
		private void DrawRecordSelectors(PaintEventArgs e) 
		{
			// Paints the selector column: the header corner shows the select-all check box when
			// ShowHeaderCheckBox is set, otherwise the top-left corner image; the footer corner
			// gets the bottom-left image; then the row selectors and, when _emptyRows is set, the
			// filler area below them.
			int ncols = this.VisibleColumnCount; 
			if (this.showColumnHeaders && ncols > 0) 
			{
				Rectangle r = this.getRecordSelectorRect(-1);

				if (e.ClipRectangle.IntersectsWith(r)) 
				{
					if (grid.ShowHeaderCheckBox)
					{
						this.DrawRecordSelector(e.Graphics, -1, e.ClipRectangle);
					}
					else
					{
						Image tc = (Image)this.grid._customImages[ImageKeys.TopLeftCorner];

						// look for custom renderer
						if (grid.Renderer != null)
						{
							int nView = this.grid.splits.IndexOf(this);
					
							// render border only
							grid.DrawCellWithRenderer(e.Graphics, r, nView, -1, -1, "", recordSelectorStyle, GridRenderer.CellType.TopLeft);
					
							// render RecordSelector header image 
							recordSelectorStyle.DrawImage(e.Graphics, r, tc, DrawCellFlags.Content);
						}
						else
						recordSelectorStyle.DrawImage(e.Graphics, r, tc);
					}
				}
			}

			// rowfooter row
			if (this.showFooter && ncols > 0) 
			{
				Rectangle r = this.getRecordSelectorRect(-2);

				// Check for clipping
				if (e.ClipRectangle.IntersectsWith(r)) 
				{
					Image tc = (Image)this.grid._customImages[ImageKeys.BottomLeftCorner];
					
					// look for custom renderer
					if(grid.Renderer != null)
					{
						int nView = this.grid.splits.IndexOf(this);
						
						// render border only
						grid.DrawCellWithRenderer(e.Graphics, r, nView, -2, -1, "", recordSelectorStyle, GridRenderer.CellType.BottomLeft);
						
						recordSelectorStyle.DrawImage(e.Graphics, r, tc, DrawCellFlags.Content);
					} 
					else
					{
						// Without a renderer the footer corner gets a dark line above and below,
						// with the image drawn one pixel lower and shorter between them.
						Pen p = new Pen(SystemColors.ControlDark);
						e.Graphics.DrawLine(p, r.Left, r.Top, r.Right, r.Top);
						++r.Y;
						--r.Height;
						recordSelectorStyle.DrawImage(e.Graphics, r, tc);
						e.Graphics.DrawLine(p, r.Left, r.Bottom-1, r.Right, r.Bottom-1);
						p.Dispose();
					}
				}
			}

			// The clip is replaced here and stays on the selector column for the remaining
			// drawing; OnPaintView restores its saved clip afterwards.
			SetHeaderClip(e);
			this.PaintRows(e);

			if(this.grid._emptyRows && ncols > 0)
			{
				this.DrawRowFooterArea(e);
			}
		}

		/// <summary>
		/// Position of row in the frame's selected index list by linear search, or -1 when not
		/// selected.
		/// </summary>
		internal int RowIndexOf(int row)
		{
			int cnt = this.grid.selectedIndices.Count;
			if (cnt == 0) 
				return -1;

			int i = -1;
			for (int j=0; j<cnt; j++) 
			{
				if (row != (int)this.grid.selectedIndices[j])
					continue;

				i = j;
				break;
			}

			return i;		
		}

		internal bool IsRowSelected(int row)
		{
			return (RowIndexOf(row) >= 0);
		}

		/// <summary>
		/// Select-all check state: Normal with nothing selected, Checked when the selected count
		/// equals the row state count, otherwise Checked combined with Inactive for a partial
		/// selection.
		/// </summary>
		internal ButtonState GetSelectAllState()
		{
			if(this.grid.selectedIndices.Count == 0) 
				return ButtonState.Normal;

			if(this.grid.selectedIndices.Count == this.rows.Count) 
				return ButtonState.Checked;

			return ButtonState.Checked|ButtonState.Inactive;
		}

		// return the total width of the columns in pixels
		internal int GetLeftColumnWidth()
		{
			// Returns totalColumnWidth as set by LayoutColumns.
			return this.totalColumnWidth;
		}

		// returns the width of the column in pixels
		internal int GetColumnWidth(int col)
		{
			// Width plus divider; with stretchLastColumn, when all columns together are narrower
			// than the data area, the last visible column takes the rest, so a 500 pixel area with
			// 420 pixels of columns adds 80 to it.
			C1DisplayColumn dc = this.displayColumns[col];

			int w = dc.Width + dc.ColumnDivider.Width;

			if(this.stretchLastColumn) 
			{
				if ((this.totalColumnWidth < this.dataRect.Width) && col == this.GetLastVisibleCol(this.ColumnCount-1))
					w += (this.dataRect.Width - this.totalColumnWidth);
			}

			return w;
		}

		/// <summary>
		/// Gets the rectangle that the specified column header should be drawn in.
		/// </summary>
		/// <param name="col">Column to get column header rectangle.</param>
		/// <returns><see cref="Rectangle"/></returns>
		internal virtual Rectangle GetColumnRect(int col)
		{			
			// Header rectangle of a column, empty while headers are hidden. Scrollable columns are
			// shifted left by leftColumnOffset and fixed ones are not: with client left 0,
			// selectors 17, OffsetX 100 and offset 40 the header starts at 77. In right-to-left
			// layout the same distance is measured from the right edge.
			if(!this.showColumnHeaders)
				return Rectangle.Empty;

			Rectangle rc = this.headerRect;
			rc.Height = this.columnHeaderHeight;

			C1DisplayColumn dc = this.displayColumns[col];
			int lfixbuf = 0;
			if (col >= this.fixedColumns.Count)
				lfixbuf = this.leftColumnOffset;

			rc.Width = GetColumnWidth(col);
			if (this.grid.RightToLeft != RightToLeft.Yes)				
				rc.X = this.clientRect.Left + this.RecordSelectorWidth + dc.OffsetX - lfixbuf;
			else
				rc.X = this.clientRect.Right - this.RecordSelectorWidth - dc.OffsetX - rc.Width + lfixbuf;

			return rc;
		}

		/// <summary>
		/// Gets the rectangle that a column footer displays in.
		/// </summary>
		/// <param name="col">Column to fetch column footer rectangle.</param>
		/// <returns><see cref="Rectangle"/></returns>
		/// <remarks>
		/// Gets an empty rectangle if footers are not shown.
		/// </remarks>
		protected internal virtual Rectangle getColumnFooterRect(int col)
		{
			// Reuses GetColumnRect for the horizontal position by forcing showColumnHeaders on for
			// the call, then moves the rectangle into the footer band.
			if(!this.showFooter)
				return Rectangle.Empty;

			bool oldValue = this.showColumnHeaders;
			this.showColumnHeaders = true;
			Rectangle rcFooter = this.GetColumnRect(col);
			this.showColumnHeaders = oldValue;

			rcFooter.Y = this.footerRect.Top;
			rcFooter.Height = this.footerRowHeight;
			return rcFooter;
		}

		// draws the borders around the grid
		private void DrawBorders(PaintEventArgs e) 
		{
			// Nothing is drawn with no border sides or BorderStyle None; FixedSingle draws flat
			// and Fixed3D sunken. Each selected side pushes the rectangle 2 pixels outward so the
			// border sits around the client area.
			if (this.borderSides == (Border3DSide)0 || this.grid == null)
				return;

			Border3DStyle style3D = Border3DStyle.Sunken;
			switch(this.BorderStyle)
			{
				case BorderStyle.None:
					return;
				case BorderStyle.FixedSingle:
					style3D = Border3DStyle.Flat;
					break;
				case BorderStyle.Fixed3D:
					break;
			}

			Rectangle r = this.ClientRect;

			if((this.borderSides & Border3DSide.Left) != 0) 
			{
				r.X -= 2;
				r.Width += 2;
			}
			if((this.borderSides & Border3DSide.Right) != 0) 
			{
				r.Width += 2;
			}
			if((this.borderSides & Border3DSide.Top) != 0) 
			{
				r.Y -= 2;
				r.Height += 2;
			}
			if((this.borderSides & Border3DSide.Bottom) != 0) 
			{
				r.Height += 2;
			}

			ControlPaint.DrawBorder3D(e.Graphics, r, style3D, this.BorderSide);
		}

		/// <summary>
		/// Gets the style used to display the column caption.
		/// </summary>
		internal Style GetHeadingStyle(C1DisplayColumn column)
		{			
			// Returns a clone so per-paint changes such as sort images or border tweaks do not
			// change the column's own heading style.
			return column.HeadingStyle.Clone2();
		}

		// mirrors near/far alignment for right-to-left display of non-string data
		private AlignHorzEnum MirrorAlignment(AlignHorzEnum align, Type dataType)
		{
			// In right-to-left layout, Near and Far are swapped for columns whose data type is not
			// string; strings and other alignments keep their setting.
			AlignHorzEnum result = align;
			if (this.grid.RightToLeft == RightToLeft.Yes && dataType != typeof(string))
			{
				if (result == AlignHorzEnum.Near)
					result = AlignHorzEnum.Far;
				else if (result == AlignHorzEnum.Far)
					result = AlignHorzEnum.Near;
			}
			return result;
		}

		internal void DrawColumnHeader(Graphics g, int col, Rectangle rPaint)
		{
			// Builds a per-paint heading style: flat borders for a pressed header button, raised
			// ones while the popup flat style reports hover, no right border when the column has
			// no header divider, and no left border when the previous column has none.
			C1DisplayColumn dc = this.displayColumns[col];
			if (dc == null || !dc.Visible)
				return;

			Rectangle r = this.GetColumnRect(col);
			if (!rPaint.IntersectsWith(r))
				return;

			Style style = this.GetHeadingStyle(dc);
			if (this.headerPressState == ResizeTarget.HeaderButton && col == this.cachedRowIndex)
				style.Borders.BorderType = BorderTypeEnum.Flat;
			else if (this.grid._flatStyle == FlatModeEnum.Popup && this.splitHoverTracker.TryStartHover(DropDownMode.ColumnHeader, r, col, 0))
				style.Borders.BorderType = BorderTypeEnum.Raised;

			if (!dc.HeaderDivider)
				style.Borders.Right = 0;
			if (col != this.GetFirstVisibleColumn(0) && !this.displayColumns[col - 1].HeaderDivider)
				style.Borders.Left = 0;

			// sort indicator
			Bitmap sortImage = null;
			// The sort direction of the data column picks a sort arrow drawn to the right of the
			// caption.
			if (dc.dataColumn.sortDir == SortDirEnum.ASC)
				sortImage = (Bitmap)this.grid.DefaultImages[ImageKeys.SortAscending];
			else if (dc.dataColumn.sortDir == SortDirEnum.DESC)
				sortImage = (Bitmap)this.grid.DefaultImages[ImageKeys.SortDescending];

			if (sortImage != null)
			{
				style.ForegroundImage = sortImage;
				style.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.RightOfText;
			}

			if (this.grid.RightToLeft == RightToLeft.Yes)
				style.HorizontalAlignment = this.MirrorAlignment(style.HorizontalAlignment, dc.dataColumn.dataType);

			bool pressed = false;
			bool hot = false;
			Point pos = new Point(Control.MousePosition.X, Control.MousePosition.Y);
			Point ptm = this.grid.PointToClient(pos);
			Rectangle hotRect = r;
			// For scrollable columns the hot area starts at the fixed columns' width, so the part
			// of a column scrolled under fixed columns does not light up.
			if (this.fixedColumns.Count > 0 && col >= this.fixedColumns.Count)
				hotRect.Intersect(new Rectangle(this.visibleColumnsWidth, 0, 1000, 1000));

			// A header is hot only while the cursor is inside it and inside the painted area, and
			// never during a column move; with the left button down it is also pressed.
			if (hotRect.Contains(ptm) && rPaint.Contains(ptm) && this.columnDragImage == null)
			{
				hot = true;
				if (Control.MouseButtons == MouseButtons.Left)
					pressed = true;
			}

			if (this.grid.Renderer != null)
			{
				int nView = this.grid.splits.IndexOf(this);
				GridRenderer.CellType type = GridRenderer.CellType.ColumnHeader;
				if (hot) type = GridRenderer.CellType.ColumnHeaderHot;
				if (pressed) type = GridRenderer.CellType.ColumnHeaderSelected;
				// The renderer cell type escalates from normal to hot to pressed, and the style
				// draws whatever the renderer did not.
				DrawCellFlags flags = this.grid.DrawCellWithRenderer(g, r, nView, -1, col, dc.dataColumn.Caption, style, type);
				style.DrawText(g, r, dc.dataColumn.Caption, hot, pressed, this.headerRect, (DrawCellFlags.Background | DrawCellFlags.Border | DrawCellFlags.Content) & ~flags);
				return;
			}

			style.DrawText(g, r, dc.dataColumn.Caption, hot, pressed, this.headerRect);
		}

		internal void DrawColumnHeaders(PaintEventArgs e)
		{
			if (!this.showColumnHeaders)
				return;

			// Scrollable headers are drawn first and fixed headers last, so fixed columns cover
			// scrolled columns where they overlap.
			for (int i = this.GetFirstColumnIndex(); i <= this.GetLastColumnIndex(); i++)
				this.DrawColumnHeader(e.Graphics, i, e.ClipRectangle);

			if (this.fixedColumns.Count != 0)
			{
				for (int i = 0; i < this.fixedColumns.Count; i++)
					this.DrawColumnHeader(e.Graphics, i, e.ClipRectangle);
			}
		}

		/// <summary>
		/// Like a header but with the column's footer style and FooterText, and a shared pen line
		/// along the top and bottom of each footer cell.
		/// </summary>
		internal void DrawColumnFooter(PaintEventArgs e, int col, Pen pen)
		{
			C1DisplayColumn dc = this.displayColumns[col];
			if (dc == null || !dc.Visible)
				return;

			Rectangle r = this.getColumnFooterRect(col);
			if (!e.ClipRectangle.IntersectsWith(r))
				return;

			Style style = dc.FooterStyle.Clone2();
			if (this.headerPressState == ResizeTarget.FooterButton && col == this.cachedRowIndex)
				style.Borders.BorderType = BorderTypeEnum.Flat;
			else if (this.grid._flatStyle == FlatModeEnum.Popup && this.splitHoverTracker.TryStartHover(DropDownMode.ColumnFooter, r, col, 0))
				style.Borders.BorderType = BorderTypeEnum.Raised;

			if (!dc.FooterDivider)
				style.Borders.Right = 0;
			if (col != this.GetFirstVisibleCol(0) && !this.displayColumns[col - 1].FooterDivider)
				style.Borders.Left = 0;

			if (this.grid.RightToLeft == RightToLeft.Yes)
				style.HorizontalAlignment = this.MirrorAlignment(style.HorizontalAlignment, dc.dataColumn.dataType);

			style.DrawText(e.Graphics, r, dc.dataColumn.FooterText);
			e.Graphics.DrawLine(pen, r.Left, r.Top, r.Right, r.Top);
			e.Graphics.DrawLine(pen, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
		}

		internal void DrawColumnFooters(PaintEventArgs e)
		{
			if (!this.showFooter)
				return;

			// One pen serves every footer cell and is disposed after the scrollable and fixed
			// passes.
			Pen p = new Pen(SystemColors.ControlDark);
			for (int i = this.GetFirstColumnIndex(); i <= this.GetLastColumnIndex(); i++)
				this.DrawColumnFooter(e, i, p);
			for (int i = 0; i < this.fixedColumns.Count; i++)
				this.DrawColumnFooter(e, i, p);
			p.Dispose();
		}

		internal int GetFixedWidth(int col)
		{
			return 0;
		}

		// returns the top position of a row in client coordinates
		internal int GetRowTop(int row)
		{
			// Client Y of a row: data area top plus the row's content Y minus the vertical scroll
			// offset, so top 20, Y 150 and offset 100 give 70; 0 for rows out of range.
			if (this.rows.Count == 0 || row < 0 || row > this.RowCount - 1)
				return 0;

			return this.dataRect.Top + this.rows[row].Y - this.topRowOffset;
		}

		// returns the height of a row, including grid lines
		internal int GetRowHeight(int row)
		{
			// Row height including the grid line. The default is the frame row height plus line
			// width, for example 16 plus 1 gives 17. For list frames a measured Level replaces it
			// unless item height is fixed or CheckBox mode sizes all rows, and a visible row's
			// explicit Height overrides both, so 30 gives 31.
			if (row < 0 || row > this.rows.Count - 1)
				return 0;

			int height = this.GridLinesHelper;
			C1ListBase list = this.grid as C1ListBase;
			if (list == null)
			{
				if (this.rows[row].Height > 0 && this.rows[row].Visible)
					height = this.rows[row].Height + GridLines.Width;
				return height;
			}

			if (!(list.SelectionMode == SelectionModeEnum.CheckBox && list.AllowRowSizing == RowSizingEnum.AllRows) && list.RowItemHeight == 0 && this.rows[row].Level > 0)
				height = this.rows[row].Level + GridLines.Width;

			if (this.rows[row].Height > 0 && this.rows[row].Visible)
				height = this.rows[row].Height + GridLines.Width;

			return height;
		}

		/// <summary>
		/// Cell rectangle that always subtracts leftColumnOffset, fixed column or not, and uses the
		/// bare column width.
		/// </summary>
		private Rectangle GetUnscrolledCellRect(int row, int col)
		{
			Rectangle rc = this.headerRect;
			rc.Y = this.GetRowTop(row);
			rc.Height = this.GetRowHeight(row);
			C1DisplayColumn dc = this.displayColumns[col];
			if (this.grid.RightToLeft != RightToLeft.Yes)
				rc.X = this.clientRect.Left + this.RecordSelectorWidth + dc.OffsetX - this.leftColumnOffset;
			else
				rc.X = this.clientRect.Right - this.RecordSelectorWidth - dc.OffsetX - rc.Width + this.leftColumnOffset;
			rc.Width = dc.Width;
			return rc;
		}

		/// <summary>
		/// Returns the rectangle a cell's contents are drawn into.
		/// </summary>
		internal System.Drawing.Rectangle GetCellRect(int row, int col)
		{   
			// The drawable cell area, which is the bounds without divider and grid line.
			return this.GetCellInnerRect(row, col);
		}

		// determine the width of all the display buttons in a cell
		internal int GetScrollBarOffset(int row, int col, bool du, bool vv, bool ho)
		{
			// Button width reserved in a cell: the system scroll bar width when du is set and
			// either of the other flags is, otherwise 0.
			int tm = 0;
			if (du && (vv | ho))
				tm = SystemInformation.VerticalScrollBarWidth;

			return tm;
		}

		/// <summary>
		/// Editor rectangle: the current cell inside its style's insets, narrowed by the button
		/// width when the column's Grouped flag reserves a button, matching what renderInnerCell
		/// draws.
		/// </summary>
		protected virtual System.Drawing.Rectangle getEditRect(Style style)
		{
			C1DisplayColumn dc = this.displayColumns[this.currentColumn];
			Rectangle rcCell = this.GetCellRect(this.currentRow, this.currentColumn);
			rcCell = style.GetInnerBounds(rcCell);
			rcCell.Width -= this.GetScrollBarOffset(this.currentRow, this.currentColumn, dc.Grouped, dc.Sorted, true);

			return rcCell;
		}

		internal System.Drawing.Rectangle GetEditCellRect()
		{
			C1DisplayColumn dc = this.displayColumns[this.currentColumn];
			Style istyle = this.ComputeCellStyle(this.currentRow, this.currentColumn, this.GetCellText(currentRow, dc));
			return getEditRect(istyle);
		}

		/// <summary>
		/// Returns the cell rectangle without its grid lines.
		/// </summary>
		internal System.Drawing.Rectangle GetCellInnerRect(int row, int col)
		{
			// Removes the column divider from the width and the grid line from the height so lines
			// are not painted over.
			System.Drawing.Rectangle rc = GetCellBounds(row, col);
			C1DisplayColumn dc = this.displayColumns[col];
			rc.Width -= dc.ColumnDivider.Width;
			rc.Height -= GridLines.Width;
			return rc;
		}

		internal virtual System.Drawing.Rectangle GetEditBounds(int row, int col) 
		{
			return GetCellBounds(row, col);
		}

		///<summary>
		///Builds the <see cref="Rectangle"/> that a data cell should be drawn into.
		///</summary> 
		internal virtual System.Drawing.Rectangle GetCellBounds(int row, int col)
		{
			// Full cell rectangle including divider and grid line: row band from GetRowTop and
			// GetRowHeight, horizontal placement like GetColumnRect, but independent of whether
			// headers are shown. A missing column gives an empty rectangle.
			System.Drawing.Rectangle rcRow = headerRect;
			rcRow.Y = this.GetRowTop(row);
			rcRow.Height = this.GetRowHeight(row);
			C1DisplayColumn dc	  = this.displayColumns[col];
			if (dc == null)
				return System.Drawing.Rectangle.Empty;

			int scLeft = 0;
			if (col >= this.fixedColumns.Count)
				scLeft = this.leftColumnOffset;
			rcRow.Width = this.GetColumnWidth(col);
			if (this.grid.RightToLeft != RightToLeft.Yes)
				rcRow.X = this.clientRect.Left+this.RecordSelectorWidth+dc.OffsetX-scLeft;
			else
				rcRow.X = this.clientRect.Right-this.RecordSelectorWidth-dc.OffsetX-rcRow.Width+scLeft;

			return rcRow;
		}

		internal virtual int GetColumnDisplayOffset(C1DisplayColumn col)
		{
			return 0;
		}

		/// <summary>
		/// Build the input rectangle to be used near a cell coordinate position.
		/// </summary>
		internal System.Drawing.Rectangle GetCellTextRect(int r, int col)
		{
			// Cell area shrunk by the insets of the cell's computed style.
			System.Drawing.Rectangle rcCell = this.GetCellRect(r, col);
			Style getCellInsets = this.GetCellStyle(r, displayColumns[col]);
			return getCellInsets.GetInnerBounds(rcCell);
		}

		// draws the focus marquee around the current cell or row
		protected virtual void drawMarquee(PaintEventArgs e)
		{
			// Draws the focus marquee only when the marquee is flagged visible, the frame has
			// focus, this view is the splitter's active view and columns exist; the current cell
			// rectangle is cut to the data area.
			if (!this.marqueeVisible || !this.IsGridFocused || (object)this.grid._splitter.ActiveView != (object)this || this.ColumnCount <= 0)
				return;

			Rectangle r = this.GetCellRect(this.currentRow, this.currentColumn);
			C1DisplayColumn dc = this.displayColumns[this.currentColumn];
			if (!dc.Visible)
				return;

			if (dc.Summarized)
				r.Inflate(-1, -1);

			r.Intersect(this.dataRect);

			MarqueeMode mode = this.marqueeStyle;
			// A toggle column, one showing check boxes, radio buttons or cycling values, turns
			// this marquee style into a dotted cell border.
			if (mode == MarqueeMode.g && this.IsToggleColumn())
				mode = MarqueeMode.DottedCellBorder;

			switch (mode)
			{
				case MarqueeMode.DottedCellBorder:
					ControlPaint.DrawFocusRectangle(e.Graphics, r);
					break;

				case MarqueeMode.DottedRowBorder:
				{
					// The dotted row border spans from the data area's left edge to the right edge
					// of the last shown scrollable column.
					Rectangle last = this.GetCellRect(this.currentRow, this.GetLastColumnIndex());
					r.X = this.dataRect.X;
					r.Width = last.Right - this.dataRect.Left;
					ControlPaint.DrawFocusRectangle(e.Graphics, r);
					break;
				}

				case MarqueeMode.HighlightRowRaiseCell:
				{
					// Draws the left and top edges in the cell's fore color and the right and
					// bottom edges in black, so the current cell looks raised.
					Pen dark = new Pen(Color.Black, 1f);
					Pen light = new Pen(this.GetCellStyle(this.currentRow, this.displayColumns[this.currentColumn]).ForeColor, 1f);
					e.Graphics.DrawLine(light, r.Left, r.Bottom, r.Left, r.Top);
					e.Graphics.DrawLine(light, r.Left, r.Top, r.Right, r.Top);
					e.Graphics.DrawLine(dark, r.Right, r.Top, r.Right, r.Bottom);
					e.Graphics.DrawLine(dark, r.Right, r.Bottom, r.Left, r.Bottom);
					dark.Dispose();
					light.Dispose();
					break;
				}

				case MarqueeMode.SolidCellBorder:
				{
					Pen p = new Pen(Color.Black, 1f);
					// Shrinking by one pixel keeps DrawRectangle's right and bottom edges inside
					// the cell.
					r.Width--;
					r.Height--;
					e.Graphics.DrawRectangle(p, r);
					p.Dispose();
					break;
				}
			}
		}

		// draws the corner between the scroll bars and the split boxes
		private void DrawSplitBoxes(PaintEventArgs e)
		{
			// When both bars show, the square where they meet is filled; split boxes get a raised
			// 3D look when splitting is allowed and their bar is visible.
			if (this.horizontalScrollBar.Visible && this.verticalScrollBar.Visible)
			{
				Rectangle rc = this.clientRect;
				rc.Width = this.verticalScrollBar.Width;
				rc.Height = this.horizontalScrollBar.Height;
				rc.Y = this.clientRect.Bottom - rc.Height;
				if (this.grid.RightToLeft != RightToLeft.Yes)
					rc.X = this.clientRect.Right - rc.Width;
				else
					rc.X = this.clientRect.X;

				Brush br = SystemBrushes.ScrollBar;
				if (IsSystemThemed)
					br = SystemBrushes.Control;
				e.Graphics.FillRectangle(br, rc);
			}

			if (this.AllowVerticalSplit && this.verticalScrollBar.Visible)
			{
				e.Graphics.FillRectangle(SystemBrushes.Control, this.VerticalSplitBoxRect);
				ControlPaint.DrawBorder3D(e.Graphics, this.VerticalSplitBoxRect, Border3DStyle.Raised);
			}

			if (this.AllowHorizontalSplit && this.horizontalScrollBar.Visible)
			{
				e.Graphics.FillRectangle(SystemBrushes.Control, this.HorizontalSplitBoxRect);
				ControlPaint.DrawBorder3D(e.Graphics, this.HorizontalSplitBoxRect, Border3DStyle.Raised);
			}
		}

		protected virtual void drawCellLines(PaintEventArgs e, Rectangle r, C1DisplayColumn column)
		{
			// Shrinks by a pixel so grid lines and dividers land on the cell's last row and column
			// of pixels.
			r.Height--;
			r.Width--;
			GridLines.Draw(e.Graphics, r);
			column.ColumnDivider.Draw(e.Graphics, r, this.grid.RightToLeft == RightToLeft.Yes);
		}

		internal Style GetCellStyle(int row, C1DisplayColumn col)
		{
			return this.GetCellStyleFor(row, col, false);
		}

		/// <summary>
		/// Computes the style only for a column of this view and a row within the row states,
		/// otherwise returns a copy of the default style.
		/// </summary>
		internal Style GetCellStyleFor(int row, C1DisplayColumn col, bool forInc) 
		{
			Style icell = null;
			int colndex = this.displayColumns.IndexOf(col);
			if (colndex >= 0 && row < this.rows.Count)
				icell = this.ComputeCellStyle(row, colndex, this.GetCellText(row, col).ToString(), forInc, false, true);

			// get a style
			if(icell == null)
				icell = this.defaultStyle.Clone2();

			return icell;
		}

		internal virtual Style ComputeCellStyle(int row, int colIndex, string val) 
		{
			return this.ComputeCellStyle(row, colIndex, val, false, false, true);
		}

		/// <summary>
		/// Layers the cell style, each step overriding earlier ones: default, alternating even or
		/// odd, column style, fetched row style, selection or current or hot look, matching
		/// conditional style, then the FetchCellStyle event. Row 3 with alternatingRows takes
		/// alternateOddStyle. The flags built on the way describe the cell to conditions and the
		/// event.
		/// </summary>
		internal virtual Style ComputeCellStyle(int row, int colIndex, string val, bool forInc, bool useDefaultStyle = false, bool append = true) 
		{
			bool isHotRow = (row == this.hotRow);
			bool isCurrentRow = (row == this.currentRow);
			bool isCurrentCell = (colIndex == this.currentColumn);

			CellStyleFlag sf = CellStyleFlag.NormalCell;
			Style icell = this.defaultStyle.Clone2();
			C1DisplayColumn c = this.displayColumns[colIndex];

			if(this.alternatingRows) 
			{
				if(row % 2 == 0)
					icell.CopyInheritedAttributes(this.alternateEvenStyle, false);
				else 
					icell.CopyInheritedAttributes(this.alternateOddStyle, false);
			}

			icell.CopyInheritedAttributes(c.Style, true);

			if(this.fetchRowStyles && append) 
				icell.CopyInheritedAttributes(this.rowStyle, true);

			bool isSelected = false;

			bool selrows = false;

			if(!forInc)
			{
				// In intersect mode a cell is selected only when both its row and its column are
				// selected; otherwise either suffices.
				if(this.grid.selectedIndices.IndexOf(row) != -1)
					selrows = true;

                if (this.grid._intersectSelection) {
                    if(c.dataColumn.mb_Selected && selrows) 
					{
                        isSelected = true;
                    }
                }
                else {
                    if(c.dataColumn.mb_Selected || selrows) 
					{
                        isSelected = true;
                    }
                }

			}

			// True for marquee styles that highlight the whole current row.
			bool cstate = this.marqueeStyle == MarqueeMode.HighlightRow || this.marqueeStyle == MarqueeMode.HighlightRowRaiseCell;

            // This second check runs even with forInc; then selrows stays false, so only a
            // selected column can mark the cell selected, and only outside intersect mode.
            if(this.grid._intersectSelection) 
			{
                if(c.dataColumn.mb_Selected && selrows) 
				{
                    isSelected = true;
                }
            }
            else {
                if(c.dataColumn.mb_Selected || selrows) 
				{
                    isSelected = true;
                }
            }

			// When _isComboList is set, any row selection removes the current-row look so only the
			// selection shows.
			if(this.grid._isComboList) 
			{
				// multiple selection of disabled items is allowed,
				// we have to handle the highlighting ourselves
				if(this.grid.selectedIndices.Count > 0)
					isCurrentRow = false;

				// In a combo list any existing selection removes the current-row look;
				// selectedStyle then marks the current row or cell under a highlighting marquee or
				// a selected column, and currentStyle marks selected rows.
				if (isCurrentRow && (cstate || (this.marqueeStyle == MarqueeMode.HighlightCell && isCurrentCell)) || c.dataColumn.mb_Selected) 
				{
					icell.CopyInheritedAttributes(this.selectedStyle, false);
				} 
				else if (selrows) 
				{
					icell.CopyInheritedAttributes(this.currentStyle, false);
				}
			}				
			else if(isCurrentRow && this.grid._selectionMode == SelectionModeEnum.CheckBox) 
			{
				icell.CopyInheritedAttributes(this.currentStyle, false);
			}			
			else if(isHotRow && this.grid._hotTracking && this.grid._selectionMode != SelectionModeEnum.CheckBox)
			{
				icell.CopyInheritedAttributes(this.currentStyle, false);
			}
			else if (isSelected) 
			{
				icell.CopyInheritedAttributes(this.selectedStyle, false);
			}

			if (selrows)
				sf |= CellStyleFlag.SelectedRow;

			if(isCurrentRow) 
			{
				if (cstate) 
				{
					sf |= CellStyleFlag.MarqueeRow;
				}

				if (isCurrentCell) 
				{
					sf |= CellStyleFlag.CurrentCell;
				}
			}

			// Conditional styles of the column are matched against the flags and the cell text,
			// and the first match is layered on.
			if ((c.Style).HasCondition()) 
			{
				Style t = null;

				if ((c.Style).FindCondition(out t, sf, val))
					icell.CopyInheritedAttributes(t, false);
			}

			// The event receives the live style object, so handlers change what is drawn; it runs
			// only for columns with FetchStyle set.
			if (c.FetchStyle && append)
			{
				int viewIndex = this.grid.splits.IndexOf(this);
				FetchCellStyleEventArgs e = new FetchCellStyleEventArgs(sf, viewIndex, row, colIndex, icell);
				this.grid.RaiseFetchCellStyle(e);
			}

			return icell;
		}

		/// <summary>
		/// Draws an in-cell button when a button is requested and it is always shown or the cell is
		/// active. With buttonText the whole cell is a push button; otherwise a drop-down button
		/// takes a scroll bar width at the right and r is narrowed for the text. Returns false, so
		/// DrawCell still draws the text.
		/// </summary>
		protected virtual bool renderInnerCell(Graphics g, Style style, ref Rectangle r, int col, int row, string val, bool button, bool buttonText, bool buttonAlways, bool activecell, Image buttonPicture) 
		{
			// if a button is to be displayed in the cell, draw it
			if((button || buttonText) && ((buttonAlways) || (activecell))) 
			{
				// draw any internal part borders
				style.Borders.Draw(g, r);
				// adjust and draw the image
				r = style.GetInnerBounds(r);

				if (buttonText)
				{

					bool isFlatButton = false, isButtonBorder = false;

					// The active cell looks pressed while a mouse button is held on it; the flat
					// style is always flat, and popup style is flat unless hovered.
					if (activecell && this.mouseButtonState != ButtonState.Normal) 
					{
						isButtonBorder = isFlatButton = true;
					} 
					else if (this.grid._flatStyle == FlatModeEnum.Flat) 
					{
						isFlatButton = true;
					} 
					else if (this.grid._flatStyle == FlatModeEnum.Popup) 
					{
						isButtonBorder = isFlatButton = !splitHoverTracker.TryStartHover(DropDownMode.CellButton, r, col, row);
					}

                    // With system theming, the text is drawn first and a themed push button is
                    // painted over the inner area grown by a pixel, pressed or hot depending on
                    // the state and cursor position.
                    if (IsSystemThemed) {
						style.Data.g(C1.Win.List.Styles.AttributeFlags.Opaque, false);
						style.DrawPlainText(g, r, val);

						Rectangle margin = style.GetInnerBounds(r);

						AppearanceState state = AppearanceState.Normal;

						if (isButtonBorder & isFlatButton)
						{ 
							state = AppearanceState.Pressed;
						}
						else
						{
							Point pos = new Point(Control.MousePosition.X, Control.MousePosition.Y);
							Point ptm = this.grid.PointToClient(pos);
							Rectangle rc = margin;
							rc.Inflate(-1, -1);
							if (rc.Contains(ptm)) 
								state = AppearanceState.Hot;

						}

						style.Borders.Draw(g, r);
						margin.Inflate(1, 1);

						this.grid.ThemeRenderer.DrawPushButton(g, margin, state);
					} 
					else 
					{
						// Without theming, the button is a raised or flat border on control
						// colored background, and a pressed button shifts its content 2 pixels
						// down and right.
						if (isFlatButton)
							style.Borders.BorderType = BorderTypeEnum.Flat;
						else
							style.Borders.BorderType = BorderTypeEnum.Raised;

						style.BackColor = SystemColors.Control;

						style.Borders.Draw(g, r);

						if (isFlatButton & isButtonBorder)
						{
							r.X     += 2;
							r.Width -= 2;
							r.Y     += 2;
							r.Height-= 2;
						}
						r = style.GetInnerBounds(r);
					}
				}
				else 
				{
					// the button sits at the right of the cell
					Rectangle pushRect = r;
					// For a 120 pixel cell and a 17 pixel scroll bar width the text keeps 103
					// pixels and the button starts at pixel 103.
					pushRect.Width = SystemInformation.VerticalScrollBarWidth;
					r.Width -= SystemInformation.VerticalScrollBarWidth;
					pushRect.X = r.Right;

					ButtonState pbs = ButtonState.Normal;

					// The active cell shows the real mouse button state; other cells look flat
					// under the flat style and under popup style unless hovered.
					if (activecell)
					{
						pbs = this.mouseButtonState;
					}
					else if (this.grid._flatStyle == FlatModeEnum.Flat)
					{
						pbs = ButtonState.Flat;
					}
					else if (this.grid._flatStyle == FlatModeEnum.Popup)
					{
						pbs = this.splitHoverTracker.TryStartHover(DropDownMode.CellButton, pushRect, col, row) ? ButtonState.Normal : ButtonState.Flat;
					}

					// A custom picture is drawn 2 pixels inside the button area with a raised
					// border, flat when pressed.
					if (buttonPicture != null) 
					{
						// Draw user's picture
						pushRect.Inflate(-2, -2);
                        g.DrawImage(buttonPicture, pushRect);

						// draw raised button, flat if pressed
						Border3DStyle raised = (pbs == ButtonState.Normal) ? Border3DStyle.Raised : Border3DStyle.Flat;

						raised |= Border3DStyle.Adjust;

						ControlPaint.DrawBorder3D(g, pushRect, raised);
					} 
                    else if (IsSystemThemed) {
						AppearanceState state = AppearanceState.Normal;

						if (pbs != ButtonState.Normal) 
						{ 
							state = AppearanceState.Pressed;
						}
						else
						{
							Point pos = new Point(Control.MousePosition.X, Control.MousePosition.Y);
							Point ptm = this.grid.PointToClient(pos);
							Rectangle rc = new Rectangle(pushRect.Left+1, pushRect.Top+1, pushRect.Width - 2, pushRect.Height - 2);

							if (rc.Contains(ptm)) 
								state = AppearanceState.Hot;

						}

						this.grid.ThemeRenderer.DrawDropDownButton(g, pushRect, state);

					} 
					else 
					{

						ControlPaint.DrawComboButton(g, pushRect, pbs);
					}
				}
			}
			return false;
		}

		// Given the Data Row and Data Col, paint the specified cell.
		internal void DrawCell(Graphics g, Style style, Rectangle r, int row, int col, string val) 
		{
			// Paints one cell: the renderer, when set, draws first with the cell type set to
			// highlight or cursor, then borders, in-cell button and text are drawn for whatever it
			// did not draw.
			bool hc = this.IsCurrentCell(row, col);
			bool gt = this.IsHighlighted(row, col);

			C1.Win.List.Styles.DrawCellFlags flags = C1.Win.List.Styles.DrawCellFlags.None;
			if (this.grid.Renderer != null)
			{
				int nView = this.grid.splits.IndexOf(this);
				GridRenderer.CellType type = GridRenderer.CellType.Normal;
				if (gt) type = GridRenderer.CellType.Highlight;
				if (hc) type = GridRenderer.CellType.Cursor;
				flags = this.grid.DrawCellWithRenderer(g, r, nView, row, col, val, style, type);
			}

			// draw background, unless supressed by a callback              
			if((flags & DrawCellFlags.Border) == 0)
				style.Borders.Draw(g, r);

			// Content is placed inside the border insets, and borders are switched off so the text
			// pass does not draw them again.
			r = style.GetInnerBounds(r);
			// reset the borders, so that they aren't drawn twice
			style.Borders.BorderType = BorderTypeEnum.None;

			C1DisplayColumn dc = this.displayColumns[col];
			// The column's Grouped, Summarized and Sorted flags select a drop-down button, a text
			// button and an always-shown button.
			if (!renderInnerCell(g, style, ref r, col, row, val, dc.Grouped, dc.Summarized, dc.Sorted, hc, dc.dataColumn.buttonPicture))
			{             
				if((flags & DrawCellFlags.Background) != 0) 
					style.Node.g(C1.Win.List.Styles.AttributeFlags.Opaque, false);

				if((flags & DrawCellFlags.Content) == 0) 
				{
					style.DrawPlainText(g, r, val);						
				}
			}
		}

		/// <summary>
		/// Determines if the cell is the current cell.
		/// </summary>
		/// <param name="r">row to check</param>
		/// <param name="col">Column to check</param>
		/// <returns>True if this is the current cell.</returns>
		internal virtual bool IsCurrentCell(int r, int col) 
		{
			return (this.currentRow == r && this.currentColumn == col);
		}

		/// <summary>
		/// Determines if the cell is highlighted.
		/// </summary>
		/// <param name="r">row to check</param>
		/// <param name="col">Column to check</param>
		/// <returns>True if this cell is highlighted.</returns>
		internal virtual bool IsHighlighted(int r, int col) 
		{
			// Uses the same selection rule as ComputeCellStyle: row and column together in
			// intersect mode, either one otherwise.
			C1DisplayColumn dc = this.displayColumns[col];

			bool isHighlight = false;
			bool selrows = false;

			if(this.grid.selectedIndices.IndexOf(r) != -1)
				selrows = true;

            if (this.grid._intersectSelection) {
                if(dc.dataColumn.mb_Selected && selrows) 
				{
                    isHighlight = true;
                }
            }
            else {
                if(dc.dataColumn.mb_Selected || selrows) 
				{
                    isHighlight = true;
                }
            }

			return isHighlight;
		}
	
		/// <summary>
		/// Draws a specific cell in the Cell Area.
		/// </summary>
		/// <param name="e">An object containing information about the event.</param>
		/// <param name="row">Index of the row to paint.</param>
		/// <param name="col">Index of the column to paint.</param>
		internal virtual void DrawCellContent(PaintEventArgs e, int row, int col) 
		{
			// Paints one data cell, skipping hidden columns, empty bounds and cells outside the
			// clip. Text and style are computed, alignment mirrored for right-to-left, and an
			// owner draw handler may take over. The cell draws into its inner rectangle while grid
			// lines use the full bounds.
			C1DisplayColumn c = this.displayColumns[col];

			if (c == null || !c.Visible) 
				return;

			string val = GetCellText(row, c);

			Style icell = this.ComputeCellStyle(row, col, val);

			Rectangle r = this.GetCellBounds(row, col);
			if (r.Width <= 0 || r.Height <= 0)
				return;
			if (!e.ClipRectangle.IntersectsWith(r))
				return;

			r = this.GetEditBounds(row, col);

			if (this.grid.RightToLeft == RightToLeft.Yes)
				icell.HorizontalAlignment = this.MirrorAlignment(icell.HorizontalAlignment, c.dataColumn.dataType);
			
			Rectangle vr = this.GetCellRect(row, col);

			// When an owner draw handler marks the event handled, only grid lines are added.
			if (c.OwnerDraw)
			{
				int vwid = this.grid.splits.IndexOf(this);
				OwnerDrawCellEventArgs ee = new OwnerDrawCellEventArgs(e.Graphics, r, vwid, row, col, val, icell, c);
				grid.RaiseOwnerDrawCell(ee);
				if (ee.Handled)
				{
					this.drawCellLines(e, r, c);
					return;
				}
			}

			this.DrawCell(e.Graphics, icell, vr, row, col, val);
			this.drawCellLines(e, r, c);

			// Painting the current column, or the current row under a dotted row border when no
			// focus is pending, marks the marquee visible for drawMarquee.
			if ((!this.focusPending && row == this.currentRow && this.marqueeStyle == MarqueeMode.DottedRowBorder) || (col == this.currentColumn)) 
			{
				this.marqueeVisible = true;
			}
		}

		internal bool IsRowInView(int row, Rectangle crClip) 
		{
			// True when the row's span touches the clip rectangle; touching edges count as
			// overlapping.
			int top = this.GetRowTop(row);
			int height = this.GetRowHeight(row);
			if (top > crClip.Bottom || top + height < crClip.Top)
				return false;
			return true;
		}

		internal virtual void DrawEmptyCell(PaintEventArgs e, int bottomRow, int rowIndex, int colIndex, Rectangle crClip) 
		{
			// Paints a blank filler cell using the bottom row's horizontal placement and the Y of
			// the filler rectangle. rowIndex continues past the data so alternating stripes carry
			// on below the last row.
			C1DisplayColumn c = this.displayColumns[colIndex];

			if (c == null || !c.Visible) 
				return;

			Style icell = this.defaultStyle.Clone2();

			Rectangle r = this.GetCellBounds(bottomRow, colIndex);
			r.Y = crClip.Y;

			if (this.alternatingRows) {
				if ((rowIndex % 2) == 0)
					icell.CopyInheritedAttributes(this.alternateEvenStyle, false);
				else
					icell.CopyInheritedAttributes(this.alternateOddStyle, false);
			}

			icell.CopyInheritedAttributes(this.displayColumns[colIndex].Style, true);

			icell.DrawText(e.Graphics, r, "");

			this.drawCellLines(e, r, this.displayColumns[colIndex]);
		}

		/// <summary>
		/// Fills the data area below the last row with blank cells one default row height apart.
		/// The first filler row starts one default row height below the bottom row's top, or at the
		/// data area top with no rows; scrollable columns are drawn before fixed ones in each
		/// filler row.
		/// </summary>
		internal void DrawEmptyRows(PaintEventArgs e) 
		{
			// calculate the top position of the filler row rectangle
			int newrh = this.RowCount;
			int lastVisibleRow = this.GetBottomRow();
			Rectangle r = this.GetCellBounds(lastVisibleRow, this.GetFirstColumnIndex());

			if (newrh == 0 || r.Height <= 0)
				r.Y = this.dataRect.Top;
			else
				r.Y = r.Y + this.GridLinesHelper;
			r.Height = this.GridLinesHelper;

			if (r.Bottom < this.dataRect.Bottom) 
			{
				int rowIndex = lastVisibleRow+1;
				while (r.Top < this.dataRect.Bottom) 
				{
					for (int i = this.GetFirstColumnIndex(); i <= this.GetLastColumnIndex(); i++) 
					{
						this.DrawEmptyCell(e, lastVisibleRow, rowIndex, i, r);
          			}
					for (int i = 0; i < this.fixedColumns.Count; i++) 
					{
						this.DrawEmptyCell(e, lastVisibleRow, rowIndex, i, r);
					}
					r.Offset(0, this.GridLinesHelper);
					rowIndex++;
				}
			}
		}

		// Called whenever we need to redraw the grid's data area.
		protected virtual void drawCells(PaintEventArgs e) 
		{
			// If we don't have any rows to paint, what's the point
			if (this.GetFirstColumnIndex() < 0)
				return;

			// Nothing is painted without a shown column or row states; otherwise every row from
			// top to bottom is painted, then filler rows when _emptyRows is set.
			if(this.rows.Count == 0) 
				return;

			int viewIndex = this.grid.splits.IndexOf(this);

			for (int i = this.GetTopRow(); i <= this.GetBottomRow(); i++) 
			{
				// The FetchRowStyle event runs for each row before its cells, even outside the
				// clip, so rowStyle belongs to that row when ComputeCellStyle reads it.
				if (this.fetchRowStyles)
				{
					this.rowStyle = this.defaultStyle.Clone2();

					FetchRowStyleEventArgs ee = new FetchRowStyleEventArgs(viewIndex, i, this.rowStyle);
					this.grid.RaiseFetchRowStyle(ee);
				}

				if (!this.IsRowInView(i, e.ClipRectangle))
					continue;
				// Scrolled cells are painted first, then fixed ones on top, as the headers are.
				for (int j = 0; j < this.displayColumns.Count; j++) 
				{
					// The column order starts at the first scrollable column and wraps to the
					// fixed ones, so fixed cells are painted last: 5 columns with 2 fixed give 2,
					// 3, 4, 0, 1.
					this.DrawCellContent(e, i, (j + this.fixedColumns.Count) % this.displayColumns.Count);
				}
			}

			if(this.grid._emptyRows)
			{
				this.DrawEmptyRows(e);
			}
		}
		#endregion

		#region Column Resize Methods
		/// <summary>
		/// A vertical bar is needed when the rows are taller than the data area; a negative data
		/// height never needs one.
		/// </summary>
		internal bool NeedsVertSB()
		{
			if (this.dataRect.Height < 0)
				return false;

			return (this.totalRowHeight > this.dataRect.Height);
		}

		// called to determine if we need a horizontal scroll bar. 
		protected virtual bool needsHorzSB() 
		{
			// A horizontal bar is needed when the laid-out columns are wider than the data area.
			if (this.dataRect.Width < 0)
				return false;

			return (this.totalColumnWidth > this.dataRect.Width);
		}
		#endregion

		#region Column Management methods
		// returns the first visible column, starting with col (fixed columns included)
		internal int GetFirstVisibleColumn(int col)
		{
			// Scans right from col for a visible column and returns -1 when none remains.
			while (col < this.ColumnCount) 
			{
				if (this.displayColumns[col].Visible)
					return col;

				col++;
			}
			return -1; // none found
		}

		// return the first visible row, starting with row
		internal int GetNextVisibleRow(int row)
		{
			// Scans down from row through the row states; negative input or no visible row returns
			// -1.
			if (row>=0) {
				int numrows = this.rows.Count;
				while (row < numrows) 
				{
					if (this.rows[row].Visible)
						return row;
					row++;
				}
			}
			return -1;
		}

		// Returns the first visible row less than or equal to row 
		internal int GetPreviousVisibleRow(int row)
		{
			// Scans up from row and returns -1 when no visible row is found.
			while (row >= 0) 
			{
				if (this.rows[row].Visible)
					return row;

				row--;
			}
			return -1;
		}

		// Returns the first visible column less than or equal to col
		internal int GetPreviousVisibleColumn(int col)
		{
			while (col >= 0) 
			{
				if (this.displayColumns[col].Visible)
					return col;

				col--;
			}
			return -1;
		}
		#endregion

		#region Scrolling Methods
		/// <summary>
		/// Limits the value to the horizontal bar's Maximum; HandleHScroll uses it for the value
		/// after a one-column step left.
		/// </summary>
		internal virtual int ClampTopRow(int newTop) 
		{
			// Make sure we're not going to go past the maximum position
			if (newTop > this.horizontalScrollBar.Maximum)
				newTop = this.horizontalScrollBar.Maximum;

			return newTop;
		}

		/// <summary>
		/// Pushes a horizontal offset to the bar, capped at Maximum, only while a horizontal bar is
		/// needed.
		/// </summary>
		internal void SetLeftOffsetCache(int newLft) 
		{
			if (this.horizontalScrollBar.needed) 
			{
				// Make sure we're not going to go past the maximum left col
				if (newLft > this.horizontalScrollBar.Maximum)
					newLft = this.horizontalScrollBar.Maximum;

				this.horizontalScrollBar.Value = newLft;
			}
		}

		internal int GetTopRowOffset()
		{
			return this.topRowOffset;
		}

		internal int GetLeftColumnOffset()
		{
			return this.leftColumnOffset;
		}

		// synchronizes the vertical position of the views sharing this list index
		internal virtual void SyncTopRows() 
		{
			// Moves the vertical bar of every other view sharing this listIndex to this view's
			// pixel offset.
			int top = this.GetTopRowOffset();
			foreach (View view in this.grid.splits) 
			{
				if (view == this)
					continue;

				if (this.listIndex != view.listIndex)
					continue;

				view.SetVScrollPosition(top);
			}
		}

		/// <summary>
		/// Limits a vertical position to the vertical bar's Maximum.
		/// </summary>
		internal virtual int ClampLeftColumn(int newTop) 
		{
			// Adjust for scroll overrun
			if(newTop > this.verticalScrollBar.Maximum) 
				newTop = this.verticalScrollBar.Maximum;
			return newTop;
		}

		/// <summary>
		/// Sets the vertical bar only when it is visible or needed.
		/// </summary>
		internal void SetVScrollPosition(int newTop) 
		{
			if(this.verticalScrollBar.Visible || this.verticalScrollBar.needed)
				this.verticalScrollBar.Value = this.ClampLeftColumn(newTop);
		}

		/// <summary>
		/// The vertical range is in pixels: 0 to totalRowHeight - 1, a page of the data area's
		/// height and a step of one pixel, so 500 pixels of rows in a 200 pixel area allow values
		/// up to 499 with a 200 page.
		/// </summary>
		internal void SetVScrollValue() 
		{
			this.verticalScrollBar.Minimum = 0;
			this.verticalScrollBar.Maximum = this.totalRowHeight-1; 

			if (this.dataRect.Height > 0) 
				this.verticalScrollBar.LargeChange = this.dataRect.Height;

			this.verticalScrollBar.SmallChange = 1;
		}

		// sets the ranges of the horizontal scroll bar
		protected virtual void setHBarPages() 
		{
			// The horizontal range is in pixels too: 0 to totalColumnWidth - 1, with a page of the
			// data area's width.
			this.horizontalScrollBar.Minimum = 0;

			// Compute maximum left position based on how many pixels exceed the grid body
			this.horizontalScrollBar.Maximum = this.totalColumnWidth - 1;

			if (this.dataRect.Width > 0) 
				this.horizontalScrollBar.LargeChange = this.dataRect.Width;

			this.horizontalScrollBar.SmallChange = 1;

		}

		/// <summary>
		/// Calculates and sets the position of the vertical scroll bar.
		/// </summary>
		internal void UpdateScrollBarLayout() 
		{
			// Places the vertical bar along the header rectangle's right edge, or its left edge in
			// right-to-left layout, below the vertical split box when splitting is allowed,
			// reaching down to the client bottom. When RightToLeft is not No the width is grown by
			// the selector width first.
			Rectangle rCheckBoxInset = this.headerRect;

			if (this.grid.RightToLeft != RightToLeft.No)
				rCheckBoxInset.Width += this.RecordSelectorWidth;

			int splt = 0;
			if(this.AllowVerticalSplit)
				splt = this.VerticalSplitBoxRect.Height;


			if (this.grid.RightToLeft == RightToLeft.Yes)
			{
				int tempWidth = this.verticalScrollBar.needed ? this.verticalScrollBar.Width : 0;
				this.verticalScrollBar.Location = new Point(rCheckBoxInset.Left - tempWidth, rCheckBoxInset.Top + splt);
			}
			else
			{
				this.verticalScrollBar.Location = new Point(rCheckBoxInset.Right - this.verticalScrollBar.Width, rCheckBoxInset.Top + splt);	
			}

			this.verticalScrollBar.BarHeight = (this.ClientRect.Bottom - rCheckBoxInset.Top) - splt;
		}

		/// <summary>
		/// The horizontal bar runs along the client bottom, starting after the horizontal split box
		/// when horizontal splitting is allowed.
		/// </summary>
		internal void UpdateHorizontalSplitPosition() 
		{
			int splt = HorizontalSplitBoxRect.Width;
			if (!this.AllowHorizontalSplit)
				splt = 0;

			Point dvp = new Point(this.clientRect.Left+splt, this.clientRect.Bottom-this.horizontalScrollBar.Height);
			
			horizontalScrollBar.Location = dvp;
			horizontalScrollBar.BarWidth = this.clientRect.Width - splt;
		}

		// updates visibility and layout of both scroll bars
		internal void UpdateScrollBars() 
		{
			// Decides for each bar whether it is needed from its style: None never, Always always,
			// Automatic only for the splitter's anchor view when content overflows. A change of
			// visibility shows or hides the bar and, at the end, recomputes the areas, since
			// needed bars shrink dataRect. Both bars are positioned and given ranges.
			if (this.verticalScrollBar == null || this.horizontalScrollBar == null || this.grid == null)
				return;

			bool oldVbar; 
			bool changed = false;

			// Store the state
			oldVbar = this.verticalScrollBar.needed;

			switch(this.verticalScrollBar.Style) 
			{
				case ScrollBarStyleEnum.None:
					if (this.verticalScrollBar.needed)
						this.verticalScrollBar.needed = false;
					break;

				case ScrollBarStyleEnum.Automatic:
					if (this.grid._splitter.IsRowAnchor(this))
						this.verticalScrollBar.needed = this.NeedsVertSB();
					else
						this.verticalScrollBar.needed = false;
					break;

				case ScrollBarStyleEnum.Always:
					this.verticalScrollBar.needed = true;
					break;
			}

			// did the scroll bar change visible state?
			if (this.verticalScrollBar.needed != oldVbar) 
			{
				this.verticalScrollBar.SetVisible(this.verticalScrollBar.needed);
				changed = true;
				this.InvalidateGrid();
			}

			this.UpdateScrollBarLayout();

			if (this.verticalScrollBar.needed) 
			{
				this.SetVScrollValue();

				// With both bars needed, the vertical bar is shortened by the horizontal bar's
				// height and the horizontal bar by the vertical bar's width, leaving the corner
				// square that DrawSplitBoxes fills.
				if (this.horizontalScrollBar.needed) 
					this.verticalScrollBar.BarHeight -= this.horizontalScrollBar.Height;
			}

			oldVbar = this.horizontalScrollBar.needed;
			switch(this.horizontalScrollBar.Style) 
			{
				case ScrollBarStyleEnum.None:
					if (this.horizontalScrollBar.needed)
						this.horizontalScrollBar.needed = false;
					break;

				case ScrollBarStyleEnum.Automatic:
					if (this.grid._splitter.IsColumnAnchor(this))
						this.horizontalScrollBar.needed = this.needsHorzSB();
					else
						this.horizontalScrollBar.needed = false;
					break;

				case ScrollBarStyleEnum.Always:
					this.horizontalScrollBar.needed = true;
					break;
			}

			// did the scroll bar change visible state?
			if(this.horizontalScrollBar.needed != oldVbar) 
			{
				this.horizontalScrollBar.SetVisible(this.horizontalScrollBar.needed);
				changed = true;
				this.InvalidateRect(this.HorizontalSplitBoxRect);
			}

			this.UpdateHorizontalSplitPosition();

			if (this.horizontalScrollBar.needed) 
			{
				this.setHBarPages();

				if (this.verticalScrollBar.needed)
				{
					this.horizontalScrollBar.BarWidth -= this.verticalScrollBar.Width;

					// In right-to-left layout the vertical bar sits at the left, so the horizontal
					// bar is moved right past it.
					if (this.grid.RightToLeft == RightToLeft.Yes)
						this.horizontalScrollBar.Location = new System.Drawing.Point(this.horizontalScrollBar.Location.X + this.verticalScrollBar.Width, this.horizontalScrollBar.Location.Y);
				}
			}

			if (changed) 
			{
				this.ComputeAreas();
				this.InvalidateGrid();
			}
		}

		// adjust the bottom row as when bottom row not full
		internal virtual void adjustBottomRow()
		{
			// Aligns the bottom row in view with the data area's bottom edge.
			this.adjustBottomRow(this.GetBottomRow());
		}

		/// <summary>
		/// Scrolls so that row's bottom edge meets the data area bottom: with data 20 to 220, row Y
		/// 400, height 20 and offset 200, the row ends at 240, so the offset grows by 20 to 220. If
		/// that would go above the top, the next row is tried, and past the last row the view
		/// returns to the top. Linked views follow.
		/// </summary>
		protected virtual void adjustBottomRow(int row)
		{
			if (row < 0 || row >= this.rows.Count)
				return;

			SplitState r = this.rows[row];
			int movePix = (this.dataRect.Top + r.Y + this.GetRowHeight(row) - this.topRowOffset) - this.dataRect.Bottom;

			if ((this.topRowOffset + movePix) < 0) 
			{
				if (row+1 > this.RowCount - 1) 
				{
					this.SetTopRow(0);
					this.SetVScrollPosition(topRowOffset);
				}
				else 
					this.adjustBottomRow(row+1);
				this.SyncTopRows();
				return;
			}

			this.SetTopRow(this.topRowOffset + movePix);
			this.SetVScrollPosition(topRowOffset);
			this.SyncTopRows();
		}

		// return whether a row is totally visible
		private bool IsRowFullyVisible(int row)
		{
			// A row counts as fully visible when it lies between the top and bottom rows, is
			// visible, and is either the only row in view or not cut by the data area edges.
			if(row < this.GetTopRow() || row > this.GetBottomRow()) 
				return false;

			if (!this.rows[row].Visible) 
				return false;

			if(this.GetTopRow() == this.GetBottomRow()) 
				return true;

			if(this.partialRow(row)) 
				return false;

			return true;
		}

		// Ensures that a row index is in the current view, scrolls if necessary
		internal void EnsureRowVisible(int row)
		{
			// Rows above the view and rows below the bottom go through a forced ScrollRowIntoView;
			// a cut bottom row is instead aligned with the bottom edge.
			if (this.IsRowFullyVisible(row))
				return;

			if(row < this.GetTopRow()) 
			{
				this.ScrollRowIntoView(row, true);
			} 
			else if(row == this.GetBottomRow()) 
			{
				this.adjustBottomRow();
			} 
			else 
			{
				this.ScrollRowIntoView(row, true);
			}
		}

		internal void SetCurrentRow(int row)
		{
			this.SetCurrentRowIndex(row);
		}

		/// <summary>
		/// Accepts -1 to clear the current row or an index within the row states. An unchanged row
		/// that is fully visible is ignored; otherwise the row is scrolled into view before
		/// setCurrentCell makes it current in the current column.
		/// </summary>
		internal virtual void SetCurrentRowIndex(int row) 
		{
			if(row < -1 || row > this.rows.Count-1) 
				return;

			if (row != -1) 
			{
				if (this.currentRow == row && !this.partialRow(row)) 
					return;

				// scroll current into view as appropriate
				this.EnsureRowVisible(row);
			}
			else 
			{
				if (this.currentRow == row) 
					return;
			}

			this.setCurrentCell(row, this.currentColumn); 
		}

		// returns true if the rows from row to the end fit in the data area
		internal bool RowsFitInView(int row)
		{
			// True when the rows from row to the last fit in the data area height; the sum stops
			// at the first overflow.
			int height = this.GetRowHeight(row);
			row++;

			for (int i = this.RowCount, j = row; j < i; j++) 
			{
				height += this.GetRowHeight(j);

				if (height > this.dataRect.Height)
					return false;
			}

			return true;
		}

		// determine the pixel position of a row
		internal int GetRowOffset(int row) 
		{
			// Content Y of a row, independent of scrolling; 0 out of range.
			if (row >= this.rows.Count || row < 0)
				return 0;

			return this.rows[row].Y;
		}

		// determine the pixel position of a row and set the window there
		internal void ScrollToRow(int row) 
		{
			// Scrolls so the row's top edge is at the top of the data area.
			this.SetTopRowAndUpdate(this.GetRowOffset(row));
		}

		// set the current top line
		internal void SetTopRowAndUpdate(int i)
		{
			// Sets the offset, moves the vertical bar to match and scrolls linked views.
			this.SetTopRow(i);
		
			this.SetVScrollPosition(this.topRowOffset);
			this.SyncTopRows();
		}

		internal void ScrollToRowIndex(int row) 
		{
			this.ScrollRowIntoView(row, false);
		}

		// Determine the maximum top row for positioning in a grid
		internal int GetLastFullyVisibleRow() 
		{
			// Largest top row for which every row from it to the end fits: with 10 rows of 20
			// pixels in a 70 pixel area the last row ends at 200, and rows 9, 8 and 7 fit (60
			// pixels) while adding row 6 needs 80, so 7 is returned.
			int maxTopRow = this.RowCount - 1;
			int height = this.dataRect.Height;
			
			int bottom = GetRowOffset(maxTopRow) + GetRowHeight(maxTopRow);
			while (maxTopRow > 0) 
			{
				int tmp = GetRowOffset(maxTopRow-1);

				if ((bottom - tmp) > height) 
					break;

				maxTopRow--;
			}
			
			return maxTopRow;
		}

		// need to ensure that a target grid row index is visible in the grid
		internal void ScrollRowIntoView(int row, bool forced)
		{
			// When the rows from row to the end fit, a forced call walks upward to the highest top
			// that still shows the last row completely and scrolls there; if it reaches row 0 the
			// last row is then aligned with the bottom. When they do not fit, row becomes the top
			// row. The client area is repainted afterwards.
			bool fit = RowsFitInView(row);
			int newTopPos = GetRowOffset(row);

			// if we already fit, go to the bottom of the row forcibly
			if (fit) 
			{
				if (forced) 
				{
					int height = this.dataRect.Height;
					int bottom = GetRowOffset(this.RowCount - 1) + GetRowHeight(this.RowCount - 1);

					// move up one row at a time until the entire 'view' is exposed
					while (row > 0) 
					{
						row--;

						int tmp = GetRowOffset(row);
						if ((bottom - tmp) > height) 
						{
							fit = false;
							break;
						}

						newTopPos = tmp;
					}

					this.SetTopRowAndUpdate(newTopPos);
				}

				// in the normal case, make sure the bottom line is still shown
				if (fit) 
					this.adjustBottomRow(this.RowCount - 1);
			} 
			else 
				this.ScrollToRow(row);

			this.InvalidateDataRect();
		}
		
		// return the pixel position of the first visible row
		internal int GetTopRowIndex()
		{
			// Returns the vertical pixel offset.
			return this.topRowOffset;
		}

		// return the pixel position of the first visible column
		internal int GetTopRowIndexCached()
		{
			// Returns the horizontal pixel offset.
			return this.leftColumnOffset;
		}

		// sets the vertical scroll position
		internal void SetTopRow(int Y) 
		{
			// Ignores an unchanged offset. Otherwise the data area and selectors are repainted,
			// row caches are cleared, TopIndexChange is raised only when the top row index
			// changed, and this view becomes the splitter's row link for listIndex.
			if(this.topRowOffset == Y) 
				return;

			int oldTopRow = this.GetTopRow();
	
			this.InvalidateAfterScroll(this.topRowOffset, Y);
			this.topRowOffset = Y;
			this.bottomRowCache = this.topRowCache = -1;

			if(oldTopRow != this.GetTopRow()) 
			{
				this.grid.RaiseTopIndexChange(new SplitEventArgs(this.grid.splits.IndexOf(this)));
			}

			this.grid._splitter.SetRowLink(this.listIndex, this);
		}

		// show the vertical scroll tip
		internal void ShowVerticalScrollTip(string spt, Style style) 
		{
			// The tip appears 3 pixels right of the vertical bar at the mouse height, or left of
			// the bar in right-to-left layout, and is shown or refreshed.
			Point pt = Control.MousePosition;
			pt = this.ScreenToClient(pt);
			pt.X = this.verticalScrollBar.Location.X + this.verticalScrollBar.Width + 3;
			pt = this.ClientToScreen(pt);
			bool rtl = this.grid.RightToLeft == RightToLeft.Yes;
			if (rtl)
				pt.X -= (this.verticalScrollBar.Width + 6);

			CellTipWindow tip = this.grid.TipWindow;
			tip.LayoutTip(spt, pt, style.Data, SystemInformation.WorkingArea.Size, 10, rtl);
			if (!tip.Visible) 
			{
				tip.Show();
			}
			else 
			{
				tip.Refresh();
			}
		}

		// determine row position from data coming from a vertical scrollbar.
		internal virtual void HandleVScroll(ScrollEventArgs se) 
		{
			// Raises the cancelable Scroll event first; canceling puts the bar back at its old
			// value. Each case sets the new position and reports the resulting offset back through
			// NewValue so the bar matches where the view ended up.
			int oldTopRow = this.verticalScrollBar.Value;

			CancelEventArgs e = new CancelEventArgs();
			this.grid.RaiseScroll(e);
			if (e.Cancel) 
			{
				se.NewValue = oldTopRow;
				return;
			}

			int top;
			switch(se.Type) 
			{
				case ScrollEventType.First:
					this.SetTopRow(0);
					this.topRowCache = 0;
					return;

				case ScrollEventType.Last:
					this.SetTopRow(se.NewValue);
					return;

				// A page down brings the current bottom row into view through ScrollToRowIndex, or
				// aligns the bottom when that test matches RowCount.
				case ScrollEventType.LargeIncrement:
					if (this.GetBottomRow() == this.RowCount)
						this.adjustBottomRow();
					else
						this.ScrollToRowIndex(this.GetBottomRow());
					se.NewValue = this.topRowOffset;
					return;

				case ScrollEventType.LargeDecrement:
					top = this.GetTopRow();
					int bottom = this.GetBottomRow();
					// A page up moves back by the number of rows currently in view, for top 10 and
					// bottom 18 to row 2, never below 0.
					top -= bottom - top;
					if (top < 0)
						top = 0;
					this.ScrollToRowIndex(top);
					se.NewValue = this.topRowOffset;
					return;

				case ScrollEventType.SmallIncrement:
					// With the last row already at the bottom, a line down only aligns it with the
					// bottom edge; otherwise the next row below the top is scrolled in.
					if (this.GetBottomRow() == this.RowCount-1)
						this.adjustBottomRow();
					else
						this.ScrollToRowIndex(this.GetTopRow() + 1);
					se.NewValue = this.topRowOffset;
					return;

				case ScrollEventType.SmallDecrement:
					top = this.GetTopRow();
					if (top > 0)
						top--;
					this.ScrollToRowIndex(top);
					se.NewValue = this.topRowOffset;
					return;

				case ScrollEventType.ThumbTrack:
			    	// Dragging the thumb scrolls live only when ScrollTrack is on; with scroll
			    	// tips enabled, a FetchScrollTips handler may supply text for the row under
			    	// the mouse, shown on an Info colored copy of the default style.
			    	if (this.ScrollTrack) 
					{
						// update actual control position data and grid
						this.SetTopRow(se.NewValue);
					}

					// Tip provider support.
					if (this.grid._scrollTips)
					{
						if (this.ScrollTrack)
							this.grid.Update();

						int viewIndex = this.grid.splits.IndexOf(this);
						Style styleClone = this.defaultStyle.Clone2();
						styleClone.BackColor = SystemColors.Info;
						
						Point point = this.ScreenToClient(Control.MousePosition);
						FetchScrollTipsEventArgs tipper = new FetchScrollTipsEventArgs(viewIndex, this.GetFirstColumnIndex(), this.GetRowIndexAt(point), ScrollBarEnum.Vertical, styleClone);
						this.grid.RaiseFetchScrollTips(tipper);

						if (tipper.ScrollTip != null && tipper.ScrollTip.Length > 0)
						{
							this.ShowVerticalScrollTip(tipper.ScrollTip, styleClone);
						}
					}
					break;

				case ScrollEventType.ThumbPosition:
					this.SetTopRow(se.NewValue);
					return;

				case ScrollEventType.EndScroll: 
					if (this.grid._scrollTips) 
						this.grid.TipWindow.Visible = false;

					break;
			}
		}

		// Given a column, finds the next column that is visible and focusable, returns -1 if we didn't find one.
		internal virtual int GetNextFocusableColumn(int col)
		{
			// Scans right from col for a column that is both visible and focusable, -1 when none.
			while (col < this.ColumnCount) 
			{
				if(this.displayColumns[col].Visible && this.displayColumns[col].AllowFocus) 
					return col;

				col++;
			}
			return -1; // none found
		}

		internal int GetFirstVisibleCol(int col)
		{
			while (col < this.ColumnCount) 
			{
				if (this.displayColumns[col].Visible) 
					return col;
				
				col++;
			}

			return -1; // none found
		}

		internal virtual int GetPreviousFocusableColumn(int col)
		{
			while(col >= 0) 
			{
				if(this.displayColumns[col].Visible && this.displayColumns[col].AllowFocus)
					return col;

				--col;
			}
			return -1;
		}

		internal int GetLastVisibleCol(int col)
		{
			while(col >= 0) 
			{
				if(this.displayColumns[col].Visible)
					return col;
				--col;
			}
			return -1;
		}
		#endregion

		#region Horizontal Scrolling Methods
		internal int GetColumnOffset(int col) 
		{
			C1DisplayColumn dc = this.displayColumns[col];

			return dc.OffsetX;
		}

		// return whether the columns starting at col fit in the data area
		internal bool ColumnsFitInView(int col)
		{
			// False for the last column and beyond; otherwise the columns from col to the end fit
			// when their widths sum to less than the data area width.
			if(col >= (this.ColumnCount - 1))
				return false;

			// The starting column's width is counted once, in the loop.
			int visiblewid = 0;

			for (int i = col; i < this.ColumnCount; ++i) 
			{
				visiblewid += this.GetColumnWidth(i);

				if (visiblewid >= this.dataRect.Width)
					return false;
			}
			return true;
		}

		// Ensures that a column index is in the current view, scrolls if necessary
		internal void ScrollToColumn(int col)
		{
			// Columns left of the fixed ones are replaced by the first scrollable column. When the
			// rest fits, the view aligns to the right end; otherwise col is placed right after the
			// fixed columns, with offset OffsetX minus fixed width, so OffsetX 400 and fixed width
			// 122 give 278.
			if (col < this.fixedColumns.Count)
				col = this.fixedColumns.Count;

			if (this.ColumnsFitInView(col)) 
			{
				this.ScrollColumnIntoView(col);
			}
			else 
			{
				this.SetLeftColumn(this.GetColumnOffset(col) - this.visibleColumnsWidth);
				this.SetLeftOffsetCache(this.leftColumnOffset);

				this.leftColumnCache = col;
				// Called for its side effect of refreshing rightColumnCache.
				this.GetLastColumnIndex();
			}

			// In NumberOfColumns size mode, once the view is scrolled to the first shown column's
			// start, the splitter redistributes view widths.
			if (this.sizeMode == SizeModeEnum.NumberOfColumns)
			{
				if (this.leftColumnOffset == this.GetColumnOffset(this.GetFirstColumnIndex()))
				{
					this.grid._splitter.DistributeWidths();
					this.grid._splitter.RefreshLayouts();
					this.InvalidateGrid();
				}
			}
		}

		/// <summary>
		/// The horizontally scrolling region: the data area extended up over the headers and down
		/// over the footer when they are shown.
		/// </summary>
		protected virtual System.Drawing.Rectangle getHScrollRect()
		{
			Rectangle r = this.dataRect;
			if (this.showColumnHeaders)
			{
				r.Y -= this.columnHeaderHeight;
				r.Height += this.columnHeaderHeight;
			}
			if (this.showFooter)
			{
				r.Height += this.footerRowHeight;
			}
		
			return r;
		}

		// Invalidate the area affected by a horizontal scroll
		internal void InvalidateHScrollRange(int ol, int ne)
		{
			System.Drawing.Rectangle r = this.getHScrollRect();
			this.InvalidateRect(r);
		}

		internal Rectangle GetDataRect()
		{
			return this.dataRect;
		}

		// Invalidate the data area and record selectors after a vertical scroll
		internal void InvalidateAfterScroll(int ol, int ne)
		{
			// A vertical scroll repaints the data area and, when shown, the record selectors.
			this.InvalidateRect(this.GetDataRect());
			this.InvalidateRecordSelectors();
		}

		// sets the horizontal scroll position
		internal void SetLeftColumn(int Y)
		{
			// Ignores an unchanged offset. Otherwise the scrolled region is repainted, column
			// caches and firstScrollableColumn are cleared, nextColumnOffset starts at the new
			// offset, the scroll event is raised when the first shown column changed and there are
			// no fixed columns, and the column link is registered.
			if(leftColumnOffset == Y)
				return;

			int oldLeftCol = this.GetFirstColumnIndex();

			this.InvalidateHScrollRange(this.leftColumnOffset, Y);
			this.leftColumnOffset = Y;
			this.leftColumnCache = this.rightColumnCache = -1;
			this.firstScrollableColumn = -1;
			this.nextColumnOffset = Y;

			if (oldLeftCol != this.GetFirstColumnIndex()) 
			{
				if (this.fixedColumns.Count == 0)
					this.grid.OnScrollValueChanged(new SplitEventArgs(this.grid.splits.IndexOf(this)));
			}

			this.grid._splitter.SetColumnLink(this.listIndexCopy, this);
		}

		internal void ShowHorizontalScrollTip(string spt, Style style) 
		{
			// The tip is placed below the horizontal bar by half the default cursor height.
			Point pt = Control.MousePosition;
			pt = this.ScreenToClient(pt);
			pt.Y = this.horizontalScrollBar.Location.Y + this.horizontalScrollBar.Height + Cursors.Default.Size.Height/2;
			pt = this.ClientToScreen(pt);

			CellTipWindow tip = this.grid.TipWindow;
			tip.LayoutScrollTip(spt, pt, style.Data, SystemInformation.WorkingArea.Size);
			if (!tip.Visible) 
			{
				tip.Show();
			}
			else 
			{
				tip.Refresh();
			}
		}

		// determine column position from data coming from a horizontal scrollbar.
		internal virtual void HandleHScroll(ScrollEventArgs se) 
		{
			// Does nothing without columns; the cancelable Scroll event restores the old value
			// when canceled. Jumps, page steps and thumb positions use the pixel value directly.
			if (this.ColumnCount == 0)
				return;

			int oldLeftCol = this.horizontalScrollBar.Value;

			CancelEventArgs e = new CancelEventArgs();
			this.grid.RaiseScroll(e);
			if (e.Cancel) 
			{
				se.NewValue = oldLeftCol;
				return;
			}

			switch(se.Type) 
			{
				case ScrollEventType.First:
					this.SetLeftColumn(0);
					return;

				case ScrollEventType.Last:
				case ScrollEventType.LargeIncrement:
				case ScrollEventType.LargeDecrement:
					this.SetLeftColumn(se.NewValue);
					return; 

				case ScrollEventType.SmallIncrement:
					// Without fixed columns a line right scrolls the next column to the left edge,
					// or, once the last visible column is shown, scrolls it fully in.
					if (this.fixedColumns.Count == 0) 
					{
						if (this.GetLastColumnIndex() == this.GetLastVisibleCol(this.ColumnCount - 1)) 
						{
							this.ScrollColumnIntoView(this.GetLastColumnIndex());
						}
						else 
							this.ScrollToColumn(this.GetFirstVisibleCol(this.GetFirstColumnIndex() + 1));

						se.NewValue = this.leftColumnOffset;
						return;
					}

					if (this.GetLastColumnIndex() == this.GetLastVisibleCol(this.ColumnCount - 1)) 
					{
						this.ScrollColumnIntoView(this.GetLastColumnIndex());
						this.scrollOffsetAdjusted = false;
					}
					else 
					{
						// With fixed columns the step bypasses SetLeftColumn: the first scrollable
						// column advances to the next visible one and the offset grows by the
						// previous column's width, so a column 80 wide with a 1 pixel divider
						// moves it by 81. The whole frame is repainted because SetLeftColumn's
						// repaint is skipped here.
						this.firstScrollableColumn = this.GetFirstVisibleCol(this.GetFirstScrollableColumn()+1);
							
						// we want to end up exactly at the start of the passed column
						C1DisplayColumn ec = this.displayColumns[this.firstScrollableColumn-1];
						if (ec != null) 
							this.nextColumnOffset += ec.Width + ec.ColumnDivider.Width;
						
						this.leftColumnOffset = this.nextColumnOffset;
						this.scrollOffsetAdjusted = true;
					}

					if (this.scrollOffsetAdjusted) 
					{
						se.NewValue = this.nextColumnOffset;
					}
					else 
					{
						se.NewValue = this.leftColumnOffset;
					}
						
					if (se.NewValue > this.horizontalScrollBar.Maximum) 
						se.NewValue = this.horizontalScrollBar.Maximum;

					this.InvalidateGrid();
					return;

				case ScrollEventType.SmallDecrement:
					// A line left targets the visible column before the first shown one; when that
					// is the last fixed column, the first scrollable column is used instead.
					int pos = this.GetLastVisibleCol(this.GetFirstColumnIndex()-1);

					if(pos == this.fixedColumns.Count - 1)
						pos = this.GetFirstVisibleCol(this.fixedColumns.Count);

					this.ScrollToColumn(pos);

					se.NewValue = ClampTopRow(leftColumnOffset);
					return;

				case ScrollEventType.ThumbTrack:
					if (this.ScrollTrack) 
					{  
						// update actual control position data and grid
						this.SetLeftColumn(se.NewValue);
					}

					// Tip provider support.
					if (this.grid._scrollTips)
					{
						if (this.ScrollTrack)
							this.grid.Update();

						int viewIndex = this.grid.splits.IndexOf(this);
						Style styleClone = this.defaultStyle.Clone2();
						styleClone.BackColor = SystemColors.Info;

						FetchScrollTipsEventArgs tipper = new FetchScrollTipsEventArgs(viewIndex, this.GetFirstColumnIndex(), this.GetTopRow(), ScrollBarEnum.Horizontal, styleClone);
						this.grid.RaiseFetchScrollTips(tipper);

						if (tipper.ScrollTip != null && tipper.ScrollTip.Length > 0)
						{
							this.ShowHorizontalScrollTip(tipper.ScrollTip, styleClone);
						}
					}
					break;

				case ScrollEventType.ThumbPosition:
					this.SetLeftColumn(se.NewValue);
					return;

				case ScrollEventType.EndScroll:
					if (this.grid._scrollTips) 
						this.grid.TipWindow.Visible = false;

					// In NumberOfColumns size mode the bar is repainted when scrolling ends.
					if (this.sizeMode == SizeModeEnum.NumberOfColumns) 
						((Control)this.horizontalScrollBar.InnerCtrl).Invalidate();
					break;
			}
		}

		/// <summary>
		/// Returns the cached column, or derives it from the bar Value: at 0 it is the fixed count;
		/// otherwise visible scrollable widths are summed until the total passes Value. With Value
		/// 100 and widths 81 and 61, the second column is chosen with nextColumnOffset 81. It stays
		/// -1 when Value lies past every column.
		/// </summary>
		private int GetFirstScrollableColumn()
		{
			if (this.firstScrollableColumn != -1)
				return this.firstScrollableColumn;

			int left = this.horizontalScrollBar.Value;
			int numfixcols = this.fixedColumns.Count;
			if (left <= 0) 
			{
				this.firstScrollableColumn = numfixcols;
				return numfixcols;
			}

			int Lfixbuf = 0;
			for (int i = numfixcols; i < this.ColumnCount; i++)
			{
				C1DisplayColumn dc = this.displayColumns[i]; 

				if ((dc != null) && dc.Visible) 
				{ 	
					Lfixbuf += dc.Width + dc.ColumnDivider.Width; 
					if (Lfixbuf - left > 0)
					{
						this.firstScrollableColumn = i;
						this.nextColumnOffset = Lfixbuf - dc.Width - dc.ColumnDivider.Width;
						break;
					}
				}
			}
			return this.firstScrollableColumn;
		}

		// Returns the width the view needs according to its size mode.
		internal int GetVisibleWidth() 
		{
			// Width the view wants for its size mode. NumberOfColumns sums the widths of
			// fixedSizeValue visible columns with SubLine 0 from the first shown one, plus the
			// vertical bar and selectors: 2 columns of 81 and 61 with a 17 pixel bar give 159.
			// Exact returns fixedSizeValue, Scalable the client width, anything else 0.
			int edge = 0;
			switch(this.sizeMode) 
			{
				case SizeModeEnum.NumberOfColumns:
					if (this.VisibleColumnCount > 0) 
					{
						int i = this.fixedSizeValue;

						for (int c = this.GetFirstColumnIndex(); c < this.ColumnCount; ++c) 
						{
							C1DisplayColumn colinfo = this.displayColumns[c];
							if (colinfo.Visible && colinfo.SubLine == 0) 
							{
								if (i-- <= 0)
									break;

								edge += this.GetColumnWidth(c);
							}
						}

						if (this.verticalScrollBar.Visible)
							edge += this.verticalScrollBar.Width;

						edge += this.RecordSelectorWidth;
					}
					break;

				case SizeModeEnum.Exact:
					edge = this.fixedSizeValue;
					break;

				case SizeModeEnum.Scalable:
					edge = this.clientRect.Width;
					break;
			}
			return edge;
		}

		/// <summary>
		/// Column under an X position, ignoring Y: fixed columns first, then shown scrollable ones,
		/// edges inclusive, -1 when none.
		/// </summary>
		protected virtual int pointInColWidth(System.Drawing.Point p)
		{
			for (int i = 0; i < this.fixedColumns.Count; i++)
			{
				C1DisplayColumn dc = this.displayColumns[i];
				if (dc != null && dc.Visible)
				{
					Rectangle hrect = this.GetCellBounds(0, i);
					if (p.X >= hrect.Left && p.X <= hrect.Right)
					  return i;
				}
			}

			for (int i = this.GetFirstColumnIndex(); i <= this.GetLastColumnIndex(); i++)
			{
				C1DisplayColumn dc =  this.displayColumns[i];
				if (dc != null && dc.Visible)
				{
					Rectangle hrect = this.GetCellBounds(0, i);
					if (p.X >= hrect.Left && p.X <= hrect.Right)
					  return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Hit test by X only; scrollable columns are cut to start after the fixed columns, so a
		/// column partly scrolled under them is hit only on its visible part.
		/// </summary>
		internal virtual bool HitTestCellFromPoint(Point point, out int para)
		{
			para = -1;
			for (int i = 0; i < this.fixedColumns.Count; i++)
			{
				if (this.IsColumnAt(i, point, this.dataRect.Left))
				{
					para = i;
					return true;
				}
			}

			for (int j=this.GetFirstColumnIndex(); j<=this.GetLastColumnIndex(); j++) 
			{
				if (this.IsColumnAt(j, point, this.dataRect.Left + this.visibleColumnsWidth)) 
				{
					para = j;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Scans rows in view from top to bottom; both edges count, so a shared boundary pixel
		/// belongs to the upper row, and the scan stops at rows starting below the data area.
		/// </summary>
		internal bool HitTestRow(Point p, out int row)
		{
			row = -1;

			int b = this.GetTopRow();
			int e = this.GetBottomRow();

			int i;
			for (i=b; i <= e; i++)
			{
				Rectangle rc = this.headerRect;
				rc.Y = this.GetRowTop(i);
				rc.Height = this.GetRowHeight(i);

				if (rc.Top > this.dataRect.Bottom || rc.Left > this.dataRect.Right) 
					break;

				if (p.Y >= rc.Top && p.Y <= rc.Bottom) 
				{
					row = i;
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Algorithm expects point in local grid coordinates
		/// </summary>
		internal bool HitTestCell(Point p, out int row, out int para)
		{
			// Finds the row first, then a column whose cell contains the point in both X and Y,
			// fixed columns before scrollable ones.
			row = -1;
			para = -1;
			if (this.HitTestRow(p, out row)) 
			{
				para = -1;
				for (int i = 0; i < this.fixedColumns.Count; i++)
				{
					if (this.HitTestColumnRect(row, i, p, this.dataRect.Left, false))
					{
						para = i;
						return true;
					}
				}

				for (int j=this.GetFirstColumnIndex(); j<=this.GetLastColumnIndex(); j++) 
				{
					if (this.HitTestColumnRect(row, j, p, this.dataRect.Left + this.visibleColumnsWidth, false)) 
					{
						para = j;
						return true;
					}
				}
			}

			return false;
		}

		internal bool IsColumnHit(int column, System.Drawing.Point p)
		{
			C1DisplayColumn dc = this.displayColumns[column];
			if (dc == null || !dc.Visible)
				return false;

			Rectangle rHdr = this.GetColumnRect(column);
			if (rHdr.Contains(p))
				return true;

			return false;
		}

		private bool IsColumnAt(int para, Point p, int scrollLeft)
		{
			return this.HitTestColumnRect(0, para, p, scrollLeft, true);
		}

		/// <summary>
		/// Cuts the cell's left edge to scrollLeft before testing; columnOnly tests X alone,
		/// otherwise the whole rectangle.
		/// </summary>
		internal bool HitTestColumnRect(int row, int col, Point p, int scrollLeft, bool columnOnly)
		{
			C1DisplayColumn dc = this.displayColumns[col]; 
			if (dc == null || !dc.Visible) 
				return false;

			Rectangle r = this.GetCellBounds(row, col);
			if (r.Left < scrollLeft) 
			{
				int diff = scrollLeft - r.Left;
				r.X = scrollLeft;
				r.Width -= diff;
			}

			if (columnOnly) 
			{
				if (p.X >= r.Left && p.X <= r.Right) 
					return true;
			} 
			else 
			{
				if (r.Contains(p)) 
					return true;
			}

			return false;
		}

		/// <summary>
		/// Succeeds only when p is exactly the point recorded at mouse down, so a header click
		/// counts only if the button was released where it was pressed; the selector corner is
		/// excluded.
		/// </summary>
		internal bool HitTestColumnHeader(System.Drawing.Point p, out int col)
		{
			col = -1;
			if (p.X != this.lastMousePoint.X || p.Y != this.lastMousePoint.Y)
				return false;

			if (this.getRecordSelectorRect(-1).Contains(p))
				return false;

			for (int i = 0; i < this.fixedColumns.Count; i++)
			{
				if (this.IsColumnHit(i, p))
				{
					col = i;
					return true;
				}
			}

			for (int i=this.GetFirstColumnIndex(); i<=this.GetLastColumnIndex(); i++) 
			{
				if (this.IsColumnHit(i, p)) 
				{
					col = i;
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// Scans the record selectors of rows in view; on a miss rw is left one past the bottom
		/// row.
		/// </summary>
		internal bool HitTestRecordSelector(Point p, out int rw) 
		{
			rw = this.GetTopRow();

			while (rw <= this.GetBottomRow()) 
			{
				if (this.getRecordSelectorRect(rw).Contains(p))
					return true;
				rw++;			
			}

			return false;
		}

		// take a point and return the row and cell it points to.
		internal virtual bool HitTestAll(Point p, out int row, out int col) 
		{
			// Returns true only when both a row and a column are under the point; row may still be
			// set when the column test fails.
			col = -1;
			// step 1: determine the row indicated by this point
			if (this.HitTestRow(p, out row)) 
			{
				// step 2: determine the column indicated by this point
				if (this.HitTestCellFromPoint(p, out col)) 
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// A column counts as partly hidden when its cell in the current row extends past either
		/// side of the data area.
		/// </summary>
		internal virtual bool IsColumnPartlyHidden(int col)
		{
			Rectangle rc = this.GetCellBounds(this.currentRow, col);

			if (rc.Left < this.dataRect.Left || rc.Right > this.dataRect.Right )
				return true;
			return false;
		}

		/// <summary>
		/// A row counts as partial when its cell in the current column extends above or below the
		/// data area.
		/// </summary>
		protected virtual bool partialRow(int row)
		{
			Rectangle rc = this.GetCellBounds(row, this.currentColumn);

			if (rc.Bottom > this.dataRect.Bottom || rc.Top < this.dataRect.Top)
				return true;
			
			return false;
		}

		/// <summary>
		/// The column changes only when the target column can take focus; the row changes only when
		/// that column can take focus and the frame accepts the new data position, and the add-new
		/// row index pins the current row to RowCount - 1. On any change, old and new selectors and
		/// cells are repainted, whole rows under row marquees, and RowColChange reports the
		/// previous cell.
		/// </summary>
		protected virtual void setCurrentCell(int row, int col)
		{
			int oldRow = this.currentRow;
			int oldCol = this.currentColumn;
			bool changed = false;

			if (this.currentColumn != col) 
			{
				if (this.CanFocusColumn(col)) 
				{
					changed = true;
					this.currentColumn = col;
				}
			}

			if (row != this.currentRow) 
			{
				if (this.CanFocusColumn(col)) 
				{
					changed = true;

					bool bAfterLast = this.IsAddNewRowIndex(row);

					if (this.grid.SetDataPosition(row))
						this.currentRow = row;

					if (bAfterLast)
						this.currentRow = this.RowCount-1;
				}

			}
			
			if (changed) 
			{
				Rectangle rc;

				// if either the row or column has changed, invalidate the row selector
				rc = this.getRecordSelectorRect(oldRow);
				this.InvalidateRect(rc);

				rc = this.getRecordSelectorRect(this.currentRow);
				this.InvalidateRect(rc);

				if(this.marqueeStyle == MarqueeMode.DottedRowBorder || this.marqueeStyle == MarqueeMode.HighlightRow || this.marqueeStyle == MarqueeMode.HighlightRowRaiseCell) 
				{
					this.InvalidateRowCells(oldRow);
					this.InvalidateRowCells(this.currentRow);
				}
				else 
				{
					rc = this.GetCellBounds(oldRow, oldCol);
					this.InvalidateRect(rc);

					rc = this.GetCellBounds(this.currentRow, this.currentColumn);
					this.InvalidateRect(rc);
				}

				RowColChangeEventArgs e = new RowColChangeEventArgs(oldRow, oldCol);
				this.grid.RaiseRowColChange(e);

			}
		}

		internal void SetColumnAllowEdit(C1DataColumn dataColumn, bool value)
		{
			// Sets the Grouped flag of the display column bound to dataColumn.
			this.displayColumns[dataColumn].Grouped = value;
		}

		/// <summary>
		/// Invalidates the header portion of a column.
		/// </summary>
		/// <param name="col">The index of the column to invalidate.</param>
		internal void InvalidateColumnHeader(int col)
		{
			if (col < 0)
				return;

			if (this.showColumnHeaders)
			{
				this.InvalidateRect(this.GetColumnRect(col));
			}
		}

		/// <summary>
		/// Invalidates the footer of a column.
		/// </summary>
		/// <param name="col">The index of the column to invalidate.</param>
		internal void InvalidateColumnFooter(int col)
		{
			if (this.showFooter)
			{
				this.InvalidateRect(this.getColumnFooterRect(col));
			}
		}

		/// <summary>
		/// Called to invalidate the grid portion covered by the current cell.
		/// </summary>
		protected virtual void invalidateCurrentCell()
		{
			if (this.RowCount == 0 || this.ColumnCount == 0)
				return;
			this.InvalidateCell(this.currentRow, this.currentColumn);
		}

		/// <summary>
		/// False with no columns; otherwise the column's AllowFocus, with no range check on col.
		/// </summary>
		internal virtual bool CanFocusColumn(int col) 
		{
			if(this.displayColumns.Count == 0)
				return false;

			return this.displayColumns[col].AllowFocus;
		}

		/// <summary>
		/// Invalidates a specific cell of the display.
		/// </summary>
		internal void InvalidateCell(int row, int col) 
		{
			if (this.RowCount == 0 || this.ColumnCount == 0)
				return;
			Rectangle rr = this.GetCellBounds(row, col);
			this.InvalidateRect(rr);
		}

		/// <summary>
		/// Invalidate the data cells of a column.
		/// </summary>
		/// <param name="col">The column to invalidate.</param>
		internal void InvalidateColumn(int col) 
		{
			// Repaints the column's cells in rows in view, only for a fixed column or one
			// currently shown.
			if (col < this.fixedColumns.Count || (col >= this.GetFirstColumnIndex() && col <= this.GetLastColumnIndex())) 
			{
				for (int i = this.GetTopRow(); i <= this.GetBottomRow(); i++) 
				{
					Rectangle bd = this.GetCellBounds(i, col);
					this.InvalidateRect(bd);
				}
			}
		}

		/// <summary>
		/// Invalidate the data cells of a fixed column.
		/// </summary>
		private void InvalidateFixedColumn(int col, bool adjust)
		{
			// Repaints fixed column cells row by row until a row starts below or right of the data
			// area; adjust adds the divider width.
			for (int i = this.GetTopRow(); i <= this.GetBottomRow(); i++) 
			{
				Rectangle bd = this.GetCellBounds(i, col);
				if (bd.Top > this.dataRect.Bottom || bd.Left > this.dataRect.Right)
					break;
				if (adjust)
					bd.Width += this.displayColumns[col].ColumnDivider.Width;
				
				this.InvalidateRect(bd);
			}
		}

		/// <summary>
		/// Invalidates the record selector of a row.
		/// </summary>
		internal void InvalidateRecordSelector(int row) 
		{
			if (this.RowCount < 1)
				return;

			Rectangle ru = this.getRecordSelectorRect(row);
			this.InvalidateRect(ru);	
		}

		/// <summary>
		/// Invalidates all record selectors, including header and footer.
		/// </summary>
		private void InvalidateRecordSelectors() 
		{
			// Repaints the header, row and footer selectors, only when selectors are shown and
			// rows exist.
			if (this.RowCount < 1)
				return;
			if (this.showRecordSelectors)
			{
				if(this.showColumnHeaders) 
				{
					Rectangle rr1 = this.getRecordSelectorRect(-1);
					this.InvalidateRect(rr1);	
				}
		
				for (int i = this.GetTopRow(); i <= this.GetBottomRow(); i++) 
				{
					Rectangle r = this.getRecordSelectorRect(i);
					this.InvalidateRect(r);
				}

				if (this.showFooter) 
				{
					Rectangle rf = this.getRecordSelectorRect(-2);
					this.InvalidateRect(rf);
				}
			}
		}

		// Invalidate all visible column headers
		private void InvalidateHeaders() 
		{
			for (int i = this.GetFirstColumnIndex(); i <= this.GetLastColumnIndex(); i++)
				this.InvalidateColumnHeader(i);

			for (int i = 0; i < this.fixedColumns.Count; i++)
				this.InvalidateColumnHeader(i);
		}

		// Return whether a column is totally visible
		private bool IsColumnFullyVisible(int col) 
		{
			// Fixed columns need only be visible and not cut by the data area; scrollable ones
			// must also lie in the shown range, and the only column in view counts as fully
			// visible.
			if(col < this.fixedColumns.Count) 
			{
				if(!this.displayColumns[col].Visible)
					return false;

				if(this.IsColumnPartlyHidden(col))
					return false;

				return true;
			}

			if(col < this.GetFirstColumnIndex()) 
				return false;

			if(col > this.GetLastColumnIndex())
				return false;

			if(!this.displayColumns[col].Visible) 
				return false;

			if(this.GetFirstColumnIndex() == this.GetLastColumnIndex()) 
				return true;

			if(this.IsColumnPartlyHidden(col)) 
				return false;

			return true;
		}

		// Return how far the right edge of a column lies beyond the data area
		internal int GetColumnScrollOffset(int col)
		{
			// Pixels by which the column's right edge lies beyond the data area's right edge at
			// the current scroll: data area 0 to 400, OffsetX 350, width 99 and divider 1 give 50;
			// negative when the edge is inside.
			if (col < 0)
				return 0;

			C1DisplayColumn dc = this.displayColumns[col];
			if (dc == null)
				return 0;
			return this.dataRect.Left + dc.OffsetX + dc.Width + dc.ColumnDivider.Width - this.leftColumnOffset - this.dataRect.Right; 
		}

		// Scroll horizontally so that the column is totally visible
		internal void ScrollColumnIntoView(int col)
		{
   			// Shifts the offset so the column's right edge meets the data area's right edge, for
   			// example from 0 to 50, and falls back to 0 when that would not be positive.
   			if (this.leftColumnOffset + this.GetColumnScrollOffset(col) > 0) 
			{
				this.SetLeftColumn(this.leftColumnOffset + this.GetColumnScrollOffset(col));
				this.SetLeftOffsetCache(this.leftColumnOffset);
			} 
			else 
			{
				this.SetLeftColumn(0);
				this.SetLeftOffsetCache(0);
			}
		}

		/// <summary>
		/// Fixed columns never scroll. A column left of the view is scrolled to the left edge; the
		/// last shown column is scrolled fully in only when _columnShowMode is FullyVisible; any
		/// other column is scrolled to the left edge.
		/// </summary>
		internal void EnsureColumnVisible(int col)
		{
			if (this.IsColumnFullyVisible(col)) 
				return;

			if (col < this.fixedColumns.Count) 
				return;

			if(col < this.GetFirstColumnIndex()) 
			{
				this.ScrollToColumn(col);
			} 
			else 
			{
				if(col == this.GetLastColumnIndex()) 
				{
					if(this.grid._columnShowMode == ColumnShowEnum.FullyVisible) 
						this.ScrollColumnIntoView(this.GetLastColumnIndex());
				}
				else 
				{
					this.ScrollToColumn(col);
				}
			}
		}

		/// <summary>
		/// Makes a column current, scrolling it into view if necessary.
		/// </summary>
		/// <param name="col">The column to make current.</param>
		internal void SetCurrentColumn(int col)
		{
			// Moves to the first visible column at or after col and ignores the call when none
			// exists or when it is already current and fully shown.
			col = this.GetFirstVisibleCol(col);

			if (col < 0)
				return;

			if (this.currentColumn == col && this.IsColumnPartlyHidden(col) == false)
				return;

			this.EnsureColumnVisible(col);
			this.setCurrentCell(this.currentRow, col);
		}

		/// <summary>
		/// Returns a value indicating if the point is located over the current cell.
		/// </summary>
		private bool IsOverCurrentCell(Point point)
		{
			// On a hit that is not the current cell, currentColumn is set to the hit column and
			// false is returned.
			int row;
			int col;

			if (this.HitTestAll(point, out row, out col)) 
			{
				if (row == this.currentRow && col == this.currentColumn)
					return true;

				this.currentColumn = col;
			}

			return false;
		}

		/// <summary>
		/// Draw the track line during row sizing.
		/// </summary>
		/// <param name="p">Position of the point at which the row is dragged.</param>
		internal void DrawColumnMoveLine(System.Drawing.Point p)
		{
			// Draws a reversible horizontal line at p.Y from the client left to the data right in
			// screen coordinates, used while resizing rows. Drawing the same line twice erases it,
			// which is why the start point is kept in dragStartPoint.
			Point p4tl = p;
			p4tl.X = this.clientRect.Left;
			dragStartPoint = p4tl;

			Point p4br = p;
			p4br.X = this.dataRect.Right;

			p4tl = this.ClientToScreen(p4tl);
			p4br = this.ClientToScreen(p4br);
			ControlPaint.DrawReversibleLine(p4tl, p4br, Color.Black);
		}

		internal void ReleaseCursorClip()
		{
			Cursor.Clip = this.savedCursorClip;
		}

		internal void ClipCursorToRowRange()
		{
			// Confines the cursor to the selector column from 3 pixels below the row's top to the
			// data area bottom, so a row cannot be sized to less than about 3 pixels.
			Rectangle cliprc =  this.getRecordSelectorRect(resizingRow);
			cliprc.Y += 3;
			cliprc.Height = dataRect.Bottom - cliprc.Top;
			cliprc = this.RectToScreen(cliprc);
			Cursor.Clip = cliprc;
		}

		private void BeginRowResize(Point point)
		{
			// Does nothing when row sizing is off; otherwise saves the cursor clip, enters
			// RowResizing, confines the cursor and draws the first track line.
			if (this.GetRowSizingMode() == RowSizingEnum.None) 
				return;

			this.savedCursorClip = Cursor.Clip;

			this.dragStartPoint = point;
			this.dragState = DragState.RowResizing;
			
			this.ClipCursorToRowRange();

			this.DrawColumnMoveLine(this.dragStartPoint);
		}

		internal  void UpdateRowResize(Point point)
		{
			// Erases the previous line by drawing it again, then draws the new one, which becomes
			// the remembered point.
			this.DrawColumnMoveLine(this.dragStartPoint);
			this.DrawColumnMoveLine(point);
		}

		internal virtual RowSizingEnum GetRowSizingMode() 
		{
			return this.rowSizingMode;
		}

		internal virtual void SetDefaultRowHeight(int newh)
		{
			// The frame row height excludes the grid line, so a 30 pixel drag stores 29 with a 1
			// pixel line.
			this.grid._rowHeight = newh - GridLines.Width; 
		}

		internal void EndRowResize()
		{
			this.EndDragOperation();

			Rectangle rc = this.getRecordSelectorRect(this.resizingRow);
			int newHeight = this.dragStartPoint.Y - rc.Top;
			int oldRowHeight = 0;

			switch(this.GetRowSizingMode()) 
			{
				case RowSizingEnum.AllRows:
					oldRowHeight = this.DefaultRowHeight;
					this.SetDefaultRowHeight(newHeight);
					break;

				case RowSizingEnum.IndividualRows:
					oldRowHeight = this.rows[this.resizingRow].Height;
					this.rows[this.resizingRow].Height = newHeight - GridLines.Width;
					break;
			} 

			CancelEventArgs e = new CancelEventArgs();
			this.grid.RaiseRowResize(e);
			if (e.Cancel) 
			{
				switch(this.GetRowSizingMode()) 
				{
					case RowSizingEnum.AllRows:
						// restore the original value to grid
						this.grid._rowHeight = oldRowHeight;
						break;

					case RowSizingEnum.IndividualRows:
						// restore the original row height
						this.rows[this.resizingRow].Height = oldRowHeight;
						break;
				}
			}
			else
			{
				if (this.GetRowSizingMode() == RowSizingEnum.AllRows && this.rowSizingPending) 
				{
					foreach(object o in this.rows) 
					{
						((SplitState)o).Height = -1;
					}
				}

				// Force recalcs of row positions			
				if (this.GetRowSizingMode() == RowSizingEnum.AllRows) 
				{
					this.grid._splitter.RefreshLayouts();

					this.adjustBottomRow();
				}
				else 
				{
					this.RecalcLayout();
				}

				this.InvalidateGrid();
			}

			this.rowSizingPending = false;
		}

		internal void CreateMoveImage(int rs, System.Drawing.Point ot)
		{
			// Shows the column drop marker from a copy of the frame's image; the hot header is
			// repainted because a drag image now suppresses the hot look.
			Bitmap tmp = new Bitmap((Bitmap)this.grid.DefaultImages[ImageKeys.ColumnDropMarker]);

			this.columnDragImage = new InsertionMarker(tmp, ot);

			if (this.hotHeaderColumn != -1) 
			{
				using (Graphics g = this.grid.CreateGraphics())
				{
					this.DrawColumnHeader(g, this.hotHeaderColumn, this.headerRect);
				}
			}
		}

		/// <summary>
		/// Draw the track line during column sizing.
		/// </summary>
		/// <param name="p">Position of the point at which the column is dragged.</param>
		internal void DrawRowMoveLine(System.Drawing.Point p)
		{
			// Draws a reversible vertical line at p.X from the client top to the data bottom, used
			// while resizing columns, and remembers the point for erasing.
			Point p4tl = p;
			p4tl.Y = this.ClientRect.Top;
			dragStartPoint = p4tl;

			Point p4br = p;
			p4br.Y = this.dataRect.Bottom;

			p4tl = this.ClientToScreen(p4tl);
			p4br = this.ClientToScreen(p4br);

			ControlPaint.DrawReversibleLine(p4tl, p4br, Color.Black);
		}

		internal void ClipCursorToColumnRange()
		{
			// Confines the cursor so the column cannot be dragged past its own starting edge:
			// right of its left edge with a 2000 pixel wide allowance, or in right-to-left layout
			// from client X 0 to the column's right edge.
			Rectangle cliprc =  this.GetColumnRect(this.resizingColumn);
			int tt = cliprc.Right;
			if (this.grid.RightToLeft == RightToLeft.Yes)
			{
				cliprc.X = 0;
				cliprc = this.RectToScreen(cliprc);
				cliprc.Width = tt;
			}
			else
			{
			cliprc = this.RectToScreen(cliprc);
			cliprc.Width = 2000;
			}
			Cursor.Clip = cliprc;
		}

		private void BeginColumnResize(System.Drawing.Point point)
		{
			// Enters the pending state and locks the view; nothing is drawn until the pointer
			// moves more than 3 pixels.
			this.dragState = DragState.ColumnResizePending;
			this.dragStartPoint = point;

			this.BeginUpdate();
			resizeStarted = true;
		}

		private void UpdateColumnResize(System.Drawing.Point point)
		{
			// While resizing, each move erases the old line and draws a new one.
			if (this.dragState == DragState.ColumnResizing) 
			{
				// draw the column sizing line and return
				this.DrawRowMoveLine(this.dragStartPoint);
				this.DrawRowMoveLine(point);
				return;
			}
			
			// Moves of 3 pixels or less in both directions keep the resize pending, so a plain
			// click can still autosize through OnMouseUpHeader.
			if (System.Math.Abs(point.X -this.dragStartPoint.X) <= 3 && 
				System.Math.Abs(point.Y - this.dragStartPoint.Y) <= 3)
				return;

			this.dragState = DragState.ColumnResizing;
			this.savedCursorClip = Cursor.Clip;

			this.dragStartPoint = point;

			this.dragState = DragState.ColumnResizing;

			this.ClipCursorToColumnRange();
			this.DrawRowMoveLine(this.dragStartPoint);
		}

		internal virtual void ResetDragState()
		{
			dragState = DragState.None;

			this.EndUpdate();
		}

		internal void EndDragOperation()
		{
			// Unlocks the view and restores the cursor clip, then erases whichever track line is
			// showing and clears the drag state.
			this.EndUpdate();
			this.ReleaseCursorClip();

			if (this.dragState == DragState.ColumnResizing) 
			{
				this.DrawRowMoveLine(this.dragStartPoint);
				this.ResetDragState();
			}

			if (this.dragState == DragState.RowResizing) 
			{
				this.DrawColumnMoveLine(this.dragStartPoint);
				this.ResetCursor();
				this.ResetDragState();
			}
		}

		protected virtual void endHorizontalResizing() 
		{
			this.EndDragOperation();
			Rectangle rc;
			C1DisplayColumn dc = this.displayColumns[this.resizingColumn];
			int iWdiff;
			bool oldvis;
			int oldWidth;
			if (!dc.Visible) 
			{
				int iPrevcol = this.GetLastVisibleCol(this.resizingColumn - 1);
				if (iPrevcol < 0)
				{
					rc = this.dataRect;
					rc.Width = 1;
				}
				else
				{
					rc = this.GetColumnRect(this.GetLastVisibleCol(iPrevcol));
				}
			}
			else 
			{
				rc = this.GetColumnRect(this.resizingColumn);
			}

			iWdiff = this.dragStartPoint.X - rc.Left;

			if (!dc.Visible)
				iWdiff = this.dragStartPoint.X - rc.Right;

			if (this.grid.RightToLeft == RightToLeft.Yes)
				iWdiff = rc.Width - iWdiff;

			oldvis = dc.Visible;
			oldWidth = dc.Width;
			if (iWdiff <= 0 ) 
			{
				iWdiff = 0;
				dc.Visible = false;
			} 
			else 
			{
				dc.Visible = true;
				dc.Width = iWdiff;
			}

			ColResizeEventArgs e = new ColResizeEventArgs(this.resizingColumn);
			this.grid.RaiseColResize(e);
			if (e.Cancel) 
			{
				dc.Width = oldWidth;
				dc.Visible = oldvis;
				return;
			}

			// After a kept resize the layout, column caches, scale factors and fixed width are all
			// refreshed.
			this.RecalcLayout();
			this.InvalidateGrid();
			this.leftColumnCache = this.rightColumnCache = -1;
			this.ComputeColumnWidths();
			this.ComputeRowsWidth();
		}

		/// <summary>
		/// Determine if the point is located in one of the resize cursor areas.
		/// </summary>
		/// <param name="ci">The column being checked.</param>
		/// <param name="point">The point being checked.</param>
		internal bool IsOnColumnResizeEdge(int ci, System.Drawing.Point point)
		{
			// Sets the cursor for a header position and returns true to stop UpdateCursor
			// scanning. A point 3 to 6 pixels right of an edge next to a hidden sizable column
			// selects that column for reveal; within 3 pixels of a sizable column's right edge, or
			// left edge in right-to-left layout, gives the sizing cursor; elsewhere in a clickable
			// header gives the header cursor.
			C1DisplayColumn dc = this.displayColumns[ci];
			if (dc != null && dc.Visible)
			{
				Rectangle rIntermediate = this.GetColumnRect(ci);
				Rectangle rc = this.getRecordSelectorRect(-1);
				if (this.grid.ShowHeaderCheckBox && !dc.ButtonHeader && rc.Contains(point) && rIntermediate.Contains(point)) 
				{
					return false;
				}

				Rectangle rHdrCol = rIntermediate;
				int ind = ci;
				// For the first visible column that is not column 0, the edge checked is its left
				// side, shrunk to one pixel, and the candidate is the hidden column before it.
				if (ci == this.GetFirstVisibleCol(0) && ci != 0) // the left most col is visible and we aren't in the first col
				{
					ind = ci-1;
					rHdrCol.Width = 1;
				}
				else if (ind != this.ColumnCount - 1) // if we're not at the far right of the grid
				{ 
					ind = ind + 1;
				}

				C1DisplayColumn dc2 = this.displayColumns[ind];
				if (ind != ci && !dc2.Visible && dc2.AllowSizing && point.Y >= rHdrCol.Top && point.Y <= rHdrCol.Bottom && point.X-rHdrCol.Right>=3 && point.X-rHdrCol.Right<=6)
				{
					this.SetCursor((Cursor)Frame.s_cursors[ImageKeys.ColumnResizeCursor]);
					this.resizingColumn = ind;
					return true;
				}
				
				else if (dc.AllowSizing && point.Y >= rIntermediate.Top && point.Y <= rIntermediate.Bottom) 
				{
					if (this.grid.RightToLeft == RightToLeft.Yes ? Math.Abs(point.X-rIntermediate.Left)<3 : Math.Abs(point.X-rIntermediate.Right)<3) 
					{
						this.SetCursor(Cursors.SizeWE);
						this.resizingColumn = ci;
						return true;
					}
				}
				
				if (!dc.ButtonHeader && this.allowHeaderClick && rIntermediate.Contains(point))
				{
					this.SetCursor((Cursor)Frame.s_cursors[ImageKeys.HeaderCursor]);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Performs checks in all cursor resizing areas.
		/// </summary>
		/// <param name="point">The point being checked</param>
		internal void UpdateCursor(System.Drawing.Point point)
		{
			// Picks the cursor for the pointer position: header edges of fixed columns, then shown
			// columns; with every column hidden, a point 3 to 6 pixels into the header can reveal
			// a hidden sizable column. Then selector bottoms within 3 pixels start row sizing.
			// Otherwise the resize targets are cleared and the cursor restored.
			int gi = this.VisibleColumnCount;
			if (showColumnHeaders) 
			{
				// Check left to right in fixed visible columns
				if (gi > 0) 
				{
					if (this.fixedColumns.Count > 0) 
					{
						for (int i = 0; i < this.fixedColumns.Count; i++)
						{
							if (this.IsOnColumnResizeEdge(i, point))
								return;
						}
					}

					// Check left to right in columns
					for (int i=this.GetFirstColumnIndex(); i<=this.GetLastColumnIndex(); i++) 
					{
						if (this.IsOnColumnResizeEdge(i, point))
							return;
					}
				}
				else
				{
					int cnt = this.ColumnCount;
					if (cnt > 0) 
					{
						Rectangle rHdrCol = headerRect;
						if (point.Y >= rHdrCol.Top && point.Y <= rHdrCol.Bottom) 
						{
							for (int ci=cnt - 1; ci>=0; ci--)
							{
								C1DisplayColumn dc = this.displayColumns[ci];
								if (!dc.Visible && dc.AllowSizing && point.X-rHdrCol.Left>=3 && point.X-rHdrCol.Left<=6)
								{
									this.SetCursor((Cursor)Frame.s_cursors[ImageKeys.ColumnResizeCursor]);
									this.resizingColumn = ci;
									return;
								}					
							}
						}
					}
				}
			}

			if (this.showRecordSelectors && gi > 0) 
			{
				for (int i = GetTopRow(); i <= this.GetBottomRow(); i++) 
				{
					Rectangle rSele = this.getRecordSelectorRect(i);
					if (this.GetRowSizingMode() != RowSizingEnum.None && point.X >= rSele.Left && point.X <= rSele.Right && Math.Abs(point.Y-rSele.Bottom)<3) 
					{
						this.SetCursor(Cursors.SizeNS);
						this.resizingRow = i;
						return;
					}
					
					if (this.allowRowSelectClick && rSele.Contains(point))
					{
						this.SetCursor(Cursors.Default);
						return;
					}
				}
			}

			//nothing found so we reinitialize the variables that hold the line location
			this.resizingColumn = -1;
			this.resizingRow = -1;

			this.ResetCursor();
		}

		/// <summary>
		/// Returns the column whose header contains the point.
		/// </summary>
		/// <param name="point">Hit point</param>
		/// <returns>The column index</returns>
		internal int HitTestColumnHeaderIndex(System.Drawing.Point point) 
		{
			// Header hit test that skips the header check box corner and tests fixed columns
			// before scrollable ones, so fixed columns win where they overlap.
			if (this.showColumnHeaders) 
			{
				if (grid.ShowHeaderCheckBox)
				{
					Rectangle rc = this.getRecordSelectorRect(-1);
					if (rc.Contains(point))
						return -1;
				}
				// Check left to right in fixed visible columns
				for (int i = 0; i < this.fixedColumns.Count; i++)
				{
					C1DisplayColumn dc = this.displayColumns[i];
					if (dc != null && dc.Visible)
					{
						Rectangle rHdrCol = this.GetColumnRect(i);
						if (rHdrCol.Contains(point))
							return i;
					}
				}
				
				// Check left to right in visible non-fixed columns
				for (int i=this.GetFirstColumnIndex(); i<=this.GetLastColumnIndex(); i++) 
				{
					C1DisplayColumn dc = this.displayColumns[i];
					if (dc != null && dc.Visible)
					{
						Rectangle rHdrCol = this.GetColumnRect(i);
						if (rHdrCol.Contains(point))
							return i;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Returns the column whose footer contains the point.
		/// </summary>
		/// <param name="point">Hit point</param>
		/// <returns>The column index</returns>
		internal int HitTestColumnFooterIndex(System.Drawing.Point point) 
		{
			// Footer hit test in the same order as the header test, fixed columns first.
			if (this.showFooter) 
			{
				// Check left to right in fixed visible columns
				for (int i = 0; i < this.fixedColumns.Count; i++)
				{
					C1DisplayColumn dc = this.displayColumns[i];
					if (dc != null && dc.Visible)
					{					
						Rectangle rFotrCol = this.getColumnFooterRect(i);
						if (rFotrCol.Contains(point))
							return i;
					}
				}

				// Check left to right in visible non-fixed columns
				for (int i=this.GetFirstColumnIndex(); i<=this.GetLastColumnIndex(); i++) 
				{
					C1DisplayColumn dc = this.displayColumns[i];
					if (dc != null && dc.Visible)
					{
						Rectangle rFooterCol = this.getColumnFooterRect(i);
						if (rFooterCol.Contains(point))
							return i;
					}
				}
			}

			return -1;
		}

		/// <summary>
		/// Indicates a column move may begin at the specified point.
		/// </summary>
		/// <param name="p">The starting point</param>
		/// <param name="col">The column to move</param>
		protected virtual void beginMoveColumn(System.Drawing.Point p, int col)
		{
			// Starts a possible column move only when moving is allowed: the view is locked, both
			// move indexes are set to col, and a 3 by 3 dead zone is placed around the press
			// point.
			if (!this.allowColumnMove)
				return;

			this.BeginUpdate();
			this.moveFromColumn = this.moveToColumn = col;
			this.dragStartPoint = p;
			this.dragState = DragState.moveColumn;
			this.moveDragRect = new Rectangle(p.X, p.Y, 1, 1);
			this.moveDragRect.Inflate(1, 1);
		}

		private void OnCellMouseDown(System.Drawing.Point point, int row, int col)
		{
			// A press on a cell that shows its value items as a check box or radio buttons, or
			// cycles them, makes the cell current and edits it.
			ValueItems items = this.displayColumns[col].dataColumn.ValueItems;
			// Plain columns return here; otherwise the cell becomes current and the click is
			// applied to its value items.
			if (items.Presentation == PresentationEnum.None && !items.CycleOnClick)
				return;
			this.setCurrentCell(row, col);
			this.HandleValueItemClick(point);
		}

		// extends the selection to the cell under the point while dragging
		private void ContinueSelection(System.Drawing.Point point) 
		{
			// A pending selection starts once the pointer leaves the dead zone over a cell; if
			// SelChange cancels that first extension, the drag ends. While selecting, leaving the
			// client area starts the auto scroll timer, and moves inside extend the selection with
			// SelChange able to undo each step.
			int	iRow;
			int	iCol;

			switch (dragState)
			{
				case DragState.SelectionPending:
					if (this.moveDragRect.Contains(point) || !this.HitTestAll(point, out iRow, out iCol)) 
						return;

					this.SaveSelectionState();
					this.dragState = DragState.Selecting;
					this.grid._rangeSelectionTracker.ExtendSelection(this, iRow, iCol);

					if (this.RestoreSelectionState()) 
					{
						// selection change was cancelled
						this.dragState = DragState.None;
						return;
					}

					this.BeginUpdate();
					return;

				case DragState.Selecting:
					break;

				default:
					return;
			}

			if (!ClientRect.Contains(point))
			{
				this.autoScrollTimer.Start();
				return;
			}

			this.autoScrollTimer.Stop();
			if (this.HitTestAll(point, out iRow, out iCol)) 
			{
				this.SaveSelectionState();
				this.grid._rangeSelectionTracker.ExtendSelection(this, iRow, iCol);
				this.RestoreSelectionState();
			}
		}

		private void EndSelection()
		{
			this.autoScrollTimer.Stop();
			this.EndUpdate();
			this.dragState = DragState.None;
		}

		/// <summary>
		/// The insertion marker goes on the left edge of targets left of the source column and on
		/// the right edge otherwise.
		/// </summary>
		protected virtual bool isLeftInsert(int col, System.Drawing.Point p) 
		{
			return col < this.moveFromColumn;
		}

		// Draw the insertion indicator at the target column
		protected virtual void drawColMoveIndicator(int col, System.Drawing.Point p)
		{
			// The marker is placed at the bottom corner of the target header in screen
			// coordinates, created on first use and moved afterwards.
			bool left = this.isLeftInsert(col, p);

			Rectangle r = this.GetColumnRect(col);
			Point p4d;
			if (left)
			{
				p4d = new Point(r.Left, r.Bottom);
			}
			else
			{
				p4d = new Point(r.Right, r.Bottom); 
			}

			p4d = this.ClientToScreen(p4d);
			
			if (this.columnDragImage == null) 
			{
				this.CreateMoveImage(r.Height/2, p4d);
			}
			else 
			{
				this.columnDragImage.Show(p4d);
			}
		}

		/// <summary>
		/// Shows the insertion point for a column being moved.
		/// </summary>
		/// <param name="col">The column</param>
		/// <param name="p">The cursor position</param>
		protected virtual void displayInsertionPoint(int col, System.Drawing.Point p) 
		{
			// Partly hidden targets are ignored; pointing back at the source column only records
			// it as the target, without a marker.
			if (col >= 0 && !this.IsColumnPartlyHidden(col)) 
			{
				if (col == this.moveFromColumn) 
				{
					this.moveToColumn = col;
					return;
				}

				this.moveToColumn = col;
				drawColMoveIndicator(col, p);
			}
		}

		internal void FinishDragCleanup()
		{
			this.moveIndicator.Hide();
			if (this.columnDragImage != null) 
				this.columnDragImage.Hide();
		}

		/// <summary>
		/// Hides both drag images, scrolls to col, repaints at once and shows the moving image
		/// again.
		/// </summary>
		private void ScrollToColumnAndRedraw(int col)
		{
			if (this.columnDragImage != null) 
				this.columnDragImage.Hide();

		    this.moveIndicator.Hide();
			this.ScrollToColumn(col);
			this.InvalidateGrid();
			this.UpdateGrid();

			this.moveIndicator.Show();
		}

		internal void StartInsertion(DragState state)
		{
			this.dragState = state;
			if (this.autoScrollTimer != null)
				this.autoScrollTimer.Start();
		}

		internal void StopInsertion()
		{
			if (this.autoScrollTimer != null)
				this.autoScrollTimer.Stop();

			this.dragState = DragState.None;
		}

		// scrolls the view while dragging outside of it
		private void AutoScroll()
		{
			// One auto scroll step, run from the timer. During a column move, a pointer left or
			// right of the client area scrolls one column that way when more columns exist in that
			// direction, with directions swapped in right-to-left layout. Range selection scrolls
			// on both axes and extends the selection to the newly shown edge column or row;
			// OverScrollRow only scrolls vertically.
			this.autoScrolling = true;

			Point screen = Control.MousePosition;
			screen = this.ScreenToClient(screen);

			switch(this.dragState) 
			{
				case DragState.dropMove:
					// The timer is restarted after each step so scrolling repeats while the
					// pointer stays outside; autoScrolling blocks continueMoveColumn during the
					// step.
					int dir = 0;
					if (screen.X < clientRect.Left) 
						dir = this.grid.RightToLeft == RightToLeft.Yes ? 1 : -1;
					else if (screen.X > this.clientRect.Right) 
						dir = this.grid.RightToLeft == RightToLeft.Yes ? -1 : 1;

					if (dir == -1) 
					{
						int fCol = this.GetFirstColumnIndex();
						if (this.IsColumnPartlyHidden(fCol) || fCol != this.GetFirstVisibleCol(0))
						{
							this.FinishDragCleanup();
							System.Windows.Forms.ScrollEventArgs se = new System.Windows.Forms.ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
							this.HandleHScroll(se);
							this.InvalidateGrid();
							this.UpdateGrid();
						
							this.displayInsertionPoint(this.GetFirstColumnIndex(), screen);

							this.moveIndicator.Show();
						}
						this.autoScrollTimer.Start();

					} 
					else if (dir == 1) 
					{
						int fCol = this.GetLastColumnIndex();
						if (this.IsColumnPartlyHidden(fCol) || fCol != this.GetLastVisibleCol(this.ColumnCount - 1))
						{
							this.FinishDragCleanup();
							System.Windows.Forms.ScrollEventArgs se = new System.Windows.Forms.ScrollEventArgs(ScrollEventType.SmallIncrement, 0);
							this.HandleHScroll(se);
							this.InvalidateGrid();
							this.UpdateGrid();
						
							this.displayInsertionPoint(this.GetLastColumnIndex(), screen);
							this.moveIndicator.Show();
						}
						this.autoScrollTimer.Start();
					}
					break;

				case DragState.Selecting:
					if (screen.X < this.clientRect.Left) 
					{
						System.Windows.Forms.ScrollEventArgs se = new System.Windows.Forms.ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
						this.HandleHScroll(se);

						this.SaveSelectionState();
						this.grid._rangeSelectionTracker.ExtendColumnSelection(this, this.GetFirstColumnIndex()); 
						this.RestoreSelectionState();
						this.autoScrollTimer.Start();
					} 
					else if (screen.X > this.clientRect.Right) 
					{
						System.Windows.Forms.ScrollEventArgs se = new System.Windows.Forms.ScrollEventArgs(ScrollEventType.SmallIncrement, 0);
						this.HandleHScroll(se);

						this.SaveSelectionState();
						this.grid._rangeSelectionTracker.ExtendColumnSelection(this, this.GetLastColumnIndex());
						this.RestoreSelectionState();
						this.autoScrollTimer.Start();
					}

					if (screen.Y < this.clientRect.Top) 
					{
						System.Windows.Forms.ScrollEventArgs se = new System.Windows.Forms.ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
						this.HandleVScroll(se);

						this.SaveSelectionState();
						this.grid._rangeSelectionTracker.ExtendRowSelection(this, this.GetTopRow()); 
						this.RestoreSelectionState();
						this.autoScrollTimer.Start();
					} 
					else if (screen.Y > this.clientRect.Bottom) 
					{
						System.Windows.Forms.ScrollEventArgs se = new System.Windows.Forms.ScrollEventArgs(ScrollEventType.SmallIncrement, 0);
						this.HandleVScroll(se);

						this.SaveSelectionState();
						this.grid._rangeSelectionTracker.ExtendRowSelection(this, this.GetBottomRow());
						this.RestoreSelectionState();
						this.autoScrollTimer.Start();
					}
					break;
				case DragState.OverScrollRow:
					if (screen.Y < this.clientRect.Top) 
						{
						System.Windows.Forms.ScrollEventArgs se = new System.Windows.Forms.ScrollEventArgs(ScrollEventType.SmallDecrement, 0);
						this.HandleVScroll(se);
						this.SaveSelectionState();
						this.RestoreSelectionState();
						this.autoScrollTimer.Start();
					} 
					else if (screen.Y > this.clientRect.Bottom) 
					{
						System.Windows.Forms.ScrollEventArgs se = new System.Windows.Forms.ScrollEventArgs(ScrollEventType.SmallIncrement, 0);
						this.HandleVScroll(se);
						this.SaveSelectionState();
						this.RestoreSelectionState();
						this.autoScrollTimer.Start();
					}
					break;
			}
			this.autoScrolling = false;
		}

		/// <summary>
		/// Timer ticks arrive on a thread pool thread, so AutoScroll is marshaled to the frame's
		/// thread through Invoke when required. The timer is stopped first and restarted by
		/// AutoScroll only if scrolling should go on; nothing happens while the frame is hidden.
		/// </summary>
		private void OnAutoScrollTimer(object sender, System.Timers.ElapsedEventArgs e) 
		{
			if (this.autoScrollTimer == null)
				return;
			this.autoScrollTimer.Stop();
			if (!grid.Visible)
				return;

			if(this.grid.InvokeRequired) 
			{
				PaintDelegate cc = new PaintDelegate(this.AutoScroll);
				this.grid.Invoke(cc, null);
			} 
			else 
				this.AutoScroll();
		}

		private void ExtendSelectionTo(System.Drawing.Point point)
		{
			int	row;
			int	col;

			if (this.HitTestAll(point, out row, out col)) 
			{
				this.SaveSelectionState();
				this.grid._rangeSelectionTracker.ExtendSelection(this, row, col);
				this.RestoreSelectionState();
			}
		}

		/// <summary>
		/// Check if the point is out of the horizontal bounds of the control. Used to
		/// determine if there must be auto scrolling.
		/// </summary>
		/// <param name="p">The point to be tested</param>
		/// <returns>True if the point is out of the space of the data area</returns>
		internal bool IsOutsideHeaderBounds(System.Drawing.Point p) 
		{
			// Only the horizontal position matters, since column moves scroll sideways.
			return (p.X < this.clientRect.Left || p.X > this.clientRect.Right);
		}

		// perform a column drag operation
		protected virtual bool continueMoveColumn(System.Drawing.Point p)
		{
			// When the pointer leaves the dead zone, the column's caption is rendered into a
			// bitmap that follows the mouse, the cursor becomes the move cursor, or the no-drop
			// cursor when only one column is visible, and true is returned for this transition
			// only. Later moves drag the image, start auto scrolling outside the sides, and
			// otherwise update the insertion target.
			bool two = false;

			this.GetFirstColumnIndex();

			switch(dragState) 
			{
				case DragState.moveColumn:
					if (this.moveDragRect.Contains(p)) 
						break;

					this.dragState = DragState.dropMove;
					this.dragStartPoint = p;
					Rectangle oldRc = this.GetColumnRect(this.moveFromColumn);							

					// paint the column title on an image that is moved interactively
					Bitmap tmp = new Bitmap(oldRc.Width, oldRc.Height);
					System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(tmp);
					
					C1DisplayColumn dc = this.displayColumns[this.moveFromColumn];
					dc.HeadingStyle.DrawText(g, new Rectangle(0, 0, oldRc.Width, oldRc.Height), dc.dataColumn.Caption);

					this.moveIndicator = new MoveImage(tmp, this.ClientToScreen(p));

					if (VisibleColumnCount == 1) 
						this.SetCursor(Cursors.No);
					else 
						this.SetCursor((Cursor)Frame.s_cursors[ImageKeys.MoveColumnCursor]);

					this.BeginUpdate();
					two = true;
					break;
				
				case DragState.dropMove:
					if (this.autoScrolling)
						return false;

					this.moveIndicator.Move(this.ClientToScreen(p));
					
					int tim = -1;

					if (this.IsOutsideHeaderBounds(p))
					{
						this.autoScrollTimer.Start();
					}
					else 
					{
						this.autoScrollTimer.Stop();

						tim = this.pointInColWidth(p);

						this.FinishDragCleanup();

						this.displayInsertionPoint(tim, p);

						this.moveIndicator.Show();
					}
					break;
			}

			return two;
		}

		// finish up a column drag operation
		private void FinishColumnMove(System.Drawing.Point point)
		{
			// Stops auto scrolling, unlocks the view, removes the moving image and marker and
			// clears the drag state.
			this.autoScrollTimer.Stop();

			this.EndUpdate();
			this.moveIndicator.ClearAndDestroy(this.ClientToScreen(point));

			if (this.columnDragImage != null) 
			{
				this.columnDragImage.Close();
				this.columnDragImage = null;
			}

			this.dragState = DragState.None;
		}

		// fires the column move event and moves the column unless the event is canceled
		protected virtual void endMoveColumn(System.Drawing.Point p) 
		{
			// After cleanup, a no-drop cursor cancels the move, as do an unchanged target and
			// moves across the boundary between fixed and scrollable columns. A canceled
			// ColumnMove event leaves the order alone; otherwise the column is removed and
			// reinserted at the target index, so moving 1 to 3 turns A B C D E into A C D B E.
			this.FinishColumnMove(p);

			if (this.grid.Cursor == Cursors.No)
				return;

			if (moveFromColumn != moveToColumn)
			{
				// moving between fixed and non fixed columns is not allowed
				if (this.fixedColumns.Count > 0)
				{
					if (moveFromColumn < fixedColumns.Count && moveToColumn >= fixedColumns.Count)
						return;

					if (moveFromColumn >= fixedColumns.Count && moveToColumn < fixedColumns.Count)
						return;
				}

				columnMovedFlag = true;

				ColMoveEventArgs e = new ColMoveEventArgs(moveFromColumn, moveToColumn);
				this.grid.FireColumnMove(e);

				if (!e.Cancel) 
				{
					int lftcol = this.GetFirstColumnIndex();
					bool fireLeftCol = false;

					// Moving the first shown column, or onto its place, raises the scroll changed
					// event afterwards when there are no fixed columns.
					if (lftcol == this.moveFromColumn || lftcol == this.moveToColumn)
					{
						if (this.fixedColumns.Count == 0)
							fireLeftCol = true;
					}

					C1DisplayColumn fi = this.displayColumns[this.moveFromColumn];
					this.displayColumns.RemoveAt(this.moveFromColumn);
					this.displayColumns.Insert(this.moveToColumn, fi);

					this.LayoutColumns();
					this.InvalidateGrid();

					if (fireLeftCol) 
						this.grid.OnScrollValueChanged(new SplitEventArgs(this.grid.splits.IndexOf(this)));
				}
				columnMovedFlag = false;
			}
		}

		#endregion

		#region Column Dragging Methods
		// release a pressed header or footer button
		internal bool ClearHeaderPress() 
		{
			// Repaints a pressed header or footer button, unlocks the view locked at the press,
			// and clears the press; returns whether a press was active.
			if (this.headerPressState != ResizeTarget.None) 
			{
				switch (this.headerPressState) 
				{
					case ResizeTarget.HeaderButton:
						this.InvalidateColumnHeader(this.cachedRowIndex);
						break;

					case ResizeTarget.FooterButton:
						this.InvalidateColumnFooter(this.cachedRowIndex);
						break;
				}
				this.headerPressState = ResizeTarget.None;

				this.EndUpdate();
				this.cachedRowIndex = -1;
				return true;
			}
			return false;
		}
		#endregion

		#region Column Management methods
		// Autosize the width of a column to its widest content
		internal void AutoSizeColumn(C1DisplayColumn ar)
		{
			// Measures the caption with the heading style when headers show and every row's text
			// with the column style, skipping the add-new row, and uses the largest width. The
			// layout and the fixed width are refreshed afterwards.
			int numrows = this.RowCount;
			if (this.AllowAddNew)
				numrows--;

			Graphics g = this.grid.CreateGraphics();

			Style cs = this.GetHeadingStyle(ar);
			int maxAutoSizeWid = 0;
			if (this.showColumnHeaders) 
			{
				// The header and each cell are measured with MeasureCellWidth, and the largest
				// result becomes the width.
				maxAutoSizeWid = cs.MeasureCellWidth(g, ar.dataColumn.Caption);
			}

			for (int pi = 0; pi < numrows; pi++) 
			{
				string tmpvalue = this.GetCellText(pi, ar);
				int wdt = ar.Style.MeasureCellWidth(g, tmpvalue);
				if (wdt > maxAutoSizeWid) 
				{
					maxAutoSizeWid = wdt;
				}
			}
			g.Dispose();

			ar.Width = maxAutoSizeWid;

			// calc new positions
			this.RecalcLayout();
			this.InvalidateRect(this.ClientRect);

			if (this.fixedColumns.Count > 0)
				this.ComputeRowsWidth();
		}

		/// <summary>
		/// Fires when the column collection has been cleared.
		/// </summary>
		/// <param name="collection">C1DisplayColumnCollection that has been cleared.</param>
		protected internal virtual void displayCollectionClearedComplete(C1DisplayColumnCollection collection)
		{
			this.OnColumnsCleared();
			this.InvalidateGrid();
		}

		/// <summary>
		/// Editing needs visible columns and rows, a view that is not read-only, an unlocked
		/// current column and the frame's _allowEdit flag.
		/// </summary>
		protected virtual bool canEdit()
		{
			if (this.VisibleColumnCount == 0 || this.RowCount == 0)
				return false;

			if (this.readOnlyView)
				return false;

			if (this.displayColumns[this.currentColumn].Locked)
				return false;

			// Editing also needs the frame flag _allowEdit.
			if (this.grid._allowEdit)
				return true;

			return false;
		}

		/// <summary>
		/// In MultiExtended mode with Shift held, the range is extended to the new cell, seeded
		/// with the current cell when empty, and SelChange may undo it. Otherwise the selection is
		/// cleared and false is returned.
		/// </summary>
		internal bool ExtendSelection(int newr, int newc)
		{
			// determine if shift key is down first thing
			Keys k = Control.ModifierKeys;

			if (this.grid._selectionMode == SelectionModeEnum.MultiExtended && (k & Keys.Shift)!=0) 
			{
				this.SaveSelectionState();

				// add the previous current cell back to the selection set
				if (this.grid._rangeSelectionTracker.IsEmpty)
					this.grid._rangeSelectionTracker.ExtendSelection(this, this.currentRow, this.currentColumn);

				this.grid._rangeSelectionTracker.ExtendSelection(this, newr, newc);
				this.RestoreSelectionState();

				return true;
			}

			// invalidate the selection set and go back to a single selection
			this.ClearSelectionState();
			return false;
		}

		// moves down one row
		internal virtual void CancelEdit()
		{
			// Moves down one row in two passes: the first records the target in _movedWithMouse,
			// then BeforeRowColChange may cancel, and only then does the second pass move. The
			// other key moves follow the same pattern.
			this.grid._movedWithMouse.Reset();
		
			if (this.CancelEdit(true) == true) 
			{
				System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
				this.grid.RaiseBeforeRowColChange(e);
				if(e.Cancel) 
				{
					return;
				}
				this.CancelEdit(false);
			}
		}

		/// <summary>
		/// Move down one row in the grid
		/// </summary>
		/// <param name="eval">If <b>true</b>, only the target cell is registered.
		/// If <b>false</b>, the move is performed.</param>
		internal virtual bool CancelEdit(bool eval)
		{
			// No move from the last row. The perform pass scrolls one row when the target is the
			// cut bottom row or below the view, then updates selection and makes the target
			// current.
			if (this.currentRow >= this.RowCount-1) 
			{
				return false;
			}

			int ttg = this.currentRow + 1;

			if (eval) 
			{
				this.grid._movedWithMouse.SetSplitRowCol(this.grid.splits.IndexOf(this), ttg, this.currentColumn);
			} 
			else 
			{
				if (ttg == this.GetBottomRow() && this.partialRow(ttg)) 
					this.ScrollToRowIndex(this.GetTopRow()+1);
				else if (ttg > this.GetBottomRow())
					this.ScrollToRowIndex(this.GetTopRow()+1);

				this.ExtendSelection(ttg, this.currentColumn);

				this.SetCurrentRowIndex(ttg);
			}

			return true;
		}

		protected virtual void keyUp()
		{
			this.grid._movedWithMouse.Reset();

			if (this.keyUp(true) == true) 
			{
				System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
				this.grid.RaiseBeforeRowColChange(e);
				if (e.Cancel) 
				{
					return;
				}
				this.keyUp(false);
			}
		}

		// Move up one row in the grid
		protected virtual bool keyUp(bool eval)
		{
			// Moves up one row unless already at the first row.
			if (this.currentRow > 0) 
			{
 				if (eval) 
				{
					this.grid._movedWithMouse.SetSplitRowCol(this.grid.splits.IndexOf(this), this.currentRow-1, this.currentColumn);
				} 
				else 
				{
					this.ExtendSelection(this.currentRow-1, this.currentColumn);

					this.SetCurrentRowIndex(this.currentRow-1);
				}
				return true;
			}

			return false;
		}

		protected virtual void keyLeft()
		{
			this.grid._movedWithMouse.Reset();
			if (this.keyLeft('\0', true))
			{
				System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
				this.grid.RaiseBeforeRowColChange(e);
				if (e.Cancel) 
				{
					return;
				}
				this.keyLeft('\0', false);
			}
		}

		/// <summary>
		/// Move left one column in the grid
		/// </summary>
		/// <param name="key">The key that caused the move.</param>
		/// <param name="eval">If <b>true</b>, only the target cell is registered.
		/// If <b>false</b>, the move is performed.</param> 
		protected virtual bool keyLeft(char key, bool eval)
		{
			// With no visible column to the left, the move goes to the left neighbor view in the
			// same row; without a neighbor it wraps to the last focusable view and the previous
			// row, but only when _wrapCellPointer is set and the row is not the first. The target
			// column is that view's last visible column. Tab moves do not extend the selection.
			int leftCol = this.GetLastVisibleCol(this.currentColumn - 1);
			if( leftCol < 0)	
			{
				if (eval) 
					this.grid._movedWithMouse.Row = this.currentRow;

				View left = this.grid._splitter.GetLeftNeighbor(this);
				if (left == null) 
				{
					if (!this.grid._wrapCellPointer || this.currentRow == 0)
						return false;
				}

				if (left == null) 
				{
					left = this.grid._splitter.GetLastFocusableView();
					if (left == null) 
						return false;
					if (eval) 
					{
						this.grid._movedWithMouse.Row = this.currentRow - 1;
					} 
					else 
					{
						this.grid.SetDataPosition(this.currentRow-1);
					}
				}

				if (left != null) 
				{
					if (eval) 
					{
						this.grid._movedWithMouse.Split = this.grid.splits.IndexOf(left);
						this.grid._movedWithMouse.Col = left.GetLastVisibleCol(left.ColumnCount - 1);
					} 
					else 
					{
						this.grid._splitter.TrySetActiveView(left);
						this.invalidateCurrentCell();
						left.SetCurrentColumn(left.GetLastVisibleCol(left.ColumnCount - 1));
						left.invalidateCurrentCell();
					}
					return true;
				}
			}

			if (leftCol >= 0) 
			{
				if (eval) 
				{
					this.grid._movedWithMouse.SetSplitRowCol(this.grid.splits.IndexOf(this), this.currentRow, leftCol);
				} 
				else 
				{
					if (key != '\t')
						this.ExtendSelection(this.currentRow, leftCol);

					this.SetCurrentColumn(leftCol);
				}
				return true;
			}

			return false;
		}

		protected virtual void keyRight()
		{
			this.grid._movedWithMouse.Reset();

			if (this.keyRight(true)) 
			{
				System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
				this.grid.RaiseBeforeRowColChange(e);
				if (e.Cancel) 
				{
					return;
				}
				this.keyRight(false);
			}
		}

		// Move right one column in the grid
		protected virtual bool keyRight(bool eval)
		{
			// When the next column lies past the shown range, the perform pass scrolls first and
			// the move continues. With no column to the right, the move goes to the right neighbor
			// view or wraps to the first focusable view and next row when allowed.
			int rightCol = this.GetFirstVisibleCol(this.currentColumn + 1);
			
			if (rightCol  > this.GetLastColumnIndex()) 
			{
				if (!eval) 
				{
					if (this.GetLastColumnIndex() == this.GetLastVisibleCol(this.ColumnCount-1))
					{
						this.ScrollColumnIntoView(this.GetLastColumnIndex());
					}
					else
						this.ScrollToColumn(this.GetFirstVisibleCol(this.GetFirstColumnIndex()+1));
				}
			}
			else if (rightCol < 0) 
			{
				// there are no columns available to the right, so try moving down
				if (eval) 
					this.grid._movedWithMouse.Row = this.currentRow;

				View right = this.grid._splitter.GetRightNeighbor(this);
				if (right == null) 
				{
					if (!this.grid._wrapCellPointer || this.currentRow == this.RowCount-1)
						return false;
				}

				if (right == null) 
				{
					right = this.grid._splitter.GetFirstFocusableView();
					if (right == null) 
						return false;
					if (eval) 
						this.grid._movedWithMouse.Row = this.currentRow+1;
                    else 
					{
						this.grid.SetDataPosition(this.currentRow+1);
					}
				}

				if (right != null) 
				{
					if (eval) 
					{
						this.grid._movedWithMouse.Split = this.grid.splits.IndexOf(right);
						this.grid._movedWithMouse.Col = right.GetFirstVisibleCol(0);
					} 
					else 
					{
						this.grid._splitter.TrySetActiveView(right);
						this.invalidateCurrentCell();
						right.SetCurrentColumn(right.GetFirstVisibleCol(0));
						right.invalidateCurrentCell();
					}
					return true;
				}
			}

			if (rightCol >= 0) 
			{
				if (eval) 
				{
					this.grid._movedWithMouse.SetSplitRowCol(this.grid.splits.IndexOf(this), this.currentRow, rightCol);
				} 
				else 
				{
					this.ExtendSelection(this.currentRow, rightCol);

					this.SetCurrentColumn(rightCol);
				}
				return true;
			}

			return false;
		}

		protected virtual void keyPgDown()
		{
			this.grid._movedWithMouse.Reset();

			if (this.keyPgDown(true) == true)
			{
				System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
				this.grid.RaiseBeforeRowColChange(e);
				if (e.Cancel) 
				{
					return;
				}
				this.keyPgDown(false);
			}
		}

		// Move down one page in the grid
		protected virtual bool keyPgDown(bool eval)
		{
			// Targets the last fully shown row. When the current row is already there, the view is
			// scrolled so that row becomes the top and the new last fully shown row is used; this
			// scroll also happens during the evaluation pass.
			if (this.currentRow >= this.RowCount-1) 
			{
				return false;
			}

			int totalspl = this.currentRow;

			int bottomRow = this.GetBottomRow();
			// if the bottom row isn't entirely viewable,
			if (this.partialRow(bottomRow)) 
			{
				bottomRow--;
			}

			if(totalspl == bottomRow) 
			{
				this.ScrollToRowIndex(bottomRow);
				bottomRow = this.GetBottomRow();

				if (this.partialRow(bottomRow)) 
				{
					bottomRow--;
				}
			}

			// set the current row to the bottom row
			if (eval) 
			{
				this.grid._movedWithMouse.SetSplitRowCol(this.grid.splits.IndexOf(this), bottomRow, this.currentColumn);
			} 
			else 
			{
				this.ExtendSelection(bottomRow, this.currentColumn);

				this.SetCurrentRowIndex(bottomRow);
			}

			return true;
		}

		protected virtual void keyPgUp()
		{
			this.grid._movedWithMouse.Reset();

			if (this.keyPgUp(true) == true) 
			{
				System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
				this.grid.RaiseBeforeRowColChange(e);
				if (e.Cancel) 
				{
					return;
				}
				this.keyPgUp(false);
			}
		}

		/// <summary>
		/// Implements PgUp functionality
		/// </summary>
		/// <param name="eval">If <b>true</b>, only the target cell is registered.
		/// If <b>false</b>, the move is performed.</param>
		protected virtual bool keyPgUp(bool eval)
		{
			// Targets the top row. When already there, the top row is aligned with the bottom so
			// the page above comes in, and a cut new top row, unless it is row 0, is replaced by
			// the row after it.
			if (this.currentRow <= 0) 
			{
				return false;
			}

			int splitRow = this.GetTopRow();
			// if the current row is the top row...
			if (this.currentRow == splitRow) 
			{
				this.adjustBottomRow(splitRow);
				splitRow = this.GetTopRow();
				if (this.partialRow(splitRow) && splitRow != 0)
					this.ScrollToRowIndex(splitRow = splitRow+1);
			}

			if (eval) 
			{
				this.grid._movedWithMouse.SetSplitRowCol(this.grid.splits.IndexOf(this), splitRow, this.currentColumn);
			} 
			else 
			{
				this.ExtendSelection(splitRow, this.currentColumn);

				this.SetCurrentRowIndex(splitRow);
			}

			return true;
		}

		protected virtual void keyHome()
		{
			this.grid._movedWithMouse.Reset();

			if (this.keyHome(true) == true)
			{
				System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
				this.grid.RaiseBeforeRowColChange(e);
				if (e.Cancel) 
				{
					return;
				}
				this.keyHome(false);
			}
		}

		// move to the beginning of a row
		protected virtual bool keyHome(bool eval)
		{
			// Home moves to the first visible column of the row, and reports no move when already
			// there.
			int para = this.GetFirstVisibleCol(0);
			if (para != this.currentColumn)
			{
				if (eval) 
				{
					this.grid._movedWithMouse.SetSplitRowCol(this.grid.splits.IndexOf(this), this.currentRow, para);
				} 
				else 
				{
					this.SetCurrentColumn(para);
				}

				return true;
			}

			return false;
		}

		protected virtual void keyEnd()
		{
			this.grid._movedWithMouse.Reset();

			if (this.keyEnd(true) == true) 
			{
				System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
				this.grid.RaiseBeforeRowColChange(e);
				if (e.Cancel) 
				{
					return;
				}
				this.keyEnd(false);
			}
		}

		// move to the end of a row
		protected virtual bool keyEnd(bool eval)
		{
			// End moves to the last visible column of the row, and reports no move when already
			// there.
			int para = this.GetLastVisibleCol(this.ColumnCount - 1);
			if (para != this.currentColumn)
			{
				if (eval) 
				{
					this.grid._movedWithMouse.SetSplitRowCol(this.grid.splits.IndexOf(this), this.currentRow, para);
				} 
				else 
				{
					this.SetCurrentColumn(para);
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Creates a new display column for a data column and returns a reference to it.
		/// </summary>
		/// <returns>A new C1DisplayColumn</returns>
		internal C1DisplayColumn CreateDisplayColumn(C1DataColumn dataColumn)
		{
			return (new C1DisplayColumn(this, dataColumn));
		}

		/// <summary>
		/// Recreate columns from a list of supplied columns
		/// </summary>
		/// <param name="columns"><see cref="C1DataColumnCollection"/> to load.</param>
		internal virtual void RebuildColumns(C1DataColumnCollection columns)
		{
			// clearingColumns keeps RecalcLayout from running while the collection is empty
			// mid-rebuild. Old columns are disposed, one visible display column is made for each
			// data column of level 0, and horizontal scroll and the current column are reset.
			this.clearingColumns = true;

			foreach(C1DisplayColumn dc in this.displayColumns)
			{
				dc.Dispose();
			}

			this.displayColumns.Clear();

			if (columns != null)
			{
				for (int i = 0; i < columns.Count; i++) 
				{
					C1DataColumn coldef = columns[i];
					
					if (coldef.Level != 0) 
						continue;

					C1DisplayColumn cp = this.CreateDisplayColumn(coldef);
					cp.Visible = true;

					this.displayColumns.Add(cp);
				}
			}

			this.leftColumnOffset = 0;
			this.leftColumnCache = this.rightColumnCache = -1;
			this.currentColumn = 0;

			this.clearingColumns = false;
		}

		internal void InsertRow(int row)
		{
			// When the first row arrives while a selection already exists, every view's current
			// row is set to 0 and SelectionChanged is raised.
			SplitState tmpRow = new SplitState();
			this.rows.Insert(row, tmpRow);

			if (this.rows.Count == 1 && this.grid.selectedIndices.Count > 0) 
			{
				this.grid._splitter.SetViewsCurrentRow(0);
				this.grid.OnSelectionChanged(EventArgs.Empty);
			}

			this.RecalcLayout();
			this.InvalidateGrid();
		}

		internal void RemoveRow(int row)
		{
			// Indexes beyond the row states are ignored, but the layout is recalculated anyway;
			// when the view is scrolled and the last row is at the bottom, the bottom is realigned
			// to fill the gap.
			int oldRowsCount = this.rows.Count;

			if(row < oldRowsCount) 
			{
				this.rows.RemoveAt(row);
				if (oldRowsCount == 1)
				{
					this.topRowCache = -1;
				}
			}

			this.RecalcLayout();

			if (this.GetTopRow() != 0 && this.GetBottomRow() == this.RowCount-1)
				this.adjustBottomRow();

			this.InvalidateGrid();
		}

		internal virtual void ResetRows(int rowCount)
		{
			// With rowCount 0 the existing, cleared collection is kept; otherwise a new one with
			// that many states is made, plus one for the add-new row. Scroll position, row caches
			// and the current row are reset.
			if (this.rows != null)
				this.rows.Clear();

			if (rowCount > 0) 
			{
				this.rows = new SplitStateCollection();
				for (int i = 0; i < rowCount; i++) 
				{
					SplitState dr = new SplitState();
					this.rows.Add(dr);
				}
			}

			if (this.AllowAddNew) 
			{
				SplitState dr = new SplitState();
				this.rows.Add(dr);
			}

			this.topRowOffset = 0;
			this.topRowCache = this.bottomRowCache = -1;
			this.currentRow = -1;
		}
		#endregion

		#region Cell Data methods
		/// <summary>
		/// Retrieves the value to be displayed in the edit control for a cell.
		/// </summary>
		/// <param name="row">The row whose value being requested.</param>
		/// <param name="dc">The column whose value is being requested.</param>
		/// <returns>The string to be displayed in the editor.</returns>
		protected virtual string getEditData(int row, C1DisplayColumn dc)
		{
			return this.GetCellText(row, dc);
		}

		/// <summary>
		/// Retrieves the text to be displayed in the cell (row,col).
		/// </summary>
		internal virtual string GetCellText(int row, C1DisplayColumn dc) 
		{
			// Text comes formatted from the frame for the row and the display column's data
			// column.
			return this.grid.GetFormattedText(row, dc.dataColumn);
		}

		internal virtual string GetCellText(int[] rows, C1DisplayColumn dc) 
		{
			return this.grid.GetFormattedRecordText(rows, dc.dataColumn);
		}

		/// <summary>
		/// Sets the text for the cell (row,col).
		/// </summary>
		/// <returns>True if text was set false if no action was performed.</returns>
		internal virtual bool ValidateCell(int row, C1DisplayColumn dc, string newval) 
		{
			// Writes through the frame's current row text, returning whether text was written.
			return this.grid.WriteCurrentRowText(dc.dataColumn, newval);
		}

		internal virtual bool ValidateCell(int[] rows, C1DisplayColumn dc, string newval) 
		{
			return this.grid.WriteRecordText(rows, dc.dataColumn, newval);
		}
		#endregion

		#region Invalidation Methods
		/// <summary>
		/// Invalidates the header and data cells of a data column.
		/// </summary>
		internal void InvalidateColumnByData(C1DataColumn dataColumn) 
		{
			int oldCol = this.displayColumns.IndexOf(dataColumn);
			if (oldCol < 0) 
				return;

			this.InvalidateColumnHeader(oldCol);
			this.InvalidateColumn(oldCol);
		}

		/// <summary>
		/// Invalidates a specific row in the grid.
		/// </summary>
		/// <param name="row">The row to invalidate.</param>
		internal void InvalidateRowCells(int row) 
		{
			// Rows outside the view are skipped; otherwise shown scrollable cells, fixed cells and
			// the row selector are repainted.
			if (row < this.GetTopRow() || row > this.GetBottomRow())
				return;

			for (int i = this.GetFirstColumnIndex(); i <= this.GetLastColumnIndex(); i++) 
			{
				C1DisplayColumn dc = this.displayColumns[i];
				if (dc != null && dc.Visible)
				{
					Rectangle bd = this.GetCellBounds(row, i);
					this.InvalidateRect(bd);
				}
			}

			for (int i = 0; i < this.fixedColumns.Count; i++) 
			{
				C1DisplayColumn dc = this.displayColumns[i];
				if (dc != null && dc.Visible)
				{
					Rectangle bd = this.GetCellBounds(row, i);
					this.InvalidateRect(bd);
				}
			}

			// now the record selector
			this.InvalidateRecordSelectorRow(row);
		}

		internal void InvalidateRecordSelectorAt(int row)
		{
			this.InvalidateRecordSelectorRow(row);
		}

		/// <summary>
		/// Invalidates the record selector of a row.
		/// </summary>
		internal void InvalidateRecordSelectorRow(int row) 
		{
			// The header selector (-1) is always repainted; data row selectors only for rows in
			// view.
			if(this.showRecordSelectors) 
			{
				if (row == -1 || (row>=this.GetTopRow() && row <= this.GetBottomRow()))
				{
					this.InvalidateRect(this.getRecordSelectorRect(row));
				}
			}
		}

		/// <summary>
		/// Invalidates the current cell of a display.
		/// </summary>
		internal void InvalidateCurrentCellAgain() 
		{
			this.InvalidateCell(this.currentRow, this.currentColumn);
		}

		///<summary>
		///Invalidates a data column for the current row.
		///</summary>
		internal void InvalidateDataColumn(C1DataColumn dataColumn)
		{
			this.InvalidateCellInColumn(this.currentRow, dataColumn);
		}

		///<summary>
		///Invalidates a specific data column of the given row.
		///</summary>
		///<remarks>
		/// <para>If the column is not visible, nothing is redrawn.</para>
		///</remarks>
		internal void InvalidateCellInColumn(int row, C1DataColumn dataColumn) 
		{
			// Only rows in view, and columns that are shown or fixed, are repainted.
			if ((row >= this.GetTopRow()) && row <= this.GetBottomRow()) 
			{
				int n = this.displayColumns.IndexOf(dataColumn);
				if ((n >= this.GetFirstColumnIndex()) && (n <= this.GetLastColumnIndex()) || (n < this.fixedColumns.Count))
					this.InvalidateCell(row, n);
			}
		}

		#endregion

		#region Size Management Methods
		/// <summary>
		/// compute geometry of whole control client area
		/// </summary>
		protected virtual void computeRectAreas() 
		{
			// All three areas start as the client rectangle. A split header takes
			// columnFooterHeight off the top; then the selector column is removed on the left, or
			// in right-to-left layout the area moves right past a needed vertical bar and loses a
			// pixel. A 400 by 300 client with header text, a 17 pixel band and 17 pixel selectors
			// gives data at 17,17 sized 383 by 283.
			this.dataRect = this.headerRect = this.clientRect;
			if(this.splitHeaderText.Length!=0) 
			{
				this.dataRect.Y += this.columnFooterHeight;
				this.dataRect.Height -= this.columnFooterHeight;
			}

			if(this.grid.RightToLeft == RightToLeft.No)
			{
				this.dataRect.X += this.RecordSelectorWidth;
				this.dataRect.Width -= this.RecordSelectorWidth;
			}
			else 
			{
				this.dataRect.X += this.verticalScrollBar.needed ? this.verticalScrollBar.Width : 0;
				this.dataRect.Width -= 1;
			}
		}

		// compute the rectangle which contains the header area
		protected virtual void computeColHeaderArea() 
		{
			// The header band takes the top columnHeaderHeight pixels of the data area when
			// headers are shown.
			this.headerRect = this.dataRect;

			if(this.showColumnHeaders) 
			{
				this.headerRect.Height = this.columnHeaderHeight;
				
				this.dataRect.Y += this.columnHeaderHeight;
				this.dataRect.Height -= this.columnHeaderHeight;
			}
		}

		// compute the rectangle which contains the footer area
		protected virtual void computeColFooterArea() 
		{
			// The footer band sits at the bottom of the data area and is one pixel taller than
			// footerRowHeight: a data bottom of 283 and a 17 pixel footer give Y 266 and height
			// 18, and the data area loses 17 pixels.
			this.footerRect = this.dataRect;
			
			if(this.showFooter) 
			{
				this.footerRect.Height = this.footerRowHeight + 1;
				this.footerRect.Y = this.dataRect.Bottom - this.footerRowHeight;
				this.dataRect.Height -= this.footerRect.Height - 1;
			}
		}

		/// <summary>
		/// Reserves space for the vertical and horizontal scroll bars.
		/// </summary>
		internal void ReduceAreasForScrollBars()
		{
			// Needed bars take their width and height off the data area.
			if(this.verticalScrollBar != null && this.verticalScrollBar.needed) 
			{
				this.dataRect.Width -= this.verticalScrollBar.Width;
			}

			if(this.horizontalScrollBar != null && this.horizontalScrollBar.needed)
			{
				this.dataRect.Height -= this.horizontalScrollBar.Height;
			}
		}

		internal virtual void OnColumnsCleared()
		{
			this.RecalcLayout();
		}

		// recalculates the areas of the view
		internal void ComputeAreas()
		{
			// The order matters: the footer is placed after the scroll bar space is removed, so it
			// sits above the horizontal bar.
			this.computeRectAreas();
			this.computeColHeaderArea();
			this.ReduceAreasForScrollBars();
			this.computeColFooterArea();
		}
		#endregion

		#region Scrollbar Related Methods
		internal virtual void ApplyScrollBarAdjustments()
		{
			if(this.verticalScrollBar.needed) 
			{
				this.dataRect.Width -= this.verticalScrollBar.Width;
			}

			if(this.horizontalScrollBar.needed) 
			{
				this.dataRect.Height -= this.horizontalScrollBar.Height;
			}
		}

		/// <summary>
		/// Recalcs the view layout from scratch and updates the scroll bars accordingly.
		/// </summary>
		internal virtual void RecalcLayout()
		{
			// Skips work without a frame, with an empty client area, while columns are rebuilt, or
			// when already running. Areas, column offsets and row positions are recomputed, and
			// the scroll position is pulled back when content no longer reaches it; then the bars
			// are updated and the caches cleared.
			if ((object)this.grid == null)
				return;

			if (this.clientRect.Height == 0 || this.clientRect.Width == 0)
				return;

			if (clearingColumns)
				return;

			if (layoutInProgress) return;
			layoutInProgress = true;

			this.ComputeAreas();
			this.LayoutColumns();

			// recalc row positions
			this.ComputeRowsHeight();

			this.SetLeftColumn(this.leftColumnOffset);

			if (this.totalRowHeight < this.topRowOffset || this.totalRowHeight < this.dataRect.Height)
			{
				if (this.topRowCache != -1)
					this.ScrollToRowIndex(this.topRowCache);
			}

			if (this.verticalScrollBar != null && this.verticalScrollBar.Visible)
			{
				// For example 500 pixels of rows with the bar at 350 and a page of 200 end within
				// the page, since 500 is at most 549, so the bottom is realigned.
				if (this.totalRowHeight <= this.verticalScrollBar.Value + this.verticalScrollBar.LargeChange-1)
					adjustBottomRow();
			}

			// When the last shown column now ends inside the data area, the horizontal offset is
			// reduced to line its right edge up with the right side.
			if(this.GetColumnScrollOffset(this.GetLastColumnIndex()) < 0)
				this.ScrollColumnIntoView(this.GetLastColumnIndex());

			this.UpdateScrollBars();

            bottomRowCache = topRowCache = -1;
			rightColumnCache = -1;

			if(this.resizeOnLayout)
				this.leftColumnCache = -1;

			layoutInProgress = false;
		}

		internal bool IsInSplitHeader(System.Drawing.Point p)
		{
			if (this.splitHeaderText.Length > 0)
			{
				Rectangle rc = this.clientRect;
				rc.Height = this.columnFooterHeight;
				if (rc.Contains(p))
					return true;
			}
			return false;
		}

		#endregion
		#region Mouse Methods
		/// <summary>
		///		Shows the cell tip for the cell, header or footer under the point.
		/// </summary>
		/// <param name="p">Current cursor coordinates</param>
		internal void ShowCellTip(System.Drawing.Point p)
		{ 
			// Finds what is under the point: split header, selector corner or caption band give a
			// tip with no text; a header gives the caption with row -2, a footer the footer text
			// with row -3, a data cell its text, and a record selector its row with column -1. The
			// FetchCellTips handler decides the tip text, being told whether the text already fits
			// in its cell.
			int tmpRow = -1;
			int tipRow = -1;
			int tmpCol = -1;
			int styleCol = -1;

			bool fce = false;
			bool fRet = false;
			bool fRef = true;

			Rectangle rcSelHdr = System.Drawing.Rectangle.Empty;
			Rectangle rcHh = Rectangle.Empty;
			if (this.showColumnHeaders && this.showRecordSelectors)
			{ 
				rcSelHdr = this.headerRect;
				rcSelHdr.Height = columnHeaderHeight;
				Rectangle cr = this.ClientRect;
				rcSelHdr.X = cr.Left;
				rcSelHdr.Width = this.RecordSelectorWidth;
			}

			if (grid._cellCaptionView.Length > 0)
			{
				rcHh = grid.ClientRectangle;
				rcHh.Height = grid._cellCaptionHeight;
			}						

			if (this.IsInSplitHeader(p))
			{
				fce = true;
				fRef = false;
			} 
			else if (rcSelHdr.Contains(p) || rcHh.Contains(p))
			{
				fce = true;
				fRef = false;
			}
			else if ((tmpCol = this.HitTestColumnHeaderIndex(p)) >= 0)
			{
				// No tip over a header where the split size box sits.
				if (this.GetPointAt(p.X, p.Y) == PointAtEnum.AtSplitSizeBox)
					return; 

				tmpRow = -2;
				fce = fRet = true;
				styleCol = tmpCol;
				tipRow = this.GetTopRow();
			}
			else if ((tmpCol = this.HitTestColumnFooterIndex(p)) >= 0)
			{
				tmpRow = -3;
				fce = fRet = true;
				styleCol = tmpCol;
				tipRow = this.GetBottomRow();
			}
			else if (this.HitTestAll(p, out tmpRow, out tmpCol))
			{
				tipRow = tmpRow;
				styleCol = tmpCol;
				fce = fRet = true;
			}
			else if (this.HitTestRecordSelector(p, out tmpRow))
			{
				fce = true;
				tipRow = tmpRow;
				styleCol = this.GetFirstColumnIndex();
				tmpCol = -1;
			}
			else 
			{
				tmpRow = tmpCol = -1;
				fRef = false;
				fce = false;
			}			

			if (fce) 
			{
				int rw = this.grid.splits.IndexOf(this);
				string cellVal = String.Empty;

				if (fRet)
				{
					if (tmpRow == -2)
						cellVal = this.displayColumns[tmpCol].dataColumn.Caption;
					else if (tmpRow == -3)
						cellVal = this.displayColumns[tmpCol].dataColumn.FooterText;
					else
						cellVal = this.GetCellText(tmpRow, this.displayColumns[tmpCol]);
				}

				Style defStyle = this.defaultStyle.Clone2();
				int numrows = this.rows.Count;

				if (fRef) 
				{
					if (tmpRow == -2) 
					{
						// column header
						defStyle = this.displayColumns[styleCol].HeadingStyle.Clone2();
					} 
					else if (tmpRow == -3)
					{
						// column footer
						defStyle = this.displayColumns[styleCol].FooterStyle.Clone2();
					}
					else if (tipRow < numrows && numrows > 0)
					{
						// data cell
						defStyle = this.GetCellStyle(tipRow, this.displayColumns[styleCol]).Clone2();
					}
				}

				defStyle.ForeColor = System.Drawing.SystemColors.InfoText;
				defStyle.BackColor = System.Drawing.SystemColors.Info;

				Rectangle rcCell = Rectangle.Empty;
				if (tmpRow == -2) 
				{
					rcCell = this.GetColumnRect(tmpCol);
					rcCell.Offset(0,1);
				}
				else if (tmpRow == -3) 
				{
					rcCell = this.getColumnFooterRect(tmpCol);
					rcCell.Offset(0,1);
				}
				else if ((tmpRow>=0) && (tmpCol>=0))
				{
					rcCell = this.GetCellBounds(tmpRow, tmpCol);
					rcCell.Offset(-1, -1);
				}

				// fit is true when the measured text, plus 2 pixels, fits in the cell; when
				// _cellTipWidth is not -1 the cell rectangle takes the text size.
				bool fit = false;
				Rectangle cellRect = rcCell;
				if (!rcCell.IsEmpty)
				{
					Graphics g = grid.CreateGraphics();
					Rectangle vs = SystemInformation.WorkingArea;
					SizeF sft = defStyle.MeasureText(g, cellVal, vs.Size);
					sft.Width += 2.0f;
					Size sz = Size.Ceiling(sft);
					if (sz.Height <= rcCell.Size.Height && sz.Width <= rcCell.Size.Width) fit = true;
					g.Dispose();
					if (grid._cellTipWidth != -1) 
						rcCell.Size = sz;
				}

                FetchCellTipsEventArgs fctea = new FetchCellTipsEventArgs(rw, tmpCol, tmpRow, cellVal, fit, defStyle);
                this.grid.RaiseFetchCellTips(fctea);

                if (fctea.CellTip.Length > 0)
                {
                    CellTipWindow toolTip = grid.TipWindow;

                    int iWrapWidth = 0;
	                if (grid._cellTipWidth > 0)
                    {
                        rcCell.Width = grid._cellTipWidth;
                    }
                    iWrapWidth = rcCell.Width;

                    // Anchored tips start at the cell's top left, or top right in right-to-left
                    // layout; other tips sit below the cursor by three quarters of its height, 24
                    // pixels for a 32 pixel cursor.
                    if (grid._cellTips == CellTipEnum.Anchored & fRef) 
                    {
                        if (grid.RightToLeft == RightToLeft.Yes)
                            p = new Point(cellRect.Right, rcCell.Location.Y);
                        else
                        p = rcCell.Location;
                        p = this.ClientToScreen(p);
                    }
                    else
                    {
                        p = this.ClientToScreen(p);
                        int cursorHeight = SystemInformation.CursorSize.Height;
                        p.Y += cursorHeight/2 + cursorHeight/4;
                    }
                    rcCell.Location = p;     

                    Style style = defStyle.Clone2();

                    style.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.TextOnly;

                    // Set RTL text alignment if column exists
                    if (this.grid.RightToLeft == RightToLeft.Yes && tmpCol > -1)
                        style.HorizontalAlignment = this.MirrorAlignment(style.HorizontalAlignment, this.displayColumns[tmpCol].dataColumn.dataType);

                    Rectangle vscreen = SystemInformation.VirtualScreen;
                    Graphics g = grid.CreateGraphics();
                    SizeF szft = defStyle.MeasureText(g, fctea.CellTip, vscreen.Size);
                    szft.Width += 2.0f;
                    Size sz = Size.Ceiling(szft);
                    g.Dispose();

                    if (grid.RightToLeft != RightToLeft.Yes)
                    {
                        // A tip running past the screen's right edge is moved left: an anchored
                        // tip ends at the cell's right if there is room, otherwise starts at x 1,
                        // and a free tip is pushed against the edge with 6 pixels spare.
                        if (p.X + sz.Width > vscreen.Right)
                        {
                            if (grid._cellTips == CellTipEnum.Anchored)
                            {
                                if (rcCell.Left - sz.Width > vscreen.Left)
                                {
                                    rcCell.Intersect(vscreen);
                                    p.X = rcCell.Right - sz.Width;
                                }
                                else
                                    p.X = 1;
                            }
                            else
                            {
                                p.X = vscreen.Right - (sz.Width + 6);
                            }
                        }

                        if (p.X < vscreen.Left) p.X = vscreen.Left;
                    }

                    if (p.Y + sz.Height > vscreen.Bottom)
                    {
                        if (grid._cellTips == CellTipEnum.Anchored)
                        {
                            p.Y = rcCell.Bottom - sz.Height;
                        }
                        else
                        {
                            p.Y = vscreen.Bottom - (sz.Height + 4);
                        }
                    }

                    toolTip.LayoutTip(fctea.CellTip, p, style.Data, vscreen.Size, iWrapWidth, grid.RightToLeft == RightToLeft.Yes);
                    toolTip.Show();

                    // When a focus host exists, the tip is brought to the front and briefly
                    // focused with _takingFocus set, then focus returns to the host if it had it.
                    if (this.grid._focusHost != null)
                    {
                        toolTip.BringToFront();
                        bool activex = this.grid._focusHost.Focused;
                        toolTip._takingFocus = true;
                        toolTip.Focus();
                        toolTip._takingFocus = false;
                        if (activex)
                            this.grid._focusHost.Focus();
                        if (grid._isComboList && this.grid.Focused) toolTip.Focus();
                    }
                }
            }
		}
		#endregion

		#region Frame Functions

		// clip the drawing area to the data area
		protected virtual void clipDataRect(PaintEventArgs e) 
		{
			e.Graphics.IntersectClip(this.dataRect);
		}

		// clip the header area, excluding the fixed columns
		private void SetHeaderScrollClip(PaintEventArgs e)
		{
			// Clips to the header band minus the fixed columns' width, or the whole band when
			// there are none.
			if (this.fixedColumns.Count == 0)
			{
				e.Graphics.SetClip(this.headerRect);
				return;
			}

			Rectangle rc = this.headerRect;
			rc.Location = new Point(this.ComputeRowsWidth(), rc.Top);
			rc.Width = this.headerRect.Width - this.ComputeRowsWidth();
			e.Graphics.SetClip(rc);
		}

		/// <summary>
		/// Paints in layers: borders, split header, headers clipped to their band, cells clipped to
		/// the data area, footers and record selectors within the client area, then the split
		/// boxes. The original clip is saved and restored between layers, since several steps
		/// replace it.
		/// </summary>
		internal virtual void OnPaintView(PaintEventArgs e) 
		{
			if(ClientRect.Width == 0 || ClientRect.Height == 0)
				return;

			Rectangle clip = e.ClipRectangle;

			this.DrawBorders(e);

			this.DrawSplitHeader(e);

			Region realClip = e.Graphics.Clip;

			// draw the column headers
			if(this.headerRect.IntersectsWith(clip))
			{
				e.Graphics.IntersectClip(this.headerRect);
				this.DrawColumnHeaders(e);
				e.Graphics.Clip = realClip;
			}

			if (this.dataRect.IntersectsWith(clip)) 
			{
				this.clipDataRect(e);
				this.drawCells(e);
				e.Graphics.Clip = realClip;
			}

			e.Graphics.SetClip(this.ClientRect);

			this.DrawColumnFooters(e);
			if (showRecordSelectors) this.DrawRecordSelectors(e);

			e.Graphics.Clip = realClip;

			this.DrawSplitBoxes(e);

			e.Graphics.Clip = realClip;
		}

		// fires the before-edit and before-update events; returns false if canceled
		private bool FireBeforeEdit()
		{
			// Raises BeforeColEdit, ColEdit and then BeforeColUpdate with the old cell text;
			// returns false when either cancelable event is canceled, so the caller skips the
			// write.
			BeforeColEditEventArgs e = new BeforeColEditEventArgs(this.currentColumn , '\0');
			this.grid.RaiseBeforeColEdit(e);
			if(e.Cancel) 
			{
				return false;
			}
			this.grid.RaiseColEdit(new ColEventArgs(this.currentColumn));

			C1DisplayColumn dc = this.displayColumns[this.currentColumn];

			BeforeColUpdateEventArgs e2 = new BeforeColUpdateEventArgs(this.grid.columns.IndexOf(dc.dataColumn), this.GetCellText(this.currentRow, dc), dc);
			this.grid.RaiseBeforeColUpdate(e2);
			if(e2.Cancel) 
			{
				return false;
			}

			return true;
		}

		private bool FireAfterEdit()
		{
			this.grid.RaiseAfterColUpdate(new ColEventArgs(this.currentColumn));
			this.grid.RaiseAfterColEdit(new ColEventArgs(this.currentColumn));
			return true;
		}

		private bool IsToggleColumn()
		{
			C1DataColumn dcol = this.displayColumns[this.currentColumn].dataColumn;
			return (dcol.ValueItems.Presentation == 
				PresentationEnum.RadioButton || 
				dcol.ValueItems.Presentation == 
				PresentationEnum.CheckBox ||
				dcol.ValueItems.CycleOnClick == true);
		}

		// moves the current cell to the next value item
		private bool CycleValue()
		{
			// For cycling columns with values, writes the item after the current text between the
			// edit events and repaints; returns true for any such column even when no next item
			// exists.
			C1DataColumn dcol = this.displayColumns[this.currentColumn].dataColumn;
			if (dcol.ValueItems.CycleOnClick && dcol.ValueItems.Values.Count > 0)
			{
				ValueItem vi = dcol.ValueItems.GetNextItem(this.GetCellText(this.currentRow, this.displayColumns[this.currentColumn]));
				if (vi != null)
				{
					if (this.FireBeforeEdit())
					{
						this.ValidateCell(this.currentRow, this.displayColumns[this.currentColumn], vi.Value);
						this.FireAfterEdit();
					}
					this.invalidateCurrentCell();
				}
				return true;
			}
			return false;
		}

		// toggles the check box of the current cell
		private bool ToggleCheckBox(System.Drawing.Point r, bool allowkeyboard)
		{
			// Toggles a check box when editable and the keyboard asked or the click lands on the
			// box. Cycling columns cycle instead. A new add-new row is added first and becomes
			// true; otherwise only columns with translated values continue, their display value
			// parsed as a boolean, unreadable as false, and inverted, so "True" becomes "False".
			C1DataColumn dcol = this.displayColumns[this.currentColumn].dataColumn;
			if (this.canEdit() && dcol.ValueItems.Presentation == PresentationEnum.CheckBox)
			{
				Style cls = this.ComputeCellStyle(this.currentRow, this.currentColumn, "");

				System.Drawing.Rectangle rcc = this.GetCellRect(this.currentRow, this.currentColumn);

				using (System.Drawing.Graphics f = this.grid.CreateGraphics())
				{
					if (allowkeyboard || dcol.ValueItems.IsOnCheckBox(r, rcc, f, cls))
					{
						if (this.CycleValue() == true)
								return true;

						bool coli = true;
						string acm = string.Empty;
						if (!this.focusPending && !this.grid.IsAddNewPending() && this.IsAddNewRowIndex(this.currentRow))
						{
							if (!this.grid.AddNewRow())
								return false;
							coli = false;
						}
						else
						{
							acm = this.GetCellText(this.currentRow, this.displayColumns[this.currentColumn]);
							if (dcol.ValueItems.Translate && dcol.ValueItems.Values.Count > 0)
							{
								ValueItem vi = dcol.ValueItems.FindItem(acm);
								if (vi != null && vi.DisplayValue != null)
									acm = vi.DisplayValue.ToString();
							}							
							else
								return false; 
							try 
							{
								coli = System.Convert.ToBoolean(acm);
							} 
							catch 
							{
								coli = false;
							}
						}
						coli = !coli;
						acm = coli.ToString();
						
						if (this.FireBeforeEdit())
						{
							this.ValidateCell(this.currentRow, this.displayColumns[this.currentColumn], acm);
							this.FireAfterEdit();
						}
						this.invalidateCurrentCell();
						return true;
					}

				}
			}
			return false;
		}

		// handles a click on a cell that presents value items
		private bool HandleValueItemClick(Point r)
		{
			// Requires an editable cell. Non-check-box columns cycle first; radio buttons take the
			// item under the point, check boxes go through ToggleCheckBox with the click geometry,
			// and true is returned for any presentation other than None.
			C1DataColumn dcol = this.displayColumns[this.currentColumn].dataColumn;
			if (!this.canEdit())
				return false;

			if (dcol.ValueItems.Presentation != PresentationEnum.CheckBox && this.CycleValue())
				return true;

			if (dcol.ValueItems.Presentation != PresentationEnum.None) 
			{
				Style style = this.ComputeCellStyle(this.currentRow, this.currentColumn, "");
				System.Drawing.Rectangle rcc = this.GetCellBounds(this.currentRow, this.currentColumn);
				System.Drawing.Graphics f = this.grid.CreateGraphics();

				if (dcol.ValueItems.Presentation == PresentationEnum.RadioButton) 
				{
					ValueItem vi = dcol.ValueItems.GetRadioItemAt(r.X, r.Y, rcc, f, style);
					if (vi != null)
					{
						if (this.FireBeforeEdit())
						{
							this.ValidateCell(this.currentRow, this.displayColumns[this.currentColumn], vi.Value);
							this.FireAfterEdit();
						}
						this.invalidateCurrentCell();
					}
				} 
				else 
				{
					this.ToggleCheckBox(r, false);
				}
				f.Dispose();

				return true;
			}
			return false;
		}

		/// <summary>
		/// Snapshots selected rows, selected columns and the intersect flag when the frame asks for
		/// it; must be paired with RestoreSelectionState around a selection change.
		/// </summary>
		internal void SaveSelectionState()
		{
			if (this.grid.ShouldSaveSelection())
			{
				previousAllowRowSelect = this.grid._intersectSelection; 
				int ss = this.grid.selectedIndices.Count;
				this.savedSelectedRows.Clear();
				for (int i = 0; i < ss; i++)
					this.savedSelectedRows.Add(this.grid.selectedIndices[i]);

				ss = this.grid.selectedColumns.Count;
				this.savedSelectedColumns.Clear();
				for (int i = 0; i < ss; i++)
					this.savedSelectedColumns.Add(this.grid.selectedColumns[i]);
			}
		}

		/// <summary>
		/// Raises SelChange; when canceled, the snapshot is copied back and true is returned. The
		/// snapshot is cleared in either case.
		/// </summary>
		internal bool RestoreSelectionState()
		{
			bool aeo = false;
			if (this.grid.ShouldSaveSelection())
			{
				CancelEventArgs e = new CancelEventArgs();
				this.grid.RaiseSelChange(e);
				if (e.Cancel == true)
				{
					aeo = true;
					this.grid._intersectSelection = previousAllowRowSelect; 
					int s = this.savedSelectedRows.Count;
					this.grid.selectedIndices.Clear();
					for (int i = 0; i < s; i++)
						this.grid.selectedIndices.Add((int) this.savedSelectedRows[i]);

					s = this.savedSelectedColumns.Count;
					this.grid.selectedColumns.Clear();
					for (int i = 0; i < s; i++)
						this.grid.selectedColumns.Add((C1DataColumn) this.savedSelectedColumns[i]);
				}
				this.savedSelectedRows.Clear();
				this.savedSelectedColumns.Clear();
			}
			return aeo;
		}

		/// <summary>
		/// Clears rows, columns and range selection between a snapshot and SelChange, so a handler
		/// can undo the clear.
		/// </summary>
		internal void ClearSelectionState()
		{
			this.SaveSelectionState();
			this.grid._intersectSelection = false;
			this.rowSelectTracker.ClearSelection();
			this.columnSelectTracker.ClearSelection();
			this.grid._rangeSelectionTracker.Reset();
			this.RestoreSelectionState();
		}

		/// <summary>
		/// Returns true if the view has the focus.
		/// </summary>
		internal virtual bool CanReceiveFocus(System.Drawing.Point pt) 
		{
			if (this.HasFocus())
			{
				return true;
			}

			return false;
		}

		internal Cursor GetArrowCursor()
		{
			return (Cursor) Frame.s_cursors[ImageKeys.HeaderCursor];
		}

		internal Cursor GetHandCursor() 
		{
			return (Cursor) Frame.s_cursors[ImageKeys.HandCursor];
		}

		/// <summary>
		/// Set or toggle the sort direction of a column.
		/// </summary>
		/// <param name="col">Column parameter.</param>
		internal void ToggleSortDirection(C1DataColumn col)
		{
			// Cycles None to ascending, ascending to descending and descending back to ascending.
			switch(col.sortDir) 
			{
				case SortDirEnum.None:
					col.sortDir = SortDirEnum.ASC;
					break;
				case SortDirEnum.ASC:
					col.sortDir = SortDirEnum.DESC;
					break;
				case SortDirEnum.DESC:
					col.sortDir = SortDirEnum.ASC;
					break;
			}
		}

		/// <summary>
		/// Clears the sort from any column except the column specified by the given index.
		/// </summary>
		/// <param name="col">Column parameter.</param>
		protected virtual void clearSort(int col)
		{
			int numcols = this.displayColumns.Count;
			for(int i = 0; i < numcols; ++i) 
			{
				if(i != col)
					this.displayColumns[i].dataColumn.sortDir = SortDirEnum.None;
			}
		}

		// sorts by the clicked column
		internal virtual void ToggleSortOnClick(int colIndex)
		{
			// Sorting needs a sortable frame with _allowSort, and a column with a sort field at
			// level 0; other columns' sort marks are cleared first.
			if (this.grid.CanSort() == true && this.grid._allowSort == true) 
			{
				C1DataColumn col = this.displayColumns[colIndex].dataColumn;
				if (col != null
					&& col.sortField != null
					&& col.Level == 0)
				{
					this.clearSort(colIndex);
					this.ToggleSortDirection(this.displayColumns[colIndex].dataColumn);
					this.grid.SortByColumn(this.displayColumns[colIndex].dataColumn);
				}
			}
		}

		// handles a click on a cell, header or footer
		internal virtual void OnMouseDownHeader(System.Drawing.Point point) 
		{
			// An active or pending selection or resize is just ended. A cell click counts only on
			// the cell where the button went down, and a canceled BeforeRowColChange stops it. A
			// header click, only at the press point, raises HeaderClick, selects the column and
			// sorts; a footer click raises FooterClick.
			if (this.dragState == DragState.Selecting || this.dragState == DragState.ColumnResizePending) 
			{
				this.EndSelection();
				return;
			}

			this.grid._splitter.TrySetActiveView(this);

			if (this.ColumnCount == 0)
				return;

			int row; 
			int col;

			// determine if we've hit a cell
			if (this.HitTestAll(point, out row, out col)) 
			{
				// the click must end on the cell where the mouse went down
				if (this.mouseDownCell.Y != row || this.mouseDownCell.X != col)
						return;

				this.grid._movedWithMouse.Reset();
				this.grid._movedWithMouse.SetSplitRowCol(this.grid.splits.IndexOf(this), row, col);

				System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
				this.grid.RaiseBeforeRowColChange(e);
				if(e.Cancel) 
				{
					return;
				}
			}

			if (this.HitTestColumnHeader(point, out col)) 
			{
				this.grid.FireHeaderClick(new ColEventArgs(col));
				this.SortByHeaderClick(col);
				this.ToggleSortOnClick(col);
                headerClickedFlag = true;
				return;
			}

			int cl = this.HitTestColumnFooterIndex(point);
			if (cl != -1)
			{
				this.grid.FireFooterClick(new ColEventArgs(cl));
			}
		}

		/// <summary>
		/// Selects the column whose header was clicked.
		/// </summary>
		/// <param name="col">Column clicked on.</param>
		internal void SortByHeaderClick(int col)
		{
			// Does nothing when header clicks are off; otherwise clears the RowSelectionHandler
			// and the range, passes the column to the ColumnSelector, and lets SelChange undo it.
			if (this.allowHeaderClick == false)
				return;

			this.SaveSelectionState();

			this.columnSelectTracker.ClearSelection();
			this.grid._rangeSelectionTracker.Reset();
			this.rowSelectTracker.HandleClick(col);

			this.RestoreSelectionState();
		}

		/// <summary>
		/// Updates the hover highlighting of cells and headers.
		/// </summary>
		internal void UpdateHeaderHover(System.Drawing.Point point)
		{
			// Popup flat style hands the point to the hover tracker. With system theming, the
			// previous hover cell is repainted when the pointer leaves it, and the hot header
			// changes repaint old and new headers.
			if (this.grid._flatStyle == FlatModeEnum.Popup)
			{
				this.splitHoverTracker.HandleClick(point);
				return;
			}

			if (IsSystemThemed)
			{
				int prvr = -1, prvc = -1;
				if (this.HitTestAll(point, out prvr, out prvc))
				{
					if (hoverRow != prvr || hoverColumn != prvc)
					{
						if (hoverRow != -1 && hoverColumn != -1)
							this.InvalidateHover(hoverRow, hoverColumn);
						hoverRow = prvr;
						hoverColumn = prvc;
					}
					if (this.InvalidateHoverCell(prvr, prvc, true) == false) 
					{
						hoverRow = hoverColumn = -1;
					}
				}

				int ipri = this.HitTestColumnHeaderIndex(point);
				if (ipri >= 0) 
				{
					if (hotHeaderColumn != ipri)
					{
						this.InvalidateColumnHeader(ipri);
						this.InvalidateColumnHeader(hotHeaderColumn);
						hotHeaderColumn = ipri;
					}
					return;
				}

				if (hotHeaderColumn != -1)
				{
					this.InvalidateColumnHeader(hotHeaderColumn);
					hotHeaderColumn = -1;
				}
			}
		}

		internal bool HandleMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			// Ignored while an in-cell button is held. Otherwise the move goes to the active drag,
			// or updates the cursor when no drag runs, and hover is refreshed.
			if (mouseButtonState != ButtonState.Normal)
			{
				// Don't allow dragging/column tracking highlights while a button is pressed
				return false;
			}

			Point pt = new Point(e.X, e.Y);
			if (this.dragState == DragState.ColumnResizePending || this.dragState == DragState.ColumnResizing) 
				this.UpdateColumnResize(pt);
			else if (dragState == DragState.RowResizing) 
				this.UpdateRowResize(pt);
			else if (dragState == DragState.dropMove || dragState == DragState.moveColumn) 
				continueMoveColumn(pt);
			else if (dragState == DragState.SelectionPending || dragState == DragState.Selecting) 
				this.ContinueSelection(pt);
			else 
				this.UpdateCursor(pt);
			this.UpdateHeaderHover(pt);

			return true;
		}

		internal void OnMouseHover(System.Drawing.Point point)
		{

		}

		// handle mouse wheel events
		internal void HandleMouseWheel(System.Windows.Forms.MouseEventArgs e) 
		{
			// One 120 unit wheel notch scrolls one row; several notches jump the top row by that
			// many rows, capped at the last row that can be at the top. A wheel delta of 240 down
			// from top row 5 targets row 7. Deltas below 120 give zero notches and keep the top
			// row. The position is then capped so the page does not pass the last row's bottom.
			if (this.verticalScrollBar.Visible) 
			{
				ScrollEventType newtype;
				int lines = System.Math.Abs(e.Delta/120);

				if (e.Delta < 0) 
				{
					if (lines == 1) 
					{
						newtype = ScrollEventType.SmallIncrement;
					} 
					else 
					{
						int newTopRow = this.GetTopRow()+lines;
						int maxtr = this.GetLastFullyVisibleRow();
						if (newTopRow > maxtr)
							newTopRow = maxtr;
						newtype = ScrollEventType.ThumbPosition;
						lines = this.GetRowOffset(newTopRow);
					}
				} 
				else 
				{
					if (lines == 1) 
					{
						newtype = ScrollEventType.SmallDecrement;
					} 
					else 
					{
						int newTopRow = this.GetTopRow()-lines;
						if (newTopRow < 0)
							newTopRow = 0;
						newtype = ScrollEventType.ThumbPosition;
						lines = this.GetRowOffset(newTopRow);
					}

				}

				int rc = this.RowCount-1;
				int viewHeight = this.dataRect.Height;
				int bottom = this.GetRowOffset(rc) + this.GetRowHeight(rc);

				if (lines+viewHeight > bottom )
					lines = (bottom-viewHeight>0)?bottom-viewHeight:0;

				ScrollEventArgs wtr = new ScrollEventArgs(newtype, lines);

				this.HandleVScroll(wtr);

				if (newtype == ScrollEventType.ThumbPosition) 
				{
					this.SetVScrollPosition(lines);
					this.SyncTopRows();
				}
			}
		}

		internal virtual void HandleMouseDown(System.Windows.Forms.MouseEventArgs e) 
		{
			// The previous press cell is forgotten; with no columns nothing else happens.
			this.mouseDownCell = Point.Empty;

			if (this.ColumnCount == 0)
				return;

			// Any button other than left during a column move finishes it, and during a resize
			// ends it.
			if (this.dragState == DragState.dropMove || this.dragState == DragState.moveColumn) 
				if ((e.Button & System.Windows.Forms.MouseButtons.Left) == 0) 
				{
					this.FinishColumnMove(new Point(e.X, e.Y));
					return;
				}
			
			if (this.dragState == DragState.ColumnResizing && (e.Button & System.Windows.Forms.MouseButtons.Left) == 0) 
			{
				this.EndDragOperation();
				return;
			}

			if (this.dragState == DragState.RowResizing && (e.Button & System.Windows.Forms.MouseButtons.Left) == 0) 
			{
				this.EndDragOperation();
				return;
			}

			// Kept for HitTestColumnHeader, which accepts a header click only at this exact point.
			lastMousePoint = new Point(e.X, e.Y);

			int row = -1, col = -1;
			bool fRet = this.HitTestAll(lastMousePoint, out row, out col);

			if ((e.Button & System.Windows.Forms.MouseButtons.Left) == 0 && !fRet)
				return;

			if (fRet)
			{
				mouseDownCell = new Point(col, row);

				// remove the hover highlight of the cell
				if (hoverRow == row && hoverColumn == col)
					this.InvalidateHover(row, col);
			}	

			// record selector pressed
			for (int i = GetTopRow(); i <= GetBottomRow(); i++) 
				if (this.getRecordSelectorRect(i).Contains(this.lastMousePoint)) 
				{
					this.InvalidateRecordSelector(i);
					this.pressedRecordSelector = i;
					break;
				}

			// The cursor chosen by UpdateCursor decides whether this press starts a column or row
			// resize.
			if (this.CurrentCursor == Cursors.SizeWE || this.CurrentCursor == (Cursor) Frame.s_cursors[ImageKeys.ColumnResizeCursor]) 
				if (dragState == DragState.None)
				{
					this.BeginColumnResize(this.lastMousePoint);
					return;
				}
			
			if (this.CurrentCursor == Cursors.SizeNS || this.CurrentCursor == (Cursor) Frame.s_cursors[ImageKeys.RowResizeCursor]) 
				if (dragState == DragState.None)
				{
					this.BeginRowResize(this.lastMousePoint);
					return;
				}
			
			// check for a column header
			if (dragState == DragState.None)
				if ((col = this.HitTestColumnHeaderIndex(this.lastMousePoint)) >= 0) 
				{
					if (this.displayColumns[col].ButtonHeader)
					{
						this.cachedRowIndex = col;
						this.headerPressState = ResizeTarget.HeaderButton;
						this.BeginUpdate();
						this.InvalidateColumnHeader(col);
					}

					if (ThemeRenderer.IsThemeActive)
					{
						this.InvalidateColumnHeader(col);
						this.hotHeaderColumn = col; 
					}
					beginMoveColumn(this.lastMousePoint, col);
					return;
				}

			// check for a column footer
			if ((col = this.HitTestColumnFooterIndex(lastMousePoint)) != -1)
			{
				if (this.displayColumns[col].ButtonFooter)
				{
					this.cachedRowIndex = col;
					this.headerPressState = ResizeTarget.FooterButton;
					this.BeginUpdate();
					this.InvalidateColumnFooter(col);
				}

				if (IsSystemThemed)
				{
					this.InvalidateColumnFooter(col);
					this.hotFooterColumn = col;
					return;
				}
			}
			else if (this.HitTestAll(lastMousePoint, out row, out col))
			{
				this.OnCellMouseDown(lastMousePoint, row, col);
			}
		}

		/// <summary>
		/// Completes whichever drag is active; otherwise clears the drag and releases a pressed
		/// cell button. Any header press is then cleared and the view unlocked.
		/// </summary>
		internal virtual void HandleMouseUp(System.Windows.Forms.MouseEventArgs e) 
		{
			Point pt = new Point(e.X, e.Y);
			if (this.dragState == DragState.ColumnResizing) 
			{ 
				this.endHorizontalResizing();
			}
			else if (this.dragState == DragState.RowResizing) 
			{
				this.EndRowResize();
			}
			else if (this.dragState == DragState.dropMove) 
			{ 
				this.endMoveColumn(pt);
			}
			else if (this.dragState == DragState.Selecting)
			{
				this.EndSelection();
			}
			else
			{
				this.dragState = DragState.None;

				if (this.mouseButtonState != ButtonState.Normal)
				{
					this.mouseButtonState = ButtonState.Normal;
					this.InvalidateCell(this.currentRow, this.currentColumn);
					this.EndUpdate();
				}
			}

			this.ClearHeaderPress();

			this.EndUpdate();
		}

		#endregion
		#region Highlighting Methods
		internal void HideSplitTips()
		{
			if (this.splitHoverTracker != null)
				this.splitHoverTracker.ReleaseHover();
		}

		/// <summary>
		/// Clears all hover highlights.
		/// </summary>
		internal void ResetHoverState()
		{
			// Repaints and clears every hover mark: cell, pressed selector, hot header and hot
			// footer.
			if (hoverRow != -1 && hoverColumn != -1)
				this.InvalidateHover(hoverRow, hoverColumn);
			hoverRow = -1;
			hoverColumn = -1;
			if (pressedRecordSelector != -1)
			{
				this.InvalidateRecordSelector(pressedRecordSelector);
				pressedRecordSelector = -1;
			}
			if (hotHeaderColumn != -1)
			{
				this.InvalidateColumnHeader(hotHeaderColumn);
				hotHeaderColumn = -1;
			}
			if (hotFooterColumn != -1)
			{
				this.InvalidateColumnFooter(hotFooterColumn);
				hotFooterColumn = -1;
			}
		}

		internal bool InvalidateHover(int r, int o)
		{
			return this.InvalidateHoverCell(r, o, false);
		}

		/// <summary>
		/// Invalidates a cell whose hover state changed.
		/// </summary>
		/// <param name="r">Row index</param>
		/// <param name="o">Col index</param>
		/// <param name="ohv">If true, only cells that show a hover effect are invalidated.</param>
		internal bool InvalidateHoverCell(int r, int o, bool ohv)
		{
			// With ohv set, only cells with a hover effect count: those showing value items, or
			// those with a button that is always shown or in the current cell. Returns whether the
			// cell was repainted.
			bool q = true;
			if (ohv)
			{
				C1DisplayColumn bl = this.displayColumns[o];
				q = bl.DataColumn.ValueItems.Presentation != PresentationEnum.None;
				q = q || (bl.Summarized || bl.Grouped) && (bl.Sorted || this.IsCurrentCell(r, o));
			}

			if (q == true) 
			{ 
				this.InvalidateCell(r, o);
			}

			return q;
		}

		/// <summary>
		/// Highlights the specified row.
		/// </summary>
		/// <param name="row">Row index.</param>
		internal void SetHotRow(int row)
		{
			// With hot tracking the old and new hot rows are repainted, and in CheckBox mode the
			// hot row also becomes the current row.
			int iRowSave = this.hotRow;
			this.hotRow = row;

			if (this.grid._hotTracking) 
			{
				if (this.grid._selectionMode == SelectionModeEnum.CheckBox && this.currentRow != this.hotRow)
				{
					this.InvalidateRowCells(this.currentRow);
					this.currentRow = this.hotRow;
				}
				this.InvalidateRowCells(iRowSave);
				this.InvalidateRowCells(row);
			}
		}

		internal void ClearHotRow()
		{
			int iRowSave = this.hotRow;
			this.hotRow = -1;

			if (this.grid._hotTracking)
			{
				this.InvalidateRowCells(iRowSave);
			}
		}

		internal void ClearHotState()
		{
			this.ClearHotRow();

			if (this.grid._flatStyle == FlatModeEnum.Popup)
				this.HideSplitTips();
			if (IsSystemThemed)
				this.ResetHoverState();
		}

		///<summary>
		/// Auto-sizes the column being resized.
		///</summary>	
		internal void OnMouseUpHeader(System.Drawing.Point point)
		{
			// A release while a column resize is still pending, after moving no more than 3
			// pixels, autosizes the column under the sizing edge.
			if (this.dragState == DragState.ColumnResizePending)
			{
				C1DisplayColumn dc = this.displayColumns[this.resizingColumn];
				
				this.AutoSizeColumn(dc);
			}
		}

		internal virtual void OnFocusLost()
		{
			this.ClearHotRow();
		}
		#endregion

		#region Events
		// Performs keyboard navigation 
		internal virtual void HandleKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			Keys k = e.KeyData;

			// Modifier keys are removed, so Shift or Control arrows move the same way; Down goes
			// to CancelEdit, which moves one row down, and Delete removes the current row.
			switch(k & ~(Keys.Shift | Keys.Control | Keys.Alt))
			{
				case Keys.Down: 
					this.CancelEdit();
					break;
				case Keys.PageDown:
					this.keyPgDown();
					break;
				case Keys.Up:
					this.keyUp();
					break;
				case Keys.PageUp:
					this.keyPgUp();
					break;
				case Keys.Right:
					this.keyRight();
					break;
				case Keys.Left:
					this.keyLeft();
					break;
				case Keys.Home:
					this.keyHome();
					break;
				case Keys.End:
					this.keyEnd();
					break;
				case Keys.Delete:
					this.grid.DeleteCurrentRow();
					break;
			}
		}

		internal void OnKeyUpInternal(System.Windows.Forms.KeyEventArgs e)
		{

		}

		/// <summary>
		/// Grid specific keyboard handling.
		/// </summary>
		internal virtual void HandleKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{
			// ESC reverts the value
			if(e.KeyChar == 27) 
			{
				// Escape cancels the row edit on the frame.
				this.grid.CancelRowEdit(this.displayColumns[this.currentColumn].dataColumn);
				return;
			}

			// Shift+Tab records and checks a move left, then moves left unless BeforeRowColChange
			// canceled it; Tab moves right.
			if(e.KeyChar == '\t') 
			{
				// Shift+Tab moves backwards
				if ((Control.ModifierKeys & Keys.Shift)!=0)
				{
					this.grid._movedWithMouse.Reset();
				
					if (this.keyLeft(e.KeyChar, true) == true) 
					{
						System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
						this.grid.RaiseBeforeRowColChange(args);
						if(args.Cancel) 
						{
							return;
						}
					}
					this.keyLeft(e.KeyChar, false);

					return;
				}

				// Otherwise, 'tab' to the next column ahead in the row
				this.keyRight();
				
				return;
			}

			if(e.KeyChar == '\r')  // Enter
			{				
				// Enter is translated into the arrow key for _directionAfterEnter, with Down as
				// the default, and handled like that key.
				if(this.grid._directionAfterEnter != DirectionAfterEnter.None) 
				{
					Keys sk = Keys.Down; 
					switch(this.grid._directionAfterEnter) 
					{
						case DirectionAfterEnter.Left:
							sk = Keys.Left;
							break; 
						case DirectionAfterEnter.Right:
							sk = Keys.Right;
							break; 
						case DirectionAfterEnter.Up:
							sk = Keys.Up;
							break; 
					}
					KeyEventArgs ke = new KeyEventArgs(sk);
					this.HandleKeyDown(ke);
					return;
				}
			}
			else if (char.IsControl(e.KeyChar) == false && this.canEdit() && e.KeyChar == ' ') 
			{
				// the space bar toggles the value
				if (!this.CycleValue())
					this.ToggleCheckBox(System.Drawing.Point.Empty, true);
				return;
			}
		}
		#endregion

		#region Helper Methods
		internal bool HasFocus()
		{
			// The frame's focus, the override flag or a pending focus each count as focus.
			return this.grid.Focused || this.hasFocusOverride || this.focusPending;
		}

		internal void SetCursor(Cursor cursor)
		{
			this.grid.ShowOperationCursor(cursor);
		}

		internal void ResetCursor()
		{
			this.grid.RestoreCursor();
		}

		internal Point ClientToScreen(Point point)
		{
			return this.grid.PointToScreen(point);
		}

		internal Point ScreenToClient(Point point)
		{
			return this.grid.PointToClient(point);
		}

		internal Rectangle RectToScreen(Rectangle rect)
		{
			return this.grid.RectangleToScreen(rect);
		}

		internal Rectangle RectToClient(Rectangle rect)
		{
			return this.grid.RectangleToClient(rect);
		}

		internal void InvalidateGrid()
		{
			if (this.grid != null)
				this.grid.Invalidate();
		}

		internal void InvalidateDataRect()
		{
			if (this.grid != null)
				this.grid.Invalidate(this.clientRect);
		}

		internal void InvalidateRect(Rectangle rect)
		{
			if (this.grid != null)
				this.grid.Invalidate(rect);
		}

		internal void InvalidateRegion(Region region)
		{
			if (this.grid != null)
				this.grid.Invalidate(region);
		}

		internal void UpdateGrid()
		{
			if (this.grid != null)
				this.grid.Update();
		}

		/// <summary>
		/// BeginUpdate and EndUpdate lock and unlock the view on the frame; drag gestures bracket
		/// their work with them.
		/// </summary>
		internal void BeginUpdate()
		{
			if (this.grid != null)
				this.grid.LockView(this);
		}

		internal void EndUpdate()
		{
			if (this.grid != null)
				this.grid.UnlockView();
		}

		/// <summary>
		/// Recomputes header and column footer heights from the heading font plus 4 pixels and
		/// re-lays the view.
		/// </summary>
		internal void RecalcRecordHeight()
		{
			this.columnHeaderHeight = this.headingStyle.Font.Height + 4;
			this.columnFooterHeight = this.headingStyle.Font.Height + 4;
			this.RecalcLayout();
		}

		internal void RecalcFooterHeight()
		{
			this.footerRowHeight = this.footerStyle.Font.Height + 4;
			this.RecalcLayout();
		}

		internal bool IsGridFocused
		{
			get { return this.grid != null && this.grid.Focused; }
		}

		internal C1DataColumn GetDataColumn(int index)
		{
			if (this.grid != null)
				return this.grid.GetDataColumn(index);
			return null;
		}

		// returns the area of the view at the given point
		internal virtual PointAtEnum GetPointAt(int x, int y)
		{
			// Checks areas in priority order: split header, split boxes, selector column, sizing
			// cursors, headers, footers, and the data area otherwise.
			Point pt = new Point(x, y);
			if (this.splitHeaderText.Length > 0)
			{
				Rectangle rc = this.clientRect;
				rc.Height = this.columnFooterHeight;
				if (rc.Contains(pt))
					return PointAtEnum.AtSplitHeader;
			}

			if (this.AllowVerticalSplit && this.verticalScrollBar.Visible)
			{
				if (this.VerticalSplitBoxRect.Contains(pt))
					return PointAtEnum.AtSplitSizeBox;
			}

			if (this.AllowHorizontalSplit && this.horizontalScrollBar.Visible)
			{
				if (this.HorizontalSplitBoxRect.Contains(pt))
					return PointAtEnum.AtSplitSizeBox;
			}

			if (this.RecordSelectorWidth != 0)
			{
				Rectangle rc = this.ClientRect;
				rc.Width = this.RecordSelectorWidth;
				if (this.grid.RightToLeft == RightToLeft.Yes)
					rc.X = this.clientRect.Right - this.RecordSelectorWidth;
				if (rc.Contains(pt))
					return PointAtEnum.AtRowSelect;
			}

			if (this.CurrentCursor == Cursors.SizeNS)
				return PointAtEnum.AtRowSize;

			if (this.CurrentCursor == Cursors.SizeWE)
				return PointAtEnum.AtColumnSize;

			if (this.HitTestColumnHeaderIndex(pt) != -1)
				return PointAtEnum.AtColumnHeader;

			if (this.HitTestColumnFooterIndex(pt) != -1)
				return PointAtEnum.AtColumnFooter;

			return PointAtEnum.AtDataArea;
		}

		/// <summary>
		/// Only a change reported as exactly the Font flag recomputes band heights; any change
		/// repaints.
		/// </summary>
		internal void OnStyleFontChanged(object sender, AttributeFlagsEventArgs e)
		{
			if (e.Flags == C1.Win.List.Styles.AttributeFlags.Font)
				this.RecalcRecordHeight();
			this.InvalidateGrid();
		}

		internal void OnFooterStyleFontChanged(object sender, AttributeFlagsEventArgs e)
		{
			if (e.Flags == C1.Win.List.Styles.AttributeFlags.Font)
				this.RecalcFooterHeight();
			this.InvalidateGrid();
		}

		/// <summary>
		/// Any change to the heading style re-lays the view.
		/// </summary>
		internal void OnStyleChanged(object sender, AttributeFlagsEventArgs e)
		{
			this.RecalcLayout();
			this.InvalidateGrid();
		}

		private void OnDefaultStyleChanged(object sender, AttributeFlagsEventArgs e)
		{
			this.InvalidateRect(this.clientRect);
		}

		private void OnRecordSelectorStyleChanged(object sender, AttributeFlagsEventArgs e)
		{
			if (this.showRecordSelectors)
				this.InvalidateRecordSelectors();
		}

		internal void RefreshColumnHeader(C1DisplayColumn column)
		{
			int col = this.displayColumns.IndexOf(column);
			if (col >= 0)
			{
				this.InvalidateColumnHeader(col);
				this.InvalidateColumnFooter(col);
			}
		}

		internal void RefreshColumnData(C1DisplayColumn column)
		{
			int col = this.displayColumns.IndexOf(column);
			if (col >= 0)
				this.InvalidateColumn(col);
		}

		/// <summary>
		/// The next visible column's header is repainted too, since its left border depends on this
		/// column's header divider.
		/// </summary>
		internal void RefreshAdjacentColumn(C1DisplayColumn column)
		{
			int col = this.displayColumns.IndexOf(column);
			if (col >= 0)
			{
				this.InvalidateColumnHeader(col);
				col = this.GetFirstVisibleCol(col + 1);
				this.InvalidateColumnHeader(col);
			}
		}

		internal void RefreshColumnLayout(C1DisplayColumn column)
		{
			int col = this.displayColumns.IndexOf(column);
			if (col >= this.GetFirstColumnIndex() && col <= this.GetLastColumnIndex() || col < this.fixedColumns.Count)
			{
				this.LayoutColumns();
				this.InvalidateRect(this.ClientRect);
			}
		}

		/// <summary>
		/// When the vertical bar ends up past the frame's right edge, the bars are laid out again.
		/// </summary>
		private void OnVScrollLocationChanged(object sender, EventArgs e)
		{
			if (this.grid != null)
			{
				if (this.verticalScrollBar.Location.X + this.verticalScrollBar.Width > this.grid.Width)
					this.UpdateScrollBars();
			}
		}

		private void OnHScrollLocationChanged(object sender, EventArgs e)
		{
			if (this.grid != null)
			{
				if (this.horizontalScrollBar.Location.Y + this.horizontalScrollBar.Height > this.grid.Height)
					this.UpdateScrollBars();
			}
		}

		// returns the first column displayed in the scrollable area
		internal virtual int GetFirstColumnIndex()
		{
			// Returns the cached first shown scrollable column, or finds it. Without fixed
			// columns, it is the first visible column whose span contains the data area's left
			// edge at the current scroll: left 17, offset 90, columns at 0 and 81, widths 81 and
			// 61 give column 1. With fixed columns the test uses offsets relative to the first
			// scrollable column's start. The result stays -1 when nothing matches.
			if (this.fixedColumns.Count == 0)
			{
				if (this.leftColumnCache != -1)
					return this.leftColumnCache;

				int first = this.GetFirstVisibleCol(0);
				for (int i = 0; i < this.ColumnCount; i++)
				{
					C1DisplayColumn dc = this.displayColumns[i];
					if (dc != null && dc.Visible)
					{
						int w = this.GetColumnWidth(i);
						int left = dc.OffsetX - this.leftColumnOffset + this.dataRect.Left;
						int right = left + w;
						if ((i == first && left > this.dataRect.Left) || (this.dataRect.Left >= left && this.dataRect.Left < right))
						{
							this.leftColumnCache = i;
							break;
						}
					}
				}
			}
			else
			{
				if (this.leftColumnCache != -1)
					return this.leftColumnCache;

				int nfix = this.fixedColumns.Count;
				int first = this.GetFirstVisibleCol(nfix);
				int firstOffset = 0;
				for (int i = nfix; i < this.ColumnCount; i++)
				{
					C1DisplayColumn dc = this.displayColumns[i];
					if (dc != null && dc.Visible)
					{
						if (i == first)
							firstOffset = dc.OffsetX;
						int w = dc.Width + dc.ColumnDivider.Width;
						int left = dc.OffsetX - this.leftColumnOffset;
						if ((i == first && left > 0) || (left <= firstOffset && left + w > firstOffset))
						{
							this.leftColumnCache = i;
							break;
						}
					}
				}
			}
			return this.leftColumnCache;
		}

		// returns the last column displayed in the scrollable area
		internal virtual int GetLastColumnIndex()
		{
			// The cache is trusted only without fixed columns. The scan from the first shown
			// column keeps the last visible column whose left edge lies left of the data area's
			// right edge; with no columns the result is -2, so loops up to it do not run.
			if (this.fixedColumns.Count <= 0 && this.rightColumnCache >= 0)
				return this.rightColumnCache;

			if (this.ColumnCount == 0)
				this.rightColumnCache = -2;
			else
				this.rightColumnCache = this.ColumnCount - 1;

			for (int i = this.GetFirstColumnIndex(); i < this.ColumnCount; i++)
			{
				C1DisplayColumn dc = this.displayColumns[i];
				if (dc != null && dc.Visible)
				{
					if (this.fixedColumns.Count <= 0)
					{
						if (dc.OffsetX - this.leftColumnOffset + this.dataRect.Left < this.dataRect.Right)
							this.rightColumnCache = i;
					}
					else if (i < this.fixedColumns.Count || i >= this.firstScrollableColumn)
					{
						if (dc.OffsetX - this.leftColumnOffset + this.dataRect.Left < this.dataRect.Right)
							this.rightColumnCache = i;
					}
				}
			}
			return this.rightColumnCache;
		}

		internal C1DisplayColumn GetLastVisibleColumn()
		{
			int col = this.GetLastVisibleCol(this.ColumnCount - 1);
			if (col >= 0)
				return this.displayColumns[col];
			return null;
		}

		// binary search for the row at the top of the data area
		protected virtual int findTopRow(int low, int high)
		{
			// Binary search for the row whose span contains the data area top, relying on
			// increasing row Y values: 20 pixel rows, top 20 and offset 45 put row 2 at 15 to 35,
			// so 2 is found. Returns 0 when no row matches.
			if (low > high)
				return 0;

			int mid = (high + low) / 2;
			int top = this.GetRowTop(mid);
			if (this.dataRect.Top >= top && this.dataRect.Top < top + this.GetRowHeight(mid))
				return mid;

			if (top > this.dataRect.Top)
				return this.findTopRow(low, mid - 1);

			return this.findTopRow(mid + 1, high);
		}

		internal int GetTopRow()
		{
			if (this.topRowCache != -1)
				return this.topRowCache;

			if (this.RowCount == 0)
				return -1;

			// Cached until a scroll or layout resets topRowCache; -1 with no rows.
			this.topRowCache = this.findTopRow(0, this.RowCount - 1);
			return this.topRowCache;
		}

		/// <summary>
		/// The bottom row is the first row from the top whose span reaches the data area bottom, or
		/// the last row when all rows end above it.
		/// </summary>
		internal int GetBottomRow()
		{
			if (this.bottomRowCache != -1)
				return this.bottomRowCache;

			this.bottomRowCache = this.RowCount - 1;
			for (int count = this.RowCount, i = this.GetTopRow(); i < count; i++)
			{
				int top = this.GetRowTop(i);
				if (top <= this.dataRect.Bottom && top + this.GetRowHeight(i) >= this.dataRect.Bottom)
				{
					this.bottomRowCache = i;
					break;
				}
			}
			return this.bottomRowCache;
		}

		internal int GetListIndex()
		{
			return this.listIndex;
		}

		/// <summary>
		/// Returns the client rectangle of the view excluding the scroll bars.
		/// </summary>
		public Rectangle GetClientRect()
		{
			// Removes the visible bars from the client rectangle; in right-to-left layout the
			// vertical bar is on the left, so the rectangle also moves right.
			Rectangle rc = this.ClientRect;
			if (this.verticalScrollBar.Visible)
			{
				rc.Width -= this.verticalScrollBar.Width;
				if (this.grid.RightToLeft == RightToLeft.Yes)
					rc.X += this.verticalScrollBar.Width;
			}

			if (this.horizontalScrollBar.Visible)
				rc.Height -= this.horizontalScrollBar.Height;

			return rc;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Setting the rectangle first rescales columns from the old to the new size, unless the
		/// view is still serializing or resizeOnLayout is off.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal virtual Rectangle ClientRect
		{
			get { return this.clientRect; }
			set
			{
				if (!m_serializing && this.resizeOnLayout)
					this.ApplyColumnResize(this.clientRect, value);
				this.clientRect = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal virtual Border3DSide BorderSide
		{
			get { return this.borderSides; }
			set { this.borderSides = value; }
		}

		internal BorderStyle BorderStyle
		{
			get { return this.borderStyle; }
			set
			{
				this.borderStyle = value;
				this.InvalidateGrid();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal int TopRow
		{
			get { return this.GetTopRow(); }
			set { this.ScrollToRowIndex(value); }
		}

		internal int VisibleColumnCount
		{
			get
			{
				int count = 0;
				for (int i = 0; i < this.ColumnCount; i++)
				{
					C1DisplayColumn dc = this.displayColumns[i];
					if (dc != null && dc.Visible)
						count++;
				}
				return count;
			}
		}

		internal int Level
		{
			get { return this.level; }
			set { this.level = value; }
		}

		internal int ColumnCount
		{
			get
			{
				if (this.displayColumns == null)
					return 0;
				return this.displayColumns.Count;
			}
		}

		internal virtual int RowCount
		{
			get
			{
				if (this.grid == null)
					return 0;
				return this.grid.GetRowCount();
			}
		}

		/// <summary>
		/// Zero while selectors are hidden, otherwise scrollBarWidth, so layout code can always add
		/// it.
		/// </summary>
		internal int RecordSelectorWidth
		{
			get
			{
				if (!this.showRecordSelectors)
					return 0;
				return this.scrollBarWidth;
			}
		}

		// default row height including grid lines
		internal virtual int GridLinesHelper
		{
			// Default row height plus the grid line width, used for filler rows and rows without
			// their own height.
			get { return this.grid._rowHeight + this.GridLines.Width; }
		}

		/// <summary>
		/// Setting it stores the height without the grid line, re-lays every view of the splitter
		/// and repaints.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal int DefaultRowHeight
		{
			get { return this.grid._rowHeight; }
			set
			{
				this.SetDefaultRowHeight(value);
				this.grid._splitter.RefreshLayouts();
				this.InvalidateGrid();
			}
		}

		internal Cursor CurrentCursor
		{
			get { return this.grid.Cursor; }
		}

		/// <summary>
		/// 1 pixel for FixedSingle, 2 for Fixed3D, 0 for None.
		/// </summary>
		internal int BorderWidth
		{
			get
			{
				int width = 0;
				BorderStyle bs = this.BorderStyle;
				if (bs == BorderStyle.FixedSingle)
					width = 1;
				else if (bs == BorderStyle.Fixed3D)
					width = 2;
				return width;
			}
		}

		internal bool HasVerticalSplitBox
		{
			get { return this.AllowVerticalSplit && this.verticalScrollBar.Visible; }
		}

		/// <summary>
		/// A strip the vertical bar's width at the top right of the header, BorderWidth * 2 + 2
		/// pixels tall, so 6 pixels for Fixed3D; UpdateScrollBarLayout starts the bar below it.
		/// </summary>
		internal Rectangle VerticalSplitBoxRect
		{
			get
			{
				Rectangle rc = this.clientRect;
				rc.Location = new Point(this.headerRect.Right - this.verticalScrollBar.Width, this.headerRect.Top);
				rc.Height = this.BorderWidth * 2 + 2;
				rc.Width = this.verticalScrollBar.Width;
				return rc;
			}
		}

		internal bool HasHorizontalSplitBox
		{
			get { return this.AllowHorizontalSplit && this.horizontalScrollBar.Visible; }
		}

		/// <summary>
		/// A strip at the bottom left as tall as the horizontal bar and BorderWidth * 2 + 2 pixels
		/// wide.
		/// </summary>
		internal Rectangle HorizontalSplitBoxRect
		{
			get
			{
				Rectangle rc = this.clientRect;
				rc.Location = new Point(this.clientRect.Left, this.clientRect.Bottom - this.horizontalScrollBar.Height);
				rc.Height = this.horizontalScrollBar.Height;
				rc.Width = this.BorderWidth * 2 + 2;
				return rc;
			}
		}

		/// <summary>
		/// Changing split permission re-lays the bars, since split boxes take space from them.
		/// </summary>
		internal bool AllowHorizontalSplit
		{
			get { return this.allowHorizontalSplit; }
			set
			{
				if (this.allowHorizontalSplit != value)
				{
					this.allowHorizontalSplit = value;
					this.UpdateScrollBars();
				}
			}
		}

		internal bool AllowVerticalSplit
		{
			get { return this.allowVerticalSplit; }
			set
			{
				if (this.allowVerticalSplit != value)
				{
					this.allowVerticalSplit = value;
					this.UpdateScrollBars();
				}
			}
		}

		internal C1.Win.List.Util.GridLines GridLines
		{
			get { return this.grid.GetRowDivider(); }
		}

		private bool ScrollTrack
		{
			get { return this.grid.ScrollTrack; }
		}

		protected virtual bool AllowAddNew
		{
			get { return this.grid._allowAddNew; }
		}

		internal bool AutoShowColumns
		{
			get { return this.grid != null && this.grid.AutoShowColumns(); }
		}

		internal bool IsAddNewRow()
		{
			return this.IsAddNewRowIndex(this.currentRow);
		}

		/// <summary>
		/// With AllowAddNew the last row index is the add-new row.
		/// </summary>
		internal bool IsAddNewRowIndex(int row)
		{
			if (this.AllowAddNew && row == this.RowCount - 1)
				return true;
			return false;
		}

		/// <summary>
		/// Adds or removes the last row state and re-lays the view.
		/// </summary>
		internal void SetAddNewRow(bool add)
		{
			if (add)
			{
				SplitState dr = new SplitState();
				this.rows.Add(dr);
			}
			else
			{
				int count = this.rows.Count;
				this.rows.RemoveAt(count - 1);
			}
			this.RecalcLayout();
		}

		/// <summary>
		/// Removes and disposes the display column bound to dataColumn, keeps currentColumn inside
		/// the shrunken collection and re-lays the view.
		/// </summary>
		internal void RemoveDataColumn(C1DataColumn dataColumn)
		{
			try
			{
				int col = this.displayColumns.IndexOf(dataColumn);
				if (col != -1)
				{
					C1DisplayColumn dc = this.displayColumns[col];
					this.displayColumns.RemoveAt(col);
					dc.Dispose();
					if (this.currentColumn >= this.displayColumns.Count)
						this.currentColumn = this.displayColumns.Count - 1;
					this.RecalcLayout();
					this.InvalidateRect(this.clientRect);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The new column becomes visible only when the frame shows columns automatically; a
		/// negative current column is set to 0.
		/// </summary>
		internal void AddDataColumn(C1DataColumn dataColumn)
		{
			C1DisplayColumn dc = this.CreateDisplayColumn(dataColumn);
			this.displayColumns.Add(dc);
			if (this.currentColumn < 0)
				this.currentColumn = 0;
			if (this.AutoShowColumns)
				dc.Visible = true;
		}

		internal void ClearColumns()
		{
			this.displayColumns.Clear();
			this.RecalcLayout();
			this.InvalidateRect(this.clientRect);
		}

		/// <summary>
		/// True for the System flat style while a visual theme is active.
		/// </summary>
		internal bool IsSystemThemed
		{
			get { return this.grid._flatStyle == FlatModeEnum.System && ThemeRenderer.IsThemeActive; }
		}

		// returns the row under the point
		internal int GetRowIndexAt(Point point)
		{
			// Converts the point to content Y below the header band plus the vertical offset and
			// scans rows linearly; points below every row give the last index.
			int y = point.Y - this.headerRect.Y - this.headerRect.Height + this.topRowOffset;
			for (int i = 0; i < this.rows.Count; i++)
			{
				if (y >= this.rows[i].Y && y < this.rows[i].Y + this.GetRowHeight(i))
					return i;
			}
			return this.rows.Count - 1;
		}
		#endregion

		/// <summary>
		/// Lets OnAutoScrollTimer marshal AutoScroll onto the frame's thread through Invoke.
		/// </summary>
		private delegate void PaintDelegate();
	}
}
