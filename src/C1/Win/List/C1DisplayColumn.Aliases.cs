namespace C1.Win.List
{
	public partial class C1DisplayColumn
	{
		// the split merges duplicate cells of a linked column
		internal bool ar { get { return this.Linked; } }
	}
}
