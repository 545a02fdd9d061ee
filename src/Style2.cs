using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

using C1.Win.List;
using C1.Win.List.Styles;

/// <summary>
/// Style provides a way to control the presentation of text and cells.
/// </summary>
internal class Style2
{
	internal StyleContext context;
	internal string name;
	internal Style2 parent;
	internal Hashtable attributes;
	internal AttributeFlags activeFlags;

	/// <summary>
	/// Makes a style with its own new context and a generated name.
	/// </summary>
	internal Style2()
	{
		context = new StyleContext();
		parent = null;
		attributes = new Hashtable();
		name = context.GenerateStyleName();
	}

	/// <summary>
	/// Used by Clone; it skips the name check, so the copy has no name.
	/// </summary>
	private Style2(StyleContext styleContext, Style2 p)
	{
		context = styleContext;
		parent = p;
		attributes = new Hashtable();
	}

	/// <summary>
	/// Creates a new style.
	/// </summary>
	/// <param name="styleContext">The style context.</param>
	/// <param name="name">The name of the new style.</param>
	/// <param name="p">The parent style.</param>
	internal Style2(StyleContext styleContext, string name, Style2 p)
	{
		// The parent must belong to the same context, so attribute lookups never cross contexts.
		if (styleContext == null)
			throw new ArgumentException("Invalid context");
		if (name == null || name.Length == 0)
			throw new ArgumentException("Invalid name");
		if (p != null && (object)p.Context != (object)styleContext)
			throw new ArgumentException("Invalid parent style");

		context = styleContext;
		parent = p;
		attributes = new Hashtable();
		this.name = name;
	}
	
	/// <summary>
	/// Gets the name of the style.
	/// </summary>
	internal string Name
	{
		get
		{
			return name;
		}
	}

	internal bool HasNamedAttribute(string name)
	{
		// Hands off to the context rename and returns its result.
		return context.RenameStyle(this, name);
	}

	/// <summary>
	/// Gets the parent style.
	/// </summary>
	internal Style2 GetParent()
	{
		return parent;
	}

	internal void SetParentInternal(Style2 p, bool raiseEvent)
	{
		// Setting the same parent again does nothing and raises no event.
		if ((object)p == (object)parent)
			return;

		// The base style is stored as a null parent, since lookups already fall back to it.
		if ((object)p == (object)context.GetBaseStyle())
			p = null;

		parent = p;
		if (raiseEvent)
			context.RaiseStyleChanged(this);
	}

	/// <summary>
	/// Sets the parent style.
	/// </summary>
	internal void AssignParent(Style2 p)
	{
		SetParentInternal(p, true);
	}

	/// <summary>
	/// Gets the context which the style belongs to.
	/// </summary>
	internal StyleContext Context
	{
		get
		{
			return context;
		}
	}

	/// <summary>
	/// Gets the overridden attribute flags.
	/// </summary>
	internal AttributeFlags ActiveFlags
	{
		get
		{
			return activeFlags;
		}
	}

	/// <summary>
	/// Creates a copy of the style that inherits from this style.
	/// </summary>
	internal Style2 Clone()
	{
		// The clone inherits from this style and starts with a copy of its own attribute table and
		// flags.
		Style2 newStyle = new Style2(context, this);
		newStyle.attributes = (Hashtable)attributes.Clone();
		newStyle.activeFlags = activeFlags;

		return newStyle;
	}

	internal object GetAttribute(AttributeFlags af)
	{
		// Lookup order is own value when its flag is set, then the parent chain, then the base
		// style table.
		if ((activeFlags & af) != 0)
		{
			return attributes[af];
		}
		if (parent != null)
			return parent.GetAttribute(af);
		return context.GetBaseStyle().attributes[af];
	}
	
	internal void SetAttribute(AttributeFlags af, Object value)
	{
		activeFlags |= af;

		// The first value added to the base style skips the type check, because no default exists
		// yet to compare against.
		if ((object)context.GetBaseStyle() == (object)this && !attributes.Contains(af))
		{ 
			attributes.Add(af, value); 
			context.RaiseStyleChanged(this);
			return;
		}

		Object defItem = context.GetBaseStyle().GetAttribute(af);
		// A value must be assignable to the default's type. A null value fails here when a default
		// exists.
		if (defItem != null && !defItem.GetType().IsAssignableFrom(value.GetType()))
			throw new System.ArgumentException("Incompatible attribute value for '" + af + "'");

		attributes[af] = value;
		context.RaiseStyleChanged(this);
	}

	internal void g(AttributeFlags af, Object value) { SetAttribute(af, value); }

	internal bool HasAttribute(AttributeFlags af)
	{
		return attributes.Contains(af);
	}
	
	internal void RemoveAttribute(AttributeFlags af)
	{
		// Clears both the flag and the stored value, so lookups go back to the parent.
		activeFlags = (activeFlags & (~af));
	    attributes.Remove(af);
		context.RaiseStyleChanged(this);
	}
	
	internal void ClearAttributes()
	{
		activeFlags = 0;
		attributes.Clear();
		context.RaiseStyleChanged(this);
	}

	/// <summary>
	/// Gets all attribute flags.
	/// </summary>
	internal ICollection GetAttributeKeys()
	{
		return attributes.Keys;
	}

