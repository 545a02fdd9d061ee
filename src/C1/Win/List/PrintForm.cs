using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.C1PreviewClient;

namespace C1.Win.List
{
    /// <summary>
    /// The print preview window: shows the pages of the document one at a time, with buttons to
    /// go from page to page, zoom, and print. A form of another type can be named by
    /// PrintInfo.PreviewFormClassName; it must derive from this one.
    /// </summary>
    public class PrintForm : Form
    {
        private const float ScreenDpi = 96f;
        private static readonly int[] zooms = { 25, 50, 75, 100, 150, 200 };
        private readonly ToolStripLabel pageLabel = new ToolStripLabel();
        private readonly Panel view = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = SystemColors.AppWorkspace };
        private readonly PictureBox picture = new PictureBox { Location = new Point(10, 10), SizeMode = PictureBoxSizeMode.AutoSize };
        private C1PrintDocument document;
        private int page;
        private int zoomIndex = 3;

        /// <summary>
        /// Creates the preview window.
        /// </summary>
        public PrintForm()
        {
            Text = "Print Preview";
            Size = new Size(900, 800);
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
            ToolStrip tools = new ToolStrip();
            tools.Items.Add(new ToolStripButton("Print...", null, delegate { PrintDocument(); }));
            tools.Items.Add(new ToolStripSeparator());
            tools.Items.Add(new ToolStripButton("|<", null, delegate { ShowPage(0); }) { ToolTipText = "First page" });
            tools.Items.Add(new ToolStripButton("<", null, delegate { ShowPage(page - 1); }) { ToolTipText = "Previous page" });
            tools.Items.Add(pageLabel);
            tools.Items.Add(new ToolStripButton(">", null, delegate { ShowPage(page + 1); }) { ToolTipText = "Next page" });
            tools.Items.Add(new ToolStripButton(">|", null, delegate { ShowPage(PageCount - 1); }) { ToolTipText = "Last page" });
            tools.Items.Add(new ToolStripSeparator());
            tools.Items.Add(new ToolStripButton("Zoom in", null, delegate { Zoom(1); }));
            tools.Items.Add(new ToolStripButton("Zoom out", null, delegate { Zoom(-1); }));
            tools.Items.Add(new ToolStripSeparator());
            tools.Items.Add(new ToolStripButton("Close", null, delegate { Close(); }));
            view.Controls.Add(picture);
            Controls.Add(view);
            Controls.Add(tools);
        }

        /// <summary>
        /// The type of the default preview window.
        /// </summary>
        public static Type GetPreviewFormType()
        {
            return typeof(PrintForm);
        }

        /// <summary>
        /// The printer the Print button prints on (null: the default printer).
        /// </summary>
        internal PrinterSettings PrinterSettings { get; set; }

        /// <summary>
        /// The document shown; setting it shows its first page.
        /// </summary>
        internal C1PrintDocument Document
        {
            get { return document; }
            set
            {
                document = value;
                ShowPage(0);
            }
        }

        internal int PageCount
        {
            get { return document == null ? 0 : document.Pages.Count; }
        }

        /// <summary>
        /// Shows the page (the index is kept within the pages).
        /// </summary>
        internal void ShowPage(int index)
        {
            page = Math.Max(0, Math.Min(index, PageCount - 1));
            Image old = picture.Image;
            picture.Image = PageCount == 0 ? null : PagePainter.Render(document.Pages[page], ScreenDpi * zooms[zoomIndex] / 100f);
            if (old != null)
                old.Dispose();
            pageLabel.Text = string.Format("Page {0} of {1}", page + 1, PageCount);
        }

        private void Zoom(int step)
        {
            zoomIndex = Math.Max(0, Math.Min(zooms.Length - 1, zoomIndex + step));
            ShowPage(page);
        }

        private void PrintDocument()
        {
            try
            {
                document.Print(PrinterSettings);
            }
            catch (Exception e)
            {
                MessageBox.Show(this, e.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Page Up and Page Down go from page to page, Escape closes the window.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.PageDown)
                ShowPage(page + 1);
            else if (e.KeyCode == Keys.PageUp)
                ShowPage(page - 1);
            else if (e.KeyCode == Keys.Escape)
                Close();
        }

        /// <summary>
        /// Releases the page image.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && picture.Image != null)
                picture.Image.Dispose();
            base.Dispose(disposing);
        }
    }
}
