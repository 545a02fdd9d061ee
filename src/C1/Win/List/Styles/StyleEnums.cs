using System;

namespace C1.Win.List.Styles
{
	/// <summary>Keys of the attributes a style holds.</summary>
	internal enum AttributeFlags
	{
		AlignHorz, AlignImage, AlignVert, Alpha, BackColor, BackColor2, BackgroundImage, Border,
		CellCondition, Font, ForeColor, ForegroundImage, ForegroundImagePos, GammaCorrection,
		GradientMode, Locked, Margins, Opaque, Padding, RTL, Spacing, Trimming, Wrap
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
