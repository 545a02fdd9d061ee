using System.Drawing;
using System.Windows.Forms;
using View = C1.Win.List.ListBase.View;

namespace C1.Win.List.Util
{
	/// <summary>
	/// A scroll bar of a split: a scroll bar control on the list, shown as the split needs it;
	/// the base of <see cref="HBar"/> and <see cref="VBar"/>.
	/// </summary>
	public abstract class ScrollBarWrapper
	{
		internal readonly View view;
		internal readonly ScrollBar bar;
		private bool shown;
		private ScrollBarStyleEnum style = ScrollBarStyleEnum.Automatic;

		internal ScrollBarWrapper(View view, ScrollBar bar)
		{
			this.view = view;
			this.bar = bar;
			this.bar.Visible = false;
			this.bar.Scroll += new ScrollEventHandler(this.OnScroll);
		}

		internal abstract void OnScroll(object sender, ScrollEventArgs e);

		/// <summary>
		/// Shows or hides the bar.
		/// </summary>
		internal void SetVisible(bool show)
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
					this.Relayout();
				}
			}
		}

		/// <summary>
		/// Lays the split out again and redraws it after a change of the bar.
		/// </summary>
		internal void Relayout()
		{
			this.view.RecalcLayout();
			this.view.InvalidateGrid();
		}

		/// <summary>
		/// Gets or sets the largest scroll position.
		/// </summary>
		internal int Maximum
		{
			get { return this.bar.Maximum; }
			set { this.bar.Maximum = value; }
		}

		/// <summary>
		/// Gets or sets the smallest scroll position.
		/// </summary>
		internal int Minimum
		{
			get { return this.bar.Minimum; }
			set { this.bar.Minimum = value; }
		}

		/// <summary>
		/// Gets or sets how far a page scrolls.
		/// </summary>
		internal int LargeChange
		{
			get { return this.bar.LargeChange; }
			set { this.bar.LargeChange = value; }
		}

		/// <summary>
		/// Gets or sets how far a line scrolls.
		/// </summary>
		internal int SmallChange
		{
			get { return this.bar.SmallChange; }
			set { this.bar.SmallChange = value; }
		}

		/// <summary>
		/// Gets or sets the scroll position, kept between the minimum and the maximum.
		/// </summary>
		internal int Value
		{
			get { return this.bar.Value; }
			set { this.bar.Value = System.Math.Max(this.bar.Minimum, System.Math.Min(this.bar.Maximum, value)); }
		}

		internal Point Location
		{
			get { return this.bar.Location; }
			set { this.bar.Location = value; }
		}
	}
}