	/// <summary>
	/// Paints the cell as the style has been set, filling the background when the style is opaque.
	/// </summary>
	/// <param name="g">A <see cref="Graphics"/> that represents the Graphics context.</param>
	/// <param name="r">A <see cref="Rectangle"/> that contains the bounds of the cell to be painted </param>
	/// <param name="text">A <b>string</b> that contains the text to be painted in the cell.</param> 
	internal void DrawWithBackground(Graphics g, Rectangle r, string text)
	{
		// Throws if the Opaque attribute resolves to null or to a value that is not a bool.
		if ((bool)GetAttribute(AttributeFlags.Opaque))
		{
			Brush brush = context.CreateBackgroundBrush(this, r);
            var sbr = brush as SolidBrush;
            if (sbr != null)
            {
                // A translucent solid brush is laid over the window colour, so what was drawn
                // before does not show through.
                if (sbr.Color.A != 255) g.FillRectangle(SystemBrushes.Window, r);
            }
            g.FillRectangle(brush, r);
		}
		
		// Content is drawn after any background.
		context.DrawCell(this, g, r, text);
	}

	/// <summary>
	/// Paints the given text with all cell parts.
	/// </summary>
	internal void DrawText(Graphics g, Rectangle r, string text)
	{
		DrawTextWithFlags(g, r, text, DrawCellFlags.All);
	}

	/// <summary>
	/// Paints the given image with all cell parts.
	/// </summary>
	internal void DrawImage(Graphics g, Rectangle r, Image image)
	{
		DrawImageWithFlags(g, r, image, DrawCellFlags.All);
	}

	/// <summary>
	/// Paints the given text with the specified cell parts.
	/// </summary>
	internal void DrawTextWithFlags(Graphics g, Rectangle r, string text, DrawCellFlags drawParts)
	{
		context.DrawCellText(this, g, r, text, drawParts);
	}

	/// <summary>
	/// Paints the given image with the specified cell parts.
	/// </summary>
	internal void DrawImageWithFlags(Graphics g, Rectangle r, Image img, DrawCellFlags drawParts)
	{
		context.DrawCellImage(this, g, r, img, drawParts);
	}

	/// <summary>
	/// Measures the given text and image cell contents with the current style settings.
	/// </summary>
	internal virtual int MeasureTextAndImage(Graphics g, string text, Image img)
	{
		return context.MeasureWidth(this, g, text, img);
	}

	/// <summary>
	/// Gets the preferred size for the given text cell contents with the current style settings.
	/// </summary>
	internal virtual SizeF MeasureTextSize(Graphics g, string text, SizeF size)
	{
		return context.MeasureTextSize(this, g, size, text, null);
	}

	/// <summary>
	/// Measures the given text cell contents with the current style settings.
	/// </summary>
	internal virtual int MeasureText(Graphics g, string text)
	{
		return context.MeasureWidth(this, g, text, null);
	}

	/// <summary>
	/// Measures the given image cell contents with the current style settings.
	/// </summary>
	internal virtual int MeasureImage(Graphics g, Image img)
	{
		return context.MeasureWidth(this, g, null, img);
	}

	/// <summary>
	/// Measures the given text and image cell contents for the given extent.
	/// </summary>
	internal virtual int MeasureIndentedTextAndImage(Graphics g, int height, string text, Image img)
	{
		return context.MeasureHeight(this, g, height, text, img);
	}

	/// <summary>
	/// Measures the given text cell contents for the given extent.
	/// </summary>
	internal virtual int MeasureIndentedText(Graphics g, int height, string text)
	{
		return context.MeasureHeight(this, g, height, text, null);
	}

	/// <summary>
	/// Measures the given image cell contents for the given extent.
	/// </summary>
	internal virtual int MeasureIndentedImage(Graphics g, int height, Image img)
	{
		return context.MeasureHeight(this, g, height, null, img);
	}

	/// <param name="paintRect">A <see cref="Rectangle"/> that contains the bounds of the cell to be painted. </param>
	internal System.Drawing.Rectangle GetPaddedRectangle(System.Drawing.Rectangle paintRect)
	{
		return context.GetInnerRectangle(this, paintRect);
	}

	internal System.Drawing.Rectangle GetInsetRectangle(System.Drawing.Rectangle paintRect, bool stringFormatApplied)
	{
		return context.ApplyInsets(this, paintRect, stringFormatApplied);
	}

	/// <param name="g">A <see cref="Graphics"/> that represents the Graphics context.</param>
	/// <param name="paintRect">A <see cref="Rectangle"/> that contains the bounds of the cell to be painted. </param>
	internal System.Drawing.Rectangle GetBoundsFor(Graphics g, System.Drawing.Rectangle paintRect)
	{
		return context.GetInnerRectangleWithGraphics(this, g, paintRect);
	}

	/// <summary>
	/// Returns a friendly description of the object.
	/// </summary>
	/// <returns>A <see cref="System.String"/> containing the name of the style. </returns>
	public override string ToString()
	{
		return "{Style: " + this.Name + "}";
	}

	/// <summary>
	/// Returns a style's information in a readable format.
	/// </summary>
	/// <remarks> Used mainly for debugging purposes.</remarks>
	internal void DumpToConsole()
	{
		ICollection coll;
		IEnumerator e;

		Console.WriteLine("Style: {0}", this.Name);
		Style2 parentStyle = this.GetParent();
		if(parentStyle != null)
			Console.WriteLine(" (inherits from {0})", parentStyle.Name);
		Console.WriteLine("Contains Attributes:");

		coll = this.GetAttributeKeys();
		e = coll.GetEnumerator();

		while (e.MoveNext())
		{
			AttributeFlags af = (AttributeFlags) e.Current;
			// Fails if a stored value is null.
			Console.WriteLine(" {0} {1}", af, attributes[af].ToString());
		}
	}
}
