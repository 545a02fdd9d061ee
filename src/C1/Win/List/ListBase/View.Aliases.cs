using System.Drawing;

namespace C1.Win.List.ListBase
{
	/// <summary>
	/// The names other classes use for members the view has under its own names.
	/// </summary>
	public partial class View
	{
		// split boxes, as SplitManager names them
		internal Rectangle AllowHorizontalSplitRect { get { return this.HorizontalSplitBoxRect; } }
		internal bool containsAllowHorizontalSplitRect { get { return this.HasHorizontalSplitBox; } }
		internal Rectangle allowVerticalSplitRect { get { return this.VerticalSplitBoxRect; } }
		internal bool containsAllowVerticalSplitRect { get { return this.HasVerticalSplitBox; } }

		// column counts and horizontal offsets
		internal int VisibleCols { get { return this.VisibleColumnCount; } }
		internal int cp_ { get { return this.VisibleColumnCount; } }
		internal int columnCount { get { return this.ColumnCount; } }
		internal int cq_ { get { return this.ColumnCount; } }
		internal int p_CumulatedWidth { get { return this.totalColumnWidth; } set { this.totalColumnWidth = value; } }
		internal int scrollOffset { get { return this.leftColumnOffset; } set { this.leftColumnOffset = value; } }

		internal string ja(int row, C1DisplayColumn col)
		{
			return this.GetCellText(row, col);
		}

		internal int GetLastVisibleRow()
		{
			return this.GetBottomRow();
		}
	}
}
