using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.List;
using C1.Win.List.ListBase;

/// <summary> 
/// Split type of View object whose columns are arranged on sublines
/// </summary>
internal class SubLineColumnSplit : Split
{
	#region Member variables

	bool _layingOut;
	bool Moving;
	int _contlResize = -1;

	private const int ADDINSERT = -2;
	private const int SELALL = -1;

	#endregion

	#region Constructors

	/// <summary>
	/// Default constructor
	/// </summary>
	internal SubLineColumnSplit() : base()
	{
	}

	/// <summary>
	/// <c>Constructor</c> that takes a <c>Frame</c>
	/// </summary>
	/// <param name="f"></param>
	internal SubLineColumnSplit(C1.Win.List.ListBase.C1ListBase f) : base(f)
	{
	}

	/// <summary>
	/// <c>Constructor</c> that takes a <c>C1List</c>
	/// </summary>
	/// <param name="f"></param>
	internal SubLineColumnSplit(C1.Win.List.C1List f) : base(f)
	{
	}

	/// <summary>
	/// copy constructor
	/// </summary>
	/// <param name="v"></param>
	internal SubLineColumnSplit(C1.Win.List.ListBase.View v) : base(v)
	{
	}

	#endregion

	#region Internal functions

	/// <summary>
	/// Resets the sublines and rebuilds the columns of the view
	/// </summary>
	/// <param name="columns">The data columns</param>
	internal override void RebuildColumns(C1DataColumnCollection columns)
	{
		SubLineCount = 0;
		base.RebuildColumns (columns);
	}

	/// <summary>
	/// Calculate the column headers area
	/// </summary>
	protected override void computeColHeaderArea()
	{
		headerRect = dataRect;

		if (ColumnHeaders)
		{
			headerRect.Height = columnHeaderHeight * SubLineCount;
			dataRect.Y += columnHeaderHeight * SubLineCount;
			dataRect.Height -= columnHeaderHeight * SubLineCount;
		}

		if (this.FilterBarEnabled)
		{
			FilterArea  = dataRect;
			FilterArea.Height = this.DefaultRowHeight * SubLineCount + 4;
			dataRect.Y += FilterArea.Height;
			dataRect.Height -= FilterArea.Height;
		}
	}

	/// <summary>
	/// Calculate the column footers area
	/// </summary>
	protected override void computeColFooterArea()
	{
		footerRect = dataRect;

		if (showFooter)
		{
			footerRect.Height = footerRowHeight * SubLineCount;
			footerRect.Y = dataRect.Bottom - footerRowHeight * SubLineCount;
			dataRect.Height -= footerRect.Height;
		}
	}

	/// <summary>
	/// Renumbers sublines so they run 0, 1, 2 ... with no gaps, in display order. A new subline
	/// starts each time a column's subLine differs from the previous column's, so sublines 0, 0, 3,
	/// 3, 5 become 0, 0, 1, 1, 2. Columns with equal subLine that are not adjacent end up on
	/// different lines. With no columns, SubLineCount becomes 0.
	/// </summary>
	void _calcSubLinesRows()
	{
		int line = -1;
		int currentLine = -1;

		for (int i = 0; i < displayColumns.Count; i++)
		{
			C1DisplayColumn c = displayColumns[i];
			if (c.subLine != currentLine)
			{
				currentLine = c.subLine;
				line++;
			}
			c.subLine = line;
		}
		SubLineCount = line + 1;
	}

	/// <summary>
	/// This function takes the width of the sublines and adds them up.
	/// </summary>
	/// <param name="subline">The line to check for</param>
	/// <returns>Returns the sum of the widths of the columns</returns>
	int _calcLineWidth(int subline)
	{
		int w = 0;
		
		for (int i = 0; i < ColumnCount; i++)
		{
			C1DisplayColumn c = displayColumns[i];
			if (c.Visible)
			{
				if (c.SubLine == subline)
					w += (c.Width + c.ColumnDivider.Width);
			}
		}
		return w;
	}


