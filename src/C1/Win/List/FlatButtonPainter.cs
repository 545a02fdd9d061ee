using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.List
{
	/// <summary>
	/// Draws the drop-down button of the combo without visual styles.
	/// </summary>
	internal static class FlatButtonPainter
	{
		/// <summary>
		/// Draws the button: Standard and System as a classic 3D combo button; Flat as a plain box in
		/// the scheme's colours; Popup the same, but raised under the mouse and sunken when pushed.
		/// </summary>
		internal static void DrawButton(Graphics g, FlatModeEnum mode, Rectangle r, ButtonStateEnum state, ColorScheme cs)
		{
			bool inactive = (state & ButtonStateEnum.Inactive) != 0;
			bool pushed = (state & ButtonStateEnum.Pushed) != 0;
			bool hover = (state & ButtonStateEnum.Hover) != 0;

			if (mode != FlatModeEnum.Flat && mode != FlatModeEnum.Popup)
			{
				ControlPaint.DrawComboButton(g, r, inactive ? ButtonState.Inactive : pushed ? ButtonState.Pushed : ButtonState.Normal);
				return;
			}

			Color back = pushed ? ControlPaint.Dark(cs.BackColor) : hover ? ControlPaint.Light(cs.BackColor) : cs.BackColor;
			using (Brush brush = new SolidBrush(back))
				g.FillRectangle(brush, r);

			if (mode == FlatModeEnum.Popup && (hover || pushed))
				ControlPaint.DrawBorder3D(g, r, pushed ? Border3DStyle.SunkenOuter : Border3DStyle.RaisedInner);
			else
				ControlPaint.DrawBorder(g, r, cs.BorderColor, ButtonBorderStyle.Solid);

			// A downward triangle, as wide as a third of the button, in the middle.
			int w = Math.Max(3, r.Width / 3) | 1;
			int x = r.Left + (r.Width - w) / 2 + (pushed ? 1 : 0);
			int y = r.Top + (r.Height - w / 2) / 2 + (pushed ? 1 : 0);
			Point[] arrow = { new Point(x, y), new Point(x + w, y), new Point(x + w / 2, y + w / 2 + 1) };
			using (Brush brush = new SolidBrush(inactive ? SystemColors.GrayText : cs.ForeColor))
				g.FillPolygon(brush, arrow);
		}
	}
}
