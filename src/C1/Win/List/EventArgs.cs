namespace C1.Win.List
{
	using System;
	using System.Drawing;

	public class ColResizeEventArgs: EventArgs
	{
		// public properties:

		private int mColIndex;
		/// <summary>
		/// The display column index being resized.
		/// (<see cref="C1DisplayColumn.ColIndex"/>).
		/// </summary>
		public int ColIndex
		{ 
			get { return mColIndex; }
		}

		private bool mCancel;
		/// <summary>
		/// True of the column resize operation should be cancelled.
		/// </summary>
		public bool Cancel
		{
			get { return mCancel; }
			set { mCancel = value; }
		}

		// private constructors:
		internal ColResizeEventArgs(int colIndex)
		{
			mColIndex = colIndex;
		}
	}

	public class ColEventArgs: EventArgs
	{
		// public properties:

		private int mColIndex;
		/// <summary>
		/// The display column index being user-resized.
		/// (<see cref="C1DisplayColumn.ColIndex"/>).
		/// </summary>
		public int ColIndex
		{ 
			get { return mColIndex; }
		}

		// private constructors:
		internal ColEventArgs(int colIndex)
		{
			mColIndex = colIndex;
		}
	}

	/// <summary>
	/// Arguments for drawing a cell yourself; set Handled to skip default drawing.
	/// </summary>
	public class OwnerDrawCellEventArgs : EventArgs
	{
		private Rectangle m_rect;
		private int m_row;
		private int m_columnIndex;
		private int m_split;

		private C1DisplayColumn m_column;
		private Graphics m_g;
		/// <summary>
		/// Starts empty so Text is not null when a constructor is passed a null string.
		/// </summary>
		private string m_text = "";
		private bool m_handled;
		private C1.Win.List.Styles.DrawCellFlags m_drawCellFlags;
		/// <summary>
		/// Stays null when the shortest constructor is used; Column is likewise null unless the
		/// longest one is used.
		/// </summary>
		private Style m_cellStyle;

		internal OwnerDrawCellEventArgs(Graphics g, Rectangle rect, int spl, int r, int col, string s)
		{
			this.m_g = g;
			this.m_rect = rect;
			// The constructor parameters are stored crosswise: spl goes to m_columnIndex and col to
			// m_split, and the Split and Col getters read them back crosswise too, so Split
			// returns spl and Col returns col.
			this.m_columnIndex = spl;
			this.m_row = r;
			this.m_split = col;
			this.m_text = s;
		}

		internal OwnerDrawCellEventArgs(Graphics g, Rectangle rect, int spl, int r, int col, string s, Style style)
		{
			this.m_g = g;
			this.m_rect = rect;
			this.m_columnIndex = spl;
			this.m_row = r;
			this.m_split = col;
			this.m_text = s;
			this.m_cellStyle = style;
		}

		internal OwnerDrawCellEventArgs(Graphics g, Rectangle rect, int spl, int r, int col, string s, Style style, C1DisplayColumn column)
		{
			this.m_g = g;
			this.m_rect = rect;
			this.m_columnIndex = spl;
			this.m_row = r;
			this.m_split = col;
			this.m_text = s;
			this.m_cellStyle = style;
			this.m_column = column;
		}

		public Rectangle CellRect
		{
			get { return this.m_rect; }
		}

		public int Row
		{
			get { return this.m_row; }
		}

		public int Split
		{
			get { return this.m_columnIndex; }
		}

		public int Col
		{
			get { return this.m_split; }
		}

		public Graphics Graphics
		{
			get { return this.m_g; }
		}

		public string Text
		{
			get { return this.m_text; }
		}

		public Style Style
		{
			get { return this.m_cellStyle; }
			set { this.m_cellStyle = value; }
		}

		public bool Handled
		{
			get { return this.m_handled; }
			set { this.m_handled = value; }
		}

		public C1DisplayColumn Column
		{
			get { return this.m_column; }
		}

		public C1.Win.List.Styles.DrawCellFlags DrawCellFlags
		{
			get { return this.m_drawCellFlags; }
			set { this.m_drawCellFlags = value; }
		}
	}

	/// <summary>
	/// The RowColChange event occurs when the current row or column position
	/// changes; its arguments class contains information on the previous position
	/// of the cursor.
	/// </summary>
	public class RowColChangeEventArgs: EventArgs
	{
		// public properties:

		private int mLastRow;
		/// <summary>
		/// The last row that had the cursor.
		/// </summary>
		public int LastRow
		{ 
			get { return mLastRow; }
		}

		private int mLastCol;
		/// <summary>
		/// The last display column that had the cursor.
		/// (<seealso cref="C1DisplayColumn.ColIndex"/>).
		/// </summary>
		public int LastCol
		{ 
			get { return mLastCol; }
		}

		// private constructors:

		internal RowColChangeEventArgs(int lastRow, int lastCol)
		{
			mLastRow = lastRow;
			mLastCol = lastCol;
		}
	}

	/// <summary>
	/// The UnboundColumnFetch event requests a display value from an unbound
	/// display column. Event handlers may specify the value to be displayed in
	/// the UnbounndFetchArgs class.
	/// </summary>
	public class UnboundColumnFetchEventArgs: EventArgs
	{
		// public properties:

		private int mRow;
		/// <summary>
		/// The row of the cell currently being painted.
		/// </summary>
		public int Row
		{ 
			get { return mRow; }
		}

		private int mCol;
		/// <summary>
		/// The display column index of the cell being painted.
		/// (<seealso cref="C1DisplayColumn.ColIndex"/>).
		/// </summary>
		public int Col
		{ 
			get { return mCol; }
		}

		private string mValue;
		/// <summary>
		/// The value for the cell. This is an unformatted (i.e.
		/// unstyled but possibly editing) value.
		/// </summary>
		public string Value
		{ 
			get { return mValue; }
			set { mValue = value; }
		}

		// private constructors:
		internal UnboundColumnFetchEventArgs(int row, int col)
		{
			mRow = row;
			mCol = col;
		}
	}

	/// <summary>
	/// KeyChar holds the key that began editing, as passed in the constructor.
	/// </summary>
	public class BeforeColEditEventArgs: EventArgs
	{
		// private properties:

		private int mColIndex;
		private char mKeyChar;
		private bool mCancel;

		// public properties:

		/// <summary>
		/// True if the editing should be cancelled.
		/// </summary>
		public bool Cancel
		{ 
			get { return mCancel; }
			set { mCancel = value; }
		}

		public char KeyChar
		{
			get { return mKeyChar; }
		}

		/// <summary>
		/// The display column index being edited.
		/// (<seealso cref="C1DisplayColumn.ColIndex"/>).
		/// </summary>
		public int ColIndex
		{
			get { return mColIndex; }
		}

		/// <summary>
		/// The character is stored without change in KeyChar.
		/// </summary>
		internal BeforeColEditEventArgs(int colIndex, char keyAscii)
		{
			mColIndex = colIndex;
			mKeyChar = keyAscii;
		}
	}

	/// <summary>
	/// Carries the index of the split the event refers to.
	/// </summary>
	public class SplitEventArgs: EventArgs
	{
		private int mSplitIndex;
		/// <summary>
		/// The index of the split.
		/// </summary>
		public int SplitIndex
		{ 
			get { return mSplitIndex; }
		}

		internal SplitEventArgs(int splitIndex)
		{
			mSplitIndex = splitIndex;
		}
	}

	/// <summary>
	/// Value starts as the unformatted text; the handler replaces it with the text to show.
	/// </summary>
	public class FormatTextEventArgs: EventArgs
	{
		private int mColIndex;
		/// <summary>
		/// The display column index of the column being rendered.
		/// (<seealso cref="C1DisplayColumn"/>).
		/// </summary>
		public int ColIndex
		{ 
			get { return mColIndex; }
		}

		private int mRow;
		/// <summary>
		/// Gets the data row being rendered.
		/// </summary>
		public int Row
		{ 
			get { return mRow; }
		}

		private string mValue;
		/// <summary>
		/// Gets or sets the formatted value.
		/// </summary>
		public string Value
		{ 
			get { return mValue; }
			set { mValue = value; }
		}

		internal FormatTextEventArgs(int colIndex, int row, string unformattedValue)
		{
			mColIndex = colIndex;
			mRow = row;
			mValue = unformattedValue;
		}
	}

	/// <summary>
	/// FetchCellStyle Event Arguments provide information for the
	/// FetchCellStyle event.
	/// </summary>
	public class FetchCellStyleEventArgs: EventArgs
	{
		// public properties:

		private CellStyleFlag mCondition;
		/// <summary>
		/// The cell style to apply.
		/// </summary>
		public CellStyleFlag Condition
		{ 
			get { return mCondition; }
		}

		private int mSplit;
		/// <summary>
		/// The split being rendered.
		/// </summary>
		public int Split
		{ 
			get { return mSplit; }
		}

		private int mRow;
		/// <summary>
		/// The row being rendered. The style arguments are for the cell
		/// at the intersection of this row and the display column <see cref="Col"/>.
		/// </summary>
		public int Row
		{
			get { return mRow; }
		}

		private int mCol;
		/// <summary>
		/// The display column index of the cell being rendered.
		/// (<seealso cref="C1DisplayColumn.ColIndex"/>).
		/// </summary>
		public int Col
		{ 
			get { return mCol; }
		}

		private Style mCellStyle;
		/// <summary>
		/// The style to apply. This style has been pre-initialized for you to the
		/// style that would normally be applied to this cell:
		/// <list type="table">
		/// <listheader><term>Property</term><description>Use</description></listheader>
		/// <item>
		/// <term>Font</term>
		/// <description>The computed font for the cell.</description>
		/// </item>
		/// <item>
		/// <term>Background</term>
		/// <description>The background color used for the cell.</description>
		/// </item>
		/// <item>
		/// <term>BorderStyle</term>
		/// <description>The border style to apply around the cell</description>
		/// </item>
		/// </list>
		/// </summary>
		public Style CellStyle
		{ 
			get { return mCellStyle; }
		}

		// private constructors:

		internal FetchCellStyleEventArgs(CellStyleFlag condition, int split, int row, int col, Style cellStyle)
		{
			mCondition = condition;
			mSplit = split;
			mRow = row;
			mCol = col;
			mCellStyle = cellStyle;
		}
	}

	/// <summary>
	/// FetchRowStyle event occurs when the row is rendered. You can change the style of the entire
	/// table row by setting the style's properties in the event's <see cref="CellStyle"/>.
	/// </summary>
	public class FetchRowStyleEventArgs: EventArgs
	{
		// public properties:

		private int mSplit;
		/// <summary>
		/// The split of the <see cref="C1Split"/> currently being rendered.
		/// </summary>
		public int Split
		{ 
			get { return mSplit; }
		}

		private int mRow;
		/// <summary>
		/// The row of the <see cref="C1Split"/> currently being rendered.
		/// </summary>
		public int Row
		{ 
			get { return mRow; }
		}

		private Style mCellStyle;
		/// <summary>
		/// The style to use when rendering the row. This style has been pre-initialized
		/// for you to the style that would normally be applied to this row.
		/// </summary>
		public Style CellStyle
		{ 
			get { return mCellStyle; }
		}

		// private constructors:

		internal FetchRowStyleEventArgs(int split, int row, Style cellStyle)
		{
			mSplit = split;
			mRow = row;
			mCellStyle = cellStyle;
		}
	}

	/// <summary>
	/// Position is where the column is being moved to; set Cancel to keep it where it was.
	/// </summary>
	public class ColMoveEventArgs: EventArgs
	{
		// private properties:

		private int mPosition;
		private int mColIndex;
		private bool mCancel;

		// public properties:
		public int Position
		{
			get { return mPosition; }
		}

		public int ColIndex
		{
			get { return mColIndex; }
		}

		public bool Cancel
		{ 
			get { return mCancel; }
			set { mCancel = value; }
		}

		internal ColMoveEventArgs(int colIndex, int position)
		{
			mColIndex = colIndex;
			mPosition = position;
		}
	}

	/// <summary>
	/// FetchCellTips Event Arguments provide the event handler code for
	/// the FetchCellTips event information about the cell for which
	/// the tool tip is requested.
	/// </summary>
	public class FetchCellTipsEventArgs: EventArgs
	{
		// public properties:

		private int mSplitIndex;
		/// <summary>
		/// The split index of the cell for which the tooltip is being requested.
		/// </summary>
		public int SplitIndex
		{ 
			get { return mSplitIndex; }
		}

		private int mColIndex;
		/// <summary>
		/// The column index of the cell for which the tooltip is being requested.
		/// </summary>
		public int ColIndex
		{ 
			get { return mColIndex; }
		}

		private int mRow;
		/// <summary>
		/// The row index of the cell for which the tooltip is being requested.
		/// </summary>
		public int Row
		{
			get { return mRow; }
		}

		private bool mFullyDisplayed;
		/// <summary>
		/// True if the column is entirely displayed.
		/// </summary>
		public bool FullyDisplayed
		{
			get { return mFullyDisplayed; }
		}

		private Style mTipStyle;
		/// <summary>
		/// The style to be used for the cell tip.
		/// </summary>
		public Style TipStyle
		{
			get { return mTipStyle; }
		}

		private string mCellTip;
		/// <summary>
		/// The cell tip text.
		/// </summary>
		public string CellTip
		{
			get { return mCellTip; }
			set { mCellTip = value ;}
		}

		// private constructors:
		internal FetchCellTipsEventArgs(int split, int col, int row, string cellTip, bool fullyDisplayed, Style tipStyle)
		{
			mSplitIndex = split;
			mColIndex = col;
			mRow = row;
			mCellTip = cellTip;
			mFullyDisplayed = fullyDisplayed;
			mTipStyle = tipStyle;
		}
	}

	public class FetchScrollTipsEventArgs: EventArgs
	{
		// private properties:

		private int mSplitIndex;
		private int mColIndex;
		private int mRow;
		private ScrollBarEnum mScrollBar;
		/// <summary>
		/// Starts empty, so ScrollTip is not null when no handler sets it.
		/// </summary>
		private string mScrollTips = string.Empty;
		private Style mTipStyle;

		// public properties:

		public int SplitIndex
		{
			get { return mSplitIndex; }
		}

		public int ColIndex
		{
			get { return mColIndex; }
		}

		public int Row
		{
			get { return mRow; }
		}

		public ScrollBarEnum ScrollBar
		{
			get { return mScrollBar; }
		}

		public string ScrollTip
		{
			get { return mScrollTips; }
			set { mScrollTips = value; }
		}

		public Style TipStyle
		{
			get { return mTipStyle; }
		}

		internal FetchScrollTipsEventArgs(int splitIndex, int colIndex, int row, ScrollBarEnum scrollBar, Style tipStyle)
		{
			mSplitIndex = splitIndex;
			mColIndex = colIndex;
			mRow = row;
			mScrollBar = scrollBar;

			mTipStyle = tipStyle;
		}
	}

	/// <summary>
	/// Carries the filter condition text, which is read-only.
	/// </summary>
	public class FilterEventArgs: EventArgs
	{
		private string mCondition;
		public string Condition
		{
			get { return mCondition; }
		}

		internal FilterEventArgs(string condition)
		{
			mCondition = condition;
		}
	}
}
