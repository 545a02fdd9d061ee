/*
 * Represents one row of a split view to accessibility clients, where row -1 stands for the column
 * header row, row -2 for the footer row, and zero or more for a data row. Its children are cells:
 * the record selector is child 0 when the view shows selectors, and the display columns follow it.
 * Bounds, hit testing and navigation read their layout from the parent view's View, and selection
 * writes through to the owning list's selected index.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.List;

internal class RowAccessibleObject : AccessibleObject
{
	internal ViewAccessibleObject parentView;
	internal int rowIndex;

	internal RowAccessibleObject(ViewAccessibleObject view, int row)
	{
		this.parentView = view;
		this.rowIndex = row;
	}

	internal C1.Win.List.C1List GridList
	{
		get { return parentView.GridList; }
	}

	internal C1.Win.List.ListBase.View View
	{
		get { return parentView.view; }
	}

	public override AccessibleObject Parent
	{
		get { return parentView; }
	}

	public override AccessibleRole Role
	{
		get { return AccessibleRole.ListItem; }
	}

	public override AccessibleStates State
	{
		get
		{
			AccessibleStates states = AccessibleStates.Default;
			if(this.rowIndex >= 0)
			{
				states |= AccessibleStates.Selectable;
				// Only data rows have split state to read; a Fixed row is reported as Selected.
				SplitState rowState = this.View.rows[this.rowIndex];
				if(rowState.Fixed)
				{
					states |= AccessibleStates.Selected;
				}
				if(!rowState.Visible)
				{
					states |= AccessibleStates.Invisible;
				}
			}
			return states;
		}
	}

	internal CellAccessibleObject GetCell(int col)
	{
		// A negative column means the record selector, available only when selectors are shown;
		// any other out-of-range column gives null, which callers pass on as nowhere to go.
		if(col < 0 && this.View.showRecordSelectors)
		{
			return new CellAccessibleObject(this, this.rowIndex, -1);
		}
		if(col >= 0 && col < this.View.displayColumns.Count)
		{
			return new CellAccessibleObject(this, this.rowIndex, col);
		}
		return null;
	}

	public override int GetChildCount()
	{
		return (this.View.showRecordSelectors ? 1 : 0) + this.View.displayColumns.Count;
	}

	public override AccessibleObject GetChild(int index)
	{
		// Child indexes shift by one when selectors are shown: with selectors, child 3 is display
		// column 2; without them, child 3 is display column 3.
		if(index == 0 && this.View.showRecordSelectors)
		{
			return new CellAccessibleObject(this, this.rowIndex, -1);
		}
		if(this.View.showRecordSelectors)
			index--;
		if(index >= 0 && index < this.View.displayColumns.Count)
		{
			return new CellAccessibleObject(this, this.rowIndex, index);
		}
		return null;
	}

	public override Rectangle Bounds
	{
		get
		{
			Rectangle rect = Rectangle.Empty;
			if(this.rowIndex == -1)
			{ // Column Header
				rect = this.View.headerRect;
				// The rectangle is extended left by scrollBarWidth, the same width HitTest uses
				// for the selector column, e.g. X 20 and width 200 become X 0 and width 220 when
				// that width is 20.
				if(this.View.showRecordSelectors)
				{
					rect.Width += this.View.scrollBarWidth;
					rect.Offset(-this.View.scrollBarWidth, 0);
				}
			}
			else if(this.rowIndex == -2)
			{ // Column Footer
				rect = this.View.footerRect;
				if(this.View.showRecordSelectors)
				{
					rect.Width += this.View.scrollBarWidth;
					rect.Offset(-this.View.scrollBarWidth, 0);
				}
			}
			else if(this.rowIndex >= 0 && this.rowIndex < this.View.rows.Count && this.View.rows[this.rowIndex].Visible)
			{
				// A visible data row spans from the client area's left edge to the data area's
				// right edge, at the top and height the view computes for that row; hidden or
				// out-of-range rows keep Rectangle.Empty.
				rect = this.View.dataRect;
				rect.Y = this.View.GetRowTop(this.rowIndex);
				rect.Height = this.View.GetRowHeight(this.rowIndex);
				rect.X = this.View.clientRect.Left;
				rect.Width = this.View.dataRect.Right - rect.X;
			}
			return this.GridList.RectangleToScreen(rect);
		}
	}

	public override string Name
	{
		get
		{
			if(this.rowIndex == -1)
				return "Column Header Row";
			if(this.rowIndex == -2)
				return "Column Footer Row";
			return string.Format("Item{0}", this.rowIndex);
		}
	}

	public override string Value
	{
		get
		{
			if(this.rowIndex == -1)
				return "Column Header Row";
			if(this.rowIndex == -2)
				return "Column Footer Row";
			// Data rows report the list's text for that index through the C1ListBase base type.
			return ((C1.Win.List.ListBase.C1ListBase)this.GridList).GetTextAt(this.rowIndex);
		}
	}

	public override AccessibleObject HitTest(int X, int Y)
	{
		Point pt = new Point(X, Y);
		pt = this.GridList.PointToClient(pt);
		// Header and footer hit tests return display-column indexes, so the selector offset turns
		// them into child indexes; a point in the leftmost scrollBarWidth pixels maps to the
		// selector cell.
		int selectorCount = this.View.showRecordSelectors ? 1 : 0;

		if(this.rowIndex == -1)
		{
			int col = this.View.HitTestColumnHeaderIndex(pt);
			if(col >= 0)
				return GetChild(col + selectorCount);
			if(this.View.showRecordSelectors && pt.X >= 0 && pt.X < this.View.scrollBarWidth)
				return GetChild(0);
		}
		else if(this.rowIndex == -2)
		{
			int col = this.View.HitTestColumnFooterIndex(pt);
			if(col >= 0)
				return GetChild(col + selectorCount);
			if(this.View.showRecordSelectors && pt.X >= 0 && pt.X < this.View.scrollBarWidth)
				return GetChild(0);
		}
		// Data rows and points that hit no column return the row itself; cells of data rows are
		// not hit-tested here.
		return this;
	}

	public override AccessibleObject Navigate(AccessibleNavigation dir)
	{
		// A row with no children (no selector column and no display columns) gives null for every
		// direction, including moves between rows.
		int count = GetChildCount();
		if(count <= 0)
			return null;

		int row = this.rowIndex;
		switch(dir)
		{
			case AccessibleNavigation.FirstChild:
				return GetChild(0);

			case AccessibleNavigation.LastChild:
				return GetChild(count - 1);

			case AccessibleNavigation.Left:
			case AccessibleNavigation.Right:
				return null;

			case AccessibleNavigation.Down:
			case AccessibleNavigation.Next:
				// The footer is the end; running past the last visible row lands on the footer
				// row, or on null when the footer is hidden.
				if(row == -2)
					return null;
				row++;
				row = this.View.GetNextVisibleRow(row);
				if(row == -1)
					return this.parentView.GetRowItem(-2);
				return this.parentView.GetRowItem(row);

			case AccessibleNavigation.Up:
			case AccessibleNavigation.Previous:
				if(row == -1)
					return null;
				// From the footer, Up goes to the last visible data row; from a data row it takes
				// the previous index, so row 0 leads to the header row, or to null when headers
				// are hidden.
				if(row == -2)
				{
					row = this.View.GetPreviousVisibleRow(this.View.RowCount - 1);
				}
				else
				{
					row--;
				}
				return this.parentView.GetRowItem(row);

			default:
				return this;
		}
	}

	public override void Select(AccessibleSelection flags)
	{
		// Header and footer rows take no selection.
		if(this.rowIndex == -1 || this.rowIndex == -2)
			return;

		// RemoveSelection is applied first, so a flag set such as RemoveSelection plus
		// TakeSelection clears the selection and then sets SelectedIndex to this row.
		if((flags & AccessibleSelection.RemoveSelection) != 0)
		{
			this.GridList.selectedIndices.Clear(true);
		}
		if((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0 || (flags & AccessibleSelection.TakeSelection) != 0)
		{
			this.GridList.SelectedIndex = this.rowIndex;
		}
	}

	public override string DefaultAction
	{
		get
		{
			if(this.rowIndex == -1 || this.rowIndex == -2)
				return null;
			return "Press to select the item";
		}
	}

	public override void DoDefaultAction()
	{
		if(this.rowIndex == -1 || this.rowIndex == -2)
			return;
		this.GridList.SelectedIndex = this.rowIndex;
	}
}
