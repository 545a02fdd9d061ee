/*
 * Keeps a table of named Style2 objects plus an unlisted base style, and uses style attributes to
 * paint and measure list cells with GDI+. Adding, cloning, renaming and removing styles all go
 * through the shared StyleTable, and table-wide changes raise StyleUpdated. Drawing runs frame
 * first (background brush, margins, border), then content (background image, foreground image,
 * text), with LayoutImageAndText splitting the space through AlignRange. Every text draw or
 * measure first calls ApplyTextFormat, which rewrites the single static TextFormat, so that call
 * must come right before the DrawString or MeasureString that reads it.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using C1.Win.List;
using Styles = C1.Win.List.Styles;

/// <summary>
/// Owns the style registry for one list and the drawing and measuring code driven by style
/// attributes; subclasses may override the virtual drawing, measuring and default-setting members.
/// </summary>
internal class StyleContext
{
	/// <summary>
	/// Root of the attribute defaults; it is built outside StyleTable, so it is not counted by
	/// GetStyleCount and survives ClearStyles.
	/// </summary>
	internal Style2 BaseStyle;
	/// <summary>
	/// Maps each style name to its Style2; names are unique because Hashtable.Add throws on a
	/// duplicate key.
	/// </summary>
	internal Hashtable StyleTable;

	/// <summary>
	/// Instantiate a new StyleContext
	/// </summary>
	internal StyleContext()
	{
		// The table must exist before InitializeDefaults runs, because an override may register
		// styles.
		StyleTable = new Hashtable();
		// The base style is created with no parent and is never added to StyleTable.
		BaseStyle = new Style2(this, "Base", null);
		// This is a virtual call from the constructor, so an override runs before any subclass
		// constructor body has set that subclass's fields.
		InitializeDefaults();
	}

	/// <summary>
	/// Initialize the base style attributes
	/// </summary>
	internal virtual void InitializeDefaults()
	{
		// Each Add throws if the key already exists, so these defaults can be loaded only once per
		// base style.
		BaseStyle.attributes.Add(Styles.AttributeFlags.BackColor, SystemBrushes.Window);
		BaseStyle.attributes.Add(Styles.AttributeFlags.ForeColor, SystemBrushes.WindowText);
		BaseStyle.attributes.Add(Styles.AttributeFlags.Opaque, true);
		BaseStyle.attributes.Add(Styles.AttributeFlags.Font, System.Windows.Forms.Control.DefaultFont);
		BaseStyle.attributes.Add(Styles.AttributeFlags.Trimming, StringTrimming.Character);
		BaseStyle.attributes.Add(Styles.AttributeFlags.Wrap, false);
		BaseStyle.attributes.Add(Styles.AttributeFlags.Margins, new Margins(0, 0, 0, 0));
		BaseStyle.attributes.Add(Styles.AttributeFlags.Padding, new Margins(0, 0, 0, 0));
		BaseStyle.attributes.Add(Styles.AttributeFlags.Border, new CellBorder());
		BaseStyle.attributes.Add(Styles.AttributeFlags.AlignHorz, AlignHorzEnum.General);
		BaseStyle.attributes.Add(Styles.AttributeFlags.AlignVert, AlignVertEnum.Top);
		BaseStyle.attributes.Add(Styles.AttributeFlags.AlignImage, Styles.AlignImageEnum.Stretch);
		BaseStyle.attributes.Add(Styles.AttributeFlags.Spacing, 2);
		BaseStyle.attributes.Add(Styles.AttributeFlags.BackgroundImage, null);
		BaseStyle.attributes.Add(Styles.AttributeFlags.ForegroundImage, null);
		BaseStyle.attributes.Add(Styles.AttributeFlags.ForegroundImagePos, ForeGroundPicturePositionEnum.LeftOfText);
		BaseStyle.attributes.Add(Styles.AttributeFlags.Locked, false);
		// One shared ArrayList instance is the default list of cell conditions.
		BaseStyle.attributes.Add(Styles.AttributeFlags.CellCondition, new ArrayList());
		BaseStyle.attributes.Add(Styles.AttributeFlags.BackColor2, SystemBrushes.Window);
		BaseStyle.attributes.Add(Styles.AttributeFlags.GammaCorrection, false);
		BaseStyle.attributes.Add(Styles.AttributeFlags.GradientMode, GradientModeEnum.None);
		// 255 is a fully opaque alpha; CreateBackgroundBrush rebuilds the back brush whenever the
		// color's alpha differs from this value.
		BaseStyle.attributes.Add(Styles.AttributeFlags.Alpha, 255);
		BaseStyle.attributes.Add(Styles.AttributeFlags.RTL, false);
	}

	/// <summary>
	/// Listeners get the context as sender; removal and clearing pass a null style to mean the
	/// whole table changed.
	/// </summary>
	internal event StyleChangedHandler2 StyleUpdated;
	internal virtual void OnStyleChanged(StyleEventArgs e)
	{
		// The null check skips raising when no handler is attached.
		if (this.StyleUpdated != null)
		{
			StyleUpdated(this, e);
		}
	}

	/// <summary>
	/// Wraps the style (possibly null) in event arguments and routes it through the overridable
	/// OnStyleChanged.
	/// </summary>
	internal virtual void RaiseStyleChanged(Style2 s)
	{
		StyleEventArgs e = new StyleEventArgs(s);
		OnStyleChanged(e);
	}

	//////////////////////////////////////////////
	//////////////////////////////////////////////
	// styles ////////////////////////////////////
	internal Style2 AddStyle(string name, Style2 parent)
	{
		// A null, empty or whitespace-only name gets a fresh generated name such as "Style1", so
		// anonymous styles never collide with an existing entry.
		if (name == null || name.Trim().Length == 0)
		{
			name = GenerateStyleName();
		}
		else if (HasStyle(name))
		{
			// Only explicit names are checked; a duplicate throws before any Style2 is built, so
			// the table is left unchanged.
			throw new Exception(C1.Win.List.Localization.Strings.DuplicateNameDetected);
		}
		// The new style is tied to this context and to the given parent, which may be null.
		Style2 s = new Style2(this, name, parent);
		StyleTable.Add(name, s);
		return s;
	}
	/// <summary>
	/// Registers a new style, then copies the attribute table and active flags of copyStyle into
	/// it. Hashtable.Clone is shallow, so reference values such as the border or the condition list
	/// stay shared with the source.
	/// </summary>
	internal Style2 CloneStyle(string name, Style2 copyStyle, Style2 parent)
	{
		Style2 s = AddStyle(name, parent);
		s.attributes = (System.Collections.Hashtable)copyStyle.attributes.Clone();
		s.activeFlags = copyStyle.activeFlags;
		return s;
	}
	/// <summary>
	/// The parent is looked up by name and created under "Normal" if it is missing; an empty parent
	/// name throws from GetOrCreateStyle.
	/// </summary>
	internal Style2 AddStyleWithParentName(string name, string parent)
	{
		return this.AddStyle(name, GetOrCreateStyle(parent));
	}
	internal Style2 CreateStyle(string name)
	{
		return this.AddStyle(name, null);
	}
	/// <summary>
	/// Adopts an externally built style into this context under its current name; Hashtable.Add
	/// throws if that name is already taken or is null.
	/// </summary>
	internal void RegisterStyle(Style2 s)
	{
		s.context = this;
		StyleTable.Add(s.name, s);
	}

	/// <summary>
	/// Passing a null name makes AddStyle pick the first free "StyleN" name.
	/// </summary>
	internal Style2 CreateAnonymousStyle()
	{
		return this.AddStyle(null, null);
	}

	/// <summary>
	/// A name that is not present is first created by GetOrCreateStyle and then removed again.
	/// </summary>
	internal void RemoveStyleByName(string name)
	{
		this.RemoveStyle(this.GetOrCreateStyle(name));
	}
	/// <summary>
	/// Children of the removed style are re-pointed to its own parent, so the inheritance chain
	/// skips the removed style instead of keeping a reference to it.
	/// </summary>
	internal void RemoveStyle(Style2 theStyle)
	{
		Style2 parent = theStyle.GetParent();
		foreach (Style2 s in this.GetStyles())
		{
			if ((object)s.GetParent() == (object)theStyle)
			{
				s.AssignParent(parent);
			}
		}
		// Removal is keyed by the current name, so a style renamed outside RenameStyle may not be
		// found here.
		StyleTable.Remove(theStyle.Name);
		this.RaiseStyleChanged(null);
	}
	internal void ClearStyles()
	{
		// Only the named styles are dropped; BaseStyle and its defaults stay.
		StyleTable.Clear();
		this.RaiseStyleChanged(null);
	}

	/// <summary>
	/// Returns false without changing anything when another style already owns newid. Renaming a
	/// style to its own name succeeds, since the lookup finds theStyle itself.
	/// </summary>
	internal bool RenameStyle(Style2 theStyle, string newid)
	{
		// The Hashtable indexer returns null for a missing key, which is the free-name case.
		Style2 s = (Style2)StyleTable[newid];
		if (s != null && (object)s != (object)theStyle)
		{
			return false;
		}
		else
		{
			// remove theStyle from the Hashtable, otherwise it'll leave 
			// a copy under the old id.
			StyleTable.Remove(theStyle.Name);
			// The name field is changed between Remove and Add so the entry is keyed by the new
			// name.
			theStyle.name = newid;
			StyleTable.Add(newid, theStyle);
			return true;
		}
	}

	/// <summary>
	/// The count leaves out BaseStyle, which is not stored in the table.
	/// </summary>
	internal int GetStyleCount()
	{
		return StyleTable.Count;
	}

	internal Style2 GetBaseStyle()
	{
		return BaseStyle;
	}

	/// <summary>
	/// Returns the named style, creating it on first use. "Normal" is created with no parent; any
	/// other missing name is created as a child of "Normal", which is itself created first if
	/// needed, so the recursion goes at most one level deep.
	/// </summary>
	internal Style2 GetOrCreateStyle(string name)
	{
		// A null or empty name throws ArgumentNullException; a whitespace-only name is accepted as
		// a real key.
		if (name == null || name.Length <= 0)
		{
			throw new ArgumentNullException();
		}

		if (StyleTable[name] == null)
		{
			if (name == "Normal")
			{
				Style2 rslt = new Style2(this, "Normal", null);
				StyleTable.Add("Normal", rslt);
				return rslt;
			}
			else
			{
				Style2 n = this.GetOrCreateStyle("Normal");
				Style2 s = new Style2(this, name, n);
				StyleTable.Add(name, s);
				return s;
			}
		}

		return (Style2)StyleTable[name];
	}
	internal bool HasStyle(string name)
	{
		return StyleTable.Contains(name);
	}

	/// <summary>
	/// A live view of the table's values; adding or removing styles while enumerating it makes the
	/// enumerator throw.
	/// </summary>
	internal ICollection GetStyles()
	{
		return StyleTable.Values;
	}

	// gradient logic
	private LinearGradientMode _getLinearGradientMode(GradientModeEnum gm)
	{
		// Horizontal is the fallback, so GradientModeEnum.Horizontal, None and any unlisted value
		// all map to a horizontal gradient.
		LinearGradientMode mode = LinearGradientMode.Horizontal;
		switch (gm)
		{
			case GradientModeEnum.BackwardDiagonal:
				mode = LinearGradientMode.BackwardDiagonal;
				break;
			case GradientModeEnum.ForwardDiagonal:
				mode = LinearGradientMode.ForwardDiagonal;
				break;
			case GradientModeEnum.Vertical:
				mode = LinearGradientMode.Vertical;
				break;
		}
		return mode;
	}

	/// <summary>
	/// Builds the fill brush for a cell. The BackColor brush is read as a SolidBrush and its alpha
	/// replaced by the Alpha attribute; for example, alpha 128 on a white brush gives
	/// ARGB(128,255,255,255). When GradientMode is not None, a linear gradient from BackColor to
	/// BackColor2 spans rectBuf, both colors carrying the same alpha.
	/// </summary>
	internal Brush CreateBackgroundBrush(Style2 w, Rectangle rectBuf)
	{
		// Gradient brush does not support empty rectangles
		if (rectBuf.Width < 1 || rectBuf.Height < 1)
			return SystemBrushes.Control;

		Brush backBrush = (Brush)w.GetAttribute(C1.Win.List.Styles.AttributeFlags.BackColor);
		// apply alpha
		int alpha = (int)w.GetAttribute(Styles.AttributeFlags.Alpha);
		// A new brush is made only when the alpha differs, so the attribute's brush itself is
		// never modified.
		if (((SolidBrush)backBrush).Color.A != alpha)
		{
			backBrush = new SolidBrush(Color.FromArgb(alpha, ((SolidBrush)backBrush).Color));
		}
		// set gradient colors
		GradientModeEnum gradientMode = (GradientModeEnum)w.GetAttribute(Styles.AttributeFlags.GradientMode);
		if (gradientMode != GradientModeEnum.None)
		{
			SolidBrush gr = (SolidBrush)w.GetAttribute(C1.Win.List.Styles.AttributeFlags.BackColor2);
			if (gr.Color.A != alpha)
			{
				gr = new SolidBrush(Color.FromArgb(alpha, gr.Color));
			}
			LinearGradientBrush b;
			b = new LinearGradientBrush(rectBuf, ((SolidBrush)backBrush).Color, gr.Color, _getLinearGradientMode(gradientMode));
			// Gamma correction comes from the style, so the same colors may blend differently
			// between styles.
			b.GammaCorrection = (bool)w.GetAttribute(Styles.AttributeFlags.GammaCorrection);

			return (Brush)b;
		}

		return backBrush;
	}

	/// <summary>
	/// Fills the background when the Background flag is set and the style is Opaque, then removes
	/// margins and the border from rect and returns the remaining area for content. The border is
	/// always subtracted, even when the Border flag is clear, so content lands in the same place
	/// whether or not the border was painted.
	/// </summary>
	internal Rectangle DrawCellFrame(Style2 style, Graphics g, Rectangle rect, Styles.DrawCellFlags part)
	{
		if ((part & Styles.DrawCellFlags.Background) != 0 && (bool)style.GetAttribute(C1.Win.List.Styles.AttributeFlags.Opaque))
		{
			Brush backBrush = CreateBackgroundBrush(style, rect);
			g.FillRectangle(backBrush, rect);
		}

		// The margins read here come from BaseStyle, not from the style passed in.
		Margins margins = (Margins)BaseStyle.GetAttribute(Styles.AttributeFlags.Margins);
		rect = ApplyMargins(rect, margins);

		CellBorder border = (CellBorder)style.GetAttribute(Styles.AttributeFlags.Border);
		if ((part & Styles.DrawCellFlags.Border) != 0)
		{
			border._draw(g, rect);
		}
		// The adjustment is applied whether or not the border was drawn.
		rect = border._adjustRect(rect);

		return rect;
	}

	/// <summary>
	/// Draws content only: no background fill and no border.
	/// </summary>
	internal virtual void DrawCell(Style2 s, Graphics g, Rectangle r, string str)
	{
		DrawContent(s, g, r, str);
	}

	// Drawing
	internal virtual void DrawCellText(Style2 s, Graphics g, Rectangle r, string str, Styles.DrawCellFlags part)
	{
		// The frame step both paints and shrinks r, so content is laid out inside the border.
		r = this.DrawCellFrame(s, g, r, part);
		if ((part & Styles.DrawCellFlags.Content) != 0)
		{
			this.DrawContent(s, g, r, str);
		}
	}
	// image version
	internal virtual void DrawCellImage(Style2 s, Graphics g, Rectangle r, Image img, Styles.DrawCellFlags part)
	{
		r = this.DrawCellFrame(s, g, r, part);
		if ((part & Styles.DrawCellFlags.Content) != 0)
		{
			// A null string is passed, so DrawContentWithImage draws the image alone.
			this.DrawContentWithImage(s, g, r, null, img);
		}
	}

	/// <summary>
	/// Draws a background or foreground image for a rectangle using the alignment
	/// and logic defined in the parent style
	/// </summary>
	internal virtual void DrawAlignedImage(Style2 parent, Graphics g, Rectangle r, Image img)
	{
		// Scale, tile, stretch, etc.
		Styles.AlignImageEnum alignImage = (Styles.AlignImageEnum)parent.GetAttribute(Styles.AttributeFlags.AlignImage);
		// Stretch scales the image to r; Tile repeats it from the brush origin; Hide draws
		// nothing; every other mode places the image through GetImageRectangle.
		switch (alignImage)
		{
			case Styles.AlignImageEnum.Stretch:
				g.DrawImage(img, r);
				break;
			case Styles.AlignImageEnum.Tile:
				// draw the image tiled in r
				TextureBrush brushTemp = new TextureBrush(img);
				g.FillRectangle(brushTemp, r);
				// The texture brush is disposed right after filling, since it is created for this
				// one call.
				brushTemp.Dispose();
				break;
			case Styles.AlignImageEnum.Hide:
				break;
			default:
				// The placement rectangle may be smaller than r when the image is smaller than the
				// cell.
				Rectangle rectImage = this.GetImageRectangle(parent, r, img);
				if (rectImage.Width > 0 && rectImage.Height > 0)
				{
					if (alignImage == Styles.AlignImageEnum.Scale)
					{
						g.DrawImage(img, rectImage);
					}
					else
					{
						// Without Scale, the image is drawn at its natural size from its top-left
						// corner, cut to rectImage's size, so a larger image is cropped rather
						// than shrunk.
						Rectangle rectImage2 = new Rectangle(0, 0, rectImage.Width, rectImage.Height);
						g.DrawImage(img, rectImage, rectImage2, GraphicsUnit.Pixel);
					}
				}
				break;
		}
	}

	/// <summary>
	/// Draws a text for a rectangle using the alignment
	/// and logic defined in the parent style
	/// </summary>
	internal virtual void DrawText(Style2 parent, Graphics g, Rectangle r, string str)
	{
		// Don't draw zero length strings or empty strings
		if (str.Length == 0 || r.Width <= 0 || r.Height <= 0)
			return;

		// str must not be null here; callers pass only non-empty text.
		Font font = (Font)parent.GetAttribute(Styles.AttributeFlags.Font);
		Brush foreBrush = (Brush)parent.GetAttribute(Styles.AttributeFlags.ForeColor);

		// Set the wrap parameter and other string drawing properties
		this.ApplyTextFormat(parent, str);

		// TextFormat must have been set by ApplyTextFormat just above, since it is static and
		// shared by every draw and measure call.
		g.DrawString(str, font, foreBrush, r, TextFormat);
	}
	/// <summary>
	/// Draws the Background and Foreground Images, and the Text, for the Style, Alignment and Style logic
	/// </summary>
	internal virtual void DrawContent(Style2 parent, Graphics g, Rectangle r, string str)
	{
		// Full content path: background image, then a foreground image and text laid out side by
		// side or stacked according to ForegroundImagePos.
		if (r.Width <= 0 || r.Height <= 0)
			return;

		// draw the background picture if there is one
		Image img = (Image)parent.GetAttribute(Styles.AttributeFlags.BackgroundImage);
		if (img != null)
		{
			this.DrawAlignedImage(parent, g, r, img);
		}

		// Determine Foreground Image and Alignment and Text to draw
		img = (Image)parent.GetAttribute(Styles.AttributeFlags.ForegroundImage);
		ForeGroundPicturePositionEnum forePos = (ForeGroundPicturePositionEnum)parent.GetAttribute(Styles.AttributeFlags.ForegroundImagePos);

		// draw just the text if there's no picture
		bool hasText = str != null && str.Length > 0;
		if (hasText)
		{
			// Without a foreground image, or in TextOnly mode, the text goes straight to DrawText
			// over the full r without computing layout rectangles.
			if (img == null || forePos == ForeGroundPicturePositionEnum.TextOnly)
			{
				this.DrawText(parent, g, r, str);
				return;
			}
		}

		Size sizeText = Size.Empty;
		Size sizeImage = Size.Empty;
		if (img != null)
			sizeImage = img.Size;

		// Apply margins, padding and border
		Rectangle rectangle = this.GetInnerRectangle(parent, r);

		// rect3 holds the inner rectangle for layout, while rectText is narrowed only to measure
		// the text.
		Rectangle rectText, rectPic, rect3 = rectangle;
		rectPic = rectangle;
		rectText = rectangle;
		if ((forePos != ForeGroundPicturePositionEnum.TopOfText) && (forePos != ForeGroundPicturePositionEnum.BottomOfText))
		{
			// For side-by-side positions the image width is taken off before measuring, so wrapped
			// text is measured at the width actually left over; for example, a 100-wide area with
			// a 16-wide image measures text at 84.
			rectText.Width -= sizeImage.Width;
		}

		if (hasText)
		{
			this.ApplyTextFormat(parent, str);
			Font font = (Font)parent.GetAttribute(Styles.AttributeFlags.Font);
			SizeF sizeF = (SizeF)rectText.Size;
			// Size.Ceiling rounds fractional sizes up, so the text rectangle never comes out
			// narrower than the measured string.
			sizeText = Size.Ceiling(g.MeasureString(str, font, sizeF, TextFormat));
		}
		// Both out rectangles are rewritten here, replacing the measuring rectangle.
		this.LayoutImageAndText(parent, rect3, forePos, sizeText, sizeImage, out rectText, out rectPic);

		// draw the foreground image
		if (img != null && rectPic.Left != rectPic.Right && rectPic.Top != rectPic.Bottom)
		{
			g.DrawImage(img, rectPic);
		}

		// draw the text
		if (hasText && rectText.Left != rectText.Right && rectText.Top != rectText.Bottom)
		{
			this.DrawText(parent, g, rectText, str);
		}
	}
	/// <summary>
	/// Draws an explicit image across r with the AlignImage rules, then draws the text in whatever
	/// area GetRemainingRectangle leaves beside the image.
	/// </summary>
	internal virtual void DrawContentWithImage(Style2 parent, Graphics g, Rectangle r, string str, Image img)
	{
		if (r.Width <= 0 || r.Height <= 0)
		{
			return;
		}

		// any image/text to draw?
		bool hasImage = img != null;
		bool hasText = str != null && str.Length > 0;
		if (!hasImage && !hasText)
		{
			return;
		}

		// draw the picture if there is one
		if (hasImage)
		{
			this.DrawAlignedImage(parent, g, r, img);
		}

		// if we have both image and text, leave the image area out of the text rectangle
		if (hasImage & hasText)
		{
			r = this.GetRemainingRectangle(parent, r, img);
		}

		// draw the text
		if (hasText)
		{
			this.DrawText(parent, g, r, str);
		}
	}

	/// <summary>
	/// Measure the part given the specified size
	/// </summary>
	internal virtual SizeF MeasureTextSize(Style2 parent, Graphics g, SizeF sf, string str, Image img)
	{
		SizeF w = SizeF.Empty;
		int nMarginAdjustment = 0;
		Margins m = (Margins)parent.GetAttribute(Styles.AttributeFlags.Margins);
		nMarginAdjustment += m.Left + m.Right;
		m = (Margins)parent.GetAttribute(Styles.AttributeFlags.Padding);
		nMarginAdjustment += m.Left + m.Right;
		m = ((CellBorder)parent.GetAttribute(Styles.AttributeFlags.Border))._getSize();
		nMarginAdjustment += m.Left + m.Right;

		// measure text
		if (str != null && str.Length > 0)
		{
			ApplyTextFormat(parent, str);
			Font font = (Font)parent.GetAttribute(Styles.AttributeFlags.Font);
			// With wrapping on, sf.Width limits the line width, so the returned height grows with
			// the number of wrapped lines.
			w = g.MeasureString(str, font, sf, TextFormat);
		}
		// add margins
		w.Width += nMarginAdjustment;

		return w;
	}
	/// <summary>
	/// Based on width only, measures just text and picture
	/// </summary>
	internal virtual int MeasureWidth(Style2 parent, Graphics g, string str, Image img)
	{
		int nWidth = 0;
		int nMarginAdjustment = 0;
		Margins m = (Margins)parent.GetAttribute(Styles.AttributeFlags.Margins);
		nMarginAdjustment += m.Left + m.Right;
		m = (Margins)parent.GetAttribute(Styles.AttributeFlags.Padding);
		nMarginAdjustment += m.Left + m.Right;
		m = ((CellBorder)parent.GetAttribute(Styles.AttributeFlags.Border))._getSize();
		nMarginAdjustment += m.Left + m.Right;

		// measure text
		int nText = 0;
		if (str != null && str.Length > 0)
		{
			Font font = (Font)parent.GetAttribute(Styles.AttributeFlags.Font);
			SizeF sf = (SizeF)g.MeasureString(str, font);
			// The cast truncates, and the +1 covers the lost fraction.
			nText = (int)sf.Width + 1;
			nWidth += nText;
		}

		// measure picture
		if (img == null)
		{
			img = (Image)parent.GetAttribute(Styles.AttributeFlags.ForegroundImage);
			if (img == null)
			{
				return nWidth + nMarginAdjustment;
			}
			ForeGroundPicturePositionEnum forePos = (ForeGroundPicturePositionEnum)parent.GetAttribute(Styles.AttributeFlags.ForegroundImagePos);
			if (forePos == ForeGroundPicturePositionEnum.TopOfText || forePos == ForeGroundPicturePositionEnum.BottomOfText)
			{
				return nWidth + nMarginAdjustment;
			}
			// The +1 matches the one-pixel spacer that LeftOfText layout puts between picture and
			// text.
			nWidth += img.Width + 1;
		}
		else
		{
			Styles.AlignImageEnum alignImage = (Styles.AlignImageEnum)parent.GetAttribute(Styles.AttributeFlags.AlignImage);
			int spacing = (int)parent.GetAttribute(Styles.AttributeFlags.Spacing);
			// AlignImage
			if (alignImage == Styles.AlignImageEnum.Left || alignImage == Styles.AlignImageEnum.Right)
			{
				nWidth += img.Width + spacing;
			}
			// For stacked or scaled placement the image adds only the amount by which it is wider
			// than the text, e.g. a 60-wide image over 41-wide text adds 19.
			if (alignImage == Styles.AlignImageEnum.Top || alignImage == Styles.AlignImageEnum.Bottom || alignImage == Styles.AlignImageEnum.Scale)
			{
				if (img.Width > nText)
				{
					nWidth += img.Width - nText;
				}
			}
		}

		// add margins
		nWidth += nMarginAdjustment;
		return nWidth;
	}

	/// <summary>
	/// Based on height only, measures just text and picture
	/// </summary>
	internal virtual int MeasureHeight(Style2 parent, Graphics g, int width, string str, Image img)
	{
		int nHeight = 0;
		int nMarginAdjustment = 0;
		Margins m = (Margins)parent.GetAttribute(Styles.AttributeFlags.Margins);
		nMarginAdjustment += m.Top + m.Bottom;
		m = (Margins)parent.GetAttribute(Styles.AttributeFlags.Padding);
		nMarginAdjustment += m.Top + m.Bottom;
		m = ((CellBorder)parent.GetAttribute(Styles.AttributeFlags.Border))._getSize();
		nMarginAdjustment += m.Top + m.Bottom;

		// measure text
		int nText = 0;
		if (str != null && str.Length > 0)
		{
			ApplyTextFormat(parent, str);
			Font font = (Font)parent.GetAttribute(Styles.AttributeFlags.Font);
			SizeF sf = (SizeF)g.MeasureString(str, font, width, TextFormat);
			// The cast truncates the measured height, with no +1 as in MeasureWidth.
			nText = (int)sf.Height;
			nHeight += nText;
		}

		// measure picture
		if (img != null)
		{
			Styles.AlignImageEnum alignImage = (Styles.AlignImageEnum)parent.GetAttribute(Styles.AttributeFlags.AlignImage);
			int spacing = (int)parent.GetAttribute(Styles.AttributeFlags.Spacing);
			// AlignImage
			if (alignImage == Styles.AlignImageEnum.Top || alignImage == Styles.AlignImageEnum.Bottom)
			{
				nHeight += img.Height + spacing;
			}
			// For side placement or Scale the image only extends the height when it is taller than
			// the text; a 20-high image beside 14-high text adds 6.
			if (alignImage == Styles.AlignImageEnum.Left || alignImage == Styles.AlignImageEnum.Right ||
				alignImage == Styles.AlignImageEnum.Scale)
			{
				if (img.Height > nText)
				{
					nHeight += img.Height - nText;
				}
			}
		}
		// add margins
		nHeight += nMarginAdjustment;
		return nHeight;
	}

	// makes client rectangle based on the margins, padding and border
	// set bool inset to true if you want to include padding margins

	internal Rectangle ApplyInsets(Style2 parent, Rectangle r, bool inset)
	{
		// apply margin
		Margins margins = (Margins)parent.GetAttribute(Styles.AttributeFlags.Margins);
		r = ApplyMargins(r, margins);

		// apply padding
		if (inset)
		{
			margins = (Margins)parent.GetAttribute(Styles.AttributeFlags.Padding);
			r = ApplyMargins(r, margins);
		}

		margins = ((CellBorder)parent.GetAttribute(Styles.AttributeFlags.Border))._getSize();
		r = ApplyMargins(r, margins);

		return r;
	}
	/// <summary>
	/// Returns the content rectangle inside the margins, padding and border of the style
	/// </summary>
	internal virtual Rectangle GetInnerRectangle(Style2 parent, Rectangle r)
	{
		return this.ApplyInsets(parent, r, true);
	}

	internal virtual Rectangle GetInnerRectangleWithGraphics(Style2 parent, Graphics g, Rectangle r)
	{
		return this.GetInnerRectangle(parent, r);
	}

	/// <summary>
	/// Places a span of nSize inside [nStart, nEnd]. With nStart 10 and nEnd 100, a 30-wide span
	/// becomes 10–40 for Near, 40–70 for Center and 70–100 for Far. When nSize exceeds the range,
	/// the start is never moved left and the end never moved right, so the full range is kept.
	/// </summary>
	internal void AlignRange(C1.Win.List.AlignHorzEnum align, ref int nStart, ref int nEnd, int nSize)
	{
		int s = nStart;
		int e = nEnd;

		switch (align)
		{
			case AlignHorzEnum.Near: // equiv of General, Left, Justify
				int e1 = s + nSize;
				if (e1 < e)
					e = e1;
				break;
			case AlignHorzEnum.Center: // equiv of Center
				// Integer division rounds toward zero, so an odd amount of spare room leaves the
				// extra pixel on the far side.
				int s1 = s + (e - s - nSize) / 2;
				if (s1 > s)
					s = s1;
				e1 = s + nSize;
				if (e1 < e)
					e = e1;
				break;
			case AlignHorzEnum.Far: // equiv of Right
				int s2 = e - nSize;
				if (s2 > s)
					s = s2;
				break;
		}
		nStart = s;
		nEnd = e;

		return;
	}
	/// <summary>
	/// Narrows rect to the span AlignRange picks on the x axis; the y axis is left alone.
	/// </summary>
	internal void AlignHorizontally(C1.Win.List.AlignHorzEnum align, ref Rectangle rect, int sizeText)
	{
		int start = rect.Left;
		int end = rect.Right;
		this.AlignRange(align, ref start, ref end, sizeText);
		rect.X = start;
		rect.Width = end - start;
	}
	/// <summary>
	/// Maps vertical alignment onto the horizontal enum so AlignRange can serve both axes; Top and
	/// any unlisted value become Near.
	/// </summary>
	internal C1.Win.List.AlignHorzEnum ToHorzAlignment(C1.Win.List.AlignVertEnum avert)
	{
		C1.Win.List.AlignHorzEnum ahorz = C1.Win.List.AlignHorzEnum.Near;
		switch (avert)
		{
			case AlignVertEnum.Center:
				ahorz = C1.Win.List.AlignHorzEnum.Center;
				break;
			case AlignVertEnum.Bottom:
				ahorz = C1.Win.List.AlignHorzEnum.Far;
				break;
		}
		return ahorz;
	}
	internal void AlignVertically(C1.Win.List.AlignVertEnum align, ref Rectangle rect, int sizeText)
	{
		int start = rect.Top;
		int end = rect.Bottom;
		this.AlignRange(this.ToHorzAlignment(align), ref start, ref end, sizeText);
		rect.Y = start;
		rect.Height = end - start;
	}


	/// <summary>
	/// Takes the bounding rectangle and divides it based on the justification information.
	/// </summary>
	/// <param name="parent">style supplying the alignment</param>
	/// <param name="rcPart">bounding rectangle</param>
	/// <param name="nPicturePos">position of the picture relative to the text</param>
	/// <param name="sizeText">size of the text</param>
	/// <param name="sizePicture">size of the picture</param>
	/// <param name="rcPArt1">rectangle for the text</param>
	/// <param name="rcPArt2">rectangle for the picture</param>
	internal void LayoutImageAndText(Style2 parent, Rectangle rcPart, ForeGroundPicturePositionEnum nPicturePos,
		Size sizeText, Size sizePicture, out Rectangle rcPArt1, out Rectangle rcPArt2)
	{
		rcPArt1 = rcPart;
		rcPArt2 = rcPart;

		int x1 = rcPart.Width;

		C1.Win.List.AlignHorzEnum alignHorz = (C1.Win.List.AlignHorzEnum)parent.GetAttribute(Styles.AttributeFlags.AlignHorz);
		// General and Justify are placed like Near for layout; the text alignment itself comes
		// from ApplyTextFormat.
		if (alignHorz == C1.Win.List.AlignHorzEnum.General || alignHorz == C1.Win.List.AlignHorzEnum.Justify) alignHorz = C1.Win.List.AlignHorzEnum.Near;
		C1.Win.List.AlignVertEnum alignVert = (C1.Win.List.AlignVertEnum)parent.GetAttribute(Styles.AttributeFlags.AlignVert);

		switch (nPicturePos)
		{
			// The picture sits at the left edge and the text starts one pixel past it.
			case ForeGroundPicturePositionEnum.Near:
				if (sizePicture.Width < x1)
				{
					rcPArt2.Width = sizePicture.Width; // picture
					rcPArt1.X = rcPArt2.Right + 1; // Spacer of 1
					rcPArt1.Width -= sizePicture.Width; // text
					// Adjust so that the text is justified
					this.AlignHorizontally(alignHorz, ref rcPArt1, sizeText.Width);
				}
				else
				{
					// No room for the text
					rcPArt1.X = rcPart.Right;
					rcPArt1.Width = 0;
				}
				this.AlignVertically(alignVert, ref rcPArt2, sizePicture.Height);
				this.AlignVertically(alignVert, ref rcPArt1, sizeText.Height);
				return;
			case ForeGroundPicturePositionEnum.Far:
				if (sizePicture.Width < x1)
				{
					// The picture is pinned to the right edge, and the text gets everything to its
					// left.
					rcPArt2.X = rcPart.Right - sizePicture.Width; // picture
					rcPArt2.Width = sizePicture.Width;
					rcPArt1.Width = rcPArt2.Left - rcPArt1.Left; // text
					// adjust text to be justified according to the alignment
					this.AlignHorizontally(alignHorz, ref rcPArt1, sizeText.Width);
				}
				else
				{
					// No room for the text
					rcPArt1.X = rcPart.Right;
					rcPArt1.Width = 0;
				}
				this.AlignVertically(alignVert, ref rcPArt2, sizePicture.Height);
				this.AlignVertically(alignVert, ref rcPArt1, sizeText.Height);
				return;
			case ForeGroundPicturePositionEnum.LeftOfText:
				// When picture, text and a one-pixel spacer fit, they are aligned as one group.
				// For example, in a 100-wide area starting at 0 with a 16-wide picture, 40-wide
				// text and Center: the group is 57 wide, starts at 21, the picture covers 21–37
				// and the text starts at 38 with width 41.
				if (sizePicture.Width + sizeText.Width + 1 < x1)
				{
					int r = rcPArt2.Left;
					int l = rcPArt1.Right;
					this.AlignRange(alignHorz, ref r, ref l, sizePicture.Width + sizeText.Width + 1);
					rcPArt2.X = r;
					rcPArt2.Width = sizePicture.Width;
					rcPArt1.X = rcPArt2.Right + 1;
					rcPArt1.Width = sizeText.Width + 1;
				}
				else if (sizePicture.Width < x1)
				{
					rcPArt2.Width = sizePicture.Width; // picture
					rcPArt1.X = rcPArt2.Right + 1; // Spacer of 1
					rcPArt1.Width = x1 - sizePicture.Width - 1; // text
					// Adjust so that the text is justified
					this.AlignHorizontally(alignHorz, ref rcPArt1, sizeText.Width);

				}
				else
				{
					// No room for the text
					rcPArt1.X = rcPart.Right;
					rcPArt1.Width = 0;
				}
				this.AlignVertically(alignVert, ref rcPArt2, sizePicture.Height);
				this.AlignVertically(alignVert, ref rcPArt1, sizeText.Height);
				return;
			case ForeGroundPicturePositionEnum.RightOfText:
				if (sizePicture.Width + sizeText.Width + 1 < x1)
				{
					int l = rcPArt1.Left;
					int r = rcPArt2.Right;
					// The group span leaves out the spacer, though the fit test above counted it.
					this.AlignRange(alignHorz, ref l, ref r, sizePicture.Width + sizeText.Width);
					rcPArt1.X = l;
					rcPArt1.Width = sizeText.Width;
					// Placed at the group's end so the picture sits flush right within the aligned
					// span.
					rcPArt2.X = r - sizePicture.Width;
					rcPArt2.Width = sizePicture.Width;

				}
				else if (sizePicture.Width < x1)
				{
					rcPArt2.X = rcPart.Right - sizePicture.Width - 1; // picture
					rcPArt2.Width = sizePicture.Width;
					rcPArt1.Width = rcPArt2.Left - rcPart.Left - 1; // text
					// adjust text to be justified according to the alignment
					this.AlignHorizontally(alignHorz, ref rcPArt1, sizeText.Width);

				}
				else
				{
					// No room for the text
					rcPArt1.X = rcPart.Right;
					rcPArt1.Width = 0;
				}
				this.AlignVertically(alignVert, ref rcPArt2, sizePicture.Height);
				this.AlignVertically(alignVert, ref rcPArt1, sizeText.Height);
				return;
			case ForeGroundPicturePositionEnum.TopOfText:
				// Each part is aligned horizontally on its own, then the combined height is
				// aligned vertically, with the picture at the top of the span and the text
				// bottom-aligned to its end.
				this.AlignHorizontally(alignHorz, ref rcPArt1, sizeText.Width);
				this.AlignHorizontally(alignHorz, ref rcPArt2, sizePicture.Width);
				int l1 = rcPArt2.Top;
				int r1 = rcPArt1.Bottom;
				this.AlignRange(this.ToHorzAlignment(alignVert), ref l1, ref r1, sizePicture.Height + sizeText.Height);
				rcPArt2.Y = l1;
				// If the picture reaches the bottom, the text is given zero height at the bottom
				// edge.
				if (rcPArt2.Top + sizePicture.Height < rcPart.Bottom)
				{
					rcPArt2.Height = sizePicture.Height;
					rcPArt1.Y = (r1 - sizeText.Height);
					rcPArt1.Height = sizeText.Height;
				}
				else
				{
					// No room for the text
					rcPArt1.Y = rcPart.Bottom;
					rcPArt1.Height = 0;
				}
				return;
			case ForeGroundPicturePositionEnum.BottomOfText:
				this.AlignHorizontally(alignHorz, ref rcPArt1, sizeText.Width);
				this.AlignHorizontally(alignHorz, ref rcPArt2, sizePicture.Width);
				int l2 = rcPArt1.Top;
				int r2 = rcPArt2.Bottom;
				// Mirror of TopOfText: the text starts the span and the picture follows one pixel
				// below it.
				this.AlignRange(this.ToHorzAlignment(alignVert), ref l2, ref r2, sizePicture.Height + sizeText.Height);
				rcPArt1.Y = l2;
				if (rcPArt1.Top + sizeText.Height < rcPart.Bottom)
				{
					rcPArt1.Height = sizeText.Height;
					rcPArt2.Y = rcPArt1.Bottom + 1;
					rcPArt2.Height = sizePicture.Height;
				}
				else
				{
					// No room for the picture
					rcPArt2.Y = rcPart.Bottom;
					rcPArt2.Height = 0;
				}
				return;
			case ForeGroundPicturePositionEnum.PictureOnly:
				this.AlignHorizontally(alignHorz, ref rcPArt2, sizePicture.Width);
				this.AlignVertically(alignVert, ref rcPArt2, sizePicture.Height);
				// In PictureOnly and TextOnly, the unused part becomes Rectangle.Empty, which the
				// size checks in DrawContent skip.
				rcPArt1 = Rectangle.Empty;
				return;
			case ForeGroundPicturePositionEnum.TextOnly:
				this.AlignHorizontally(alignHorz, ref rcPArt1, sizeText.Width);
				this.AlignVertically(alignVert, ref rcPArt1, sizeText.Height);
				rcPArt2 = Rectangle.Empty;
				return;
		}
	}

	/// <summary>
	/// Determines the rectangle in which an image should be drawn
	/// respects AlignImage, but not AlignHorz or AlignVert...
	/// </summary>
	internal virtual Rectangle GetImageRectangle(Style2 parent, Rectangle rect, Image image)
	{
		// Get image placement
		Styles.AlignImageEnum alignImage = (Styles.AlignImageEnum)parent.GetAttribute(Styles.AttributeFlags.AlignImage);
		// Nothing to do if we're hiding, tiling or stretching image - valid rectangle is all we have...
		switch (alignImage)
		{
			// These modes use the whole rectangle, and the image size is not even read.
			case Styles.AlignImageEnum.Hide:
			case Styles.AlignImageEnum.Stretch:
			case Styles.AlignImageEnum.Tile:
				return rect;
		}

		// else scaling, centering, or shifting image, so find out where it should go
		Rectangle rectDest = rect;
		Size imageSize = image.Size;

		// shrink rect to fit image if image is smaller than rectangle
		if (imageSize.Width < rectDest.Width)
			rectDest.Width = imageSize.Width;
		if (imageSize.Height < rectDest.Height)
			rectDest.Height = imageSize.Height;

		// find out how much space is left
		int nDeltaY = rect.Height - rectDest.Height;
		int nDeltaX = rect.Width - rectDest.Width;

		switch (alignImage)
		{
			// Left centers vertically at the left edge, and Right does the same at the right edge;
			// Top and Bottom center horizontally at their edge.
			case Styles.AlignImageEnum.Left:
				rectDest.Offset(0, nDeltaY / 2);
				break;
			case Styles.AlignImageEnum.Top:
				rectDest.Offset(nDeltaX / 2, 0);
				break;
			case Styles.AlignImageEnum.Right:
				rectDest.Offset(nDeltaX, nDeltaY / 2);
				break;
			case Styles.AlignImageEnum.Bottom:
				rectDest.Offset(nDeltaX / 2, nDeltaY);
				break;
			// A 20×10 image in a 100×50 rectangle is offset by (40, 20).
			case Styles.AlignImageEnum.Center:
				rectDest.Offset(nDeltaX / 2, nDeltaY / 2);
				break;
			case Styles.AlignImageEnum.Scale:
				// scale and center image in the allowed rectangle
				if ((rectDest.Width * imageSize.Height) > (rectDest.Height * imageSize.Width))
				{
					rectDest.Width = rectDest.Height * imageSize.Width / imageSize.Height;
				}
				else
				{
					rectDest.Height = rectDest.Width * imageSize.Height / imageSize.Width;
				}
				// center
				nDeltaY = rect.Height - rectDest.Height;
				nDeltaX = rect.Width - rectDest.Width;
				rectDest.Offset(nDeltaX / 2, nDeltaY / 2);
				break;
		}
		return rectDest;
	}


	/// <summary>
	/// Returns the part of the rectangle that is left beside the image and its spacing
	/// </summary>
	internal virtual Rectangle GetRemainingRectangle(Style2 parent, Rectangle r, Image image)
	{
		// get image placement
		Styles.AlignImageEnum alignImage = (Styles.AlignImageEnum)parent.GetAttribute(Styles.AttributeFlags.AlignImage);

		// return original rectangle if image is tiled/stretched
		if (alignImage == Styles.AlignImageEnum.Stretch || alignImage == Styles.AlignImageEnum.Tile)
			return r;

		// total spacing and offset
		int spacing = (int)parent.GetAttribute(Styles.AttributeFlags.Spacing);
		// The offset includes the Spacing gap; a 16-wide image with spacing 2 moves the text area
		// 18 pixels right for Left.
		int OffsetX = image.Width + spacing;
		int OffsetY = image.Height + spacing;
		// rect to return
		Rectangle rectDest = r;

		// offset rect depending on alignment
		switch (alignImage)
		{
			case Styles.AlignImageEnum.Left:
				rectDest.X += OffsetX;
				rectDest.Width -= OffsetX;
				break;
			case Styles.AlignImageEnum.Top:
				rectDest.Y += OffsetY;
				rectDest.Height -= OffsetY;
				break;
			case Styles.AlignImageEnum.Right:
				// Right and Bottom only shrink the size; the origin stays put.
				rectDest.Width -= OffsetX;
				break;
			case Styles.AlignImageEnum.Bottom:
				rectDest.Height -= OffsetY;
				break;
		}

		return rectDest;
	}

	/// <summary>
	/// Tries "Style1", "Style2", … and returns the first name not in the table; InvariantCulture
	/// keeps the digits fixed whatever the current culture.
	/// </summary>
	internal virtual string GenerateStyleName()
	{
		int nextPad = 1;
		string theNewName = null;
		while (true)
		{
			theNewName = "Style" + nextPad.ToString(System.Globalization.CultureInfo.InvariantCulture);
			if (!this.HasStyle(theNewName))
			{
				return theNewName;
			}
			nextPad++;
		}
	}

	/// <summary>
	/// Writes trimming, wrapping, reading direction and both alignments into the shared static
	/// TextFormat; since every flag is explicitly set or cleared, nothing carries over from the
	/// previous style.
	/// </summary>
	internal virtual void ApplyTextFormat(Style2 style, string s)
	{
		TextFormat.Trimming = (StringTrimming)style.GetAttribute(Styles.AttributeFlags.Trimming);
		if ((bool)style.GetAttribute(Styles.AttributeFlags.Wrap))
		{
			TextFormat.FormatFlags &= ~StringFormatFlags.NoWrap;
		}
		else
		{
			TextFormat.FormatFlags |= StringFormatFlags.NoWrap;
		}
		if ((bool)(style.GetAttribute(Styles.AttributeFlags.RTL)))
		{
			TextFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;

			// When right-to-left is on and the style sets no own AlignHorz, Near is set here; the
			// switch below then sets the alignment again from the resolved value.
			if (!style.HasAttribute(Styles.AttributeFlags.AlignHorz))
			{
				TextFormat.Alignment = StringAlignment.Near;
			}
		}
		else
		{
			TextFormat.FormatFlags &= ~StringFormatFlags.DirectionRightToLeft;
		}
		switch ((C1.Win.List.AlignHorzEnum)style.GetAttribute(Styles.AttributeFlags.AlignHorz))
		{
			case AlignHorzEnum.Near:
				TextFormat.Alignment = StringAlignment.Near;
				break;
			case AlignHorzEnum.Far:
				TextFormat.Alignment = StringAlignment.Far;
				break;
			case AlignHorzEnum.Center:
				TextFormat.Alignment = StringAlignment.Center;
				break;
			case AlignHorzEnum.Justify:
				TextFormat.Alignment = StringAlignment.Near;
				break;
			case AlignHorzEnum.General:
				// General picks the alignment from the text itself, so numbers line up at the far
				// side.
				TextFormat.Alignment = GetGeneralAlignment(s);
				break;
		}
		switch ((C1.Win.List.AlignVertEnum)style.GetAttribute(Styles.AttributeFlags.AlignVert))
		{
			case AlignVertEnum.Top:
				TextFormat.LineAlignment = StringAlignment.Near;
				break;
			case AlignVertEnum.Center:
				TextFormat.LineAlignment = StringAlignment.Center;
				break;
			case AlignVertEnum.Bottom:
				TextFormat.LineAlignment = StringAlignment.Far;
				break;
		}
	}
	/// <summary>
	/// Numeric text aligns Far and anything else Near. "12.5%" is trimmed and loses its percent
	/// sign, parses as 12.5 and gives Far; "abc" gives Near. TryParse uses the current culture, so
	/// which separators count as numeric depends on it.
	/// </summary>
	protected virtual StringAlignment GetGeneralAlignment(string s)
	{
		try
		{
			if (s != null && s.Length > 0)
			{
				double d;
				string str = s.Trim();
				if (str.EndsWith("%"))
				{
					str = str.Substring(0, str.Length - 1);
				}
				if (double.TryParse(str, out d))
				{
					return StringAlignment.Far;
				}
			}
		}
		catch { }
		return StringAlignment.Near;
	}

	/// <summary>
	/// Shrinks rect on all four sides; negative results are possible when the margins exceed the
	/// size, and callers check for sizes of zero or less before drawing.
	/// </summary>
	internal static Rectangle ApplyMargins(Rectangle rect, Margins margins)
	{
		rect.X += margins.Left;
		rect.Y += margins.Top;
		rect.Width -= (margins.Left + margins.Right);
		rect.Height -= (margins.Top + margins.Bottom);
		return rect;
	}

	/// <summary>
	/// Writes the base style and then each named style to the console, in hashtable order.
	/// </summary>
	internal void DumpStyles()
	{
		Console.WriteLine("=============================================");
		Console.WriteLine("Style Context with {0} styles", StyleTable.Count);
		Console.WriteLine("=============================================");
		this.GetBaseStyle().DumpToConsole();
		Console.WriteLine("=============================================");
		foreach (Style2 s in this.GetStyles())
		{
			s.DumpToConsole();
		}
		Console.WriteLine("=============================================\n\n");
	}

	// holds the settings for DrawString and MeasureString calls
	protected static StringFormat TextFormat = new StringFormat();

}
