/// <summary>
/// The names under which the views drive the range selection.
/// </summary>
partial class RangeSelectionTracker
{
	internal void a(C1.Win.List.ListBase.View view, int row, int col)
	{
		this.ExtendSelection(view, row, col);
	}

	internal void b(C1.Win.List.ListBase.View view, int row)
	{
		this.ExtendRowSelection(view, row);
	}

	internal void c(C1.Win.List.ListBase.View view, int col)
	{
		this.ExtendColumnSelection(view, col);
	}

	internal void d()
	{
		this.Reset();
	}

	internal bool av_
	{
		get { return this.IsEmpty; }
	}
}
