/*
 * Drives a ComboBoxContainer subclass, shown through TestUi, in two ways: direct calls to its
 * protected mouse and key handlers, and real input sent with the xdotool program. The tests check
 * where the drop-down opens, which inputs close it, how typed keys reach the editor, and the pixel
 * layout of border, corners and button. The Combo subclass exposes those handlers and lets a test
 * name one character to drop before the editor sees it. Tests that call Xdo need xdotool on the
 * path and a display it can send to, and call ui.Pump with a longer argument afterwards.
 */
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace C1.Win.List.Tests
{
	public class ComboBoxContainerTests
	{
		sealed class Combo : ComboBoxContainer
		{
			/// <summary>
			/// Set by a test to the character whose message PrefilterMsg reports as handled.
			/// </summary>
			public char Swallow;
			/// <summary>
			/// Every combo sits at (100, 120) in its parent, so its client points and screen points
			/// differ.
			/// </summary>
			public Combo(Control content, Control dropDown) : base(content, dropDown) { Location = new Point(100, 120); }
			// An editor as the combo sets it up.
			public Combo(Control dropDown) : this(new TextBox { AutoSize = false, BorderStyle = BorderStyle.None, CausesValidation = false }, dropDown) { }
			public void Press(Point p) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
			public void Release(Point p) => OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
			public void Key(Keys k) => OnKeyDown(new KeyEventArgs(k));
			/// <summary>
			/// Because &amp;&amp; binds tighter than ||, a message of id 0x102 whose WParam, read
			/// as a char, equals Swallow returns true without asking the base; any other message
			/// gets the base answer. The second test shows the effect: typing "axb" leaves "ab".
			/// </summary>
			public override bool PrefilterMsg(ref Message m) => m.Msg == 0x102 && (char)(int)m.WParam == Swallow || base.PrefilterMsg(ref m);
		}

		/// <summary>
		/// Runs xdotool with the given arguments and blocks until it exits, so the test goes on
		/// only after xdotool has finished.
		/// </summary>
		static void Xdo(string args)
		{
			using (var p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
				p.WaitForExit();
		}

		static Point Centre(Rectangle r) => new Point(r.X + r.Width / 2, r.Y + r.Height / 2);

		[Fact]
		public void DropDownOpensAndClosesWhereDropdownPositionSays()
		{
			var list = new C1List { Size = new Size(150, 80) };
			var c = new Combo(list);
			Control text = c.Controls[0];
			using (var ui = new TestUi(c))
			{
				int open = 0, close = 0;
				c.Open += (s, e) => open++;
				c.Close += (s, e) => close++;
				Point at = c.PointToScreen(Point.Empty);

				c.DroppedDown = true;
				ui.Pump();
				Assert.True(list.Parent.Visible);
				// By default the list's parent is right-aligned to the combo and GapHeight below
				// it; with a 200-wide combo and this 150-wide list, its left edge is 50 right of
				// the combo's.
				Assert.Equal(new Point(at.X + c.Width - list.Width, at.Y + c.Height + c.GapHeight), list.Parent.Location);
				Assert.True(text.Focused);
				c.DroppedDown = false;
				ui.Pump();
				Assert.False(list.Parent.Visible);

				// LeftUp places the list's parent above the combo with the left edges aligned;
				// with the 80-high list and a gap of 2, its top is 82 above the combo's.
				c.DropdownPosition = DropdownPositionEnum.LeftUp;
				Point button = Centre(c.GetButtonBounds());
				c.Press(button);
				ui.Pump();
				Assert.True(list.Parent.Visible);
				Assert.Equal(new Point(at.X, at.Y - list.Height - c.GapHeight), list.Parent.Location);
				// A second press on the button closes the open list.
				c.Press(button);
				ui.Pump();
				Assert.False(c.DroppedDown);

				c.DroppedDown = true;
				// Tab closes the list at once, with no pumping. The three opens are the two
				// DroppedDown sets and the first press; the three closes are the unset, the second
				// press and Tab.
				c.Key(Keys.Tab);
				Assert.False(c.DroppedDown);
				Assert.Equal(3, open);
				Assert.Equal(3, close);

				// An editor that causes validation does not stop a press on the button once it has the focus.
				text.CausesValidation = true;
				c.Press(button);
				Assert.True(c.DroppedDown);
			}
		}

		[Fact]
		public void TypedKeysReachTheHostBeforeTheEditorAndClicksOutsideCloseTheList()
		{
			var list = new C1List { Size = new Size(150, 80) };
			var c = new Combo(list) { Swallow = 'x' };
			Control text = c.Controls[0];
			using (var ui = new TestUi(c))
			{
				text.Focus();
				ui.Pump();
				// The filter drops the 'x' between 'a' and 'b' before the editor handles it.
				Xdo($"type --window {text.Handle} axb");
				ui.Pump(300);
				Assert.Equal("ab", text.Text);

				c.DroppedDown = true;
				ui.Pump();
				Xdo($"key --window {text.Handle} Escape");
				ui.Pump(300);
				Assert.False(c.DroppedDown);

				Point button = Centre(c.GetButtonBounds());
				// After a press and release on the button, the list holds the mouse capture; a
				// real click 50 pixels right of the combo's top edge must then close it.
				c.Press(button);
				c.Release(button);
				ui.Pump();
				Assert.True(list.Capture);
				Point outside = c.PointToScreen(new Point(c.Width + 50, 0));
				Xdo($"mousemove {outside.X} {outside.Y} click 1");
				ui.Pump(300);
				Assert.False(c.DroppedDown);
			}
		}

		[Fact]
		public void ContentBorderCornersAndButtonAreLaidOutAndPainted()
		{
			var c = new Combo(new ListBox()) { Width = 120 };
			Control text = c.Controls[0];
			using (var ui = new TestUi(c))
			{
				// The editor is the font height plus 2 high; the combo adds 3 above and below, and
				// the button runs from y 2 for content + 2, ending 2 from the right edge. With a
				// 13-high font that gives 15, 21 and a 17-high button.
				int content = text.Font.Height + 2;
				Assert.Equal(content + 6, c.Height);
				Assert.Equal(new Point(3, 3), text.Location);
				Assert.Equal(c.Width - 6 - c.ButtonWidth, text.Width);
				Rectangle b = c.GetButtonBounds();
				Assert.Equal(new Rectangle(c.Width - c.ButtonWidth - 2, 2, c.ButtonWidth, content + 2), b);

				using (Bitmap bmp = TestUi.Snapshot(c))
				{
					// The combo's left edge is not window colour, and neither is the button's
					// inner right edge. The pixel 2 left of the button is window colour, and the
					// arrow at the button's centre is ControlText.
					int window = SystemColors.Window.ToArgb();
					Assert.NotEqual(window, bmp.GetPixel(0, c.Height / 2).ToArgb());
					Point centre = Centre(b);
					Assert.Equal(window, bmp.GetPixel(b.X - 2, centre.Y).ToArgb());
					Assert.NotEqual(window, bmp.GetPixel(b.Right - 2, centre.Y).ToArgb());
					Assert.Equal(SystemColors.ControlText.ToArgb(), bmp.GetPixel(centre.X, centre.Y).ToArgb());
				}

				// With Corners 4 the region cuts the corner pixel but keeps (1, 4) and the middle.
				// The left edge is drawn ControlDarkDark; 4 pixels in is not, and neither is the
				// cut corner.
				c.Corners = 4;
				Assert.False(c.Region.IsVisible(0, 0));
				Assert.True(c.Region.IsVisible(1, 4));
				Assert.True(c.Region.IsVisible(c.Width / 2, c.Height / 2));
				using (Bitmap bmp = TestUi.Snapshot(c))
				{
					int border = SystemColors.ControlDarkDark.ToArgb();
					Assert.Equal(border, bmp.GetPixel(0, c.Height / 2).ToArgb());
					Assert.NotEqual(border, bmp.GetPixel(4, c.Height / 2).ToArgb());
					Assert.NotEqual(border, bmp.GetPixel(0, 0).ToArgb());
				}
			}
		}

		[Fact]
		public void EditorCentresItsTextInDropdownListStyle()
		{
			var editor = new EditorCtrl();
			var c = new Combo(editor, new ListBox()) { AutoSize = false };
			using (var ui = new TestUi(c))
			{
				c.Height = 40;
				ui.Pump();
				// The editor's top edge in the combo's client coordinates.
				int textTop() => c.PointToClient(editor.PointToScreen(Point.Empty)).Y;
				Assert.Equal(3, textTop());
				c.ComboStyle = ComboStyleEnum.DropdownList;
				ui.Pump();
				// 34 is 40 less the 3 pixels above and below; with a 13-high font the top moves to
				// 3 + 21 / 2 = 13 in integer division.
				Assert.Equal(3 + (34 - editor.Font.Height) / 2, textTop());
			}
		}
	}
}
