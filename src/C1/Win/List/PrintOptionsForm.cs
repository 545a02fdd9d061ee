/*
 * Builds the print options dialog in code and turns its controls into the settings the caller
 * reads back: the action, the export format, file and exporter, the row height mode and the layout
 * choices. The requested action flags and the allowed mask are stored apart from the radio
 * buttons, and UpdateActions works out from both, and from whether any export format is listed,
 * which button is enabled and which is checked. The three layout properties map combo box indexes
 * straight to enum values, so the item order matters. OK leaves the dialog open until Accept has a
 * file and an exporter for an export, and only then sets DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.List
{
    /// <summary>
    /// The print options dialog: what to do (print, preview or export, as far as ActionMask
    /// allows), the export format and file, the page header and footer, and how the list is laid
    /// out on the pages. A form of another type can be named by PrintInfo.PrintOptionsFormClassName;
    /// it must derive from this one.
    /// </summary>
    public class PrintOptionsForm : Form
    {
        private readonly RadioButton rbPrint = new RadioButton { Text = "Print", Location = new Point(12, 20), AutoSize = true };
        private readonly RadioButton rbPreview = new RadioButton { Text = "Preview", Location = new Point(12, 44), AutoSize = true };
        private readonly RadioButton rbExport = new RadioButton { Text = "Export", Location = new Point(12, 68), AutoSize = true };
        private readonly ComboBox cmbFormat = new ComboBox { Location = new Point(12, 20), Width = 216, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "FormatName" };
        private readonly TextBox txtFile = new TextBox { Location = new Point(12, 48), Width = 180 };
        private readonly Button btnBrowse = new Button { Text = "...", Location = new Point(196, 47), Size = new Size(32, 22) };
        private readonly RadioButton rbStretchToFit = new RadioButton { Text = "Stretch to fit", Location = new Point(12, 20), AutoSize = true };
        private readonly RadioButton rbLikeGrid = new RadioButton { Text = "Like the list", Location = new Point(12, 44), AutoSize = true };
        private readonly RadioButton rbStretchToMax = new RadioButton { Text = "Stretch up to", Location = new Point(12, 68), AutoSize = true };
        /// <summary>
        /// The requested actions, not the current choice: UpdateActions checks the first allowed
        /// one in the order Print, Preview, Export, so by default Print is checked when the mask
        /// allows it.
        /// </summary>
        private PrintInfo.ActionFlags action = PrintInfo.ActionFlags.Print | PrintInfo.ActionFlags.Preview;
        private PrintInfo.ActionFlags actionMask = PrintInfo.ActionFlags.MaskAll;
        /// <summary>
        /// The exporter and the format it was created from are kept together, so Accept can tell
        /// whether the chosen format has changed since the exporter was made.
        /// </summary>
        private object exporter;
        private object exporterProvider;

        /// <summary>
        /// These controls are protected internal so that a derived options form can read or set
        /// them directly.
        /// </summary>
        protected internal CheckBox m_chkColHeader = new CheckBox { Text = "Repeat column headers", Location = new Point(12, 20), AutoSize = true };
        protected internal CheckBox m_chkColFooter = new CheckBox { Text = "Repeat column footers", Location = new Point(12, 44), AutoSize = true };
        protected internal CheckBox m_chkGridHeader = new CheckBox { Text = "Repeat the caption", Location = new Point(12, 68), AutoSize = true };
        protected internal CheckBox m_chkSplitHeader = new CheckBox { Text = "Repeat split captions", Location = new Point(12, 92), AutoSize = true };
        protected internal CheckBox m_chkUseGridColors = new CheckBox { Text = "Use the list's colors", Location = new Point(250, 20), AutoSize = true };
        protected internal CheckBox m_chkPrintHorzSplits = new CheckBox { Text = "Print horizontal splits", Location = new Point(250, 44), AutoSize = true };
        protected internal CheckBox m_chkShowProgress = new CheckBox { Text = "Show progress", Location = new Point(250, 68), AutoSize = true };
        protected internal CheckBox m_chkOneFormPerPage = new CheckBox { Text = "One form per page", Location = new Point(250, 92), AutoSize = true };
        protected internal ComboBox m_cmbHorzPageBreak = new ComboBox { Location = new Point(100, 20), Width = 130, DropDownStyle = ComboBoxStyle.DropDownList };
        protected internal ComboBox m_cmbStretchToWidth = new ComboBox { Location = new Point(100, 48), Width = 130, DropDownStyle = ComboBoxStyle.DropDownList };
        protected internal ComboBox m_cmbWrapText = new ComboBox { Location = new Point(100, 76), Width = 130, DropDownStyle = ComboBoxStyle.DropDownList };
        protected internal TextBox m_txtHeader = new TextBox { Location = new Point(60, 20), Width = 168 };
        protected internal TextBox m_txtFooter = new TextBox { Location = new Point(60, 76), Width = 168 };
        /// <summary>
        /// The captions beside these boxes give the unit as hundredths of an inch.
        /// </summary>
        protected internal NumericUpDown m_numHeaderHeight = new NumericUpDown { Location = new Point(160, 46), Width = 68, Maximum = 10000 };
        protected internal NumericUpDown m_numFooterHeight = new NumericUpDown { Location = new Point(160, 102), Width = 68, Maximum = 10000 };
        /// <summary>
        /// Only enabled while Stretch up to is checked; see the RowHeight setter and the
        /// CheckedChanged handler below.
        /// </summary>
        protected internal NumericUpDown m_numMaxRowHeight = new NumericUpDown { Location = new Point(120, 66), Width = 80, Maximum = 64000 };

        /// <summary>
        /// Creates the dialog.
        /// </summary>
        public PrintOptionsForm()
        {
            Text = "Print Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(508, 470);

            // The item order must follow the values of PageBreaksEnum, FillEmptyEnum and
            // WrapTextEnum, because the matching properties cast SelectedIndex to the enum and
            // back.
            m_cmbHorzPageBreak.Items.AddRange(new object[] { "Fit into the page", "Clip at the page", "Break at splits", "Break at columns" });
            m_cmbStretchToWidth.Items.AddRange(new object[] { "Widen all columns", "Leave empty", "Widen the last column" });
            m_cmbWrapText.Items.AddRange(new object[] { "Wrap", "Do not wrap", "Like the column" });

            Controls.Add(Group("Action", 12, 12, 240, 96, rbPrint, rbPreview, rbExport));
            Controls.Add(Group("Export", 12, 114, 240, 80, cmbFormat, txtFile, btnBrowse));
            Controls.Add(Group("Page header and footer", 12, 200, 240, 134,
                Caption("Header", 12, 23), m_txtHeader, Caption("Height (1/100 in)", 12, 49), m_numHeaderHeight,
                Caption("Footer", 12, 79), m_txtFooter, Caption("Height (1/100 in)", 12, 105), m_numFooterHeight));
            Controls.Add(Group("Layout", 264, 12, 244, 110,
                Caption("Page break", 12, 23), m_cmbHorzPageBreak, Caption("Free width", 12, 51), m_cmbStretchToWidth,
                Caption("Text", 12, 79), m_cmbWrapText));
            Controls.Add(Group("Row height", 264, 128, 244, 100, rbStretchToFit, rbLikeGrid, rbStretchToMax, m_numMaxRowHeight));
            Controls.Add(Group("Options", 12, 340, 496, 120,
                m_chkColHeader, m_chkColFooter, m_chkGridHeader, m_chkSplitHeader,
                m_chkUseGridColors, m_chkPrintHorzSplits, m_chkShowProgress, m_chkOneFormPerPage));
            // OK has no DialogResult of its own, so a click does not close the dialog; Accept sets
            // it once an export has what it needs.
            Button ok = new Button { Text = "OK", Location = new Point(264, 300), Size = new Size(75, 23) };
            Button cancel = new Button { Text = "Cancel", Location = new Point(345, 300), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;

            // The formats are listed before UpdateActions runs, because the Export button is
            // enabled only when at least one format is present.
            foreach (object provider in PrintInfo.GetExportProviders(null))
                cmbFormat.Items.Add(provider);
            ok.Click += delegate { Accept(); };
            btnBrowse.Click += delegate { Browse(); };
            rbExport.CheckedChanged += delegate { UpdateExportControls(); };
            rbStretchToMax.CheckedChanged += delegate { m_numMaxRowHeight.Enabled = rbStretchToMax.Checked; };
            // Applies the default action and mask, so one allowed button is checked and the export
            // controls are set before the dialog is first shown.
            UpdateActions();
        }

        private static GroupBox Group(string text, int x, int y, int width, int height, params Control[] controls)
        {
            GroupBox group = new GroupBox { Text = text, Location = new Point(x, y), Size = new Size(width, height) };
            group.Controls.AddRange(controls);
            return group;
        }

        private static Label Caption(string text, int x, int y)
        {
            return new Label { Text = text, Location = new Point(x, y), AutoSize = true };
        }

        /// <summary>
        /// The exporter chosen for Export (created from the chosen format when the dialog is
        /// accepted).
        /// </summary>
        public object Exporter
        {
            get { return exporter; }
            set { exporter = value; }
        }

        /// <summary>
        /// Called with the exporter when Export is chosen, to give it the document to export.
        /// </summary>
        internal PrintInfo.ExportDocumentCallback SetExportDocument { get; set; }

        /// <summary>
        /// The file to export to.
        /// </summary>
        public string OutputFileName
        {
            get { return txtFile.Text; }
            set { txtFile.Text = value; }
        }

        /// <summary>
        /// The action chosen. When set, the first of the given actions that ActionMask allows is
        /// selected.
        /// </summary>
        public PrintInfo.ActionFlags Action
        {
            get
            {
                // Returns None when no button is checked, which happens when no requested action
                // is allowed.
                return rbPrint.Checked ? PrintInfo.ActionFlags.Print : rbPreview.Checked ? PrintInfo.ActionFlags.Preview
                    : rbExport.Checked ? PrintInfo.ActionFlags.Export : PrintInfo.ActionFlags.None;
            }
            set
            {
                // For example, a value of Preview | Export with a mask of Print | Preview checks
                // Preview, the first requested action that is enabled.
                action = value;
                UpdateActions();
            }
        }

        /// <summary>
        /// The actions that can be chosen; Export needs an export format too.
        /// </summary>
        public PrintInfo.ActionFlags ActionMask
        {
            get { return actionMask; }
            set
            {
                actionMask = value;
                UpdateActions();
            }
        }

        private void UpdateActions()
        {
            rbPrint.Enabled = (actionMask & PrintInfo.ActionFlags.Print) != 0;
            rbPreview.Enabled = (actionMask & PrintInfo.ActionFlags.Preview) != 0;
            // Export also needs a format in the list, so without providers it stays disabled even
            // when the mask allows it.
            rbExport.Enabled = (actionMask & PrintInfo.ActionFlags.Export) != 0 && cmbFormat.Items.Count > 0;
            RadioButton selected = null;
            foreach (RadioButton rb in new[] { rbPrint, rbPreview, rbExport })
            {
                PrintInfo.ActionFlags flag = rb == rbPrint ? PrintInfo.ActionFlags.Print : rb == rbPreview ? PrintInfo.ActionFlags.Preview : PrintInfo.ActionFlags.Export;
                // Only the first enabled button whose flag is requested is taken; later matches
                // are passed over.
                if (selected == null && rb.Enabled && (action & flag) != 0)
                    selected = rb;
            }
            // Every other button is unchecked, and if nothing matched, all three end up unchecked.
            foreach (RadioButton rb in new[] { rbPrint, rbPreview, rbExport })
                rb.Checked = rb == selected;
            UpdateExportControls();
        }

        private void UpdateExportControls()
        {
            // The format, file and browse controls are usable only while Export is checked.
            cmbFormat.Enabled = txtFile.Enabled = btnBrowse.Enabled = rbExport.Checked;
            // Picks the first format when Export is checked and none is selected yet, so Accept
            // always has a provider to create an exporter from.
            if (rbExport.Checked && cmbFormat.SelectedIndex < 0 && cmbFormat.Items.Count > 0)
                cmbFormat.SelectedIndex = 0;
        }

        /// <summary>
        /// How row heights are set.
        /// </summary>
        public PrintInfo.RowHeightEnum RowHeight
        {
            get
            {
                // Falls back to StretchToFit when neither of the other two buttons is checked.
                return rbLikeGrid.Checked ? PrintInfo.RowHeightEnum.LikeGrid
                    : rbStretchToMax.Checked ? PrintInfo.RowHeightEnum.StretchToMax : PrintInfo.RowHeightEnum.StretchToFit;
            }
            set
            {
                // A value that matches none of the three leaves every button unchecked, although
                // the getter still reports StretchToFit.
                rbStretchToFit.Checked = value == PrintInfo.RowHeightEnum.StretchToFit;
                rbLikeGrid.Checked = value == PrintInfo.RowHeightEnum.LikeGrid;
                rbStretchToMax.Checked = value == PrintInfo.RowHeightEnum.StretchToMax;
                m_numMaxRowHeight.Enabled = rbStretchToMax.Checked;
            }
        }

        /// <summary>
        /// How a list wider than the page is broken into pages (the page break list).
        /// </summary>
        public PrintInfo.PageBreaksEnum PageBreaks
        {
            // SelectedIndex is -1 until a value has been set, and the cast then yields the enum
            // value -1.
            get { return (PrintInfo.PageBreaksEnum)m_cmbHorzPageBreak.SelectedIndex; }
            set { m_cmbHorzPageBreak.SelectedIndex = (int)value; }
        }

        /// <summary>
        /// How free width on a page is filled (the free width list).
        /// </summary>
        public PrintInfo.FillEmptyEnum FillEmpty
        {
            get { return (PrintInfo.FillEmptyEnum)m_cmbStretchToWidth.SelectedIndex; }
            set { m_cmbStretchToWidth.SelectedIndex = (int)value; }
        }

        /// <summary>
        /// How cell text wraps (the text list).
        /// </summary>
        public PrintInfo.WrapTextEnum WrapText
        {
            get { return (PrintInfo.WrapTextEnum)m_cmbWrapText.SelectedIndex; }
            set { m_cmbWrapText.SelectedIndex = (int)value; }
        }

        private void Browse()
        {
            // The save dialog is given every listed provider, so it can offer all of them as file
            // types.
            List<object> providers = new List<object>();
            foreach (object provider in cmbFormat.Items)
                providers.Add(provider);
            string fileName = OutputFileName;
            object selected = cmbFormat.SelectedItem;
            // The file name and the selected format are passed by reference and copied back only
            // when the save dialog returns true, so cancelling leaves both as they were.
            if (PrintInfo.ShowSaveDialog(this, providers, ref fileName, ref selected))
            {
                OutputFileName = fileName;
                cmbFormat.SelectedItem = selected;
            }
        }

        /// <summary>
        /// OK: an export needs a file; its exporter is created from the chosen format (when that
        /// changed) and given the document.
        /// </summary>
        private void Accept()
        {
            if (rbExport.Checked)
            {
                // With no file, the save dialog is offered once; if the name is still empty, the
                // method returns and the dialog stays open.
                if (OutputFileName.Length == 0)
                {
                    Browse();
                    if (OutputFileName.Length == 0)
                        return;
                }
                // The exporter is created again when there is none yet or when the selected format
                // is not the one it came from, compared by reference; otherwise an exporter set
                // through the Exporter property is kept.
                if (exporter == null || cmbFormat.SelectedItem != exporterProvider)
                {
                    exporterProvider = cmbFormat.SelectedItem;
                    exporter = PrintInfo.CreateExporter(exporterProvider);
                }
                // The callback hands the exporter its document before the dialog closes.
                if (SetExportDocument != null)
                    SetExportDocument(exporter);
            }
            // Setting DialogResult closes a dialog shown modally; this line is reached for Print
            // and Preview at once, and for Export only after the checks above.
            DialogResult = DialogResult.OK;
        }
    }
}
