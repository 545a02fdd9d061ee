namespace C1.Util.Win
{
	/// <summary>
	/// Window styles, messages and flags of the window system, with their Win32 values.
	/// </summary>
	internal static class Const
	{
		public const int WS_CLIPCHILDREN = 0x02000000;
		public const int WS_SIZEBOX = 0x00040000;
		public const int WS_EX_TOOLWINDOW = 0x00000080;
		public const int WS_EX_TOPMOST = 0x00000008;
		public const int WS_EX_RTLREADING = 0x00002000;
		public const int CS_SAVEBITS = 0x0800;

		public const int WM_PAINT = 0x000F;
		public const int WM_MOUSEACTIVATE = 0x0021;
		public const int WM_STYLECHANGED = 0x007D;
		public const int WM_NCCALCSIZE = 0x0083;
		public const int WM_NCHITTEST = 0x0084;
		public const int WM_NCPAINT = 0x0085;
		public const int WM_NCACTIVATE = 0x0086;
		public const int WM_KEYDOWN = 0x0100;
		public const int WM_SYSCOMMAND = 0x0112;
		public const int WM_MOUSEMOVE = 0x0200;
		public const int WM_LBUTTONDOWN = 0x0201;
		public const int WM_LBUTTONUP = 0x0202;
		public const int WM_MOUSELEAVE = 0x02A3;

		public const int HTNOWHERE = 0;
		public const int HTCLIENT = 1;
		public const int GWL_EXSTYLE = -20;

		public const int SWP_NOSIZE = 0x0001;
		public const int SWP_NOMOVE = 0x0002;
		public const int SWP_NOZORDER = 0x0004;
		public const int SWP_NOACTIVATE = 0x0010;
		public const int SWP_FRAMECHANGED = 0x0020;
		public const int SWP_NOOWNERZORDER = 0x0200;

		public const int EM_SETMARGINS = 0x00D3;
		public const int EC_LEFTMARGIN = 0x0001;
		public const int EC_RIGHTMARGIN = 0x0002;
	}
}