	/// <summary>
	/// This function helps realign the column width on the screen
	/// </summary>
	/// <param name="subline">The subline to change</param>
	/// <param name="mult">The amount multiple to change the column width by
	/// 1 means keep the same. .5 means cut in half. 2 means double the size</param>
	/// <param name="afterThisCol">Only columns after this index are changed</param>
	private void _changeThisSubLine(int subline, float mult, int afterThisCol)
	{
		// Only columns after afterThisCol are scaled. Passing -1 scales the whole line, and
		// passing the resized column keeps that column and the ones before it at their new width.
		for (int i = 0; i < ColumnCount; i++)
		{
			if (i <= afterThisCol) continue;
			C1DisplayColumn c = displayColumns[i];
			if (c.Visible)
			{
				if (c.SubLine == subline)
					c.SetWidth((int)(mult*c.Width + .5));
			}
		}

		if (ColumnCount > 0)
		{
			int w = _calcLineWidth(subline);
			// Rounding leaves a remainder, which is taken from or given to the last visible column
			// of the line so the line matches dataRect.Width exactly. If the last column would go
			// negative, it is clamped to 0, and the line then stays wider than the data area.
			if (w != dataRect.Width)
			{
				//Add the dif
				int diff = w - dataRect.Width;
				C1DisplayColumn last = displayColumns[_getLastColIndexOfSubline(subline)];
				if (last == null) return;
				int newWidth = last.Width-diff;
				if (newWidth < 0) newWidth = 0;
				last.SetWidth(newWidth);
			}
		}
	}

	/// <summary>
	/// This function makes sure each line is of the same width
	/// </summary>
	private void _calibrateSubLines()
	{
		for (int line = 0; line < SubLineCount; line++)
		{
			// A line with width 0 is skipped, because the ratio below would be a division by zero.
			int w = _calcLineWidth(line);
			if (w != 0 && w != dataRect.Width)
				_changeThisSubLine(line, (float)dataRect.Width/w, -1);
		}
	}

	/// <summary>
	/// This function gets the last column of a line.
	/// </summary>
	/// <param name="line">The line we are looking for</param>
	/// <returns>Returns the index of the last column</returns>
	private int _getLastColIndexOfSubline(int line)
	{
		// Starts from the last visible column overall, so a line with no visible columns falls
		// back to that index.
		int last = GetLastVisibleCol(ColumnCount - 1);

		for (int i = 0; i < ColumnCount; i++)
		{
			C1DisplayColumn c = displayColumns[i];
			
			if (c.Visible)
			{
				if (c.SubLine == line)
					last = i;
			}
		}
		return last;
	}

	/// <summary>
	/// This function gets the first column of a line.
	/// </summary>
	/// <param name="line">The line we are looking for</param>
	/// <returns>Returns the index of the first column</returns>
	private int _getFirstColIndexOfSubline(int line)
	{
		// Starts from the first visible column overall, so a line with no visible columns falls
		// back to that index.
		int first = GetFirstVisibleCol(0);
		for (int i = 0; i < ColumnCount; i++)
		{
			C1DisplayColumn c = displayColumns[i];
			
			if (c.Visible)
			{
				if (c.SubLine == line)
					return i;
			}
		}
		return first;
	}

	/// <summary>
	/// Returns true if the view has no sublines
	/// </summary>
	internal virtual bool ClipCursorToRowRange()
	{
		return (SubLineCount == 0);
	}

	/// <summary>
	/// Recalculates the left position of each column for painting
	/// </summary>
	internal void ComputeColumnPositions()
	{
		totalColumnWidth = 0;
		int i;
		for (int line = 0; line < SubLineCount; line++)
		{
			int currentLeft = getLeftStartPos();

			for (i= 0; i <= GetLastColumnIndex(); i++)
			{
				C1DisplayColumn c = displayColumns[i];
				if (c != null && c.SubLine == line && c.Visible)
				{
					c.OffsetX = currentLeft;
					currentLeft += c.Width + c.ColumnDivider.Width;
					if (currentLeft > totalColumnWidth)
						totalColumnWidth = currentLeft;
				}
			}
		}
	}

	/// <summary>
	/// Calcuates the Columns Widths
	/// Returns the sum of the widths of the visible columns
	/// </summary>
	internal int GetTotalVisibleWidth()
	{
		int total = 0;
		int i, n = ColumnCount;
		for (i = 0; i < n; i++)
		{
			C1DisplayColumn c = displayColumns[i];
			if (c == null || !c.Visible) continue;
			total += c.Width + c.ColumnDivider.Width;
		}
		return total;
	}


