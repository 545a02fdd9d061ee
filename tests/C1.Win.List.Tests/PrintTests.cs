/*
 * Exercises the print support of C1List: preview pages with header and footer tokens, the options
 * dialog, fitting or breaking wide columns, and wrapped row heights. It also covers an owner-drawn
 * header, cancelling from the progress form, printing to the default printer and saving to the C1d
 * format. Shown binds a list to an Items table and turns the progress form off; PreviewPages opens
 * the preview, gathers the text items of every page and closes it. Dialogs open modally, so
 * WhenShown polls with a timer whose ticks run inside the dialog's modal loop and act on the
 * dialog there.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using C1.C1PreviewClient;
using Xunit;

namespace C1.Win.List.Tests
{
	public class PrintTests
	{
		static DataTable Items(int rows)
		{
			var t = new DataTable("Items");
			t.Columns.Add("Id", typeof(int));
			t.Columns.Add("Name");
			for (int i = 1; i <= rows; i++)
				t.Rows.Add(i, "Item " + i);
			return t;
		}

		/// <summary>Shows a list and binds it to a table of the given number of rows.</summary>
		static TestUi Shown(C1List list, int rows)
		{
			var ui = new TestUi(list);
			list.DataSource = Items(rows);
			list.PrintInfo.ShowProgressForm = false;
			ui.Pump();
			return ui;
		}

		/// <summary>Runs act on the first open form of type T once it is shown (from inside its modal loop); dispose to stop waiting.</summary>
		static Timer WhenShown<T>(Action<T> act) where T : Form
		{
			var timer = new Timer { Interval = 50 };
			timer.Tick += delegate
			{
				var form = Application.OpenForms.OfType<T>().FirstOrDefault();
				if (form != null && form.Visible)
				{
					// The timer is disposed before act runs, so act runs at most once even if the
					// form stays open.
					timer.Dispose();
					act(form);
				}
			};
			timer.Start();
			return timer;
		}

		/// <summary>The texts of the pages of the list's print preview.</summary>
		static string[][] PreviewPages(C1List list) => PreviewPages(list, t => t.Text);

		static T[][] PreviewPages<T>(C1List list, Func<TextItem, T> pick)
		{
			// pages stays null when the preview form never opens, as after a cancelled options
			// dialog.
			T[][] pages = null;
			using (WhenShown<PrintForm>(f =>
			{
				pages = Enumerable.Range(0, f.PageCount).Select(i => f.Document.Pages[i].Items.OfType<TextItem>().Select(pick).ToArray()).ToArray();
				// Closing the form ends the modal PrintPreview call, so the pages are read before
				// that.
				f.Close();
			}))
				list.PrintInfo.PrintPreview();
			return pages;
		}

		[Fact]
		public void PreviewShowsTheRowsOnPagesWithHeaderAndFooterTokensReplaced()
		{
			var list = new C1List { Size = new Size(300, 200) };
			// The tab splits the header into separate texts, \p becomes the page number and \P the
			// page count, giving Page 1 of 2 on the first page.
			list.PrintInfo.PageHeader = @"Items\tPage \p of \P";
			list.PrintInfo.PageFooter = "The end";
			using (var ui = Shown(list, 60))
			{
				var pages = PreviewPages(list);
				Assert.Equal(2, pages.Length);
				for (int i = 0; i < pages.Length; i++)
				{
					Assert.Contains("Page " + (i + 1) + " of 2", pages[i]);
					Assert.Contains("Items", pages[i]);
					Assert.Contains("The end", pages[i]);
					Assert.Contains("Name", pages[i]);   // the column headers repeat
				}
				var cells = pages.SelectMany(p => p).ToList();
				// Every row text must appear exactly once across all pages, so none is lost or
				// repeated at the page break.
				for (int r = 1; r <= 60; r++)
					Assert.Single(cells, "Item " + r);
			}
		}

		[Fact]
		public void TheOptionsDialogChangesWhatIsPrinted()
		{
			var list = new C1List { Size = new Size(300, 200) };
			list.PrintInfo.ShowOptionsDialog = true;
			using (var ui = Shown(list, 5))
			{
				string[][] pages;
				// The dialog opens before the preview. A header typed there and accepted is
				// printed and written back to PageHeader.
				using (WhenShown<PrintOptionsForm>(f => { f.m_txtHeader.Text = "From the dialog"; f.AcceptButton.PerformClick(); }))
					pages = PreviewPages(list);
				Assert.Contains("From the dialog", pages[0]);
				Assert.Equal("From the dialog", list.PrintInfo.PageHeader);
				// Cancelling the dialog stops the preview, so no pages are collected.
				using (WhenShown<PrintOptionsForm>(f => f.CancelButton.PerformClick()))
					Assert.Null(PreviewPages(list));
				// The form is found by its class name, which must name a PrintOptionsForm.
				list.PrintInfo.PrintOptionsFormClassName = "No.Such.Form";
				Assert.Throws<ArgumentException>(() => list.PrintInfo.PrintPreview());
				list.PrintInfo.PrintOptionsFormClassName = typeof(Form).FullName;
				Assert.Throws<ArgumentException>(() => list.PrintInfo.PrintPreview());
			}
		}

		[Fact]
		public void AWideListFitsThePageOrBreaksIntoHorizontalPages()
		{
			var list = new C1List { Size = new Size(300, 200) };
			using (var ui = Shown(list, 5))
			{
				// Each column alone is wider than a page. By default both still fit on one page;
				// with OnColumn, the Id column goes on the first page and the Name column, with
				// its Item texts, on the second.
				foreach (C1DisplayColumn c in list.Splits[0].DisplayColumns)
					c.Width = 900;
				var fit = PreviewPages(list);
				Assert.Single(fit);
				Assert.Contains("Id", fit[0]);
				Assert.Contains("Item 5", fit[0]);
				list.PrintInfo.PageBreak = PrintInfo.PageBreaksEnum.OnColumn;
				var broken = PreviewPages(list);
				Assert.Equal(2, broken.Length);
				Assert.Contains("Id", broken[0]);
				Assert.DoesNotContain("Item 5", broken[0]);
				Assert.Contains("Item 5", broken[1]);
			}
		}

		[Fact]
		public void StretchedRowsGrowToTheirWrappedHeaderAndCellText()
		{
			var list = new C1List { Size = new Size(300, 200) };
			using (var ui = Shown(list, 2))
			{
				const string words = "one two three four five six seven";
				foreach (DataRow row in ((DataTable)list.DataSource).Rows)
					row["Name"] = words;
				list.Columns["Name"].Caption = words;
				list.Splits[0].DisplayColumns["Id"].Width = 900;
				// The narrow Name column makes the seven words wrap onto several lines, in the
				// header and in both cells.
				list.Splits[0].DisplayColumns["Name"].Width = 40;
				// The header and the two rows hold the same wrapped text, so all three rows are as high.
				float[] tops = PreviewPages(list, t => t)[0].Where(t => t.Text == words).Select(t => t.Rect.Y).ToArray();
				// The three matching texts are the caption and the two cells in page order. Equal
				// gaps between their tops therefore mean equal row heights.
				Assert.Equal(tops[2] - tops[1], tops[1] - tops[0]);
			}
		}

		[Fact]
		public void AnOwnerDrawnPageHeaderIsOnEveryPage()
		{
			var list = new C1List { Size = new Size(300, 200) };
			list.PrintInfo.OwnerDrawPageHeader = true;
			// \p is replaced in owner-drawn text too, so each page shows Drawn followed by its own
			// number.
			list.OwnerDrawPageHeader += (s, e) => e.OwnerDrawPrint.RenderDirectText(0, 0, @"Drawn \p", 2, SystemFonts.DefaultFont, Color.Black, AlignHorzEnum.Near);
			using (var ui = Shown(list, 60))
			{
				var pages = PreviewPages(list);
				Assert.Equal(new[] { "Drawn 1", "Drawn 2" }, pages.Select(p => p.Single(t => t.StartsWith("Drawn"))));
			}
		}

		[Fact]
		public void CancelInTheProgressFormStopsTheBuild()
		{
			var list = new C1List { Size = new Size(300, 200) };
			list.PrintInfo.OwnerDrawPageHeader = true;
			// Single throws unless exactly one progress form is open, so the handler also checks
			// that the form is showing while the page header is drawn, then cancels.
			list.OwnerDrawPageHeader += (s, e) => Application.OpenForms.OfType<C1PrintProgress>().Single().CancelButton.PerformClick();
			using (var ui = Shown(list, 20))
			{
				// Shown turned the progress form off, so it is turned back on for the handler to
				// find. A cancelled build makes SaveAsC1d return false, and the form must be gone
				// afterwards.
				list.PrintInfo.ShowProgressForm = true;
				Assert.False(list.PrintInfo.SaveAsC1d(new MemoryStream()));
				Assert.Empty(Application.OpenForms.OfType<C1PrintProgress>());
			}
		}

		[Fact]
		public void PrintSendsAJobToTheDefaultPrinter()
		{
			var list = new C1List { Size = new Size(300, 200) };
			using (var ui = Shown(list, 30))
			{
				int before = Jobs();
				list.PrintInfo.Print();
				// Printing is checked against the printing system's count of completed jobs,
				// polled for up to 20 seconds until it rises.
				var end = DateTime.Now.AddSeconds(20);
				while (Jobs() == before && DateTime.Now < end)
					ui.Pump(200);
				Assert.Equal(before + 1, Jobs());
			}
		}

		static int Jobs()
		{
			// lpstat lists completed jobs one per line, so the number of non-empty output lines is
			// the number of completed jobs.
			var p = Process.Start(new ProcessStartInfo("lpstat", "-W completed -o") { RedirectStandardOutput = true, UseShellExecute = false });
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
		}

		[Fact]
		public void SavedC1dReadsBackWithTheSameCells()
		{
			var list = new C1List { Size = new Size(300, 200) };
			using (var ui = Shown(list, 25))
			{
				var stream = new MemoryStream();
				Assert.True(list.PrintInfo.SaveAsC1d(stream));
				// The stream is rewound so that Load reads from the start of what was just saved.
				stream.Position = 0;
				var doc = new C1PrintDocument();
				doc.Load(stream, C1DocumentFormatEnum.C1d);
				// The body's first object is expected to be the list's table, with the captions in
				// row 0 and data row r in table row r.
				var table = (RenderTable)doc.Body.f[0];
				var texts = Enumerable.Range(0, table.Rows.Count).Select(r => Enumerable.Range(0, table.Cols.Count)
					.Select(c => ((RenderText)table.Cells[r, c].RenderObject).Text).ToArray()).ToList();
				Assert.Equal(new[] { "Id", "Name" }, texts[0]);
				for (int r = 1; r <= 25; r++)
					Assert.Equal(new[] { r.ToString(), "Item " + r }, texts[r]);
			}
		}

		[Fact]
		public void AListWithoutDataSourcePrintsNothing()
		{
			var list = new C1List();
			using (var ui = new TestUi(list))
			{
				// Without a data source nothing is built: SaveAsC1d returns false and PrintPreview
				// opens no preview form.
				Assert.False(list.PrintInfo.SaveAsC1d(new MemoryStream()));
				list.PrintInfo.PrintPreview();
				Assert.Empty(Application.OpenForms.OfType<PrintForm>());
			}
		}
	}
}
