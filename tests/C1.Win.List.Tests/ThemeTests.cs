/*
 * Sets theme values under style-path keys, applies them to a shown list's normal and selected
 * styles through ApplyThemeToStyle, and checks each one arrives.
 */
using System.Drawing;
using C1.Win.Themes;
using Xunit;

namespace C1.Win.List.Tests
{
	public class ThemeTests
	{
		[Fact]
		public void ThemeColoursAndFontReachTheListStyles()
		{
			const string normal = "C1TrueDBGrid\\Styles\\Normal\\", selected = "C1TrueDBGrid\\Styles\\Selected\\";
			var font = new Font(FontFamily.GenericSansSerif, 11);
			var theme = new StandInTheme();
			theme.Values[normal + "Background"] = Color.Navy;
			theme.Values[normal + "ForeColor"] = Color.Yellow;
			theme.Values[normal + "Font"] = font;
			// A hex string rather than a Color, so the test also covers conversion, expecting
			// Color.Orange's ARGB.
			theme.Values[selected + "Background"] = "#FFA500";
			var list = new C1List();
			using (new TestUi(list))
			{
				// Captured before applying, since the theme sets no selected ForeColor and it must
				// stay unchanged.
				Color selectedFore = list.SelectedStyle.ForeColor;
				var tu = new ThemeAccessor(theme);
				C1List.ApplyThemeToStyle(tu, list.Style, normal);
				C1List.ApplyThemeToStyle(tu, list.SelectedStyle, selected);
				// Compares ARGB because Color equality also compares names.
				Assert.Equal(Color.Navy.ToArgb(), list.Style.BackColor.ToArgb());
				Assert.Equal(Color.Yellow, list.Style.ForeColor);
				Assert.Equal(font, list.Style.Font);
				Assert.Equal(Color.Orange.ToArgb(), list.SelectedStyle.BackColor.ToArgb());
				Assert.Equal(selectedFore, list.SelectedStyle.ForeColor);
			}
		}
	}
}
