/*
 * Wraps one data column as a column of a list view, holding its heading, cell and footer styles,
 * its size and its display flags. Each constructor first builds styles derived from the view's
 * styles and then hooks their change events, which the view answers with refreshes of the header,
 * cell data or layout. A column made by the parameterless constructor has no view and is in
 * serializing mode until Rebind attaches it to a view and resolves its data column from the stored
 * index. Setters for width, visibility and fixing update the owning view's scroll cache and
 * layout, so these properties assume the column already sits in that view's lists.
 */
using System;
using System.Drawing;
using System.ComponentModel;

using C1.Win.List.Util;
using C1.Win.List.Localization;

namespace C1.Win.List
{
    /// <summary>
    /// The <see cref="C1DisplayColumn"/> wraps a <see cref="C1DataColumn"/> and represents
    /// displayed column.
    /// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class C1DisplayColumn : IDisposable
	{
		/// <summary>
		/// Owning view; null for a column made by the parameterless constructor until Rebind sets
		/// it, which is why the refresh helpers check for null.
		/// </summary>
		internal C1.Win.List.ListBase.View ListView;
		private bool m_disposed = false;
		/// <summary>
		/// Set by FixColumn on whichever column ends up first in the view's display list after a
		/// column is fixed.
		/// </summary>
		internal bool IsFixed;

        private Style m_defaultHeadingStyle;
        private Style m_defaultStyle;
        private Style m_defaultFooterStyle;

        private bool m_locked;
        private int m_minWidth = 0;
        private TypeCode m_typeCode;
        private bool m_marked;
        private bool m_hidden;
        private bool m_linked;
        /// <summary>
        /// Read through SubLine; copied by the copy constructor.
        /// </summary>
        internal int subLine = 0;
        internal C1DataColumn dataColumn;
        private bool m_summarized;
        private bool m_sorted;
        private bool m_grouped;
        private bool m_filtered;
		private bool m_FetchStyle = false;
		private bool m_ButtonHeader = false;
		private bool m_ButtonFooter = false;
        private bool m_highlighted;
        private bool m_hovered;
        private bool m_focused;
        private bool m_OwnerDraw;
        /// <summary>
        /// While true, DCIdx returns -1 instead of looking up the data column, because there is no
        /// view yet to look it up in.
        /// </summary>
        internal bool m_serializing;
        internal bool suspended;

        /// <summary>
        /// Exposes the ph_calcWidth field as it stands, without conversion.
        /// </summary>
        internal float ScaleFactor
		{
			get { return ph_calcWidth; }
			set { ph_calcWidth = value; }
		}
        float ph_calcWidth = 0;

		/// <summary>
		/// Raw visibility flag; the Visible getter also reports false whenever Hidden is set, but
		/// the setter compares against this field only.
		/// </summary>
		internal bool visible = true;
        private GridLines m_ColumnDivider = new GridLines();
        private bool m_allowFocus = true;
		private bool m_AllowSizing = true;
		/// <summary>
		/// Width starts at 100; the height is replaced with the view's default row height by the
		/// data-column constructor.
		/// </summary>
		internal Size dimensions = new Size(100, 0);
        internal Size defaultSize = new Size(100, 0);
        private Point m_alignXY = new Point(0, 0);
		private bool m_HeaderDivider = true;
		private bool m_FooterDivider = true;
        /// <summary>
        /// Index stored by the DCIdx setter during deserialization and later used by Rebind to find
        /// the data column; -1 until set.
        /// </summary>
        private int m_serializingIndex = -1;

        internal C1DisplayColumn()
		{
            // The styles are created with no view so that the object can be filled in before
            // Rebind attaches them to a grid.
            m_defaultHeadingStyle = new Style((C1.Win.List.ListBase.View)null);
            m_defaultStyle = new Style((C1.Win.List.ListBase.View)null);
            m_defaultFooterStyle = new Style((C1.Win.List.ListBase.View)null);

            m_serializing = true;
        }

        /// <summary>
        /// Order matters: InitStyles reads ListView, and SetAlignmentFromDataColumn writes into the
        /// styles InitStyles has just created.
        /// </summary>
        internal C1DisplayColumn(C1.Win.List.ListBase.View c1DataGrid, C1DataColumn dataColumn)
		{
			ListView = c1DataGrid;

            InitStyles();

			// The type code of the data column decides the default alignment: for example Int32
			// gives Far and Boolean gives Center.
			m_typeCode = Type.GetTypeCode(dataColumn.DataType);

            SetAlignmentFromDataColumn();

            dimensions.Height = ListView.DefaultRowHeight;

            AddEventHandlers();

			// The data column is stored only after the handlers are attached, so nothing in the
			// steps above may rely on dataColumn.
			this.dataColumn = dataColumn;

            // A grid default width of 0 is taken as unset, and the column keeps its initial width
            // of 100.
            int bestWidth = ListView.grid.DefaultColumnWidth;
            if (bestWidth != 0)
                dimensions.Width = bestWidth;
		}

		/// <summary>
		/// Builds a column with no data column, so ToString falls back to the type name and DCIdx
		/// looks up a null column.
		/// </summary>
		internal C1DisplayColumn(C1.Win.List.ListBase.View c1DataGrid)
		{
			ListView = c1DataGrid;

            InitStyles();

			m_defaultHeadingStyle.HorizontalAlignment = AlignHorzEnum.Near;
			m_defaultStyle.HorizontalAlignment = AlignHorzEnum.Near;

            // TypeCode.String falls through the switch in SetAlignmentFromDataColumn, so both
            // styles end up Near.
            m_typeCode = TypeCode.String;
            SetAlignmentFromDataColumn();

            AddEventHandlers();
        }

        /// <summary>
        /// Copies another column's settings into a new column of the given view; the styles are
        /// derived from this view's styles and then take all values of the source styles.
        /// </summary>
        internal C1DisplayColumn(C1.Win.List.ListBase.View c1DataGrid, C1DisplayColumn displayColFrom)
        {
            ListView = c1DataGrid;

            m_defaultHeadingStyle = C1.Win.List.Style.CreateDerived(null, ListView.evenRowStyle);
            m_defaultHeadingStyle.CopyAllFrom(displayColFrom.m_defaultHeadingStyle);

            m_defaultStyle = C1.Win.List.Style.CreateDerived(null, ListView.defaultStyle);
            m_defaultStyle.CopyAllFrom(displayColFrom.m_defaultStyle);

            m_defaultFooterStyle = C1.Win.List.Style.CreateDerived(null, ListView.footerStyle);
            m_defaultFooterStyle.CopyAllFrom(displayColFrom.m_defaultFooterStyle);

            visible = displayColFrom.visible;
            m_allowFocus = displayColFrom.m_allowFocus;
            m_locked = displayColFrom.m_locked;
            m_AllowSizing = displayColFrom.m_AllowSizing;
            // Size is a struct, so dimensions and defaultSize are copied by value and later
            // changes do not affect the source.
            dimensions = displayColFrom.dimensions;
            defaultSize = displayColFrom.defaultSize;
            m_minWidth = displayColFrom.m_minWidth;
            m_alignXY = displayColFrom.m_alignXY;
            m_typeCode = displayColFrom.m_typeCode;
            m_marked = displayColFrom.m_marked;
            m_hidden = displayColFrom.m_hidden;
            m_linked = displayColFrom.m_linked;
            subLine = displayColFrom.subLine;
            // The data column itself is shared with the source column, not duplicated.
            dataColumn = displayColFrom.dataColumn;
            m_summarized = displayColFrom.m_summarized;
            m_sorted = displayColFrom.m_sorted;
            m_grouped = displayColFrom.m_grouped;
            m_filtered = displayColFrom.m_filtered;
            m_HeaderDivider = displayColFrom.m_HeaderDivider;
            m_FooterDivider = displayColFrom.m_FooterDivider;
            m_FetchStyle = displayColFrom.m_FetchStyle;
            m_ButtonHeader = displayColFrom.m_ButtonHeader;
            m_ButtonFooter = displayColFrom.m_ButtonFooter;
            m_highlighted = displayColFrom.m_highlighted;
            m_hovered = displayColFrom.m_hovered;
            m_focused = displayColFrom.m_focused;
            m_OwnerDraw = displayColFrom.m_OwnerDraw;

            // The divider gets its own GridLines object built from the source, so handlers
            // attached below belong to this column alone.
            m_ColumnDivider = new GridLines(displayColFrom.m_ColumnDivider);

            AddEventHandlers();
        }

        /// <summary>
        /// The new column comes from the parameterless constructor, so it has no view, no event
        /// handlers and is in serializing mode.
        /// </summary>
        internal C1DisplayColumn Clone()
        {
            C1DisplayColumn c = new C1DisplayColumn();
            CopyProperties(this, c);
            return c;
        }

        /// <summary>
        /// Assigns the style and divider references through setters that just store them, so source
        /// and target end up sharing the same Style and GridLines objects.
        /// </summary>
        internal void CopyProperties(C1DisplayColumn source, C1DisplayColumn target)
        {
            target.m_allowFocus = source.m_allowFocus;
            target.m_AllowSizing = source.m_AllowSizing;
            target.ColumnDivider = source.ColumnDivider;
            target.m_FetchStyle = source.m_FetchStyle;
            target.m_FooterDivider = source.m_FooterDivider;
            target.m_HeaderDivider = source.m_HeaderDivider;
            target.FooterStyle = source.FooterStyle;
            target.HeadingStyle = source.HeadingStyle;
            // On a target without a view, the Height, Width and Style setters only store values,
            // because their refresh and layout steps check for a null view.
            target.Height = source.Height;
            target.MinWidth = source.MinWidth;
            target.OwnerDraw = source.OwnerDraw;
            target.visible = source.visible;
            target.Width = source.Width;
            target.Style = source.Style;
        }

        internal void CopyFrom(C1DisplayColumn source)
        {
            CopyProperties(source, this);
        }

        /// <summary>
        /// Attaches a deserialized column to its view. DCIdx must have been set from the stored
        /// index first; the default of -1 makes the columns lookup fail. m_serializing is
        /// cleared only after the lookup.
        /// </summary>
        internal void Rebind(C1.Win.List.ListBase.View owner)
        {
            ListView = owner;

            // Connects the styles created with a null view to the owner's grid.
            m_defaultHeadingStyle.AttachFrame(owner.grid);
            m_defaultStyle.AttachFrame(owner.grid);
            m_defaultFooterStyle.AttachFrame(owner.grid);

            // m_serializingIndex is the value stored through the DCIdx setter during
            // deserialization.
            dataColumn = ListView.grid.columns[this.m_serializingIndex];

            m_serializing = false;
            AddEventHandlers();
        }

		#region IDisposable Members
		/// <summary>
		/// Disposes the object.
		/// </summary>
		public void Dispose()
		{
			// Public dispose path; it always runs the managed cleanup branch.
			Dispose(true);
		}

		/// <summary>
		/// Disposes the object.
		/// </summary>
		/// <param name="disposing">
		/// <para><b>true</b> if the object's resources should be disposed; otherwise, <b>false</b>.</para>
		/// </param>
		public virtual void Dispose(bool disposing)
		{
			// A second call does nothing because m_disposed is already true; the flag is set even
			// when disposing is false.
			if(!m_disposed)
			{
				if(disposing)
				{
                    // The footer style was hooked to HeadingStyle_Change in AddEventHandlers, so
                    // it is unhooked with that same handler.
                    m_defaultHeadingStyle.StyleModified -= new StyleChangedHandler(HeadingStyle_Change);
                    m_defaultStyle.StyleModified -= new StyleChangedHandler(Style_Change);
                    m_defaultFooterStyle.StyleModified -= new StyleChangedHandler(HeadingStyle_Change);
                    m_ColumnDivider.GridLinesChanged -= new GridLines.GridLinesChangedHandler(ColumnDivider_GridLinesChanged);

                    // Removes the three styles from the grid's named style provider by their
                    // names; this needs ListView and its grid to be set.
                    ListView.grid._styles.RemoveStyleFromNamedStylesProvider(m_defaultHeadingStyle.Name);
                    ListView.grid._styles.RemoveStyleFromNamedStylesProvider(m_defaultStyle.Name);
                    ListView.grid._styles.RemoveStyleFromNamedStylesProvider(m_defaultFooterStyle.Name);
				}
			}
			m_disposed = true;
		}

        /// <summary>
        /// Requires ListView to be set: headings derive from the view's even-row style, cells from
        /// its default style and footers from its footer style.
        /// </summary>
        private void InitStyles()
        {
            m_defaultHeadingStyle = C1.Win.List.Style.CreateDerived(null, ListView.evenRowStyle);
            m_defaultStyle = C1.Win.List.Style.CreateDerived(null, ListView.defaultStyle);
            m_defaultFooterStyle = C1.Win.List.Style.CreateDerived(null, ListView.footerStyle);
        }

        /// <summary>
        /// Heading and footer style changes both lead to a header refresh, cell style changes to a
        /// data refresh and divider changes to a layout refresh.
        /// </summary>
        void AddEventHandlers()
        {
            m_defaultHeadingStyle.StyleModified += new StyleChangedHandler(HeadingStyle_Change);
            m_defaultStyle.StyleModified += new StyleChangedHandler(Style_Change);
            m_defaultFooterStyle.StyleModified += new StyleChangedHandler(HeadingStyle_Change);
            m_ColumnDivider.GridLinesChanged += new GridLines.GridLinesChangedHandler(ColumnDivider_GridLinesChanged);
        }

		#endregion

		/// <summary>
		/// Out put textual display of the column in this function.
		/// </summary>
		/// <returns>String name of column.</returns>
		public override string ToString()
		{
			// Shows the data column's text when one is bound, otherwise the default object name.
			return dataColumn != null ? dataColumn.ToString() : base.ToString();
		}

        /// <summary>
        /// Shared by the heading and footer styles; skipped while the column has no view.
        /// </summary>
        private void HeadingStyle_Change(object sender, AttributeFlagsEventArgs e)
        {
            if (ListView != null)
                ListView.RefreshColumnHeader(this);
        }

        private void Style_Change(object sender, AttributeFlagsEventArgs e)
        {
            OnStUpdateNeeded();
        }

        private void ColumnDivider_GridLinesChanged(object sender, EventArgs e)
        {
            if (ListView != null)
                ListView.RefreshColumnLayout(this);
        }

        /// <summary>
        /// Asks the view to redraw this column's cells; used by every setter that changes how cells
        /// look.
        /// </summary>
        private void OnStUpdateNeeded()
        {
            if (ListView != null)
                ListView.RefreshColumnData(this);
        }

        /// <summary>
        /// Only HeaderDivider uses this path, which refreshes the neighbouring column rather than
        /// this column's data.
        /// </summary>
        private void OnHStUpdateNeeded()
        {
            if (ListView != null)
                ListView.RefreshAdjacentColumn(this);
        }

        /// <summary>
        /// Chooses a default alignment from the type code: Boolean is centered, dates and all
        /// numeric types listed are right-aligned (Far), and every other type, including String,
        /// stays Near.
        /// </summary>
        private void SetAlignmentFromDataColumn()
        {
            AlignHorzEnum horzAlignment = AlignHorzEnum.Near;

            switch (m_typeCode)
            {
                case TypeCode.Boolean:
                    horzAlignment = AlignHorzEnum.Center;
                    break;
                case TypeCode.DateTime:
                    horzAlignment = AlignHorzEnum.Far;
                    break;
                case TypeCode.Decimal:
                    horzAlignment = AlignHorzEnum.Far;
                    break;
                case TypeCode.Double:
                    horzAlignment = AlignHorzEnum.Far;
                    break;
                case TypeCode.Int16:
                    horzAlignment = AlignHorzEnum.Far;
                    break;
                case TypeCode.Int32:
                    horzAlignment = AlignHorzEnum.Far;
                    break;
                case TypeCode.Int64:
                    horzAlignment = AlignHorzEnum.Far;
                    break;
                case TypeCode.Single:
                    horzAlignment = AlignHorzEnum.Far;
                    break;
                case TypeCode.UInt16:
                    horzAlignment = AlignHorzEnum.Far;
                    break;
                case TypeCode.UInt32:
                    horzAlignment = AlignHorzEnum.Far;
                    break;
                case TypeCode.UInt64:
                    horzAlignment = AlignHorzEnum.Far;
                    break;
            }

            // The heading gets the same alignment as the cells so that titles line up with their
            // values.
            m_defaultStyle.HorizontalAlignment = horzAlignment;
            m_defaultHeadingStyle.HorizontalAlignment = horzAlignment;
        }

        [DefaultValue(false)]
        internal bool Highlighted
        {
            get { return m_highlighted; }
            set { m_highlighted = value; }
        }

        [DefaultValue(false)]
        internal bool Focused
        {
            get { return m_focused; }
            set { m_focused = value; }
        }

        /// <summary>
        /// A read-only property. Returns the vertical offset of the top
        /// 	of the cell for the current row.
        /// </summary>
        [C1Description("C1DisplayColumn.CellTop", "Returns the vertical offset of the top of the cell for the current row.")]
        [Browsable(false)]
        public int CellTop
        {
            get
            {
                // Computed by the view for this column each time it is read; nothing is cached
                // here.
                return ListView.GetColumnDisplayOffset(this);
            }
        }

        [DefaultValue(false)]
        internal bool Hovered
        {
            get { return m_hovered; }
            set { m_hovered = value; }
        }

		/// <summary>
		/// Gets or sets the style used to render the column header.
		/// </summary>
		[C1Description("C1DisplayColumn.HeadingStyle", "Returns the style used to render the column header.")]
		public Style HeadingStyle
		{
			get { return m_defaultHeadingStyle; }
            set { m_defaultHeadingStyle = value; }
		}

		/// <summary>
		/// Gets or sets the style used to render the cells of the column.
		/// </summary>
		[C1Description("C1DisplayColumn.Style", "Returns the style used to render a column.")]
		public Style Style
		{
			get { return m_defaultStyle; }
            set
            {
                // Only the cell style setter triggers a refresh; the heading and footer setters
                // just store the new style.
                m_defaultStyle = value;
                OnStUpdateNeeded();
            }
		}

        /// <summary>
        /// Gets or sets the style used to render the column footer.
        /// </summary>
		[C1Description("C1DisplayColumn.FooterStyle", "Returns the style used to render the column footer.")]
		public Style FooterStyle
		{
			get { return m_defaultFooterStyle; }
            set { m_defaultFooterStyle = value; }
		}

		/// <summary>
		/// Gets or sets whether or not a column is visible.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1DisplayColumn.Visible", "Sets or retrieves the columns visibility.")]
		public bool Visible
		{
			get 
			{
				// A hidden column reads as invisible regardless of the visible field.
				if (m_hidden)
					return false;

				return visible;
			}
			set
			{
				// Nothing happens when the value is unchanged, so repeated assignments cost no
				// layout pass.
				if (visible != value)
				{
					if (value)
					{ 
                        // Showing a column at or before the first displayed column resets the
                        // view's left column cache to -1 and raises a scroll change for this
                        // view's split, so scrolling is worked out again.
                        if (ListView != null && this.DCIdx <= ListView.GetFirstColumnIndex())
                        {
                            ListView.leftColumnCache = -1;
                            ListView.grid.OnScrollValueChanged(new SplitEventArgs(ListView.grid.splits.IndexOf(ListView)));
                        }

                    } else if (ListView != null && ListView.GetFirstColumnIndex() == this.DCIdx)
					{
                        ListView.leftColumnCache = -1;
                        ListView.grid.OnScrollValueChanged(new SplitEventArgs(ListView.grid.splits.IndexOf(ListView)));
                    }
					
					// The field is updated before the width sync below, which receives the new
					// visibility as an argument.
					visible = value;

                    // Passes the current width and new visibility to the splitter so other splits
                    // can match this column.
                    if (ListView != null && ListView.grid != null)
                        ListView.grid._splitter.SyncColumnWidth(ListView, this.dataColumn, dimensions.Width, value);

                    if (ListView != null)
                    {
                        // The total width is cleared so that RecalcLayout computes it again with
                        // this column shown or hidden.
                        ListView.totalColumnWidth = 0;
                        ListView.RecalcLayout();
                        ListView.InvalidateGrid();
                    }
				}
			}
		}

		/// <summary>
		/// Gets or sets the style of the border drawn between columns.
		/// </summary>
		[C1Description("C1DisplayColumn.ColumnDivider", "Sets or retrieves the style of the border drawn between columns.")]
		public GridLines ColumnDivider
		{
			get { return m_ColumnDivider; }
            set { m_ColumnDivider = value; }
		}

        /// <summary>
        /// Sets the width directly with no sync, layout or invalidation, unlike the Width setter.
        /// </summary>
        internal void SetWidth(int w)
        {
            dimensions.Width = w;
        }

		/// <summary>
		/// Gets or sets the width of the column.
		/// </summary>
		[DefaultValue(100)]
		[C1Description("C1DisplayColumn.Width", "Sets or retrieves the width of a column.")]
		public int Width
		{
			get
			{
				return dimensions.Width;
			}
			set
			{
                // While the view is moving columns, only the stored width changes; the layout and
                // scroll steps below are skipped.
                if (ListView != null && ListView.columnMovedFlag)
                {
                    dimensions.Width = value;
                    return;
                }

                if (dimensions.Width != value)
                {
                    bool checkPersonalizationNeeded = false;
                    // Only a change to or from zero counts here: 100 to 0 or 0 to 80 checks the
                    // first column, while 100 to 80 does not.
                    if (value == 0 || dimensions.Width == 0)
                        checkPersonalizationNeeded = true;

                    #region -------CHECK IF SPLIT LINE NEEDS TO BE REDRAWN------------
                    if (checkPersonalizationNeeded)
                    {
                        // If this column is the view's first column, its left column cache is
                        // reset and a scroll change is raised for its split.
                        if (ListView != null && ListView.GetFirstColumnIndex() == this.DCIdx)
                        {
                            ListView.leftColumnCache = -1;
                            ListView.grid.OnScrollValueChanged(new SplitEventArgs(ListView.grid.splits.IndexOf(ListView)));
                        }
                    }
                    #endregion

                    // Stored before the splitter sync, which is skipped while the view is laying
                    // out.
                    dimensions.Width = value;

                    //storing changes
                    if (ListView != null && ListView.grid != null && !ListView.layoutInProgress)
                        ListView.grid._splitter.SyncColumnWidth(ListView, this.dataColumn, value, visible);

                    // Runs even when the sync was skipped, as long as a view exists.
                    if (ListView != null)
                    {
                        ListView.RecalcLayout();
                        ListView.InvalidateGrid();
                    }
                }
			}
		}

		/// <summary>
		/// Gets or sets the height of the column.
		/// </summary>
		[DefaultValue(0)]
		[C1Description("C1DisplayColumn.Height", "Sets or retrieves the height of a column.")]
		public int Height
		{
			get
			{
				return dimensions.Height;
			}
			set
			{
				// Changing the height refreshes the cell data only, not the column layout.
				if (dimensions.Height != value)
				{  
					dimensions.Height = value;
					this.OnStUpdateNeeded();
				}
			}
		}

		/// <summary>
		/// OffsetX and OffsetY read and write the two parts of m_alignXY, which the copy
		/// constructor copies.
		/// </summary>
		internal int OffsetX
		{
			get { return m_alignXY.X; }
			set { m_alignXY.X = value; }
		}

		internal int OffsetY
		{
			get { return m_alignXY.Y; }
			set { m_alignXY.Y = value; }
		}

		/// <summary>
		/// Determines whether or not Flex can set focus to this column.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1DisplayColumn.AllowFocus", "Sets or retrieves the ability of a column to receive focus.")]
		[Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AllowFocus
		{
			get { return m_allowFocus; }
			set { m_allowFocus = value; }
		}

        [DefaultValue(false)]
        internal bool Locked
        {
            get { return m_locked; }
            set { m_locked = value; }
        }

        [DefaultValue(false)]
        internal bool Marked
        {
            get { return m_marked; }
            set
            {
                // Marked, Summarized, Sorted, Grouped and Filtered all refresh the cell data only
                // when their value actually changes.
                if (m_marked != value)
                {
                    m_marked = value;
                    this.OnStUpdateNeeded();
                }
            }
        }

        internal bool Hidden
        {
            get { return m_hidden; }
            set { m_hidden = value; }
        }

        /// <summary>
        /// Fixes the column at the left edge or releases it to the right end.
        /// </summary>
        public void FixColumn(bool v)
        {
            // Fixing moves the column to position 0; releasing moves it to the last position,
            // ColumnCount - 1.
            int columnCount = ListView.ColumnCount;
            if (v)
                FixColumn(v, 0);
            else
                FixColumn(v, columnCount - 1);
        }

        /// <summary>
        /// Fixes or releases the column and moves it to the given position.
        /// </summary>
        public void FixColumn(bool v, int pos)
        {
            // fixedColumns holds data column indexes from DCIdx, while pos is a position in the
            // displayColumns list.
            int index = DCIdx;
            if (v)
            {
                // Throws when adding one more fixed column would exceed the number of columns:
                // with 3 columns and 3 fixed, 3 + 1 > 3.
                if (ListView.fixedColumns.Count + 1 > ListView.ColumnCount)
                    throw new Exception("The fixed columns must be less or equal to the total columns.");

                // Fixing an already fixed column returns without moving it.
                if (ListView.fixedColumns.Contains(index))
                    return;

                // A fixed column can only go among the fixed block: with 2 fixed columns, pos 5
                // becomes 2 and pos -1 becomes 0.
                if (pos > ListView.fixedColumns.Count)
                    pos = ListView.fixedColumns.Count;
                else if (pos < 0)
                    pos = 0;

                ListView.fixedColumns.Add(index);
                ListView.displayColumns.RemoveAt(ListView.displayColumns.IndexOf(this));
                ListView.displayColumns.Insert(pos, this);
                // Only the column that is first in the display list after the move is marked
                // IsFixed.
                ListView.displayColumns[0].IsFixed = true;
                // Fixed columns cannot be resized by the user; releasing the column does not turn
                // sizing back on.
                AllowSizing = false;
                ListView.ComputeRowsWidth();
                ListView.LayoutColumns();
                ListView.leftColumnOffset = 0;
                ListView.RecalcLayout();
                return;
            }

            // Releasing a column that is not fixed returns without changes.
            if (!ListView.fixedColumns.Contains(index))
                return;

            // The column is removed from the fixed list before counting, so it is not counted
            // among the fixed block.
            ListView.fixedColumns.Remove(index);
            int fixedCount = ListView.fixedColumns.Count;
            // A released column goes after the fixed block and no further than the last position:
            // with 5 columns and 1 still fixed, pos 0 becomes 1 and pos 9 becomes 4.
            if (pos < fixedCount)
                pos = fixedCount;
            else if (pos >= ListView.ColumnCount - 1)
                pos = ListView.ColumnCount - 1;

            ListView.displayColumns.RemoveAt(ListView.displayColumns.IndexOf(this));
            ListView.displayColumns.Insert(pos, this);
            // Resets the view's scroll state so the first scrollable column is worked out again
            // after the move.
            ListView.leftColumnCache = -1;
            ListView.firstScrollableColumn = 0;
            ListView.ComputeRowsWidth();
            ListView.LayoutColumns();
            ListView.leftColumnOffset = 0;
            ListView.RecalcLayout();
        }

        /// <summary>
        /// Gets the sub line that contains the column.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int SubLine
        {
            get { return subLine; }
        }

        [DefaultValue(false)]
        internal bool Linked
        {
            get { return m_linked; }
            set { m_linked = value; }
        }

		/// <summary>
		/// Gets or sets whether the user can resize the column.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1DisplayColumn.AllowSizing", "Sets or retrieves interactive column resizing.")]
		public bool AllowSizing
		{
			get
			{
				// A hidden column cannot be resized, whatever m_AllowSizing holds.
				if (m_hidden)
					return false;

				return m_AllowSizing;
			}
			set
			{
				m_AllowSizing = value;
			}
		}

        [DefaultValue(false)]
        internal bool Summarized
        {
            get { return m_summarized; }
            set
            {
                if (m_summarized != value)
                {
                    m_summarized = value;
                    this.OnStUpdateNeeded();
                }
            }
        }

        [DefaultValue(false)]
        internal bool Sorted
        {
            get { return m_sorted; }
            set
            {
                if (m_sorted != value)
                {
                    m_sorted = value;
                    this.OnStUpdateNeeded();
                }
            }
        }

        [DefaultValue(false)]
        internal bool Grouped
        {
            get { return m_grouped; }
            set
            {
                if (m_grouped != value)
                {
                    m_grouped = value;
                    this.OnStUpdateNeeded();
                }
            }
        }

        [DefaultValue(false)]
        internal bool Filtered
        {
            get { return m_filtered; }
            set
            {
                if (m_filtered != value)
                {
                    m_filtered = value;
                    this.OnStUpdateNeeded();
                }
            }
        }

        [DefaultValue(0)]
        [C1Description("C1DisplayColumn.MinWidth", "Sets or retrieves the minimum width a column can resize to when in springmode.")]
		public int MinWidth
		{
			get { return m_minWidth; }
			set
			{
				// The value is not checked against Width or zero; any integer is stored.
				if (m_minWidth != value)
					m_minWidth = value;
			}
		}

        /// <summary>
		/// Gets or sets whether the heading of this column has a divider beneath it.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1DisplayColumn.HeaderDivider", "Sets or retrieves whether to display the divider for this column in the header area.")]
		public bool HeaderDivider
		{
			get { return m_HeaderDivider; }
			set
			{
				if (m_HeaderDivider != value)
				{
					m_HeaderDivider = value;
					// The header divider refreshes the adjacent column, while the footer divider
					// below refreshes this column's data.
					this.OnHStUpdateNeeded();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the footer of this column has a divider above it.
		/// </summary>
		[DefaultValue(true)]
		[C1Description("C1DisplayColumn.FooterDivider", "Sets or retrieves whether to display the divider for this column in the footer area.")]
		public bool FooterDivider
		{
			get { return m_FooterDivider; }
			set
			{
				if (m_FooterDivider != value)
				{
					m_FooterDivider = value;
					this.OnStUpdateNeeded();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the FetchCellStyle event will be raised for a column.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DisplayColumn.FetchStyle", "Sets or retrieves whether the FetchCellStyle event will be raised for a column.")]
		public bool FetchStyle
		{
			get { return m_FetchStyle; }
			set
			{
				if (m_FetchStyle != value)
				{
					m_FetchStyle = value;
					this.OnStUpdateNeeded();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether a header is clickable.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DisplayColumn.ButtonHeader", "Controls whether a column header will act like a standard button.")]
		public bool ButtonHeader
		{
			get { return m_ButtonHeader; }
			set { m_ButtonHeader = value; }
		}

		/// <summary>
		/// Gets or sets whether an footer is clickable.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DisplayColumn.ButtonFooter", "Controls whether a column footer will act like a standard button.")]
		public bool ButtonFooter
		{
			get { return m_ButtonFooter; }
			set { m_ButtonFooter = value; }
		}

		/// <summary>
		/// Gets or sets whether cells in this column are drawn by the user in the OwnerDrawCell event.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("C1DisplayColumn.OwnerDraw", "Sets or retrieves whether cells in this column are drawn by the user in the OwnerDrawCell event.")]
		public bool OwnerDraw
		{
			get { return m_OwnerDraw; }
			set { m_OwnerDraw = value; }
		}

        /// <summary>
        /// Gets the DataColumn that is associated with this column.
        /// </summary>
        [Browsable(false)]
        [C1Description("C1DisplayColumn.DataColumn", "Returns the C1DataColumn associated with this column.")]
        public C1DataColumn DataColumn
        {
            get { return dataColumn; }
        }

        /// <summary>
        /// Used when serializing to identify the column
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        protected virtual int DCIdx
        {
            get
            {
                // While serializing, ListView may be null, so -1 is returned instead of a lookup.
                if (m_serializing)
                    return -1;
                else
                    return ListView.grid.columns.IndexOf(dataColumn);
            }
            set
            {
                // The setter does not affect the getter; the stored value is only read by Rebind.
                m_serializingIndex = value;
            }
        }

        /// <summary>
        /// Adds a cell style that is applied for the given condition.
        /// </summary>
        public void AddCellStyle(CellStyleFlag condition, Style style)
        {
            // The condition is added to the column's own cell style, and the cells are refreshed
            // so the new rule shows.
            m_defaultStyle.AddCellCondition(condition, style);

            OnStUpdateNeeded();
        }

        /// <summary>
        /// Adds a cell style that is applied for the given condition when the cell text matches the regular expression.
        /// </summary>
        public void AddRegexCellStyle(CellStyleFlag condition, Style style, String regex)
        {
            // The pattern is passed between the condition and the style, in the order the style's
            // method expects.
            m_defaultStyle.AddNamedCellCondition(condition, regex, style);

            OnStUpdateNeeded();
        }

        /// <summary>
        /// Removes the cell style for the given condition.
        /// </summary>
        public void ClearCellStyle(CellStyleFlag condition)
        {
            m_defaultStyle.RemoveCondition(condition);

            OnStUpdateNeeded();
        }

        /// <summary>
        /// Removes the regular expression cell style for the given condition.
        /// </summary>
        public void ClearRegexCellStyle(CellStyleFlag condition)
        {
            // This overload passes an empty pattern to RemoveNamedCondition, while the overload
            // below passes the given one.
            m_defaultStyle.RemoveNamedCondition(condition, "");

            OnStUpdateNeeded();
        }

        /// <summary>
        /// Removes the regular expression cell style for the given condition and expression.
        /// </summary>
        public void ClearRegexCellStyle(CellStyleFlag condition, String regex)
        {
            m_defaultStyle.RemoveNamedCondition(condition, regex);

            OnStUpdateNeeded();
        }

        /// <summary>
        /// Sizes the column to fit its content.
        /// </summary>
        public void AutoSize()
        {
            // The view computes and applies the width, so this needs the column to be attached to
            // a view.
            ListView.AutoSizeColumn(this);
        }

        /// <summary>
        /// Gets the caption of the associated data column.
        /// </summary>
        public string Name
        {
            // Requires a bound data column; on a column built without one, reading Name throws a
            // NullReferenceException.
            get { return DataColumn.Caption; }
        }
	};
}
