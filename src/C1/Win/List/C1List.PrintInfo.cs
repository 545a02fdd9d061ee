namespace C1.Win.List
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Printing;
    using System.IO;
    using System.Reflection;
    using System.Windows.Forms;
    using C1.Win.List.Localization;

    [TypeConverter(typeof(ExpandableObjectConverter))]
    [Localizable(true)]
    public class PrintInfo
    {
        internal Style HeaderStyle;
        internal Style FooterStyle;
        bool repeatColFooters;
        bool repeatGridHeader;
        bool repeatSplitHeaders;
        bool useGridColors = true;
        bool ownerDrawHeader;
        bool ownerDrawFooter;
        FillEmptyEnum fillAreaWidth;
        PageBreaksEnum pageBreak;
        PageSettings pageSettings;
        WrapTextEnum wrapText;
        RowHeightEnum varRowHeight;
        GridLinesEnum gridLines;
        /// <summary>
        /// The header and footer heights default to 30 (0.30 inch). MaxRowHeight uses the same unit
        /// and is limited to 0..64000 in the options dialog.
        /// </summary>
        int headerHeight = 30; // default height, hundredths of an inch
        string header = "";
        string footer = "";
        int footerHeight = 30; // default height, hundredths of an inch
        bool repeatColHeaders = true;
        bool printHorzSplits;
        internal C1List Owner;
        C1PrintProgress progress;
        PrintEngine exportController;
        /// <summary>
        /// Limits applied only to XLS export and passed to CreatePrintDocument as maxRows and
        /// maxPages.
        /// </summary>
        const int MaxXlsRows = 65536;
        const int MaxXlsPages = 255;
        [Flags]
        public enum ActionFlags
        {
            None = 0,
            Print = 1 << 0,
            Preview = 1 << 1,
            Export = 1 << 2,
            /// <summary>
            /// All bits set, so it can be used as a mask that allows every action.
            /// </summary>
            MaskAll = -1
        }
        public enum FillEmptyEnum
        {
            ExtendAll,
            None,
            ExtendLast
        }
        public enum PageBreaksEnum
        {
            FitIntoArea,
            ClipInArea,
            OnSplit,
            OnColumn
        }
        public enum GridLinesEnum
        {
            Always,
            None
        }
        public enum RowHeightEnum
        {
            StretchToFit,
            LikeGrid,
            StretchToMax
        }
        public enum WrapTextEnum
        {
            Wrap,
            NoWrap,
            LikeColumn
        }
        /// <summary>
        /// Signature of the callback the options form uses to ask for a document to be set on an
        /// exporter, matching OnSetExportDocument.
        /// </summary>
        internal delegate void ExportDocumentCallback(object exporter);
        bool rowCanSplit = false;
        bool showProgress = true;
        int maxRowHeight = 30;
        bool showOptionsDialog = false;
        bool printEmptyGrid = false;
        bool showSelection = true;
        bool oneFormPerPage = true;

        /// <summary>
        /// Indicates whether the grid rows can split between pages.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [C1Description("PrintInfo.RowCanSplit", "Indicates whether the grid rows can split between pages.")]
        public bool RowCanSplit
        {
            get { return this.rowCanSplit; }
            set { this.rowCanSplit = value; }
        }

        /// <summary>
        /// Indicates whether the grid's color scheme is used when printing the grid.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        [Localizable(true)]
        [C1Description("PrintInfo.UseGridColors", "Indicates whether the grid's color scheme is used when printing the grid.")]
        public bool UseGridColors
        {
            get { return this.useGridColors; }
            set { this.useGridColors = value; }
        }
        /// <summary>
        /// Sets or retrieves whether the page header is owner-drawn.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Localizable(true)]
        [C1Description("PrintInfo.OwnerDrawPageHeader", "Sets or retrieves whether the page header is owner-drawn.")]
        public bool OwnerDrawPageHeader
        {
            get { return this.ownerDrawHeader; }
            set { this.ownerDrawHeader = value; }
        }

        /// <summary>
        /// Sets or retrieves whether the page footer is owner-drawn.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Localizable(true)]
        [C1Description("PrintInfo.OwnerDrawPageFooter", "Sets or retrieves whether the page footer is owner-drawn.")]
        public bool OwnerDrawPageFooter
        {
            get { return this.ownerDrawFooter; }
            set { this.ownerDrawFooter = value; }
        }

        /// <summary>
        /// Style for printing page header.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("PrintInfo.PageHeaderStyle", "Style for printing page header.")]
        public Style PageHeaderStyle
        {
            get { return this.HeaderStyle; }
            set { this.HeaderStyle = value; }
        }
        /// <summary>
        /// Sets or retrieves a string to be printed at the top of each page.
        /// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Localizable(true)]
        [C1Description("PrintInfo.PageHeader", "Sets or retrieves a string to be printed at the top of each page.")]
        public string PageHeader
        {
            get { return this.header; }
            set { this.header = value; }
        }
        /// <summary>
        /// Height of page header in hundreds of an inch.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(30)]
        [Localizable(true)]
        [C1Description("PrintInfo.PageHeaderHeight", "Height of page header in hundreds of an inch.")]
        public int PageHeaderHeight
        {
            get { return this.headerHeight; }
            set { this.headerHeight = value; }
        }

        /// <summary>
        /// Style for printing page footer.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("PrintInfo.PageFooterStyle", "Style for printing page footer.")]
        public Style PageFooterStyle
        {
            get { return this.FooterStyle; }
            set { this.FooterStyle = value; }
        }
        /// <summary>
        /// Height of page footer in hundredths of an inch.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(30)]
        [Localizable(true)]
        [C1Description("PrintInfo.PageFooterHeight", "Height of page footer in hundredths of an inch.")]
        public int PageFooterHeight
        {
            get { return this.footerHeight; }
            set { this.footerHeight = value; }
        }
        /// <summary>
        /// Sets or retrieves a string to be printed at the bottom of each page.
        /// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Localizable(true)]
        [C1Description("PrintInfo.PageFooter", "Sets or retrieves a string to be printed at the bottom of each page.")]
        public string PageFooter
        {
            get { return this.footer; }
            set { this.footer = value; }
        }
        /// <summary>
        /// Determines whether column footers should appear on each page.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Localizable(true)]
        [C1Description("PrintInfo.RepeatColumnFooters", "Determines whether column footers should appear on each page.")]
        public bool RepeatColumnFooters
        {
            get { return this.repeatColFooters; }
            set { this.repeatColFooters = value; }
        }
        /// <summary>
        /// Determines whether the grid caption should appear on each page.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Localizable(true)]
        [C1Description("PrintInfo.RepeatGridHeader", "Determines whether the grid caption should appear on each page.")]
        public bool RepeatGridHeader
        {
            get { return this.repeatGridHeader; }
            set { this.repeatGridHeader = value; }
        }
        /// <summary>
        /// Determines whether split captions should appear on each page.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Localizable(true)]
        [C1Description("PrintInfo.RepeatSplitHeaders", "Determines whether split captions should appear on each page.")]
        public bool RepeatSplitHeaders
        {
            get { return this.repeatSplitHeaders; }
            set { this.repeatSplitHeaders = value; }
        }
        /// <summary>
        /// Controls the printing of horizontal splits when previewing and printing.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Localizable(true)]
        [C1Description("PrintInfo.PrintHorizontalSplits", "Controls the printing of horizontal splits when previewing and printing.")]
        public bool PrintHorizontalSplits
        {
            get { return this.printHorzSplits; }
            set { this.printHorzSplits = value; }
        }
        /// <summary>
        /// Determines whether column headers should appear on each page.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        [Localizable(true)]
        [C1Description("PrintInfo.RepeatColumnHeaders", "Determines whether column headers should appear on each page.")]
        public bool RepeatColumnHeaders
        {
            get { return this.repeatColHeaders; }
            set { this.repeatColHeaders = value; }
        }
        /// <summary>
        /// Indicates how empty space left on a printed page is handled.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(FillEmptyEnum.ExtendAll)]
        [C1Description("PrintInfo.FillAreaWidth", "Indicates how empty space left on a printed page is handled.")]
        public FillEmptyEnum FillAreaWidth
        {
            get { return this.fillAreaWidth; }
            set { this.fillAreaWidth = value; }
        }
        /// <summary>
        /// Indicates how grid is broken into horizontal pages when it is too wide.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(PageBreaksEnum.FitIntoArea)]
        [C1Description("PrintInfo.PageBreak", "Indicates how grid is broken into horizontal pages when it is too wide.")]
        public PageBreaksEnum PageBreak
        {
            get { return this.pageBreak; }
            set { this.pageBreak = value; }
        }
        /// <summary>
        /// Specifies how word wrap in grid cells is determined when the grid is printed.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(WrapTextEnum.Wrap)]
        [C1Description("PrintInfo.WrapText", "Specifies how word wrap in grid cells is determined when the grid is printed.")]
        public WrapTextEnum WrapText
        {
            get { return this.wrapText; }
            set { this.wrapText = value; }
        }

        /// <summary>
        /// Indicates whether to print the grid if it has no data rows.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [C1Description("PrintInfo.PrintEmptyGrid", "Indicates whether to print the grid if it has no data rows.")]
        public bool PrintEmptyGrid
        {
            get { return printEmptyGrid; }
            set { printEmptyGrid = value; }
        }

        /// <summary>
        /// Maximum row height in hundredths of an inch.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(30)]
        [Localizable(true)]
        [C1Description("PrintInfo.MaxRowHeight", "Maximum row height in hundredths of an inch.")]
        public int MaxRowHeight
        {
            get { return this.maxRowHeight; }
            set { this.maxRowHeight = value; }
        }
        /// <summary>
        /// Specifies how row height of the printed grid is determined.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(RowHeightEnum.StretchToFit)]
        [C1Description("PrintInfo.VarRowHeight", "Specifies how row height of the printed grid is determined.")]
        public RowHeightEnum VarRowHeight
        {
            get { return this.varRowHeight; }
            set { this.varRowHeight = value; }
        }
        /// <summary>
        /// Specifies how grid lines are rendered.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(GridLinesEnum.Always)]
        [C1Description("PrintInfo.GridLines", "Specifies how grid lines are rendered.")]
        public GridLinesEnum GridLines
        {
            get { return this.gridLines; }
            set { this.gridLines = value; }
        }
        /// <summary>
        /// Specifies whether the options dialog is displayed when the grid is printed or exported.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(false)]
        [Localizable(true)]
        [C1Description("PrintInfo.ShowOptionsDialog", "Specifies whether the options dialog is displayed when the grid is printed or exported.")]
        public bool ShowOptionsDialog
        {
            get { return showOptionsDialog; }
            set { showOptionsDialog = value; }
        }
        /// <summary>
        /// Specifies whether the progress dialog is displayed when the grid is printed or exported.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        [Localizable(true)]
        [C1Description("PrintInfo.ShowProgressForm", "Specifies whether the progress dialog is displayed when the grid is printed or exported.")]
        public bool ShowProgressForm
        {
            get { return this.showProgress; }
            set { this.showProgress = value; }
        }
        /// <summary>
        /// Determines whether the grid in Form DataView is printed one record per page.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        [Localizable(true)]
        [C1Description("PrintInfo.OneFormPerPage", "Determines whether the grid in Form DataView is printed one record per page.")]
        public bool OneFormPerPage
        {
            get { return oneFormPerPage; }
            set { oneFormPerPage = value; }
        }
        /// <summary>
        /// Controls the visibility of selected cells for previewing and printing the grid.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(true)]
        [Localizable(true)]
        [C1Description("PrintInfo.ShowSelection", "Controls the visibility of selected cells for previewing and printing the grid.")]
        public bool ShowSelection
        {
            get { return this.showSelection; }
            set { this.showSelection = value; }
        }
        /// <summary>
        /// Page settings for printing.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("PrintInfo.PageSettings", "Page settings for printing.")]
        public PageSettings PageSettings
        {
            get { return this.pageSettings; }
            set { this.pageSettings = value; }
        }


        /// <summary>
        /// ShouldSerialize method for PageSetting property.
        /// </summary>
        /// <returns>Boolean status of PageSetting object.</returns>
        public bool ShouldSerializePageSettings()
        {
            // PageSettings is serialized only when it is not null, which holds from the public
            // constructor onward unless it is set to null later.
            return pageSettings != null;
        }


        /// <summary>
        /// Specifies the caption of the print progress dialog.
        /// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Localizable(true)]
        [C1Description("PrintInfo.ProgressCaption", "Specifies the caption of the print progress dialog.")]
        public string ProgressCaption
        {
            get { return progressCaption; }
            set { progressCaption = value; }
        }
        string progressCaption = string.Empty;
        /// <summary>
        /// Specifies the class name of the form used as the print options dialog.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("PrintInfo.PrintOptionsFormClassName", "Specifies the class name of the form used as the print options dialog.")]
        public string PrintOptionsFormClassName
        {
            get
            {
                // Null, empty or the default name all read back as the default PrintOptionsForm
                // type, so the getter never returns an empty string.
                if (!ShouldSerializePrintOptionsFormClassName())
                    return typeof(PrintOptionsForm).FullName;
                return printOptionsFormClassName;
            }
            set { printOptionsFormClassName = value; }
        }
        /// <summary>
        /// Returns whether the PrintOptionsFormClassName property should be serialized.
        /// </summary>
        /// <returns>Whether the PrintOptionsFormClassName property should be serialized.</returns>
        protected bool ShouldSerializePrintOptionsFormClassName()
        {
            return (printOptionsFormClassName != null) && (printOptionsFormClassName.Length > 0) && (printOptionsFormClassName != typeof(PrintOptionsForm).FullName);
        }
        /// <summary>
        /// Resets value of the PrintOptionsFormClassName property back to its default value.
        /// </summary>
        protected void ResetPrintOptionsFormClassName()
        {
            printOptionsFormClassName = string.Empty;
        }
        string printOptionsFormClassName = string.Empty;
        /// <summary>
        /// Specifies the class name of the form used as the preview form.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("PrintInfo.PreviewFormClassName", "Specifies the class name of the form used as the preview form.")]
        public string PreviewFormClassName
        {
            get
            {
                // Mirror of PrintOptionsFormClassName: a null, empty or default value reads back
                // as the default preview form type.
                if (ShouldSerializePreviewFormClassName())
                    return this.previewFormClassName;
                return PrintForm.GetPreviewFormType().FullName;
            }
            set { this.previewFormClassName = value; }
        }
        /// <summary>
        /// Returns whether the PreviewFormClassName property should be serialized.
        /// </summary>
        /// <returns>Whether the PreviewFormClassName property should be serialized.</returns>
        protected bool ShouldSerializePreviewFormClassName()
        {
            return (previewFormClassName != null) && (previewFormClassName.Length > 0) && (previewFormClassName != PrintForm.GetPreviewFormType().FullName);
        }
        /// <summary>
        /// Resets value of the PreviewFormClassName property back to its default value.
        /// </summary>
        protected void ResetPreviewFormClassName()
        {
            previewFormClassName = string.Empty;
        }
        string previewFormClassName = string.Empty;

        /// <summary>
        /// Show print preview window.
        /// </summary>
        public void PrintPreview()
        {
            if (!CanPrint)
                return;

            object exporter = null;
            ActionFlags action = ActionFlags.Preview;
            string fileName = string.Empty;
            // With the options dialog on, a Print choice made in it does not print from here. Only
            // Preview continues, and None ends the call.
            if (ShowOptionsDialog)
                action = DisplayOptionsDialog(ref exporter, ActionFlags.Preview, ref fileName);
            if (action == ActionFlags.Preview 
                && CreateDocumentProvider())
            {
                C1.C1PreviewClient.C1PrintDocument doc = CreatePrintDocument();
                if (doc != null)
                    exportController.Preview(doc);
                CloseProgress();
            }
        }
        /// <summary>
        /// Print the grid on the selected printer.
        /// </summary>
        public void Print()
        {
            Print((PrinterSettings)null);
        }
        /// <summary>
        /// Print the grid on the selected printer using printer settings provided.
        /// </summary>
        public void Print(PrinterSettings printerSettings)
        {
            if (!CanPrint)
                return;
            ActionFlags action = ActionFlags.Print;
            object exporter = null;
            string fileName = string.Empty;
            if (ShowOptionsDialog)
                action = DisplayOptionsDialog(ref exporter, ActionFlags.Print, ref fileName);

            // Cancelling the dialog, or choosing Preview or Export in it, ends Print without doing
            // anything.
            if (action != ActionFlags.Print)
                return;

            if (CreateDocumentProvider())
            {
                C1.C1PreviewClient.C1PrintDocument doc = CreatePrintDocument();
                if (doc!=null)
                    exportController.Print(doc, printerSettings);
                CloseProgress();
            }
        }

        /// <summary>
        /// Prints the grid into the stream provided as a C1d document and rewinds the stream.
        /// </summary>
        /// <remarks>
        /// This method temporarily sets the ShowProgressForm property to false to prevent the print progress
        /// dialog from appearing during the print jobs executed with this method.
        /// </remarks>
        /// <param name="stream">System.IO.Stream object</param>
        public void Print(System.IO.Stream stream)
        {
            // The progress form is turned off during the save and restored in finally, even on
            // error. The stream is rewound even when nothing was written.
            bool prevProgressMode = ShowProgressForm;
            ShowProgressForm = false;
            try
            {
                this.SaveAsC1d(stream);
            }
            finally
            {
                stream.Position = 0;
                ShowProgressForm = prevProgressMode;
            }
        }

        /// <summary>
        /// Prints the grid and returns it in memory stream.
        /// </summary>
        /// <remarks>
        /// This method sets the ShowProgresForm property to false to prevent the print progress
        /// dialog from appearing in the resulting output stream.
        /// </remarks>
        /// <returns>Output stream in memory.</returns>
        public System.IO.Stream PrintToStream()
        {
            // The returned stream is already positioned at 0. The caller owns it and must dispose
            // of it.
            System.IO.Stream stream = new System.IO.MemoryStream();
            this.Print(stream);
            return stream;
        }

        /// <summary>
        /// Saves the grid into a C1d file.
        /// </summary>
        /// <remarks>
        /// See notes in Print(Stream outputStream) method for more information.
        /// </remarks>
        /// <param name="outputFileName">Output file name</param>
        /// <returns>Whether the document was saved.</returns>
        public bool SaveAsC1d(string outputFileName)
        {
            // CloseProgress runs in finally, so the progress form also closes when the save
            // throws. False means nothing to print or a cancelled build.
            try
            {
                if (!CanPrint)
                    return false;
                C1.C1PreviewClient.C1PrintDocument doc = CreatePrintDocument();
                if (doc==null)
                    return false;
                doc.SaveAs(outputFileName, C1.C1PreviewClient.C1DocumentFormatEnum.C1d);
            }
            finally
            {
                CloseProgress();
            }
            return true;
        }
        /// <summary>
        /// Saves the grid into a Stream. Creates a C1d file inside the stream.
        /// </summary>
        /// <remarks>
        /// See notes in Print(Stream outputStream) method for more information.
        /// </remarks>
        /// <param name="stream">Output stream</param>
        /// <returns>Whether the document was saved.</returns>
        public bool SaveAsC1d(System.IO.Stream stream)
        {
            try
            {
                if (!CanPrint)
                    return false;
                C1.C1PreviewClient.C1PrintDocument doc = CreatePrintDocument();
                if (doc == null)
                    return false;
                doc.Save(stream, C1.C1PreviewClient.C1DocumentFormatEnum.C1d);
            }
            finally
            {
                CloseProgress();
            }
            return true;
        }

        /// <summary>
        /// The preview class name is set to its default here. The getter reports the default
        /// through ShouldSerialize, so this only affects the stored value.
        /// </summary>
        internal PrintInfo(C1List owner)
        {
            this.Owner = owner;
            InitStyles();
            this.pageSettings = new PageSettings();
            previewFormClassName = PrintForm.GetPreviewFormType().FullName;
        }
        // copying
        private PrintInfo(PrintInfo printInfo)
        {
            headerHeight = printInfo.headerHeight;
            header = printInfo.header;
            footer = printInfo.footer;
            footerHeight = printInfo.footerHeight;

            repeatColFooters = printInfo.repeatColFooters;
            repeatGridHeader = printInfo.repeatGridHeader;
            repeatSplitHeaders = printInfo.repeatSplitHeaders;
            repeatColHeaders = printInfo.repeatColHeaders;
            useGridColors = printInfo.useGridColors;
            ownerDrawHeader = printInfo.ownerDrawHeader;
            ownerDrawFooter = printInfo.ownerDrawFooter;

            fillAreaWidth = printInfo.fillAreaWidth;
            pageBreak = printInfo.pageBreak;
            wrapText = printInfo.wrapText;
            varRowHeight = printInfo.varRowHeight;
            gridLines = printInfo.gridLines;

            maxRowHeight = printInfo.maxRowHeight;

            showOptionsDialog = printInfo.showOptionsDialog;
            showProgress = printInfo.showProgress;
            showSelection = printInfo.showSelection;
            printEmptyGrid = printInfo.printEmptyGrid;

            this.Owner = printInfo.Owner;
            this.progress = printInfo.progress;
            this.printHorzSplits = printInfo.printHorzSplits;
            this.progressCaption = printInfo.progressCaption;
            this.previewFormClassName = printInfo.previewFormClassName;
            this.printOptionsFormClassName = printInfo.printOptionsFormClassName;
            this.exportController = printInfo.exportController;
            this.oneFormPerPage = printInfo.oneFormPerPage;
        }
        internal void InitStyles()
        {
            HeaderStyle = new Style(this.Owner.GetStyle(null), this.Owner);
            FooterStyle = new Style(this.Owner.GetStyle(null), this.Owner);
        }
        internal void ApplyStyles(C1List owner)
        {
            // Styles are attached to the owner only when the header style has a name, and the
            // footer style always follows the header's test.
            if (HeaderStyle.StyleName.Length > 0)
            {
                HeaderStyle.AttachFrame(owner);
                FooterStyle.AttachFrame(owner);
            }
        }
        #region Public Methods
        /// <summary>
        /// Exports the grid to the specified file. The format is determined by filename extension.
        /// </summary>
        /// <param name="outputFileName">Output file name</param>
        internal void Export(string outputFileName)
        {
            WriteExportFile(null, outputFileName);
        }

        /// <summary>
        /// Exports the grid to the specified HTML file.
        /// </summary>
        /// <param name="outputFileName">Output file name</param>
        internal void ExportHtml(string outputFileName)
        {
            WriteExportFile("htm", outputFileName);
        }
        /// <summary>
        /// Exports the grid to the specified PDF file.
        /// </summary>
        /// <param name="outputFileName">Output file name</param>
        internal void ExportPdf(string outputFileName)
        {
            WriteExportFile("pdf", outputFileName);
        }
        /// <summary>
        /// Exports the grid to the specified RTF file.
        /// </summary>
        /// <param name="outputFileName">Output file name</param>
        internal void ExportRtf(string outputFileName)
        {
            WriteExportFile("rtf", outputFileName);
        }
        /// <summary>
        /// Exports the grid to the specified XLS file.
        /// </summary>
        /// <param name="outputFileName">Output file name</param>
        internal void ExportXls(string outputFileName)
        {
            WriteExportFile("xls", outputFileName, MaxXlsPages, MaxXlsRows);
        }
        /// <summary>
        /// Exports the grid to the specified XLS file. Optionally, all sheets generated can be merged into one horizontally or vertically.
        /// </summary>
        /// <param name="outputFileName">Output file name</param>
        /// <param name="PagePerSheet">Generate one sheet per page - true, combine all pages into one sheet - false</param>
        internal void ExportXlsPerSheet(string outputFileName, bool PagePerSheet)
        {
            WriteExportFile("xls", outputFileName, new ExportOptions(PagePerSheet), MaxXlsPages, MaxXlsRows);
        }
        private void OnSetExportDocument(object exporter)
        {
            // Called by the options dialog to hand a fresh document to the exporter it selected.
            if (CreateDocumentProvider())
            {
                exportController.SetC1PrintDocument(exporter, CreatePrintDocument());
                CloseProgress();
            }
        }
        internal void SetProgressText(string txt)
        {
            if (progress != null)
            {
                progress.TxtPrinting = txt;
                // Pumps messages so the new text is drawn and the Cancel button responds while a
                // long build is running.
                Application.DoEvents();
                // An empty text hides the progress form without closing it; CloseProgress disposes
                // of it later.
                if (txt == "")
                    progress.Hide();
            }
        }
        internal void CloseProgress()
        {
            if (progress!=null)
            {
                // Safe to call more than once, since progress is set to null after disposal. Every
                // path that builds a document calls this afterwards.
                progress.Close();
                progress.Dispose();
                progress = null;
            }
        }
        /// <summary>
        /// Display the grid exporting dialog.
        /// </summary>
        internal void ExportWithOptions()
        {
            object exporter = null;
            string fileName = string.Empty;
            ActionFlags action = DisplayOptionsDialog(ref exporter, ActionFlags.Export, ref fileName);
            if (action == ActionFlags.None || exporter == null)
                return;
            WriteExportFile(exporter, fileName);
        }
        /// <summary>
        /// Export the grid to the specified file while detecting export format from the filename provided.
        /// </summary>
        /// <param name="outputFileName">File name to export grid into</param>
        internal void ExportByFileName(string outputFileName)
        {
            // GetExtension returns the extension with its dot, for example ".HTML", which becomes
            // "htm" after lowercasing, removing the dot and mapping. A name with no extension
            // exports nothing.
            string ext = System.IO.Path.GetExtension(outputFileName);
            if (ext == null || ext.Length == 0)
                return;
            ext = ext.ToLower();
            if (ext[0] == '.')
                ext = ext.Remove(0, 1);
            if (ext == "html")
                ext = "htm";
            WriteExportFile(ext, outputFileName);
        }

        #endregion
        internal static bool ShowSaveDialog(Form parent, List<object> filters, ref string fileName, ref object exporter)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = fileName;
            dlg.Title = Strings.ExportToEtc;
            dlg.Filter = PrintEngine.GetFileTypesFilter(filters);
            // Preselects the filter that matches the current exporter by reference; with no match
            // the dialog keeps its default index.
            for (int i = 0; i < filters.Count; ++i)
            {
                if (filters[i] == exporter)
                {
                    dlg.FilterIndex = i + 1;
                    break;
                }
            }
            if (dlg.ShowDialog(parent) != DialogResult.OK)
                return false;
            // FilterIndex is 1-based, while filters is 0-based.
            exporter = filters[dlg.FilterIndex - 1];
            fileName = dlg.FileName;
            return true;
        }
        internal static List<object> GetExportProviders(string extension)
        {
            // Same lazy load as in CreateDocumentProvider. If loading fails, an empty list is
            // returned, not null.
            if (!PrintEngine.ExpHasBeenChecked)
                PrintEngine.Load();
            if (PrintEngine.ExpHasBeenChecked)
                return extension != null && extension.Length > 0 ? PrintEngine.GetExportersInfo(extension) : PrintEngine.GetExportersInfo();
            else
                return new List<object>();
        }

        internal static object CreateExporter(object item, ExportOptions exportOptions)
        {
            // Exporter descriptions are reached through reflection: NewExporter is called, and
            // then whichever of the option properties exist are set. A description without
            // NewExporter causes a NullReferenceException here.
            object exporter = item.GetType().GetMethod("NewExporter").Invoke(item, null);
            // The extra properties are set only when PagePerSheet is true. Errors are ignored, so
            // an exporter lacking some of them still exports with its own defaults.
            if ((exporter != null) && (exportOptions != null) && (exportOptions.PagePerSheet))
            {
                try
                {
                    PropertyInfo prop = exporter.GetType().GetProperty("PagePerSheet");
                    if (prop != null)
                        prop.SetValue(exporter, exportOptions.PagePerSheet, null);
                    prop = exporter.GetType().GetProperty("Paginated");
                    if (prop != null)
                        prop.SetValue(exporter, true, null);
                    prop = exporter.GetType().GetProperty("ParseEmfPlus");
                    if (prop != null)
                        prop.SetValue(exporter, false, null);
                }
                catch
                {
                }
            }
            return exporter;
        }
        internal static object CreateExporter(object item)
        {
            return CreateExporter(item, null);
        }

        /// <summary>
        /// Identifies the output to print, contains properties used to set output
        /// specific writing flags into the exporter.
        /// </summary>
        internal class ExportOptions
        {
            private bool _PagePerSheet;
            public ExportOptions(bool PagePerSheet)
            {
                this.PagePerSheet = PagePerSheet;
            }

            /// <summary>
            /// If true, a sheet will be created for each page of the grid. XLS export only.
            /// </summary>
            public bool PagePerSheet
            {
                get { return this._PagePerSheet; }
                set { this._PagePerSheet = value; }
            }
        }



        #region Overrides of Object
        ///<summary>
        ///Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        ///</summary>
        ///<returns>
        ///A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        ///</returns>
        public override string ToString()
        {
            return "";
        }
        
        #endregion
        /// <summary>
        /// Compares only the settings that change the built document. Dialog, progress and
        /// class-name settings are left out, so changing them alone does not discard a prepared
        /// document.
        /// </summary>
        bool IsModified(PrintInfo o)
        {
            return (headerHeight != o.headerHeight) ||
                (header != o.header) ||
                (footer != o.footer) ||
                (footerHeight != o.footerHeight) ||
                (repeatColFooters != o.repeatColFooters) ||
                (repeatGridHeader != o.repeatGridHeader) ||
                (repeatSplitHeaders != o.repeatSplitHeaders) ||
                (repeatColHeaders != o.repeatColHeaders) ||
                (useGridColors != o.useGridColors) ||
                (ownerDrawHeader != o.ownerDrawHeader) ||
                (ownerDrawFooter != o.ownerDrawFooter) ||
                (fillAreaWidth != o.fillAreaWidth) ||
                (pageBreak != o.pageBreak) ||
                (wrapText != o.wrapText) ||
                (varRowHeight != o.varRowHeight) ||
                (gridLines != o.gridLines) ||
                (maxRowHeight != o.maxRowHeight) ||
                (showSelection != o.showSelection) ||
                (printEmptyGrid != o.printEmptyGrid) ||
                (printHorzSplits != o.printHorzSplits) ||
                (oneFormPerPage != o.oneFormPerPage);
        }
        /// <summary>
        /// Displays export options dialog box.
        /// </summary>
        /// <returns>Action chosen in the dialog</returns>
        ActionFlags DisplayOptionsDialog(ref object exporter, ActionFlags actionMask, ref string fileName)
        {
            // The form type is resolved by name, so it may be a subclass. It must derive from
            // PrintOptionsForm, otherwise an ArgumentException is thrown.
            Type classType = C1.Util.FindTypeByName.Find(PrintOptionsFormClassName);
            if (classType == null)
                throw new ArgumentException(String.Format(Strings.CouldNotFindType, PrintOptionsFormClassName));
            if (!typeof(PrintOptionsForm).IsAssignableFrom(classType)) 
                throw new ArgumentException(String.Format(Strings.PrintOptionsFormType, typeof(PrintOptionsForm).FullName));
            PrintOptionsForm frmOutput = Activator.CreateInstance(classType) as PrintOptionsForm;
            if (frmOutput == null)
                throw new ArgumentException(String.Format(Strings.CouldNotCreatePrintOptionsForm, classType.FullName));
            frmOutput.Exporter = exporter;
            frmOutput.SetExportDocument = this.OnSetExportDocument;
            frmOutput.OutputFileName = fileName;
            // Print and Preview are preselected as the action; ActionMask limits which actions the
            // form offers.
            frmOutput.Action = ActionFlags.Print | ActionFlags.Preview;
            frmOutput.ActionMask = actionMask;

            frmOutput.RowHeight = VarRowHeight;
            frmOutput.PageBreaks = PageBreak;
            frmOutput.FillEmpty = FillAreaWidth;
            frmOutput.WrapText = WrapText;

            frmOutput.m_chkColFooter.Checked = repeatColFooters;
            frmOutput.m_chkColHeader.Checked = repeatColHeaders;
            frmOutput.m_chkUseGridColors.Checked = useGridColors;
            frmOutput.m_chkGridHeader.Checked = repeatGridHeader;
            frmOutput.m_chkSplitHeader.Checked = repeatSplitHeaders;
            frmOutput.m_chkPrintHorzSplits.Checked = printHorzSplits;
            frmOutput.m_chkShowProgress.Checked = this.showProgress;
            frmOutput.m_chkOneFormPerPage.Checked = oneFormPerPage;

            // These casts depend on the combo box items being in the same order as the enum
            // members.
            frmOutput.m_cmbHorzPageBreak.SelectedIndex = (int)pageBreak;
            frmOutput.m_cmbStretchToWidth.SelectedIndex = (int)fillAreaWidth;
            frmOutput.m_cmbWrapText.SelectedIndex = (int)wrapText;

            frmOutput.m_txtFooter.Text = footer;
            frmOutput.m_txtHeader.Text = header;

            frmOutput.m_numFooterHeight.Value = footerHeight;
            frmOutput.m_numHeaderHeight.Value = headerHeight;
            // The range is set before Value, since a NumericUpDown throws when Value falls outside
            // Minimum and Maximum.
            frmOutput.m_numMaxRowHeight.Maximum = 64000;
            frmOutput.m_numMaxRowHeight.Minimum = 0;
            frmOutput.m_numMaxRowHeight.Value = maxRowHeight;

            // Snapshot of the settings before the dialog, compared by IsModified after OK. The
            // copy shares Owner, progress and exportController by reference.
            PrintInfo o = new PrintInfo(this);
            DialogResult res = DialogResult.Cancel;
            try
            {
                res = frmOutput.ShowDialog();
            }
            catch
            {
                res = DialogResult.Abort;
            }

            if (res != DialogResult.OK)
            {
                frmOutput.Dispose();
                return ActionFlags.None;
            }
            exporter = frmOutput.Exporter;
            fileName = frmOutput.OutputFileName;

            repeatColFooters = frmOutput.m_chkColFooter.Checked;
            repeatColHeaders = frmOutput.m_chkColHeader.Checked;
            useGridColors = frmOutput.m_chkUseGridColors.Checked;
            this.showProgress = frmOutput.m_chkShowProgress.Checked;
            repeatGridHeader = frmOutput.m_chkGridHeader.Checked;
            repeatSplitHeaders = frmOutput.m_chkSplitHeader.Checked;
            printHorzSplits = frmOutput.m_chkPrintHorzSplits.Checked;
            oneFormPerPage = frmOutput.m_chkOneFormPerPage.Checked;

            footer = frmOutput.m_txtFooter.Text;
            header = frmOutput.m_txtHeader.Text;

            footerHeight = (int)frmOutput.m_numFooterHeight.Value;
            headerHeight = (int)frmOutput.m_numHeaderHeight.Value;
            maxRowHeight = (int)frmOutput.m_numMaxRowHeight.Value;

            WrapText = frmOutput.WrapText;
            FillAreaWidth = frmOutput.FillEmpty;
            PageBreak = frmOutput.PageBreaks;
            VarRowHeight = frmOutput.RowHeight;

            ActionFlags status = frmOutput.Action;
            frmOutput.Dispose();
            // A changed layout leaves any document already held by the exporter stale, so it is
            // cleared here and rebuilt on export. o is the snapshot taken before the dialog
            // opened.
            if (exporter != null && IsModified(o) && CreateDocumentProvider())
            {
                exportController.SetC1PrintDocument(exporter, null);
            }
            return status;
        }
        private bool CreateDocumentProvider()
        {
            // The print engine is loaded once, lazily. This returns false when the export
            // libraries could not be loaded; every print, preview and export path then quietly
            // does nothing.
            if (!PrintEngine.ExpHasBeenChecked)
                PrintEngine.Load();
            if (this.exportController == null)
                this.exportController = new PrintEngine(this);
            if (this.exportController != null && PrintEngine.ExpHasBeenChecked)
                return true;
            return false;
        }

        /// <summary>
        /// maxPages and maxRows limit the build; the XLS export passes 255 and 65536 here. A cancel
        /// from the progress form returns null, not an exception, and callers have to check for
        /// that.
        /// </summary>
        private C1.C1PreviewClient.C1PrintDocument CreatePrintDocument(int maxPages = int.MaxValue, int maxRows = int.MaxValue)
        {
            GridPrinter ec = new GridPrinter(this.Owner);
            ec.Reset();
            C1.C1PreviewClient.C1PrintDocument doc = null;
            Form f = null;
            try
            {
                if (ShowProgressForm)
                {
                    progress = new C1PrintProgress();
                    if (ProgressCaption.Length > 0)
                        progress.TxtTitle = ProgressCaption;
                    progress.Show();
                    Application.DoEvents();
                    f = Owner.FindForm();
                    // While building, activating the owner form brings the progress form back to
                    // the front. The handler is removed in finally, even on cancel.
                    if (f != null)
                        f.Activated += new EventHandler(this.Progress_Activated); 
                }
                doc = ec.BuildDocument(progress, maxPages, maxRows);

                if (progress != null)
                {
                    // Cancel is turned off once the document is built, because a later cancel
                    // could no longer stop the work.
                    Button b = progress.CancelButton as Button;
                    if (b != null)
                        b.Enabled = false;
                }
            }
            catch (PrintCancelException)
            {
                return null;
            }
            finally
            {
                if ((progress != null) && (f != null))
                {
                    f.Activated -= new EventHandler(this.Progress_Activated);
                }
            }
            return doc;
        }
        private void Progress_Activated(object sender, EventArgs e)
        {
            if (progress != null)
                progress.Activate();
        }
        private bool CanPrint
        {
            // Nothing is printed without a data source. An empty list is printed only when
            // PrintEmptyGrid is set.
            get { return ((this.Owner.DataConnection.DataSource != null) && ((this.Owner.GetRowCount() > 0) || printEmptyGrid)); }
        }
        void WriteExportFile(string extension, string fileName, int maxPages = int.MaxValue, int maxRows = int.MaxValue)
        {
            WriteExportFile(extension, fileName, null, maxPages, maxRows);
        }
        void WriteExportFile(string extension, string fileName, ExportOptions exportOptions, int maxPages = int.MaxValue, int maxRows = int.MaxValue)
        {
            if (!CanPrint)
                return;

            if (!CreateDocumentProvider())
                return;

            List<object> filters = PrintEngine.GetExportersInfo(extension);
            // Exactly one exporter must match the extension. A null extension that yields several
            // or zero exporters ends in this exception, not in a choice.
            if (filters == null || filters.Count != 1)
                throw new Exception(Strings.CouldNotCreateExportProvider);

            object exporter = filters[0];
            // The save dialog is skipped when the options dialog will be shown, and also when both
            // a file name and an explicit extension are given. ExportByFileName always passes an
            // extension, so a named file is written without asking.
            if (ShowOptionsDialog == false 
                && (fileName == null || fileName.Length == 0 || extension == null)
                && !ShowSaveDialog(this.Owner.FindForm(), filters, ref fileName, ref exporter))
                return;
            
            // The filter entry is an exporter description; the real exporter is created from it
            // only after the save dialog, which may have swapped in a different entry.
            exporter = CreateExporter(exporter, exportOptions);
            string oFileName = fileName;
            // With the options dialog on, the export goes ahead only if the dialog returns exactly
            // Export. Cancel gives None, and a Print or Preview choice also stops it here.
            if ((ShowOptionsDialog)
                && DisplayOptionsDialog(ref exporter, ActionFlags.Export, ref oFileName) != ActionFlags.Export)
                return;

            WriteExportFile(exporter, oFileName, maxPages, maxRows);
        }
        void WriteExportFile(object exporter, string fileName, int maxPages = int.MaxValue, int maxRows = int.MaxValue)
        {
            if (CreateDocumentProvider())
            {
                // The exporter may already hold a document, set by the options dialog through
                // OnSetExportDocument; a new one is built only when it holds none. A null document
                // after the build means it was cancelled, so nothing is exported.
                if (exporter.GetType().GetProperty("Document").GetValue(exporter, null) == null)
                {
                    C1.C1PreviewClient.C1PrintDocument doc = CreatePrintDocument(maxPages, maxRows);
                    if (doc != null)
                        exportController.SetC1PrintDocument(exporter, doc);
                }
                // Checked again because CreatePrintDocument returns null on cancel; exporting is
                // skipped then, but the progress form is still closed below.
                if (exporter.GetType().GetProperty("Document").GetValue(exporter, null) != null)
                    exportController.Export(exporter, fileName);
                
                CloseProgress();
            }
        }
    }
}
