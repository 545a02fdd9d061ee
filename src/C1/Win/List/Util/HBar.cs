using System.Drawing;
using System.Windows.Forms;
using View = C1.Win.List.ListBase.View;

namespace C1.Win.List.Util
{
	/// <summary>
	/// The horizontal scroll bar of a split: a scroll bar control on the list that scrolls the
	/// split's columns.
	/// </summary>
	public class HBar : ScrollBarWrapper
	{
		/// <summary>
		/// Whether the split needs the bar; the view shows or hides it through SetVisible(bool).
		/// </summary>
		internal bool needed;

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

		internal HBar(View view) : base(view, new Bar { Height = SystemInformation.HorizontalScrollBarHeight })
		{
		}

		internal override void OnScroll(object sender, ScrollEventArgs e)
		{
			this.view.HandleHScroll(e);
		}

		internal Bar InnerCtrl { get { return (Bar)this.bar; } }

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
					this.Relayout();
				}
			}
		}

		// width of the bar
		internal int BarWidth { get { return this.bar.Width; } set { this.bar.Width = value; } }
	}
}
