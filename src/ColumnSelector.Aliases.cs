/// <summary>
/// The names under which the list views and splits clear the column selection.
/// </summary>
internal partial class ColumnSelector
{
	internal void Reset()
	{
		this.ClearSelection();
	}

	internal void d()
	{
		this.ClearSelection();
	}
}
