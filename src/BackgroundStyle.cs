using System;
using System.Drawing;
using System.Globalization;

/// <summary>
/// A background read from a theme's brush string. The string is a colour, as "#RRGGBB",
/// "#AARRGGBB" or a known colour name, which gives a <see cref="ThemeColorValue"/>.
/// </summary>
internal abstract class BackgroundStyle
{
	/// <summary>
	/// Creates the brush that paints the background into the given bounds.
	/// </summary>
	internal abstract Brush CreateBrush(Rectangle bounds);

	/// <summary>
	/// Reads a brush string; returns false if it is not one.
	/// </summary>
	internal static bool TryParse(string s, out BackgroundStyle style)
	{
		style = null;
		int argb;
		KnownColor known;
		if (s.StartsWith("#") && (s.Length == 7 || s.Length == 9)
			&& int.TryParse(s.Substring(1), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out argb))
			// Six digits carry no alpha: the colour is opaque.
			style = new ThemeColorValue(Color.FromArgb(s.Length == 7 ? argb | unchecked((int)0xFF000000) : argb));
		else if (Enum.TryParse(s, true, out known) && Enum.IsDefined(typeof(KnownColor), known))
			style = new ThemeColorValue(Color.FromKnownColor(known));
		return style != null;
	}
}

/// <summary>
/// A background of one solid colour.
/// </summary>
internal class ThemeColorValue : BackgroundStyle
{
	/// <summary>
	/// The colour.
	/// </summary>
	internal readonly Color Color;

	internal ThemeColorValue(Color color)
	{
		Color = color;
	}

	internal override Brush CreateBrush(Rectangle bounds)
	{
		return new SolidBrush(Color);
	}
}
