using System.Drawing;
using System.Windows.Forms;
using View = C1.Win.List.ListBase.View;

namespace C1.Win.List.Util
{
	/// <summary>
	/// The horizontal scroll bar of a split: a scroll bar control on the list that scrolls the
	/// split's columns.
	/// </summary>
	public class HBar
	{
		private View view;
		private Bar bar;
		private bool shown;
		private ScrollBarStyleEnum style = ScrollBarStyleEnum.Automatic;

		/// <summary>
		/// Whether the split needs the bar; the view shows or hides it through c(bool).
		/// </summary>
		internal bool h;

		/// <summary>
		/// The scroll bar control itself.
		/// </summary>
		internal class Bar : HScrollBar
		{
			/// <summary>
			/// True while a drop-down list forwards the mouse to this bar and the mouse is over it.
			/// </summary>
			internal bool _mouseLeaveAllowed;
		}

		internal HBar(View view)
		{
			this.view = view;
			this.bar = new Bar();
			this.bar.Visible = false;
			this.bar.Height = SystemInformation.HorizontalScrollBarHeight;
			this.bar.Scroll += new ScrollEventHandler(this.OnScroll);
		}

		private void OnScroll(object sender, ScrollEventArgs e)
		{
			this.view.HandleHScroll(e);
		}

		internal Bar f { get { return this.bar; } }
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
		/// Gets or sets the height of the scroll bar.
		/// </summary>
		public int Height
		{
			get { return this.bar.Height; }
			set
			{
				if (this.bar.Height != value)
				{
					this.bar.Height = value;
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
		internal int j { get { return this.Maximum; } set { this.Maximum = value; } }
		internal int k { get { return this.bar.Minimum; } set { this.bar.Minimum = value; } }
		internal int l { get { return this.bar.LargeChange; } set { this.bar.LargeChange = value; } }
		internal int m { get { return this.bar.SmallChange; } set { this.bar.SmallChange = value; } }

		internal int n
		{
			get { return this.bar.Value; }
			set { this.bar.Value = System.Math.Max(this.bar.Minimum, System.Math.Min(this.bar.Maximum, value)); }
		}

		// width and location of the bar
		internal int g { get { return this.bar.Width; } set { this.bar.Width = value; } }
		internal Point i { get { return this.bar.Location; } set { this.bar.Location = value; } }
		internal int BarWidth { get { return this.bar.Width; } }
		internal Point BarOrigin { get { return this.bar.Location; } }
	}
}
