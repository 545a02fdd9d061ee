/*
 * Exposes one cell of a list view to accessibility clients, addressed by a row and column index in
 * which negative values mark special places: row -1 is the column header, row -2 the footer, and
 * column -1 the record selector. Role, bounds, name and value each pick one of these cases and
 * read from the View reached through the parent row. Navigation builds new cell objects through
 * the parent view's GetCellItem, which returns null for places the view does not show, such as a
 * hidden header, footer or selector column.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.List;

internal class CellAccessibleObject : AccessibleObject
{
	internal RowAccessibleObject parentRow;
	internal int rowIndex;
	internal int columnIndex;

	internal CellAccessibleObject(RowAccessibleObject row, int rowIndex, int columnIndex)
	{
		this.parentRow = row;
		this.rowIndex = rowIndex;
		this.columnIndex = columnIndex;
	}

	internal C1.Win.List.C1List GridList
	{
		get { return parentRow.GridList; }
	}

	internal C1.Win.List.ListBase.View View
	{
		get { return parentRow.View; }
	}

	public override AccessibleObject Parent
	{
		get { return parentRow; }
	}
	public override AccessibleRole Role
	{
		get
		{
			// Row is tested before column, so the top-left corner (row -1, column -1) reports
			// ColumnHeader.
			if (this.rowIndex < 0)
				return AccessibleRole.ColumnHeader;
			if (this.columnIndex < 0)
				return AccessibleRole.RowHeader;
			return AccessibleRole.Cell;
		}
	}

	public override AccessibleStates State
	{
		get
		{
			// Every cell is read-only; only in-range column headers on a view with header clicks
			// turned off add Selectable, and a hidden display column adds Invisible.
			AccessibleStates states = AccessibleStates.ReadOnly;
			if (this.IsHeader)
				states |= AccessibleStates.Selectable;
			if (this.columnIndex >= 0 && this.columnIndex < this.View.displayColumns.Count && this.View.displayColumns[this.columnIndex].Visible == false)
				states |= AccessibleStates.Invisible;
			return states;
		}
	}
	public override Rectangle Bounds
	{
		get 
		{
			Rectangle rect;
			
			// The selector case is checked first, so row -1 or -2 with column -1 gets the record
			// selector rectangle for that row index rather than a header or footer rectangle.
			if (this.columnIndex < 0)
			{ // Record Selector
				rect = this.View.getRecordSelectorRect(this.rowIndex);
			}
			else if(this.rowIndex == -1)
			{ // Column Header
				rect = this.View.GetColumnRect(this.columnIndex);
			}
			else if(this.rowIndex == -2)
			{ // Column Footer
				rect = this.View.getColumnFooterRect(this.columnIndex);
			}
			else
			{ // cell
				rect = this.View.GetEditBounds(this.rowIndex, this.columnIndex);
			}
			
			// View rectangles are in the list's client coordinates, and accessibility bounds are
			// reported in screen coordinates.
			return GridList.RectangleToScreen(rect);
		}
	}
	public override string Name
	{
		get 
		{
			if(this.columnIndex < 0)
			{ // Record Selector
				if(this.rowIndex == -1)
					return "Top Left Corner";
				else if(this.rowIndex == -2)
					return "Footer Row";
				else
					return string.Format("Item{0}", this.rowIndex);
			}
			else
			{
				C1DisplayColumn c = this.View.displayColumns[this.columnIndex];
			
				if(this.rowIndex == -1)
					return c.Name + "[Column Header]";
				else if(this.rowIndex == -2)
					return c.Name + "[Column Footer]";
				else
					return c.Name + string.Format(" Item{0}", this.rowIndex);
			}
		}
	}
	/// <summary>
	/// Same as Name for selectors, headers and footers, but a data cell returns the text the view
	/// gives for that cell instead of a label such as "Price Item3".
	/// </summary>
	public override string Value 
	{ 
		get
		{
			if(this.columnIndex < 0)
			{ // Record Selector
				if(this.rowIndex == -1)
					return "Top Left Corner";
				else if(this.rowIndex == -2)
					return "Footer Row";
				else
					return string.Format("Item{0}", this.rowIndex);
			}
			else
			{
				C1DisplayColumn c = this.View.displayColumns[this.columnIndex];
				
				if(this.rowIndex == -1)
					return c.Name + "[Column Header]";
				else if(this.rowIndex == -2)
					return c.Name + "[Column Footer]";
				else
					return this.View.GetCellText(this.rowIndex, c).ToString();
			}
		}
	}

	public override int GetChildCount()
	{
		return 0;
	}


	////////////////////////////////////////////////
	// header cell (column header)
	//
	private bool IsHeader
	{
		get { return this.rowIndex == -1 && this.columnIndex >= 0 && this.columnIndex < this.View.displayColumns.Count && !this.View.allowHeaderClick; }
	}
	public override string DefaultAction
	{
		get 
		{
			if(this.columnIndex < 0)
			{
				return null;
			}
			// Only column headers offer an action, and only while the list allows sorting.
			if(this.rowIndex == -1)
			{
				if(!this.GridList.CanSort())
				{
					return null;
				}
				return "Press to sort column";
			}
			return null;
		}
	}
	public override void DoDefaultAction()
	{
		if(columnIndex < 0)
		{
			return;
		}
		if(this.rowIndex == -1)
		{
			if(!this.GridList.CanSort())
			{
				return;
			}
			// A column whose DataField is empty is left unsorted even when sorting is allowed.
			if(this.View.displayColumns[this.columnIndex].DataColumn.DataField.Length > 0)
			{
				this.View.ToggleSortOnClick(this.columnIndex);
			}					
		}
	}

	public override AccessibleObject Navigate(AccessibleNavigation dir)
	{
		int row = this.rowIndex;
		int col = this.columnIndex;
		
		switch(dir)
		{
			case AccessibleNavigation.Down:
				if(row == -2)
				{ // footer
					return null;
				}
				else
				{
					// Down steps to the next index and asks the view for the next visible row; -1
					// means none remain, so the move goes to the footer cell, which is null when
					// no footer is shown.
					row++;
					row = this.View.GetNextVisibleRow(row);
					if(row == -1)
					{ // to footer
						return this.parentRow.parentView.GetCellItem(-2, col);
					}
					return this.parentRow.parentView.GetCellItem(row, col);
				}
			case AccessibleNavigation.Up:
				if(row == -1)
				{ // header
					return null;
				}
				else
				{
					if(row == -2)
					{
						// From the footer, steps back to the last visible row before
						// RowCount.
						row = this.View.GetPreviousVisibleRow(this.View.RowCount - 1);
					}
					else
					{
						row--;
					}
					
					return this.parentRow.parentView.GetCellItem(row, col);
				}
			case AccessibleNavigation.Left:
			case AccessibleNavigation.Previous:
				if(col == -1)
					return null;
				col--;
				// No visible column to the left gives -1, the record selector, which is null when
				// selectors are hidden.
				col = this.View.GetPreviousVisibleColumn(col);
				return this.parentRow.parentView.GetCellItem(row, col);
			case AccessibleNavigation.Right:
			case AccessibleNavigation.Next:
				// Right steps one column and asks GetFirstVisibleColumn from there; a result of -1
				// wraps to the record selector cell of the same row, which is null when selectors
				// are hidden.
				col++;
				col = this.View.GetFirstVisibleColumn(col);
				if(col == -1)
					return this.parentRow.parentView.GetCellItem(row, -1);
				return this.parentRow.parentView.GetCellItem(row, col);
				
		}
		return null;
	}
}
