/// <summary>
/// The names under which the views and the list read and set the cell position.
/// </summary>
internal partial class CellPosition
{
	/// <summary>
	/// Sets the position; note the split comes first here, last in <see cref="Set"/>.
	/// </summary>
	internal void a(int split, int row, int col)
	{
		this.Set(row, col, split);
	}

	internal void b()
	{
		this.Reset();
	}

	internal int d
	{
		get { return this.Split; }
		set { this.Split = value; }
	}

	internal int e
	{
		get { return this.Row; }
		set { this.Row = value; }
	}

	internal int f
	{
		get { return this.Col; }
		set { this.Col = value; }
	}

	internal int splitIndex
	{
		get { return this.Split; }
	}

	internal int cellRow
	{
		get { return this.Row; }
	}

	internal int cellCol
	{
		get { return this.Col; }
	}
}
