// Stand-in for the theming product's control interface, which is outside code that cannot be
// had: a control that implements it takes themes through ThemeChanged.
namespace C1.Win.Themes
{
	/// <summary>
	/// A control that the theming product can theme.
	/// </summary>
	public interface IC1ThemeControl
	{
		/// <summary>
		/// Applies a theme object to the control, or removes the theme when it is null.
		/// </summary>
		void ThemeChanged(object theme);
	}
}

// The combo imports this namespace of the theming product but uses no type from it.
namespace C1.Win.Themes.Shared
{
	internal static class NamespaceAnchor { }
}
