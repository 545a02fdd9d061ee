using System.Drawing;
using System.Windows.Forms;
using View = C1.Win.List.ListBase.View;

namespace C1.Win.List.Util
{
	/// <summary>
	/// The vertical scroll bar of a split: a scroll bar control on the list that scrolls the
	/// split's rows.
	/// </summary>
	public class VBar : ScrollBarWrapper
	{
		/// <summary>
		/// Whether the split needs the bar; the view shows or hides it through SetVisible(bool).
		/// </summary>
		internal bool needed;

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

		internal VBar(View view) : base(view, new Bar { Width = SystemInformation.VerticalScrollBarWidth })
		{
		}

		internal override void OnScroll(object sender, ScrollEventArgs e)
		{
			this.view.HandleVScroll(e);
		}

		internal Bar InnerCtrl { get { return (Bar)this.bar; } }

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
					this.Relayout();
				}
			}
		}

		// height of the bar
		internal int BarHeight { get { return this.bar.Height; } set { this.bar.Height = value; } }
	}
}
