using System;
using System.Drawing;
using C1.C1PreviewClient;

namespace C1.Win.List
{
    /// <summary>
    /// The area of an owner-drawn page header or footer. An OwnerDrawPageHeader or
    /// OwnerDrawPageFooter handler places text and images in it; positions and sizes are in inches
    /// from the top left corner of the area. The area is repeated on every page, and the page
    /// tokens \p (page number) and \P (page count) in its text are replaced on each page.
    /// </summary>
    public class C1OwnerDrawPrint
    {
        private readonly C1PrintDocument document;
        private float height;
        private RenderArea area;
        private bool open;

        internal C1OwnerDrawPrint(C1PrintDocument document)
        {
            this.document = document;
        }

        /// <summary>Sets the height of the area, in inches.</summary>
        internal void SetHeight(float heightInches)
        {
            height = heightInches;
        }

        /// <summary>Starts the area; the handler draws into it until <see cref="EndArea"/>.</summary>
        internal void StartArea()
        {
            area = new RenderArea(document);
            area.cb = new Unit(height * 300, UnitTypeEnum.Document);
            open = true;
        }

        /// <summary>Ends the area.</summary>
        internal void EndArea()
        {
            open = false;
        }

        /// <summary>The area drawn.</summary>
        internal RenderObject GetArea()
        {
            return area;
        }

        private void Add(RenderObject o, float x, float y, float width)
        {
            if (!open)
                throw new InvalidOperationException("The page header or footer can be drawn only in its OwnerDrawPage event.");
            o.by = new Unit(x * 300, UnitTypeEnum.Document);
            o.bz = new Unit(y * 300, UnitTypeEnum.Document);
            o.ca = new Unit(width * 300, UnitTypeEnum.Document);
            area.br.c(o);
        }

        /// <summary>
        /// Draws a text of the given width at (x, y), in inches.
        /// </summary>
        /// <param name="x">Left edge, in inches.</param>
        /// <param name="y">Top edge, in inches.</param>
        /// <param name="text">The text; \p and \P stand for the page number and count.</param>
        /// <param name="width">Width, in inches; the text wraps in it.</param>
        /// <param name="font">The font.</param>
        /// <param name="textColor">The colour of the text.</param>
        /// <param name="horzAlign">The alignment of the text in its width.</param>
        public void RenderDirectText(float x, float y, string text, float width, Font font, Color textColor, AlignHorzEnum horzAlign)
        {
            RenderText t = new RenderText(document);
            t.Text = GridPrinter.ReplacePageTokens(document, text);
            t.cg.Font = font;
            t.cg.TextColor = textColor;
            t.cg.TextAlignHorz = horzAlign == AlignHorzEnum.Center ? C1.C1PreviewClient.AlignHorzEnum.Center
                : horzAlign == AlignHorzEnum.Far ? C1.C1PreviewClient.AlignHorzEnum.Right : C1.C1PreviewClient.AlignHorzEnum.Left;
            Add(t, x, y, width);
        }

        /// <summary>
        /// Draws an image at (x, y), scaled to fit the given size, in inches.
        /// </summary>
        public void RenderDirectImage(float x, float y, Image image, float width, float height)
        {
            RenderImage i = new RenderImage(document);
            i.c = image;
            i.cb = new Unit(height * 300, UnitTypeEnum.Document);
            i.cg.ImageAlign = new ImageAlign { BestFit = true };
            Add(i, x, y, width);
        }
    }
}
