// Stand-in for the theming product's theme object, which is outside code that cannot be had.
// It holds the values of a theme under their backslash-separated paths, in a dictionary that its
// user fills, and answers the methods that the controls' ThemeAccessor finds by name.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Themes
{
	/// <summary>
	/// A theme: values under backslash-separated paths, such as "...\Styles\Normal\Font". A
	/// colour stored under a background path serves as a solid background brush.
	/// </summary>
	public class StandInTheme
	{
		/// <summary>
		/// The theme's values by path: Color, Font, Image, int, Padding, an enum value, or a brush
		/// string.
		/// </summary>
		public Dictionary<string, object> Values { get; } = new Dictionary<string, object>();

		/// <summary>
		/// Returns whether the theme holds a value under the path.
		/// </summary>
		public bool HasValue(string path)
		{
			return Values.ContainsKey(path);
		}

		/// <summary>
		/// Returns the colour under the path.
		/// </summary>
		public Color GetColor(string path)
		{
			return (Color)Values[path];
		}

		/// <summary>
		/// Returns the number under the path.
		/// </summary>
		public int GetInt(string path)
		{
			return (int)Values[path];
		}

		/// <summary>
		/// Returns the font under the path.
		/// </summary>
		public Font GetFont(string path)
		{
			return (Font)Values[path];
		}

		/// <summary>
		/// Returns the image under the path.
		/// </summary>
		public Image GetImage(string path)
		{
			return (Image)Values[path];
		}

		/// <summary>
		/// Returns the widths of the four sides under the path.
		/// </summary>
		public Padding GetThickness(string path)
		{
			return (Padding)Values[path];
		}

		/// <summary>
		/// Returns the name of the enum value under the path.
		/// </summary>
		public string GetEnumStr(string path)
		{
			return Values[path].ToString();
		}

		/// <summary>
		/// Returns the brush string under the path ("#AARRGGBB" for a colour), or null if the theme
		/// has none.
		/// </summary>
		public string GetBackgroundBrushStr(string path)
		{
			object value;
			if (!Values.TryGetValue(path, out value))
				return null;
			return value is Color ? "#" + ((Color)value).ToArgb().ToString("X8") : (string)value;
		}
	}
}
