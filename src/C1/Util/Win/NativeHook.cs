using System;
using System.Windows.Forms;

namespace C1.Util.Win
{
	/// <summary>
	/// Hooks the window of a control so that a host sees its messages: each one first goes to
	/// <see cref="IDropDownHost.PrefilterMsg"/>, which can swallow it, then to the window, then to
	/// <see cref="IDropDownHost.HandleMsg"/>.
	/// </summary>
	/// <remarks>
	/// On Windows the window is subclassed. Mono runs a hook only after the control's own message
	/// handling, so there the posted input (keys, characters, mouse) is pre-filtered by a message
	/// filter before it is dispatched, and the hook only passes the handled messages on.
	/// </remarks>
	internal class NativeHook : IDisposable
	{
		private Window _window;

		/// <summary>
		/// Hooks the window, releasing a window hooked before.
		/// </summary>
		public void Subclass(IntPtr hwnd, IDropDownHost host)
		{
			Unsubclass();
			_window = new Window(host);
			_window.AssignHandle(hwnd);
			if (!Win32.IsWindows)
				Application.AddMessageFilter(_window);
		}

		/// <summary>
		/// Releases the hooked window, if any.
		/// </summary>
		public void Unsubclass()
		{
			if (_window == null)
				return;
			if (!Win32.IsWindows)
				Application.RemoveMessageFilter(_window);
			_window.ReleaseHandle();
			_window = null;
		}

		public void Dispose()
		{
			Unsubclass();
		}

		private sealed class Window : NativeWindow, IMessageFilter
		{
			private readonly IDropDownHost _host;

			public Window(IDropDownHost host)
			{
				_host = host;
			}

			protected override void WndProc(ref Message m)
			{
				if (Win32.IsWindows)
				{
					if (_host.PrefilterMsg(ref m))
						return;
					base.WndProc(ref m);
				}
				// Off Windows the control has handled the message already; calling base would
				// handle it a second time.
				_host.HandleMsg(ref m);
			}

			public bool PreFilterMessage(ref Message m)
			{
				return m.HWnd == Handle && _host.PrefilterMsg(ref m);
			}
		}
	}
}
