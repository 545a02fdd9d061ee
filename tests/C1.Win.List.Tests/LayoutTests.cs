/*
 * Saves a list's layout to a stream and loads it into a second list bound to the same data. It
 * then checks that splits, column widths and visibility, a style colour and displayed text carry
 * over, and that LayoutReady fires once. A second test copies settings through PropBag and feeds
 * broken or invalid layouts, expecting an exception each time and no change to the loaded list.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Xml;
using Xunit;

namespace C1.Win.List.Tests
{
	public class LayoutTests
	{
		[Fact]
		public void ASavedLayoutLoadsIntoANewListOnTheSameData()
		{
			var data = ListFindSortTests.Cities();
			var saved = new C1List { Size = new Size(300, 250) };
			var loaded = new C1List { Size = new Size(300, 250), Left = 310 };
			using (var ui = new TestUi(saved, loaded))
			{
				saved.DataSource = data;
				loaded.DataSource = data;
				ui.Pump();
				saved.InsertVerticalSplit(1);
				saved.Splits[0].DisplayColumns[0].Width = 77;
				saved.Splits[0].DisplayColumns[1].Visible = false;
				saved.Splits[1].DisplayColumns[1].Width = 55;
				saved.Style.BackColor = Color.Gold;
				// The stream is rewound so that LoadLayout reads from the start of the saved
				// bytes, not from the end.
				var stream = new MemoryStream();
				saved.SaveLayout(stream);
				stream.Position = 0;

				int ready = 0;
				loaded.LayoutReady += (s, e) => ready++;
				loaded.LoadLayout(stream);
				ui.Pump();
				Assert.Equal(1, ready);
				Assert.Equal(2, loaded.Splits.Count);
				Assert.Equal(77, loaded.Splits[0].DisplayColumns[0].Width);
				Assert.False(loaded.Splits[0].DisplayColumns[1].Visible);
				Assert.Equal(55, loaded.Splits[1].DisplayColumns[1].Width);
				for (int split = 0; split < 2; split++)
					for (int col = 0; col < 2; col++)
					{
						C1DisplayColumn a = saved.Splits[split].DisplayColumns[col], b = loaded.Splits[split].DisplayColumns[col];
						Assert.Equal(a.Width, b.Width);
						Assert.Equal(a.Visible, b.Visible);
						// Each loaded display column must point at the loaded list's own data
						// column, not at an object carried over from the saved list.
						Assert.Same(loaded.Columns[col], b.DataColumn);
					}
				Assert.Equal(Color.Gold.ToArgb(), loaded.Style.BackColor.ToArgb());
				Assert.Equal("Bonn", loaded.GetDisplayText(1, 0));
			}
		}

		[Fact]
		public void PropBagRoundTripsAndAMalformedLayoutChangesNothing()
		{
			var saved = new C1List { ItemHeight = 30, AlternatingRows = true, ColumnHeaders = false };
			var loaded = new C1List { Left = 310 };
			using (var ui = new TestUi(saved, loaded))
			{
				var data = ListFindSortTests.Cities();
				saved.DataSource = data;
				loaded.DataSource = data;
				loaded.PropBag = saved.PropBag;
				ui.Pump();
				Assert.Equal(30, loaded.ItemHeight);
				Assert.True(loaded.AlternatingRows);
				Assert.False(loaded.ColumnHeaders);

				// Truncated XML, and well-formed XML with another root element, both throw
				// XmlException and leave ItemHeight and the split count as they were.
				var broken = new MemoryStream(Encoding.UTF8.GetBytes("<C1ListLayout><Splits rows=\"1\""));
				Assert.Throws<XmlException>(() => loaded.LoadLayout(broken));
				Assert.Throws<XmlException>(() => loaded.PropBag = "<Grid/>");
				Assert.Equal(30, loaded.ItemHeight);
				Assert.Equal(1, loaded.Splits.Count);

				// a well-formed layout with a bad display column width, of one split and of two,
				// or with a bad style colour
				string before = loaded.PropBag;
				// Pass 1 corrupts a column width with one split, and pass 2 does the same after
				// saved gains a second split. Pass 3 corrupts the Heading ForeColor instead. Each
				// pass must throw ArgumentException and leave PropBag unchanged.
				for (int splits = 1; splits <= 3; splits++)
				{
					if (splits == 2)
						saved.InsertVerticalSplit(1);
					var doc = new XmlDocument();
					doc.LoadXml(saved.PropBag);
					doc.SelectSingleNode(splits < 3 ? "//internalCols/Item[2]/Width" : "//Style[@name='Heading']/@ForeColor").InnerText = "abc";
					Assert.Throws<ArgumentException>(() => loaded.PropBag = doc.OuterXml);
					Assert.Equal(before, loaded.PropBag);
				}
				ui.Pump();
				Assert.Equal("Bonn", loaded.GetDisplayText(1, 0));
				// A valid PropBag still applies after the failures and brings the second split.
				loaded.PropBag = saved.PropBag;
				Assert.Equal(2, loaded.Splits.Count);
			}
		}
	}
}
