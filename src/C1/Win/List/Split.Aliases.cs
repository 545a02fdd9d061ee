namespace C1.Win.List;

/// <summary>
/// The names the split's own code uses for members its view base has under other names.
/// </summary>
public partial class Split
{
	internal C1DisplayColumnCollection arr { get { return this.secondaryColumns; } set { this.secondaryColumns = value; } }
	internal int cr_ { get { return this.RecordSelectorWidth; } }
	internal C1.Win.List.Util.GridLines cy_ { get { return this.GridLines; } }
	internal int SplitWidth { get { return this.ClientRect.Width; } }

	internal int gz()
	{
		return this.GetTopRow();
	}
}
