/*
 * Renders C1List controls bound to a small generated table and checks the drawn pixels and the
 * split geometry. The tests cover style precedence among column, regex, selected-row, fetched and
 * owner-drawn cells; inserting, resizing, scrolling and removing splits; creating and resizing a
 * split by dragging; and the multiple-lines view, where dragging a header down moves its column to
 * a second sub-line. Mouse input comes from DragList, which calls the protected handlers, or from
 * xdotool for a real scroll-bar click.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace C1.Win.List.Tests
{
	public class ListAppearanceTests
	{
		/// <summary>
		/// Row i holds Id i, Name "N" + i and City "C" + i, so row index r shows Id r + 1.
		/// </summary>
		static DataTable People(int rows)
		{
			var t = new DataTable();
			t.Columns.Add("Id", typeof(int));
			t.Columns.Add("Name");
			t.Columns.Add("City");
			for (int i = 1; i <= rows; i++)
				t.Rows.Add(i, "N" + i, "C" + i);
			return t;
		}

		// The colour drawn at the middle of a cell, header (row -1) or caption band of split 0.
		static Color Pixel(C1List list, int row, int col)
		{
			var view = list.Splits[0];
			Rectangle r = row == -1 ? view.GetColumnRect(col) : view.GetCellRect(row, col);
			using (var bmp = TestUi.Snapshot(list))
			{
				// The snapshot includes the border, taken as equal on each side: a 360-wide list
				// with a 356-wide client area gives 2, which is added to both coordinates of the
				// cell centre.
				int border = (list.Width - list.ClientSize.Width) / 2;
				return bmp.GetPixel(border + r.X + r.Width / 2, border + r.Y + r.Height / 2);
			}
		}

		[Fact]
		public void StylesConditionsFetchEventsAndOwnerDrawAreDrawn()
		{
			var list = new C1List { Size = new Size(360, 200), DataSource = People(6) };
			using (var ui = new TestUi(list))
			{
				var warn = new Style { BackColor = Color.Red };
				list.Styles.Add(warn);
				// The name is given after Add, and the list's Styles then finds the style by that
				// name.
				warn.Name = "Warn";
				Assert.Same(warn, list.Styles["Warn"]);
				var other = new Style();
				list.Styles.Add(other);
				Assert.Throws<ArgumentException>(() => other.Name = "Warn");              // name taken
				Assert.Throws<ArgumentException>(() => list.Styles["Normal"].Name = "Mine"); // built-in
				var cols = list.Splits[0].DisplayColumns;
				cols["Name"].Style = list.Styles["Warn"];
				// The pattern matches only Id 3, which is row 2, whose Id cell is expected to be
				// lime.
				list.AddRegexCellStyle(CellStyleFlag.AllCells, new Style { BackColor = Color.Lime }, "^3$");
				list.AddCellStyle(CellStyleFlag.SelectedRow, new Style { BackColor = Color.Blue });
				list.HeadingStyle.BackColor = Color.Orange;
				list.FetchRowStyles = true;
				list.FetchRowStyle += (s, e) => { if (e.Row == 4) e.CellStyle.BackColor = Color.Yellow; };
				cols["City"].FetchStyle = true;
				list.FetchCellStyle += (s, e) => { if (e.Row == 0) e.CellStyle.BackColor = Color.Cyan; };
				cols["City"].OwnerDraw = true;
				list.OwnerDrawCell += (s, e) =>
				{
					if (e.Row != 1)
						return;
					e.Graphics.FillRectangle(Brushes.Magenta, e.CellRect);
					e.Handled = true;
				};
				list.SelectedIndex = 5;
				ui.Pump();

				// The header is orange and row 0's Id cell is plain window colour. Name is red
				// from the column style, and the selected row 5 is blue. Row 4's Name is yellow:
				// the fetched row style beats the column style. City is cyan in row 0 from the
				// fetched cell style and magenta in row 1 from the owner-draw handler, which sets
				// Handled.
				Assert.Equal(Color.Orange.ToArgb(), Pixel(list, -1, 0).ToArgb());
				Assert.Equal(SystemColors.Window.ToArgb(), Pixel(list, 0, 0).ToArgb());
				Assert.Equal(Color.Red.ToArgb(), Pixel(list, 0, 1).ToArgb());
				Assert.Equal(Color.Lime.ToArgb(), Pixel(list, 2, 0).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), Pixel(list, 5, 0).ToArgb());
				Assert.Equal(Color.Yellow.ToArgb(), Pixel(list, 4, 1).ToArgb());
				Assert.Equal(Color.Cyan.ToArgb(), Pixel(list, 0, 2).ToArgb());
				Assert.Equal(Color.Magenta.ToArgb(), Pixel(list, 1, 2).ToArgb());

				cols["City"].FixColumn(true);                // a frozen column keeps its own cells when scrolled
				list.LeftCol = 2;
				ui.Pump();
				// After the scroll, the centre of GetCellRect(0, 0) is cyan, the colour City gets
				// in row 0.
				Assert.Equal(Color.Cyan.ToArgb(), Pixel(list, 0, 0).ToArgb());

				int invalidated = 0;                         // a fetched font is drawn without asking for another paint
				list.FetchRowStyle += (s, e) => e.CellStyle.Font = new Font(list.Font, FontStyle.Bold);
				list.Invalidated += (s, e) => invalidated++;
				TestUi.Snapshot(list).Dispose();
				Assert.Equal(0, invalidated);
			}
		}

		[Fact]
		public void SplitsAreInsertedSharedAndRemovedButNeverTheLast()
		{
			var list = new C1List { Size = new Size(400, 260), DataSource = People(30) };
			using (var ui = new TestUi(list))
			{
				// One horizontal and one vertical insert give four splits indexed [row, column].
				// Bars between them are 5 pixels wide, and the splits fill the client area.
				list.InsertHorizontalSplit(0);
				list.InsertVerticalSplit(1);
				ui.Pump();
				Assert.Equal(4, list.Splits.Count);
				Rectangle a = list.Splits[0, 0].ClientRect, b = list.Splits[0, 1].ClientRect, c = list.Splits[1, 0].ClientRect;
				Assert.Equal(list.ClientSize.Width, a.Width + 5 + b.Width);
				Assert.Equal(a.Bottom + 5, c.Y);
				Assert.Equal(list.ClientSize.Height, c.Bottom);
				// A point 2 below the top-left split lies on the bar between the split rows.
				Assert.Equal(PointAtEnum.AtSplitSizeBox, list.PointAt(10, a.Bottom + 2));
				list.Splits[1, 0].Height = 60;
				Assert.True(list.Splits[1, 0].ClientRect.Height < list.Splits[0, 0].ClientRect.Height);

				// a click on the down arrow of the lower right split scrolls the lower row of splits
				var bar = (Control)list.Splits[1, 1].verticalScrollBar.InnerCtrl;
				// A point 4 above the bottom of the lower-right split's scroll bar, clicked for
				// real with xdotool.
				Point p = bar.PointToScreen(new Point(bar.Width / 2, bar.Height - 4));
				using (var x = Process.Start(new ProcessStartInfo("xdotool", $"mousemove {p.X} {p.Y} click 1") { UseShellExecute = false }))
					x.WaitForExit();
				ui.Pump(200);
				// The click scrolls both lower splits by one row and leaves the upper-right one at
				// row 0.
				Assert.Equal(1, list.Splits[1, 1].TopRow);
				Assert.Equal(1, list.Splits[1, 0].TopRow);
				Assert.Equal(0, list.Splits[0, 1].TopRow);

				// Removing one vertical and one horizontal split leaves one split covering the
				// client rectangle; removing more throws and keeps that split.
				list.RemoveVerticalSplit(0);
				list.RemoveHorizontalSplit(1);
				Assert.Equal(1, list.Splits.Count);
				Assert.Equal(list.ClientRectangle, list.Splits[0].ClientRect);
				Assert.ThrowsAny<Exception>(() => list.RemoveVerticalSplit(0));
				Assert.ThrowsAny<Exception>(() => list.RemoveHorizontalSplit(0));
				Assert.Equal(1, list.Splits.Count);
				ui.Pump();
			}
		}

		class DragList : C1List
		{
			/// <summary>
			/// Sends down, a move to the midpoint, a move to the end and up, so the control sees
			/// movement with the button held before the release.
			/// </summary>
			public void Drag(Point from, Point to)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
				OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, (from.X + to.X) / 2, (from.Y + to.Y) / 2, 0));
				OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
				OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
			}
			public void Hover(Point p) => OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
		}

		[Fact]
		public void DraggingTheSplitBoxCreatesASplitAndTheBarResizesIt()
		{
			var list = new DragList { Size = new Size(400, 260), DataSource = People(30) };
			using (var ui = new TestUi(list))
			{
				ui.Pump();
				Rectangle box = list.Splits[0].VerticalSplitBoxRect;
				var grab = new Point(box.X + box.Width / 2, box.Y + box.Height / 2);
				list.Drag(grab, new Point(grab.X, 120));      // no split box while splits are not allowed
				Assert.Equal(1, list.Splits.Count);

				list.AllowVerticalSplit = true;
				ui.Pump();
				list.Drag(grab, new Point(grab.X, 120));
				ui.Pump();
				Assert.Equal(2, list.Splits.Count);
				Rectangle a = list.Splits[0, 0].ClientRect, b = list.Splits[1, 0].ClientRect;
				// The upper split ends at or just above the drop point 120, and after a 5-pixel
				// bar the lower split runs to the bottom.
				Assert.InRange(a.Bottom, 115, 120);
				Assert.Equal(a.Bottom + 5, b.Y);
				Assert.Equal(list.ClientSize.Height, b.Bottom);

				// Hovering 2 below the upper split shows the HSplit cursor. Dragging that bar to
				// 180 moves the boundary and keeps two splits.
				var bar = new Point(200, a.Bottom + 2);
				list.Hover(bar);
				Assert.Equal(Cursors.HSplit, list.Cursor);
				list.Drag(bar, new Point(200, 180));
				ui.Pump();
				Assert.InRange(list.Splits[0, 0].ClientRect.Bottom, 175, 180);
				Assert.Equal(list.ClientSize.Height, list.Splits[1, 0].ClientRect.Bottom);
				Assert.Equal(2, list.Splits.Count);
			}
		}

		[Fact]
		public void MultipleLinesFillTheWidthAndADraggedColumnOpensASubLine()
		{
			var list = new DragList { Size = new Size(300, 200), DataSource = People(10) };
			using (var ui = new TestUi(list))
			{
				list.DataView = DataViewEnum.MultipleLines;
				// A negative ItemHeight throws; 20 sets the record pitch, RowTop(1) - RowTop(0).
				Assert.Throws<ArgumentOutOfRangeException>(() => list.ItemHeight = -1);
				list.ItemHeight = 20;
				ui.Pump();
				var view = list.Splits[0];
				Assert.IsType<SubLineColumnSplit>(view);
				int width = 0;
				// Column widths plus their dividers must fill the data area exactly.
				foreach (C1DisplayColumn dc in view.DisplayColumns)
					width += dc.Width + dc.ColumnDivider.Width;
				Assert.Equal(view.GetDataRect().Width, width);
				Assert.Equal(20, list.RowTop(1) - list.RowTop(0));

				Rectangle city = view.GetColumnRect(2);
				var grab = new Point(city.X + city.Width / 2, city.Y + city.Height / 2);
				list.Drag(grab, new Point(grab.X, grab.Y + 2 * city.Height));
				ui.Pump();
				Assert.Equal(1, view.DisplayColumns["City"].SubLine);
				Assert.Equal(40, list.RowTop(1) - list.RowTop(0));
				Assert.Equal(view.GetDataRect().Width, view.DisplayColumns["City"].Width + view.DisplayColumns["City"].ColumnDivider.Width);
				Assert.Equal(list.RowTop(0) + 20, view.GetCellRect(0, 2).Y);
				list.ItemHeight = 0;                          // at the font's height a record still holds both lines
				ui.Pump();
				Assert.InRange(view.GetCellRect(0, 2).Bottom, list.RowTop(0), list.RowTop(1));

				// With the only column of a line hidden, the other line keeps the width of the data area.
				view.DisplayColumns["City"].Visible = false;
				ui.Pump();
				Assert.Equal(width, view.DisplayColumns["Id"].Width + view.DisplayColumns["Name"].Width + 2 * view.DisplayColumns["Id"].ColumnDivider.Width);
			}
		}
	}
}
