using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Util.Internal;
using C1.Util.Win;

namespace C1.Win.List
{
	/// <summary>
	/// Represents the internal listbox in a <see cref="C1.Win.List.C1Combo"/> containing the items of the list.
	/// </summary>
	[ToolboxItem(false)]
	public class DropDownList : C1List
	{
		/// <summary>
		/// The owner sets this to receive selection changes in place of the base change
		/// notification.
		/// </summary>
		internal EventHandler ChangeHandler;
		internal bool InMouseDown;
		private C1Combo _owner;

		/// <summary>
		/// Creates an instance of DropDownList for the specified C1Combo object.
		/// </summary>
		/// <param name="owner">Owner combo of this instance.</param>
		public DropDownList(C1Combo owner)
			: base(owner)
		{
			_owner = owner;
			// Copies the owner's font once; later changes to the owner's font are not followed
			// here.
			this.Font = _owner.Font;
			IndicateFocus = true;
		}

		internal override bool IsDesignMode() 
		{
			if(_owner != null)
				return _owner.InDesignMode;
			return base.IsDesignMode(); 
		}

		internal override Control Ctrl
		{
			get
			{
				return _owner;
			}
		}

		/// <summary>
		/// Gets a service provided by owner control.
		/// </summary>
		/// <param name="service"></param>
		/// <returns></returns>
		protected override object GetService(Type service)
		{
			if(_owner != null)
				return _owner.GetServiceObject(service);
			return base.GetService(service);
		}
			
		/// <summary>
		/// Let the owner combo auto size itself.
		/// </summary>
		internal override void AutoSizeControlInternal()
		{
			if(_owner != null)
				_owner.AutoSizeControlInternal();
			else
				base.AutoSizeControlInternal();
		}

		internal int GetItemCount()
		{
			// Returns what the named call gives, not a count from the list's items.
			return ListBoxEx.GetWindowStyle();
		}

		internal void ForwardMouseWheel(System.Windows.Forms.MouseEventArgs e)
		{
			OnMouseWheel(e);
		}

		internal void ForwardKeyDown(KeyEventArgs keyEvent)
		{
			OnKeyDown(keyEvent);
		}

		internal void ForwardKeyPress(KeyPressEventArgs e)
		{
			OnKeyPress(e);
		}

		/// <summary>
		/// Updates the height of the drop-down list.
		/// </summary>
		protected override void OnListCountChanged()
		{
			base.OnListCountChanged();
			// update height of drop-down
			this.Height = _owner.DropDownHeight;
		}

		/// <summary>
		/// Signals to the derived classes that the value of the property <see cref="DropDownList.SelectedIndex">SelectedIndex</see> has changed.
		/// </summary>
		/// <param name="e">
		/// A <see cref="System.EventArgs">EventArgs</see> that contains the event data.
		/// </param>
		protected override void OnChange(EventArgs e)
		{
			if (ChangeHandler != null)
				ChangeHandler.Invoke(this, e);
		}