	/// <summary>
	/// This function recalulates the rows and the widths of the columns.
	/// </summary>
	internal override void LayoutColumns()
	{
		// Skipped while a column resize is in progress, because _changeThisSubLine would otherwise
		// be undone by recalibration. The _layingOut flag stops re-entry if a width change
		// triggers another layout.
		if (_contlResize != -1 || ColumnCount == 0) return;
		if (_layingOut) return;
		_layingOut = true;
		// The order matters. Sublines must be renumbered before widths are calibrated per line,
		// and positions can only be computed once widths are final.
		_calcSubLinesRows();
		_calibrateSubLines();
		ComputeColumnPositions();
		_layingOut = false;
	}


	/// <summary>
	/// This function makes sure you cannot scroll horizontally
	/// </summary>
	/// <returns></returns>
	protected override bool needsHorzSB()
	{
		return false;
	}

	/// <summary>
	/// This function is used when a user is resizing a column with the mouse.  It changes the size of the column.
	/// </summary>
	protected override  void endHorizontalResizing()
	{
		// Setting _contlResize blocks LayoutColumns while the base resize runs. Otherwise
		// recalibration would undo the user's width change before the rest of the line is
		// rescaled.
		_contlResize = resizingColumn;
		C1DisplayColumn c = displayColumns[resizingColumn];
		// These are the widths left for the other columns, before and after the resize. For
		// example, with a data width of 600 and the column going from 200 to 300, the rest goes
		// from 400 to 300, so they are scaled by 0.75. If the old column already filled the line,
		// oldWidth is 0 and the ratio is not finite.
		int oldWidth = dataRect.Width - c.Width;
		
		base.endHorizontalResizing();

		int newWidth = dataRect.Width - c.Width;
		_changeThisSubLine(c.SubLine, (float)newWidth/(float)oldWidth, _contlResize);
		_contlResize = -1;
		RecalcLayout();
	}

	/// <summary>
	/// Decides on which side of a column the moved column is inserted.
	/// If both columns are on the same subline, the base class decides.
	/// Otherwise the insert is on the left when the point lies left of the data area.
	/// </summary>
	/// <param name="i">The index of the insertion</param>
	/// <param name="pt">The point</param>
	/// <returns></returns>
	protected override bool isLeftInsert(int i, Point pt)
	{
		C1DisplayColumn d1 = displayColumns[i];
		C1DisplayColumn d2 = this.displayColumns[moveFromColumn];
		
		if (d1.SubLine == d2.SubLine)
		{
			return base.isLeftInsert(i, pt);
		}
		else
		{
			return (pt.X < dataRect.Left);
		}
	}

	/// <summary>
	/// This draws where the column will be inserted when the column is dragged.
	/// </summary>
	/// <param name="i">The insertion index</param>
	/// <param name="pt">The point the mouse is currently at</param>
	protected override void drawColMoveIndicator(int i, Point pt)
	{
		if (i == ADDINSERT)
		{
			// SubLineCount+1 places the indicator below the last header row, which is where a
			// dragged column starts a new subline.
			Point p = new Point(clientRect.Left, getColumnHeaderYStart(SubLineCount+1));
			p = ClientToScreen(p);
			if (columnDragImage == null) CreateMoveImage(columnHeaderHeight/2, p);
			else
				columnDragImage.Show(p);
		}
		else
			base.drawColMoveIndicator(i, pt);
	}

	/// <summary>
	/// Displays where the column will be inserted.
	/// </summary>
	/// <param name="i">The insertion index</param>
	/// <param name="pt">The point the mouse is currently at</param>
	protected override void displayInsertionPoint(int i, Point pt)
	{
		Moving = false;
		
		if (i == ADDINSERT)
		{
			Moving = true;

			moveToColumn = GetLastVisibleCol(ColumnCount - 1);
			drawColMoveIndicator(i, pt);
		}
		else
		{
			base.displayInsertionPoint (i, pt);
		}
	}

