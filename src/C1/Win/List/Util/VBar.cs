using System.Drawing;
using System.Windows.Forms;
using View = C1.Win.List.ListBase.View;

namespace C1.Win.List.Util
{
	/// <summary>
	/// The vertical scroll bar of a split: a scroll bar control on the list that scrolls the
	/// split's rows.
	/// </summary>
	public class VBar
	{
		private View view;
		private Bar bar;
		private bool shown;
		private ScrollBarStyleEnum style = ScrollBarStyleEnum.Automatic;

		/// <summary>
		/// Whether the split needs the bar; the view shows or hides it through c(bool).
		/// </summary>
		internal bool ch_;

		/// <summary>
		/// The scroll bar control itself.
		/// </summary>
		internal class Bar : VScrollBar
		{
			/// <summary>
			/// True while a drop-down list forwards the mouse to this bar and the mouse is over it.
			/// </summary>
			internal bool _mouseLeaveAllowed;
		}

		internal VBar(View view)
		{
			this.view = view;
			this.bar = new Bar();
			this.bar.Visible = false;
			this.bar.Width = SystemInformation.VerticalScrollBarWidth;
			this.bar.Scroll += new ScrollEventHandler(this.OnScroll);
		}

		private void OnScroll(object sender, ScrollEventArgs e)
		{
			this.view.HandleVScroll(e);
		}

		internal Bar cf_ { get { return this.bar; } }
		internal Bar InnerCtrl { get { return this.bar; } }

		/// <summary>
		/// Shows or hides the bar.
		/// </summary>
		internal void c(bool show)
		{
			this.shown = show;
			this.bar.Visible = show;
		}

		internal void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.bar.Scroll -= new ScrollEventHandler(this.OnScroll);
				this.bar.Dispose();
			}
		}

		/// <summary>
		/// Gets whether the scroll bar is shown.
		/// </summary>
		public bool Visible
		{
			get { return this.shown; }
		}

		/// <summary>
		/// Gets or sets the width of the scroll bar.
		/// </summary>
		public int Width
		{
			get { return this.bar.Width; }
			set
			{
				if (this.bar.Width != value)
				{
					this.bar.Width = value;
					this.view.RecalcLayout();
					this.view.InvalidateGrid();
				}
			}
		}

		/// <summary>
		/// Gets or sets when the scroll bar is shown.
		/// </summary>
		public ScrollBarStyleEnum Style
		{
			get { return this.style; }
			set
			{
				if (this.style != value)
				{
					this.style = value;
					this.view.RecalcLayout();
					this.view.InvalidateGrid();
				}
			}
		}

		/// <summary>
		/// Gets or sets the largest scroll position.
		/// </summary>
		internal int Maximum
		{
			get { return this.bar.Maximum; }
			set { this.bar.Maximum = value; }
		}

		// maximum, minimum, large change, small change and value
		internal int e { get { return this.Maximum; } set { this.Maximum = value; } }
		internal int f { get { return this.bar.Minimum; } set { this.bar.Minimum = value; } }
		internal int g { get { return this.bar.LargeChange; } set { this.bar.LargeChange = value; } }
		internal int h { get { return this.bar.SmallChange; } set { this.bar.SmallChange = value; } }

		internal int i
		{
			get { return this.bar.Value; }
			set { this.bar.Value = System.Math.Max(this.bar.Minimum, System.Math.Min(this.bar.Maximum, value)); }
		}

		// height and location of the bar
		internal int cg_ { get { return this.bar.Height; } set { this.bar.Height = value; } }
		internal Point d { get { return this.bar.Location; } set { this.bar.Location = value; } }
		internal int BarHeight { get { return this.bar.Height; } }
		internal Point BarLocation { get { return this.bar.Location; } }
	}
}
