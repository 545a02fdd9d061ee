using System.Drawing;
using C1.Win.List;

/// <summary>
/// The names under which the views, splits, printer and accessibility objects call the
/// SplitManager; each forwards to the member that does the work.
/// </summary>
internal partial class SplitManager
{
	internal C1.Win.List.ListBase.View dc_
	{
		get { return this.ActiveView; }
	}

	internal C1.Win.List.ListBase.View b(Point pt)
	{
		return this.GetViewAt(pt);
	}

	internal C1.Win.List.ListBase.View ba(C1.Win.List.ListBase.View view)
	{
		return this.GetRightNeighbor(view);
	}

	internal C1.Win.List.ListBase.View bb(C1.Win.List.ListBase.View view)
	{
		return this.GetLeftNeighbor(view);
	}

	internal C1.Win.List.ListBase.View bc()
	{
		return this.GetFirstFocusableView();
	}

	internal C1.Win.List.ListBase.View bd()
	{
		return this.GetLastFocusableView();
	}

	internal bool bg(C1.Win.List.ListBase.View view)
	{
		return this.TrySetActiveView(view);
	}

	internal bool LastClickManager(C1.Win.List.ListBase.View view)
	{
		return this.TrySetActiveView(view);
	}

	internal void be(C1.Win.List.ListBase.View view)
	{
		this.SetActiveView(view);
	}

	internal bool bh(C1.Win.List.ListBase.View view)
	{
		return this.IsRowAnchor(view);
	}

	internal bool bi(C1.Win.List.ListBase.View view)
	{
		return this.IsColumnAnchor(view);
	}

	internal void bl(int row, C1.Win.List.ListBase.View view)
	{
		this.SetRowLink(row, view);
	}

	internal void bm(int col, C1.Win.List.ListBase.View view)
	{
		this.SetColumnLink(col, view);
	}

	internal void ad(C1.Win.List.ListBase.View view, int width, SizeModeEnum mode)
	{
		this.SetColumnSizeOf(view, width, mode);
	}

	internal void y()
	{
		this.DistributeWidths();
	}

	internal void ab()
	{
		this.RefreshLayouts();
	}

	internal void ax(int row)
	{
		this.ForwardColumnWidth(row);
	}

	internal void StoreSizing(C1.Win.List.ListBase.View view, C1DataColumn column, int width, bool autoSize)
	{
		this.SyncColumnWidth(view, column, width, autoSize);
	}
}
