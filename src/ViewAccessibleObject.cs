/*
 * Represents one split view of the list to accessibility clients, with header, footer and data
 * rows as children and other splits as neighbours. Child order puts the header row first and the
 * footer row next when each is counted, then the data rows by index, and GetChild and HitTest both
 * keep that order. GetRowItem and GetCellItem let row and cell objects reach their siblings,
 * returning null for rows the view does not show. Left and right moves ask the splitter for
 * neighbours, up and down moves search the splits grid, and Select changes the splitter's active
 * view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.List;

internal class ViewAccessibleObject : AccessibleObject
{
	internal ListAccessibleObject parentAccessible;
	internal C1.Win.List.ListBase.View view;
	
	internal ViewAccessibleObject(ListAccessibleObject view, C1.Win.List.ListBase.View lview)
	{
		this.parentAccessible = view;
		this.view = lview;
	}

	internal C1.Win.List.C1List GridList
	{
		// The grid is cast with as, so this is null when the view's grid is not a C1List.
		get { return view.grid as C1List; }
	}

	internal C1.Win.List.ListBase.View CurrentView
	{
		get { return view; }
	}

	public override AccessibleObject Parent
	{
		get { return parentAccessible; }
	}

	public override AccessibleRole Role
	{
		get { return AccessibleRole.Pane; }
	}

	public override AccessibleStates State
	{
		get 
		{ 
			AccessibleStates states =  AccessibleStates.Default;
			if(view.allowFocus)
			{
				states |= AccessibleStates.Focusable | AccessibleStates.Selectable;
			}
			// Marked selected when this view is the one held in _splitter.ActiveView, the same view GetFocused
			// reports.
			if(view == this.GridList._splitter.ActiveView)
			{
				states |= AccessibleStates.Selected;
			}
			return states;
		}
	}
	public override Rectangle Bounds
	{
		get 
		{ 
			Rectangle rect = view.ClientRect;
			return GridList.RectangleToScreen(rect);
		}
	}
	public override string Name
	{
		get 
		{ 
			// The view's emptyRowText serves as both Name and Value.
			return view.emptyRowText;
		}
	}
	public override string Value 
	{ 
		get
		{
			return Name;
		}
	}

	private C1.Win.List.ListBase.View GetNext()
	{
		bool old = this.GridList._accessibilityNavigating;
		// _accessibilityNavigating is set around the lookup and then restored to its old value, so the list's own state
		// is left as it was.
		this.GridList._accessibilityNavigating = true;
		C1.Win.List.ListBase.View v = this.GridList._splitter.GetRightNeighbor(view);
		this.GridList._accessibilityNavigating = old;
		// A splitter answer of none, or of this same view, means there is no neighbour on that
		// side.
		if(v == null || v == view)
			return null;
		return v;
	}
	private C1.Win.List.ListBase.View GetPrev()
	{
		bool old = this.GridList._accessibilityNavigating;
		this.GridList._accessibilityNavigating = true;
		C1.Win.List.ListBase.View v = this.GridList._splitter.GetLeftNeighbor(view);
		this.GridList._accessibilityNavigating = old;
		if(v == null || v == view)
			return null;
		return v;
	}
	private C1.Win.List.ListBase.View FindSplitUp()
	{
		// Scans the AcrossSplits by DownSplits grid for this view and takes the entry at split-1
		// with the same frozen index, only if it accepts focus, e.g. a view found at [2,0] yields
		// [1,0].
		for(int split=0; split < this.GridList.splits.AcrossSplits; split++)
		{
			for(int frozen = 0; frozen < this.GridList.splits.DownSplits; frozen++)
			{
				if(view == this.GridList.splits[split, frozen])
				{
					if(split == 0)
						return null;
					if(this.GridList.splits[split - 1, frozen].allowFocus)
					{
						return this.GridList.splits[split - 1, frozen];
					}
					return null;
				}
			}
		}
		return null;
	}
	private C1.Win.List.ListBase.View FindSplitDown()
	{
		for(int split=0; split < this.GridList.splits.AcrossSplits; split++)
		{
			for(int frozen = 0; frozen < this.GridList.splits.DownSplits; frozen++)
			{
				if(view == this.GridList.splits[split, frozen])
				{
					// Mirrors FindSplitUp: the last across index has nothing after it, and the
					// view at split+1 is returned only when it accepts focus.
					if(split == this.GridList.splits.AcrossSplits - 1)
						return null;
					if(this.GridList.splits[split + 1, frozen].allowFocus)
					{
						return this.GridList.splits[split + 1, frozen];
					}
					return null;
				}
			}
		}
		return null;
	}

	/////////////////////////////////////////////////
	// Service Function

	internal RowAccessibleObject GetRowItem(int row)
	{
		// Header and footer row objects are made only when the view shows them; any other negative
		// row, or one at or past rows.Count, gives null.
		if(row == -1 && this.CurrentView.showColumnHeaders)
		{
			return new RowAccessibleObject(this, -1);
		}
		
		if(row == -2 && this.CurrentView.showFooter)
		{
			return new RowAccessibleObject(this, -2);
		}
		
		if(row >= 0 && row < this.CurrentView.rows.Count)
		{
			return new RowAccessibleObject(this, row);
		}
		return null;
	}

	internal CellAccessibleObject GetCellItem(int row, int col)
	{
		RowAccessibleObject rowItem = this.GetRowItem(row);
		
		if(rowItem != null)
		{
			// GetCell applies the column rules, so a valid row can still give null for a hidden
			// selector or an out-of-range column.
			return rowItem.GetCell(col);
		}
		return null;
	}

	private bool HasColumnHeader
	{
		// Header and footer count as children only when VisibleColumnCount is above zero, unlike GetRowItem,
		// which checks only the show flags.
		get { return this.CurrentView.showColumnHeaders && this.CurrentView.VisibleColumnCount > 0; }
	}
	private bool HasColumnFooter
	{
		get { return this.CurrentView.showFooter && this.CurrentView.VisibleColumnCount > 0; }
	}

	public override int GetChildCount()
	{
		// With header and footer shown, 10 data rows give 12 children; the same view with no
		// visible columns gives 10.
		return (HasColumnHeader ? 1 : 0) + (HasColumnFooter ? 1 : 0) + this.CurrentView.rows.Count;
	}

	public override AccessibleObject GetChild(int index)
	{
		// Index 0 is the header if it is counted, otherwise the footer; index 1 is the footer only
		// when both are counted. Data rows start after the counted extras, e.g. with both counted,
		// index 2 is data row 0.
		if(index == 0)
		{
			if(HasColumnHeader)
				return new RowAccessibleObject(this, -1);
			else if(HasColumnFooter)
				return new RowAccessibleObject(this, -2);
		}
		else if(index == 1 && HasColumnHeader && HasColumnFooter)
		{
			return new RowAccessibleObject(this, -2);
		}
		if(HasColumnHeader)
			index--;
		if(HasColumnFooter)
			index--;
		if(index >= 0 && index < this.CurrentView.rows.Count)
		{
			return new RowAccessibleObject(this, index);
		}
		return null;
	}

	public override AccessibleObject HitTest(int X, int Y)
	{
		Point pt = new Point(X, Y);
		pt = GridList.PointToClient(pt);

		AccessibleObject ret = null;
		// split counts the header and footer children already passed, which makes it the offset
		// from a data row index to its child index; the header is tested before the footer, and
		// rows only when neither matched.
		int split = 0;
		if(HasColumnHeader)
		{
			if(view.headerRect.Contains(pt))
				ret = GetChild(split);
			split ++;
		}
		if(HasColumnFooter)
		{
			if(ret == null && view.footerRect.Contains(pt))
				ret = GetChild(split);
			split ++;
		}
		if(ret == null)
		{
			int index = -1;
			// A row found here maps to its index plus the offset; a negative index or a miss
			// leaves the view itself as the answer.
			if(view.HitTestRow(pt, out index))
			{
				if(index >= 0)
					ret = GetChild(index + split);
			}				
		}
		if(ret != null)
			return ret;
		return this;
	}

	public override AccessibleObject Navigate(AccessibleNavigation dir)
	{
		// Each move that finds a neighbour wraps it in a new object under the same list root; a
		// move with no target ends with null.
		switch (dir)
		{
			case AccessibleNavigation.Down:
				C1.Win.List.ListBase.View d = this.FindSplitDown();
				if (d != null)
				{
					return new ViewAccessibleObject(this.parentAccessible, d);
				}
				break;

			case AccessibleNavigation.Up:
				C1.Win.List.ListBase.View v1 = this.FindSplitUp();
				if (v1 != null)
				{
					return new ViewAccessibleObject(this.parentAccessible, v1);
				}
				break;

			case AccessibleNavigation.Next:
			case AccessibleNavigation.Right:
				C1.Win.List.ListBase.View v = this.GetNext();
				if(v != null)
				{
					return new ViewAccessibleObject(this.parentAccessible, v);
				}
				break;

			case AccessibleNavigation.Previous:
			case AccessibleNavigation.Left:
				C1.Win.List.ListBase.View view = this.GetPrev();
				if(view != null)
				{
					return new ViewAccessibleObject(this.parentAccessible, view);
				}
				break;

			case AccessibleNavigation.FirstChild :	
				// GetChild gives null for a view with no children.
				return GetChild(0);

			case AccessibleNavigation.LastChild :	
				if(GetChildCount()> 0)
				{
					return GetChild(GetChildCount() - 1);
				}
				break;
			
		}
		return null;
	}

	public override void Select(AccessibleSelection flags)
	{
		// Flags are tested in the order Add/Extend, Remove, Take, so RemoveSelection combined with
		// TakeFocus or TakeSelection ends with this view active, while RemoveSelection alone asks
		// the splitter for no active view.
		if((flags & AccessibleSelection.AddSelection) != 0 || (flags & AccessibleSelection.ExtendSelection) != 0)
		{
			this.GridList._splitter.TrySetActiveView(this.view);
		}
		if((flags & AccessibleSelection.RemoveSelection) != 0)
		{
			this.GridList._splitter.TrySetActiveView(null);
		}
		if((flags & AccessibleSelection.TakeSelection) != 0 || (flags & AccessibleSelection.TakeFocus) != 0)
		{
			this.GridList._splitter.TrySetActiveView(this.view);
		}

	}
}
