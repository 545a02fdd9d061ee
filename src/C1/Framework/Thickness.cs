namespace C1.Framework
{
	/// <summary>
	/// Widths in pixels of the four sides of a border or padding.
	/// </summary>
	internal struct Thickness
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;

		/// <summary>
		/// Gives the same width to all four sides.
		/// </summary>
		public static implicit operator Thickness(int all)
		{
			return new Thickness { Left = all, Top = all, Right = all, Bottom = all };
		}
	}
}
