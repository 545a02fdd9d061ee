/*
 * Drives a C1List through its protected mouse and key handlers, as a user would, and checks
 * selection, column and row sizing, column moves, hot tracking, cell and scroll tips and the
 * accessibility tree. Each test builds a list with NewList, wraps it in a TestUi for the duration
 * of the test and steps through its cases in order. Later steps rely on the state the earlier ones
 * leave behind, such as the selection mode, column order and handlers. The tip tests send real X
 * mouse input through xdotool and read pixels from the screen.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace C1.Win.List.Tests
{
	public class ListInputTests
	{
		/// <summary>A list whose mouse and key handlers the tests drive as a user would.</summary>
		class TestList : C1List
		{
			/// <summary>
			/// A move with no button is a hover and one with the left button held is a drag, so the
			/// list can tell hovering from dragging.
			/// </summary>
			public void Hover(int x, int y) => OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
			public void Press(int x, int y) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
			public void Drag(int x, int y) => OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y, 0));
			/// <summary>
			/// The click is raised before the mouse-up, in the order a real left click produces
			/// them.
			/// </summary>
			public void Release(int x, int y)
			{
				var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
				OnMouseClick(e);
				OnMouseUp(e);
			}
			/// <summary>
			/// Hovers, presses, moves to the midpoint and then to the target, and releases there;
			/// with equal start and end points this is a plain click.
			/// </summary>
			public void DragFrom(int x, int y, int toX, int toY)
			{
				Hover(x, y);
				Press(x, y);
				Drag((x + toX) / 2, (y + toY) / 2);
				Drag(toX, toY);
				Release(toX, toY);
			}
			/// <summary>
			/// Clicks at x = 20, inside the first column, three pixels below the top of the row.
			/// </summary>
			public void ClickRow(int row) => DragFrom(20, RowTop(row) + 3, 20, RowTop(row) + 3);
			public void Key(Keys k) => OnKeyDown(new KeyEventArgs(k));
		}

		static TestList NewList(int rows)
		{
			var t = new DataTable();
			t.Columns.Add("Name");
			t.Columns.Add("Num", typeof(int));
			t.Columns.Add("Third");
			for (int i = 0; i < rows; i++)
				t.Rows.Add("n" + i, i, "t" + i);
			// Tests give mouse positions in the list's client coordinates, so the (10, 10) offset
			// of the bounds does not enter them.
			var list = new TestList { Bounds = new Rectangle(10, 10, 300, 200) };
			list.DataSource = t;
			return list;
		}

		/// <summary>
		/// Sorted so that the assertions do not depend on the order in which rows were selected.
		/// </summary>
		static int[] Selected(C1List list) => list.SelectedIndices.Cast<int>().OrderBy(i => i).ToArray();

		[Fact]
		public void RowsAreSelectedByMouseAndKeysInEachSelectionMode()
		{
			var list = NewList(20);
			using (var ui = new TestUi(list))
			{
				list.ClickRow(2);
				Assert.Equal(2, list.SelectedIndex);
				list.Key(Keys.Down);
				// Right and Left leave row 3, reached with Down, as the selection.
				list.Key(Keys.Right);
				list.Key(Keys.Left);
				Assert.Equal(new[] { 3 }, Selected(list));
				list.SelectedIndex = -1;
				Assert.Equal(-1, list.SelectedIndex);
				Assert.Equal("", list.SelectedText);
				// PageUp goes to the top row shown, and from there a page further up.
				list.SelectedIndex = 10;
				list.TopIndex = 5;
				list.Key(Keys.PageUp);
				Assert.Equal(5, list.SelectedIndex);
				list.Key(Keys.PageUp);
				Assert.Equal(0, list.SelectedIndex);

				list.SelectionMode = SelectionModeEnum.MultiSimple;
				list.ClearSelected();
				// Each click toggles its row, so clicking row 4 twice leaves it unselected and
				// only rows 1 and 6 remain.
				list.ClickRow(1);
				list.ClickRow(4);
				list.ClickRow(6);
				list.ClickRow(4);
				Assert.Equal(new[] { 1, 6 }, Selected(list));

				list.SelectionMode = SelectionModeEnum.MultiExtended;
				// A plain click replaces the earlier selection, here rows 1 and 6, with the
				// clicked row alone.
				list.ClickRow(5);
				Assert.Equal(new[] { 5 }, Selected(list));

				list.SelectionMode = SelectionModeEnum.CheckBox;
				list.ClearSelected();
				list.ClickRow(0);
				// Down only moves the current row, and Space checks row 1 while row 0 stays
				// checked.
				list.Key(Keys.Down);
				list.Key(Keys.Space);
				Assert.Equal(new[] { 0, 1 }, Selected(list));

				// A veto keeps the whole selection; a row index past the end is ignored.
				list.SelectionMode = SelectionModeEnum.One;
				list.ClickRow(2);
				int asked = 0;
				list.SelectionChanging += (s, e) => { asked++; e.Cancel = true; };
				list.ClickRow(3);
				// Only the click raises SelectionChanging: rows run from 0 to 19, so index 20 is
				// dropped without asking.
				list.SelectedIndex = 20;
				Assert.Equal(1, asked);
				Assert.Equal(new[] { 2 }, Selected(list));
				Assert.Equal(2, list.SelectedIndex);
			}
		}

		[Fact]
		public void ColumnsAreResizedAndMovedRowsSizedAndTheHotRowTracked()
		{
			var list = NewList(20);
			using (var ui = new TestUi(list))
			{
				var cols = list.Splits[0].DisplayColumns;
				int resized = 0, moved = 0, rowsResized = 0;
				list.ColResize += (s, e) => resized++;
				list.ColMove += (s, e) => moved++;
				list.RowResize += (s, e) => rowsResized++;

				// The right edge of the first header (x = 100) is dragged 30 pixels to the right.
				list.DragFrom(100, 8, 130, 8);
				Assert.Equal(130, cols[0].Width);
				Assert.Equal(1, resized);

				// A header dropped on its own place moves nothing; dropped on the next column, it
				// changes places with it.
				list.AllowColMove = true;
				list.DragFrom(20, 8, 40, 8);
				Assert.Equal(0, moved);
				list.DragFrom(20, 8, 180, 8);
				Assert.Equal(1, moved);
				Assert.Equal("Num", cols[0].DataColumn.Caption);
				Assert.Equal("Name", cols[1].DataColumn.Caption);

				// Rows are sized on the record selectors, shown in check box mode.
				list.SelectionMode = SelectionModeEnum.CheckBox;
				list.AllowRowSizing = RowSizingEnum.AllRows;
				ui.Pump();
				// Edge is the last pixel of row 0, so the drag makes the row 10 pixels taller;
				// with top = 20 and RowTop(1) = 36, the height becomes 45 - 20 = 25.
				int top = list.RowTop(0), edge = list.RowTop(1) - 1;
				list.DragFrom(5, edge, 5, edge + 10);
				Assert.Equal(1, rowsResized);
				Assert.Equal(edge + 10 - top, list.ItemHeight);
				// A drag on the record selectors resizes rows without checking any of them.
				Assert.Empty(list.SelectedIndices);

				list.SelectionMode = SelectionModeEnum.One;
				list.HotTracking = true;
				ui.Pump();
				int y = list.RowTop(3) + 4;
				// The pixel is taken before the hover so that the repaint of the hot row shows as
				// a change of colour.
				Color before = TestUi.Snapshot(list).GetPixel(50, y);
				list.Hover(50, y);
				ui.Pump();
				Assert.NotEqual(before, TestUi.Snapshot(list).GetPixel(50, y));
			}
		}

		/// <summary>
		/// Runs xdotool to send real X input to the screen, waits for it to finish, then pumps the
		/// UI so the list handles the events.
		/// </summary>
		static void Xdotool(TestUi ui, string args)
		{
			using (var p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
				p.WaitForExit();
			ui.Pump(100);
		}

		/// <summary>
		/// Reads one screen pixel, because the tip window is drawn outside the list's own snapshot.
		/// </summary>
		static Color ScreenPixel(int x, int y)
		{
			using (var bmp = new Bitmap(1, 1))
			{
				using (var g = Graphics.FromImage(bmp))
					g.CopyFromScreen(x, y, 0, 0, bmp.Size);
				return bmp.GetPixel(0, 0);
			}
		}

		[Fact]
		public void CellTipsAndScrollTipsShowTheTextsTheHandlersGive()
		{
			var list = NewList(40);
			using (var ui = new TestUi(list))
			{
				Assert.Throws<ArgumentOutOfRangeException>(() => list.CellTipsWidth = -2);
				list.CellTips = CellTipEnum.Anchored;
				list.CellTipsDelay = 50;
				string asked = null;
				list.FetchCellTips += (s, e) =>
				{
					// The handler receives the cell text as its CellTip, here "n2" for column 0 of
					// row 2, and returns an empty tip for every row but row 2.
					asked = $"{e.ColIndex} {e.Row} {e.CellTip}";
					e.CellTip = e.Row == 2 ? "tip" : "";
				};
				list.Focus();
				list.Hover(30, list.RowTop(2) + 4);
				ui.Pump(300);
				Assert.Equal("0 2 n2", asked);
				// A pixel inside the tip window's bottom-left corner has the Info colour, which
				// shows that the window is really on screen.
				Assert.Equal(SystemColors.Info.ToArgb(), ScreenPixel(list.TipWindow.Left + 2, list.TipWindow.Bottom - 3).ToArgb());
				list.Hover(30, list.RowTop(3) + 4);
				ui.Pump(300);
				Assert.Equal("0 3 n3", asked);
				// The empty text returned for row 3 hides the tip.
				Assert.False(list.TipWindow.Visible);

				// The vertical scroll thumb is dragged with the real mouse.
				list.ScrollTips = true;
				string scrollTip = null;
				list.FetchScrollTips += (s, e) => scrollTip = e.ScrollTip = $"{e.ScrollBar} {e.Row}";
				var bar = list.Controls.OfType<VScrollBar>().First(b => b.Visible);
				// The point is half the bar's width across and 22 pixels down, on the thumb; it is
				// converted to screen coordinates for xdotool.
				var p = bar.PointToScreen(new Point(bar.Width / 2, 22));
				Xdotool(ui, $"mousemove {p.X} {p.Y} mousedown 1");
				Xdotool(ui, $"mousemove {p.X} {p.Y + 40}");
				Assert.StartsWith("Vertical ", scrollTip);
				Assert.True(list.TipWindow.Visible);
				Xdotool(ui, "mouseup 1");
				Assert.False(list.TipWindow.Visible);
				// A tip is shown only while the thumb is held, and the drag has scrolled the list.
				Assert.True(list.TopIndex > 0);
			}
		}

		[Fact]
		public void TheAccessibilityObjectGivesRowsAndCellsWithNamesAndValues()
		{
			var list = NewList(5);
			using (var ui = new TestUi(list))
			{
				AccessibleObject split = list.AccessibilityObject.GetChild(0);
				// The list has a single split, and an index out of range gives null rather than an
				// exception.
				Assert.Equal(1, list.AccessibilityObject.GetChildCount());
				Assert.Null(list.AccessibilityObject.GetChild(-1));
				// The header row comes first, then the data rows.
				Assert.Equal(6, split.GetChildCount());
				Assert.Equal("Column Header Row", split.GetChild(0).Name);
				// Child 0 is the header row, so child 3 is data row 2.
				AccessibleObject row = split.GetChild(3);
				Assert.Equal("Item2", row.Name);
				Assert.Equal("n2", row.Value);
				Assert.Equal("Num Item2", row.GetChild(1).Name);
				Assert.Equal("2", row.GetChild(1).Value);
				// The three columns are cells 0 to 2, so index 3 has no cell.
				Assert.Null(row.GetChild(3));
				list.Splits[0].DisplayColumns[1].Visible = false;
				// With Num hidden, moving left from Third skips to Name.
				Assert.Equal("Name Item2", row.GetChild(2).Navigate(AccessibleNavigation.Left).Name);
				// The default action on a row selects it.
				row.DoDefaultAction();
				Assert.Equal(2, list.SelectedIndex);
			}
		}
	}
}
