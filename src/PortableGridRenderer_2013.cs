/*
 * Declares ready-made palettes for ThemedGridRenderer and two variants of it. BlueGridRenderer,
 * GrayGridRenderer and DarkGrayGridRenderer each pass sixteen fixed colors to the themed base.
 * LargeCornerGridRenderer forwards caller-supplied colors and changes only the top-left corner
 * geometry. NoOpGridRenderer replaces cell drawing with an empty method.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.List;

internal class BlueGridRenderer : ThemedGridRenderer
{
    /// <summary>
    /// Sixteen colors in the base order: bg, hc, caption gradient, hot header gradient, selected
    /// header gradient, three record-selector fills, top-left edge pen, normal border, hot border,
    /// corner gradient.
    /// </summary>
    public BlueGridRenderer()
        : base(Color.FromArgb(169, 196, 233), Color.FromArgb(239, 239, 247),

    Color.FromArgb(246, 250, 251), Color.FromArgb(213, 221, 234), Color.FromArgb(255, 213, 141),
    Color.FromArgb(244, 154, 66), Color.FromArgb(249, 217, 159), Color.FromArgb(241, 194, 99),

            Color.FromArgb(231, 239, 247), Color.FromArgb(247, 195, 90), Color.FromArgb(255, 215, 140),
            Color.FromArgb(176, 207, 247), Color.FromArgb(158, 182, 206), Color.FromArgb(242, 149, 53), Color.FromArgb(249, 250, 251),
            Color.FromArgb(215, 218, 226))
    { }
}

internal class GrayGridRenderer : ThemedGridRenderer
{
    /// <summary>
    /// Grey caption and hot-header gradients with an orange gradient for selected headers, using
    /// the same sixteen-color layout.
    /// </summary>
    public GrayGridRenderer()
        : base(Color.FromArgb(198, 198, 198), Color.FromArgb(239, 239, 247),
            Color.FromArgb(241, 243, 243), Color.FromArgb(202, 203, 204), Color.FromArgb(215, 215, 215),
            Color.FromArgb(170, 170, 170), Color.FromArgb(255, 204, 153), Color.FromArgb(255, 158, 110),

            Color.FromArgb(231, 231, 231), Color.FromArgb(239, 138, 74), Color.FromArgb(247, 199, 148),
            Color.FromArgb(198, 198, 198), Color.FromArgb(200, 201, 202), Color.FromArgb(212, 118, 61), Color.FromArgb(253, 253, 253),
            Color.FromArgb(239, 239, 239))
	{ }
}

internal class DarkGrayGridRenderer : ThemedGridRenderer
{
    /// <summary>
    /// Caption colors match GrayGridRenderer, while header and record-selector hot and selected
    /// colors match BlueGridRenderer; the corner triangle is darker, running from 125 to 103 grey.
    /// </summary>
    public DarkGrayGridRenderer()
        : base(Color.FromArgb(198, 198, 198), Color.FromArgb(239, 239, 247),
            Color.FromArgb(241, 243, 243), Color.FromArgb(202, 203, 204), Color.FromArgb(255, 213, 141),
            Color.FromArgb(244, 154, 66), Color.FromArgb(249, 217, 159), Color.FromArgb(241, 194, 99),

            Color.FromArgb(239, 239, 239), Color.FromArgb(247, 195, 90), Color.FromArgb(255, 215, 140),
            Color.FromArgb(198, 198, 198), Color.FromArgb(182, 182, 182), Color.FromArgb(242, 149, 53),
            Color.FromArgb(125, 125, 125), Color.FromArgb(103, 103, 103))
    { }
}


/// <summary>
/// Forwards all sixteen colors unchanged; only the corner bitmap size and its gap from the cell
/// edge differ from ThemedGridRenderer, which uses 11 and 1.
/// </summary>
internal class LargeCornerGridRenderer : ThemedGridRenderer
{
    public LargeCornerGridRenderer(Color bg, Color hc,
        Color captionStart, Color captionEnd, Color hotCellStart, Color hotCellEnd, Color focusCellStart,
        Color focusCellEnd, 
        Color rowSelectorBg, Color hotRowSelectorBg, Color selectedRowSelectorBg,
        Color tlEdge, Color borderColor, Color hotBorderColor, Color tlEdgeStart, Color tlEdgeEnd)
        : base(bg, hc, captionStart, captionEnd, hotCellStart, hotCellEnd, focusCellStart, focusCellEnd,
        rowSelectorBg, hotRowSelectorBg, selectedRowSelectorBg, tlEdge, borderColor, hotBorderColor, tlEdgeStart, tlEdgeEnd)
    {
    }

	protected override int GetCornerSize()
	{
		return 10;
	}

	/// <summary>
	/// Example: in a 40x20 top-left cell the 10-pixel corner is placed at offset (40-10-3, 20-10-3)
	/// = (27, 7).
	/// </summary>
	protected override int GetCornerInset()
	{
		return 3;
	}
}

/// <summary>
/// Renderer that paints nothing.
/// </summary>
internal class NoOpGridRenderer : GridRenderer
{
    private bool hasVisualStyles;

    public NoOpGridRenderer()
    {
        hasVisualStyles = Environment.OSVersion.Platform == PlatformID.Win32NT &&
                 Environment.OSVersion.Version.Major >= 6;
    }
		
    /// <summary>
    /// Skips the base pass entirely, so no background or border is drawn and DrawCellFlags is left
    /// as it came in.
    /// </summary>
    public override void OnDrawCell(C1.Win.List.ListBase.Frame grid, OwnerDrawCellEventArgs e, GridRenderer.CellType cellType)
	{
	}
}
