/*
 * A borderless single-line text box that handles its own non-client area, so the text line can sit
 * at the top, middle or bottom of a taller box. On WM_NCCALCSIZE, CalcSizeInternal pushes the
 * client rectangle down by the space the font line does not use. The band left above the text is
 * filled from an off-screen buffer by NCPaintSingleline, clipped to the area between the window
 * and client rectangles. The buffer is rebuilt whenever the handle is created or the control is
 * resized. Changing the alignment recreates the handle, or defers that while a creation is in
 * progress; on non-Windows systems SetBoundsCore moves the box down instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace C1.Win.List
{
	internal class EditorCtrl : TextBox
	{
		private const int WM_PRINT = 0x0317;
		private const int PRF_NONCLIENT = 0x0002;
		private const int RGN_XOR = 3;
		private const int WVR_VALIDRECTS = 0x0400;

		/// <summary>
		/// Read by CalcSizeInternal; with Top the client rectangle stays equal to the window
		/// rectangle.
		/// </summary>
		private VerticalAlignEnum _verticalAlign;
		/// <summary>
		/// After each WmNCCalcSize these three rectangles are window-relative, with the window's
		/// top-left corner at 0,0, which is what WmNCHitTest and the painting code assume.
		/// </summary>
		private Win32.RECT _lastNCRect;
		private Win32.RECT _lastClientRect;
		private Win32.RECT _lastFocusRect;
		/// <summary>
		/// The last size that was passed on to the base OnResize, so a resize that leaves the
		/// dimensions unchanged is not forwarded again.
		/// </summary>
		private int _oldw;
		private int _oldh;
		private bool _disposed = false;
		private BufferedGraphicsContext _bufferedGraphicsContext;
		private BufferedGraphics _bufferedGraphics;
		/// <summary>
		/// These three flags let SafeRecreateHandle postpone a handle recreation that is requested
		/// while CreateHandle is running.
		/// </summary>
		private bool _safeRecreatingHandle;
		private bool _creatingHandle;
		private bool _deferredRecreateHandle;
		/// <summary>
		/// Makes the first WM_PAINT recheck the Opaque style, once only.
		/// </summary>
		private bool _firstPaint = true;

		public EditorCtrl() : base()
		{
			this.Init();
		}

		private void Init()
		{
			this.SetStyle(ControlStyles.Opaque | ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, false);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			this.AutoSize = false;
			this.BorderStyle = BorderStyle.None;
			this.UpdateBounds(this.Left, this.Top, this.Width, this.Height);
			_oldw = this.Width;
			_oldh = this.Height;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				// Once set, CreateBufferedGraphics allocates nothing more.
				this._disposed = true;
                _bufferedGraphics?.Dispose();
                _bufferedGraphics = null;
			}
		}

		internal VerticalAlignEnum VerticalAlign
		{
			get { return _verticalAlign; }
			set
			{
				// Only a real change recreates the handle; a new window gets WM_NCCALCSIZE, so
				// CalcSizeInternal applies the new alignment. On other systems the offset comes
				// from SetBoundsCore, so the parent is asked to lay out again.
				if (this._verticalAlign != value)
				{
					this._verticalAlign = value;
					SafeRecreateHandle();
					if (!Win32.IsWindows)
						this.Parent?.PerformLayout();
				}
			}
		}

		private void CreateBufferedGraphics()
		{
			if (this._disposed)
			{
				return;
			}
			// A buffer is allocated only for a live handle with a nonzero size; for example, a
			// 100×20 box sets the maximum buffer to 101×21, disposes the old buffer and allocates
			// a new 100×20 one.
			if (this.IsHandleCreated && this.Width > 0 && this.Height > 0)
			{
				_bufferedGraphicsContext ??= BufferedGraphicsManager.Current;
				_bufferedGraphicsContext.MaximumBuffer = new Size(this.Width + 1, this.Height + 1);
                _bufferedGraphics?.Dispose();
                _bufferedGraphics = null;
				_bufferedGraphics = _bufferedGraphicsContext.Allocate(this.CreateGraphics(),
					new Rectangle(0, 0, this.Width, this.Height));
			}
		}

		protected override void CreateHandle()
		{
			// Sets the Opaque style before the window exists, so the new window is created with
			// it.
			SetUserPaint();
			// The flag is saved and restored rather than cleared, so in nested creations it stays
			// set until the outermost call ends.
			bool saveCreatingHandle = _creatingHandle;
			_creatingHandle = true;
			try
			{
				base.CreateHandle();
			}
			finally
			{
				_creatingHandle = saveCreatingHandle;
			}
			// Runs a recreation that SafeRecreateHandle deferred, and only once the outermost
			// creation has finished.
			if (!_creatingHandle && _deferredRecreateHandle)
			{
				_deferredRecreateHandle = false;
				base.RecreateHandle();
			}
		}

		/// <summary>
		/// Re-entrant calls return at once. With no creation or recreation under way, the handle is
		/// recreated now. During CreateHandle the request is stored and carried out when that call
		/// ends. During a base recreation the request is dropped, since a new handle is already
		/// being built.
		/// </summary>
		internal void SafeRecreateHandle()
		{
			if (_safeRecreatingHandle)
			{
				return;
			}
			_safeRecreatingHandle = true;
			try
			{
				if (!_creatingHandle && !base.RecreatingHandle)
				{
					this.RecreateHandle();
				}
				else if (!base.RecreatingHandle)
				{
					_deferredRecreateHandle = true;
				}
			}
			finally
			{
				_safeRecreatingHandle = false;
			}
		}

		private void SetUserPaint()
		{
			bool update = false;

			// The control is opaque only when its back color is the system window color; any other
			// color, Transparent included, clears Opaque. Styles are updated and the control is
			// repainted only when the flag actually flips.
			bool calcNow = this.BackColor.Equals(SystemColors.Window);
			if (this.GetStyle(ControlStyles.Opaque) != calcNow)
			{
				this.SetStyle(ControlStyles.Opaque, calcNow);
				update = true;
			}

			if (update)
			{
				this.UpdateStyles();
				this.Invalidate(true);
			}
		}

		internal void SendNcPaint()
		{
			if (this.Visible && this.IsHandleCreated)
			{
				// SWP_FRAMECHANGED with no move, size or z-order change makes Windows send
				// WM_NCCALCSIZE again and repaint the frame, so the band is recalculated and
				// redrawn.
				Win32.SetWindowPos(this.Handle, IntPtr.Zero, 0, 0, 0, 0,
					Const.SWP_NOSIZE | Const.SWP_NOMOVE | Const.SWP_NOZORDER | Const.SWP_NOACTIVATE | Const.SWP_FRAMECHANGED | Const.SWP_NOOWNERZORDER);
			}
		}

		private void WmNCCalcSize(ref Message m)
		{
			// With wParam zero, lParam holds one RECT, and the computed client rectangle is
			// written back into it. Otherwise it holds NCCALCSIZE_PARAMS; both of its rectangle
			// fields are set to the client rectangle and WVR_VALIDRECTS is returned.
			this._lastNCRect = (Win32.RECT)m.GetLParam(typeof(Win32.RECT));
			CalcSizeInternal();
			if (m.WParam == IntPtr.Zero)
			{
				Marshal.StructureToPtr(_lastClientRect, m.LParam, true);
				m.Result = IntPtr.Zero;
			}
			else
			{
				Win32.NCCALCSIZE_PARAMS ncParams = (Win32.NCCALCSIZE_PARAMS)m.GetLParam(typeof(Win32.NCCALCSIZE_PARAMS));
				ncParams.windowNewRect = ncParams.windowOldRect = _lastClientRect;
				Marshal.StructureToPtr(ncParams, m.LParam, true);
				m.Result = (IntPtr)WVR_VALIDRECTS;
			}
			// Moves the rectangles from the coordinates Windows supplied to window-relative ones.
			// For example, a window rectangle at (10,40) sized 100×30 becomes 0,0,100,30, and a
			// client top of 47 becomes 7.
			int offsetX = -_lastNCRect.left;
			int offsetY = -_lastNCRect.top;
			_lastClientRect.Offset(offsetX, offsetY);
			_lastFocusRect.Offset(offsetX, offsetY);
			_lastNCRect.Offset(offsetX, offsetY);
		}

		private bool WmNCHitTest(ref Message m)
		{
			// Converts the screen point to parent-client coordinates and then to window-relative
			// ones. Anything inside the last window rectangle, the band above the text included,
			// reports HTCLIENT. The message is always treated as handled.
			Point point = new Point(Win32.GET_X_LPARAM(m.LParam), Win32.GET_Y_LPARAM(m.LParam));
			point = this.Parent.PointToClient(point);
			point.Offset(-this.Left, -this.Top);

			if (point.X < 0 || point.X >= _lastNCRect.right ||
				point.Y < 0 || point.Y >= _lastNCRect.bottom)
			{
				m.Result = (IntPtr)Const.HTNOWHERE;
			}
			else
			{
				m.Result = (IntPtr)Const.HTCLIENT;
			}
			return true;
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// Mono keeps a single-line text box one line high whatever height it is given, so there
			// the space that the non-client area takes above the text on Windows is left above the
			// box: it is placed where its client area would start.
			if (!Win32.IsWindows && (specified & BoundsSpecified.Height) != 0)
			{
				// Feeds a window rectangle of the requested size, placed at the origin, to
				// CalcSizeInternal, so the resulting client top is the band height. For example,
				// height 30 with a 15-pixel font and Middle alignment moves the box down 7 pixels.
				this._lastNCRect = new Win32.RECT { right = width, bottom = height };
				CalcSizeInternal();
				y += this._lastClientRect.top;
			}
			base.SetBoundsCore(x, y, width, height, specified);
		}

		protected virtual void CalcSizeInternal()
		{
			// The client rectangle is the window rectangle with its top moved down by the unused
			// height. Middle moves it by half, rounded down; Bottom moves it by all but one pixel.
			// For example, height 30 with a 13-pixel font gives 17 spare pixels: Middle adds 8,
			// Bottom adds 16. Top alignment, or a box no taller than the font, leaves the
			// rectangle unchanged.
			this._lastFocusRect = this._lastNCRect;
			var ncRect = this._lastFocusRect;

			if (this._verticalAlign != VerticalAlignEnum.Top)
			{
				int empty = ncRect.bottom - ncRect.top - this.FontHeight;
				if (empty > 0)
				{
					switch(this._verticalAlign)
					{
						case VerticalAlignEnum.Middle:
							ncRect.top += (empty / 2);
							break;
						case VerticalAlignEnum.Bottom:
							ncRect.top += empty;
							if (empty > 0)
								ncRect.top--;
							break;
					}
				}
			}

			this._lastClientRect = ncRect;
		}

		internal void WmNCPaintSingleline(ref Message m)
		{
			// GetWindowDC gives a context covering the whole window, non-client area included. It
			// is released even if painting throws, and the result is set only when a context was
			// obtained.
			IntPtr hrgn = Win32.GetWindowDC(m.HWnd);
			if (hrgn != IntPtr.Zero)
			{
				try
				{
					this.NCPaintSingleline(hrgn);
				}
				finally
				{
					Win32.ReleaseDC(m.HWnd, hrgn);
				}
				m.Result = IntPtr.Zero;
			}
		}

		protected override void WndProc(ref Message m)
		{
			// While the control is being disposed, every message goes straight to the base.
			if (!this.Disposing)
			{
				switch (m.Msg)
				{
					case Const.WM_PAINT:
						if (_firstPaint)
						{
							_firstPaint = false;
							SetUserPaint();
						}
						break;
					case Const.WM_NCHITTEST:
						if (this.WmNCHitTest(ref m))
							return;
						break;
					case Const.WM_NCPAINT:
						// The band is painted with Windows calls; elsewhere the base paints it.
						if (!Win32.IsWindows)
							break;
						this.WmNCPaintSingleline(ref m);
						return;
					case Const.WM_NCCALCSIZE:
						// Not passed to the base, so the client rectangle computed here is the one
						// Windows uses.
						this.WmNCCalcSize(ref m);
						return;
					case WM_PRINT:
						// With PRF_NONCLIENT the band is rendered into the supplied context
						// without region clipping; the message then still goes to the base.
						if (((int)m.LParam & PRF_NONCLIENT) != 0)
							this.NCPaintSingleline(m.WParam, false);
						break;
				}
			}
			base.WndProc(ref m);
			if (!this.Disposing)
			{
				switch (m.Msg)
				{
					case Const.WM_STYLECHANGED:
						// Outside design mode, when the WS_EX_RTLREADING extended style bit flips,
						// RightToLeft is set to match the new bit.
						if (this.DesignMode)
							break;
						Win32.STYLESTRUCT styleStruct = (Win32.STYLESTRUCT)m.GetLParam(typeof(Win32.STYLESTRUCT));
						if ((int)m.WParam == Const.GWL_EXSTYLE &&
							((styleStruct.styleNew ^ styleStruct.styleOld) & Const.WS_EX_RTLREADING) == Const.WS_EX_RTLREADING)
						{
							if ((styleStruct.styleNew & Const.WS_EX_RTLREADING) == Const.WS_EX_RTLREADING)
								this.RightToLeft = RightToLeft.Yes;
							else
								this.RightToLeft = RightToLeft.No;
						}
						break;
				}
			}
		}

		private void NCPaintSingleline(IntPtr hdc, bool useRegions = true)
		{
			// Nothing is drawn until CreateBufferedGraphics has produced a buffer, which requires
			// a live handle and a nonzero size.
			if (this._bufferedGraphics != null)
			{
				Graphics g = _bufferedGraphics.Graphics;
				if (g != null)
				{
					g.Clear(Color.Transparent);
					DrawNonClientAreaSingleLine(g);

					IntPtr xRgn = IntPtr.Zero;
					IntPtr clientRgn = IntPtr.Zero;

					// The clip region is the XOR of the window and client rectangles, which is the
					// band around the text. Rendering the whole buffer therefore leaves the client
					// area untouched; both regions are deleted after rendering.
					if (useRegions)
					{
						xRgn = Win32.CreateRectRgnIndirect(ref this._lastNCRect);
						clientRgn = Win32.CreateRectRgnIndirect(ref this._lastClientRect);
						Win32.CombineRgn(xRgn, xRgn, clientRgn, RGN_XOR);
						Win32.SelectClipRgn(hdc, xRgn);
					}

					this._bufferedGraphics.Render(hdc);
					if (useRegions)
					{
						Win32.DeleteObject(xRgn);
						Win32.DeleteObject(clientRgn);
					}
				}
			}
		}

		internal void DrawNonClientAreaSingleLine(Graphics g)
		{
			// Covers the whole window rectangle; a Transparent back color is painted as the system
			// window color.
			Rectangle rect = new Rectangle(0, 0, this._lastNCRect.right, this._lastNCRect.bottom);
			using (Brush br = new SolidBrush((this.BackColor == Color.Transparent) ? SystemColors.Window : this.BackColor))
				g.FillRectangle(br, rect);
		}

		protected override void OnFontChanged(System.EventArgs e)
		{
			base.OnFontChanged(e);
			// A new font changes FontHeight, and with it the band height, so the frame is
			// recalculated.
			this.SendNcPaint();
		}

		protected override void OnResize(System.EventArgs e)
		{
			// The base OnResize runs only when the size really differs from the last one, but the
			// buffer and frame are rebuilt on every call.
			if (_oldw != this.Width || _oldh != this.Height)
				base.OnResize(e);
			_oldw = this.Width;
			_oldh = this.Height;
			CreateBufferedGraphics();
			this.SendNcPaint();
		}

		protected override void OnHandleCreated(System.EventArgs e)
		{
			base.OnHandleCreated(e);
			Win32.SendMessage(this.Handle, Const.EM_SETMARGINS, (IntPtr)(Const.EC_LEFTMARGIN | Const.EC_RIGHTMARGIN), (IntPtr)0x20002);
			CreateBufferedGraphics();
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// Once created, the box is set to exactly one font line high.
			if (this.Height != this.FontHeight)
				this.Height = this.FontHeight;
			SetUserPaint();
		}

		protected override bool IsInputKey(Keys keyData)
		{
			C1Combo c1Combo = this.Parent as C1Combo;
			// Escape and Return count as input keys only when the parent combo is a simple combo
			// or its list is dropped down. All other keys go to the base check.
			bool callParent = (c1Combo.ComboStyle == ComboStyleEnum.SimpleCombo || c1Combo.DroppedDown);
			if (((keyData & Keys.Escape) == Keys.Escape || (keyData & Keys.Return) == Keys.Return))
			{
				return callParent;
			}
			return base.IsInputKey(keyData);
		}
	}
}
