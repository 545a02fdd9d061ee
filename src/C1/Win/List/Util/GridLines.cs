using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.List.Localization;

namespace C1.Win.List.Util
{
	/// <summary>
	/// The style and color of the lines between rows or columns.
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class GridLines
	{
		/// <summary>
		/// Handles a change of the lines.
		/// </summary>
		public delegate void GridLinesChangedHandler(object sender, EventArgs e);

		private LineStyleEnum style = LineStyleEnum.Single;
		private Color color = SystemColors.ControlDark;
		private GridLinesChangedHandler changed;

		/// <summary>
		/// Creates single lines in the control's dark color.
		/// </summary>
		public GridLines()
		{
		}

		/// <summary>
		/// Creates lines with the style and color of <paramref name="copy"/> (not its handlers).
		/// </summary>
		public GridLines(GridLines copy)
		{
			style = copy.style;
			color = copy.color;
		}

		/// <summary>
		/// Occurs when the style or color changes.
		/// </summary>
		public event GridLinesChangedHandler Changed
		{
			add { changed += value; }
			remove { changed -= value; }
		}

		/// <summary>
		/// Occurs when the style or color changes (the same as <see cref="Changed"/>).
		/// </summary>
		public event GridLinesChangedHandler GridLinesChanged
		{
			add { changed += value; }
			remove { changed -= value; }
		}

		/// <summary>
		/// Gets or sets the style of the lines.
		/// </summary>
		[DefaultValue(LineStyleEnum.Single)]
		[C1Description("GridLines.Style", "The style of the lines.")]
		public LineStyleEnum Style
		{
			get { return style; }
			set
			{
				if (style != value)
				{
					style = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color of the lines.
		/// </summary>
		[C1Description("GridLines.Color", "The color of the lines.")]
		public Color Color
		{
			get { return color; }
			set
			{
				if (color != value)
				{
					color = value;
					OnChanged();
				}
			}
		}

		/// <summary>
		/// Gets the thickness of the lines in pixels: 0 for None, 1 for Single, 2 for Raised and
		/// Inset, 3 for Double.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Width
		{
			get
			{
				switch (style)
				{
					case LineStyleEnum.None:
						return 0;
					case LineStyleEnum.Raised:
					case LineStyleEnum.Inset:
						return 2;
					case LineStyleEnum.Double:
						return 3;
				}
				return 1;
			}
		}

		internal int Size
		{
			get { return Width; }
		}

		/// <summary>
		/// Draws a row divider on the last pixel rows of <paramref name="r"/>.
		/// </summary>
		public void Draw(Graphics g, Rectangle r)
		{
			DrawLines(g, r.Bottom - Width + 1, r.Left, r.Right, false);
		}

		/// <summary>
		/// Draws a column divider on the last pixel columns of <paramref name="r"/>, or on the first
		/// ones when <paramref name="rtl"/> is set.
		/// </summary>
		public void Draw(Graphics g, Rectangle r, bool rtl)
		{
			DrawLines(g, rtl ? r.Left : r.Right - Width + 1, r.Top, r.Bottom, true);
		}

		// draws the Width lines from pos on, each from..to long; a double line leaves its middle
		// free, raised and inset lines pair a light and a dark shade of the color
		private void DrawLines(Graphics g, int pos, int from, int to, bool vertical)
		{
			for (int i = 0; i < Width; i++)
			{
				Color c = color;
				if (style == LineStyleEnum.Double && i == 1)
					continue;
				if (style == LineStyleEnum.Raised)
					c = i == 0 ? ControlPaint.Light(color) : ControlPaint.Dark(color);
				else if (style == LineStyleEnum.Inset)
					c = i == 0 ? ControlPaint.Dark(color) : ControlPaint.Light(color);
				using (Pen pen = new Pen(c))
				{
					if (vertical)
						g.DrawLine(pen, pos + i, from, pos + i, to);
					else
						g.DrawLine(pen, from, pos + i, to, pos + i);
				}
			}
		}

		private void OnChanged()
		{
			if (changed != null)
				changed(this, EventArgs.Empty);
		}
	}
}
