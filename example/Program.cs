using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.List;

namespace ListExample
{
	/// <summary>A list of products bound to a table; the label shows the selected row, the button previews the printout.</summary>
	internal sealed class MainForm : Form
	{
		readonly C1List list = new C1List { Dock = DockStyle.Fill };
		readonly Label selection = new Label { Dock = DockStyle.Bottom, Height = 24, Text = "No row selected" };
		readonly Button preview = new Button { Dock = DockStyle.Top, Height = 28, Text = "Print preview" };

		MainForm()
		{
			Text = "C1List example";
			ClientSize = new Size(520, 420);
			list.DataSource = Products();
			list.DisplayMember = "Name";
			list.ValueMember = "Id";
			list.SelectedValueChanged += (s, e) => selection.Text = "Selected: " + list.SelectedText + " (Id " + list.SelectedValue + ")";
			preview.Click += (s, e) => list.PrintInfo.PrintPreview();
			Controls.Add(list);
			Controls.Add(preview);
			Controls.Add(selection);
		}

		static DataTable Products()
		{
			var table = new DataTable("Products");
			table.Columns.Add("Id", typeof(int));
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Price", typeof(decimal));
			table.Columns.Add("In stock", typeof(int));
			string[] kinds = { "Bolt", "Nut", "Washer", "Screw", "Hinge", "Bracket" };
			for (int i = 1; i <= 36; i++)
				table.Rows.Add(i, kinds[i % kinds.Length] + " " + i, Math.Round(0.35m * i, 2), (i * 7) % 50);
			return table;
		}

		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
