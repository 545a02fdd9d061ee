/*
 * Checks how C1List gets its rows and columns: bound to a DataTable or a DataSet member, deferred
 * by BeginInit, or following later table changes. It also covers rows filled by hand in AddItem
 * mode, an unbound column, a source that exposes GetDataSource and is told about the view, and
 * export to a delimited file. Most tests bind a fresh People table of three rows with Ids 1 to 3
 * and compare captions, row counts and cell texts. Errors are counted through the Error event,
 * whose handler marks each one handled.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace C1.Win.List.Tests
{
	public class ListDataTests
	{
		static DataTable People()
		{
			var t = new DataTable("People");
			t.Columns.Add("Id", typeof(int));
			t.Columns.Add("Name");
			t.Rows.Add(1, "Ann");
			t.Rows.Add(2, "Bob");
			t.Rows.Add(3, "Cid");
			return t;
		}

		/// <summary>
		/// Returns the captions in column order, so a test can compare the whole column set with
		/// one array.
		/// </summary>
		static string[] Captions(C1List list) => list.Columns.Cast<C1DataColumn>().Select(c => c.Caption).ToArray();

		[Fact]
		public void BoundTableShowsItsColumnsRowsAndValues()
		{
			var list = new C1List { Size = new Size(300, 200) };
			using (var ui = new TestUi(list))
			{
				list.DataSource = People();
				list.DisplayMember = "Name";
				// Name is shown as the item text and Id is the value, so SelectedValue and
				// SelectedText read different columns of one row.
				list.ValueMember = "Id";
				ui.Pump();
				Assert.Equal(new[] { "Id", "Name" }, Captions(list));
				Assert.Equal(2, list.Splits[0].DisplayColumns.Count);
				Assert.Equal(3, list.ListCount);
				Assert.Equal(3, list.Splits[0].rows.Count);
				Assert.Equal(typeof(int), list.Columns[0].DataType);
				Assert.Equal("Bob", list.GetItemText(1, "Name"));
				// Nothing is selected after binding. Index 2 then gives Id 3 and the text Cid, and
				// setting the value 1 finds row 0.
				Assert.Equal(-1, list.SelectedIndex);
				list.SelectedIndex = 2;
				Assert.Equal(3, list.SelectedValue);
				Assert.Equal("Cid", list.SelectedText);
				list.SelectedValue = 1;
				Assert.Equal(0, list.SelectedIndex);
				Assert.Equal("Ann", list.SelectedText);
				list.ValueMember = "Age";           // no such column: no value
				Assert.Null(list.SelectedValue);
			}
		}

		[Fact]
		public void ADataSourceSetDuringInitIsBoundAtEndInit()
		{
			var list = new C1List { Size = new Size(300, 200) };
			using (var ui = new TestUi(list))
			{
				// Between BeginInit and EndInit the new source is held without binding: the list
				// has no rows and no columns until EndInit.
				list.BeginInit();
				list.DataSource = People();
				Assert.Equal(0, list.ListCount);
				Assert.Empty(list.Columns);
				list.EndInit();
				Assert.Equal(3, list.ListCount);
				Assert.Equal(2, list.Splits[0].DisplayColumns.Count);
			}
		}

		[Fact]
		public void ErrorsOfTheDataSourceAreReported()
		{
			var list = new C1List();
			var errors = 0;
			list.Error += (s, e) => { errors++; e.Handled = true; };
			using (var ui = new TestUi(list))
			{
				var set = new DataSet();
				set.Tables.Add(People());
				// DataMember is set before the source, so binding the set to the missing table
				// Staff raises one error and leaves the list empty. Naming People afterwards binds
				// its three rows.
				list.DataMember = "Staff";          // the set has no such table
				list.DataSource = set;
				Assert.Equal(1, errors);
				Assert.Equal(0, list.ListCount);
				list.DataMember = "People";
				Assert.Equal(3, list.ListCount);
				Assert.Equal("", list.GetItemText(7, 1));   // no row 7
				// Reading row 7 of a three-row list gives an empty text and raises the second
				// error.
				Assert.Equal(2, errors);
			}
		}

		[Fact]
		public void ListFollowsTheTableAndRebindsItsColumns()
		{
			var t = People();
			var list = new C1List { Size = new Size(300, 200), DataSource = t };
			using (var ui = new TestUi(list))
			{
				// The list follows the bound table without a Rebind: an added row shows at once,
				// and a deleted row goes.
				t.Rows.Add(4, "Dan");
				Assert.Equal(4, list.Splits[0].rows.Count);
				list.SelectedIndex = 2;
				// Row 2 (Cid) is selected before row 0 is deleted. Afterwards Cid sits at index 1,
				// and SelectedIndex moves with it.
				t.Rows[0].Delete();
				Assert.Equal(3, list.Splits[0].rows.Count);
				Assert.Equal("Bob", list.GetItemText(0, 1));
				Assert.Equal("Cid", list.GetItemText(list.SelectedIndex, 1));   // the selection stays on its row

				// Without HoldFields, Rebind rebuilds the columns from the table: the new City
				// column appears and the caption No. falls back to Id.
				t.Columns.Add("City");
				list.Columns[0].Caption = "No.";
				list.Rebind();
				Assert.Equal(new[] { "Id", "Name", "City" }, Captions(list));
				list.Columns[0].Caption = "No.";
				// HoldFields keeps the current columns through the next Rebind. The caption No.
				// stays, and the new Zip column is not added, leaving three columns.
				list.HoldFields();
				t.Columns.Add("Zip");
				list.Rebind();
				Assert.Equal(new[] { "No.", "Name", "City" }, Captions(list));
				Assert.Equal(3, list.Splits[0].DisplayColumns.Count);
			}
		}

		[Fact]
		public void AddItemModeKeepsItsOwnRows()
		{
			var list = new C1List { Size = new Size(300, 200) };
			using (var ui = new TestUi(list))
			{
				list.DataMode = DataModeEnum.AddItem;
				// Texts are split at semicolons: one part per column for titles and one per cell
				// for items.
				list.AddItemTitles("Code;City");
				list.AddItem("1;Oslo");
				list.AddItem("2;Rome");
				// InsertItem at 0 puts Bern before Oslo and Rome. A negative index throws, and
				// removing index 1 drops Oslo.
				list.InsertItem("0;Bern", 0);
				Assert.Equal(new[] { "Code", "City" }, Captions(list));
				Assert.Equal(3, list.Splits[0].rows.Count);
				Assert.Equal("Bern", list.GetItemText(0, "City"));
				Assert.Throws<ArgumentOutOfRangeException>(() => list.InsertItem("9;Nowhere", -1));
				list.RemoveItem(1);
				Assert.Equal(new[] { "Bern", "Rome" }, new[] { list.GetItemText(0, 1), list.GetItemText(1, 1) });
				// Raising AddItemCols to 3 adds a column for the third text, IT; lowering it to 1
				// leaves a single column.
				list.AddItemCols = 3;
				list.AddItem("3;Pisa;IT");
				Assert.Equal(3, list.Splits[0].DisplayColumns.Count);
				Assert.Equal("IT", list.GetItemText(2, 2));
				list.AddItemCols = 1;
				Assert.Single(list.Columns);
				list.ClearItems();
				Assert.Equal(0, list.ListCount);
				Assert.Empty(list.Splits[0].rows);
			}
		}

		[Fact]
		public void UnboundColumnGetsItsTextFromUnboundColumnFetch()
		{
			var list = new C1List { Size = new Size(300, 200), DataSource = People() };
			// The handler builds a text from the row's first cell and the column index. Row 1 has
			// Id 2 and the added column has index 2, giving #2/2.
			list.UnboundColumnFetch += (s, e) => e.Value = "#" + list.GetItemText(e.Row, 0) + "/" + e.Col;
			using (var ui = new TestUi(list))
			{
				// The column has a caption but no data field, so its texts come from
				// UnboundColumnFetch. Both GetItemText and the split's GetCellText reach the
				// handler.
				list.Columns.Add(new C1DataColumn { Caption = "Tag" });
				ui.Pump();
				Assert.Equal(3, list.Splits[0].DisplayColumns.Count);
				Assert.Equal("#2/2", list.GetItemText(1, "Tag"));
				Assert.Equal("#3/2", list.Splits[0].GetCellText(2, list.Splits[0].DisplayColumns[2]));
			}
		}

		/// <summary>
		/// Records what the list tells the source: the bound control, the number of visible rows
		/// and how often the list was scrolled. Visible starts at -1, so a missing call shows.
		/// </summary>
		public class Fetcher
		{
			public object Control;
			public int Visible = -1, Scrolled;
			public void SetBoundControl(object control, string tabName) => Control = control;
			public int GetVirtualSegmentSize() => 50;
			public void SetVisibleRowCount(int count, string visibilityTag) => Visible = count;
			public void BoundControlScrolled() => Scrolled++;
		}

		/// <summary>
		/// A table that answers GetDataSource with its Fetcher, which the test expects the list to
		/// find and call.
		/// </summary>
		public class FetchingTable : DataTable
		{
			public readonly Fetcher Fetcher = new Fetcher();
			public Fetcher GetDataSource() => Fetcher;
		}

		[Fact]
		public void ALateBoundSourceIsToldOfTheListItsVisibleRowsAndItsScrolling()
		{
			var t = new FetchingTable();
			t.Columns.Add("Name");
			for (int i = 0; i < 30; i++)
				t.Rows.Add("N" + i);
			var list = new C1List { Size = new Size(300, 200) };
			using (var ui = new TestUi(list))
			{
				list.DataSource = t;
				Assert.Same(list, t.Fetcher.Control);
				// The first count comes from the list's initial size and must lie strictly between
				// 3 and 30 rows.
				int shown = t.Fetcher.Visible;
				Assert.True(shown > 3 && shown < 30, "visible " + shown);
				// Shrinking the list sends a smaller count that equals VisibleRows. Moving
				// TopIndex reports one scroll, and clearing DataSource hands the source a null
				// control.
				list.Height = 100;
				ui.Pump();
				Assert.Equal(list.VisibleRows, t.Fetcher.Visible);
				Assert.True(t.Fetcher.Visible < shown);
				list.TopIndex = 10;
				Assert.Equal(1, t.Fetcher.Scrolled);
				list.DataSource = null;
				Assert.Null(t.Fetcher.Control);
			}
		}

		[Fact]
		public void ExportAppendsAllRowsOrTheSelectedOnesAndRefusesABadPath()
		{
			// MultiSimple lets SetSelected mark rows 0 and 2 together for the SelectedRows export.
			// A new file name under the temp folder keeps runs apart.
			var list = new C1List { Size = new Size(300, 50), DataSource = People(), SelectionMode = SelectionModeEnum.MultiSimple };
			var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
			using (var ui = new TestUi(list))
			{
				// Each row becomes one line with the delimiter after every field, including the
				// last, as in 1,Ann,.
				list.ExportToDelimitedFile(path, RowSelectorEnum.AllRows, ",");
				Assert.Equal(new[] { "1,Ann,", "2,Bob,", "3,Cid," }, File.ReadAllLines(path));
				list.SelectedIndex = 2;
				list.TopIndex = 1;
				// With row 2 selected and row 1 at the top, CurrentRow exports row 2, not the top
				// row. It is appended as a fourth line after the three already there.
				list.ExportToDelimitedFile(path, RowSelectorEnum.CurrentRow, ",");	// appended
				Assert.Equal("3,Cid,", File.ReadAllLines(path)[3]);
				File.Delete(path);
				list.ClearSelected();
				// The path puts a folder under a file name, so the file cannot be created.
				// Assert.Throws needs the exception to be of type Exception itself, not a
				// subclass.
				Assert.Throws<Exception>(() => list.ExportToDelimitedFile(Path.Combine(path, "no", "dir.txt"), RowSelectorEnum.AllRows));
				list.SetSelected(0, true);
				list.SetSelected(2, true);
				// The extra arguments wrap each field in single quotes and, with true, write the
				// column captions as the first line.
				list.ExportToDelimitedFile(path, RowSelectorEnum.SelectedRows, ";", "'", "'", true);
				Assert.Equal(new[] { "'Id';'Name';", "'1';'Ann';", "'3';'Cid';" }, File.ReadAllLines(path));
				File.Delete(path);
			}
		}
	}
}
