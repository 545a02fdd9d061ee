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

		internal Bar cf_ { get { return (Bar)this.bar; } }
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

		// maximum, minimum, large change, small change and value
		internal int e { get { return this.Maximum; } set { this.Maximum = value; } }
		internal int f { get { return this.bar.Minimum; } set { this.bar.Minimum = value; } }
		internal int g { get { return this.bar.LargeChange; } set { this.bar.LargeChange = value; } }
		internal int h { get { return this.bar.SmallChange; } set { this.bar.SmallChange = value; } }
		internal int i { get { return this.Value; } set { this.Value = value; } }

		// height and location of the bar
		internal int cg_ { get { return this.bar.Height; } set { this.bar.Height = value; } }
		internal Point d { get { return this.Location; } set { this.Location = value; } }
		internal int BarHeight { get { return this.bar.Height; } }
		internal Point BarLocation { get { return this.Location; } }
	}
}
