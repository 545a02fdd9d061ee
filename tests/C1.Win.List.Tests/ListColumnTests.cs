/*
 * Drives C1List columns through value items, number formats, cell style rules and row dividers.
 * Results are checked both through the list's own text and position queries and through pixels of
 * a snapshot of the drawn control. Each test builds a list sized for a snapshot, keeps it in a
 * TestUi for its whole life and binds a fresh three-row table from Tasks, so no test depends on
 * another's data. Two tests change the thread culture for formatting and restore it in a finally
 * block, so later tests run under the culture they started with.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace C1.Win.List.Tests
{
	public class ListColumnTests
	{
		/// <summary>A list that takes keys through its own protected handler.</summary>
		sealed class KeyList : C1List
		{
			/// <summary>
			/// Calls the protected OnKeyPress directly, so a key reaches the list's own handling
			/// without focus or real input.
			/// </summary>
			public void Press(char c) => OnKeyPress(new KeyPressEventArgs(c));
			/// <summary>
			/// Sends only a down and an up at one point, with no click events after them; the test
			/// expects this pair alone to toggle a check box.
			/// </summary>
			public void ClickAt(int x, int y)
			{
				var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
				OnMouseDown(e);
				OnMouseUp(e);
			}
		}

		/// <summary>
		/// Three rows cover each case of the Done column: "Y" and "N" get value items, while "?"
		/// gets none. Price holds a large value, a small fractional value and a DBNull.
		/// </summary>
		static DataTable Tasks()
		{
			var t = new DataTable();
			t.Columns.Add("Task");
			t.Columns.Add("Done");
			t.Columns.Add("Price", typeof(decimal));
			t.Rows.Add("Paint", "Y", 1234.5m);
			t.Rows.Add("Fix", "N", 0.256m);
			t.Rows.Add("Clean", "?", DBNull.Value);
			return t;
		}

		// dark pixels in a band of the list: a checked box has a check mark besides its frame
		static int DarkPixels(Bitmap bmp, int x0, int x1, int y0, int y1)
		{
			int n = 0;
			// x1 and y1 are exclusive, so passing RowTop(r) and RowTop(r + 1) counts exactly the
			// band of row r.
			for (int x = x0; x < x1; x++)
				for (int y = y0; y < y1; y++)
					if (bmp.GetPixel(x, y).GetBrightness() < 0.3f)
						n++;
			return n;
		}

		[Fact]
		public void ValueItemsTranslateAndSpaceOrAClickTogglesTheCheckBox()
		{
			var list = new KeyList { Size = new Size(330, 200) };
			using (var ui = new TestUi(list))
			{
				var t = Tasks();
				list.DataSource = t;
				ui.Pump();
				// Y and N translate to the texts True and False, and the CheckBox presentation
				// draws those truth values as a box instead of as text.
				var vi = list.Columns["Done"].ValueItems;
				vi.Values.Add(new ValueItem("Y", "True"));
				vi.Values.Add(new ValueItem("N", "False"));
				vi.Translate = true;
				vi.Presentation = PresentationEnum.CheckBox;
				Assert.Equal("True", vi.Translation("Y"));
				Assert.Equal("?", vi.Translation("?"));     // no item holds it: shown as stored

				// Row 0 starts at "Y": the first space turns it to "N" and the second turns it
				// back to "Y". A toggle therefore writes the stored value of the opposite item
				// into the table.
				list.SelectedIndex = 0;
				list.Col = 1;
				list.Press(' ');
				Assert.Equal("N", t.Rows[0]["Done"]);
				list.Press(' ');
				Assert.Equal("Y", t.Rows[0]["Done"]);
				list.SelectedIndex = 2;                     // "?" is no truth value: counts as false
				list.Press(' ');
				Assert.Equal("Y", t.Rows[2]["Done"]);

				// Row 0 now holds "Y" and row 1 holds "N", so only row 0's box is checked. x is
				// the width of column 0, taken as the left edge of column 1.
				ui.Pump(200);
				int x = list.Splits[0].DisplayColumns[0].Width;
				int w = list.Splits[0].DisplayColumns[1].Width;
				using (var bmp = TestUi.Snapshot(list))
				{
					int on = DarkPixels(bmp, x, x + w, list.RowTop(0), list.RowTop(1));
					int off = DarkPixels(bmp, x, x + w, list.RowTop(1), list.RowTop(2));
					Assert.True(on > off, $"checked {on}, unchecked {off}");
				}
				list.ClickAt(x + 6, list.RowTop(1) + 6);		// on the box of row 1
				// Row 1 went from "N" to "Y", so a click inside the box toggles it just as space
				// does.
				Assert.Equal("Y", t.Rows[1]["Done"]);

				var task = list.Columns["Task"].ValueItems;                // cycling moves to the next item,
				task.Values.Add(new ValueItem("Paint", "Paint"));          // after the last back to the first
				task.Values.Add(new ValueItem("Fix", "Fix"));
				task.CycleOnClick = true;
				// Row 1's Task is "Fix", the last item, so a space on this cycling column wraps it
				// back to "Paint".
				list.SelectedIndex = 1;
				list.Col = 0;
				list.Press(' ');
				Assert.Equal("Paint", t.Rows[1]["Task"]);
			}
		}

		[Fact]
		public void NumberFormatNamedNetAndFormatTextEvent()
		{
			// The culture is saved first and then fixed to en-US, so Currency gives a dollar sign
			// and a comma as the group separator.
			var culture = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
			var list = new C1List { Size = new Size(330, 200) };
			try
			{
				using (var ui = new TestUi(list))
				{
					list.DataSource = Tasks();
					ui.Pump();
					var price = list.Columns["Price"];
					price.NumberFormat = "Currency";
					// Currency formats 1234.5 with two decimals, giving $1,234.50.
					Assert.Equal("$1,234.50", list.GetDisplayText(0, 2));
					Assert.Equal("", list.GetDisplayText(2, 2));          // DBNull: nothing to format
					price.NumberFormat = "0.0";
					Assert.Equal("1234.5", list.GetDisplayText(0, 2));
					ui.Pump();
					// The rectangle of row 0 in the Price column is split in half below; more dark
					// pixels on the right mean the number is drawn right-aligned.
					Rectangle cell = list.Splits[0].GetCellRect(0, 2);
					using (var bmp = TestUi.Snapshot(list))          // a number column is aligned right
						Assert.True(DarkPixels(bmp, cell.X + cell.Width / 2, cell.Right, cell.Y, cell.Bottom) > DarkPixels(bmp, cell.X, cell.X + cell.Width / 2, cell.Y, cell.Bottom));
					list.Columns["Task"].NumberFormat = "Fixed";
					Assert.Equal("Paint", list.GetDisplayText(0, 0));     // not a number: unchanged

					// The handler joins column index, row and raw value; for row 1 of Price these
					// are 2, 1 and 0.256, giving "2:1:0.256".
					list.FormatText += (s, e) => e.Value = e.ColIndex + ":" + e.Row + ":" + e.Value;
					price.NumberFormat = "FormatText Event";
					Assert.Equal("2:1:0.256", list.GetDisplayText(1, 2));
				}
			}
			finally
			{
				// Runs even when an assertion fails, so other tests keep their culture.
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void EveryFormatNameFormatsByItsOwnStyle()
		{
			var culture = Thread.CurrentThread.CurrentCulture;
			// Invariant culture fixes the separators and uses ¤ as its currency sign, as the third
			// expected text shows.
			Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			try
			{
				// The expected texts pair with NumberFormats.FormatNames by index, and each
				// formats the string "0.2560". The length check first makes sure no name goes
				// untested or unmatched.
				string[] expected = { "0.26", "0.256", "¤0.26", "0.26", "25.60%", "2.56E-01", "Yes", "True", "On",
					"0.2560", "0.2560", "0.2560", "0.2560", "0.2560", "0.2560", "0.2560", "26%", "25.60%", "0.2560" };
				Assert.Equal(expected.Length, NumberFormats.FormatNames.Length);
				for (int i = 0; i < expected.Length; i++)
					Assert.Equal(expected[i], FormatHelper.Format("0.2560", NumberFormats.FormatNames[i]));
				// The yes/no name maps the text False to No, and Short Date keeps only the date
				// part of a date and time.
				Assert.Equal("No", FormatHelper.Format("False", "yes/no"));
				Assert.Equal("01/02/2023", FormatHelper.Format("01/02/2023 15:04:05", "Short Date"));
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void AddCellStyleRulesMatchTheCellState()
		{
			var list = new C1List { Size = new Size(330, 200) };
			using (var ui = new TestUi(list))
			{
				list.DataSource = Tasks();
				list.SelectedIndex = 1;
				// Row 1 is selected, and the test expects its column 0 cell to be the current
				// cell. The three rules then cover an unselected cell, the rest of the selected
				// row and the current cell.
				list.AddCellStyle(CellStyleFlag.NormalCell, new Style { BackColor = Color.Yellow });
				list.AddCellStyle(CellStyleFlag.SelectedRow, new Style { BackColor = Color.Red });
				list.AddCellStyle(CellStyleFlag.CurrentCell, new Style { BackColor = Color.Blue });
				ui.Pump(200);
				// y0 and y1 are the vertical middles of rows 0 and 1. x0 lies 10 pixels inside the
				// right edge of column 0, and x1 the same distance inside column 1.
				int y0 = list.RowTop(0) + list.ItemHeight / 2, y1 = list.RowTop(1) + list.ItemHeight / 2;
				int x0 = list.Splits[0].DisplayColumns[0].Width - 10, x1 = x0 + list.Splits[0].DisplayColumns[1].Width;
				using (var bmp = TestUi.Snapshot(list))
				{
					Assert.Equal(Color.Yellow.ToArgb(), bmp.GetPixel(x0, y0).ToArgb());
					// Blue rather than red: for a cell that is both selected and current, the
					// CurrentCell rule wins over SelectedRow.
					Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(x0, y1).ToArgb());
					Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(x1, y1).ToArgb());
				}
			}
		}

		[Fact]
		public void RowDividerWidthFollowsItsLineStyle()
		{
			var list = new C1List { Size = new Size(300, 200), ItemHeight = 20 };
			using (var ui = new TestUi(list))
			{
				list.DataSource = Tasks();
				// Each style is paired with the pixels it adds between rows. With ItemHeight 20,
				// one row top to the next is 20 plus that width, for example 23 for Double.
				var widths = new[] { (LineStyleEnum.None, 0), (LineStyleEnum.Single, 1), (LineStyleEnum.Raised, 2), (LineStyleEnum.Inset, 2), (LineStyleEnum.Double, 3) };
				foreach (var (style, width) in widths)
				{
					list.RowDivider.Style = style;
					ui.Pump(200);
					Assert.Equal(20 + width, list.RowTop(1) - list.RowTop(0));
				}
				list.ItemHeight = 0;                                // the font's height has its divider too
				ui.Pump(200);
				// The loop left the Double divider in place, hence the 3. ItemHeight is read after
				// the change, so the expected pitch uses the height the list now reports.
				Assert.Equal(list.ItemHeight + 3, list.RowTop(1) - list.RowTop(0));
			}
		}
	}
}
