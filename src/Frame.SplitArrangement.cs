/*
 * Arranges a frame's views as a grid of rows and columns held in one shared SplitCollection,
 * stored row by row so that grid cell (row, col) sits at flat index row * Columns + col. Rows and
 * columns are added by cloning neighbouring views and removed by disposing them, and Rows/Columns
 * are adjusted alongside the list so the indexer stays consistent. DistributeWidths and
 * DistributeHeights resize views and then hand off to LayoutSplits, which places each rectangle.
 * Pointer events go to the view under the point, or to the locked view while one is set. Key
 * events go to the focused view, and views sharing listIndex or listIndexCopy are kept scrolled
 * together through the link methods.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using C1.Win.List;

internal class SplitManager
{
	/// <summary>
	/// Frame that owns the collection and creates clones of views; its bounds drive the width and
	/// height distribution.
	/// </summary>
	internal C1.Win.List.ListBase.Frame OwnerFrame;
	/// <summary>
	/// Same collection object as OwnerFrame.splits, so every insert or remove here is seen by the
	/// frame.
	/// </summary>
	internal SplitCollection Splits;
	/// <summary>
	/// View set by LockView; while it is non-null, FindSplit returns it for every point, even one
	/// outside its rectangle.
	/// </summary>
	private C1.Win.List.ListBase.View focusing;
	/// <summary>
	/// Active view that receives keyboard input and anchors the focus-navigation helpers; it starts
	/// as the view passed to the constructor.
	/// </summary>
	private C1.Win.List.ListBase.View focused;

	/// <summary>
	/// Registers the initial view in the frame's collection, makes it active and gives it its grid
	/// name.
	/// </summary>
	internal SplitManager(C1.Win.List.ListBase.View View, C1.Win.List.ListBase.Frame frame)
	{
		OwnerFrame	= frame;
		Splits	= OwnerFrame.splits;
		Splits.Add(View);

		this.focused = View;

		this.UpdateSplitNames();
	}

	/// <summary>
	/// Returns the locked view if there is one, otherwise the first view in collection order whose
	/// ClientRect holds the point. Points that fall in the 5-pixel gaps between laid-out views
	/// match nothing and give null.
	/// </summary>
	private C1.Win.List.ListBase.View FindSplit(int x, int y)
	{
		// a locked view takes all input
		if (this.focusing != null)
			return this.focusing;

		// find view that contains point
		foreach (C1.Win.List.ListBase.View View in this.Splits)
			if (View.ClientRect.Contains(x, y)) 
				return View;

		return null;
	}

	internal C1.Win.List.ListBase.View GetViewAt(Point pt)
	{
		return this.FindSplit(pt.X, pt.Y);
	}

	/// <summary>
	/// Until UnlockView clears it, every pointer lookup resolves to this view.
	/// </summary>
	internal void LockView(C1.Win.List.ListBase.View View)
	{
		this.focusing = View;
	}

	internal void UnlockView()
	{
		this.focusing = null;
	}

	/// <summary>
	/// Each Notify method fans one change out to every view in collection order.
	/// </summary>
	internal void NotifyColumnAdded(C1DataColumn col)
	{
		foreach (C1.Win.List.ListBase.View View in this.Splits)
			View.InvalidateColumnByData(col);
	}

	internal void NotifyColumnRemoved(C1DataColumn col)
	{
		foreach (C1.Win.List.ListBase.View View in this.Splits)
			View.InvalidateColumnByData(col);
	}

	internal void NotifyColumnInserted(int index, C1DataColumn col)
	{
		foreach (C1.Win.List.ListBase.View View in this.Splits)
			View.InvalidateCellInColumn(index, col);
	}

	internal void NotifyColumnRemovedAt(int index)
	{
		foreach (C1.Win.List.ListBase.View View in this.Splits)
			View.InvalidateRowCells(index);
	}

	internal void NotifyColumnInsertedAt(int index)
	{
		foreach (C1.Win.List.ListBase.View View in this.Splits)
			View.InsertRow(index);
	}

	internal void NotifyColumnIndexChanged(int index)
	{
		foreach (C1.Win.List.ListBase.View View in this.Splits)
			View.RemoveRow(index);
	}

	internal void ReplaceColumn(int index, C1DataColumn col)
	{
		foreach (C1.Win.List.ListBase.View View in this.Splits)
		{
			View.InvalidateRecordSelectorAt(index);
			View.InvalidateColumnByData(col);
		}
	}

	internal void SetColumnVisibility(C1DataColumn col, bool visible)
	{
		foreach (C1.Win.List.ListBase.View View in this.Splits)
			View.SetColumnAllowEdit(col, visible);
	}

	/// <summary>
	/// Adds a row of views at grid row index, cloning an existing row. The new views share one
	/// fresh listIndex, so they form a new row-link group.
	/// </summary>
	internal void InsertSplitRow(int index)
	{
		// Turns off the vertical split setting on the top-right view before the grid grows.
		this.FirstColumnAllowVerticalSplit = false;

		int columnCount = this.Splits.Columns;
		int rowCount = this.Splits.Rows;
		// Rows is raised before the inserts. The source row read below lies above index, so its
		// cells are still at their old flat positions.
		this.Splits.Rows = rowCount + 1;

		// calculate the list index for the new row...
		int uttMax = 0;
		// New listIndex is one above the largest in use. For example, if the existing views use 0
		// and 1, the new row gets 2.
		foreach (C1.Win.List.ListBase.View View in this.Splits)
			uttMax = Math.Max(uttMax, View.listIndex);
		uttMax++; // create new one...
		
		// clone the previous row (first one if index is zero)
		ArrayList newRow = new ArrayList();
		// Copies the row above the insert point; inserting at the top (index 0) copies the current
		// first row instead.
		int pre = index - 1;
		if  (index==0) pre = 0;
		for (int col=0; col < columnCount; col++)
		{
			C1.Win.List.ListBase.View copyFrom = Splits[pre, col];
			C1.Win.List.ListBase.View copyTo = this.OwnerFrame.CreateView(copyFrom);
			copyTo.listIndex = uttMax;
			newRow.Add(copyTo);
		}

		// insert the new row
		for (int col=0; col < columnCount; col++)
		{
			// Flat position of the new cell. With 2 columns and index 1, the new views land at 2
			// and 3, pushing the old second row to 4 and 5.
			int i = columnCount * index + col;
			C1.Win.List.ListBase.View View = (C1.Win.List.ListBase.View)newRow[col];
			Splits.Insert(i, View);
		}

		// Borders and names depend on the final grid positions, and SyncColumnLinks then aligns
		// the new views with their column groups.
		this.UpdateBorders();
		this.UpdateSplitNames();
		this.SyncColumnLinks();
	}

	/// <summary>
	/// Changes only the height of each view in the row; positions are not updated until
	/// LayoutSplits runs.
	/// </summary>
	internal void SetRowHeight(int index, int rowHeight)
	{
		for (int col=0; col < this.Splits.Columns; col++)
		{
			C1.Win.List.Split split = this.Splits[index, col];
			
			Rectangle r = split.ClientRect;
			r.Height = rowHeight;
			split.ClientRect = r;
		}
	}

	/// <summary>
	/// Disposes every view in grid row index and removes them, then decrements Rows and renames the
	/// remaining views.
	/// </summary>
	internal void RemoveSplitRow(int index)
	{
		// Flat index of the row's first cell; all cells of the row are contiguous from here.
		int start = this.Splits.Columns*index;

		bool removingForcused = false;
		for (int col=0; col < this.Splits.Columns; col++)
		{
			C1.Win.List.Split split = (C1.Win.List.Split)this.Splits[index, col];

			if (split == this.focused)
				removingForcused = true;

			// Views are disposed while still in the list, before the removal loop below.
			split.Dispose();
		}

		// Removing at the same index Columns times deletes the whole row, because each RemoveAt
		// shifts the next cell down. With 3 columns and row 1, start is 3 and indices 3, 4 and 5
		// go.
		for (int i=0; i < this.Splits.Columns; i++)
			this.Splits.RemoveAt(start);

		// When the top row is removed, the new top row loses its top border.
		if (index == 0)
		{
			for (int col=0; col < this.Splits.Columns; col++)
				this.Splits[0, col].BorderSide &= ~Border3DSide.Top;
		}

		// SetActiveView only assigns the field, so no focus event is raised here; the removal
		// event below follows.
		if (removingForcused)
			this.SetActiveView(this.Splits[0]);

		this.Splits.Rows--;

		this.UpdateSplitNames();
		
		this.OwnerFrame.OnRemovedSplitTab(EventArgs.Empty);
	}

	/// <summary>
	/// Recomputes every view's border sides from scratch from its grid position.
	/// </summary>
	internal void UpdateBorders()
	{
		int index = this.Splits.Count;
		int rows = this.Splits.Rows;
		int cols = this.Splits.Columns;

		for (int i=0; i < index; i++)
		{
			this.Splits[i].BorderSide = 0;
		}

		for (int r=0; r < rows; r++)
		{
			// Column 0 is assigned Right outright, so even a one-column grid gets a right border.
			this.Splits[r, 0].BorderSide = Border3DSide.Right;
			// Adjacent columns face each other. In a 2x2 grid, (0,0) ends with Right|Bottom, (0,1)
			// with Left|Bottom, (1,0) with Right|Top and (1,1) with Left|Top.
			for (int c=0; c < cols-1; c++)
			{
				this.Splits[r, c].BorderSide |= Border3DSide.Right;
				this.Splits[r, c+1].BorderSide |= Border3DSide.Left;
			}
		}

		for (int r=0; r < rows-1; r++)
		{
			for (int c=0; c < cols; c++)
			{
				this.Splits[r, c].BorderSide |= Border3DSide.Bottom;
				this.Splits[r+1, c].BorderSide |= Border3DSide.Top;
			}
		}
	}

	/// <summary>
	/// Adds a column of views at grid column index, cloning the column to its left (or column 0
	/// when index is 0). The clones share a fresh listIndexCopy, one above the largest in use.
	/// </summary>
	internal void InsertSplitColumn(int index)
	{
		// Turns off the horizontal split setting on the bottom row's first view before the grid
		// grows.
		this.LastRowAllowHorizontalSplit = false;

		// calculate the list index for the new column...
		int uttMax = 0;
		foreach (C1.Win.List.ListBase.View View in this.Splits)
			uttMax = Math.Max(uttMax, View.listIndexCopy);
		uttMax++;

		int newColCount = this.Splits.Columns + 1;
		int rowCount = this.Splits.Rows;

		// update the split count of the cols
		this.Splits.Columns = newColCount;

		int pre = index -1;
		// post is the new row length. After a row gets its new view, the next row's source cell is
		// exactly that far ahead.
		int post = newColCount;
		if (index==0)
		{
			pre = 0;
		}

		// Example with 2 rows, 2 columns and index 1 (new length 3). Row 0 copies flat 0 and
		// inserts at 1, turning [a0,a1,b0,b1] into [a0,n,a1,b0,b1]. Row 1 copies flat 3 (b0) and
		// inserts at 4.
		for (int r=0; r < rowCount; r++)
		{
			int i = newColCount * r + index;

			// create a new split
			C1.Win.List.ListBase.View split = Splits[pre];
			C1.Win.List.ListBase.View newSplit = OwnerFrame.CreateView(split);
			newSplit.listIndexCopy = uttMax;
			Splits.Insert(i, newSplit);
			
			pre += post;
		}

		// SyncRowLinks realigns row groups, because every row gained a view.
		this.UpdateBorders();
		this.UpdateSplitNames();
		this.SyncRowLinks();
	}

	internal void RemoveSplitColumn(int index)
	{
		// Columns is decremented first. Since each earlier row has already lost one cell, (Columns
		// * r + index) is the current flat position of row r's cell.
		this.Splits.Columns--;
		bool RemovingFocused = false;

		for (int r=0; r < this.Splits.Rows; r++)
		{
			// Example with 3 columns, 2 rows and index 1: Columns becomes 2. Row 0 removes flat 1,
			// then row 1 removes flat 3, which is b1 in [a0,a2,b0,b1,b2].
			int i = this.Splits.Columns * r + index;

			if (this.focused == this.Splits[i])
				RemovingFocused = true;

			this.Splits[i].Dispose();
			this.Splits.RemoveAt(i);
		}

		// TrySetActiveView raises the focused-split event when focus actually moves to the first
		// view.
		if (RemovingFocused)
			this.TrySetActiveView(this.Splits[0]);

		this.UpdateSplitNames();
		
		this.OwnerFrame.OnRemovedSplitTab(EventArgs.Empty);
	}

	/// <summary>
	/// Writes "Split[row,col]" into each view's emptyRowText. It also clears emptyCellText when
	/// that text starts with "Split[".
	/// </summary>
	internal void UpdateSplitNames()
	{
		for (int row=0; row < this.Splits.Rows; row++)
		{
			for (int col=0; col < this.Splits.Columns; col++)
			{
				// Invariant culture keeps the numbers in the label free of culture-specific
				// formatting.
				string index = "Split["+row.ToString(CultureInfo.InvariantCulture)+","+col.ToString(CultureInfo.InvariantCulture)+"]";
				C1.Win.List.Split split = this.Splits[row, col];
						
				split.emptyRowText = index;

				if (split.emptyCellText.IndexOf("Split[") == 0 )
					split.emptyCellText = String.Empty;
			}
		}
	}

	/// <summary>
	/// Sets the width of every view in grid column col; positions move only on the next
	/// LayoutSplits.
	/// </summary>
	internal void SetColumnWidth(int col, int width)
	{
		for (int row=0; row < this.Splits.Rows; row++)
		{
			Rectangle r = this.Splits[row, col].ClientRect;
			r.Width = width;
			this.Splits[row, col].ClientRect = r;
		}
	}

	/// <summary>
	/// Applies one display-column width to every other view in the same column group (equal
	/// listIndexCopy). Each of those views then recalculates and repaints.
	/// </summary>
	internal void SyncColumnWidth(C1.Win.List.ListBase.View View, C1DataColumn Column, int width, bool autoSize)
	{
		int listIndex = View.listIndexCopy;
		foreach (C1.Win.List.ListBase.View v in this.Splits)
		{
			if (listIndex == v.listIndexCopy && v != View)
			{
				C1.Win.List.C1DisplayColumn dc = v.displayColumns[Column];
				dc.visible = autoSize;
				dc.dimensions.Width = width;
				v.RecalcLayout();

				// A negative scroll offset for the last column scrolls that column back into view
				// after the resize.
				if (v.GetColumnScrollOffset(v.GetLastColumnIndex()) < 0)
					v.ScrollColumnIntoView(v.GetLastColumnIndex());

				// Both column caches are reset to -1, so the visible column range is recalculated.
				v.leftColumnCache = v.rightColumnCache = -1;
				v.InvalidateDataRect();

				if (v.resizeOnLayout)
					v.ComputeColumnWidths();
			}
		}

		// The view that started the change only recomputes its own widths, and only when
		// resizeOnLayout is set.
		if (View.resizeOnLayout)
			View.ComputeColumnWidths();
	}

	/// <summary>
	/// Places every view inside dataBounds. Row heights are scaled from column 0's current heights
	/// plus a 5-pixel gap per row, and widths are kept. Each row goes left to right with 5-pixel
	/// splitters, then the next row starts 5 pixels below.
	/// </summary>
	internal void LayoutSplits(Rectangle dataBounds)
	{
		Rectangle r = dataBounds;
		int WIDTHSPLITTER = 5;
		int HEIGHTGROUP = 5;
		double groupTotalHeight = 0;
		
		for (int row=0; row < this.Splits.Rows; row++)
			groupTotalHeight += (this.Splits.First(row, 0).ClientRect.Height + HEIGHTGROUP);

		// Example: bounds height 300 and rows of 95 and 195 give a total of (95+5)+(195+5)=300 and
		// a rate of 1.0.
		double ratepergroup = (double )dataBounds.Height / groupTotalHeight;

		for (int row=0; row < this.Splits.Rows; row++)
		{
			C1.Win.List.ListBase.View ds = this.Splits.First(row, 0);

			// assign the rest of the height to the last row
			r.Height = (row == this.Splits.Rows - 1) 
				? dataBounds.Y + dataBounds.Height - r.Y : (int)(ds.ClientRect.Height * ratepergroup);

			// lay out the splits from left to right
			for (int col=0; col < this.Splits.Columns; col++)
			{
				ds = this.Splits.First(row, col);
				r.Width = ds.ClientRect.Width;
				
				ds.ClientRect = r;

				// Exact-size views record their laid-out width as their fixed size.
				if (ds.sizeMode == SizeModeEnum.Exact)
					ds.fixedSizeValue = r.Width;

				// A zero-width column adds no splitter gap, so it takes up no space.
				int plus = (r.Width == 0) ? 0 : WIDTHSPLITTER;

				// next position
				r.Offset(r.Width + plus, 0);
			}

			r.X = dataBounds.X;
			r.Offset(0, r.Height + HEIGHTGROUP);
		}
	}

	/// <summary>
	/// Sums GetLeftColumnWidth of the top row's views; splitter gaps are not included.
	/// </summary>
	internal int GetTotalWidth()
	{
		int width = 0;
		for (int col=0; col < this.Splits.Columns; col++)
		{
			C1.Win.List.ListBase.View v0 = this.Splits.First(0, col);
			width += v0.GetLeftColumnWidth();
		}
		return width;
	}

	/// <summary>
	/// Sums totalRowHeight of the first-column views, one per grid row.
	/// </summary>
	internal int GetTotalHeight()
	{
		int height = 0;
		for (int row=0; row < this.Splits.Rows; row++)
		{
			C1.Win.List.ListBase.View v0 = this.Splits.First(row, 0);
			height += v0.totalRowHeight;
		}
		return height;
	}

	/// <summary>
	/// Shares the data width among grid columns and then lays out. Non-Scalable columns keep their
	/// visible width; Scalable columns split the rest in proportion to fixedSizeValue.
	/// </summary>
	internal void DistributeWidths()
	{
		int WIDTHSPLITTER = 5;

		C1.Win.List.ListBase.View v0;
		Rectangle DataBounds = OwnerFrame.DataBounds;

		// With one column, every row simply spans the full width, and the method returns without
		// calling LayoutSplits.
		if (this.Splits.Columns == 1)
		{
			for (int row=0; row < this.Splits.Rows; row++)
			{
				v0 = this.Splits.First(row, 0);
				Rectangle r = v0.ClientRect;
				r.Width = DataBounds.Width;
				v0.clientRect = r;
			}
			return;
		}
		
		int cntImportantWidth = 0;
		int sumImportantWidth = 0;
		int cntNotImportantWidth = 0;
		for (int col=0; col < this.Splits.Columns; col++)
		{
			v0 = this.Splits.First(0, col);

			if (v0.sizeMode != SizeModeEnum.Scalable)
			{
				int colWidth = v0.GetVisibleWidth();
				if (colWidth == 0)
					cntNotImportantWidth += WIDTHSPLITTER;

				sumImportantWidth += colWidth;
			}
			else
			{
				cntImportantWidth += v0.fixedSizeValue;
			}
		}

		// Example: width 500, 3 columns, column 0 fixed at 100, and columns 1 and 2 scalable with
		// fixedSizeValue 1 and 3. Available width is 500-10-100=390.
		int AvailableWidth = (DataBounds.Width 
			- ((this.Splits.Columns-1)*WIDTHSPLITTER) 
			- sumImportantWidth 
			+ cntNotImportantWidth) ; 

		int RemainWidth = AvailableWidth;

		for (int col=0; col < this.Splits.Columns; col++)
		{
			v0 = this.Splits.First(0, col);

			int colWidth = 0;
			if (v0.sizeMode != SizeModeEnum.Scalable)
			{
				colWidth = v0.GetVisibleWidth();
			}
			else
			{
				if (RemainWidth > 0)
				{
					// Rounded proportional share: column 1 gets (1/4)*390+0.5 = 98, leaving 292.
					colWidth = (int)(((float)v0.fixedSizeValue / 
						(float)cntImportantWidth) * 
						AvailableWidth + 0.5);

					// Capping at RemainWidth stops overshoot. When the last grid column is
					// Scalable, it takes the full remainder, 292 in the example, so rounding
					// leaves no gap.
					if (colWidth > RemainWidth || col == this.Splits.Columns-1)
						colWidth = RemainWidth;
				}

				// Once RemainWidth reaches zero or below, any later Scalable column gets width 0.
				RemainWidth -= colWidth;
			}

			for (int row=0; row < this.Splits.Rows; row++)
			{
				C1.Win.List.ListBase.View v = this.Splits.First(row, col);
				Rectangle r = v.ClientRect;
				r.Width = colWidth;
				v.ClientRect = r;
			}
		}

		this.LayoutSplits(DataBounds);
	}

	/// <summary>
	/// Rescales row heights in proportion to the current first-column heights, so they fill the
	/// data height minus the 5-pixel gaps, and then lays out.
	/// </summary>
	internal void DistributeHeights()
	{
		int WIDTHSPLITTER = 5;

		Rectangle DataBounds = OwnerFrame.DataBounds;

		int groupTotalHeight = 0;
		for (int row=0; row < this.Splits.Rows; row++)
			groupTotalHeight += this.Splits.First(row, 0).ClientRect.Height;

		int AvailableHeight = DataBounds.Height - ((this.Splits.Rows-1) * WIDTHSPLITTER) ;
		int RemainHeight = AvailableHeight;

		for (int row=0; row < this.Splits.Rows; row++)
		{
			// Example: rows of 100 and 300 in a bounds height of 410 give 405 available; row 0
			// gets (100/400)*405+0.5 = 101.
			int rowHeight = (groupTotalHeight == 0) 
				? 0 
				: (int)((float)this.Splits.First(row, 0).ClientRect.Height / (float)groupTotalHeight * AvailableHeight + 0.5);
			
			// The last row takes the remainder (304 in the example). If all heights were 0, every
			// row but the last gets 0 and the last gets everything.
			if (rowHeight > RemainHeight || row == this.Splits.Rows-1)
				rowHeight = RemainHeight;

			RemainHeight -= rowHeight;

			for (int col=0; col < this.Splits.Columns; col++)
			{
				C1.Win.List.ListBase.View v = this.Splits.First(row, col);
				Rectangle r = v.ClientRect;
				r.Height = rowHeight;
				v.ClientRect = r;
			}
		}

		this.LayoutSplits(DataBounds);
	}

	/// <summary>
	/// Redistributes only along a dimension whose size changed. The final LayoutSplits uses the new
	/// bounds, so views follow a pure move too.
	/// </summary>
	internal void OnBoundsChanged(Rectangle oldDataBounds, Rectangle newDataBounds)
	{
		int	widthDelta = newDataBounds.Width - oldDataBounds.Width;
		int	heightDelta = newDataBounds.Height - oldDataBounds.Height;
			
		if (widthDelta != 0) 
			this.DistributeWidths();
		
		if (heightDelta != 0) 
			this.DistributeHeights();
		
		this.LayoutSplits(newDataBounds);
	}

	internal void RefreshLayouts()
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.RecalcLayout();
	}

	/// <summary>
	/// Stores the size mode and fixed size for every view in grid column col; DistributeWidths
	/// reads them from the top row.
	/// </summary>
	internal void SetColumnSize(int col, int width, SizeModeEnum mode)
	{
		for (int row=0; row < this.Splits.Rows; row++)
		{
			C1.Win.List.ListBase.View v = this.Splits.First(row, col);
			v.fixedSizeValue = width;
			v.sizeMode = mode;
		}
	}

	/// <summary>
	/// Finds the grid column holding view and applies the size to that whole column. It does
	/// nothing if the view is not in the grid.
	/// </summary>
	internal void SetColumnSizeOf(C1.Win.List.ListBase.View view, int width, SizeModeEnum mode)
	{
		for (int row=0; row < this.Splits.Rows; row++)
		{
			for (int col=0; col < this.Splits.Columns; col++)
			{
				if (view == this.Splits.First(row, col))
				{
					for (int r=0; r < this.Splits.Rows; r++)
					{
						C1.Win.List.ListBase.View v = this.Splits.First(r, col);
						v.fixedSizeValue = width;
						v.sizeMode = mode;
					}
					return;
				}
			}
		}
	}

	/// <summary>
	/// Keyboard events always go to the focused view, whatever the pointer position.
	/// </summary>
	internal void ForwardKeyDown(KeyEventArgs e)
	{
		this.focused.HandleKeyDown(e);
	}

	internal void ForwardKeyPress(KeyPressEventArgs e)
	{
		this.focused.HandleKeyPress(e);
	}

	internal void ForwardKeyUp(KeyEventArgs e)
	{
		this.focused.OnKeyUpInternal(e);
	}

	internal bool ForwardMouseDown(MouseEventArgs e)
	{
		C1.Win.List.ListBase.View v = this.FindSplit(e.X, e.Y);
		// The focused view's split tips are hidden when the pointer is over another view or over
		// no view.
		if (v != this.focused)
			this.focused.HideSplitTips();
		
		return (v != null) ? v.HandleMouseMove(e) : false;
	}
	
	internal void ForwardMouseHover(Point pt)
	{
		C1.Win.List.ListBase.View v = this.FindSplit(pt.X, pt.Y);
		if (v != null)
			v.OnMouseHover(pt);
	}

	internal void ForwardMouseMove(MouseEventArgs e)
	{
		C1.Win.List.ListBase.View v = this.FindSplit(e.X, e.Y);
		// Falls back to the focused view when the point is over no view.
		if (v == null)
			v = this.focused;
		v.HandleMouseWheel(e);
	}

	internal void ForwardMouseUp(MouseEventArgs e)
	{
		C1.Win.List.ListBase.View v = this.FindSplit(e.X, e.Y);
		if (v != null)
			v.HandleMouseDown(e);
	}

	internal void ForwardMouseWheel(MouseEventArgs e)
	{
		C1.Win.List.ListBase.View v = this.FindSplit(e.X, e.Y);
		if (v != null)
			v.HandleMouseUp(e);
	}

	/// <summary>
	/// Every view drops its hot (hover) state, not only the one last under the pointer.
	/// </summary>
	internal void ForwardMouseLeave()
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.ClearHotState();
	}

	internal void ForwardContextMenu(Point pt)
	{
		C1.Win.List.ListBase.View v = this.FindSplit(pt.X, pt.Y);
		if (v != null)
			v.OnMouseDownHeader(pt);
	}

	internal void ForwardClick(Point pt)
	{
		C1.Win.List.ListBase.View v = this.FindSplit(pt.X, pt.Y);
		if (v != null)
			v.OnMouseUpHeader(pt);
	}

	/// <summary>
	/// Views paint in collection order with the same event arguments; each clips to its own area.
	/// </summary>
	internal void ForwardPaint(PaintEventArgs e)
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.OnPaintView(e);				
	}

	internal void ForwardNotify(object sender, AttributeFlagsEventArgs e)
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.OnStyleChanged(sender, e);			
	}

	internal void ForwardColumnsChanged(C1DataColumnCollection cols)
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.RebuildColumns(cols);			
	}

	internal void ForwardScrollPosition(int pos, int vm)
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
		{
			v.ResetRows(pos);
			// A negative vm resets the current row to 0.
			v.currentRow = (vm > -1) ? vm : 0;
		}
	}

	internal void ForwardScrollOffset(int pos)
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
		{
			v.ResetRows(pos);
		}
	}

	internal void SetBorderStyle(BorderStyle value)
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.BorderStyle = value;
	}

	internal void SetAlternatingRows(bool value)
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.alternatingRows = value;
	}

	internal void ScrollViewsToRow(int value)
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.ScrollToRow(value);
	}

	internal void SetViewsCurrentRow(int value)
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.SetCurrentRow(value);
	}

	internal void SetViewsAddNewRow(bool value)
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.SetAddNewRow(value);
	}

	internal void NotifyViewsFocusLost()
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.OnFocusLost();
	}

	/// <summary>
	/// Returns the view to the right in the same grid row. It returns null when horizontal
	/// splitting is off, the view is in the last column, or the view is not in the grid.
	/// </summary>
	internal C1.Win.List.ListBase.View GetRightNeighbor(C1.Win.List.ListBase.View View)
	{
		if (OwnerFrame.AllowHorizontalSplit)
		{
			for (int r=0; r < this.Splits.Rows; r++)
			{
				for (int c=0; c < this.Splits.Columns; c++)
				{
					if (View == this.Splits[r, c])
					{
						if (c == this.Splits.Columns-1)
							return null;

						return this.Splits[r, c+1];
					}

				}
			}
		}

		return null;
	}

	/// <summary>
	/// Mirror of GetRightNeighbor; the scan runs right to left, and column 0 has no left neighbour.
	/// </summary>
	internal C1.Win.List.ListBase.View GetLeftNeighbor(C1.Win.List.ListBase.View View)
	{
		if (OwnerFrame.AllowHorizontalSplit)
		{
			for (int r=0; r < this.Splits.Rows; r++)
			{
				for (int c=this.Splits.Columns-1; c >= 0; c--)
				{
					if (View == this.Splits[r, c])
					{
						if (c == 0)
							return null;

						return this.Splits[r, c-1];
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Without horizontal splitting, only the focused view itself is considered. Otherwise this
	/// returns the leftmost view allowing focus in the focused view's grid row, or null if there is
	/// none.
	/// </summary>
	internal C1.Win.List.ListBase.View GetFirstFocusableView()
	{
		if (!OwnerFrame.AllowHorizontalSplit)
		{
			return (this.focused.allowFocus) ? this.focused : null;
		}
		else
		{
			for (int r=0; r < this.Splits.Rows; r++)
			{
				for (int c=0; c < this.Splits.Columns; c++)
				{
					if (this.focused == this.Splits[r, c])
					{
						for (int s=0; s < this.Splits.Columns; s++)
						{
							if (this.Splits[r, s].allowFocus)
								return this.Splits[r, s];
						}
						return null;
					}

				}
			}
		}

		return null;
	}

	/// <summary>
	/// Same as GetFirstFocusableView, but it searches the focused row from the right.
	/// </summary>
	internal C1.Win.List.ListBase.View GetLastFocusableView()
	{
		if (!OwnerFrame.AllowHorizontalSplit)
		{
			return (this.focused.allowFocus) ? this.focused : null;
		}
		else
		{
			for (int r=0; r < this.Splits.Rows; r++)
			{
				for (int c=0; c < this.Splits.Columns; c++)
				{
					if (this.focused == this.Splits[r, c])
					{
						for (int s=this.Splits.Columns-1; s >= 0; s--)
						{
							if (this.Splits[r, s].allowFocus)
								return this.Splits[r, s];
						}
						return null;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Only assigns the field: no repaint, no insertion stop and no event, unlike TrySetActiveView.
	/// </summary>
	internal void SetActiveView(C1.Win.List.ListBase.View view)
	{
		this.focused = view;
	}

	internal void SyncScrollPositions()
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
		{
			// A negative result means the view has no visible column, and the current column is
			// left unchanged.
			int col = v.GetFirstVisibleColumn(0);
			if (col >= 0)
				v.SetCurrentColumn(col);
		}
	}

	/// <summary>
	/// When the view changes, the old one repaints its current cell and stops insertion, the new
	/// one repaints its current cell, and the frame's focused-split event fires. It returns true in
	/// every case.
	/// </summary>
	internal bool TrySetActiveView(C1.Win.List.ListBase.View View)
	{
		if (this.focused != View)
		{
			if (this.focused != null)
			{
				this.focused.InvalidateCurrentCellAgain();
				this.focused.StopInsertion();
			}

			if (View != null)
				View.InvalidateCurrentCellAgain();
			
			this.focused = View;

			this.OwnerFrame.OnFocusedSplitTab(EventArgs.Empty);
		}

		return true;
	}

	internal C1.Win.List.ListBase.View ActiveView
	{
		get {return this.focused;}
	}

	internal bool HasLockedView
	{
		get {return this.focusing != null;}
	}

	/// <summary>
	/// Writes to the bottom row's first view, the same view LastRowSplitBounds reads.
	/// </summary>
	internal bool LastRowAllowHorizontalSplit
	{
		set
		{
			this.Splits[this.Splits.Rows-1, 0].AllowHorizontalSplit = value;
		}
	}

	/// <summary>
	/// Writes to the top row's last view, the same view FirstColumnSplitBounds reads.
	/// </summary>
	internal bool FirstColumnAllowVerticalSplit
	{
		set
		{
			this.Splits[0, this.Splits.Columns-1].AllowVerticalSplit = value;
		}
	}

	internal Rectangle LastRowSplitBounds
	{
		get
		{
			C1.Win.List.ListBase.View v = 
				this.Splits[this.Splits.Rows-1, 0];

			// Empty when that view is null or has no horizontal split box.
			return (v != null && v.HasHorizontalSplitBox) 
				? v.HorizontalSplitBoxRect : Rectangle.Empty;
		}
	}

	internal Rectangle FirstColumnSplitBounds
	{
		get
		{
			C1.Win.List.ListBase.View v = 
				this.Splits[0, this.Splits.Columns-1];

			return (v != null && v.HasVerticalSplitBox)
				? v.VerticalSplitBoxRect : Rectangle.Empty;
		}
	}

	/// <summary>
	/// The loop overwrites first on every match, so it ends at the last view in collection order
	/// with the same GetListIndex. Only that view counts as the anchor.
	/// </summary>
	internal bool IsRowAnchor(C1.Win.List.ListBase.View view)
	{
		int listIndex = view.GetListIndex();
		C1.Win.List.ListBase.View first = null;

		foreach (C1.Win.List.ListBase.View v in this.Splits)
		{
			if (listIndex == v.GetListIndex())
				first = v;
		}
		return (view == first);
	}

	/// <summary>
	/// Same rule as IsRowAnchor, keyed on listIndexCopy.
	/// </summary>
	internal bool IsColumnAnchor(C1.Win.List.ListBase.View view)
	{
		int listIndex = view.listIndexCopy;
		C1.Win.List.ListBase.View first = null;
		foreach (C1.Win.List.ListBase.View v in this.Splits)
		{
			if (listIndex == v.listIndexCopy)
				first = v;
		}
		return (view == first);
	}

	/// <summary>
	/// For each row-group anchor, copies its top row to the other views in that group.
	/// </summary>
	internal void SyncRowLinks()
	{	
		foreach (C1.Win.List.ListBase.View v in this.Splits)
		{
			if (this.IsRowAnchor(v))
			{
				int listIndex = v.GetListIndex();
				this.SetRowLink(listIndex, v);
			}
		}
	}

	/// <summary>
	/// For each column-group anchor, pushes its value to the other views in that column group.
	/// </summary>
	internal void SyncColumnLinks()
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
		{
			if (this.IsColumnAnchor(v))
			{
				int listIndex = v.listIndexCopy;
				this.SetColumnLink(listIndex, v);
			}
		}
	}

	internal void SetRowLink(int row, C1.Win.List.ListBase.View View)
	{
		int topRow = View.GetTopRowIndex();
		foreach (C1.Win.List.ListBase.View v in this.Splits)
		{
			// Group membership here is matched on the listIndex field.
			if (v != View && row == v.listIndex)
				v.SetTopRow(topRow);
		}
	}

	/// <summary>
	/// Reads a value from View and applies it through SetLeftColumn to every other view with a
	/// matching listIndexCopy.
	/// </summary>
	internal void SetColumnLink(int col, C1.Win.List.ListBase.View View)
	{
		int leftCol = View.GetTopRowIndexCached();
		foreach (C1.Win.List.ListBase.View v in this.Splits)
		{
			if (v != View && col == v.listIndexCopy)
				v.SetLeftColumn(leftCol);
		}
	}

	internal void ClearDisplayColumns()
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
		{
			// Removing from the end keeps the remaining indices stable. Each column is disposed
			// after leaving the collection, and the view is told once the list is empty.
			for (int i=v.displayColumns.Count-1; i > -1; i--)
			{
				C1.Win.List.C1DisplayColumn dc = v.displayColumns[i];
				v.displayColumns.RemoveAt(i);
				dc.Dispose();
			}
			v.displayCollectionClearedComplete(v.displayColumns);
		}
	}

	internal void ForwardColumnAdded(C1DataColumn col)
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.AddDataColumn(col);
	}

	internal void ForwardColumnRemoved(C1DataColumn col)
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.RemoveDataColumn(col);
	}

	internal void ForwardLayoutReset()
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.ClearColumns();
	}

	internal void ForwardLayoutRefresh()
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.ClearColumns();
	}

	internal void ForwardRefresh()
	{
		foreach (C1.Win.List.ListBase.View v in this.Splits)
			v.ComputeColumnWidths();
	}
} // class SplitManager
