using System.Windows.Forms;

/// <summary>
/// A control which is created as a topmost popup tool window that does not take activation.
/// </summary>
internal class PopupStyleControl : Control
{
  /// <summary>
  /// Win32 window style bits, used to build the popup's native window.
  /// </summary>
  private const int WS_POPUP = unchecked((int)0x80000000);
  private const int WS_BORDER = 0x00800000;
  private const int WS_EX_TOPMOST = 0x00000008;
  private const int WS_EX_TOOLWINDOW = 0x00000080;
  private const int WS_EX_NOACTIVATE = 0x08000000;

  internal PopupStyleControl()
  {
  }

  protected override CreateParams CreateParams
  {
    get
    {
      CreateParams cp = base.CreateParams;
      // Designer hosting keeps the normal child style; only at run time does the control become a
      // popup.
      if (!DesignMode)
      {
        cp.Style = WS_POPUP | WS_BORDER;
        // The window does not take activation, so showing it leaves focus in the owning window; it
        // also stays on top and stays out of the taskbar.
        cp.ExStyle = WS_EX_NOACTIVATE | WS_EX_TOOLWINDOW | WS_EX_TOPMOST;
      }
      return cp;
    }
  }
}