		/// <summary>
		/// Supports internal assistance object and nested controls.
		/// </summary>
		/// <param name="e">The event data</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				Point editScrPos = new Point(e.X, e.Y);
				editScrPos = this.PointToScreen(editScrPos);
				// Scroll bars are child controls of each split; a press over one is sent to it
				// directly, and capture keeps its drag messages coming here.
				foreach (Split split in ListBoxEx.ListBars)
				{
					if (split != null)
					{
						if (split.verticalScrollBar.Visible)
						{
							Point tot = ((Control)split.verticalScrollBar.InnerCtrl).PointToClient(editScrPos);
							if (((Control)split.verticalScrollBar.InnerCtrl).ClientRectangle.Contains(tot))
							{
								IntPtr sLParam = Win32.IntPtrFromPoint(tot);
								Win32.SendMessage(((Control)split.verticalScrollBar.InnerCtrl).Handle, Const.WM_LBUTTONDOWN, IntPtr.Zero, sLParam);
								this.Capture = true;
								return;
							}
						}
						if (split.horizontalScrollBar.Visible)
						{
							Point gtp = ((Control)split.horizontalScrollBar.InnerCtrl).PointToClient(editScrPos);
							if (((Control)split.horizontalScrollBar.InnerCtrl).ClientRectangle.Contains(gtp))
							{
								IntPtr sLParam = Win32.IntPtrFromPoint(gtp);
								Win32.SendMessage(((Control)split.horizontalScrollBar.InnerCtrl).Handle, Const.WM_LBUTTONDOWN, IntPtr.Zero, sLParam);
								this.Capture = true;
								return;
							}
						}
					}
				}
			}
			// The flag is true only while the base handling runs, so code it reaches can tell a
			// press from the mouse apart from other selection changes.
			InMouseDown = true;
			base.OnMouseDown(e);
			InMouseDown = false;
		}

		/// <summary>
		/// Supports internal assistance object and nested controls.
		/// Moves the mouse messages to child controls.
		/// </summary>
		/// <param name="e">The event data</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			Point editScrPos = new Point(e.X, e.Y);
			editScrPos = this.PointToScreen(editScrPos);
			foreach (Split split in ListBoxEx.ListBars)
			{
				if (split != null)
				{
					if (split.verticalScrollBar.Visible)
					{
						// The leave flag is cleared first; a leave message is sent only if the
						// pointer was over the bar before and is now outside it.
						bool tML = split.verticalScrollBar.InnerCtrl._mouseLeaveAllowed;
						split.verticalScrollBar.InnerCtrl._mouseLeaveAllowed = false;
						Point tot = ((Control)split.verticalScrollBar.InnerCtrl).PointToClient(editScrPos);
						if (((Control)split.verticalScrollBar.InnerCtrl).ClientRectangle.Contains(tot))
						{
							IntPtr sLParam = Win32.IntPtrFromPoint(tot);
							split.verticalScrollBar.InnerCtrl._mouseLeaveAllowed = true;
							Win32.SendMessage(((Control)split.verticalScrollBar.InnerCtrl).Handle, Const.WM_NCHITTEST, IntPtr.Zero, sLParam);
							Win32.SendMessage(((Control)split.verticalScrollBar.InnerCtrl).Handle, Const.WM_MOUSEMOVE, IntPtr.Zero, sLParam);
							this.Capture = true;
							return;
						}
						else if (tML == true)
							Win32.SendMessage(((Control)split.verticalScrollBar.InnerCtrl).Handle, Const.WM_MOUSELEAVE, IntPtr.Zero, IntPtr.Zero);
					}
					if (split.horizontalScrollBar.Visible)
					{
						bool gML = split.horizontalScrollBar.InnerCtrl._mouseLeaveAllowed;
						split.horizontalScrollBar.InnerCtrl._mouseLeaveAllowed = false;
						Point gtp = ((Control)split.horizontalScrollBar.InnerCtrl).PointToClient(editScrPos);
						if (((Control)split.horizontalScrollBar.InnerCtrl).ClientRectangle.Contains(gtp))
						{
							IntPtr gLParam = Win32.IntPtrFromPoint(gtp);
							split.horizontalScrollBar.InnerCtrl._mouseLeaveAllowed = true;
							Win32.SendMessage(((Control)split.horizontalScrollBar.InnerCtrl).Handle, Const.WM_MOUSEMOVE, IntPtr.Zero, gLParam);
							Win32.SendMessage(((Control)split.horizontalScrollBar.InnerCtrl).Handle, Const.WM_NCHITTEST, IntPtr.Zero, gLParam);
							this.Capture = true;
							return;
						}
						else if (gML == true)
							Win32.SendMessage(((Control)split.horizontalScrollBar.InnerCtrl).Handle, Const.WM_MOUSELEAVE, IntPtr.Zero, IntPtr.Zero);
					}
				}
			}
			base.OnMouseMove(e);
		}

		public override void EndInit()
		{
			base.EndInit();
			this.Height = _owner.DropDownHeight;
		}

	}
}
