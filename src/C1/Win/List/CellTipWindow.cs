using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.List.Styles;

namespace C1.Win.List
{
	/// <summary>
	/// The pop-up window that shows cell tips and scroll tips: a topmost window that does not take
	/// activation, sized to its text and painted with the style it is given.
	/// </summary>
	internal class CellTipWindow : PopupStyleControl
	{
		private string _text = string.Empty;
		private Style2 _style;

		/// <summary>
		/// Set while the list gives the tip the focus on purpose, so that the owner does not treat
		/// the focus change as the list being left.
		/// </summary>
		internal bool _takingFocus;

		internal CellTipWindow()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			Visible = false;
			// A control without a parent gets its window only when asked for it (Mono).
			CreateHandle();
		}

		/// <summary>
		/// Lays out a scroll tip on one line with its top-left corner at <paramref name="location"/>
		/// (screen coordinates).
		/// </summary>
		internal void LayoutScrollTip(string text, Point location, Style2 style, Size maxSize)
		{
			LayoutTip(text, location, style, maxSize, 0, false);
		}

		/// <summary>
		/// Lays out a tip at <paramref name="location"/> (screen coordinates): its top-left corner, or
		/// its top-right corner when <paramref name="rtl"/> is set. When the style wraps text, lines
		/// longer than <paramref name="wrapWidth"/> pixels are wrapped; the tip never grows past
		/// <paramref name="maxSize"/>.
		/// </summary>
		internal void LayoutTip(string text, Point location, Style2 style, Size maxSize, int wrapWidth, bool rtl)
		{
			_text = text ?? string.Empty;
			_style = style;

			Size size;
			using (Bitmap bmp = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bmp))
			{
				int width = style.MeasureText(g, _text);
				if (wrapWidth > 0 && width > wrapWidth && (bool)style.GetAttribute(AttributeFlags.Wrap))
					width = wrapWidth;
				width = Math.Min(width, maxSize.Width);
				size = new Size(width, Math.Min(style.MeasureIndentedText(g, width, _text), maxSize.Height));
			}

			ClientSize = size;
			Location = rtl ? new Point(location.X - Width, location.Y) : location;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (_style != null)
				_style.DrawText(e.Graphics, ClientRectangle, _text);
		}
	}
}
