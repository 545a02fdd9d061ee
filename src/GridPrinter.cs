/*
 * Turns the rows of a C1List into a C1PrintDocument table for printing, preview or export. The
 * constructor reads the screen DPI, the printer resolution and the printable page size.
 * BuildDocument then resets state, lays out the columns and renders either the normal split and
 * column layout (RenderNormal) or the multiple-lines layout (RenderMultipleLines), adding page
 * header and footer areas built from the PrintInfo text. For the normal view with page-count
 * tokens or linked or levelled columns it runs two passes: the first only measures rows and marks
 * repeated values of linked columns in cellSpans, and the second turns those marks into vertical
 * row spans and writes the cells. Fields shared by all passes hold the columns list, the next
 * table row and the page counters, and small helpers convert between screen pixels, hundredths of
 * an inch and document units.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using C1.Win.List;

/// <summary>
/// Bound to one list and its PrintInfo for its whole life; BuildDocument can be called repeatedly
/// and reuses the same document object and name counter each time.
/// </summary>
class GridPrinter
{
    internal C1.Win.List.C1List list;
    /// <summary>
    /// Read throughout the build; NormalizeOptions also writes MaxRowHeight and VarRowHeight back
    /// into it before they are used.
    /// </summary>
    internal C1.Win.List.PrintInfo PrintOptions;
    /// <summary>
    /// Created by the first BuildDocument call and reused by later ones; ReplacePageTokens relies
    /// on its tag parentheses and RegisterImage on its image dictionary.
    /// </summary>
    private C1.C1PreviewClient.C1PrintDocument document;
    /// <summary>
    /// The table cell most recently given a render object; the page header and footer builders pass
    /// it to CreateCellObject as the owner.
    /// </summary>
    private C1.C1PreviewClient.TableCell currentCell;
    /// <summary>
    /// Index of the next table row to fill. Each render step writes at this index and then
    /// increments it, and ResetPageCounters sets it back to 0 before the final pass so that pass
    /// writes from the top of the table.
    /// </summary>
    private int rowIndex;
    private int processedRow;
    /// <summary>
    /// BuildDocument clears this and sets it just before rendering the multiple-lines view;
    /// PreparePageText checks it to decide how split-page tokens are filled.
    /// </summary>
    private bool multipleLines;
    /// <summary>
    /// These three flags record which heading rows were written; SetPageHeaderRows uses them to
    /// work out which leading rows repeat on every page.
    /// </summary>
    private bool hasSplitHeader;
    private bool hasCaption;
    private bool hasColumnHeaders = true;
    /// <summary>
    /// Number of list rows, refreshed from the list in Initialize; it sizes cellSpans and bounds
    /// every row loop.
    /// </summary>
    private int rowCount;
    /// <summary>
    /// Printable area in document units: paper size minus margins, with width and height swapped
    /// first for landscape.
    /// </summary>
    private int pageHeight;
    private int pageWidth;
    /// <summary>
    /// -1 for LikeGrid (keep the grid's row heights), 0 for StretchToFit (grow to the measured text
    /// with no cap), and a positive document height for StretchToMax (grow but never past it). Set
    /// in Initialize.
    /// </summary>
    private int maxRowHeight;
    /// <summary>
    /// Both are zeroed by Initialize and then set by BuildDocument, so their values are only valid
    /// after that point; GetReservedHeight subtracts them from the usable page height.
    /// </summary>
    private int pageHeaderHeight;
    private int pageFooterHeight;
    private System.Collections.Generic.List<GridPrinter.ColumnLayout> columns;
    private System.Drawing.Image checkedImage;
    private System.Drawing.Image uncheckedImage;
    private System.Drawing.Image groupClosedImage;
    private System.Drawing.Image groupOpenedImage;
    /// <summary>
    /// Used only by MeasureHeight; a fresh one is built by each Initialize, with NoWrap added when
    /// wrapping is off so measured heights match single-line printing.
    /// </summary>
    private System.Drawing.StringFormat stringFormat;
    /// <summary>
    /// May be null; the CurrentRow setter then skips all progress reporting and cancel checks.
    /// </summary>
    private C1.Win.List.C1PrintProgress progress;
    /// <summary>
    /// Screen Graphics used for the DPI reading and for text measurement; the finalizer disposes
    /// it.
    /// </summary>
    private System.Drawing.Graphics graphics;
    /// <summary>
    /// False only during the measuring pass of a two-pass build. While false, caption, split
    /// header, column header and footer rows and cell contents are not written, and
    /// MeasureRowHeight marks merged cells.
    /// </summary>
    private bool isFinalPass = true;
    /// <summary>
    /// Page counters used to fill the split-page tokens in PreparePageText; after each pass
    /// BuildDocument copies pageY into pageYCount.
    /// </summary>
    private int pageY = 1;
    private int pageYCount;
    private int pageX = 1;
    private int pageXCount;
    /// <summary>
    /// Vertical resolution of the selected printer, or the screen DPI when the printer settings are
    /// not valid.
    /// </summary>
    private int printerResolution;
    private int screenDpi;
    /// <summary>
    /// Factor applied to every column width in LayoutColumns: page width over the total column
    /// width for FitIntoArea, 1 otherwise.
    /// </summary>
    private double widthScale = 1.0;
    /// <summary>
    /// Left, center and right parts of the page header and footer text, each always three entries
    /// long, filled once by SplitPageHeaderFooter in the constructor.
    /// </summary>
    private string[] pageHeaderParts;
    private string[] pageFooterParts;
    /// <summary>
    /// Only NextName changes it, and nothing here resets it, so render object names keep increasing
    /// across rebuilds of the same document.
    /// </summary>
    private int nameCounter;
    /// <summary>
    /// Each token is two characters, a backslash and a letter (verbatim strings, so no escape is
    /// involved). \t splits header or footer text into left, center and right parts; \p and \P are
    /// left for ReplacePageTokens, while \s, \S, \g and \G are filled by PreparePageText.
    /// </summary>
    private const string TabToken = @"\t";
    private const string PageNoToken = @"\p";
    private const string PageCountToken = @"\P";
    private const string PageXToken = @"\s";
    private const string PageXCountToken = @"\S";
    private const string PageYToken = @"\g";
    private const string PageYCountToken = @"\G";
    /// <summary>
    /// These strings serve both as sentinel cell texts produced by ApplyValueItems and as keys for
    /// images registered in the document dictionary, so one string links a cell to its picture.
    /// </summary>
    private const string GroupOpenedKey = ".GroupOpened.";
    private const string GroupClosedKey = ".GroupClosed.";
    private const string UncheckedKey = ".Unchecked.";
    private const string CheckedKey = ".Checked.";
    /// <summary>
    /// Per printed column state. In the normal view SplitIndex is the split and EndX the column's
    /// own scaled width; in the multiple-lines view SplitIndex holds the column's SubLine and EndX
    /// its cumulative right edge on that sub-line. DisplayText and CellStyle are overwritten for
    /// each measured header or row and then read back by the rendering step.
    /// </summary>
    private struct ColumnLayout
    {
        public int SplitIndex;
        public int ColumnIndex;
        public int Width;
        /// <summary>
        /// Column width as a percentage of the page width, rounded to two decimals; LeftPercent is
        /// the running sum of the columns before it.
        /// </summary>
        public double WidthPercent;
        public double LeftPercent;
        public int EndX;
        public int GroupKey;
        public string DisplayText;
        public C1.Win.List.Style CellStyle;
        public string ImageKey;
        /// <summary>
        /// Copied from the display column's Linked flag; only such columns have equal consecutive
        /// values merged into one vertical cell.
        /// </summary>
        public bool CanSplit;
        /// <summary>
        /// Set by MeasureRowHeight when the cell was not merged into the row above; RenderNormal
        /// prints DisplayText only when it is set.
        /// </summary>
        public bool IsChanged;
        public bool HasDivider;
        /// <summary>
        /// Always 1 in the normal view; in the multiple-lines view, the number of table columns the
        /// cell spans.
        /// </summary>
        public int SpanCount;
    }
    /// <summary>
    /// Orders columns by EndX so RenderMultipleLines can collect the distinct right edges as table
    /// column boundaries.
    /// </summary>
    private class PositionComparer : IComparer<GridPrinter.ColumnLayout>
    {
        public int Compare(GridPrinter.ColumnLayout x, GridPrinter.ColumnLayout y)
        {
            return x.EndX - y.EndX;
        }
    }
    /// <summary>
    /// Restores display order after the EndX sort, which RenderMultipleLines needs before it
    /// computes spans per sub-line.
    /// </summary>
    private class IndexComparer : IComparer<GridPrinter.ColumnLayout>
    {
        public int Compare(GridPrinter.ColumnLayout x, GridPrinter.ColumnLayout y)
        {
            return x.ColumnIndex - y.ColumnIndex;
        }
    }
    /// <summary>
    /// Span 1 is a plain cell, 0 is a cell covered by a merge from a row above, and a value above 1
    /// is the first row of a merge that many rows tall.
    /// </summary>
    private struct CellSpan
    {
        public int Span;
        public int Origin;

        public CellSpan(int span, int origin)
        {
            this.Span = span;
            this.Origin = origin;
        }

    }
    /// <summary>
    /// A rowCount by columns.Count array of CellSpan. Because CellSpan is a struct, every change is
    /// read with GetValue, edited on the copy and stored back with SetValue.
    /// </summary>
    private System.Array cellSpans;
    /// <summary>
    /// Pass count and current pass only feed the progress text in the CurrentRow setter.
    /// </summary>
    private int passCount;
    private int currentPass;
    /// <summary>
    /// Uses the list's own PrintInfo as the print options.
    /// </summary>
    public GridPrinter(C1.Win.List.C1List listControl) : this(listControl, listControl.PrintInfo) { }
    private GridPrinter(C1.Win.List.C1List listControl, C1.Win.List.PrintInfo printInfo)
    {
        this.list = listControl;
        this.PrintOptions = printInfo;
        // In a new instance the field is still null, so a screen Graphics (window handle zero) is
        // created here; its DpiX becomes screenDpi, the base for every pixel conversion.
        if (this.graphics == null)
        {
            this.graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero);
        }
        this.screenDpi = (int)this.graphics.DpiX;
        // With no valid printer the screen DPI stands in as the resolution.
        if (this.list.PrintInfo.PageSettings.PrinterSettings.IsValid)
        {
            this.printerResolution = this.list.PrintInfo.PageSettings.PrinterResolution.Y;
        }
        else
        {
            this.printerResolution = this.screenDpi;
        }
        // Header and footer text is split only here, at construction; later builds read the parts
        // from the arrays it fills.
        this.CreateCheckImages();
        this.SplitPageHeaderFooter();
        // Paper size and margins are in hundredths of an inch and are converted before
        // subtracting. For landscape the width and height swap first, so left and right margins
        // always reduce the printed width.
        try
        {
            int a = this.HundredthsToDoc(this.PrintOptions.PageSettings.PaperSize.Width);
            int b = this.HundredthsToDoc(this.PrintOptions.PageSettings.PaperSize.Height);
            if (this.PrintOptions.PageSettings.Landscape)
            {
                int t = a;
                a = b;
                b = t;
            }
            a -= this.HundredthsToDoc(this.PrintOptions.PageSettings.Margins.Left + this.PrintOptions.PageSettings.Margins.Right);
            b -= this.HundredthsToDoc(this.PrintOptions.PageSettings.Margins.Top + this.PrintOptions.PageSettings.Margins.Bottom);
            this.pageWidth = a;
            this.pageHeight = b;
        }
        catch
        {
            // Any exception while reading the paper size falls back to portrait A4; here the
            // margins are taken off in hundredths before a single conversion.
            PaperSize size = this.GetDefaultPaperSize();
            this.pageWidth = this.HundredthsToDoc(size.Width - this.PrintOptions.PageSettings.Margins.Left - this.PrintOptions.PageSettings.Margins.Right);
            this.pageHeight = this.HundredthsToDoc(size.Height - this.PrintOptions.PageSettings.Margins.Top - this.PrintOptions.PageSettings.Margins.Bottom);
        }
    }
    ~GridPrinter()
    {
        // Releases the screen Graphics created in the constructor.
        this.graphics.Dispose();
    }
    /// <summary>
    /// Re-runs Initialize: clears columns, rebuilds the measuring format and reloads the row count
    /// and row-height mode.
    /// </summary>
    public void Reset()
    {
        this.Initialize();
    }
    /// <summary>
    /// Builds or rebuilds the whole document. Initialize must run before the header and footer
    /// heights are set because it zeroes them. Layout comes before InitCellSpans, which sizes its
    /// array from columns.Count. A cancel in the progress form surfaces as PrintCancelException
    /// from the CurrentRow setter.
    /// </summary>
    public C1.C1PreviewClient.C1PrintDocument BuildDocument(C1.Win.List.C1PrintProgress progressForm, int maxCols = Int32.MaxValue, int maxRows = Int32.MaxValue)
    {
        this.progress = progressForm;
        this.Initialize();
        this.pageHeaderHeight = this.HundredthsToDoc(this.PrintOptions.PageHeaderHeight);
        this.pageFooterHeight = this.HundredthsToDoc(this.PrintOptions.PageFooterHeight);
        this.multipleLines = false;
        // A two-pass build starts with isFinalPass false so the first loop iteration only
        // measures.
        this.isFinalPass = !this.NeedsTwoPasses();
        // Makes split 0 the active view; the caption, header, footer and row heights read through
        // _splitter.ActiveView all refer to it from here on.
        this.list._splitter.SetActiveView(this.list.Splits[0]);
        if (this.document == null)
        {
            // The tag parentheses set here are what ReplacePageTokens wraps around page field
            // names.
            this.document = new C1.C1PreviewClient.C1PrintDocument();
            this.document.dg = ImageHelper.MeasureGraphics;
            this.document.TagOpenParen = "@@@[";
            this.document.TagCloseParen = "]@@@";
        }
        else
        {
            this.document.t();
        }
        // Fresh page settings each build, filled from the list's print settings by
        // ApplyPageSettings.
        this.document.dw.PageSettings = new C1.C1PreviewClient.C1PageSettings();
        this.ApplyPageSettings(this.document.dw.PageSettings, this.PrintOptions.PageSettings);
        C1.C1PreviewClient.RenderTable table = this.CreateTable();
        table.bm = false;
        // Fills columns and sets the table column widths; for the multiple-lines view it returns
        // at once and RenderMultipleLines builds its own layout.
        this.LayoutColumns(table);
        this.InitCellSpans();
        // One loop iteration for a single-pass build, two when the first pass must measure and
        // mark merges.
        int renderStep = this.isFinalPass ? 1 : 2;
        this.SetPassCount(renderStep);
        for (int renderI = 1; renderI <= renderStep; renderI++)
        {
            this.SetCurrentPass(renderI);
            // Runs in the final iteration only. Counters are reset so rows are written again from
            // 0, spans marked during the measuring pass are turned into row counts, and header and
            // footer areas are built once.
            if (this.isFinalPass)
            {
                this.ResetPageCounters();
                this.ComputeCellSpans(0, this.rowCount - 1);
                this.document.DefaultUnit = C1.C1PreviewClient.UnitTypeEnum.Document;
                // Header and footer areas are made only when there is text or owner drawing is on.
                if (this.PrintOptions.PageHeader != "" || this.PrintOptions.OwnerDrawPageHeader)
                {
                    this.document.dw.p = this.CreatePageHeader();
                }
                if (this.PrintOptions.PageFooter != "" || this.PrintOptions.OwnerDrawPageFooter)
                {
                    this.document.dw.q = this.CreatePageFooter();
                }
            }
            switch (this.list.DataView)
            {
                case DataViewEnum.Normal:
                    this.RenderData(table);
                    break;
                case DataViewEnum.MultipleLines:
                    this.multipleLines = true;
                    this.RenderMultipleLines(table);
                    break;
            }
            // After the first iteration isFinalPass becomes true, so a second iteration renders
            // for real.
            this.pageYCount = this.pageY;
            this.isFinalPass = true;
        }
        // Only for exports with limits: extra columns and rows beyond maxCols and maxRows are deleted after
        // rendering, and the user is warned once. The default of Int32.MaxValue leaves the table
        // untouched.
        if (table.Cols.Count > maxCols || table.Rows.Count > maxRows)
        {
            string message = "";
            if (table.Cols.Count > maxCols && table.Rows.Count > maxRows)
            {
                message = "The document contains more rows and columns than supported in the selected format. \n\nAdditional rows and columns were not saved.";
            }
            else if (table.Cols.Count > maxCols)
            {
                message = "The document contains more columns than supported in the selected format. \n\nAdditional columns were not saved.";
            }
            else if (table.Rows.Count > maxRows)
            {
                message = "The document contains more rows than supported in the selected format. \n\nAdditional rows were not saved.";
            }

            // Deletion keeps the first maxCols columns and maxRows rows; heading rows count as
            // table rows too. Example: 12 rows with maxRows 10 deletes 2 rows starting at index
            // 10.
            if (table.Cols.Count > maxCols)
                table.Cols.Delete(maxCols, table.Cols.Count - maxCols);
            if (table.Rows.Count > maxRows)
                table.Rows.Delete(maxRows, table.Rows.Count - maxRows);
      
            System.Windows.Forms.MessageBox.Show(this.list, message, "Warning",
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
        }
        this.document.Body.f.c(table);
        return this.document;
    }
    /// <summary>
    /// Replaces each page token with a field name wrapped in the document's tag parentheses. With
    /// the parentheses set in BuildDocument, "Page \p of \P" becomes "Page @@@[PageNo]@@@ of
    /// @@@[PageCount]@@@". Replace is ordinal and case-sensitive, so \p and \P are handled
    /// separately.
    /// </summary>
    public static string ReplacePageTokens(C1.C1PreviewClient.C1PrintDocument printDocument, string text)
    {
        string renderOpenParen = printDocument.TagOpenParen;
        string renderCloseParen = printDocument.TagCloseParen;
        text = text.Replace(GridPrinter.PageNoToken, renderOpenParen + "PageNo" + renderCloseParen);
        text = text.Replace(GridPrinter.PageCountToken, renderOpenParen + "PageCount" + renderCloseParen);
        text = text.Replace(GridPrinter.PageXToken, renderOpenParen + "PageX" + renderCloseParen);
        text = text.Replace(GridPrinter.PageXCountToken, renderOpenParen + "PageXCount" + renderCloseParen);
        text = text.Replace(GridPrinter.PageYToken, renderOpenParen + "PageY" + renderCloseParen);
        text = text.Replace(GridPrinter.PageYCountToken, renderOpenParen + "PageYCount" + renderCloseParen);
        return text;
    }
    /// <summary>
    /// Setting the current row also refreshes the progress text, pumps the message loop and checks
    /// for cancel, so each render loop sets it once per row.
    /// </summary>
    private int CurrentRow
    {
        get
        {
            return this.processedRow;
        }
        set
        {
            this.processedRow = value;
            if (this.progress != null)
            {
                string g = "";
                if (this.passCount > 1)
                {
                    // Only multi-pass builds append the pass text, e.g. pass 2 of 2.
                    g = " " + string.Format(C1.Win.List.Localization.Strings.Pass, this.currentPass, this.passCount);
                }
                // The row shown is one-based: CurrentRow 0 displays as row 1 of TotalRows.
                this.progress.TxtPrinting = string.Format(C1.Win.List.Localization.Strings.ProcessingRow, this.CurrentRow + 1, this.TotalRows) + g;
                // DoEvents lets the progress form repaint and register a Cancel click; the
                // exception thrown then unwinds out of BuildDocument.
                System.Windows.Forms.Application.DoEvents();
                if (this.progress.CancelClicked)
                {
                    throw new PrintCancelException();
                }
            }
        }
    }
    private void SetPassCount(int count)
    {
        this.passCount = count;
    }
    private void SetCurrentPass(int pass)
    {
        this.currentPass = pass;
    }
    private int TotalRows
    {
        get
        {
            return this.rowCount;
        }
    }
    /// <summary>
    /// A valid printer copies everything with AssignFrom. Otherwise the paper, orientation and
    /// margins are set by hand from the System.Drawing page settings.
    /// </summary>
    private void ApplyPageSettings(C1.C1PreviewClient.C1PageSettings docSettings, PageSettings pageSettings)
    {
        if (pageSettings != null && pageSettings.PrinterSettings.IsValid)
        {
            docSettings.AssignFrom(pageSettings);
        }
        else
        {
            // The printer's paper size cannot be used here, so the size comes from the page
            // settings instead.
            docSettings.UsePrinterPaperSize = false;
            PaperSize size = pageSettings.PaperSize;
            Margins margins = pageSettings.Margins;
            bool isLandscape = pageSettings.Landscape;
            // Custom paper, or a kind the preview library has no size for, gets explicit
            // dimensions and margins in hundredths of an inch.
            if (size.Kind == PaperKind.Custom || C1.C1PreviewClient.C1PageSettings.PaperByKind(size.Kind) == null)
            {
                docSettings.PaperKind = PaperKind.Custom;
                docSettings.LeftMargin = new C1.C1PreviewClient.Unit(margins.Left, C1.C1PreviewClient.UnitTypeEnum.InHs);
                docSettings.TopMargin = new C1.C1PreviewClient.Unit(margins.Top, C1.C1PreviewClient.UnitTypeEnum.InHs);
                docSettings.RightMargin = new C1.C1PreviewClient.Unit(margins.Right, C1.C1PreviewClient.UnitTypeEnum.InHs);
                docSettings.BottomMargin = new C1.C1PreviewClient.Unit(margins.Bottom, C1.C1PreviewClient.UnitTypeEnum.InHs);
                // The paper size is given in portrait terms, so landscape swaps it explicitly here
                // rather than setting a Landscape flag.
                if (isLandscape)
                {
                    docSettings.Height = new C1.C1PreviewClient.Unit(size.Width, C1.C1PreviewClient.UnitTypeEnum.InHs);
                    docSettings.Width = new C1.C1PreviewClient.Unit(size.Height, C1.C1PreviewClient.UnitTypeEnum.InHs);
                }
                else
                {
                    docSettings.Width = new C1.C1PreviewClient.Unit(size.Width, C1.C1PreviewClient.UnitTypeEnum.InHs);
                    docSettings.Height = new C1.C1PreviewClient.Unit(size.Height, C1.C1PreviewClient.UnitTypeEnum.InHs);
                }
            }
            else
            {
                // A known paper kind lets the library supply the size; only orientation, kind and
                // margins are set.
                docSettings.Landscape = isLandscape;
                docSettings.PaperKind = size.Kind;
                // Margins are converted into whatever unit the document width already uses,
                // keeping all page measures in one unit.
                C1.C1PreviewClient.UnitTypeEnum defUnits = docSettings.Width.Units;
                docSettings.LeftMargin = new C1.C1PreviewClient.Unit(StreamHelper.ConvertUnits(margins.Left, C1.C1PreviewClient.UnitTypeEnum.InHs, defUnits, 0, 0), defUnits);
                docSettings.TopMargin = new C1.C1PreviewClient.Unit(StreamHelper.ConvertUnits(margins.Top, C1.C1PreviewClient.UnitTypeEnum.InHs, defUnits, 0, 0), defUnits);
                docSettings.RightMargin = new C1.C1PreviewClient.Unit(StreamHelper.ConvertUnits(margins.Right, C1.C1PreviewClient.UnitTypeEnum.InHs, defUnits, 0, 0), defUnits);
                docSettings.BottomMargin = new C1.C1PreviewClient.Unit(StreamHelper.ConvertUnits(margins.Bottom, C1.C1PreviewClient.UnitTypeEnum.InHs, defUnits, 0, 0), defUnits);
            }
        }
    }
    /// <summary>
    /// Portrait A4 in hundredths of an inch: 210 mm / 25.4 * 100 rounds to 827 and 297 mm rounds to
    /// 1169.
    /// </summary>
    private PaperSize GetDefaultPaperSize()
    {
        return new PaperSize("A4", (int)Math.Round(210 / 25.4 * 100), (int)Math.Round(297 / 25.4 * 100));
    }
    /// <summary>
    /// Resets per-build state. NormalizeOptions runs before the row-height switch, so the switch
    /// sees LikeGrid whenever wrapping is off.
    /// </summary>
    private void Initialize()
    {
        if (this.columns == null)
        {
            this.columns = new List<GridPrinter.ColumnLayout>();
        }
        else
        {
            this.columns.Clear();
        }
        this.stringFormat = new StringFormat();
        this.stringFormat.Alignment = StringAlignment.Near;
        this.stringFormat.LineAlignment = StringAlignment.Near;
        // When wrapping is off, measured text stays on one line, matching how it will print.
        if (this.PrintOptions.WrapText == PrintInfo.WrapTextEnum.NoWrap)
        {
            this.stringFormat.FormatFlags |= StringFormatFlags.NoWrap;
        }
        this.rowCount = this.list.GetRowCount();
        this.NormalizeOptions();
        this.ResetPageCounters();
        switch (this.PrintOptions.VarRowHeight)
        {
            case PrintInfo.RowHeightEnum.LikeGrid:
                this.maxRowHeight = -1;
                break;
            case PrintInfo.RowHeightEnum.StretchToMax:
                this.maxRowHeight = this.HundredthsToDoc(this.PrintOptions.MaxRowHeight);
                break;
            case PrintInfo.RowHeightEnum.StretchToFit:
                this.maxRowHeight = 0;
                break;
            // Any other row-height mode leaves maxRowHeight at its previous value.
            default:
                break;
        }
        this.pageHeaderHeight = 0;
        this.pageFooterHeight = 0;
    }
    /// <summary>
    /// Page counters start at 1 and the table row index at 0 for every pass that writes cells.
    /// </summary>
    private void ResetPageCounters()
    {
        this.pageY = 1;
        this.pageX = 1;
        this.rowIndex = 0;
    }
    /// <summary>
    /// Fonts already in points are returned as is. Others are rebuilt from family name and point
    /// size only, which yields a regular-style font. Null stays null.
    /// </summary>
    private System.Drawing.Font GetFont(System.Drawing.Font f)
    {
        if (f != null)
        {
            if (f.Unit == System.Drawing.GraphicsUnit.Point)
            {
                return f;
            }
            return new System.Drawing.Font(f.FontFamily.Name, f.SizeInPoints, System.Drawing.GraphicsUnit.Point);
        }
        return null;
    }
    /// <summary>
    /// A null grid font never overrides anything; otherwise it overrides whenever the base style
    /// has no font or a different one.
    /// </summary>
    private bool IsFontDifferent(Font gridFont, C1.C1PreviewClient.Style baseStyle)
    {
        if (gridFont == null)
        {
            return false;
        }
        var font = baseStyle.Font;
        return (font == null || !font.Equals(gridFont));
    }
    private void SplitPageHeaderFooter()
    {
        this.pageHeaderParts = SplitSections(this.PrintOptions.PageHeader);
        this.pageFooterParts = SplitSections(this.PrintOptions.PageFooter);
    }
    /// <summary>
    /// Splits text on the \t token into at most three parts, with missing parts left as "".
    /// Example: "Left\tMid\tRight" gives "Left", "Mid", "Right"; "A\tB" gives "A", "B", ""; text
    /// without the token lands entirely in the first part. Text after a third token stays inside
    /// the right part.
    /// </summary>
    private static string[] SplitSections(string text)
    {
        string[] s = new string[] {"","",""};
        int n = text.IndexOf(GridPrinter.TabToken);
        if (n >= 0)
        {
            if (n > 0)
            {
                s[0] = text.Substring(0, n);
            }
            text = text.Substring(n + GridPrinter.TabToken.Length);
            n = text.IndexOf(GridPrinter.TabToken);
            if (n >= 0)
            {
                if (n > 0)
                {
                    s[1] = text.Substring(0, n);
                }
                s[2] = text.Substring(n + GridPrinter.TabToken.Length);
            }
            else
            {
                s[1] = text;
            }
        }
        else
        {
            s[0] = text;
        }
        return s;
    }
    private void CreateCheckImages()
    {
        // Checkbox pictures are drawn once as 13 by 13 flat bitmaps and later registered in the
        // document under CheckedKey and UncheckedKey.
        Rectangle rc = new Rectangle(0, 0, 13, 13);
        this.checkedImage = new Bitmap(13, 13);
        using (Graphics g = Graphics.FromImage(this.checkedImage))
        {
            System.Windows.Forms.ControlPaint.DrawCheckBox(g, rc, System.Windows.Forms.ButtonState.Checked | System.Windows.Forms.ButtonState.Flat);
        }

        this.uncheckedImage = new Bitmap(13, 13);
        using (Graphics g = Graphics.FromImage(this.uncheckedImage))
        {
            System.Windows.Forms.ControlPaint.DrawCheckBox(g, rc, System.Windows.Forms.ButtonState.Flat);
        }

        this.groupOpenedImage = new Bitmap(13, 13);
        // The group pictures come from the list's DefaultImages, so they print the same images the
        // list uses.
        this.groupOpenedImage = (Bitmap)this.list.DefaultImages[ImageKeys.GroupOpened];

        this.groupClosedImage = new Bitmap(13, 13);
        this.groupClosedImage = (Bitmap)this.list.DefaultImages[ImageKeys.GroupClosed];
    }
    /// <summary>
    /// Adds the picture for one of the four keys to the document dictionary only when the lookup
    /// returns -1. Other keys add nothing, and repeated calls with the same key add it once.
    /// </summary>
    private void RegisterImage(string key)
    {
        if (this.document.Dictionary.c(key) == -1)
        {
            switch (key)
            {
                case GridPrinter.CheckedKey:
                    this.document.Dictionary.a(new C1.C1PreviewClient.DictionaryImage(GridPrinter.CheckedKey, this.checkedImage));
                    break;
                case GridPrinter.UncheckedKey:
                    this.document.Dictionary.a(new C1.C1PreviewClient.DictionaryImage(GridPrinter.UncheckedKey, this.uncheckedImage));
                    break;
                case GridPrinter.GroupOpenedKey:
                    this.document.Dictionary.a(new C1.C1PreviewClient.DictionaryImage(GridPrinter.GroupOpenedKey, this.groupOpenedImage));
                    break;
                case GridPrinter.GroupClosedKey:
                    this.document.Dictionary.a(new C1.C1PreviewClient.DictionaryImage(GridPrinter.GroupClosedKey, this.groupClosedImage));
                    break;
            }
        }
    }
    /// <summary>
    /// Creates the data table with document-wide defaults. In the normal view, FitIntoArea gets
    /// "100%parent" and every other page-break mode gets "auto" with splitting and optional
    /// stretching; LayoutColumns later tests this value with IsAuto to choose absolute or
    /// percentage column widths.
    /// </summary>
    private C1.C1PreviewClient.RenderTable CreateTable()
    {
        C1.C1PreviewClient.RenderTable table = new C1.C1PreviewClient.RenderTable(this.document);
        switch (this.list.DataView)
        {
            case DataViewEnum.Normal:
                if (this.PrintOptions.PageBreak == PrintInfo.PageBreaksEnum.FitIntoArea)
                {
                    table.ca = new C1.C1PreviewClient.Unit("100%parent");
                }
                else
                {
                    table.ca = "auto";
                    table.bu = C1.C1PreviewClient.SplitBehaviorEnum.SplitIfNeeded;
                    // Only ExtendAll and ExtendLast stretch columns; other FillAreaWidth values
                    // leave the table unstretched.
                    switch (this.PrintOptions.FillAreaWidth)
                    {
                        case PrintInfo.FillEmptyEnum.ExtendAll:
                            table.StretchColumns = C1.C1PreviewClient.StretchTableEnum.AllVectors;
                            break;
                        case PrintInfo.FillEmptyEnum.ExtendLast:
                            table.StretchColumns = C1.C1PreviewClient.StretchTableEnum.LastVectorOnPage;
                            break;
                    }
                }
                break;
            case DataViewEnum.MultipleLines:
                table.ca = new C1.C1PreviewClient.Unit("100%parent");
                break;
        }
        table.cg.Font = this.GetFont(this.list.Style.Font);
        table.cg.GridLines.All = C1.C1PreviewClient.LineDef.Default;
        // Default padding for every cell; ApplyStyle overrides only the sides whose grid padding
        // is non-zero.
        table.CellStyle.Padding.All = "5doc";
        switch (this.PrintOptions.WrapText)
        {
            case PrintInfo.WrapTextEnum.NoWrap:
                table.cg.WordWrap = false;
                break;
            case PrintInfo.WrapTextEnum.Wrap:
                table.cg.WordWrap = true;
                break;
            // LikeColumn leaves the table default so CreateCellObject can take wrapping from each
            // column's style.
            case PrintInfo.WrapTextEnum.LikeColumn:
                break;
        }
        table.cg.TextAlignHorz = C1.C1PreviewClient.AlignHorzEnum.Left;
        table.cg.TextAlignVert = C1.C1PreviewClient.AlignVertEnum.Top;
        // Grid colors become the table defaults; ApplyStyle then writes cell colors only where
        // they differ.
        if (this.PrintOptions.UseGridColors)
        {
            table.cg.TextColor = this.list.Style.ForeColor;
            table.cg.BackColor = this.list.Style.BackColor;
        }
        return table;
    }
    /// <summary>
    /// Fills in defaults and resolves conflicting options by writing into PrintOptions itself:
    /// StretchToMax with no height gets 30, and NoWrap forces LikeGrid row heights because rows
    /// cannot grow without wrapping.
    /// </summary>
    private void NormalizeOptions()
    {
        if (this.PrintOptions.VarRowHeight == PrintInfo.RowHeightEnum.StretchToMax && this.PrintOptions.MaxRowHeight == 0)
        {
            this.PrintOptions.MaxRowHeight = 30;
        }
        if (this.PrintOptions.WrapText == PrintInfo.WrapTextEnum.NoWrap)
        {
            this.PrintOptions.VarRowHeight = PrintInfo.RowHeightEnum.LikeGrid;
        }
    }
    /// <summary>
    /// Height on each page that data rows cannot use: page header and footer, plus the caption and
    /// the column header, column footer and footer row heights of the active view (caption only in
    /// the multiple-lines view). MeasureRowHeight uses it to keep one row within a page.
    /// </summary>
    private int GetReservedHeight()
    {
        int h = this.pageHeaderHeight + this.pageFooterHeight;
        switch (this.list.DataView)
        {
            case DataViewEnum.Normal:
                h += this.PixelsToDoc(this.list.CaptionHeight + this.list._splitter.ActiveView.columnFooterHeight + this.list._splitter.ActiveView.columnHeaderHeight + this.list._splitter.ActiveView.footerRowHeight);
                break;
            case DataViewEnum.MultipleLines:
                h += this.PixelsToDoc(this.list.CaptionHeight);
                break;
        }
        return h;
    }
    /// <summary>
    /// Measures text wrapped to the given width, converted from document units to screen pixels,
    /// and adds 2 to the height; the result is in pixels and callers convert it back.
    /// </summary>
    private int MeasureHeight(string text, Font font, int docWidth)
    {
        SizeF width = new SizeF(this.DocToPixels(docWidth), 0);
        return (int)this.graphics.MeasureString(text, font, width, this.stringFormat).Height + 2;
    }
    /// <summary>
    /// Maps a cell's raw text through the column's value items: a matching item's display value
    /// replaces the text, and otherwise the text itself is used. Checkbox columns become a check
    /// key, and picture values move into the style as the foreground image.
    /// </summary>
    private void ApplyValueItems(C1.Win.List.C1DisplayColumn column, ref string text, ref C1.Win.List.Style style)
    {
        PresentationEnum pe = column.DataColumn.ValueItems.Presentation;
        object o = null;
        ValueItem item = column.DataColumn.ValueItems.FindItem(text);
        if (item != null)
        {
            o = item.DisplayValue;
        }
        else
        {
            o = text;
        }
        if (pe == PresentationEnum.CheckBox)
        {
            // Checkbox text is compared in lower case. Example: "True" becomes "true", which is
            // not in the false list, so the cell prints the checked box. "0", "no", "false" and ""
            // print unchecked.
            if (o is string)
                text = ((string)o).ToLower();
            else
                text = text.ToLower();

            if (text == "false" || text == "0" || text == "" || text == "no")
            {
                text = GridPrinter.UncheckedKey;
            }
            else
            {
                text = GridPrinter.CheckedKey;
            }
        }
        else if (pe == PresentationEnum.RadioButton)
        {
        }
        else if (o is Image)
        {
            // Without AnnotatePicture the text is dropped and the picture prints alone.
            style.ForegroundImage = (Image)o;
            if (!column.DataColumn.ValueItems.AnnotatePicture)
            {
                text = "";
                style.ForeGroundPicturePosition = ForeGroundPicturePositionEnum.PictureOnly;
            }
        }
        else if (o is string)
        {
            text = (string)o;
        }
    }
    /// <summary>
    /// Fills split-page tokens now and marks the text with "#p$" so CreateCellObject knows to turn
    /// the remaining \p and \P tokens into document fields. Empty text is returned unmarked.
    /// </summary>
    private string PreparePageText(string text)
    {
        if (text.Length == 0)
        {
            return text;
        }
        string r = text;

        if (this.multipleLines)
        {
            // In the multiple-lines view the horizontal counts become 1 and the vertical tokens
            // are redirected to the overall page tokens.
            r = r.Replace("\\s", "1");
            r = r.Replace("\\S", "1");
            r = r.Replace("\\g", "\\p");
            r = r.Replace("\\G", "\\P");
        }
        else
        {
            // Normal view tokens take the counter values held at the moment the header or footer
            // is built.
            r = r.Replace("\\s", this.pageX.ToString());
            r = r.Replace("\\S", this.pageXCount.ToString());
            r = r.Replace("\\g", this.pageY.ToString());
            r = r.Replace("\\G", this.pageYCount.ToString());
        }
        return "#p$" + r;
    }
    /// <summary>
    /// Acts only when at least one side is wider than 1 pixel. It then clears all borders of the
    /// owner and sets each wider side, converted from pixels at screen DPI to points, in the style
    /// color or black when the color is empty. Sides of 1 pixel or less end up with no border.
    /// </summary>
    private void ApplyBorders(C1.C1PreviewClient.IStyleOwner owner, C1.Win.List.Style style)
    {
        Color borderColor = Color.Black;
        if (style.Borders.Top > 1 || style.Borders.Right > 1 || style.Borders.Bottom > 1 || style.Borders.Left > 1)
        {
            if (!(style.Borders.Color.IsEmpty))
            {
                borderColor = style.Borders.Color;
            }
            string s;
            // Invariant "." separator and the default two decimals keep the unit string parseable
            // in any culture, e.g. 1.5 becomes "1.50pt".
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberDecimalSeparator = ".";
            owner.Style.Borders.All = C1.C1PreviewClient.LineDef.Empty;
            if (style.Borders.Top > 1)
            {
                double cnvt = StreamHelper.ConvertUnits(style.Borders.Top, C1.C1PreviewClient.UnitTypeEnum.Pixel, C1.C1PreviewClient.UnitTypeEnum.Point, this.screenDpi, 0);
                s = cnvt.ToString("f", nfi) + "pt";
                owner.Style.Borders.Top = new C1.C1PreviewClient.LineDef(s, borderColor);
            }
            if (style.Borders.Right > 1)
            {
                double cnvt = StreamHelper.ConvertUnits(style.Borders.Right, C1.C1PreviewClient.UnitTypeEnum.Pixel, C1.C1PreviewClient.UnitTypeEnum.Point, this.screenDpi, 0);
                s = cnvt.ToString("f", nfi) + "pt";
                owner.Style.Borders.Right = new C1.C1PreviewClient.LineDef(s, borderColor);
            }
            if (style.Borders.Bottom > 1)
            {
                double cnvt = StreamHelper.ConvertUnits(style.Borders.Bottom, C1.C1PreviewClient.UnitTypeEnum.Pixel, C1.C1PreviewClient.UnitTypeEnum.Point, this.screenDpi, 0);
                s = cnvt.ToString("f", nfi) + "pt";
                owner.Style.Borders.Bottom = new C1.C1PreviewClient.LineDef(s, borderColor);
            }
            if (style.Borders.Left > 1)
            {
                s = (StreamHelper.ConvertUnits(style.Borders.Left, C1.C1PreviewClient.UnitTypeEnum.Pixel, C1.C1PreviewClient.UnitTypeEnum.Point, this.screenDpi, 0)).ToString("f", nfi) + "pt";
                owner.Style.Borders.Left = new C1.C1PreviewClient.LineDef(s, borderColor);
            }
        }
    }
    /// <summary>
    /// A second pass is needed only in the normal view, when the header or footer uses \G (page
    /// rows count) or when any printed column is linked or has a level above 0.
    /// </summary>
    private bool NeedsTwoPasses()
    {
        bool renderSplitHeader = this.list.DataView == DataViewEnum.Normal;
        if (renderSplitHeader)
        {
            renderSplitHeader = (!(this.PrintOptions.PageHeader == "") && (this.PrintOptions.PageHeader.IndexOf(GridPrinter.PageYCountToken) >= 0)) ||
                (!(this.PrintOptions.PageFooter == "") && (this.PrintOptions.PageFooter.IndexOf(GridPrinter.PageYCountToken) >= 0));
            renderSplitHeader = renderSplitHeader || this.HasMergeableColumns();
        }
        return renderSplitHeader;
    }
    /// <summary>
    /// Scans split 0, or every horizontal split when PrintHorizontalSplits is on, the same splits
    /// LayoutColumns prints; only visible columns count.
    /// </summary>
    private bool HasMergeableColumns()
    {
        int sc = 1;
        bool r = false;
        if (this.list.PrintInfo.PrintHorizontalSplits)
        {
            sc = this.list.Splits.ColCount;
        }
        for (int i = 0; i < sc; ++i)
        {
            for (int j = 0; j < this.list.Splits[i].DisplayColumns.Count; ++j)
            {
                if (this.list.Splits[i].DisplayColumns[j].Visible)
                {
                    if (this.list.Splits[i].DisplayColumns[j].Linked || this.list.Splits[i].DisplayColumns[j].DataColumn.Level > 0)
                    {
                        r = true;
                    }
                }
            }
        }
        return r;
    }
    /// <summary>
    /// Copies a grid style onto a preview object, writing each property only where it differs from
    /// baseStyle so inherited values stay shared. The grid style's own Font is replaced by its
    /// point-based version along the way.
    /// </summary>
    private void ApplyStyle(C1.C1PreviewClient.IStyleOwner owner, C1.Win.List.Style style, C1.C1PreviewClient.Style baseStyle)
    {
        if (this.PrintOptions.UseGridColors)
        {
            if (baseStyle.TextColor != style.ForeColor)
                owner.Style.TextColor = style.ForeColor;
            if (baseStyle.BackColor != style.BackColor)
                owner.Style.BackColor = style.BackColor;
        }
        style.Font = this.GetFont(style.Font);
        if (this.IsFontDifferent(style.Font, baseStyle))
            owner.Style.Font = style.Font;
        // Each draw mode sets every image alignment flag so nothing is left over from an inherited
        // style; other modes set the image without alignment.
        if (style.BackgroundImage != null)
        {
            owner.Style.BackgroundImage = style.BackgroundImage;
            switch (style.BackgroundPictureDrawMode)
            {
                case BackgroundPictureDrawModeEnum.Center:
                    owner.Style.BackgroundImageAlign.AlignHorz = C1.C1PreviewClient.ImageAlignHorzEnum.Center;
                    owner.Style.BackgroundImageAlign.AlignVert = C1.C1PreviewClient.ImageAlignVertEnum.Center;
                    owner.Style.BackgroundImageAlign.BestFit = false;
                    owner.Style.BackgroundImageAlign.KeepAspectRatio = true;
                    owner.Style.BackgroundImageAlign.StretchHorz = false;
                    owner.Style.BackgroundImageAlign.StretchVert = false;
                    owner.Style.BackgroundImageAlign.TileHorz = false;
                    owner.Style.BackgroundImageAlign.TileVert = false;
                    break;
                case BackgroundPictureDrawModeEnum.Stretch:
                    owner.Style.BackgroundImageAlign.AlignHorz = C1.C1PreviewClient.ImageAlignHorzEnum.Left;
                    owner.Style.BackgroundImageAlign.AlignVert = C1.C1PreviewClient.ImageAlignVertEnum.Top;
                    owner.Style.BackgroundImageAlign.BestFit = false;
                    owner.Style.BackgroundImageAlign.KeepAspectRatio = false;
                    owner.Style.BackgroundImageAlign.StretchHorz = true;
                    owner.Style.BackgroundImageAlign.StretchVert = true;
                    owner.Style.BackgroundImageAlign.TileHorz = false;
                    owner.Style.BackgroundImageAlign.TileVert = false;
                    break;
                case BackgroundPictureDrawModeEnum.Tile:
                    owner.Style.BackgroundImageAlign.AlignHorz = C1.C1PreviewClient.ImageAlignHorzEnum.Left;
                    owner.Style.BackgroundImageAlign.AlignVert = C1.C1PreviewClient.ImageAlignVertEnum.Top;
                    owner.Style.BackgroundImageAlign.BestFit = false;
                    owner.Style.BackgroundImageAlign.KeepAspectRatio = true;
                    owner.Style.BackgroundImageAlign.StretchHorz = false;
                    owner.Style.BackgroundImageAlign.StretchVert = false;
                    owner.Style.BackgroundImageAlign.TileHorz = true;
                    owner.Style.BackgroundImageAlign.TileVert = true;
                    break;
            }
        }
        this.ApplyBorders(owner, style);
        // Table cells keep padding in CellStyle, other owners in Style; only non-zero grid padding
        // sides are written.
        C1.C1PreviewClient.Style s = owner is C1.C1PreviewClient.TableCell ? ((C1.C1PreviewClient.TableCell)owner).CellStyle : owner.Style;
        if (style.Padding.Left != 0)
        {
            s.Padding.Left = this.PixelsToUnit(style.Padding.Left);
        }
        if (style.Padding.Right != 0)
        {
            s.Padding.Right = this.PixelsToUnit(style.Padding.Right);
        }
        if (style.Padding.Top != 0)
        {
            s.Padding.Top = this.PixelsToUnit(style.Padding.Top);
        }
        if (style.Padding.Bottom != 0)
        {
            s.Padding.Bottom = this.PixelsToUnit(style.Padding.Bottom);
        }
    }
    /// <summary>
    /// Converts pixels at screen DPI to a document Unit, keeping the fraction.
    /// </summary>
    private C1.C1PreviewClient.Unit PixelsToUnit(int pixels)
    {
        double inDocUnit = StreamHelper.ConvertUnits(pixels, C1.C1PreviewClient.UnitTypeEnum.Pixel, C1.C1PreviewClient.UnitTypeEnum.Document, this.screenDpi, 0);
        return new C1.C1PreviewClient.Unit(inDocUnit, C1.C1PreviewClient.UnitTypeEnum.Document);
    }
    /// <summary>
    /// Like PixelsToUnit but rounded to a whole document unit for integer layout math.
    /// </summary>
    private int PixelsToDoc(int pixels)
    {
        double d = StreamHelper.ConvertUnits(pixels, C1.C1PreviewClient.UnitTypeEnum.Pixel, C1.C1PreviewClient.UnitTypeEnum.Document, this.screenDpi, 0);
        return (int)Math.Round(d);
    }
    /// <summary>
    /// Converts hundredths of an inch, the unit of paper sizes and margins, to rounded document
    /// units.
    /// </summary>
    private int HundredthsToDoc(int hundredths)
    {
        double inDocUnit = StreamHelper.ConvertUnits(hundredths, C1.C1PreviewClient.UnitTypeEnum.InHs, C1.C1PreviewClient.UnitTypeEnum.Document, 0, 0);
        return (int)Math.Round(inDocUnit);
    }

    /// <summary>
    /// Reverse of PixelsToDoc, used for measuring widths and owner-drawn image sizes.
    /// </summary>
    private int DocToPixels(int docUnits)
    {
        double inDocUnit = StreamHelper.ConvertUnits(docUnits, C1.C1PreviewClient.UnitTypeEnum.Document, C1.C1PreviewClient.UnitTypeEnum.Pixel, 0, this.screenDpi);
        return (int)Math.Round(inDocUnit);
    }


    /// <summary>
    /// Returns the counter's current value as the name and then advances it, giving names "0", "1",
    /// "2" and so on.
    /// </summary>
    private string NextName()
    {
        string name = (this.nameCounter).ToString();
        ++this.nameCounter;
        return name;
    }
    /// <summary>
    /// Builds plain text when there is no picture and no image key. Otherwise the text and image
    /// are placed in one area, laid out by the picture position. The check image keys always print
    /// as a picture only. The widthPercent value is a width in percent of the parent and is
    /// applied only when owner is not a table cell.
    /// </summary>
    private C1.C1PreviewClient.RenderObject CreateCellObject(C1.Win.List.Style style, String cellText, double widthPercent, C1.C1PreviewClient.IStyleOwner owner, String imageKey)
    {
        Image imageCell = null;
        ForeGroundPicturePositionEnum imagePlace;
        // Check key texts print as the registered checkbox picture only, whatever picture position
        // the style holds.
        if (cellText == GridPrinter.CheckedKey || cellText == GridPrinter.UncheckedKey)
        {
            imageKey = cellText;
            imagePlace = ForeGroundPicturePositionEnum.PictureOnly;
        }
        else
        {
            imageCell = style.ForegroundImage;
            imagePlace = style.ForeGroundPicturePosition;
        }
        C1.C1PreviewClient.RenderText text = new C1.C1PreviewClient.RenderText(this.document);
        // Texts marked by PreparePageText get document page fields and lose the
        // four-character-long check "#p$" prefix; the replacement runs first, then the first three
        // characters are cut.
        if (cellText.Length > 3 && cellText.Substring(0, 3) == "#p$")
        {
            cellText = GridPrinter.ReplacePageTokens(this.document, cellText);
            cellText = cellText.Substring(3);
        }
        text.Text = cellText;
        text.Name = this.NextName();
        text.bu = C1.C1PreviewClient.SplitBehaviorEnum.Never;
        C1.C1PreviewClient.ImageAlign imageAlign = new C1.C1PreviewClient.ImageAlign();
        imageAlign.BestFit = false;
        imageAlign.KeepAspectRatio = true;
        AlignHorzEnum horizontalAlignment = style.HorizontalAlignment;
        // General alignment right-aligns numbers and left-aligns everything else, as decided by
        // TextChecks.IsNumber on the final cell text.
        if (horizontalAlignment == AlignHorzEnum.General)
        {
            horizontalAlignment = TextChecks.IsNumber(cellText) ? AlignHorzEnum.Far : AlignHorzEnum.Near;
        }
        AlignHorzEnum e_horizontalAlignment;
        switch (horizontalAlignment)
        {
            case AlignHorzEnum.Near:
            // Near and any unknown value keep the table's left text alignment and place the
            // picture on the left.
            default:
                e_horizontalAlignment = AlignHorzEnum.Near;
                imageAlign.AlignHorz = C1.C1PreviewClient.ImageAlignHorzEnum.Left;
                break;
            case AlignHorzEnum.Far:
                e_horizontalAlignment = AlignHorzEnum.Far;
                text.cg.TextAlignHorz = C1.C1PreviewClient.AlignHorzEnum.Right;
                imageAlign.AlignHorz = C1.C1PreviewClient.ImageAlignHorzEnum.Right;
                break;
            case AlignHorzEnum.Center:
                e_horizontalAlignment = AlignHorzEnum.Center;
                text.cg.TextAlignHorz = C1.C1PreviewClient.AlignHorzEnum.Center;
                imageAlign.AlignHorz = C1.C1PreviewClient.ImageAlignHorzEnum.Center;
                break;
        }
        switch (style.VerticalAlignment)
        {
            case AlignVertEnum.Top:
            default:
                imageAlign.AlignVert = C1.C1PreviewClient.ImageAlignVertEnum.Top;
                break;
            case AlignVertEnum.Bottom:
                text.cg.TextAlignVert = C1.C1PreviewClient.AlignVertEnum.Bottom;
                imageAlign.AlignVert = C1.C1PreviewClient.ImageAlignVertEnum.Bottom;
                break;
            case AlignVertEnum.Center:
                text.cg.TextAlignVert = C1.C1PreviewClient.AlignVertEnum.Center;
                imageAlign.AlignVert = C1.C1PreviewClient.ImageAlignVertEnum.Center;
                break;
        }
        // Only LikeColumn lets the column style decide wrapping per cell.
        if (this.PrintOptions.WrapText == PrintInfo.WrapTextEnum.LikeColumn)
        {
            text.cg.WordWrap = style.WrapText;
        }
        // Plain text path. With no owner the style is compared with the document style; a table
        // cell owner takes the style itself; any other owner gets the width percentage, when
        // positive, and the style on the text object.
        if (imageCell == null && string.IsNullOrEmpty(imageKey))
        {
            if (owner == null)
            {
                this.ApplyStyle(text, style, this.document.Style);
            }
            else
            {
                if (owner is C1.C1PreviewClient.TableCell)
                {
                    this.ApplyStyle(owner, style, owner.Style);
                }
                else
                {
                    if (widthPercent > 0)
                    {
                        text.ca = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}%parent.width", widthPercent);
                    }
                    this.ApplyStyle(text, style, owner.Style);
                }
            }
            return text;
        }
        else
        {
            // Picture path: the text and picture share one area, and the style goes on the same
            // targets as in the text path.
            C1.C1PreviewClient.RenderImage image = new C1.C1PreviewClient.RenderImage(this.document);
            image.Name = this.NextName();
            // A style picture is set directly; a key is registered once in the dictionary and
            // referenced by name, so all check cells share one stored image.
            if (string.IsNullOrEmpty(imageKey))
            {
                image.c = imageCell;
            }
            else
            {
                this.RegisterImage(imageKey);
                image.d = imageKey;
            }
            image.cg.ImageAlign = imageAlign;
            C1.C1PreviewClient.RenderArea area = new C1.C1PreviewClient.RenderArea();
            area.Name = this.NextName();
            if (owner == null)
            {
                this.ApplyStyle(area, style, this.document.Style);
            }
            else
            {
                if (owner is C1.C1PreviewClient.TableCell)
                {
                    this.ApplyStyle(owner, style, owner.Style);
                }
                else
                {
                    if (widthPercent > 0)
                    {
                        area.ca =  String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}%parent.width", widthPercent);
                    }
                    this.ApplyStyle(area, style, owner.Style);
                }
            }
            area.br.c(text);
            area.br.c(image);
            // The layout strings tie the text and picture to each other through next, prev and
            // parent references, so their meaning depends on the text being added before the
            // picture. Far-aligned text flips LeftOfText and RightOfText so the picture stays
            // beside the text. PictureOnly and TextOnly collapse the other part.
            switch (imagePlace)
            {
                case ForeGroundPicturePositionEnum.Near:
                    text.by = "next.right";
                    text.bz = "0";
                    text.ca = "parent.width-next.width";
                    image.by = "0";
                    image.bz = "0";
                    image.ca = C1.C1PreviewClient.Unit.Auto;
                    break;
                case ForeGroundPicturePositionEnum.Far:
                    text.by = "0";
                    text.bz = "0";
                    text.ca = "parent.width-next.width";
                    image.by = "parent.right-width";
                    image.bz = "0";
                    image.ca = C1.C1PreviewClient.Unit.Auto;
                    break;
                case ForeGroundPicturePositionEnum.LeftOfText:
                    if (e_horizontalAlignment == AlignHorzEnum.Far)
                    {
                        text.by = "parent.right-width";
                        text.bz = "0";
                        text.ca = C1.C1PreviewClient.Unit.Auto;
                        image.by = "prev.left-width";
                        image.bz = "0";
                        image.ca = C1.C1PreviewClient.Unit.Auto;
                    }
                    else
                    {
                        text.by = "next.right";
                        text.bz = "0";
                        text.ca = "parent.width-next.width";
                        image.by = "0";
                        image.bz = "0";
                        image.ca = C1.C1PreviewClient.Unit.Auto;
                    }
                    break;
                case ForeGroundPicturePositionEnum.RightOfText:
                    if (e_horizontalAlignment == AlignHorzEnum.Far)
                    {
                        text.by = "0";
                        text.bz = "0";
                        text.ca = "parent.width-next.width";
                        image.by = "parent.right-width";
                        image.bz = "0";
                        image.ca = C1.C1PreviewClient.Unit.Auto;
                    }
                    else
                    {
                        text.ca = C1.C1PreviewClient.Unit.Auto;
                        image.by = "prev.right";
                        image.bz = "0";
                        image.ca = C1.C1PreviewClient.Unit.Auto;
                    }
                    break;
                case ForeGroundPicturePositionEnum.TopOfText:
                    text.by = "0";
                    text.bz = "next.bottom";
                    image.ca = "100%";
                    break;
                case ForeGroundPicturePositionEnum.BottomOfText:
                    image.ca = "100%";
                    break;
                case ForeGroundPicturePositionEnum.PictureOnly:
                    text.cp = C1.C1PreviewClient.VisibilityEnum.Collapse;
                    image.ca = "100%";
                    break;
                case ForeGroundPicturePositionEnum.TextOnly:
                    image.cp = C1.C1PreviewClient.VisibilityEnum.Collapse;
                    break;
            }
            return area;
        }
    }
    /// <summary>
    /// Writes the list caption as one row spanning all columns, only on the final pass and only
    /// when the caption is not blank. In the normal view the cell is copied onto every horizontal
    /// page slice.
    /// </summary>
    private void RenderCaption(C1.C1PreviewClient.RenderTable table)   //with Caption
    {
        if (this.list.Caption.Trim() != "" && this.isFinalPass)
        {
            C1.Win.List.Style s = this.list.CaptionStyle;
            table.Rows[this.rowIndex].Height = new C1.C1PreviewClient.Unit(this.PixelsToDoc(this.list.CaptionHeight), C1.C1PreviewClient.UnitTypeEnum.Document);
            table.Cells[this.rowIndex, 0].RenderObject = this.CreateCellObject(s, this.list.Caption, 100, null, "");
            switch (this.list.DataView)
            {
                case DataViewEnum.Normal:
                    table.Cells[this.rowIndex, 0].SpanCols = this.columns.Count;
                    table.Cells[this.rowIndex, 0].HorzSplitBehavior = C1.C1PreviewClient.CellSplitBehaviorEnum.Copy;
                    break;
                case DataViewEnum.MultipleLines:
                    table.Cells[this.rowIndex, 0].SpanCols = table.Cols.Count;
                    break;
            }
            this.hasCaption = true;
            this.rowIndex++;
        }
    }
    /// <summary>
    /// Writes one caption cell per split, grouping consecutive columns with the same SplitIndex.
    /// Example: columns in splits 0, 0, 1 give a cell at column 0 spanning 2 and a cell at column 2
    /// spanning 1, each with the summed width percentage.
    /// </summary>
    private void RenderSplitHeaders(C1.C1PreviewClient.RenderTable table)   //with headers of splits
    {
        if (this.list._splitter.ActiveView.splitHeaderText.Trim() != "" && this.isFinalPass)
        {
            table.Rows[this.rowIndex].Height = new C1.C1PreviewClient.Unit(this.PixelsToDoc(this.list._splitter.ActiveView.columnFooterHeight), C1.C1PreviewClient.UnitTypeEnum.Document);
            for (int i = 0; i < this.columns.Count; )
            {
                int s = this.columns[i].SplitIndex;
                C1.Win.List.Style c = this.list.Splits[s].CaptionStyle;
                string a1 = this.list.Splits[s].Caption;
                double w = 0;
                int m = 0;
                while (i < this.columns.Count && s == this.columns[i].SplitIndex)
                {
                    w += this.columns[i].WidthPercent;
                    ++i;
                    ++m;
                }
                this.currentCell = table.Cells[this.rowIndex, i - m];
                this.currentCell.RenderObject = this.CreateCellObject(c, a1, w, this.currentCell, "");
                this.currentCell.SpanCols = m;
            }
            this.hasSplitHeader = true;
            this.rowIndex++;
        }
    }
    /// <summary>
    /// Works out the header height on every pass but writes cells only on the final one. Height
    /// follows the same rule as data rows: grow to the measured text unless LikeGrid, then cap at
    /// maxRowHeight when positive.
    /// </summary>
    private void RenderColumnHeaders(C1.C1PreviewClient.RenderTable table) //with ColumnHeaders
    {
        if (this.list.ColumnHeaders)
        {
            int height = this.PixelsToDoc(this.list._splitter.ActiveView.columnHeaderHeight);
            // Besides measuring, this refreshes every column's DisplayText and CellStyle to the
            // heading caption and style, which the write loop below then prints.
            int maxHeight = this.MeasureHeaderHeight();
            if (this.maxRowHeight >= 0)
            {
                if (height < maxHeight)
                {
                    height = maxHeight;
                }
                if (this.maxRowHeight > 0 && height > this.maxRowHeight)
                {
                    height = this.maxRowHeight;
                }
            }
            if (this.isFinalPass)
            {
                if (this.PrintOptions.VarRowHeight != PrintInfo.RowHeightEnum.LikeGrid)
                {
                    table.Rows[this.rowIndex].Height = new C1.C1PreviewClient.Unit(height, C1.C1PreviewClient.UnitTypeEnum.Document);
                }
                else
                {
                    table.Rows[this.rowIndex].Height = C1.C1PreviewClient.Unit.Auto;
                }
                for (int i = 0; i < this.columns.Count; ++i)
                {
                    ColumnLayout col = this.columns[i];
                    this.currentCell = table.Cells[this.rowIndex, i];
                    this.currentCell.RenderObject = this.CreateCellObject(col.CellStyle, col.DisplayText, col.WidthPercent, this.currentCell, "");
                }
                this.hasColumnHeaders = true;
                this.rowIndex++;
            }
        }
    }
    /// <summary>
    /// Writes one footer row with each column's footer text and style, final pass only. With
    /// RepeatColumnFooters the row is marked as a page footer so it repeats on every page.
    /// </summary>
    private void RenderColumnFooters(C1.C1PreviewClient.RenderTable table)   //with Footers
    {
        if (!this.isFinalPass)
            return;
        if (this.list.ColumnFooters)
        {
            table.Rows[this.rowIndex].Height = new C1.C1PreviewClient.Unit(this.PixelsToDoc(this.list._splitter.ActiveView.footerRowHeight), C1.C1PreviewClient.UnitTypeEnum.Document);
            for (int i = 0; i < this.columns.Count; ++i)
            {
                ColumnLayout c = this.columns[i];
                C1.Win.List.Style s = this.list.Splits[c.SplitIndex].DisplayColumns[c.ColumnIndex].FooterStyle;
                string footer = this.list.Splits[c.SplitIndex].DisplayColumns[c.ColumnIndex].DataColumn.FooterText;
                this.currentCell = table.Cells[this.rowIndex, i];
                this.currentCell.RenderObject = this.CreateCellObject(s, footer, c.WidthPercent, this.currentCell, "");
            }
            if (this.PrintOptions.RepeatColumnFooters)
            {
                table.RowGroups[this.rowIndex, 1].PageFooter = true;
            }
            this.rowIndex++;
        }
    }
    /// <summary>
    /// Compares ARGB values so both named and unnamed pure white match; such a background becomes
    /// transparent.
    /// </summary>
    private void ClearWhiteBackground(C1.C1PreviewClient.Style style)
    {
        if (style.BackColor.ToArgb() == Color.White.ToArgb())
            style.BackColor = Color.Transparent;
    }
    /// <summary>
    /// Owner drawing hands a drawing area of the configured height to the list's header event.
    /// Otherwise the \t parts choose one text object with the matching alignment, or three objects
    /// for left, center and right when more than one part is filled.
    /// </summary>
    private C1.C1PreviewClient.RenderObject CreatePageHeader()
    {
        if (this.PrintOptions.OwnerDrawPageHeader)
        {
            C1.Win.List.C1OwnerDrawPrint print = new C1.Win.List.C1OwnerDrawPrint(this.document);
            // PageHeaderHeight is in hundredths of an inch and is passed divided by 100.
            print.SetHeight(this.PrintOptions.PageHeaderHeight / 100f);
            print.StartArea();
            C1.Win.List.OwnerDrawPageEventArgs e = new C1.Win.List.OwnerDrawPageEventArgs(print);
            this.list.RaiseOwnerDrawPageHeader(e);
            print.EndArea();
            return print.GetArea();
        }
        else
        {
            C1.C1PreviewClient.RenderArea pageHeaderTable = new C1.C1PreviewClient.RenderArea(this.document);
            pageHeaderTable.Name = "pageHeader";
            pageHeaderTable.cb = new C1.C1PreviewClient.Unit(this.pageHeaderHeight, C1.C1PreviewClient.UnitTypeEnum.Document);
            Style s = this.PrintOptions.PageHeaderStyle;
            s.VerticalAlignment = AlignVertEnum.Center;
            // Only the left part (or nothing) is filled: the style's own alignment is kept when it
            // is Near, Far or Center, and any other value falls back to Near.
            if (this.pageHeaderParts[1] == "" && this.pageHeaderParts[2] == "")
            {
                if (s.HorizontalAlignment != AlignHorzEnum.Near &&
                    s.HorizontalAlignment != AlignHorzEnum.Far &&
                    s.HorizontalAlignment != AlignHorzEnum.Center)
                {
                    s.HorizontalAlignment = AlignHorzEnum.Near;
                }
                C1.C1PreviewClient.RenderObject renderObject = this.CreateCellObject(s, this.PreparePageText(this.pageHeaderParts[0]), 100d, this.currentCell, "");
                renderObject.cb = "100%parent";
                pageHeaderTable.br.c(renderObject);
                
            }
            else if (this.pageHeaderParts[0] == "" && this.pageHeaderParts[2] == "")
            {
                s.HorizontalAlignment = AlignHorzEnum.Center;
                C1.C1PreviewClient.RenderObject renderObject = this.CreateCellObject(s, this.PreparePageText(this.pageHeaderParts[1]), 100, this.currentCell, "");
                renderObject.cb = "100%parent";
                pageHeaderTable.br.c(renderObject);
             
            }
            else if (this.pageHeaderParts[0] == "" && this.pageHeaderParts[1] == "")
            {
                s.HorizontalAlignment = AlignHorzEnum.Far;
                C1.C1PreviewClient.RenderObject renderObject = this.CreateCellObject(s, this.PreparePageText(this.pageHeaderParts[2]), 100, this.currentCell, "");
                renderObject.cb = "100%parent";
                pageHeaderTable.br.c(renderObject);
                
            }
            else
            {
                // Three objects share the area. The same style object is reused with its alignment
                // changed before each CreateCellObject call, which reads the alignment
                // immediately, so each part keeps its own alignment. White fills are cleared on
                // each part.
                s.HorizontalAlignment = AlignHorzEnum.Near;
                C1.C1PreviewClient.RenderObject renderObject = this.CreateCellObject(s, this.PreparePageText(this.pageHeaderParts[0]), 100, this.currentCell, "");
                renderObject.by = "0";
                renderObject.bz = "0";
                renderObject.cb = "100%parent";
                this.ClearWhiteBackground(renderObject.cg);
                pageHeaderTable.br.c(renderObject);
          
                s.HorizontalAlignment = AlignHorzEnum.Center;
                C1.C1PreviewClient.RenderObject renderObject1 = this.CreateCellObject(s, this.PreparePageText(this.pageHeaderParts[1]), 100, this.currentCell, "");
                renderObject1.by = "0";
                renderObject1.bz = "0";
                renderObject1.cb = "100%parent";
                this.ClearWhiteBackground(renderObject1.cg);
                pageHeaderTable.br.c(renderObject1);

                s.HorizontalAlignment = AlignHorzEnum.Far;
                C1.C1PreviewClient.RenderObject renderObject2 = this.CreateCellObject(s, this.PreparePageText(this.pageHeaderParts[2]), 100, this.currentCell, "");
                renderObject2.by = "0";
                renderObject2.bz = "0";
                renderObject2.cb = "100%parent";
                this.ClearWhiteBackground(renderObject2.cg);
                pageHeaderTable.br.c(renderObject2);
            }

            return pageHeaderTable;
        }
    }
    /// <summary>
    /// Same structure as CreatePageHeader, using the footer text, style and height.
    /// </summary>
    private C1.C1PreviewClient.RenderObject CreatePageFooter()
    {
        if (this.PrintOptions.OwnerDrawPageFooter)
        {
            C1.Win.List.C1OwnerDrawPrint print = new C1.Win.List.C1OwnerDrawPrint(this.document);
            print.SetHeight(this.PrintOptions.PageFooterHeight / 100f);
            print.StartArea();
            C1.Win.List.OwnerDrawPageEventArgs e = new C1.Win.List.OwnerDrawPageEventArgs(print);
            this.list.RaiseOwnerDrawPageFooter(e);
            print.EndArea();
            return print.GetArea();
        }
        else
        {
            C1.C1PreviewClient.RenderArea pageFooterTable = new C1.C1PreviewClient.RenderArea(this.document);
            pageFooterTable.Name = "pageFooter";
            pageFooterTable.cb = new C1.C1PreviewClient.Unit(this.pageFooterHeight, C1.C1PreviewClient.UnitTypeEnum.Document);
            Style s = this.PrintOptions.PageFooterStyle;
            s.VerticalAlignment = AlignVertEnum.Center;
            if (this.pageFooterParts[1] == "" && this.pageFooterParts[2] == "")
            {
                if (s.HorizontalAlignment != AlignHorzEnum.Near &&
                    s.HorizontalAlignment != AlignHorzEnum.Far &&
                    s.HorizontalAlignment != AlignHorzEnum.Center)
                {
                    s.HorizontalAlignment = AlignHorzEnum.Near;
                }
                C1.C1PreviewClient.RenderObject renderObject = this.CreateCellObject(s, this.PreparePageText(this.pageFooterParts[0]), 100d, this.currentCell, "");
                renderObject.cb = "100%parent";
                pageFooterTable.br.c(renderObject);

            }
            else if (this.pageFooterParts[0] == "" && this.pageFooterParts[2] == "")
            {
                s.HorizontalAlignment = AlignHorzEnum.Center;
                C1.C1PreviewClient.RenderObject renderObject = this.CreateCellObject(s, this.PreparePageText(this.pageFooterParts[1]), 100, this.currentCell, "");
                renderObject.cb = "100%parent";
                pageFooterTable.br.c(renderObject);

            }
            else if (this.pageFooterParts[0] == "" && this.pageFooterParts[1] == "")
            {
                s.HorizontalAlignment = AlignHorzEnum.Far;
                C1.C1PreviewClient.RenderObject renderObject = this.CreateCellObject(s, this.PreparePageText(this.pageFooterParts[2]), 100, this.currentCell, "");
                renderObject.cb = "100%parent";
                pageFooterTable.br.c(renderObject);

            }
            else
            {
                // Unlike the header, the three-part footer sets BlockLeftToRight stacking on its
                // area.
                pageFooterTable.bs = C1.C1PreviewClient.StackingRulesEnum.BlockLeftToRight;
                s.HorizontalAlignment = AlignHorzEnum.Near;
                C1.C1PreviewClient.RenderObject renderObject = this.CreateCellObject(s, this.PreparePageText(this.pageFooterParts[0]), 100, this.currentCell, "");
                renderObject.by = "0";
                renderObject.bz = "0";
                renderObject.cb = "100%parent";
                this.ClearWhiteBackground(renderObject.cg);
                pageFooterTable.br.c(renderObject);

                s.HorizontalAlignment = AlignHorzEnum.Center;
                C1.C1PreviewClient.RenderObject renderObject1 = this.CreateCellObject(s, this.PreparePageText(this.pageFooterParts[1]), 100, this.currentCell, "");
                renderObject1.by = "0";
                renderObject1.bz = "0";
                renderObject1.cb = "100%parent";
                this.ClearWhiteBackground(renderObject1.cg);
                pageFooterTable.br.c(renderObject1);

                s.HorizontalAlignment = AlignHorzEnum.Far;
                C1.C1PreviewClient.RenderObject renderObject2 = this.CreateCellObject(s, this.PreparePageText(this.pageFooterParts[2]), 100, this.currentCell, "");
                renderObject2.by = "0";
                renderObject2.bz = "0";
                renderObject2.cb = "100%parent";
                this.ClearWhiteBackground(renderObject2.cg);
                pageFooterTable.br.c(renderObject2);
            }

            return pageFooterTable;
        }
    }
    /// <summary>
    /// Marks the heading rows that repeat at the top of each page as one row group, counting back
    /// from rowIndex the rows whose Repeat option is off. Example: caption, split header and column
    /// headers written (rowIndex 3), with only RepeatGridHeader off: start 1, count 2, so rows 1
    /// and 2 repeat. A count of 0 marks nothing.
    /// </summary>
    private void SetPageHeaderRows(C1.C1PreviewClient.RenderTable table)
    {
        int gridY = 0;
        int headSplitY = this.rowIndex;
        if (this.hasCaption && !this.PrintOptions.RepeatGridHeader)
        {
            ++gridY;
            --headSplitY;
        }
        if (this.hasSplitHeader && !this.PrintOptions.RepeatSplitHeaders)
        {
            if (gridY > 0)
            {
                ++gridY;
                --headSplitY;
            }
            else if (this.hasColumnHeaders && !this.PrintOptions.RepeatColumnHeaders)
            {
                --headSplitY;
            }
        }
        if (this.hasColumnHeaders && !this.PrintOptions.RepeatColumnHeaders)
        {
            --headSplitY;
        }
        if (headSplitY > 0)
        {
            table.RowGroups[gridY, headSplitY].PageHeader = true;
        }
        return;
    }
    /// <summary>
    /// Lays out the multiple-lines view, where each sub-line is printed as its own table row. Every
    /// distinct right edge of a column on any sub-line becomes a table column boundary, and each
    /// cell spans the table columns between its left and right edge. A new sub-line is detected
    /// only when SubLine grows, so columns are expected in SubLine order.
    /// </summary>
    private void RenderMultipleLines(C1.C1PreviewClient.RenderTable table)
    {
        int sc = this.list._splitter.ActiveView.ColumnCount;
        C1.Win.List.Split vw = (C1.Win.List.Split)this.list._splitter.ActiveView;
        this.columns.Clear();
        int wid = 0;
        int oldLevel = -1;
        int maxw = 0;
        for (int i = 0; i < sc; ++i)
        {
            if (vw.DisplayColumns[i].Visible)
            {
                C1.Win.List.C1DisplayColumn c = vw.DisplayColumns[i];
                ColumnLayout col = new ColumnLayout();
                col.SplitIndex = c.SubLine;
                col.ColumnIndex = i;
                col.Width = vw.GetColumnRect(i).Width;
                if (oldLevel < c.SubLine)
                {
                    if (maxw < wid)
                    {
                        maxw = wid;
                    }
                    wid = 0;
                }
                // Widths are in document units rounded down to a multiple of 10, e.g. 57 becomes
                // 50, so nearly equal edges on different sub-lines fall on the same boundary.
                wid += this.PixelsToDoc(col.Width) / 10 * 10;
                col.EndX = wid;
                this.columns.Add(col);
                oldLevel = c.SubLine;
            }
        }
        if (maxw < wid)
        {
            maxw = wid;
        }
        // maxw is the widest sub-line; fac scales it to the page width.
        double fac = this.pageWidth * 1.0 / maxw;
        for (int i = 0; i < this.columns.Count; ++i)
        {
            ColumnLayout col = this.columns[i];
            // The last column of each sub-line is extended to maxw so every sub-line ends at the
            // same boundary.
            if ((i < this.columns.Count - 1 && col.SplitIndex < this.columns[i + 1].SplitIndex) || i == this.columns.Count - 1)
            {
                col.EndX = maxw;
                this.columns[i] = col;
            }
        }
        IComparer<GridPrinter.ColumnLayout> comparer = new GridPrinter.PositionComparer();
        this.columns.Sort(comparer);
        // Distinct right edges in ascending order; their count is the number of table columns.
        List<int> i2 = new List<int>();
        for (int i = 0; i < this.columns.Count; ++i)
        {
            if (i2.IndexOf(this.columns[i].EndX) < 0)
                i2.Add(this.columns[i].EndX);
        }
        table.Cols.Count = i2.Count;
        int wid2 = 0;
        double w = 0;
        double tot = 0;
        for (int i = 0; i < i2.Count; ++i)
        {
            // fac and pageWidth cancel, so each width is the boundary gap over maxw as a
            // percentage. Example: maxw 200 with boundaries 100, 150 and 200 gives 50 and 25, and
            // the last column takes 100 - 75 = 25, so rounding never leaves the total short of
            // 100.
            w = Math.Round((i2[i] - wid2) * 100.0 * fac / this.pageWidth, 2);
            if (i == i2.Count - 1)
            {
                table.Cols[i].Width = new C1.C1PreviewClient.Unit(100 - tot, C1.C1PreviewClient.ReferenceEnum.Self, C1.C1PreviewClient.DimensionEnum.Width);
            }
            else
            {
                table.Cols[i].Width = new C1.C1PreviewClient.Unit(w, C1.C1PreviewClient.ReferenceEnum.Self, C1.C1PreviewClient.DimensionEnum.Width);
            }
            wid2 = i2[i];
            tot += w;
        }

        // Back in display order, each column's span counts boundaries from the previous column's
        // edge on the same sub-line to its own. With the boundaries above, edges 100 and 200 on
        // one line span 1 and 2, and edges 150 and 200 on the next span 2 and 1.
        comparer = new GridPrinter.IndexComparer();
        this.columns.Sort(comparer);
        wid2 = -1;
        oldLevel = -1;
        for (int i = 0; i < this.columns.Count; ++i)
        {
            ColumnLayout col = this.columns[i];
            if (oldLevel < col.SplitIndex)
            {
                wid2 = -1;
            }
            oldLevel = col.SplitIndex;
            for (int j = wid2 + 1; j < i2.Count; j++)
            {
                if (col.EndX == i2[j])
                {
                    col.SpanCount = j - wid2;
                    wid2 = j;
                    break;
                }
            }
            this.columns[i] = col;
        }
        // Caption, headers and repeat rows come first so data rows start after them. oldLevel + 1
        // is the number of sub-lines, taken from the last column's SubLine.
        this.RenderCaption(table);
        this.RenderMultiLineHeaders(table, oldLevel + 1, vw);
        this.SetPageHeaderRows(table);
        for (int row = 0; row < this.rowCount; ++row)
        {
            this.RenderMultiLineRow(table, oldLevel + 1, vw, row);
            this.CurrentRow = row;
        }
        return;
    }
    /// <summary>
    /// Writes one header row per sub-line. Starting each walk at the first column of the current
    /// sub-line, it places captions left to right, advancing the table column by each SpanCount. On
    /// meeting a column of a later sub-line it closes the row with the last measured height and
    /// starts a new one. Returns at once when the split hides column headers.
    /// </summary>
    private void RenderMultiLineHeaders(C1.C1PreviewClient.RenderTable table, int subLineCount, C1.Win.List.Split split)
    {
        if (!split.ColumnHeaders)
        {
            return;
        }
        int i = 0;
        int j = 0;
        int k = 0;
        int h = 0;
        for (int l = 0; l < subLineCount; l++)
        {
            for (int m = i; m < this.columns.Count; m++)
            {
                GridPrinter.ColumnLayout col = this.columns[m];
                if (j < col.SplitIndex)
                {
                    table.Rows[this.rowIndex].Height = new C1.C1PreviewClient.Unit(h, C1.C1PreviewClient.UnitTypeEnum.Document);
                    ++this.rowIndex;
                    j = col.SplitIndex;
                    i = m;
                    k = 0;
                    break;
                }
                h = this.PixelsToDoc(split.GetColumnRect(col.ColumnIndex).Height);
                C1.Win.List.Style s = split.DisplayColumns[col.ColumnIndex].HeadingStyle;
                string text = split.DisplayColumns[col.ColumnIndex].DataColumn.Caption;
                this.currentCell = table.Cells[this.rowIndex, k];
                this.currentCell.RenderObject = this.CreateCellObject(s, text, 100d, this.currentCell, "");
                if (col.SpanCount > 0)
                {
                    this.currentCell.SpanCols = col.SpanCount;
                }
                k += col.SpanCount;
            }
        }
        table.Rows[this.rowIndex].Height = new C1.C1PreviewClient.Unit(h, C1.C1PreviewClient.UnitTypeEnum.Document);
        ++this.rowIndex;
    }
    /// <summary>
    /// Same walk as RenderMultiLineHeaders for one data row. Each cell's style and text come from
    /// the split for this row, mapped through value items, and each row height is the last measured
    /// cell bound on that sub-line.
    /// </summary>
    private void RenderMultiLineRow(C1.C1PreviewClient.RenderTable table, int subLineCount, C1.Win.List.Split split, int row)
    {
        int i = 0;
        int j = 0;
        int k = 0;
        int h = 0;
        for (int l = 0; l < subLineCount; l++)
        {
            for (int q = i; q < this.columns.Count; q++)
            {
                GridPrinter.ColumnLayout col = this.columns[q];
                if (j < col.SplitIndex)
                {
                    j = col.SplitIndex;
                    i = q;
                    k = 0;
                    table.Rows[this.rowIndex].Height = new C1.C1PreviewClient.Unit(h, C1.C1PreviewClient.UnitTypeEnum.Document);
                    ++this.rowIndex;
                    break;
                }
                C1.Win.List.C1DisplayColumn vc = split.DisplayColumns[col.ColumnIndex];
                C1.Win.List.Style s = split.GetCellStyleFor(row, vc, !this.PrintOptions.ShowSelection);
                string cellContent = split.GetCellText(row, vc).ToString();

                this.ApplyValueItems(vc, ref cellContent, ref s);

                h = this.PixelsToDoc(split.GetCellBounds(row, col.ColumnIndex).Height);
                this.currentCell = table.Cells[this.rowIndex, k];
                this.currentCell.RenderObject = this.CreateCellObject(s, cellContent, 100d, this.currentCell, "");
                if (col.SpanCount > 0)
                {
                    this.currentCell.SpanCols = col.SpanCount;
                }
                k += col.SpanCount;
            }
        }
        table.Rows[this.rowIndex].Height = new C1.C1PreviewClient.Unit(h, C1.C1PreviewClient.UnitTypeEnum.Document);
        ++this.rowIndex;
    }
    /// <summary>
    /// Only the normal view renders here; BuildDocument calls RenderMultipleLines directly for the
    /// other view.
    /// </summary>
    private void RenderData(C1.C1PreviewClient.RenderTable table)
    {
        if (this.list.DataView == DataViewEnum.Normal)
        {
            this.RenderNormal(table);
        }
    }
    private void OnRowRendering(C1.C1PreviewClient.RenderTable table)
    {
    }
    /// <summary>
    /// Writes heading rows, then one table row per list row, then the footer row. Every list row is
    /// measured on every pass, because MeasureRowHeight also loads the row's text and style into
    /// columns and, on the measuring pass, marks merges. Cell writes happen only on the final pass.
    /// </summary>
    private void RenderNormal(C1.C1PreviewClient.RenderTable table)
    {
        C1.Win.List.ListBase.View lb = this.list._splitter.ActiveView;
        this.RenderCaption(table);
        this.RenderSplitHeaders(table);
        this.RenderColumnHeaders(table);
        this.SetPageHeaderRows(table);
        for (int r = 0; r < this.rowCount; ++r)
        {
            this.OnRowRendering(table);
            int height = this.PixelsToDoc(lb.GetRowHeight(r));
            // Must run before the cell loop: it refreshes columns[j].DisplayText and CellStyle for
            // row r, which the loop reads.
            int maxHeight = this.MeasureRowHeight(r);
            // Example with StretchToMax: grid height 50, measured 80 and cap 60 give 80 and then
            // 60. With LikeGrid (-1) the grid height stays, and the row is set to auto height
            // below anyway.
            if (this.maxRowHeight >= 0)
            {
                if (height < maxHeight)
                {
                    height = maxHeight;
                }
                if (this.maxRowHeight > 0 && height > this.maxRowHeight)
                {
                    height = this.maxRowHeight;
                }
            }
            if (this.isFinalPass)
            {
                table.Rows[this.rowIndex].SplitBehavior = this.PrintOptions.RowCanSplit ? C1.C1PreviewClient.SplitBehaviorEnum.SplitIfNeeded :
                    C1.C1PreviewClient.SplitBehaviorEnum.Never;
                if (this.PrintOptions.VarRowHeight != PrintInfo.RowHeightEnum.LikeGrid)
                {
                    table.Rows[this.rowIndex].Height = new C1.C1PreviewClient.Unit(height, C1.C1PreviewClient.UnitTypeEnum.Document);
                }
                else
                {
                    table.Rows[this.rowIndex].Height = C1.C1PreviewClient.Unit.Auto;
                }
                for (int j = 0; j < this.columns.Count; ++j)
                {
                    GridPrinter.ColumnLayout col = this.columns[j];
                    GridPrinter.CellSpan mergeInfo = (GridPrinter.CellSpan)this.cellSpans.GetValue(r, j);
                    // A span of 0 means the cell above covers this one, so no cell is written.
                    if (mergeInfo.Span != 0)
                    {
                        C1.Win.List.C1DisplayColumn column = this.list.Splits[col.SplitIndex].DisplayColumns[col.ColumnIndex];
                        PresentationEnum p = column.DataColumn.ValueItems.Presentation;
                        C1.Win.List.Style s = col.CellStyle;
                        string imageKey = col.ImageKey;
                        // Unmerged cells carry IsChanged, so their text prints; otherwise the cell
                        // prints empty.
                        string text = col.IsChanged ? col.DisplayText : "";
                        if (column.OwnerDraw)
                        {
                            // The owner-drawn picture is sized from EndX, which in the normal view
                            // is this column's own scaled width, and the row height, both in
                            // pixels. When a handler supplies it, the picture replaces the text.
                            Image imageCell = this.DrawOwnerCell(this.DocToPixels(col.EndX), this.DocToPixels(height), col.SplitIndex, r, col.ColumnIndex, text, s, column);
                            if (imageCell != null)
                            {
                                s.ForegroundImage = imageCell;
                                text = "";
                            }
                        }
                        else if (p == PresentationEnum.RadioButton)
                        {
                            // The displayed text is turned back into the stored value before the
                            // radio buttons are drawn, so the right button shows as selected.
                            text = column.DataColumn.ValueItems.GetStoredValue(text);
                            Image imageCell = this.DrawRadioButtons(this.DocToPixels(col.EndX), this.DocToPixels(height), text, s, column);
                            if (imageCell != null)
                            {
                                s.ForegroundImage = imageCell;
                                text = "";
                            }
                        }
                        this.currentCell = table.Cells[this.rowIndex, j];
                        if (this.PrintOptions.GridLines == C1.Win.List.PrintInfo.GridLinesEnum.None)
                        {
                            this.currentCell.Style.GridLines.All = C1.C1PreviewClient.LineDef.Empty;
                        }
                        else
                        {
                            // Divider width follows the grid's line style: 2 hundredths of an inch
                            // for Inset or Raised, 3 for Double, the default line width otherwise.
                            // A None divider is drawn in the list's back color.
                            Func<GridPrinter.ColumnLayout, C1.C1PreviewClient.LineDef> GetDividerLineDef = delegate (GridPrinter.ColumnLayout item1)
                            {
                                C1.Win.List.LineStyleEnum lines = this.list.Splits[item1.SplitIndex].DisplayColumns[item1.ColumnIndex].ColumnDivider.Style;
                                C1.C1PreviewClient.Unit lineWidth;
                                switch (lines)
                                {
                                    case LineStyleEnum.Inset:
                                    case LineStyleEnum.Raised:
                                        lineWidth = new C1.C1PreviewClient.Unit(2, C1.C1PreviewClient.UnitTypeEnum.InHs);
                                        break;
                                    case LineStyleEnum.Double:
                                        lineWidth = new C1.C1PreviewClient.Unit(3, C1.C1PreviewClient.UnitTypeEnum.InHs);
                                        break;
                                    default:
                                        lineWidth = C1.C1PreviewClient.Unit.LineWidth;
                                        break;
                                }
                                if (this.list.Splits[item1.SplitIndex].DisplayColumns[item1.ColumnIndex].ColumnDivider.Style == C1.Win.List.LineStyleEnum.None)
                                {
                                    return new C1.C1PreviewClient.LineDef(lineWidth, this.list.BackColor);
                                }
                                else
                                {
                                    return new C1.C1PreviewClient.LineDef(lineWidth, this.list.Splits[item1.SplitIndex].DisplayColumns[item1.ColumnIndex].ColumnDivider.Color);
                                }
                            };
                            // The left border comes from the previous column's divider and the
                            // right from this column's, so neighbouring cells agree on their
                            // shared edge.
                            if (j > 0)
                            {
                                this.currentCell.Style.Borders.Left = GetDividerLineDef(this.columns[j - 1]);
                            }
                            this.currentCell.Style.Borders.Right = GetDividerLineDef(col);
                        }
                        this.currentCell.RenderObject = this.CreateCellObject(s, text, col.WidthPercent, this.currentCell, imageKey);
                        // The first row of a merge spans downward, and VertSplitBehavior is set to
                        // Copy for when a page break cuts through it.
                        if (mergeInfo.Span > 1)
                        {
                            table.Cells[this.rowIndex, j].SpanRows = mergeInfo.Span;
                            table.Cells[this.rowIndex, j].VertSplitBehavior = C1.C1PreviewClient.CellSplitBehaviorEnum.Copy;
                        }
                    }
                }
            }
            // Reports progress after the row is processed; a cancel here stops the build before
            // the next row.
            this.CurrentRow = r;
            ++this.rowIndex;
        }
        this.OnRowRendering(table);
        this.RenderColumnFooters(table);
    }
    /// <summary>
    /// Records the list's owner-draw cell handler into an EMF+ metafile of the given pixel size,
    /// using the screen device context as reference. The recorder is disposed to finish the
    /// recording and the metafile is reloaded from the stream. The result is returned only when the
    /// handler set Handled, and any exception gives null. The screen context is released in every
    /// case.
    /// </summary>
    private System.Drawing.Image DrawOwnerCell(int width, int height, int split, int row, int col, string text, C1.Win.List.Style style, C1.Win.List.C1DisplayColumn column)
    {
        if (!column.OwnerDraw)
        {
            return null;
        }
        Graphics g = Graphics.FromHwnd(System.IntPtr.Zero);
        RectangleF rect = new System.Drawing.RectangleF(0f, 0f, (float)width, (float)height);
        IntPtr hdc = g.GetHdc();
        try
        {
            MemoryStream stream = new MemoryStream();
            Metafile blankImage = new Metafile(stream, hdc, rect, MetafileFrameUnit.Pixel,
                EmfType.EmfPlusOnly);
            Graphics m1 = Graphics.FromImage(blankImage);
            OwnerDrawCellEventArgs e = new C1.Win.List.OwnerDrawCellEventArgs(m1, 
                new Rectangle(0, 0, width, height), split, row, col, text, style, column);
            this.list.RaiseOwnerDrawCellPrint(e);
            m1.Dispose();
            blankImage.Dispose();
            stream.Flush();
            stream.Seek(0L, SeekOrigin.Begin);
            Metafile result = new Metafile(stream);
            stream.Close();
            if (e.Handled)
            {
                return result;
            }
        }
        catch
        {
            return null;
        }
        finally
        {
            g.ReleaseHdc(hdc);
            g.Dispose();
        }
        return null;
    }
    /// <summary>
    /// Records the column's radio buttons for the given value into an EMF metafile of the given
    /// pixel size and returns it. Any exception gives null, and the screen context is released
    /// either way.
    /// </summary>
    private System.Drawing.Image DrawRadioButtons(int width, int height, String value, C1.Win.List.Style style, C1.Win.List.C1DisplayColumn column)
    {
        Graphics g = Graphics.FromHwnd(System.IntPtr.Zero);
        IntPtr hdc = g.GetHdc();
        Image result;
        try
        {
            Metafile m = new Metafile(hdc, new Rectangle(0, 0, width, height), MetafileFrameUnit.Pixel, EmfType.EmfOnly);
            using (Graphics m1 = Graphics.FromImage(m)) 
            {
                column.DataColumn.ValueItems.PrintRadioButtons(m1, value, new Rectangle(0, 0, width, height), style);
            }
            result = m;
            return result;
        }
        catch
        {
            result = null;
        }
        finally
        {
            g.ReleaseHdc(hdc);
            g.Dispose();
        }
        return result;
    }
    /// <summary>
    /// Builds the normal-view column list from every visible column of the printed splits and sets
    /// each table column's width. Columns are only added in split order, so table column i matches
    /// columns[i] everywhere else.
    /// </summary>
    private void LayoutColumns(C1.C1PreviewClient.RenderTable table)
    {
        int startCol = 0;
        if (this.list.DataView == DataViewEnum.Normal)
        {
            startCol = 0;
        }
        else
        {
            return;
        }
        if (this.columns == null)
        {
            this.columns = new List<GridPrinter.ColumnLayout>();
        }
        else
        {
            this.columns.Clear();
        }
        // FitIntoArea scales all columns to fill exactly the page width; other modes keep the grid
        // widths.
        bool isWidthFixed = (this.list.PrintInfo.PageBreak == PrintInfo.PageBreaksEnum.FitIntoArea);
        int wsum = startCol;
        double remarkstep = 0;
        int level = 0;
        int sc = 1;
        if (this.list.PrintInfo.PrintHorizontalSplits)
        {
            sc = this.list.Splits.ColCount;
        }
        for (int s = 0; s < sc; ++s)
        {
            for (int c = 0; c < this.list.Splits[s].DisplayColumns.Count; ++c)
            {
                if (this.list.Splits[s].DisplayColumns[c].Visible)
                {
                    GridPrinter.ColumnLayout col = new GridPrinter.ColumnLayout();
                    col.SplitIndex = s;
                    col.ColumnIndex = c;
                    col.Width = this.list.Splits[s].DisplayColumns[c].Width;
                    col.CanSplit = this.list.Splits[s].DisplayColumns[c].Linked;
                    col.GroupKey = level;
                    col.SpanCount = 1;
                    col.ImageKey = "";
                    this.columns.Add(col);
                    wsum += this.PixelsToDoc(col.Width);
                }
            }
        }
        // level stays 0 here, so the horizontal page count for \S is 1.
        this.pageXCount = level + 1;
        if (isWidthFixed)
        {
            // Example: page width 1000 and columns of 300 and 200 document units give a scale of
            // 2, EndX 600 and 400, and widths of 60% and 40%.
            this.widthScale = this.pageWidth * 1.0 / wsum;
        }
        else
        {
            this.widthScale = 1;
        }
        remarkstep = 0;
        int oldlev = -1;
        for (int i = 0; i < this.columns.Count; ++i)
        {
            ColumnLayout col = this.columns[i];
            // EndX is truncated to an integer, while WidthPercent keeps two decimals.
            col.EndX = (int)(this.PixelsToDoc(col.Width) * this.widthScale);
            col.WidthPercent = Math.Round(this.PixelsToDoc(col.Width) * this.widthScale * 100.0 / this.pageWidth, 2);
            col.LeftPercent = remarkstep;
            remarkstep += col.WidthPercent;
            // In FitIntoArea the last column absorbs the rounding gap. Example: three columns at
            // 33.33% sum to 99.99, so the last becomes 33.34.
            if (isWidthFixed && i == this.columns.Count - 1)
            {
                col.WidthPercent += 100.0 - remarkstep;
            }
            // An auto-sized table gets absolute widths such as "600doc"; a table bound to its
            // parent gets percentage widths.
            if (table.ca.IsAuto)
            {
                table.Cols[i].Width = col.EndX.ToString() + "doc";
            }
            else
                table.Cols[i].Width = new C1.C1PreviewClient.Unit(col.WidthPercent, C1.C1PreviewClient.ReferenceEnum.Self, C1.C1PreviewClient.DimensionEnum.Width);
            // With OnSplit, the first column of each split, including the very first column, is a
            // preferred point for a horizontal page break.
            if (oldlev != col.SplitIndex && this.PrintOptions.PageBreak == PrintInfo.PageBreaksEnum.OnSplit)
            {
                table.Cols[i].PageBreakBehavior = C1.C1PreviewClient.PageBreakBehaviorEnum.PreferredBreak;
            }
            oldlev = col.SplitIndex;
            this.columns[i] = col;
        }
        return;
    }
    private void InitCellSpans()
    {
        // Every cell starts as a plain cell with span 1; the measuring pass and ComputeCellSpans
        // change only the spans of linked columns.
        this.cellSpans = Array.CreateInstance(typeof(GridPrinter.CellSpan), this.rowCount, this.columns.Count);
        for (int i = 0; i < this.rowCount; ++i)
        {
            for (int j = 0; j < this.columns.Count; ++j)
            {
                this.cellSpans.SetValue(new GridPrinter.CellSpan(1, 0), i, j);
            }
        }
    }
    /// <summary>
    /// Loads row r's display text and style into every column, marks repeats during the measuring
    /// pass, and returns the tallest wrapped text height plus 1, in document units, capped so one
    /// row fits on a page.
    /// </summary>
    private int MeasureRowHeight(int row)
    {
        int h = 0;
        bool isOleNeeded = true;
        for (int i = 0; i < this.columns.Count; ++i)
        {
            GridPrinter.ColumnLayout col = this.columns[i];
            C1.Win.List.C1DisplayColumn vc = this.list.Splits[col.SplitIndex].DisplayColumns[col.ColumnIndex];
            col.CellStyle = this.list.Splits[col.SplitIndex].GetCellStyleFor(row, vc, !this.PrintOptions.ShowSelection);
            col.CellStyle.Font = GetFont(col.CellStyle.Font);
            // The text still held from the previous measured row (or the heading caption for the
            // first row) is what the repeat check compares with.
            string founder = col.DisplayText;
            col.DisplayText = this.list.Splits[col.SplitIndex].GetCellText(row, vc).ToString();
            isOleNeeded = false;
            if (col.ColumnIndex == 0)
            {
                col.HasDivider = true;
            }
            else
            {
                col.HasDivider = this.list.Splits[col.SplitIndex].DisplayColumns[col.ColumnIndex - 1].ColumnDivider.Style != LineStyleEnum.None;
            }
            this.ApplyValueItems(vc, ref col.DisplayText, ref col.CellStyle);
            // A linked column whose text equals the previous row's is marked as covered, but only
            // on the measuring pass. Every other cell, and every cell on the final pass, is marked
            // IsChanged.
            if (col.CanSplit && founder == col.DisplayText && !this.isFinalPass && !isOleNeeded)
            {
                GridPrinter.CellSpan mergeInfo = (GridPrinter.CellSpan)this.cellSpans.GetValue(row, i);
                mergeInfo.Span = 0;
                this.cellSpans.SetValue(mergeInfo, row, i);
            }
            else
            {
                col.IsChanged = true;
            }
            this.columns[i] = col;
            // Wrapping width is the column's share of the page, e.g. 25.5% of 1000 gives 255
            // document units.
            int wid = (int)(this.pageWidth * col.WidthPercent / 100);
            int heightnow = this.PixelsToDoc(this.MeasureHeight(col.DisplayText, col.CellStyle.Font, wid));
            if (heightnow > h)
            {
                h = heightnow;
            }
        }
        // Example: page height 1000 and reserved 200 leave 800; a measured 900 becomes 799 and the
        // method returns 800, exactly the free height.
        if (h >= this.pageHeight - this.GetReservedHeight())
        {
            h = this.pageHeight - this.GetReservedHeight() - 1;
        }
        return h + 1;
    }
    /// <summary>
    /// Refreshes every column's DisplayText and CellStyle to its heading caption and style, and
    /// returns the tallest wrapped caption plus 1.
    /// </summary>
    private int MeasureHeaderHeight()
    {
        int h = 0;
        for (int i = 0; i < this.columns.Count; ++i)
        {
            GridPrinter.ColumnLayout col = this.columns[i];
            col.CellStyle = this.list.Splits[col.SplitIndex].DisplayColumns[col.ColumnIndex].HeadingStyle;
            col.CellStyle.Font = GetFont(col.CellStyle.Font);
            col.DisplayText = this.list.Splits[col.SplitIndex].DisplayColumns[col.ColumnIndex].DataColumn.Caption;
            this.columns[i] = col;
            int wid = (int)(this.pageWidth * col.WidthPercent / 100);
            // Like MeasureRowHeight, this converts the pixel result from MeasureHeight to
            // document units.
            int heightnow = this.PixelsToDoc(MeasureHeight(col.DisplayText, col.CellStyle.Font, wid));
            if (heightnow > h)
            {
                h = heightnow;
            }
        }
        return h + 1;
    }
    /// <summary>
    /// Walks each column bottom-up, counting covered cells and adding the count to the nearest
    /// plain cell above them. Example: spans 1, 0, 0, 1 for rows 0 to 3 become 3, 0, 0, 1, so row 0
    /// spans three rows. Runs on the final pass, where only spans marked by the measuring pass
    /// change.
    /// </summary>
    private void ComputeCellSpans(int firstRow, int lastRow)
    {
        for (int col = 0; col < this.columns.Count; ++col)
        {
            int rowpl = 0;
            for (int row = lastRow; row >= firstRow; row--)
            {
                GridPrinter.CellSpan mergeInfo = (GridPrinter.CellSpan)this.cellSpans.GetValue(row, col);
                if (mergeInfo.Span == 1)
                {
                    mergeInfo.Span += rowpl;
                    this.cellSpans.SetValue(mergeInfo, row, col);
                    rowpl = 0;
                }
                else
                {
                    ++rowpl;
                }
            }
        }
    }
}
