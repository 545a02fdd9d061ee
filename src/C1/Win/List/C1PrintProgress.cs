using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.List
{
    /// <summary>
    /// The form that shows the progress of building a print document, with a button to cancel it.
    /// </summary>
    internal class C1PrintProgress : Form
    {
        private readonly Label label;

        public C1PrintProgress()
        {
            Text = "Printing";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(320, 90);
            label = new Label { Location = new Point(12, 12), Size = new Size(296, 36), Text = "Preparing the document..." };
            Button cancel = new Button { Text = "Cancel", Location = new Point(233, 55), Size = new Size(75, 23) };
            cancel.Click += delegate { CancelClicked = true; };
            Controls.Add(label);
            Controls.Add(cancel);
            CancelButton = cancel;
        }

        /// <summary>
        /// The text telling what is being done.
        /// </summary>
        public string TxtPrinting
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        /// <summary>
        /// The title of the form.
        /// </summary>
        public string TxtTitle
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// True once the user has clicked Cancel.
        /// </summary>
        public bool CancelClicked { get; private set; }
    }
}
