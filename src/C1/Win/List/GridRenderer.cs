using System;
using System.Collections.Generic;
using System.Drawing;

using C1.Win.List.Styles;

namespace C1.Win.List
{
    /// <summary>
    /// Base class for all table grid renderers.
    /// </summary>
    public abstract class GridRenderer
    {
        /// <summary>
        /// Values that specify the type of cell to paint.
        /// </summary>
        public enum CellType
        {
            /// <summary>
            /// Standard grid cell.
            /// </summary>
            Normal,
            /// <summary>
            /// Grid caption area (the top strip).
            /// </summary>
            Caption,
            /// <summary>
            /// Top-left cell, when both row and column headers are visible.
            /// </summary>
            TopLeft,
            /// <summary>
            /// Bottom-left cell, when both row and column footers are visible.
            /// </summary>
            BottomLeft,
            /// <summary>
            /// Column header cell.
            /// </summary>
            ColumnHeader,
            /// <summary>
            /// Selected column header cell.
            /// </summary>
            ColumnHeaderSelected,
            /// <summary>
            /// Hot column header cell.
            /// </summary>
            ColumnHeaderHot,
            /// <summary>
            /// Column footer cell.
            /// </summary>
            ColumnFooter,
            /// <summary>
            /// Selected column footer cell.
            /// </summary>
            ColumnFooterSelected,
            /// <summary>
            /// Hot column footer cell.
            /// </summary>
            ColumnFooterHot,
            /// <summary>
            /// Record selector cell.
            /// </summary>
            RecordSelector,
            /// <summary>
            /// Selected record selector cell.
            /// </summary>
            RecordSelectorSelected,
            /// <summary>
            /// Hot record selector cell.
            /// </summary>
            RecordSelectorHot,
            /// <summary>
            /// Highlight indicator cell.
            /// </summary>
            Highlight,
            /// <summary>
            /// Current row indicator cell.
            /// </summary>
            Cursor
        }


        /// <summary>
        /// When overridden in a derived class, draws grid cells.
        /// </summary>
        /// <param name="grid">Grid object that triggers the painting.</param> 
        /// <param name="e">A <see cref="OwnerDrawCellEventArgs"/> that contains the event data.</param> 
        /// <param name="cellType">Type of cell to draw.</param>
        public virtual void OnDrawCell(ListBase.Frame grid, OwnerDrawCellEventArgs e, CellType cellType)
        {
            // Cells with no width or height are skipped, so nothing is drawn and no DrawCellFlags
            // are set.
            Rectangle rect = e.CellRect;

            if (rect.Width < 1 || rect.Height < 1)
                return;

            Graphics g = e.Graphics;
            // When the style sets its own back colour or background image, the renderer leaves the
            // background to the style and does not set the Background flag.
            if (!StyleHasCustomBackground(e.Style))
            {
                Brush br = GetBackgroundBrush(grid, cellType, rect);
                if (br != null)
                {
                    g.FillRectangle(br, rect);
                    // This flag tells the caller the background is already painted, so it must
                    // only be set when a brush really filled the cell.
                    e.DrawCellFlags |= DrawCellFlags.Background;
                }
            }

            // Header, footer and record selector cells always get the renderer border, even when
            // their style defines one. Hot and selected footers are not in this list, so their
            // style border wins.
            bool autoDrawBorder = cellType == CellType.ColumnHeader ||
                cellType == CellType.ColumnHeaderHot || cellType == CellType.ColumnHeaderSelected ||
                cellType == CellType.ColumnFooter || cellType == CellType.RecordSelector ||
                cellType == CellType.RecordSelectorHot || cellType == CellType.RecordSelectorSelected;

            if (autoDrawBorder || !StyleHasCustomBorder(e.Style))
            {
                Pen pen = GetBorderPen(cellType);
                if (pen != null)
                {
                    // GDI+ lines are drawn on the pixel, so shrinking by one keeps the bottom and
                    // right lines inside the cell. For a 20x10 cell at (0,0) the lines fall on
                    // x=19 and y=9.
                    rect.Width--;
                    rect.Height--;
                    g.DrawLine(pen, rect.X, rect.Bottom, rect.Right, rect.Bottom);
                    // The right edge is drawn only when the style keeps a right border, so a style
                    // with Borders.Right of 0 can join neighbouring cells.
                    if (StyleHasRightBorder(e.Style))
                    {
                        g.DrawLine(pen, rect.Right, rect.Y, rect.Right, rect.Bottom);
                    }
                    // Hot and selected column headers also get a left edge, so the highlight is
                    // closed on both sides next to a normal neighbour.
                    if (cellType == CellType.ColumnHeaderHot || cellType == CellType.ColumnHeaderSelected)
                    {
                        g.DrawLine(pen, rect.X, rect.Y, rect.X, rect.Bottom);
                    }
                    // Hot and selected record selectors also get a top edge, closing the highlight
                    // against the row above.
                    if (cellType == CellType.RecordSelectorHot || cellType == CellType.RecordSelectorSelected)
                    {
                        g.DrawLine(pen, rect.X, rect.Y, rect.Right, rect.Y);
                    }
                    e.DrawCellFlags |= DrawCellFlags.Border;
                }
            }
        }

        /// <summary>
        /// When overridden in a derived class, gets the brush used by OnDrawCell to paint background.
        /// This method allows individual styling of background.
        /// </summary>
        /// <returns>A brush to be used for painting background, or null if no background should be painted.</returns>			
        public virtual Brush GetBackgroundBrush(ListBase.Frame grid, CellType cellType, Rectangle r)
        {
            // The base renderer paints no background; derived renderers return a brush per cell
            // type.
            return null;
        }

        /// <summary>
        /// When overridden in a derived class, gets the pen used by OnDrawCell to paint border.
        /// This method allows individual styling of border.
        /// </summary>
        /// <returns>A pen to be used for painting border, or null if no border should be painted.</returns>			
        public virtual Pen GetBorderPen(CellType cellType)
        {
            return null;
        }

        /// <summary>
        /// Determines if style has custom background settings (e.g. <see cref="Style.BackColor"/>).
        /// </summary>
        /// <returns>True if the style sets its own background color or background image.</returns>			
        public bool StyleHasCustomBackground(Style style)
        {
            // A null style counts as having no custom background, so the renderer paints it.
            if (style == null)
                return false;

            return style.Data.HasAttribute(AttributeFlags.BackColor) || style.Data.HasAttribute(AttributeFlags.BackgroundImage);
        }

        /// <summary>
        /// Determines if style has custom border settings (e.g. <see cref="Style.Borders"/>).
        /// </summary>
        /// <returns>True if the style sets its own border.</returns>			
        public bool StyleHasCustomBorder(Style style)
        {
            if (style == null)
                return false;

            return style.Data.HasAttribute(AttributeFlags.Border);
        }

        /// <summary>
        /// Determines if cell should have right border. Allow to support scenario when rendering is not involved
        /// and job is done by style (e.g. DrawCellFlags.All).
        /// </summary>
        /// <returns>True if the right border should be painted.</returns>			
        public bool StyleHasRightBorder(Style style)
        {
            // With no style the right border is drawn by default.
            if (style == null)
                return true;

            return style.Borders.Right > 0;
        }
    }
}
