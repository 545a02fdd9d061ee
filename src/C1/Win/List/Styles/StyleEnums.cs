using System;

namespace C1.Win.List.Styles
{
	/// <summary>Keys of the attributes a style holds; each is one bit, since a style keeps the set
	/// of its own attributes as their union (Style2.activeFlags).</summary>
	[Flags]
	internal enum AttributeFlags
	{
		AlignHorz = 1 << 0, AlignImage = 1 << 1, AlignVert = 1 << 2, Alpha = 1 << 3, BackColor = 1 << 4,
		BackColor2 = 1 << 5, BackgroundImage = 1 << 6, Border = 1 << 7, CellCondition = 1 << 8, Font = 1 << 9,
		ForeColor = 1 << 10, ForegroundImage = 1 << 11, ForegroundImagePos = 1 << 12, GammaCorrection = 1 << 13,
		GradientMode = 1 << 14, Locked = 1 << 15, Margins = 1 << 16, Opaque = 1 << 17, Padding = 1 << 18,
		RTL = 1 << 19, Spacing = 1 << 20, Trimming = 1 << 21, Wrap = 1 << 22
	}

	/// <summary>Parts of a cell that owner drawing leaves to the control.</summary>
	[Flags]
	public enum DrawCellFlags
	{
		/// <summary>Nothing.</summary>
		None = 0,
		/// <summary>The background.</summary>
		Background = 1,
		/// <summary>The border.</summary>
		Border = 2,
		/// <summary>The content.</summary>
		Content = 4,
		/// <summary>All parts.</summary>
		All = Background | Border | Content
	}

	/// <summary>How a background image is placed; Center, Tile and Stretch equal those of BackgroundPictureDrawModeEnum.</summary>
	internal enum AlignImageEnum
	{
		Center, Tile, Stretch, Left, Top, Right, Bottom, Scale, Hide
	}
}
