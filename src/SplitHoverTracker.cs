/*
 * Remembers one hover rectangle in a view's data area, along with its drop-down mode and cell.
 * TryStartHover records the rectangle only when the mouse is inside it after clipping. HandleClick
 * ignores clicks inside an active rectangle; for other clicks it clears any hover, then hit-tests
 * the record selector, column header, column footer and data cell in that order and repaints the
 * first hit. ReleaseHover clears the hover and repaints its rectangle.
 */
using System.Drawing;
using System.Windows.Forms;

internal class SplitHoverTracker
{
	private C1.Win.List.ListBase.View ddView;
	private DropDownMode mode;
	private Rectangle rect = Rectangle.Empty;
	private int colIndex = -1;
	private int rowIndex = -1;

	internal SplitHoverTracker(C1.Win.List.ListBase.View View)
	{
		this.ddView = View;
	}

	internal bool TryStartHover(DropDownMode Mode, Rectangle dRect, int col, int row)
	{
		bool set = false;

		Point pt = Control.MousePosition;
		// Control.MousePosition is in screen coordinates, so it is converted to the view's client
		// space before the containment test.
		pt = this.ddView.ScreenToClient(pt);
		
		// adjust the size if it's out of the view
		if (dRect.Right > this.ddView.dataRect.Right)
			dRect.Width = this.ddView.dataRect.Right - dRect.Left;
		// ListBox mode keeps its full height; other modes are cut off at the data area's bottom
		// edge.
		if (Mode != DropDownMode.ListBox && dRect.Bottom > this.ddView.dataRect.Bottom)
			dRect.Height = this.ddView.dataRect.Bottom - dRect.Top;
		
		if (dRect.Contains(pt))
		{
			set = true;
			this.rect = dRect;
			this.mode = Mode;
			this.colIndex = col;
			this.rowIndex = row;
		}
		// Returns false and leaves any earlier hover untouched when the mouse is outside the
		// clipped rectangle.
		return set;
	}

	internal void HandleClick(Point pt)
	{
		if (this.mode != DropDownMode.None && this.rect.Contains(pt))
			return;

		if (this.mode != DropDownMode.None)
		{
			this.ddView.InvalidateRect(this.rect);
			this.mode = DropDownMode.None;
		}

		int row;
		if (this.ddView.HitTestRecordSelector(pt, out row))
		{
			this.ddView.InvalidateRecordSelector(row);
			return;
		}

		int col;
		if ((col = this.ddView.HitTestColumnHeaderIndex(pt)) >= 0)
		{
			this.ddView.InvalidateColumnHeader(col);
			return;
		}

		if ((col = this.ddView.HitTestColumnFooterIndex(pt)) >= 0)
		{
			this.ddView.InvalidateColumnFooter(col);
			return;
		}

		if (this.ddView.HitTestAll(pt, out row, out col))
		{
			// A cell hit repaints only when its column is Summarized.
			if (this.ddView.displayColumns[col].Summarized)
				this.ddView.InvalidateCell(row, col);
			return;
		}

	}

	internal void ReleaseHover()
	{
		if (this.mode != DropDownMode.None)
		{
			this.ddView.InvalidateRect(this.rect);
			this.mode = DropDownMode.None;
		}
	}
} // class SplitHoverTracker
