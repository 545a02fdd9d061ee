using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.List
{
	/// <summary>
	/// Draws text-box borders, buttons and cell backgrounds with the visual styles of the system.
	/// Callers use it only while <see cref="IsThemeActive"/> is true; otherwise (always on Mono)
	/// they draw the classic way.
	/// </summary>
	internal class ThemeRenderer
	{
		private VisualStyleRenderer renderer;

		/// <summary>
		/// Gets whether visual styles are on for this application.
		/// </summary>
		internal static bool IsThemeActive
		{
			get { return VisualStyleRenderer.IsSupported && Application.RenderWithVisualStyles; }
		}

		internal static bool IsThemed
		{
			get { return IsThemeActive; }
		}

		internal static bool ci_
		{
			get { return IsThemeActive; }
		}

		/// <summary>
		/// Creates the renderer of a control, unless it has one.
		/// </summary>
		internal static void a(Control owner, ref ThemeRenderer r)
		{
			if (r == null)
				r = new ThemeRenderer();
		}

		/// <summary>
		/// Draws the border of a text box.
		/// </summary>
		internal void i(Graphics g, Rectangle r, bool enabled, bool focused)
		{
			VisualStyleElement element = !enabled ? VisualStyleElement.TextBox.TextEdit.Disabled
				: focused ? VisualStyleElement.TextBox.TextEdit.Focused : VisualStyleElement.TextBox.TextEdit.Normal;
			Renderer(element).DrawBackground(g, r);
		}

		/// <summary>
		/// Draws the drop-down button of a combo box.
		/// </summary>
		internal void d(Graphics g, Rectangle r, AppearanceState state)
		{
			VisualStyleElement element;
			switch (state)
			{
				case AppearanceState.b:
					element = VisualStyleElement.ComboBox.DropDownButton.Hot;
					break;
				case AppearanceState.c:
					element = VisualStyleElement.ComboBox.DropDownButton.Pressed;
					break;
				case AppearanceState.d:
					element = VisualStyleElement.ComboBox.DropDownButton.Disabled;
					break;
				default:
					element = VisualStyleElement.ComboBox.DropDownButton.Normal;
					break;
			}
			Renderer(element).DrawBackground(g, r);
		}

		/// <summary>
		/// Draws a push button.
		/// </summary>
		internal void c(Graphics g, Rectangle r, AppearanceState state)
		{
			VisualStyleElement element;
			switch (state)
			{
				case AppearanceState.b:
					element = VisualStyleElement.Button.PushButton.Hot;
					break;
				case AppearanceState.c:
					element = VisualStyleElement.Button.PushButton.Pressed;
					break;
				case AppearanceState.d:
					element = VisualStyleElement.Button.PushButton.Disabled;
					break;
				default:
					element = VisualStyleElement.Button.PushButton.Normal;
					break;
			}
			Renderer(element).DrawBackground(g, r);
		}

		/// <summary>
		/// Fills the background of a list item: normal, hot (selected) or pressed (focused).
		/// </summary>
		internal void FillBackground(Graphics g, Rectangle r, AppearanceState state)
		{
			VisualStyleElement element;
			switch (state)
			{
				case AppearanceState.Hot:
					element = VisualStyleElement.ListView.Item.Hot;
					break;
				case AppearanceState.Pressed:
					element = VisualStyleElement.ListView.Item.Selected;
					break;
				default:
					element = VisualStyleElement.ListView.Item.Normal;
					break;
			}
			Renderer(element).DrawBackground(g, r);
		}

		/// <summary>
		/// Gets a colour of the text box part, such as its border colour.
		/// </summary>
		internal Color j(ColorProperty property)
		{
			return Renderer(VisualStyleElement.TextBox.TextEdit.Normal).GetColor(property);
		}

		/// <summary>
		/// Releases the system renderer; the next drawing call makes a new one.
		/// </summary>
		internal void ew()
		{
			renderer = null;
		}

		private VisualStyleRenderer Renderer(VisualStyleElement element)
		{
			if (renderer == null)
				renderer = new VisualStyleRenderer(element);
			else
				renderer.SetParameters(element);
			return renderer;
		}
	}
}
