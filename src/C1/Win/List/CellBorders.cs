using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;

using C1.Win.List.Styles;

namespace C1.Win.List
{
	/// <summary>
	/// The borders of the cells of a style: the type, the color and the width of each side. The
	/// values live in the style (a style without its own borders shows its parent's); a change
	/// gives the style borders of its own.
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class CellBorders
	{
		private readonly Style2 node;

		internal CellBorders(Style2 node)
		{
			this.node = node;
		}

		/// <summary>
		/// Occurs when a value of the borders changes.
		/// </summary>
		public event BordersChangedHandler BorderChanged;

		internal CellBorders Clone(Style2 node)
		{
			return new CellBorders(node);
		}

		/// <summary>
		/// Gets or sets how the borders are drawn.
		/// </summary>
		public BorderTypeEnum BorderType
		{
			get { return Current.Type; }
			set
			{
				if (Current.Type != value)
					Change(border => border.Type = value);
			}
		}

		/// <summary>
		/// Gets or sets the color of flat borders.
		/// </summary>
		public Color Color
		{
			get { return Current.Color; }
			set
			{
				if (Current.Color != value)
					Change(border => border.Color = value);
			}
		}

		/// <summary>
		/// Gets or sets the width of the left border in pixels.
		/// </summary>
		public int Left
		{
			get { return Current.Left; }
			set
			{
				if (Current.Left != value)
					Change(border => border.Left = value);
			}
		}

		/// <summary>
		/// Gets or sets the width of the top border in pixels.
		/// </summary>
		public int Top
		{
			get { return Current.Top; }
			set
			{
				if (Current.Top != value)
					Change(border => border.Top = value);
			}
		}

		/// <summary>
		/// Gets or sets the width of the right border in pixels.
		/// </summary>
		public int Right
		{
			get { return Current.Right; }
			set
			{
				if (Current.Right != value)
					Change(border => border.Right = value);
			}
		}

		/// <summary>
		/// Gets or sets the width of the bottom border in pixels.
		/// </summary>
		public int Bottom
		{
			get { return Current.Bottom; }
			set
			{
				if (Current.Bottom != value)
					Change(border => border.Bottom = value);
			}
		}

		/// <summary>
		/// Draws the borders inside <paramref name="r"/>.
		/// </summary>
		internal void Draw(Graphics g, Rectangle r)
		{
			Current._draw(g, r);
		}

		private CellBorder Current
		{
			get { return (CellBorder)node.GetAttribute(AttributeFlags.Border); }
		}

		// the style gets a changed copy, so the parent's borders stay as they are
		private void Change(Action<CellBorder> change)
		{
			CellBorder b = Current.Clone();
			change(b);
			node.SetAttribute(AttributeFlags.Border, b);
			if (BorderChanged != null)
				BorderChanged(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// The border value a style holds: type, color and the width of each side. A border of type
	/// None is neither drawn nor takes room.
	/// </summary>
	internal class CellBorder
	{
		internal BorderTypeEnum Type = BorderTypeEnum.None;
		internal Color Color = SystemColors.ControlDark;
		internal int Left = 1, Top = 1, Right = 1, Bottom = 1;

		internal CellBorder Clone()
		{
			return (CellBorder)MemberwiseClone();
		}

		/// <summary>
		/// Draws the border inside <paramref name="r"/>: flat sides in the color; raised sides light
		/// at the left and top, dark at the right and bottom.
		/// </summary>
		internal void _draw(Graphics g, Rectangle r)
		{
			if (Type == BorderTypeEnum.None || r.Width <= 0 || r.Height <= 0)
				return;
			using (Brush light = new SolidBrush(Type == BorderTypeEnum.Flat ? Color : SystemColors.ControlLightLight))
			using (Brush dark = new SolidBrush(Type == BorderTypeEnum.Flat ? Color : SystemColors.ControlDark))
			{
				g.FillRectangle(light, r.X, r.Y, Left, r.Height);
				g.FillRectangle(light, r.X, r.Y, r.Width, Top);
				g.FillRectangle(dark, r.Right - Right, r.Y, Right, r.Height);
				g.FillRectangle(dark, r.X, r.Bottom - Bottom, r.Width, Bottom);
			}
		}

		/// <summary>
		/// Returns the rectangle inside the border.
		/// </summary>
		internal Rectangle _adjustRect(Rectangle r)
		{
			Margins m = _getSize();
			return new Rectangle(r.X + m.Left, r.Y + m.Top, r.Width - m.Left - m.Right, r.Height - m.Top - m.Bottom);
		}

		/// <summary>
		/// Returns the room the border takes on each side.
		/// </summary>
		internal Margins _getSize()
		{
			if (Type == BorderTypeEnum.None)
				return new Margins(0, 0, 0, 0);
			return new Margins(Left, Right, Top, Bottom);
		}
	}
}
