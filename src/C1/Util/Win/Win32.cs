using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace C1.Util.Win
{
	/// <summary>
	/// Window-system calls. They go to user32 and gdi32 only when running on Windows. Elsewhere
	/// (Mono) those libraries are missing or are stubs that do nothing, so each call is carried out
	/// through the control that owns the window, or throws where there is no such way.
	/// </summary>
	internal static class Win32
	{
		public const int WM_KEYDOWN = 0x0100;
		public const int WM_CHAR = 0x0102;
		public const int WM_SYSKEYDOWN = 0x0104;
		public const int WM_SYSCHAR = 0x0106;
		public const int WM_MOUSEMOVE = 0x0200;
		public const int WM_LBUTTONDOWN = 0x0201;
		public const int WM_LBUTTONUP = 0x0202;
		public const int WM_RBUTTONDOWN = 0x0204;
		public const int WM_RBUTTONUP = 0x0205;
		public const int WM_MOUSEWHEEL = 0x020A;
		public const int WM_IME_CHAR = 0x0286;
		public const int WM_CUT = 0x0300;
		public const int WM_PASTE = 0x0302;
		public const int WM_CLEAR = 0x0303;
		public const int EM_CHARFROMPOS = 0x00D7;

		private const int WM_COPY = 0x0301;
		private const int WM_UNDO = 0x0304;
		private const int SC_CLOSE = 0xF060;
		private const int GWL_HWNDPARENT = -8;

		internal enum WM
		{
			SETFOCUS = 0x0007,
			KILLFOCUS = 0x0008,
			LBUTTONDOWN = 0x0201,
			MOUSEWHEEL = 0x020A,
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct RECT
		{
			public int left;
			public int top;
			public int right;
			public int bottom;

			public void Offset(int dx, int dy)
			{
				left += dx;
				right += dx;
				top += dy;
				bottom += dy;
			}
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct NCCALCSIZE_PARAMS
		{
			public RECT windowNewRect;
			public RECT windowOldRect;
			public RECT clientOldRect;
			public IntPtr lppos;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct STYLESTRUCT
		{
			public int styleOld;
			public int styleNew;
		}

		/// <summary>
		/// Whether the Windows libraries are there to be called.
		/// </summary>
		internal static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

		private static readonly MethodInfo s_wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
		private static readonly MethodInfo s_updateStyles = typeof(Control).GetMethod("UpdateStyles", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>
		/// The signed x coordinate in the low word of a mouse message's lParam.
		/// </summary>
		public static int GET_X_LPARAM(IntPtr lParam)
		{
			return unchecked((short)lParam.ToInt64());
		}

		/// <summary>
		/// The signed y coordinate in the high word of a mouse message's lParam.
		/// </summary>
		public static int GET_Y_LPARAM(IntPtr lParam)
		{
			return unchecked((short)(lParam.ToInt64() >> 16));
		}

		/// <summary>
		/// The wheel delta in the high word of a WM_MOUSEWHEEL wParam.
		/// </summary>
		public static int GET_WHEEL_DELTA_WPARAM(IntPtr wParam)
		{
			return unchecked((short)(wParam.ToInt64() >> 16));
		}

		public static int LOWORD(int value)
		{
			return value & 0xFFFF;
		}

		/// <summary>
		/// Packs a point into an lParam: x in the low word, y in the high word.
		/// </summary>
		public static IntPtr IntPtrFromPoint(Point p)
		{
			return (IntPtr)((p.Y << 16) | (p.X & 0xFFFF));
		}

		public static int SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam)
		{
			return unchecked((int)SendMessage(hWnd, msg, (IntPtr)wParam, lParam).ToInt64());
		}

		public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			if (IsWindows)
				return NativeMethods.SendMessage(hWnd, msg, wParam, lParam);

			Control control = Control.FromHandle(hWnd);
			if (control == null)
				return IntPtr.Zero;

			// Mono's text box does not answer the edit and clipboard messages, so its methods do
			// the same work.
			TextBoxBase textBox = control as TextBoxBase;
			if (textBox != null)
			{
				switch (msg)
				{
					case EM_CHARFROMPOS:
						int index = textBox.GetCharIndexFromPosition(new Point(GET_X_LPARAM(lParam), GET_Y_LPARAM(lParam)));
						return (IntPtr)(textBox.GetLineFromCharIndex(index) << 16 | index);
					case WM_CUT:
						textBox.Cut();
						return IntPtr.Zero;
					case WM_COPY:
						textBox.Copy();
						return IntPtr.Zero;
					case WM_PASTE:
						textBox.Paste();
						return IntPtr.Zero;
					case WM_CLEAR:
						textBox.SelectedText = string.Empty;
						return IntPtr.Zero;
					case WM_UNDO:
						textBox.Undo();
						return IntPtr.Zero;
				}
			}
			// Mono's forms ignore SC_CLOSE.
			if (msg == Const.WM_SYSCOMMAND && wParam.ToInt64() == SC_CLOSE && control is Form)
			{
				((Form)control).Close();
				return IntPtr.Zero;
			}

			// Any other message goes through the control's own message handling.
			object[] args = { Message.Create(hWnd, msg, wParam, lParam) };
			s_wndProc.Invoke(control, args);
			return ((Message)args[0]).Result;
		}

		/// <summary>
		/// Off Windows only GWL_HWNDPARENT is carried out: the window's form gets the form of the new
		/// owner window as its owner.
		/// </summary>
		public static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
		{
			if (IsWindows)
				return IntPtr.Size == 8 ? NativeMethods.SetWindowLongPtr(hWnd, nIndex, dwNewLong) : NativeMethods.SetWindowLong(hWnd, nIndex, dwNewLong);
			if (nIndex != GWL_HWNDPARENT)
				throw new PlatformNotSupportedException();

			Form form = (Form)Control.FromHandle(hWnd);
			Form oldOwner = form.Owner;
			Control owner = Control.FromHandle(dwNewLong);
			form.Owner = owner == null ? null : owner.FindForm();
			return oldOwner == null ? IntPtr.Zero : oldOwner.Handle;
		}

		/// <summary>
		/// Off Windows a window can only be made top-level, which the windows that ask for it
		/// already are, since they are not created with WS_CHILD there.
		/// </summary>
		public static IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent)
		{
			if (IsWindows)
				return NativeMethods.SetParent(hWndChild, hWndNewParent);
			if (hWndNewParent != IntPtr.Zero)
				throw new PlatformNotSupportedException();
			return IntPtr.Zero;
		}

		/// <summary>
		/// Off Windows only SWP_FRAMECHANGED is carried out: the control updates its styles, which
		/// makes the window system compute its non-client area again.
		/// </summary>
		public static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int flags)
		{
			if (IsWindows)
				return NativeMethods.SetWindowPos(hWnd, hWndInsertAfter, x, y, cx, cy, flags);

			Control control = Control.FromHandle(hWnd);
			if (control == null)
				return false;
			if ((flags & Const.SWP_FRAMECHANGED) != 0)
				s_updateStyles.Invoke(control, null);
			return true;
		}

		public static IntPtr GetWindowDC(IntPtr hWnd)
		{
			return IsWindows ? NativeMethods.GetWindowDC(hWnd) : throw new PlatformNotSupportedException();
		}

		public static int ReleaseDC(IntPtr hWnd, IntPtr hDC)
		{
			return IsWindows ? NativeMethods.ReleaseDC(hWnd, hDC) : throw new PlatformNotSupportedException();
		}

		public static IntPtr CreateRectRgnIndirect(ref RECT rect)
		{
			return IsWindows ? NativeMethods.CreateRectRgnIndirect(ref rect) : throw new PlatformNotSupportedException();
		}

		public static int CombineRgn(IntPtr hrgnDest, IntPtr hrgnSrc1, IntPtr hrgnSrc2, int mode)
		{
			return IsWindows ? NativeMethods.CombineRgn(hrgnDest, hrgnSrc1, hrgnSrc2, mode) : throw new PlatformNotSupportedException();
		}

		public static int SelectClipRgn(IntPtr hDC, IntPtr hrgn)
		{
			return IsWindows ? NativeMethods.SelectClipRgn(hDC, hrgn) : throw new PlatformNotSupportedException();
		}

		public static bool DeleteObject(IntPtr hObject)
		{
			return IsWindows ? NativeMethods.DeleteObject(hObject) : throw new PlatformNotSupportedException();
		}

		private static class NativeMethods
		{
			[DllImport("user32.dll", CharSet = CharSet.Unicode)]
			public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

			[DllImport("user32.dll", CharSet = CharSet.Unicode)]
			public static extern IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

			[DllImport("user32.dll", CharSet = CharSet.Unicode)]
			public static extern IntPtr SetWindowLongPtr(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

			[DllImport("user32.dll")]
			public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

			[DllImport("user32.dll")]
			public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int flags);

			[DllImport("user32.dll")]
			public static extern IntPtr GetWindowDC(IntPtr hWnd);

			[DllImport("user32.dll")]
			public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

			[DllImport("gdi32.dll")]
			public static extern IntPtr CreateRectRgnIndirect(ref RECT rect);

			[DllImport("gdi32.dll")]
			public static extern int CombineRgn(IntPtr hrgnDest, IntPtr hrgnSrc1, IntPtr hrgnSrc2, int mode);

			[DllImport("gdi32.dll")]
			public static extern int SelectClipRgn(IntPtr hDC, IntPtr hrgn);

			[DllImport("gdi32.dll")]
			public static extern bool DeleteObject(IntPtr hObject);
		}
	}
}
