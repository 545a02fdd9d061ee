/*
 * Supplies three fixed palettes for LargeCornerGridRenderer, so each gets the 10-pixel corner
 * placed 3 pixels in. All three share the same hot and selected header gradients. In each, the
 * caption start and end colors are equal, as are the corner start and end colors.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal class GoldGridRenderer : LargeCornerGridRenderer
{
	/// <summary>
	/// Caption start and end are the same color, so the vertical caption gradient paints flat; the
	/// same holds for the corner triangle. The hc color is black here.
	/// </summary>
	public GoldGridRenderer()
        :
        base(Color.FromArgb(218, 231, 244), Color.FromArgb(0, 0, 0),
        Color.FromArgb(218, 231, 245), Color.FromArgb(218, 231, 245), Color.FromArgb(255, 224, 114), Color.FromArgb(255, 249, 218),
        Color.FromArgb(255, 211, 89), Color.FromArgb(255, 236, 111),
        Color.FromArgb(218, 231, 244), Color.FromArgb(255, 235, 145), Color.FromArgb(255, 235, 145),
        Color.FromArgb(176, 207, 247), Color.FromArgb(158, 182, 206), Color.FromArgb(242, 149, 53), Color.FromArgb(169, 186, 212),
        Color.FromArgb(169, 186, 212))
	{ }
}

internal class SilverGridRenderer : LargeCornerGridRenderer
{
	/// <summary>
	/// Grey-blue caption and corner colors, each with equal start and end, so both render as solid
	/// fills.
	/// </summary>
	public SilverGridRenderer()
        :
        base(Color.FromArgb(223, 227, 232), Color.FromArgb(239, 239, 247),
        Color.FromArgb(223, 227, 232), Color.FromArgb(223, 227, 232), Color.FromArgb(255, 224, 114), Color.FromArgb(255, 249, 218),
        Color.FromArgb(255, 211, 89), Color.FromArgb(255, 236, 111),
        Color.FromArgb(231, 231, 231), Color.FromArgb(239, 138, 74), Color.FromArgb(247, 199, 148),
        Color.FromArgb(198, 198, 198), Color.FromArgb(200, 201, 202), Color.FromArgb(212, 118, 61), Color.FromArgb(189, 194, 199),
        Color.FromArgb(189, 194, 199))
	{ }
}

internal class CharcoalGridRenderer : LargeCornerGridRenderer
{
	/// <summary>
	/// Dark caption (112) and corner (72) colors with dark edge and border pens; the selected
	/// record selector gets a stronger yellow than in GoldGridRenderer.
	/// </summary>
	public CharcoalGridRenderer()
        :
        base(Color.FromArgb(128, 128, 128), Color.FromArgb(239, 239, 247),
        Color.FromArgb(112, 112, 112), Color.FromArgb(112, 112, 112), Color.FromArgb(255, 224, 114), Color.FromArgb(255, 249, 218),
        Color.FromArgb(255, 211, 89), Color.FromArgb(255, 236, 111),
        Color.FromArgb(128, 128, 128), Color.FromArgb(255, 235, 145), Color.FromArgb(255, 220, 96),
        Color.FromArgb(68, 68, 68), Color.FromArgb(68, 68, 68), Color.FromArgb(194, 138, 46), Color.FromArgb(72, 72, 72),
        Color.FromArgb(72, 72, 72))
	{ }
}
