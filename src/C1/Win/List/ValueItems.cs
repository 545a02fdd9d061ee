using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.List.Localization;

namespace C1.Win.List
{
	/// <summary>
	/// A stored value of a column and what is shown for it (a text or an image).
	/// </summary>
	public class ValueItem
	{
		private string value = string.Empty;
		private object displayValue = string.Empty;

		/// <summary>
		/// Creates an empty value item.
		/// </summary>
		public ValueItem()
		{
		}

		/// <summary>
		/// Creates a value item that shows <paramref name="displayValue"/> for <paramref name="value"/>.
		/// </summary>
		public ValueItem(string value, object displayValue)
		{
			Value = value;
			DisplayValue = displayValue;
		}

		/// <summary>
		/// Gets or sets the stored value, as text.
		/// </summary>
		public string Value
		{
			get { return value; }
			set { this.value = value == null ? string.Empty : value; }
		}

		/// <summary>
		/// Gets or sets what is shown for the value: a string or an <see cref="Image"/>.
		/// </summary>
		public object DisplayValue
		{
			get { return displayValue; }
			set { displayValue = value == null ? string.Empty : value; }
		}
	}

	/// <summary>
	/// The value translation of a column: the stored values with what is shown for them, and how
	/// the cells present them (text, check box or radio buttons).
	/// </summary>
	[TypeConverter(typeof(GenericTypeConverter))]
	public class ValueItems
	{
		// side of a check box or radio button glyph, and the gaps around a radio caption
		private const int GlyphSize = 13;
		private const int CaptionGap = 2;
		private const int ItemGap = 6;

		private readonly C1DataColumn column;
		private readonly List<ValueItem> values = new List<ValueItem>();
		private PresentationEnum presentation = PresentationEnum.None;
		private bool translate;
		private bool cycleOnClick;
		private bool annotatePicture;

		internal ValueItems(C1DataColumn column)
		{
			this.column = column;
		}

		/// <summary>
		/// Gets or sets how the cells present the values.
		/// </summary>
		[DefaultValue(PresentationEnum.None)]
		[C1Description("ValueItems.Presentation", "How the cells present the values.")]
		public PresentationEnum Presentation
		{
			get { return presentation; }
			set
			{
				presentation = value;
				column.Changed();
			}
		}

		/// <summary>
		/// Gets or sets whether the cells show the display values instead of the stored ones.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("ValueItems.Translate", "Whether the cells show the display values instead of the stored ones.")]
		public bool Translate
		{
			get { return translate; }
			set
			{
				translate = value;
				column.Changed();
			}
		}

		/// <summary>
		/// Gets or sets whether a click in a cell moves it to the next value.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("ValueItems.CycleOnClick", "Whether a click in a cell moves it to the next value.")]
		public bool CycleOnClick
		{
			get { return cycleOnClick; }
			set { cycleOnClick = value; }
		}

		/// <summary>
		/// Gets or sets whether a translated image is shown with the cell text.
		/// </summary>
		[DefaultValue(false)]
		[C1Description("ValueItems.AnnotatePicture", "Whether a translated image is shown with the cell text.")]
		public bool AnnotatePicture
		{
			get { return annotatePicture; }
			set
			{
				annotatePicture = value;
				column.Changed();
			}
		}

		/// <summary>
		/// Gets the value items.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public List<ValueItem> Values
		{
			get { return values; }
		}

		/// <summary>
		/// Returns the display text of a value, or the value itself when no item shows a text for it.
		/// </summary>
		public object Translation(object value)
		{
			ValueItem vi = FindItem(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
			if (vi != null && vi.DisplayValue is string)
				return vi.DisplayValue;
			return value;
		}

		/// <summary>
		/// Returns the stored value shown as <paramref name="display"/>, or the text itself when no
		/// item shows it.
		/// </summary>
		internal string GetStoredValue(string display)
		{
			foreach (ValueItem vi in values)
			{
				if (!(vi.DisplayValue is Image) && Convert.ToString(vi.DisplayValue, System.Globalization.CultureInfo.InvariantCulture) == display)
					return vi.Value;
			}
			return display;
		}

		/// <summary>
		/// Returns the item of a stored value, or null.
		/// </summary>
		internal ValueItem FindItem(string value)
		{
			foreach (ValueItem vi in values)
			{
				if (vi.Value == value)
					return vi;
			}
			return null;
		}

		/// <summary>
		/// Returns the item after the one of <paramref name="value"/>, wrapping to the first; the
		/// first item when no item holds the value.
		/// </summary>
		internal ValueItem GetNextItem(string value)
		{
			if (values.Count == 0)
				return null;
			return values[(values.IndexOf(FindItem(value)) + 1) % values.Count];
		}

		/// <summary>
		/// Tells whether <paramref name="pt"/> is on the check box of a cell.
		/// </summary>
		internal bool IsOnCheckBox(Point pt, Rectangle cell, Graphics g, Style style)
		{
			return GetGlyphRect(style.GetInnerBounds(cell), style).Contains(pt);
		}

