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

		/// <summary>
		/// Creates the renderer of a control, unless it has one.
		/// </summary>
		internal static void EnsureRenderer(Control owner, ref ThemeRenderer r)
		{
			if (r == null)
				r = new ThemeRenderer();
		}

		/// <summary>
		/// Draws the border of a text box.
		/// </summary>
		internal void DrawTextBoxBorder(Graphics g, Rectangle r, bool enabled, bool focused)
		{
			VisualStyleElement element = !enabled ? VisualStyleElement.TextBox.TextEdit.Disabled
				: focused ? VisualStyleElement.TextBox.TextEdit.Focused : VisualStyleElement.TextBox.TextEdit.Normal;
			Renderer(element).DrawBackground(g, r);
		}

		/// <summary>
		/// Draws the drop-down button of a combo box.
		/// </summary>
		internal void DrawDropDownButton(Graphics g, Rectangle r, AppearanceState state)
		{
			DrawState(g, r, state, VisualStyleElement.ComboBox.DropDownButton.Normal, VisualStyleElement.ComboBox.DropDownButton.Hot,
				VisualStyleElement.ComboBox.DropDownButton.Pressed, VisualStyleElement.ComboBox.DropDownButton.Disabled);
		}

		/// <summary>
		/// Draws a push button.
		/// </summary>
		internal void DrawPushButton(Graphics g, Rectangle r, AppearanceState state)
		{
			DrawState(g, r, state, VisualStyleElement.Button.PushButton.Normal, VisualStyleElement.Button.PushButton.Hot,
				VisualStyleElement.Button.PushButton.Pressed, VisualStyleElement.Button.PushButton.Disabled);
		}

		/// <summary>
		/// Fills the background of a list item: normal, hot (selected) or pressed (focused).
		/// </summary>
		internal void FillBackground(Graphics g, Rectangle r, AppearanceState state)
		{
			DrawState(g, r, state, VisualStyleElement.ListView.Item.Normal, VisualStyleElement.ListView.Item.Hot,
				VisualStyleElement.ListView.Item.Selected, VisualStyleElement.ListView.Item.Normal);
		}

		// draws the part of the element that belongs to the state
		private void DrawState(Graphics g, Rectangle r, AppearanceState state, VisualStyleElement normal, VisualStyleElement hot, VisualStyleElement pressed, VisualStyleElement inactive)
		{
			VisualStyleElement element = state == AppearanceState.Hot ? hot
				: state == AppearanceState.Pressed ? pressed
				: state == AppearanceState.Inactive ? inactive : normal;
			Renderer(element).DrawBackground(g, r);
		}

		/// <summary>
		/// Gets a colour of the text box part, such as its border colour.
		/// </summary>
		internal Color GetTextBoxColor(ColorProperty property)
		{
			return Renderer(VisualStyleElement.TextBox.TextEdit.Normal).GetColor(property);
		}

		/// <summary>
		/// Releases the system renderer; the next drawing call makes a new one.
		/// </summary>
		internal void ReleaseRenderer()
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
