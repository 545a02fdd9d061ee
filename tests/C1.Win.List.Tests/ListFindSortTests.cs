/*
 * Tests how C1List finds rows by text, selects them from typed keys and orders them by Sort or by
 * a header click. UserList calls the list's protected key and mouse handlers directly, so the
 * tests need no real input. The Cities names mix cases, so the searches show that case is ignored.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace C1.Win.List.Tests
{
	public class ListFindSortTests
	{
		/// <summary>A list driven through its own protected key and mouse handlers.</summary>
		sealed class UserList : C1List
		{
			public void Type(char c) => OnKeyPress(new KeyPressEventArgs(c));

			/// <summary>
			/// Replays a whole click, from down and up through MouseClick and Click; the header
			/// sort below is expected to follow from this sequence.
			/// </summary>
			public void ClickAt(Point p)
			{
				var e = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
				OnMouseDown(e);
				OnMouseUp(e);
				OnMouseClick(e);
				OnClick(e);
			}
		}

		internal static DataTable Cities()
		{
			var t = new DataTable();
			t.Columns.Add("Name");
			t.Columns.Add("Country");
			t.Rows.Add("Berlin", "DE");
			t.Rows.Add("Bonn", "DE");
			t.Rows.Add("Paris", "FR");
			t.Rows.Add("bordeaux", "FR");
			t.Rows.Add("Lyon", "FR");
			return t;
		}

		[Fact]
		public void FindStringAndFindStringExactSearchAfterTheStartRow()
		{
			var list = new C1List { Size = new Size(300, 200) };
			using (var ui = new TestUi(list))
			{
				list.DataSource = Cities();
				list.DisplayMember = "Name";
				ui.Pump();
				// FindString matches the start of the text regardless of case and begins after the
				// given row. After row 0, "B" finds Bonn; after row 1, "BO" finds bordeaux; after
				// row 3, "ber" wraps to Berlin.
				Assert.Equal(0, list.FindString("b"));
				Assert.Equal(1, list.FindString("B", 0));
				Assert.Equal(3, list.FindString("BO", 1));
				Assert.Equal(0, list.FindString("ber", 3));     // goes on from the top
				// FindStringExact needs the whole text, so Bon fails and bonn finds Bonn. A column
				// given by name or by index limits the search to that column: FR first matches
				// Paris, and fr after row 2 matches bordeaux.
				Assert.Equal(-1, list.FindStringExact("Bon"));
				Assert.Equal(1, list.FindStringExact("bonn"));
				Assert.Equal(2, list.FindString("FR", -1, "Country"));
				Assert.Equal(3, list.FindStringExact("fr", 2, 1));
				// An empty text finds nothing, an unknown column name throws, and start row 5,
				// equal to the row count, is out of range.
				Assert.Equal(-1, list.FindString(""));
				Assert.Throws<ArgumentException>(() => list.FindString("x", -1, "Population"));
				Assert.Throws<ArgumentOutOfRangeException>(() => list.FindString("x", 5));
			}
		}

		[Fact]
		public void TypedKeysSelectTheRowTheyStart()
		{
			var list = new UserList { Size = new Size(300, 200), MatchEntry = MatchEntryEnum.Standard };
			using (var ui = new TestUi(list))
			{
				list.DataSource = Cities();
				list.DisplayMember = "Name";
				ui.Pump();
				// In Standard mode each key finds the next row after the current one that starts
				// with that letter: Berlin, then Bonn, then bordeaux.
				list.Type('b');
				Assert.Equal(0, list.SelectedIndex);
				list.Type('b');
				Assert.Equal(1, list.SelectedIndex);
				list.Type('B');
				Assert.Equal(3, list.SelectedIndex);
				// Extended mode joins keys into one prefix, so p then a gives pa, which selects
				// Paris.
				list.MatchEntry = MatchEntryEnum.Extended;
				list.Type('p');
				list.Type('a');
				Assert.Equal(2, list.SelectedIndex);
				list.Type('x');                                  // "pax" matches nothing
				Assert.Equal(2, list.SelectedIndex);
				ui.Pump();
			}
		}

		[Fact]
		public void SortAndAHeaderClickOrderTheRows()
		{
			var list = new UserList { Size = new Size(300, 200) };
			using (var ui = new TestUi(list))
			{
				list.DataSource = Cities();
				ui.Pump();
				int sorts = 0;
				list.AfterSort += (s, e) => sorts++;
				list.Sort("Name", SortDirEnum.DESC);
				Assert.Equal("Paris", list.GetItemText(0, "Name"));

				// A click in the middle of the Country header sorts by Country and puts a DE row
				// first; with Sort, that makes two AfterSort events.
				Rectangle header = list.Splits[0].GetColumnRect(1);
				Point center = new Point(header.X + header.Width / 2, header.Y + header.Height / 2);
				list.ClickAt(center);
				Assert.Equal(2, sorts);
				Assert.Equal("DE", list.GetItemText(0, "Country"));

				list.AllowSort = false;
				list.ClickAt(center);
				Assert.Equal(2, sorts);
				ui.Pump();
			}
		}
	}
}
