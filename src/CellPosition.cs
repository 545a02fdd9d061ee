/// <summary>
/// Holds a row, column and split triple, each -1 while unset or after Reset. Set and SetSplitRowCol
/// store all three at once with different argument orders, and the properties read or change one
/// value at a time.
/// </summary>
internal class CellPosition
{
    private int row = -1;
    private int col = -1;
    private int split = -1;

    internal CellPosition()
    {
    }

    internal void Set(int row, int col, int split)
    {
        this.row = row;
        this.col = col;
        this.split = split;
    }

    /// <summary>
    /// Sets the position; note the split comes first here, last in <see cref="Set"/>.
    /// </summary>
    internal void SetSplitRowCol(int split, int row, int col)
    {
        this.Set(row, col, split);
    }

    internal void Reset()
    {
        this.row = -1;
        this.col = -1;
        this.split = -1;
    }

    internal int Row {
        get { return this.row; }
        set { this.row = value; }
    }

    internal int Col {
        get { return this.col; }
        set { this.col = value; }
    }

    internal int Split {
        get { return this.split; }
        set { this.split = value; }
    }
}
