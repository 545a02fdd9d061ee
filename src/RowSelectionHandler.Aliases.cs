/// <summary>
/// The names under which the list view changes the row selection.
/// </summary>
partial class RowSelectionHandler
{
	internal void Add(int row)
	{
		this.AddToSelection(row);
	}

	internal void Remove(int row)
	{
		this.RemoveFromSelection(row);
	}

	internal void Clear()
	{
		this.ClearSelection();
	}
}