	/// <summary>
	/// Continues the column moving, by calling the base class and adding additional functionality
	/// </summary>
	/// <param name="pt">The current movement mouse point</param>
	/// <returns></returns>
	protected override bool continueMoveColumn(Point pt)
	{
		bool b = false;
		switch (dragState)
		{
			case DragState.dropMove:
				moveIndicator.Move(ClientToScreen(pt));
				int idx = -1;
				idx = pointInColWidth(pt);
				FinishDragCleanup();
				displayInsertionPoint(idx, pt);
				moveIndicator.Show();
				b = true;
				break;
			case DragState.moveColumn:
				b = base.continueMoveColumn(pt);
				break;
		}
		return b;
	}

	/// <summary>
	/// Completes the column move, by calling the base class and adding additional functionality
	/// </summary>
	/// <param name="pt">The final mouse point location</param>
	protected override void endMoveColumn(Point pt)
	{
		autoScrollTimer.Stop();

		EndUpdate();
		moveIndicator.ClearAndDestroy(ClientToScreen(pt));
		
		if (columnDragImage != null)
		{
			columnDragImage.Close();
			columnDragImage = null;
		}
		dragState = DragState.None;

		if (base.CurrentCursor == Cursors.No)
			return;

		// Moving means the drop was below all lines, and the column goes to a new subline even
		// when the from and to indexes are equal.
		if (Moving || moveFromColumn != moveToColumn)
		{
			columnMovedFlag = true;

			ColMoveEventArgs colMoveEvent = new ColMoveEventArgs(moveFromColumn, moveToColumn);
			grid.FireColumnMove(colMoveEvent);
		
			if (!colMoveEvent.Cancel)
			{
				C1DisplayColumn tempDragColumn = displayColumns[moveFromColumn];
				C1DisplayColumn tempDropColumn = displayColumns[moveToColumn];

				if (Moving)
				{
					// The column gets the next free subline number. The next layout renumbers it
					// to the last line.
					tempDragColumn.subLine = SubLineCount;
				}
				else
				{
					if (tempDragColumn.SubLine != tempDropColumn.SubLine)
					{
						// When moving across lines, the insert index is nudged next to the drop
						// column on the side chosen by isLeftInsert, then clamped to the valid
						// range.
						if (isLeftInsert(moveToColumn, pt)) { if (moveFromColumn < moveToColumn) moveToColumn--; }
						else if (moveFromColumn > moveToColumn) moveToColumn++;

						moveToColumn = Math.Min(GetLastColumnIndex(), Math.Max(0, moveToColumn));
					}
					tempDragColumn.subLine = tempDropColumn.subLine;
				}

				// Removing the column before inserting it shifts later indexes down by one.
				// moveToColumn is used as given against the shortened collection.
				displayColumns.RemoveAt(moveFromColumn);

				columnMovedFlag = false;

				displayColumns.Insert(moveToColumn, tempDragColumn);
				InvalidateGrid();
			}
			columnMovedFlag = false;
		}
	}

	/// <summary>
	/// Get the top Y coordinate for the column header at given row in the column header area 
	/// </summary>
	/// <param name="row"></param>
	/// <returns></returns>
	private int getColumnHeaderYStart(int row)
	{
		int first = GetFirstVisibleCol(0);
		Rectangle r = GetColumnRect(first);
		r.Offset(0, this.columnHeaderHeight * row);
		return r.Y;
	}

	/// <summary>
	/// Calculate the vertical offset for each column according to its SubLine
	/// </summary>
	/// <param name="column"></param>
	/// <returns></returns>
	internal override int GetColumnDisplayOffset(C1DisplayColumn column)
	{
		return this.columnHeaderHeight * column.SubLine;
	}

	/// <summary>
	/// This function figures out if there is a col in any range.
	/// </summary>
	/// <param name="pt">The point to look for</param>
	/// <returns>Returns the point where the col is</returns>
	protected override int pointInColWidth(Point pt)
	{
		int i;

		for (i = GetFirstColumnIndex(); i <= GetLastColumnIndex(); i++)
		{
			if (GetColumnRect(i).Contains(pt))
			{
				return i;
			}
		}

		// No header contains the point. Each header row other than the dragged column's own line
		// is then checked for a drop at the left or right edge of the data area, and a drop at or
		// below the extra row past the last line returns ADDINSERT.
		int previouSubLine = displayColumns[this.moveFromColumn].SubLine;
		for (i = 0; i <= SubLineCount; i++)
		{
			if (i == previouSubLine) continue;

			int hy = getColumnHeaderYStart(i);

			if (pt.Y >= hy && pt.Y <= hy + this.columnHeaderHeight)
			{
				if (pt.X <= dataRect.Left)
				{
					return _getFirstColIndexOfSubline(i);
				}
				else if (pt.X >= dataRect.Right)
				{
					return _getLastColIndexOfSubline(i);
				}
			}
			

			if (pt.Y >= hy && i == SubLineCount)
			{
				return ADDINSERT;
			}
		}

		return -1;
	}

