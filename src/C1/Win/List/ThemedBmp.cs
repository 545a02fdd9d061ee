using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace C1.Win.List
{
	/// <summary>
	/// Draws the images that follow the system's visual styles.
	/// </summary>
	internal static class ThemedBmp
	{
		/// <summary>
		/// Draws a size box as a themed push button, pressed or not.
		/// </summary>
		internal static void DrawSizeBox(Graphics g, Rectangle r, bool pressed)
		{
			VisualStyleElement element = pressed ? VisualStyleElement.Button.PushButton.Pressed : VisualStyleElement.Button.PushButton.Normal;
			new VisualStyleRenderer(element).DrawBackground(g, r);
		}
	}
}
