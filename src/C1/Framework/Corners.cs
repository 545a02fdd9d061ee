namespace C1.Framework
{
	/// <summary>
	/// Radius in pixels of the rounded corners of a rectangle; all four corners share it.
	/// </summary>
	internal struct Corners
	{
		public readonly int Radius;

		public Corners(int radius)
		{
			Radius = radius;
		}

		public static implicit operator Corners(int radius)
		{
			return new Corners(radius);
		}
	}
}
