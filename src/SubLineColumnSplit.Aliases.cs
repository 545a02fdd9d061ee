using C1.Win.List.Util;

/// <summary>
/// The names the multi-line view uses for members of its view base.
/// </summary>
internal partial class SubLineColumnSplit
{
	private GridLines RowDivider { get { return this.GridLines; } }
	private int _numCols { get { return this.ColumnCount; } }
	private int _rsWidth { get { return this.RecordSelectorWidth; } }
	private int _split { get { return this.level; } set { this.level = value; } }
}
