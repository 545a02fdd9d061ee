using System;

/// <summary>
/// Versions of the theme format.
/// </summary>
internal static class ThemeVersionInfo
{
	/// <summary>
	/// Version 0.0, taken by a theme that states no format version.
	/// </summary>
	internal static readonly Version v_0_0 = new Version(0, 0);
}