		/// <summary>
		/// Returns the item whose radio button or caption is at (x, y) in a cell, or null.
		/// </summary>
		internal ValueItem GetRadioItemAt(int x, int y, Rectangle cell, Graphics g, Style style)
		{
			Rectangle inner = style.GetInnerBounds(cell);
			Rectangle glyph = GetGlyphRect(inner, style);
			foreach (ValueItem vi in values)
			{
				int width = GlyphSize + CaptionGap + MeasureCaption(g, vi, style);
				if (new Rectangle(glyph.X, inner.Y, width, inner.Height).Contains(x, y))
					return vi;
				glyph.X += width + ItemGap;
			}
			return null;
		}

		/// <summary>
		/// Paints a cell of the column (inside its borders): background, then the check box, the
		/// radio buttons, or the translated text or image.
		/// </summary>
		internal void PaintCell(Graphics g, string text, Rectangle r, Style style)
		{
			ValueItem vi = FindItem(text);
			if (presentation == PresentationEnum.CheckBox)
			{
				style.DrawPlainText(g, r, "");
				string shown = vi != null ? Convert.ToString(vi.DisplayValue, System.Globalization.CultureInfo.InvariantCulture) : text;
				ControlPaint.DrawCheckBox(g, GetGlyphRect(r, style), IsChecked(shown) ? ButtonState.Checked : ButtonState.Normal);
				return;
			}
			if (presentation == PresentationEnum.RadioButton)
			{
				style.DrawPlainText(g, r, "");
				DrawRadioButtons(g, text, r, style);
				return;
			}
			if (vi != null && vi.DisplayValue is Image)
			{
				style.ForegroundImage = (Image)vi.DisplayValue;
				if (!annotatePicture)
				{
					text = "";
					style.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.PictureOnly;
				}
			}
			style.DrawPlainText(g, r, text);
		}

		/// <summary>
		/// Draws the radio buttons of the items in a cell rectangle, the one of <paramref name="value"/> checked (printing).
		/// </summary>
		internal void PrintRadioButtons(Graphics g, string value, Rectangle r, Style style)
		{
			DrawRadioButtons(g, value, style.GetInnerBounds(r), style);
		}

		private void DrawRadioButtons(Graphics g, string value, Rectangle inner, Style style)
		{
			Rectangle glyph = GetGlyphRect(inner, style);
			using (Brush brush = new SolidBrush(style.ForeColor))
			using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
			{
				sf.LineAlignment = StringAlignment.Center;
				foreach (ValueItem vi in values)
				{
					ControlPaint.DrawRadioButton(g, glyph, vi.Value == value ? ButtonState.Checked : ButtonState.Normal);
					int width = MeasureCaption(g, vi, style);
					Rectangle caption = new Rectangle(glyph.Right + CaptionGap, glyph.Y, width, glyph.Height);
					if (vi.DisplayValue is Image)
						g.DrawImage((Image)vi.DisplayValue, caption.X, glyph.Y + (glyph.Height - ((Image)vi.DisplayValue).Height) / 2);
					else
						g.DrawString(Convert.ToString(vi.DisplayValue, System.Globalization.CultureInfo.InvariantCulture), style.Font, brush, caption, sf);
					glyph.X = caption.Right + ItemGap;
				}
			}
		}

		// width of what a radio button shows beside its glyph
		private static int MeasureCaption(Graphics g, ValueItem vi, Style style)
		{
			if (vi.DisplayValue is Image)
				return ((Image)vi.DisplayValue).Width;
			return (int)Math.Ceiling(g.MeasureString(Convert.ToString(vi.DisplayValue, System.Globalization.CultureInfo.InvariantCulture), style.Font).Width);
		}

		// the first glyph of a cell, placed by the style's alignment
		private static Rectangle GetGlyphRect(Rectangle inner, Style style)
		{
			Rectangle box = new Rectangle(inner.X, inner.Y, GlyphSize, GlyphSize);
			switch (style.HorizontalAlignment)
			{
				case AlignHorzEnum.Center:
					box.X += (inner.Width - GlyphSize) / 2;
					break;
				case AlignHorzEnum.Far:
					box.X = inner.Right - GlyphSize;
					break;
			}
			switch (style.VerticalAlignment)
			{
				case AlignVertEnum.Center:
					box.Y += (inner.Height - GlyphSize) / 2;
					break;
				case AlignVertEnum.Bottom:
					box.Y = inner.Bottom - GlyphSize;
					break;
			}
			return box;
		}

		// "false", "0", "no" and "" in any case are unchecked; anything else is checked
		private static bool IsChecked(string text)
		{
			switch (text.ToLowerInvariant())
			{
				case "false":
				case "0":
				case "no":
				case "":
					return false;
			}
			return true;
		}
	}
}