	/// <summary>
	/// Determine if a row is partial row
	/// </summary>
	/// <param name="row">The index of the row to check</param>
	/// <returns>True if row is partial row</returns>
	protected override bool partialRow(Int32 row)
	{
		Rectangle r2 = base.GetCellBounds(row, currentColumn);
		
		if (r2.Bottom > this.dataRect.Bottom || r2.Top < this.dataRect.Top)
			return true;
		return false;
	}

	/// <summary>
	/// Determine if a point is in a column filter and return the column
	/// </summary>
	/// <param name="pt">Point to check</param>
	/// <param name="col">returned col index</param>
	/// <returns>True if in col filter</returns>
	protected override bool FilterColumnAt(Point pt, out int col)
	{
		col = -1;

		for (int i = GetFirstColumnIndex(); i <= GetLastColumnIndex(); i++)
		{
			if (getFilterRect(i).Contains(pt))
			{
				col = i;
				return true;
			}
		}
		return false;
	}

	protected bool FindColumnAtPoint(Point pt, Int32 currRow, out Int32 col)
	{
		col = -1;

		for (int j = GetFirstColumnIndex(); j <= GetLastColumnIndex(); j++)
		{
			if (j < 0) break;
			if (GetCellBounds(currRow, j).Contains(pt))
			{
				col = j;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// The function determines if a point is on a cell in a grid:
	/// combination of row and col
	/// </summary>
	/// <param name="pt">The point that was clicked</param>
	/// <param name="row">The row returned</param>
	/// <param name="col">The col returned</param>
	/// <returns>True if a rect was found</returns>
	internal override bool HitTestAll(Point pt, out Int32 row, out Int32 col)
	{
		col = -1;
		
		if (!HitTestRow(pt, out row))
			return false;
		return FindColumnAtPoint(pt, row, out col);
	}

	/// <summary>
	/// Gets the rect of the column filter over the column header
	/// </summary>
	/// <param name="index">The field index</param>
	/// <returns>The rectangle of the column filter</returns>
	protected override Rectangle getFilterRect(int index)
	{
		Rectangle r = GetCellBounds(GetBottomRow(), index);
		C1DisplayColumn dc = displayColumns[index];
		// The filter rows stack per subline, each offset by the row height plus the row divider.
		r.Y = FilterArea.Y + DefaultRowHeight*dc.SubLine + (dc.SubLine * GridLines.Width);
		return r;
	}

	/// <summary>
	/// Return the rect for visible Cell R,C
	/// Supplement _Style.GetCellRect with cell offsets and row and column headers
	/// </summary>
	/// <param name="row"></param>
	/// <param name="col"></param>
	/// <returns></returns>
	internal override Rectangle GetCellBounds(int row, int col)
	{
		Rectangle r = base.GetCellBounds (row, col);
		C1DisplayColumn dc = displayColumns[col];
		// Each subline sits one row height plus one divider below the previous one. For example,
		// with a height of 20, a divider of 1 and subline 2, the offset is 42.
		r.Y += DefaultRowHeight*dc.SubLine + (dc.SubLine*GridLines.Width);
		r.Height = this.DefaultRowHeight + GridLines.Width;
		return r;
	}

	/// <summary>
	/// Return the rect of the column header, moved down to the column's subline
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	internal override Rectangle GetColumnRect(int index)
	{
		Rectangle r = base.GetColumnRect (index);
		C1DisplayColumn dc = displayColumns[index];
		r.Offset(0, columnHeaderHeight*dc.SubLine);
		return r;
	}

	/// <summary>
	/// Gets the rectangle area for the column footers area of the grid
	/// </summary>
	/// <param name="index">The index of the column</param>
	/// <returns>A rectangle representing the area of the columns footers area</returns>
	protected internal override Rectangle getColumnFooterRect(int index)
	{
		// Header visibility is forced on temporarily so the base rectangle carries the column's X
		// and width even when headers are hidden. It is restored before returning.
		bool old = showColumnHeaders;
		showColumnHeaders = true;
		
		Rectangle r = base.GetColumnRect(index);
		showColumnHeaders = old;

		r.Y = footerRect.Top;
		C1DisplayColumn dc = displayColumns[index];
		r.Offset(0, footerRowHeight * dc.SubLine);
		return r;
	}

	/// <summary>
	/// Returns the RecordSelector rect for the index sent in. If -1 rect covers all RecordSelectors
	/// </summary>
	/// <param name="index">The of the rect requested</param>
	/// <returns></returns>
	protected internal override Rectangle getRecordSelectorRect(int index)
	{
		if (index >= 0) return base.getRecordSelectorRect(index);

		Rectangle r = ClientRect;
		// The all-selector area starts under the split caption when there is one. SELALL covers
		// the header rows, and any other negative index covers the footer rows.
		if (splitHeaderText.Length != 0) r.Y += columnFooterHeight;
		if (index == SELALL)
		{
			r.Height = columnHeaderHeight * SubLineCount;
		}
		else
		{
			r = this.footerRect;
			r.Height = this.footerRowHeight * this.SubLineCount;
			r.X = ClientRect.X;
		}
		r.Width = RecordSelectorWidth;
		return r;
	}

	internal override RowSizingEnum GetRowSizingMode()
	{
		// Any sizing mode other than None is widened to AllRows, because a record spans all
		// sublines together.
		if (rowSizingMode != RowSizingEnum.None)
			return RowSizingEnum.AllRows;
		else
			return rowSizingMode;
	}

	internal override void SetDefaultRowHeight(int dataWidth)
	{
		if (SubLineCount == 0)
		{
			base.SetDefaultRowHeight (dataWidth);
		}
		else
		{
			// Divides the available height among the sublines and subtracts the dividers between
			// them. For example, 100 over 3 lines with a divider of 1 gives 33 - 2 = 31.
			dataWidth = (int)dataWidth/SubLineCount - (SubLineCount-1)*this.GridLines.Width;
			grid._autoSize = dataWidth;
		}
	}

	/// <summary>
	/// Draws the border around the cells
	/// </summary>
	/// <param name="e">The graphic object</param>
	/// <param name="rect">The rectangle of the cell that needs a border</param>
	/// <param name="column">The DisplayColumn which holds the information for the cell</param>
	protected override void drawCellLines(PaintEventArgs e, Rectangle rect, C1DisplayColumn column)
	{
		rect.Height--;
		rect.Width--;

		// Only the last subline draws the row divider, which marks the record boundary. Inner
		// sublines use the subline divider.
		if (column.SubLine == (this.SubLineCount-1))
		{
			GridLines.Draw(e.Graphics, rect);
		}
		else
		{
			_Lines.Draw(e.Graphics, rect);
		}

		bool rtl = (this.grid.RightToLeft == RightToLeft.Yes);
		column.ColumnDivider.Draw(e.Graphics, rect, rtl);
	}
	#endregion

	#region Properties

	internal override int GridLinesHelper
	{
		get
		{
			// One record is SubLineCount rows, each with its own divider. For example, 3 lines of
			// 20 with a divider of 1 gives 63.
			if (SubLineCount != 0) return DefaultRowHeight*SubLineCount + SubLineCount*this.GridLines.Width;
			return this.DefaultRowHeight;
		}
	}

	/// <summary>
	/// Gets and Sets the amount of sublines the view is to contain
	/// </summary>
	internal int SubLineCount
	{
		get
		{
			return level;
		}
		set
		{
			level = value;
		}
	}

	private C1.Win.List.Util.GridLines _Lines
	{
		get
		{
			return ((C1.Win.List.C1List)this.grid).SubLineDivider;
		}
	}

	/// <summary>
	/// Draws an empty cell onto the Cell rectangle
	/// </summary>
	/// <param name="e">The graphics object</param>
	/// <param name="dataRow">The row used for the cell bounds</param>
	/// <param name="row">The row used for alternating styles</param>
	/// <param name="col">The column requested</param>
	/// <param name="r">The rectangle of the row</param>
	internal override void DrawEmptyCell(PaintEventArgs e, int dataRow, int row, int col, Rectangle r)
	{
		C1DisplayColumn dc = displayColumns[col];
		if (dc == null || !dc.Visible) return;

		Style cellstyle = defaultStyle.Clone2();
		Rectangle rect = GetCellBounds(dataRow, col);
		rect.Y = r.Y;
		// The top is placed from the row rectangle passed in, not from the data row, and is then
		// offset down to the column's subline.
		rect.Y += DefaultRowHeight*dc.SubLine + (dc.SubLine*this.GridLines.Width);

		if(alternatingRows)
		{
			if (row%2==0) cellstyle.CopyInheritedAttributes(alternateEvenStyle, false);
			else cellstyle.CopyInheritedAttributes(alternateOddStyle, false);
		}
		
		cellstyle.CopyInheritedAttributes(displayColumns[col].Style, true);
		cellstyle.DrawText(e.Graphics, rect, "");
		drawCellLines(e, rect, displayColumns[col]);
	}


	/// <summary>
	/// Gets the index of the first column
	/// </summary>
	internal override int GetFirstColumnIndex()
	{
		// The result is cached until something outside resets leftColumnCache to -1.
		// rightColumnCache is treated as unset when it is below 0.
		if (this.leftColumnCache != -1) return this.leftColumnCache;
		this.leftColumnCache = GetFirstVisibleCol(0);
		return this.leftColumnCache;
	}

	/// <summary>
	/// Gets the index of the last column
	/// </summary>
	internal override int GetLastColumnIndex()
	{
		if (this.rightColumnCache >= 0) return this.rightColumnCache;
		this.rightColumnCache = GetLastVisibleCol(ColumnCount-1);
		return this.rightColumnCache;
	}
	#endregion

	#region Overridden properties

	/// <summary>
	/// Gets or sets a value indicating the area around the grid if it can be seen around the cells
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	internal override Rectangle ClientRect
	{
		get
		{
			return base.ClientRect;
		}
		set
		{
			base.ClientRect = value;
		}
	}

	/// <summary>
	/// Gets or sets which side of the control will draw the border
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	internal override Border3DSide BorderSide
	{
		get
		{
			return base.BorderSide;
		}
		set
		{
			base.BorderSide = value;
		}
	}
	
	/// <summary>
	/// Sets and gets the display columns collection
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
	C1.Win.List.Util.Xml.Serialization.CollectionElementType(typeof(C1DisplayColumn))]
	internal override C1DisplayColumnCollection internalCols
	{
		get
		{
			return displayColumns;
		}
		set
		{
			displayColumns = value;
		}
	}

	/// <summary>
	/// Gets and sets the default row selector width.
	/// </summary>
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	internal override int DefRecSelWidth
	{
		get { return base.DefRecSelWidth;}
		set { base.DefRecSelWidth = value;}
	}

	#endregion

	#region Event handling

	internal override void OnMouseDownHeader(Point pt)
	{
		// The header action only runs when the press is at the last recorded mouse point, so a
		// press that arrives after movement is ignored.
		if (pt.X != lastMousePoint.X || pt.Y != lastMousePoint.Y)
			return;

		this.grid._splitter.TrySetActiveView(this);

		int col;
		if (HitTestColumnHeader(pt, out col))
		{
			this.grid.FireHeaderClick(new ColEventArgs(col));
			ToggleSortOnClick(col);
			this.headerClickedFlag = true;
		}
		else
		{
			int footerCol = this.HitTestColumnFooterIndex(pt);
			if (footerCol != -1)
				this.grid.FireFooterClick(new ColEventArgs(footerCol));
		}
	}

	internal override void RecalcLayout()
	{
		// Layout runs twice, because the first pass can change the SubLineCount and widths that
		// the header and footer areas depend on.
		base.RecalcLayout();
		base.RecalcLayout();
	}

	internal override void OnColumnsCleared()
	{
		// Clearing during a column move is part of the move, so no relayout is done.
		if (this.columnMovedFlag) return;
		RecalcLayout();
	}

	#endregion
}
