/*
 * A borderless top-most tool window that hosts a ComboBoxContainer's drop-down content and closes
 * the drop-down when the interaction ends. Setting Content hooks the hosted control: while it has
 * a handle, that handle is subclassed through NativeHook with this form as the host. The control's
 * size also drives the form size and the rounded-corner regions. HandleMsg processes forwarded
 * messages: clicks outside the content set the owner's DroppedDown to false, and keys go to the
 * owner's HandleDropDownKey. ShowAt and HideDropDown show and hide the form; deactivation and
 * WM_CANCELMODE also end the drop-down, while system close requests are passed to the owner's
 * form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.List;

internal class DropDownContainer : Form, IDropDownHost
{
    private const int WS_CHILD = 0x40000000;
    private const int WS_CLIPSIBLINGS = 0x04000000;
    private const int WM_SETFOCUS = 0x0007;
    private const int WM_CANCELMODE = 0x001F;
    private const int SC_CLOSE = 0xF060;
    private const int SC_KEYMENU = 0xF100;

    /// <summary>
    /// The owning combo container. It is cleared on dispose, and after that HandleMsg and OnKeyDown
    /// ignore input.
    /// </summary>
    private ComboBoxContainer _dropDownControl;
    /// <summary>
    /// The control that is hosted in the drop-down.
    /// </summary>
    private Control _dropDownContent;
    /// <summary>
    /// Subclasses the content's handle for as long as that handle exists.
    /// </summary>
    private NativeHook _helper;
    private int _cornerRadius;
    /// <summary>
    /// With this initial Standalone value, CreateParams adds no sizing border and both Attached
    /// branches are skipped.
    /// </summary>
    private DropDownFlags _flags = DropDownFlags.Standalone;

    public DropDownContainer(ComboBoxContainer dropDownControl)
    {
        this._helper = new NativeHook();
        this._dropDownControl = dropDownControl;
        base.Visible = false;
        base.FormBorderStyle = FormBorderStyle.None;
        base.AutoScaleMode = AutoScaleMode.None;
        base.ShowInTaskbar = false;
        // KeyPreview lets this form's OnKeyDown see keys before the focused content does.
        base.KeyPreview = true;
        base.TopMost = true;
        MinimumSize = new Size(1, 1);
        Text = nameof(DropDownContainer);
    }

    public DropDownContainer(ComboBoxContainer dropDownControl, Control content)
        : this(dropDownControl)
    {
        Content = content;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _dropDownControl = null;
        }
        base.Dispose(disposing);
    }

    protected override void OnClosed(EventArgs e)
    {
        // Detaches the content before the form finishes closing, so it does not stay among the
        // form's own child controls.
        if (Controls.Contains(_dropDownContent))
            Controls.Remove(_dropDownContent);
        base.OnClosed(e);
    }

    internal bool HasFlag(DropDownFlags flag)
    {
        // True only when every bit of flag is set.
        return (_flags & flag) == flag;
    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams createParams = base.CreateParams;
            // At design time the base creation parameters are returned unchanged.
            if (!DesignMode)
            {
                createParams.Style |= WS_CLIPSIBLINGS;
                if (!HasFlag(DropDownFlags.Attached))
                {
                    // Without the Attached flag the window is created as a child on Windows, and
                    // CreateHandle then reparents it to the desktop; elsewhere it is top-level.
                    createParams.Style |= (Win32.IsWindows ? WS_CHILD : 0) | Const.WS_CLIPCHILDREN;
                }
                if (!HasFlag(DropDownFlags.Standalone))
                {
                    createParams.Style |= Const.WS_SIZEBOX;
                }
                // WS_EX_TOOLWINDOW keeps the window off the taskbar and out of Alt+Tab;
                // CS_SAVEBITS asks Windows to save the screen image under it.
                createParams.ExStyle |= Const.WS_EX_TOOLWINDOW;
                if (TopMost)
                {
                    createParams.ExStyle |= Const.WS_EX_TOPMOST;
                }
                createParams.ClassStyle |= Const.CS_SAVEBITS;
            }
            return createParams;
        }
    }

    public Control Content
    {
        get
        {
            return _dropDownContent;
        }
        set
        {
            // Old content is unhooked as if its handle had been destroyed, which releases the
            // subclass. New content whose handle already exists is hooked at once, because
            // HandleCreated will not fire for it.
            if (_dropDownContent != null)
            {
                if (_dropDownContent.IsHandleCreated)
                {
                    OnDropDownContentHandleDestroyed(_dropDownContent, EventArgs.Empty);
                }
                _dropDownContent.HandleCreated -= OnDropDownContentHandleCreated;
                _dropDownContent.HandleDestroyed -= OnDropDownContentHandleDestroyed;
                _dropDownContent.SizeChanged -= OnDropDownContentSizeChanged;
                Controls.Remove(_dropDownContent);
            }
            _dropDownContent = value;
            if (_dropDownContent != null)
            {
                if (_dropDownContent.IsHandleCreated)
                {
                    OnDropDownContentHandleCreated(_dropDownContent, EventArgs.Empty);
                }
                _dropDownContent.HandleCreated += new EventHandler(OnDropDownContentHandleCreated);
                _dropDownContent.HandleDestroyed += new EventHandler(OnDropDownContentHandleDestroyed);
                _dropDownContent.SizeChanged += new EventHandler(OnDropDownContentSizeChanged);
                Controls.Add(_dropDownContent);
            }
        }
    }

    public override BindingContext BindingContext
    {
        get
        {
            if (_dropDownControl != null)
            {
                // Data-bound content uses the owner's binding context rather than one of its own.
                return _dropDownControl.BindingContext;
            }
            return base.BindingContext;
        }
    }

    internal bool IsInDesignMode
    {
        get
        {
            if (_dropDownControl != null)
            {
                return _dropDownControl.InDesignMode;
            }
            return DesignMode;
        }
    }


    #region Radius
    private void OnDropDownContentHandleDestroyed(object sender, EventArgs e)
    {
        _helper.Unsubclass();
    }

    private void OnDropDownContentHandleCreated(object sender, EventArgs e)
    {
        // Subclasses the content's new handle with this form as host;
        // OnDropDownContentHandleDestroyed undoes it.
        _helper.Subclass(((Control)sender).Handle, this);
    }

    private void OnDropDownContentSizeChanged(object sender, EventArgs e)
    {
        // The form takes on the content's size, and the regions are rebuilt to fit it.
        base.Size = _dropDownContent.Size;
        UpdateRegion();
    }

    /// <summary>
    /// Gets or sets the radius of the rounded corners of the DropDown. 
    /// </summary>
    public int CornerRadius
    {
        get
        {
            return _cornerRadius;
        }
        set
        {
            // Only a real change rebuilds the regions.
            if (_cornerRadius != value)
            {
                _cornerRadius = value;
                UpdateRegion();
            }
        }
    }

    private void UpdateRegion()
    {
        // Used to set a shape to make the drop-down rounded
        if (Region != null)
            Region.Dispose();
        // Both old regions are disposed and cleared first, so a radius of zero or less leaves the
        // form and the content rectangular.
        Region = null;

        if (_dropDownContent.Region != null)
            _dropDownContent.Region.Dispose();
        _dropDownContent.Region = null;

        // If rounding is disabled then return here and set no Region
        if (CornerRadius <= 0)
            return;

        // Create a rounded outline around the form
        C1.Framework.Corners radius = new C1.Framework.Corners(CornerRadius);
        using (System.Drawing.Drawing2D.GraphicsPath path1 = C1.Framework.DrawUtil.CreatePath(radius, false, this.ClientRectangle))
        {
            this.Region = new Region(path1);
        }

        // The content's rounded shape is one pixel inside the form's on every side. For example, a
        // 200×100 client area gives the content a 198×98 rectangle at (1,1), leaving a one-pixel
        // ring for the border OnPaint draws.
        Rectangle rDDC = this.ClientRectangle;
        rDDC.X += 1;
        rDDC.Y += 1;
        rDDC.Height -= 2;
        rDDC.Width -= 2;
        using (System.Drawing.Drawing2D.GraphicsPath path2 = C1.Framework.DrawUtil.CreatePath(radius, false, rDDC))
        {
            _dropDownContent.Region = new Region(path2);
        }
    }
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        // Draw a thin border around it
        if (CornerRadius <= 0)
            return;
        using (var brush = new SolidBrush(SystemColors.ActiveBorder))
        using (var path = C1.Framework.DrawUtil.CreateBorderPath((C1.Framework.Corners)CornerRadius, false, this.ClientRectangle, (C1.Framework.Thickness)1))
        {
            e.Graphics.FillPath(brush, path);
        }
    }
    #endregion Radius

    private void WmLButtonDown(ref Message m)
    {
        int x = Win32.GET_X_LPARAM(m.LParam);
        int y = Win32.GET_Y_LPARAM(m.LParam);
        Point pos = new Point(x, y);
        // A press outside the content's client rectangle first lets pending messages run through
        // DoEvents, then closes the drop-down.
        if (!(_dropDownContent.ClientRectangle.Contains(pos)))
        {
            Application.DoEvents();
            _dropDownControl.DroppedDown = false;
        }

    }

    private void WmLButtonUp(ref Message m)
    {
        int x = Win32.GET_X_LPARAM(m.LParam);
        int y = Win32.GET_Y_LPARAM(m.LParam);
        Point clickPos = new Point(x, y);

        // released over the owner control: keep the mouse captured by the content
        Point posInParent = _dropDownControl.PointToClient(this.PointToScreen(clickPos));
        if (_dropDownControl.ClientRectangle.Contains(posInParent))
        {
            CaptureContent(ref m);
            return;
        }

        // released inside the drop-down content
        if (_dropDownContent.ClientRectangle.Contains(clickPos))
        {
            return;
        }

        // Close the drop-down on all other clicks
        _dropDownControl.DroppedDown = false;
    }

    private void CaptureContent(ref Message m)
    {
        // For any style except a simple combo, the content takes mouse capture, so it keeps
        // getting mouse messages while the pointer is outside it; HandleMsg repeats this on every
        // mouse move.
        if (_dropDownControl.ComboStyle != ComboStyleEnum.SimpleCombo)
        {
            _dropDownContent.Capture = true;
        }
    }

    private void WmKeyDown(ref Message m)
    {
        // Combines the key code in wParam with the current modifier state; for example, Down
        // pressed while holding Shift becomes Keys.Down | Keys.Shift.
        Keys keyData = (Keys)(int)m.WParam | Control.ModifierKeys;
        _dropDownControl.HandleDropDownKey(new KeyEventArgs(keyData));
    }

    public virtual bool PrefilterMsg(ref Message m)
    {
        // Returns false for every message.
        return false;
    }
    #region Non DWM XP Code
    /// <summary>
    /// Processes the mouse and keyboard messages forwarded to the drop-down.
    /// </summary>
    /// <param name="m"></param>
    public void HandleMsg(ref Message m)
    {
        // After dispose the owner reference is null, so forwarded messages are ignored.
        if (_dropDownControl == null)
            return;

        switch (m.Msg)
        {
            case Const.WM_LBUTTONDOWN:
                WmLButtonDown(ref m);
                break;
            case Const.WM_LBUTTONUP:
                WmLButtonUp(ref m);
                break;
            case Const.WM_MOUSEMOVE:
                CaptureContent(ref m);
                break;
            case Const.WM_KEYDOWN:
                WmKeyDown(ref m);
                break;

        }
    }

    /// <summary>
    /// Displays the DropDown Container to contain the specified content.
    /// </summary>
    /// <param name="pos"></param>
    public void ShowAt(Point pos)
    {
        if (_dropDownContent != null)
        {
            // Only works when there is content, which is placed at the form's origin. The Manual
            // start position makes Location the point given.
            _dropDownContent.Location = Point.Empty;
            _dropDownContent.Visible = true;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = pos;
            this.TopMost = true;
            this.Show();
        }
    }

    /// <summary>
    /// Hides the DropDown Container if it is showing.
    /// </summary>
    public void HideDropDown()
    {
        if (_dropDownContent != null)
        {
            // Releases the content's mouse capture before hiding, so a hidden content no longer
            // receives mouse input.
            _dropDownContent.Capture = false;
            Hide();
        }
    }

    /// <summary>
    /// Overridden. Just calls through to HandleDropDownKey.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnKeyDown(KeyEventArgs e)
    {
        _dropDownControl?.HandleDropDownKey(e);
    }

    /// <summary>
    /// Reactivates the owning window.
    /// </summary>
    private void ReactivateOwner()
    {
        // Walks up through nested drop-downs: while the owner's form is itself a DropDownContainer
        // with an owner, it moves to that owner's form. The outermost form is then sent
        // WM_NCACTIVATE with wParam 1, which draws its frame as active.
        Form topOwner = _dropDownControl.FindForm();
        if (topOwner != null)
        {
            while (topOwner is DropDownContainer && ((DropDownContainer)topOwner)._dropDownControl != null)
            {
                topOwner = ((DropDownContainer)topOwner)._dropDownControl.FindForm();
            }
            Win32.SendMessage(topOwner.Handle, Const.WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
        }
    }

    protected override void CreateHandle()
    {
        base.CreateHandle();

        if (!DesignMode)
        {
            // Setting a null parent moves the window to the desktop. Attached drop-downs then pass
            // WM_SETFOCUS straight to the default window procedure, bypassing this class's
            // WndProc; otherwise the managed Parent is cleared to match.
            Win32.SetParent(Handle, IntPtr.Zero);
            if (HasFlag(DropDownFlags.Attached))
            {
                Message msg2 = Message.Create(Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
                DefWndProc(ref msg2);
            }
            else
            {
                Parent = null;
            }
        }
    }

    protected override void OnActivated(EventArgs e)
    {
        base.OnActivated(e);
        // Only an Attached drop-down keeps the owner's window looking active.
        if (HasFlag(DropDownFlags.Attached))
        {
            if (_dropDownControl != null)
            {
                ReactivateOwner();
            }
        }
    }

    protected override void OnDeactivate(EventArgs e)
    {
        // Losing activation closes the drop-down, unless the owner's isOpening flag is set.
        if (_dropDownControl != null && !_dropDownControl.isOpening)
            _dropDownControl.DroppedDown = false;
        base.OnDeactivate(e);
    }

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);
        // Hiding the form makes a ListBase.Frame content leave edit mode.
        if (!Visible && _dropDownContent is C1.Win.List.ListBase.Frame)
            ((C1.Win.List.ListBase.Frame)_dropDownContent).LeaveEditMode();
    }


    protected override void WndProc(ref Message m)
    {
        if (DesignMode)
        {
            base.WndProc(ref m);
            return;
        }

        switch (m.Msg)
        {
            case WM_CANCELMODE:
                // Hides the drop-down and still lets the base process the message.
                HideDropDown();
                break;
            case Const.WM_SYSCOMMAND:
                int param = m.WParam.ToInt32();
                // SC_CLOSE, as sent by Alt+F4, is passed to the owner's form instead of closing
                // this one. SC_KEYMENU is dropped. Both are marked handled and kept from the base.
                if (param == SC_CLOSE || param == SC_KEYMENU)
                {
                    if (param == SC_CLOSE)
                    {
                        Form topOwner = _dropDownControl?.FindForm();
                        if (topOwner != null)
                        {
                            Win32.SendMessage(topOwner.Handle, m.Msg, m.WParam, IntPtr.Zero);
                        }
                    }
                    m.Result = IntPtr.Zero;
                    return;
                }
                break;
        }
        base.WndProc(ref m);
        // Whatever the base returned for WM_MOUSEACTIVATE is replaced by a fixed result.
        if (m.Msg == Const.WM_MOUSEACTIVATE)
        {
            m.Result = (IntPtr)3;
        }
    }
    #endregion
}
