using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Util.Win;
using C1.Win.List.Localization;
using System.Windows.Forms.Design;
using C1.Framework;


namespace C1.Win.List
{
	/// <summary>
	/// A container intended to host user defined edit and dropdown controls
	/// coordinating their appearance and common operations.
	/// </summary>
	[ToolboxItem(false)]
	public class ComboBoxContainer : System.Windows.Forms.Control, IDropDownHost
	{
		#region Fields

		private Control editCtrl;
		private Control simpleLabel;
		internal DropDownContainer dropDownForm;

		private bool dropdownOpened;
		private ComboStyleEnum comboStyle;
		private int buttonWidth = SystemInformation.VerticalScrollBarWidth + 1;

		private bool autoSize = true;

		private BorderStyle borderStyle = BorderStyle.Fixed3D;
		private string toolTip = string.Empty;
		private FlatModeEnum flatStyle = FlatModeEnum.System;

		private int gapHeight = 2;
		private int dropDownHeight = 100;
		private int dropDownWidth;

		internal System.Drawing.Color customBorderColor = SystemColors.ControlDarkDark;
		internal Color normalBorderColor = SystemColors.ControlDarkDark;
		internal Color activeBorderColor = SystemColors.ControlDarkDark;
		private int contentHeight = 15;
		private Rectangle buttonRect = Rectangle.Empty;
		private Rectangle editRect = Rectangle.Empty;
		private Rectangle gapRect = Rectangle.Empty;

		private ButtonStateEnum buttonState;
		internal bool isOpening;
		internal ThemeRenderer themeRenderer;
		internal bool useCustomPaint;

		private bool ignoreFocus;
		private DropdownPositionEnum dropdownPosition;
		private bool readOnly;
		private bool doubleClickFired;
		private NativeHook nativeHook;
		private ToolTip toolTipControl = null;

		private bool createByWrapper;
		private readonly ColorSchemes colorSchemes = new ColorSchemes();
		private readonly ImageTintCache buttonImages = new ImageTintCache();

		private bool isMouseFirstEnter = true;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboBoxContainer"/> class.
		/// </summary>
		public ComboBoxContainer()
		{
			SetStyle(ControlStyles.StandardClick, true);
			SetStyle(ControlStyles.StandardDoubleClick, true);
			SetStyle(ControlStyles.UserMouse, true);
			SetStyle(ControlStyles.DoubleBuffer, true);

			this.nativeHook = new NativeHook();
			this.dropDownForm = new DropDownContainer(this);
			// The popup is moved again whenever it is resized, so its anchoring stays right.
			this.dropDownForm.Resize += new EventHandler(this.OnObjectResize);
			ThemeRenderer.EnsureRenderer(this, ref this.themeRenderer);
			this.SetRoundCorners();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboBoxContainer"/> class.
		/// </summary>
		/// <param name="contentCtrl">The edit control.</param>
		/// <param name="dropDownCtrl">The drop-down control.</param>
		public ComboBoxContainer(Control contentCtrl, Control dropDownCtrl) : this()
		{
			this.ContentControl = contentCtrl;
			this.DropDownControl = dropDownCtrl;
		}

		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="ComboBoxContainer"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{

			// Managed-only resources are released when disposing, and only once.
			if (disposing && !base.IsDisposed)
			{
				if (this.toolTipControl != null)
				{
					this.toolTipControl.Dispose();
					this.toolTipControl = null;
				}

				ButtonImages.Dispose();
			}

			// Exceptions during teardown are swallowed, so the native hook and theme renderer
			// below are still released.
			try
			{
				if (this.dropDownForm != null)
				{
					// The popup form is unhooked and its content disposed before it closes,
					// because the form outlives this control.
					this.dropDownForm.Resize -= new EventHandler(this.OnObjectResize);
					if (this.dropDownForm.Content != null)
					{
						this.dropDownForm.Content.Dispose();
						this.dropDownForm.Content = null;
					}
					this.dropDownForm.Close();
				}
				this.Controls.Clear();
				base.Dispose(disposing);
			}
			catch
			{
			}
			this.nativeHook.Dispose();

			if (themeRenderer != null)
			{
				this.themeRenderer.ReleaseRenderer();
			}
		}
		#endregion

		#region Message filtering and processing

		/// <summary>
		/// Do not use. Obsolete.
		/// Filters out a message before it is dispatched.
		/// </summary>
		/// <param name="m">The message to be dispatched. You cannot modify this message.</param>
		/// <returns>
		///     true to filter the message and stop it from being dispatched; 
		///     false to allow the message to continue to the next filter or control.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool PrefilterMsg(ref System.Windows.Forms.Message m)
		{
			switch (m.Msg)
			{
				case 0x0100:  // WM_KEYDOWN
				case 0x0101:  // WM_KEYUP
				case 0x0102:  // WM_CHAR
				case 0x0104:  // WM_SYSKEYDOWN
				case 0x0105:  // WM_SYSKEYUP
				case 0x0106:  // WM_SYSCHAR
					if (PreProcessMessage(ref m))
						return true;
					else
						break;
				// WM_IME_CHAR returns straight away, without falling through to the key cases.
				case 0x0286:
					return PreProcessMessage(ref m);
			}
			return false;
		}

		/// <summary>
		/// Gets whether the mouse wheel is processed by the control.
		/// </summary>
		protected internal bool allowMouseWheel
		{
			get
			{
				// Wheel with Shift or Ctrl is not handled unless the popup is open.
				return (Control.ModifierKeys & (Keys.Shift | Keys.Control)) == 0 || this.dropdownOpened;
			}
		}

		/// <summary>
		/// Do not use. Obsolete.
		/// Specifies whether the control is processing events or dropped by a mouse event.
		/// </summary>
		/// <param name="m">The message being processed.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void HandleMsg(ref System.Windows.Forms.Message m)
		{
			switch (m.Msg)
			{
				case 0x0201:		// WM_LBUTTONDOWN
					PerformEditMouseEvent(ref m, MouseButtons.Left, 1);
					break;
				case 0x0204:		// WM_RBUTTONDOWN
					PerformEditMouseEvent(ref m, MouseButtons.Right, 1);
					break;
				case 0x0207:		// WM_MBUTTONDOWN
					PerformEditMouseEvent(ref m, MouseButtons.Middle, 1);
					break;
				// A double-click message carries no preceding down, so a single-click down is sent
				// first, then the double click.
				case 0x0203:		// WM_LBUTTONDBLCLK
					PerformEditMouseEvent(ref m, MouseButtons.Left, 1);
					PerformEditMouseEvent(ref m, MouseButtons.Left, 2);
					break;
				case 0x0206:		// WM_RBUTTONDBLCLK
					PerformEditMouseEvent(ref m, MouseButtons.Right, 1);
					PerformEditMouseEvent(ref m, MouseButtons.Right, 2);
					break;
				case 0x0209:		// WM_MBUTTONDBLCLK
					PerformEditMouseEvent(ref m, MouseButtons.Middle, 1);
					PerformEditMouseEvent(ref m, MouseButtons.Middle, 2);
					break;
				case 0x0202:		// WM_LBUTTONUP
					PerformEditUpMouseEvent(ref m, MouseButtons.Left);
					break;
				case 0x0205:		// WM_RBUTTONUP
					PerformEditUpMouseEvent(ref m, MouseButtons.Right);
					break;
				case 0x0208:		// WM_MBUTTONUP
					PerformEditUpMouseEvent(ref m, MouseButtons.Middle);
					break;
				case 0x0200:		// WM_MOUSEMOVE
					PerformEditMoveMouseEvent(ref m);
					break;
				case 0x02A1:     // WM_MOUSEHOVER
					PerformHoverMouseEvent(ref m);
					break;
				case 0x020A:		// WM_MOUSEWHEEL
					if (!allowMouseWheel) break;
					PerformEditWheelMouseEvent(ref m);
					break;
				case 0x0007:		// WM_SETFOCUS 
					PerformEditSetFocusEvent(ref m);
					break;
				case 0x0008:		// WM_KILLFOCUS 
					PerformEditKillFocusEvent(ref m);
					break;
				case 0x02A3:  // WM_MOUSELEAVE
					ResetContentBackColor();
					break;
				default:
					break;
			}
		}
		#endregion

		#region Public Properties

		internal ColorSchemes ColorSchemes
		{
			get { return colorSchemes; }
		}

		internal ImageTintCache ButtonImages
		{
			get { return buttonImages; }
		}

		/// <summary>
		/// For internal use only.
		/// Gets or sets a value indicating whether the text in the control can be changed or not.
		/// </summary>
		[C1Description("ComboBoxContainer.ReadOnly", "Controls whether the text in the control can be changed or not.")]
		public bool ReadOnly
		{
			get { return readOnly; }
			set
			{
				if (value != this.readOnly)
				{
					this.readOnly = value;
					// Making the control read-only closes an open popup, since no value can be
					// picked from it.
					if (this.readOnly && DroppedDown)
					{
						DroppedDown = false;
					}
					Refresh();
				}
			}
		}

		/// <summary>
		/// For internal use only. Do not use.
		/// </summary>
		protected override Size DefaultSize
		{
			get { return new Size(121, 21); }
		}

		internal virtual void ConfigureContentControl(Control control) { }

		/// <summary>
		/// For internal use only.
		/// Gets or sets the edit control for this <see cref="ComboBoxContainer"/>.
		/// </summary>
		internal Control ContentControl
		{
			get { return editCtrl; }
			set
			{
				// Detaches the old edit, running its handle-destroyed path first so the native
				// hook is released before the new edit is hooked.
				if (editCtrl != null)
				{
					this.SuspendLayout();
					if (editCtrl.IsHandleCreated)
						this.OnEditHandleDestroyed(editCtrl, EventArgs.Empty);
					editCtrl.HandleCreated -= new EventHandler(this.OnEditHandleCreated);
					editCtrl.HandleDestroyed -= new EventHandler(this.OnEditHandleDestroyed);
					this.Controls.Remove(editCtrl);
					this.ResumeLayout(false);
				}
				this.editCtrl = value;

				if (editCtrl != null)
				{
					// An edit whose handle already exists is hooked right away, because
					// HandleCreated will not fire for it again.
					if (editCtrl.IsHandleCreated)
						this.OnEditHandleCreated(editCtrl, EventArgs.Empty);
					editCtrl.HandleCreated += new EventHandler(this.OnEditHandleCreated);
					editCtrl.HandleDestroyed += new EventHandler(this.OnEditHandleDestroyed);
					// The edit never takes tab stops, so tabbing lands on the container and
					// ProcessDialogKey deals with it.
					editCtrl.TabStop = false;
					this.Controls.Add(editCtrl);
					ConfigureContentControl(editCtrl);//For Child class 
				}
				SetToolTip();
			}
		}


		private void OnSimpleLabelMouseDown(object sender, MouseEventArgs e)
		{
			// In the designer, clicks on the list are passed on as WM_LBUTTONDOWN in this
			// control's client coordinates, so the designer can select the combo.
			if (base.DesignMode)
			{
				Point q = new Point(e.X, e.Y);
				q = simpleLabel.PointToScreen(q);
				q = this.PointToClient(q);
				nint lParam = C1.Util.Win.Win32.IntPtrFromPoint(q);
				C1.Util.Win.Win32.SendMessage(this.Handle, (int)Win32.WM.LBUTTONDOWN, IntPtr.Zero, lParam);
				return;
			}
			if (ComboStyle != ComboStyleEnum.DropdownList)
			{
				if (editCtrl != null)
					editCtrl.Focus();
			}
			else
			{
				this.Focus();
			}
		}

		private void OnSimpleLabelClick(object sender, EventArgs e)
		{
			OnClick(e);
		}




		internal virtual void PrepareDropDownControl(Control control) { }
		/// <summary>
		/// For internal use only.
		/// Gets or sets the drop-down control.
		/// </summary>
		internal Control DropDownControl
		{
			// The SimpleCombo list takes precedence over the popup content.
			get
			{
				if (this.simpleLabel != null)
					return this.simpleLabel;
				if (this.dropDownForm != null)
					return this.dropDownForm.Content;
				return null;
			}
			set
			{
				if (value != null)
					PrepareDropDownControl(value);
				// In SimpleCombo the control is a permanent child shown under the edit; in the
				// other styles it becomes the popup content.
				if (ComboStyle == ComboStyleEnum.SimpleCombo)
				{
					if (simpleLabel != null)
					{
						this.SuspendLayout();
						simpleLabel.MouseDown -= new MouseEventHandler(this.OnSimpleLabelMouseDown);
						simpleLabel.Click -= new System.EventHandler(this.OnSimpleLabelClick);
						this.Controls.Remove(simpleLabel);
						this.ResumeLayout(false);
					}
					simpleLabel = value;
					if (simpleLabel != null)
					{
						simpleLabel.MouseDown += new MouseEventHandler(this.OnSimpleLabelMouseDown);
						simpleLabel.Click += new System.EventHandler(this.OnSimpleLabelClick);
						this.Controls.Add(simpleLabel);
					}
				}
				else
				{
					simpleLabel = null;
					if (this.dropDownForm != null)
					{
						dropDownForm.Content = value;
						this.dropDownForm.Site = Site;
					}
				}
			}
		}
		#endregion

		#region Public APIs

		/// <summary>
		/// Gets or sets a value indicating whether the height of the combobox is resized automatically.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("ComboBoxContainer.AutoSize", "Determines whether or not the combo height can be resized.")]
		[DefaultValue(true)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public override bool AutoSize
		{
			get { return autoSize; }
			set
			{
				if (value != autoSize)
				{
					autoSize = value;
					UpdateHeight();
				}
			}
		}


		/// <summary>
		/// For internal use only.
		/// Gets or sets a value indicating whether the control is rendered from right to left.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ComboBoxContainer.RightToLeft", "When True, applies right to left text functionality.")]
		public override System.Windows.Forms.RightToLeft RightToLeft
		{
			get { return base.RightToLeft; }
			set
			{
				base.RightToLeft = value;
				Control dd = DropDownControl;
				if (editCtrl != null)
					editCtrl.RightToLeft = value;

				if (dd != null)
					dd.RightToLeft = value;

				PerformLayout();
			}
		}

		/// <summary>
		/// Gets or sets the border style for the control.
		/// </summary>
		[DefaultValue(BorderStyle.Fixed3D)]
		[C1Category("Appearance")]
		[C1Description("ComboBoxContainer.BorderStyle", "Returns or sets the border style for the control.")]
		public BorderStyle BorderStyle
		{
			get { return borderStyle; }
			set
			{
				if (value != borderStyle)
				{
					borderStyle = value;
					OnBorderStyleChanged(EventArgs.Empty);
					if (autoSize)
						this.UpdateHeight();
					else
					{
						SetBoundsCore(this.Bounds.X, this.Bounds.Y,
							this.Bounds.Width, this.Bounds.Height, BoundsSpecified.Height);
						this.PerformLayout();
					}
				}
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets the width in pixels of the combo button.
		/// </summary>
		[C1Description("ComboBoxContainer.ButtonWidth", "Gets the width for the combo button.")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ButtonWidth
		{
			get
			{
				return buttonWidth;
			}
			set
			{
				// Widths below 4 are silently ignored.
				if (value < 4)
					return;
				if (value != buttonWidth)
				{
					buttonWidth = value;
					OnLayout(new LayoutEventArgs(null, ""));
				}
			}
		}

		/// <summary>
		/// Gets or sets the combo style.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("ComboBoxContainer.ComboStyle", "Returns or sets a value indicating the display type and behavior of the control.")]
		[DefaultValue(ComboStyleEnum.DropdownCombo)]
		public ComboStyleEnum ComboStyle
		{
			get { return comboStyle; }
			set
			{
				if (value != comboStyle)
				{
					try
					{
						Control oldDropCtrl = DropDownControl;
						ComboStyleEnum oldComboStyle = comboStyle;

						// If any is simplecombo, set the drops to null
						if (value == ComboStyleEnum.SimpleCombo || oldComboStyle == ComboStyleEnum.SimpleCombo)
							DropDownControl = null;

						comboStyle = value;

						// If any is simplecombo, set the drops to old
						if (value == ComboStyleEnum.SimpleCombo || oldComboStyle == ComboStyleEnum.SimpleCombo)
						{
							this.SuspendLayout();
							DropDownControl = oldDropCtrl;
							this.ResumeLayout(false);
							UpdateHeight();
						}

						// Entering or leaving DropdownList reconfigures the edit, since that style
						// does not allow typed input.
						if (value == ComboStyleEnum.DropdownList || oldComboStyle == ComboStyleEnum.DropdownList)
						{
							ConfigureContentControl(editCtrl);
						}

						(this.editCtrl as EditorCtrl).VerticalAlign = this.GetVerticalAlign();
						OnComboBoxStyleChanged(EventArgs.Empty);
					}
					catch { }
				}
			}
		}

		/// <summary>
		/// For internal use only.
		/// Gets or sets the shortcut menu associated with this control.
		/// </summary>
		[C1Description("ComboBoxContainer.ContextMenuStrip", "Gets or sets the ContextMenuStrip associated with this control.")]
		public override System.Windows.Forms.ContextMenuStrip ContextMenuStrip
		{
			get
			{
				// The menu is kept on both the edit and the container, so a right click on either
				// shows it.
				if (editCtrl != null)
					return editCtrl.ContextMenuStrip;
				return base.ContextMenuStrip;
			}
			set
			{
				if (editCtrl != null)
				{
					editCtrl.ContextMenuStrip = value;
				}
				base.ContextMenuStrip = value;
			}
		}

		/// <summary>
		/// For internal use only.
		/// Gets or sets whether the dropdown container control is visible.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(false)]
		[C1Category("Display")]
		[C1Description("ComboBoxContainer.DroppedDown", "Returns or sets whether the drop-down window is visible.")]
		public bool DroppedDown
		{
			get
			{
				return this.dropdownOpened;
			}
			set
			{
				if (value != this.dropdownOpened)
				{
					// SimpleCombo has no popup, so only the flag changes and no Open or Close
					// event is raised.
					if (ComboStyle == ComboStyleEnum.SimpleCombo)
					{
						dropdownOpened = value;
						return;
					}

					if (value)
					{
						PerformDropDown();
					}
					else
						PerformCloseUp();
				}
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		public override bool Focused
		{
			// Counts as focused when focus is in this control, its edit, or the popup.
			get { return ContainsFocus; }
		}

		/// <summary>
		/// For internal use only.
		/// Gets or sets option to flat the comobox control.
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(FlatModeEnum.Standard)]
		[C1Description("ComboBoxContainer.FlatStyle", "Controls the 3D look of the combo box.")]
		public FlatModeEnum FlatStyle
		{
			get { return flatStyle; }
			set
			{
				if (value != flatStyle)
				{
					flatStyle = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// For internal use only.
		/// Gets or sets the length in pixels between the edit portion and the dropdown portion of the combo box.
		/// </summary>
		[DefaultValue(2)]
		[C1Category("Display")]
		[C1Description("ComboBoxContainer.GapHeight", "Returns or sets the length between the edit portion and the dropdown portion of the combo box.")]
		public int GapHeight
		{
			get { return gapHeight; }
			set
			{
				// Negative gaps are rejected.
				if (value < 0)
					throw new ArgumentNullException();

				if (value != gapHeight)
				{
					gapHeight = value;
					this.PerformLayout();
				}
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		public new bool ContainsFocus
		{
			get
			{
				if (base.ContainsFocus)
					return true;
				// The popup is a separate form, so focus inside it has to be checked on its own.
				if (dropDownForm != null && dropDownForm.ContainsFocus)
					return true;
				return false;
			}
		}
		#endregion

		#region Public Virtual APIs

		/// <summary>
		/// Gets or sets the user-defined height contained in the combo box component.
		/// </summary>
		public virtual int ContentHeight
		{
			get
			{
				// In autosize mode this getter overwrites the stored value with the edit font
				// height plus 2, so a value written while autosize was on is replaced on the next
				// read.
				if (autoSize && editCtrl != null)
					contentHeight = editCtrl.Font.Height + 2;
				return contentHeight;
			}
			set
			{
				// Writes are ignored in autosize mode except in SimpleCombo, where the height of
				// the edit part can still be set by hand.
				if (AutoSize && ComboStyle != ComboStyleEnum.SimpleCombo)
					return;
				if (value != contentHeight)
				{
					contentHeight = value;
					UpdateHeight();
				}
			}
		}
		/// <summary>
		/// Determines whether the <see cref="ContentHeight" /> property should be persisted.
		/// </summary>
		/// <returns><b>True</b> if <see cref="ContentHeight" /> has to be serialized; <b>False</b> otherwise.</returns>
		protected virtual bool ShouldSerializeContentHeight()
		{
			bool result = true;
			// Persist only when the height differs from the font-based default, the same value
			// that ResetContentHeight restores.
			if (editCtrl != null && editCtrl.Font != null)
				result = !(this.contentHeight == editCtrl.Font.Height + 2);
			return result;
		}

		/// <summary>
		/// Resets <see cref="ContentHeight" /> to its default value.
		/// </summary>
		protected virtual void ResetContentHeight()
		{
			if (editCtrl != null && editCtrl.Font != null)
				contentHeight = editCtrl.Font.Height + 2;
		}

		#endregion

		#region Public Virtual Dropdown Properties

		/// <summary>
		/// Gets the dropdown height.
		/// </summary>
		[DefaultValue(100)]
		[C1Category("Display")]
		[C1Description("ComboBoxContainer.Display", "Returns or sets the height of the dropped down.")]
		public virtual int DropDownHeight
		{
			get
			{
				return dropDownHeight;
			}
		}

		/// <summary>
		/// Gets or sets the dropdown width.
		/// </summary>
		[DefaultValue(0)]
		[C1Category("Display")]
		[C1Description("ComboBoxContainer.Display", "Returns or sets the width of the dropped down.")]
		public virtual int DropDownWidth
		{
			get
			{
				return dropDownWidth;
			}
			set
			{
				if (value != dropDownWidth)
				{
					dropDownWidth = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the dropdown position.
		/// </summary>
		[DefaultValue(DropdownPositionEnum.DefaultPosition)]
		[C1Description("ComboBoxContainer.DropdownPosition", "Returns or sets the dropdown position.")]
		[C1Category("Display")]
		public DropdownPositionEnum DropdownPosition
		{
			get { return dropdownPosition; }
			set
			{
				// Undefined enum values are rejected before they are stored.
				if (!Enum.IsDefined(typeof(DropdownPositionEnum), value))
					throw new System.ComponentModel.InvalidEnumArgumentException("value", (int)value, typeof(DropdownPositionEnum));

				if (value != dropdownPosition)
				{
					dropdownPosition = value;
					OnDropContainerPositionChanged();
				}
			}
		}

		private void SetToolTip()
		{
			if (DesignMode)
				return;

			if (string.IsNullOrEmpty(ToolTip))
			{
				if (this.toolTipControl != null)
					this.toolTipControl.RemoveAll();
				return;
			}

			if (this.toolTipControl == null)
				this.toolTipControl = new ToolTip();

			if (this.editCtrl != null)
				this.toolTipControl.SetToolTip(editCtrl, ToolTip);
			this.toolTipControl.SetToolTip(this, ToolTip);
		}
		/// <summary>
		/// Gets or sets the tooltip text.
		/// </summary>
		[DefaultValue("")]
		[C1Description("ComboBoxContainer.ToolTip", "Gets or sets the tooltip text.")]
		[C1Category("Behavior")]
		public string ToolTip
		{
			get { return toolTip; }
			set
			{
				if (toolTip != value)
				{
					toolTip = value;
					SetToolTip();
				}
			}
		}

		private int corners;

		/// <summary>
		/// Gets or sets the corners of the control.
		/// </summary>
		[DefaultValue(0)]
		[C1Category("Appearance")]
		[C1Description("ComboBoxContainer.Corners", "The radii of the control corners.")]
		public int Corners
		{
			get { return this.corners; }
			set
			{
				int corners = value;

				// Corner radius is clamped to 0 to 5.
				if (corners > 5)
					corners = 5;

				if (corners < 0)
					corners = 0;

				if (this.corners != corners)
				{
					this.corners = corners;
					SetRoundCorners();
					base.Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets or sets the corners of the form drop control.
		/// </summary>
		[DefaultValue(0)]
		[C1Category("Appearance")]
		[C1Description("ComboBoxContainer.DropDownCorners", "The radii of the drop down form corners.")]
		public int DropDownCorners
		{
			get { return this.dropDownForm.CornerRadius; }
			set { this.dropDownForm.CornerRadius = value; }
		}
		#endregion

		#region Internal Properties and Methods

		/// <summary>
		/// Previews a keyboard message; the control does not process it here.
		/// </summary>
		/// <param name="m">The message.</param>
		protected override bool ProcessKeyPreview(ref System.Windows.Forms.Message m)
		{
			return false;
		}

		/// <summary>
		/// For internal use only.
		/// Filters out a message before it is dispatched.
		/// </summary>
		/// <param name="m">The message to be dispatched. You cannot modify this message.</param>
		/// <returns>
		///     true to filter the message and stop it from being dispatched; 
		///     false to allow the message to continue to the next filter or control.
		/// </returns>
		public override bool PreProcessMessage(ref System.Windows.Forms.Message m)
		{
			switch (m.Msg)
			{
				case 0x0100:	// WM_KEYDOWN
				case 0x0104:	// WM_SYSKEYDOWN		
					{
						// Builds KeyData from the raw virtual key and the modifiers currently
						// held, since the message itself carries no modifier bits.
						KeyEventArgs ke = new KeyEventArgs((Keys)(int)m.WParam | Control.ModifierKeys);
						Keys k = ((Keys)(int)m.WParam | Control.ModifierKeys);

						// In editable styles input keys, including Enter and Escape, go to this
						// control first and then update the popup state. A nonzero m.Result means
						// the key was already handled.
						if (ComboStyle != ComboStyleEnum.DropdownList && m.Result == IntPtr.Zero)
						{
							bool isInput;
							switch (k & Keys.KeyCode)
							{
								case Keys.Enter:
								case Keys.Escape:
									isInput = true;
									break;
								default:
									isInput = IsInputKey(k);
									break;
							}
							if (isInput)
							{
								bool rt = ProcessKeyMessage(ref m);
								HandleDropDownKey(ke);
								return rt;
							}
						}
						HandleDropDownKey(ke);
					}
					return base.PreProcessMessage(ref m);

				case 0x0101:	// WM_KEYUP
				case 0x0105:	// WM_SYSKEYUP
					if (m.Result != IntPtr.Zero)
						return base.PreProcessMessage(ref m);
					return ProcessKeyMessage(ref m);

				case 0x0102:	// WM_CHAR
				case 0x0106:	// WM_SYSCHAR
				case 0x0286:	// WM_IME_CHAR
					char charCode = (char)m.WParam;
					// An Escape that has just closed the popup (createByWrapper) is swallowed, so
					// the same press does not also reach the edit or the form.
					if (charCode == (char)Keys.Escape && this.createByWrapper)
						return true;

					// In DropdownList characters never go to the edit, because there is no typing.
					if (ComboStyle == ComboStyleEnum.DropdownList || !IsInputChar(charCode) || m.Result != IntPtr.Zero)
						return base.PreProcessMessage(ref m);
					return ProcessKeyMessage(ref m);

				default:
					return base.PreProcessMessage(ref m);
			}
		}

		/// <summary>
		/// Sets the round corners.
		/// </summary>
		private void SetRoundCorners()
		{
			// The old region is disposed before a new one replaces it, and square corners use no
			// region at all.
			base.Region?.Dispose();
			base.Region = null;

			if (Corners == 0)
				return;

			Rectangle r = base.ClientRectangle;
			using (System.Drawing.Drawing2D.GraphicsPath gp = C1.Framework.DrawUtil.CreatePath((C1.Framework.Corners)Corners, false, r))
			{
				base.Region = new Region(gp);
			}
		}

		/// <summary>
		/// For internal use only.
		/// Raises the <see cref="Control.SizeChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing the event data.</param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			// The region is rebuilt on every resize because it follows the client rect.
			SetRoundCorners();
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the user opens the list portion of the control by clicking 
		/// the drop-down button or by pressing the ALT + DOWN ARROW key while the control is closed.
		/// </summary>
		[C1Description("ComboBoxContainer.Open", "Fires when the user opens the list portion of the control by clicking the dropdown button or by pressing ALT + DOWN ARROW while the control is closed.")]
		public event OpenEventHandler Open;
		/// <summary>
		/// Occurs before the list is dropped down.
		/// </summary>
		[C1Description("ComboBoxContainer.BeforeOpen", "Fires before the list is dropped down.")]
		public event System.ComponentModel.CancelEventHandler BeforeOpen;
		/// <summary>
		/// Occurs when the user closes the list portion of the control by clicking 
		/// the drop-down button or by pressing ALT + Down Arrow while the control is open.
		/// </summary>
		[C1Description("ComboBoxContainer.Close", "Fires when the user closes the list portion of the control by clicking the dropdown button or by pressing ALT + Down Arrow while the control is open.")]
		public event CloseEventHandler Close;

		/// <summary>
		/// Occurs when the user changes the ComboStyle property.
		/// </summary>
		[C1Description("ComboBoxContainer.ComboStyleChanged", "Fires when the user changes the ComboStyle property.")]
		public event System.EventHandler ComboStyleChanged;

		/// <summary>
		/// Occurs when BorderStyle property is changed.
		/// </summary>
		[C1Description("ComboBoxContainer.BorderStyleChanged", "Fires when BorderStyle property is changed.")]
		public event System.EventHandler BorderStyleChanged;

		/// <summary>
		/// Raises the <see cref="Open"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing the event data.</param>
		protected virtual void OnOpen(EventArgs e)
		{
			if (Open != null)
				Open(this, e);
		}
		/// <summary>
		/// Raises the <see cref="BeforeOpen"/> event.
		/// </summary>
		/// <param name="e">An <see cref="System.ComponentModel.CancelEventArgs"/> containing the event data.</param>
		protected virtual void OnBeforeOpen(System.ComponentModel.CancelEventArgs e)
		{
			if (BeforeOpen != null)
				BeforeOpen(this, e);
		}

		/// <summary>
		/// Raises the <see cref="Close"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing the event data.</param>
		protected virtual void OnClose(EventArgs e)
		{
			if (Close != null)
				Close(this, e);
		}

		/// <summary>
		/// Raises the <see cref="BorderStyleChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing the event data.</param>
		protected virtual void OnBorderStyleChanged(EventArgs e)
		{
			if (BorderStyleChanged != null)
				BorderStyleChanged(this, e);
		}

		/// <summary>
		/// Raises the <see cref="ComboStyleChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing the event data.</param>
		protected virtual void OnComboBoxStyleChanged(EventArgs e)
		{
			if (ComboStyleChanged != null)
				ComboStyleChanged(this, e);
		}


		#endregion

		#region Event Trappers

		/// <summary>
		/// Raises the <see cref="Control.HandleCreated"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing the event data.</param>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			UpdateHeight();
		}

		/// <summary>
		/// Raises the <see cref="Control.Layout"/> event.
		/// </summary>
		/// <param name="levent">A <see cref="LayoutEventArgs"/> containing the event data.</param>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

			this.SuspendLayout();

			// When the edit control itself was resized, its new height becomes ContentHeight; that
			// setter may call UpdateHeight, and this runs inside SuspendLayout.
			if (editCtrl != null && levent.AffectedControl == editCtrl && levent.AffectedProperty == "Size")
			{
				ContentHeight = editCtrl.Height;
			}

			CalculateRects();

			if (editCtrl != null)
			{
				editCtrl.Bounds = editRect;
			}

			if (ComboStyle == ComboStyleEnum.SimpleCombo && simpleLabel != null)
			{
				Rectangle r = editRect;
				// The list sits below the edit and the gap, fills the inner width and takes the
				// rest of the inner height. Example: height 120, Fixed3D, edit 15, gap 2 gives 120
				// - 6 - 15 - 2 = 97.
				r.Offset(0, editRect.Height + gapHeight);
				r.Width = Width - borderThickness * 2;
				r.Height = Height - borderThickness * 2 - editRect.Height - gapHeight;
				simpleLabel.Bounds = r;
				simpleLabel.Show();
			}

			// Refresh paints at once, so the border and button match the new rects before layout
			// resumes.
			this.Refresh();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// For internal use only.
		/// Processes a dialog key.
		/// </summary>
		/// <param name="keyData">One of the <see cref="Keys"/> values that represents the key to process.</param>
		/// <returns>
		/// true if the key was processed by the control; otherwise, false.
		/// </returns>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			// to ignore focus events
			this.ignoreFocus = true;

			// if key is Shift+Tab and the edit is visible, process it once more to step over the edit
			if (keyData == (Keys.Shift | Keys.Tab) && editCtrl != null && editCtrl.Visible == true)
			{
				base.ProcessDialogKey(keyData);
			}

			bool retVal = base.ProcessDialogKey(keyData);
			this.ignoreFocus = false;
			return retVal;
		}
		/// <summary>
		/// For internal use only.
		/// Checks if the specified key is an input key.
		/// </summary>
		/// <param name="keyData">One of the <see cref="Keys"/> values.</param>
		/// <returns>
		///     true if the specified key is a regular input key; otherwise, false.
		/// </returns>
		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Tab:
					// Tab counts as input in the editable styles; in DropdownList it is left for
					// dialog navigation.
					return ComboStyle != ComboStyleEnum.DropdownList;
				case Keys.Enter:
				case Keys.Escape:
					return ComboStyle == ComboStyleEnum.DropdownList && this.createByWrapper;
				default:
					return true;
			}
		}

		/// <summary>
		/// For internal use only.
		/// Checks if the specified key is an input char.
		/// </summary>
		/// <param name="charCode">The character to test.</param>
		/// <returns>
		///     true if the specified character is a regular input character; otherwise, false.
		/// </returns>
		protected override bool IsInputChar(char charCode)
		{
			// While the popup is open, Escape is not an input char, so the close path handles it.
			if (charCode == (char)Keys.Escape && DroppedDown)
				return false;
			return true;
		}

		/// <summary>
		/// For internal use only.
		/// Raises the <see cref="Control.KeyDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			this.HandleDropDownKey(e);
		}

		internal void HandleDropDownKey(KeyEventArgs e)
		{
			// createByWrapper records only the latest key: it is true only when this key closed
			// the popup.
			createByWrapper = false;
			if (ComboStyle == ComboStyleEnum.SimpleCombo || !this.dropdownOpened || e.Handled)
				return;

			bool hide = false;
			// Keeps only the key code part, e.g. Shift+Tab still counts as Tab.
			int k = (int)e.KeyData & 0xFFFF;

			if (k == (int)Keys.Tab)
				hide = true;

			if (k == (int)Keys.Escape)
				hide = true;

			createByWrapper = hide;
			// Any other key while open leaves the popup open; DroppedDown = true is then a no-op.
			DroppedDown = !hide;
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseEnter"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing the event data.</param>
		protected override void OnMouseEnter(EventArgs e)
		{
			// Enter is raised once per real entry; moving from the container onto the edit child
			// must not raise it again.
			if (IsInButtonRect())
			{
				ButtonStateEnum state = ButtonState;
				state |= ButtonStateEnum.Hover;
				ButtonState = state;
			}

			// OnMouseEnter should be fired once.
			if (isMouseFirstEnter)
			{
				isMouseFirstEnter = false;
				base.OnMouseEnter(e);
			}

			ResetContentBackColor();
		}

		internal virtual void ResetContentBackColor()
		{
			if (editCtrl == null)
				return;

			editCtrl.BackColor = SystemColors.Window;
			base.Invalidate();
		}

		internal Color GetWindowColor()
		{
			return SystemColors.Window;
		}

		internal Color GetWindowTextColor()
		{
			return SystemColors.WindowText;
		}

		internal Color GetBorderColor()
		{
			if (this.useCustomPaint)
			{
				// Custom paint uses its own colour; otherwise the theme colour if themed, else the
				// system dark edge.
				return this.customBorderColor;
			}
			else
				if (UseVisualStyles && ThemeRenderer.IsThemeActive)
				return this.themeRenderer.GetTextBoxColor(ColorProperty.BorderColor);
			else
				return SystemColors.ControlDarkDark;
		}

		/// <summary>
		/// Gets the vertical alignment of the content control.
		/// </summary>
		internal VerticalAlignEnum GetVerticalAlign()
		{
			// DropdownList centres its text vertically; editable styles align to the top.
			return ComboStyle == ComboStyleEnum.DropdownList ? VerticalAlignEnum.Middle
				: VerticalAlignEnum.Top;
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseLeave"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> containing the event data.</param>
		protected override void OnMouseLeave(EventArgs e)
		{
			ButtonStateEnum state = ButtonState;
			state &= ~ButtonStateEnum.Hover;
			ButtonState = state;
			Point formCursorPosition = System.Windows.Forms.Control.MousePosition;
			formCursorPosition = base.PointToClient(formCursorPosition);
			// Leave is raised only when the cursor has really left the client area, not when it
			// crosses onto the edit child.
			if (!base.ClientRectangle.Contains(formCursorPosition))
			{
				this.isMouseFirstEnter = true;
				base.OnMouseLeave(e);
			}

			ResetContentBackColor();
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (ComboStyle == ComboStyleEnum.SimpleCombo ||
				!base.Enabled || ReadOnly)
				return;

			if (this.isByScrollBar())
				return;

			if ((e.Button & MouseButtons.Left) != 0)
			{
				Rectangle buttonFocusRect = this.buttonRect;

				// Without a visible edit, the whole edit and button area opens the popup on click.
				if (editCtrl == null || !editCtrl.Visible)
					buttonFocusRect = new Rectangle(Math.Min(this.editRect.Left, this.buttonRect.Left), this.editRect.Top, this.editRect.Width + this.buttonRect.Width, this.editRect.Height);

				// A click anywhere while open closes the popup, and the click is used up by
				// closing.
				if (!buttonFocusRect.Contains(e.X, e.Y) || DroppedDown)
				{
					if (DroppedDown)
					{
						DroppedDown = false;
						return;
					}
				}
				else
				{
					if (this.buttonRect.Contains(e.X, e.Y))
						this.ButtonState = ButtonStateEnum.Pushed | ButtonStateEnum.Hover;
					// Capture is taken while opening, so a drag onto the popup can be passed over
					// in OnMouseMove.
					base.Capture = true;
					DroppedDown = true;
				}
			}
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseUp"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (ComboStyle == ComboStyleEnum.SimpleCombo ||
				!base.Enabled || ReadOnly)
				return;

			if (this.isByScrollBar())
				return;

			if ((e.Button & MouseButtons.Left) != 0 && this.buttonRect.Contains(e.X, e.Y))
			{
				ButtonStateEnum state = ButtonState;
				state &= ~ButtonStateEnum.Pushed;
				state &= ~ButtonStateEnum.Hover;
				ButtonState = state;
			}

			// After the button is released, mouse capture goes to the open list.
			if (DroppedDown && DropDownControl != null)
				DropDownControl.Capture = true;
		}

		/// <summary>
		/// Raises the <see cref="Control.MouseMove"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			isMouseFirstEnter = false;
			base.OnMouseMove(e);

			if (ComboStyle == ComboStyleEnum.SimpleCombo || !base.Enabled ||
				ReadOnly)
				return;

			bool cursorIsInButton = IsInButtonRect();

			// set the normal state
			ButtonStateEnum state = ButtonState;
			if (cursorIsInButton)
				state |= ButtonStateEnum.Hover;
			else
				state &= ~ButtonStateEnum.Hover;

			// moved out while the button is pushed
			if (base.Capture)
			{
				if ((e.Button & MouseButtons.Left) != 0)
				{
					if (cursorIsInButton)
						state |= ButtonStateEnum.Pushed;
					else
						state &= ~ButtonStateEnum.Pushed;
				}

				ButtonState = state;
				Control dd = this.DropDownControl;
				// During a drag from the button, capture passes to the list once the cursor is
				// over it, so the press can be finished there.
				if (dd != null && ComboStyle != ComboStyleEnum.SimpleCombo && dropdownOpened)
				{
					Point p = base.PointToScreen(new Point(e.X, e.Y));
					Point dropFormCursorPosition = dd.PointToClient(p);

					if (dd.ClientRectangle.Contains(dropFormCursorPosition))
						dd.Capture = true;
				}
			}
			else
				ButtonState = state;

			ResetContentBackColor();
		}

		/// <summary>
		/// Handles the graphics aspects of the resize.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The event data.</param>
		private void OnObjectResize(object sender, EventArgs e)
		{
			OnDropContainerPositionChanged();
		}

		internal bool UseVisualStyles
		{
			// Visual styles apply only in System flat mode and only while themes are active.
			get { return flatStyle == FlatModeEnum.System && ThemeRenderer.IsThemeActive; }
		}
		private void OnDropContainerPositionChanged()
		{
			if (ComboStyle != ComboStyleEnum.SimpleCombo && dropdownOpened)
			{
				// Only an open popup is moved.
				dropDownForm.Location = GetPopupLocation();
			}
		}


		/// <summary>
		/// Determines the container position.
		/// </summary>
		protected virtual Point GetPopupLocation()
		{
			// Works out the popup's screen position. The preferred side is tried first, then the
			// opposite one, and if neither fits the preferred side is used anyway. The X result is
			// then clamped to the working area of the screen.
			Control dd = this.DropDownControl;
			if (dd == null)
				return Point.Empty;

			// combos with right-to-left setting will also have their dropdown
			// area created opposite to standard.
			DropdownPositionEnum effectiveDropDownPosition = dropdownPosition;
			// DefaultPosition means RightDown.
			if (effectiveDropDownPosition == DropdownPositionEnum.DefaultPosition)
				effectiveDropDownPosition = DropdownPositionEnum.RightDown;

			// Right-to-left mirrors the horizontal anchor, so the popup lines up with the same
			// visual edge as in left-to-right.
			if (this.RightToLeft == RightToLeft.Yes)
			{
				switch (effectiveDropDownPosition)
				{
					case DropdownPositionEnum.RightDown:
						effectiveDropDownPosition = DropdownPositionEnum.LeftDown;
						break;
					case DropdownPositionEnum.RightUp:
						effectiveDropDownPosition = DropdownPositionEnum.LeftUp;
						break;
					case DropdownPositionEnum.LeftDown:
						effectiveDropDownPosition = DropdownPositionEnum.RightDown;
						break;
					case DropdownPositionEnum.LeftUp:
						effectiveDropDownPosition = DropdownPositionEnum.RightUp;
						break;
				}
			}

			//get the working area for the screen that contains the control
			Screen screen = Screen.FromControl(this);
			Rectangle screenRect = screen.WorkingArea;

			Point processedPoint = Point.Empty;

			if (effectiveDropDownPosition == DropdownPositionEnum.RightDown
				|| effectiveDropDownPosition == DropdownPositionEnum.LeftDown)
			{
				//First we determine if the drop down will fit below the control, if so, we
				//just drop it down there.
				processedPoint = new Point(0, this.Height + this.GapHeight);

				// The popup goes below when its bottom, popup height plus gap below the control,
				// stays within the working area.
				if ((PointToScreen(processedPoint).Y + dd.Height) > screenRect.Bottom) //It dosent fit!           
				{
					//Then we determine if it will fit over the control, if so we display it there.
					//Otherwise we drop it down.
					processedPoint = Point.Empty;
					processedPoint.Offset(0, -(dd.Height + this.GapHeight));
					if (PointToScreen(processedPoint).Y < screenRect.Top)  //It dosent fit.
					{
						//Otherwise we will set it to dropdown as it is, even if it wont fit either way.
						processedPoint = new Point(0, this.Height + this.GapHeight);
					}
				}

				//Move the controlRect to the right.   
				if (effectiveDropDownPosition == DropdownPositionEnum.RightDown)
					processedPoint.Offset(this.Width - dd.Width, 0);
			}
			else
			{
				//first we check to see if it will fit above the edit control.
				processedPoint = new Point(0, -(dd.Height + this.GapHeight));
				if (PointToScreen(processedPoint).Y < screenRect.Top)  //doesnt fit.
				{
					//We check to see if it will fit below the control, if so we dropit down there.
					processedPoint = new Point(0, this.Height + this.GapHeight);
					if ((PointToScreen(processedPoint).Y + dd.Height) > screenRect.Bottom)
					{
						//If it dosent fit below th emain control, we can set it above anyway even
						//if it wont fit, as we did above.
						processedPoint = new Point(0, -(dd.Height + this.GapHeight));
					}
				}

				//Move the controlRect to the right.   
				if (effectiveDropDownPosition == DropdownPositionEnum.RightUp)
					processedPoint.Offset(this.Width - dd.Width, 0);
			}

			//Convert back to the right coordinates and re-set the drop down location!
			processedPoint = PointToScreen(processedPoint);

			// Clamps right first and then left, so a popup wider than the screen ends up at the
			// left edge of the working area.
			if (processedPoint.X + dd.Width > screenRect.Right)
				processedPoint.X = screenRect.Right - dd.Width;

			if (processedPoint.X < screenRect.Left)
				processedPoint.X = screenRect.Left;
			return processedPoint;
		}
		/// <summary>
		/// Opens a dropdown container control.
		/// </summary>
		protected virtual void PerformDropDown()
		{
			// Does nothing without content or when already open, so repeated open requests are
			// harmless.
			if (dropDownForm != null && dropDownForm.Content != null && !dropdownOpened)
			{
				// A popup form that was disposed elsewhere is rebuilt around the same content. The
				// old form lets go of the content so the content is not disposed along with it.
				if (this.dropDownForm.IsDisposed)
				{
					DropDownContainer oldDrop = this.dropDownForm;
					this.dropDownForm = new DropDownContainer(this, this.DropDownControl);
					this.dropDownForm.Size = this.DropDownControl.Size;
					oldDrop.Content = null;
				}
				// these two statements need to be sorted ahead of the open because on
				// openeing the drop-down is sized based on the contained control
				// (which will realize the value it needs at this point)
				System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(false);
				// A cancelled BeforeOpen leaves dropdownOpened false and shows nothing.
				OnBeforeOpen(e);
				if (e.Cancel)
					return;

				//Set the boundries for the dropControl!
				dropDownForm.Content.Width = GetDropDownWidth();
				dropDownForm.Content.Height = DropDownHeight;
				dropDownForm.ShowAt(GetPopupLocation());

				//On all versions of Windows except 95 and 98, we can
				//set the owner of the container so that we need not
				//hook the form and check for keystrokes - they go through
				//to us by virtue of the fact we are parented correctly.
				Win32.SetWindowLong(dropDownForm.Handle, -8, this.Handle); // GWL_HWNDPARENT

				dropdownOpened = true;
				// isOpening is true only while focus moves and Open is raised, so handlers can
				// tell these events apart from user actions.
				this.isOpening = true;

				// the control needs to have focus
				if (ComboStyle != ComboStyleEnum.DropdownList)
				{
					if (editCtrl != null)
						editCtrl.Focus();
				}
				else
				{
					this.Focus();
				}

				OnOpen(EventArgs.Empty);

				//force redraw as props may have changed
				Invalidate();
				this.isOpening = false;
			}
		}

		/// <summary>
		/// Closes a dropdown container control.
		/// </summary>
		protected virtual void PerformCloseUp()
		{
			if (this.dropDownForm != null && this.dropDownForm.Content != null && dropdownOpened)
			{
				// Mouse capture is released on both the content and the combo before hiding, so a
				// capture taken while opening does not outlive the popup.
				if (dropDownForm.Content.Capture)
					dropDownForm.Content.Capture = false;

				if (Capture)
					Capture = false;

				// The flag is cleared before Hide and Close, so focus changes that hiding causes
				// see the control as closed and do not close it again.
				dropdownOpened = false;
				dropDownForm.Hide();
				OnClose(EventArgs.Empty);
				Invalidate();
			}
		}

		private void OnPaintContentBorder(System.Drawing.Graphics g)
		{
			if (corners > 0)
			{
				// Rounded style: the border path is filled with the active colour while hovered or
				// focused, and the square styles are skipped.
				using (System.Drawing.SolidBrush b = new System.Drawing.SolidBrush(IsMouseOverControl() || Focused ? activeBorderColor : normalBorderColor))
				{
					using (GraphicsPath gp = C1.Framework.DrawUtil.CreateBorderPath((C1.Framework.Corners)Corners, false, base.ClientRectangle, (Thickness)1))
					{
						g.FillPath(b, gp);
					}
				}
				return;
			}

			if (borderStyle == BorderStyle.FixedSingle)
			{
				Color color = IsMouseOverControl() || Focused ? activeBorderColor : normalBorderColor;
				
				ControlPaint.DrawBorder(g, base.ClientRectangle, color, ButtonBorderStyle.Solid);
			}
			else if (borderStyle == BorderStyle.Fixed3D)
			{
				if (UseVisualStyles)
				{
					bool en = !base.Enabled || ReadOnly;
					if (comboStyle == ComboStyleEnum.SimpleCombo)
					{
						ControlPaint.DrawBorder3D(g, base.ClientRectangle, Border3DStyle.Sunken);
						this.themeRenderer.DrawTextBoxBorder(g, this.editRect, !en, this.Focused);
					}
					else
					{
						this.themeRenderer.DrawTextBoxBorder(g, base.ClientRectangle, !en, this.Focused);
					}
				}
				else
				{
					ControlPaint.DrawBorder3D(g, base.ClientRectangle, Border3DStyle.Sunken);
				}
			}
		}

		private bool IsInButtonRect()
		{
			if (comboStyle == ComboStyleEnum.SimpleCombo)
				return false;

			Point formCursorPosition = System.Windows.Forms.Control.MousePosition;
			formCursorPosition = base.PointToClient(formCursorPosition);
			return buttonRect.Contains(formCursorPosition);
		}

		internal bool IsMouseOverControl()
		{
			if (comboStyle == ComboStyleEnum.SimpleCombo)
				return false;

			Point formCursorPosition = System.Windows.Forms.Control.MousePosition;
			formCursorPosition = base.PointToClient(formCursorPosition);
			// Counts as over only with no mouse button down, so no hover look shows during a drag.
			return base.ClientRectangle.Contains(formCursorPosition) && System.Windows.Forms.Control.MouseButtons == MouseButtons.None;
		}

		private bool CheckFormActive()
		{
			System.Windows.Forms.IContainerControl container = GetContainerControl();
			if (container != null && container.ActiveControl != null)
			{
				if (container.ActiveControl == editCtrl || container.ActiveControl == this)
				{
					return true;
				}
			}
			return false;
		}

		internal Rectangle GetButtonBounds()
		{
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
				return Rectangle.Empty;
			else
				return buttonRect;
		}

		internal Rectangle GetTextBounds()
		{
			return this.editRect;
		}

		private void OnPaintBorderSpaceBottom(PaintEventArgs e)
		{
			StateColor cs = ColorSchemes.Default;

			if (!base.Enabled)
				cs = ColorSchemes.Disabled;
			else if (this.Focused)
				cs = ColorSchemes.Focused;
			else if (this.IsMouseOverControl())
				cs = ColorSchemes.Hot;

			// Drawing is skipped when the scheme has no colour, a transparent one, or zero
			// thickness.
			if (cs.Color.IsEmpty || cs.Color == System.Drawing.Color.Transparent || cs.Width == 0)
				return;

			int height = cs.Width;
			// The bottom accent line sits inside the client area with the scheme's thickness,
			// shortened by the appearance margins.
			Point startPoint = new Point(base.ClientRectangle.Left + ButtonImages.DefaultAppearance.Padding.Left, base.ClientRectangle.Bottom - System.Math.Max(1, height - ButtonImages.DefaultAppearance.Padding.Bottom));
			Point endPoint = new Point(base.ClientRectangle.Right - ButtonImages.DefaultAppearance.Padding.Right, startPoint.Y);

			using (Pen p = new Pen(cs.Color, (float)height))
			{
				e.Graphics.DrawLine(p, startPoint, endPoint);
			}
		}

		/// <summary>
		/// Draws the dropdown button on the combo using rects calculated
		/// earlier in OnLayout.
		/// </summary>
		/// <param name="graphics">The graphics to draw on.</param>
		private void OnPaintDropDownButton(Graphics graphics)
		{
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
				return;

			// Before the first layout buttonRect is empty, and drawing is skipped.
			if (buttonRect.Width <= 0 || this.buttonRect.Height <= 0)
				return;

			ButtonStateEnum bs = ButtonState;
			if (!base.Enabled)
				bs |= ButtonStateEnum.Inactive;

			if (this.useCustomPaint && this.ButtonImages.SourceImage != null)
			{
				this.OnPaintDropDownButtonWithSkin(graphics, bs);
				return;
			}


			// Flat style shows no hover look.
			if (flatStyle == FlatModeEnum.Flat)
				bs &= ~ButtonStateEnum.Hover;

			//Regular combo. First we handle the XP due south draw!

			AppearanceState visualState;
			Rectangle bounds;

			if (UseVisualStyles)
			{
				visualState = AppearanceState.Normal;

				if ((bs & ButtonStateEnum.Inactive) > 0)
					visualState = AppearanceState.Inactive;
				else
				{
					if ((bs & ButtonStateEnum.Hover) > 0)
						visualState = AppearanceState.Hot;
					// Pushed is checked after Hover, so it wins when both are set.
					if ((bs & ButtonStateEnum.Pushed) > 0)
						visualState = AppearanceState.Pressed;
				}

				bounds = this.buttonRect;

				// Visual-style buttons are widened to cover the border and moved one pixel toward
				// the outer edge, depending on reading direction.
				if (borderStyle == BorderStyle.Fixed3D)
				{
					bounds.Inflate(1, 2);
					if (this.RightToLeft == RightToLeft.No)
						bounds.X += 1;
					else
						bounds.X -= 1;
				}
				else if (borderStyle == BorderStyle.FixedSingle)
				{
					bounds.Inflate(0, 1);
					if (this.RightToLeft == RightToLeft.No)
						bounds.X += 1;
					else
						bounds.X -= 1;
				}

				this.themeRenderer.DrawDropDownButton(graphics, bounds, visualState);
			}
			else
			{
				ColorScheme cs;

				if (!this.useCustomPaint)
				{
					cs = new ColorScheme();
				}
				else
				{
					cs = new ColorScheme(ButtonImages.DefaultAppearance.ForeColor, ButtonImages.DefaultAppearance.BackColor, ButtonImages.DefaultAppearance.BorderColor);
				}

				FlatButtonPainter.DrawButton(graphics, flatStyle, this.buttonRect, bs, cs);
			}
		}

		/// <summary>
		/// Paints the drop-down button with the state images.
		/// </summary>
		/// <param name="graphics">The graphics to draw on.</param>
		/// <param name="state">The button state.</param>
		private void OnPaintDropDownButtonWithSkin(System.Drawing.Graphics graphics, ButtonStateEnum state)
		{
			Rectangle rect = buttonRect;
			AppearanceState type = AppearanceState.Normal;

			if ((state & ButtonStateEnum.Inactive) > 0)
				type = AppearanceState.Inactive;
			else
			{
				if ((state & ButtonStateEnum.Hover) > 0)
					type = AppearanceState.Hot;
				if ((state & ButtonStateEnum.Pushed) > 0)
					type = AppearanceState.Pressed;
			}

			Color backColor = ButtonImages.GetStateBackColor(type);
			Image image = ButtonImages.GetStateImage(type);
			Color borderColor = ButtonImages.GetStateBorderColor(type);
			Thickness borderThickness = ButtonImages.GetStatePadding(type);

			using (Brush br = new SolidBrush(backColor))
			{
				graphics.FillRectangle(br, rect);
			}

			// The state image is centred in the button rect using integer halves.
			int pointX = rect.Left + rect.Width / 2 - image.Width / 2;
			int pointY = rect.Top + rect.Height / 2 - image.Height / 2;
			graphics.DrawImage(image, new Point(pointX, pointY));

			if (Corners > 0)
			{
				using (GraphicsPath gp = C1.Framework.DrawUtil.CreateBorderPath((C1.Framework.Corners)Corners, false, rect, borderThickness))
				{
					using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(borderColor))
					{
						graphics.FillPath(brush, gp);
					}
				}
				return;
			}

			if (borderThickness.Left > 0)
			{
				using (System.Drawing.Pen pen = new System.Drawing.Pen(borderColor, borderThickness.Left))
				{
					System.Drawing.Point upper = new Point(rect.Left, rect.Top);
					System.Drawing.Point lower = new Point(rect.Left, rect.Bottom - borderThickness.Bottom);

					graphics.DrawLine(pen, upper, lower);
				}
			}

			if (borderThickness.Top > 0)
			{
				using (System.Drawing.Pen pen = new System.Drawing.Pen(borderColor, borderThickness.Top))
				{
					System.Drawing.Point upper = new Point(rect.Left, rect.Top);
					System.Drawing.Point lower = new Point(rect.Right - borderThickness.Right, rect.Top);

					graphics.DrawLine(pen, upper, lower);
				}
			}

			if (borderThickness.Right > 0)
			{
				using (System.Drawing.Pen pen = new System.Drawing.Pen(borderColor, borderThickness.Right))
				{
					System.Drawing.Point upper = new Point(rect.Right - borderThickness.Right, rect.Top);
					System.Drawing.Point lower = new Point(rect.Right - borderThickness.Right, rect.Bottom - borderThickness.Bottom);

					graphics.DrawLine(pen, upper, lower);
				}
			}

			if (borderThickness.Bottom > 0)
			{
				using (System.Drawing.Pen pen = new System.Drawing.Pen(borderColor, borderThickness.Left))
				{
					System.Drawing.Point upper = new Point(rect.Right - borderThickness.Right, rect.Bottom - borderThickness.Bottom);
					System.Drawing.Point lower = new Point(rect.Left, rect.Bottom - borderThickness.Bottom);

					graphics.DrawLine(pen, upper, lower);
				}
			}
		}

		private void OnPaintBorder(System.Drawing.Graphics g)
		{
			if (ComboStyle != ComboStyleEnum.SimpleCombo)
				return;

			if (gapRect.Width <= 0 || this.gapRect.Height <= 0)
				return;

			// Fills the gap between the edit and the list with the parent's back colour; this
			// needs a parent.
			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(this.Parent.BackColor);
			g.FillRectangle(brush, gapRect);
			brush.Dispose();
		}
		internal virtual void DrawContent(System.Drawing.Graphics graphics, Rectangle bounds, bool focused)
		{
		}

		/// <summary>
		/// Raises the <see cref="Control.Paint"/> event.
		/// </summary>
		/// <param name="e">A <see cref="PaintEventArgs"/> that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (editCtrl != null)
			{
				Color c = editCtrl.BackColor;
				if (!useCustomPaint)
				{
					if (!base.Enabled || ReadOnly)
					{
						c = SystemColors.Control;
					}
				}

				// A focused DropdownList with a hidden edit uses the caption colour as a selection
				// highlight.
				if (comboStyle == ComboStyleEnum.DropdownList && !editCtrl.Visible && this.Focused)
					c = SystemColors.ActiveCaption;

				e.Graphics.Clear(c);
			}
			else
			{
				e.Graphics.Clear(base.Enabled ? SystemColors.Window : SystemColors.Control);
			}
			OnPaintBorder(e.Graphics);

			// With rounded corners the border is painted last, so it covers the square button
			// corners.
			if (corners > 0)
			{
				OnPaintDropDownButton(e.Graphics);
				OnPaintContentBorder(e.Graphics);
			}
			else
			{
				OnPaintContentBorder(e.Graphics);
				OnPaintDropDownButton(e.Graphics);
			}

			DrawContent(e.Graphics, this.editRect, this.Focused);
			// The bottom accent is painted last, over the border.
			OnPaintBorderSpaceBottom(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.RightToLeftChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			base.OnRightToLeftChanged(e);
			PerformLayout();
		}

		/// <summary>
		/// Pixel inset used for layout and height, per border style: 2 for FixedSingle, 3 for
		/// Fixed3D, 0 for None.
		/// </summary>
		private int borderThickness
		{
			get
			{
				switch (borderStyle)
				{
					case BorderStyle.FixedSingle:
						return 2;
					case BorderStyle.Fixed3D:
						return 3;
					default:
						return 0;
				}
			}
		}

		/// <summary>
		/// Lays out edit, button and gap rects from the border thickness, ContentHeight and
		/// ButtonWidth. Example with Fixed3D (3), a 121x21 client, contentHeight 15 and buttonWidth
		/// 18: edit starts at (3,3) as 115x15, loses 18 for the button to become 97 wide, and the
		/// button lands at x = 121 - 18 - 3 + 1 = 101, y = 2.
		/// </summary>
		private void CalculateRects()
		{
			int bOffset = borderThickness;
			editRect = base.ClientRectangle;
			editRect.Inflate(-bOffset, -bOffset);
			editRect.Height = contentHeight;

			buttonRect = editRect;
			// The button is grown by one pixel each side before its width is set, so it overlaps
			// the border by one pixel; the Location set below relies on that bOffset - 1 origin.
			buttonRect.Inflate(1, 1);
			buttonRect.Width = buttonWidth;
			gapRect = editRect;
			gapRect.Offset(0, editRect.Height);
			gapRect.Height = gapHeight;

			// SimpleCombo has no button, so the edit keeps its full width and buttonRect becomes
			// empty; the hit tests and button painting check for this.
			if (ComboStyle == ComboStyleEnum.SimpleCombo)
				buttonRect = Rectangle.Empty;
			else
				editRect.Width -= buttonWidth;

			// With right-to-left the edit moves right by the button width and the button sits at
			// the left edge. An empty buttonRect has width 0, so the offset does nothing in
			// SimpleCombo.
			if (this.RightToLeft == RightToLeft.Yes)
			{
				editRect.Offset(this.buttonRect.Width, 0);
				buttonRect.Location = new Point(bOffset - 1, bOffset - 1);
			}
			else
				buttonRect.Location = new Point(base.ClientRectangle.Width - buttonWidth - bOffset + 1, bOffset - 1);
		}

		private ButtonStateEnum ButtonState
		{
			get { return buttonState; }
			set
			{
				if (value != buttonState)
				{
					buttonState = value;
					// Repaints only when there is a button to show.
					if (!buttonRect.IsEmpty)
					{
						base.Invalidate();
					}
				}
			}
		}

		internal virtual int GetDropDownWidth()
		{
			// Zero means the popup matches the combo's width.
			if (dropDownWidth == 0)
				return base.Width;
			return dropDownWidth;
		}

		internal void UpdateHeight()
		{
			// Height is ContentHeight plus the border on both sides, e.g. 15 + 3 * 2 = 21 for
			// Fixed3D. SimpleCombo also adds the list height and the gap below the edit.
			int newHeight = ContentHeight + borderThickness * 2;
			if (ComboStyle == ComboStyleEnum.SimpleCombo && simpleLabel != null)
			{
				newHeight += simpleLabel.Height;
				newHeight += GapHeight;
			}
			Height = newHeight;
		}

		/// <summary>
		/// Sets the bounds of the control to the specified location and size.
		/// </summary>
		/// <param name="x">The new <see cref="Control.Left"/> property value of the control.</param>
		/// <param name="y">The new <see cref="Control.Top"/> property value of the control.</param>
		/// <param name="width">The new <see cref="Control.Width"/> property value of the control.</param>
		/// <param name="height">The new <see cref="Control.Height"/> property value of the control.</param>
		/// <param name="specified">A bitwise combination of the <see cref="BoundsSpecified"/> values.</param>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			if (ComboStyle != ComboStyleEnum.SimpleCombo)
			{
				// BoundsSpecified.None is treated like a height change, so a plain Bounds
				// assignment still goes through the autosize rule.
				if ((specified & BoundsSpecified.Height) > 0 || specified == BoundsSpecified.None)
				{
					// In autosize mode any requested height is replaced by a computed one. In
					// manual mode the requested height sets contentHeight, so the edit area
					// follows what the designer or layout asks for.
					if (autoSize)
						height = ContentHeight + borderThickness * 2 + (ColorSchemes.GetBottomLineHeight() - borderThickness / 2);
					else
						contentHeight = height - borderThickness * 2;
				}
			}

			base.SetBoundsCore(x, y, width, height, specified);

			// Only a full bounds change forces layout at once; partial changes rely on the normal
			// layout pass.
			if (specified == BoundsSpecified.All)
				OnLayout(new LayoutEventArgs(this, "Size"));
		}

		private void OnEditHandleCreated(object sender, EventArgs e)
		{
			if (!DesignMode)
			{
				// The edit's window is hooked so its messages reach HandleMsg here; this is
				// skipped in the designer.
				this.nativeHook.Subclass(((Control)sender).Handle, this);

				if (this.RightToLeft == RightToLeft.Yes && Win32.IsWindows)
				{
					// A right-to-left edit gets a margin of 2 on both sides (a Windows edit message).
					WindowMessenger.SetReadingOrder((Control)sender, 2);
				}
			}
		}

		private void OnEditHandleDestroyed(object sender, EventArgs e)
		{
			if (!DesignMode)
				this.nativeHook.Unsubclass();
		}

		private void PerformEditMouseEvent(ref System.Windows.Forms.Message m, MouseButtons button, int clicks)
		{
			int x = Win32.GET_X_LPARAM(m.LParam);
			int y = Win32.GET_Y_LPARAM(m.LParam);
			Point mousePoint = new Point(x, y);
			// lParam holds edit-client coordinates; these are mapped to this control so the
			// handlers see container coordinates.
			Point p = editCtrl.PointToScreen(mousePoint);
			Point formCursorPosition = base.PointToClient(p);

			if (clicks == 1)
				OnMouseDown(new MouseEventArgs(button, clicks, formCursorPosition.X, formCursorPosition.Y, 0));

			if (button == MouseButtons.Right && ContextMenuStrip != null)
			{
				ContextMenuStrip.Show(this, formCursorPosition);
			}

			// doubleClickFired is reset on every down and set only after a double click, so the
			// following up does not also raise Click.
			this.doubleClickFired = false;
			if (clicks == 2 && base.GetStyle(ControlStyles.StandardDoubleClick))
			{
				OnDoubleClick(EventArgs.Empty);
				this.doubleClickFired = true;
			}
		}
		private void PerformEditUpMouseEvent(ref System.Windows.Forms.Message m, MouseButtons button)
		{
			int x = Win32.GET_X_LPARAM(m.LParam);
			int y = Win32.GET_Y_LPARAM(m.LParam);
			Point mousePoint = new Point(x, y);
			Point p = editCtrl.PointToScreen(mousePoint);
			Point formCursorPosition = base.PointToClient(p);

			if (base.GetStyle(ControlStyles.StandardClick))
			{
				if (base.ClientRectangle.Contains(formCursorPosition) && !this.doubleClickFired)
					OnClick(EventArgs.Empty);
			}
			OnMouseUp(new MouseEventArgs(button, 0, formCursorPosition.X, formCursorPosition.Y, 0));
		}
		private void PerformHoverMouseEvent(ref System.Windows.Forms.Message m)
		{
			OnMouseHover(EventArgs.Empty);
		}
		private void PerformEditMoveMouseEvent(ref System.Windows.Forms.Message m)
		{
			int x = Win32.GET_X_LPARAM(m.LParam);
			int y = Win32.GET_Y_LPARAM(m.LParam);
			Point mousePoint = new Point(x, y);
			Point p = editCtrl.PointToScreen(mousePoint);
			Point formCursorPosition = base.PointToClient(p);
			OnMouseMove(new MouseEventArgs(Control.MouseButtons, 0, formCursorPosition.X, formCursorPosition.Y, 0));
		}


		private void PerformEditWheelMouseEvent(ref System.Windows.Forms.Message m)
		{
			if (allowMouseWheel)
			{
				// The coordinates and wheel delta are signed 16-bit values, so they are cast to
				// short to keep negatives, e.g. scrolling down gives -120.
				int x = (short)Win32.GET_X_LPARAM(m.LParam);
				int y = (short)Win32.GET_Y_LPARAM(m.LParam);

				int z = (short)Win32.GET_WHEEL_DELTA_WPARAM(m.WParam);
				// When open, the delta is multiplied by the system scroll line count, e.g. -120 *
				// 3 = -360.
				if (dropdownOpened)
					z *= SystemInformation.MouseWheelScrollLines;
				// Wheel messages carry screen coordinates in lParam.
				Point formCursorPosition = base.PointToClient(new Point(x, y));
				OnMouseWheel(new HandledMouseEventArgs(Control.MouseButtons, 0, formCursorPosition.X, formCursorPosition.Y, z));
			}
		}

		/// <summary>
		/// Searches the control and all its children recursively. Children without a handle are
		/// skipped, not created.
		/// </summary>
		private bool ControlContainsHandle(Control control, IntPtr handle)
		{
			if (control.IsHandleCreated && control.Handle == handle)
				return true;

			foreach (Control childControl in control.Controls)
			{
				if (ControlContainsHandle(childControl, handle))
					return true;
			}
			return false;
		}

		internal virtual bool IsOwnHandle(IntPtr hwnd)
		{
			if (hwnd == this.Handle) return true;

			if (editCtrl != null && ControlContainsHandle(editCtrl, hwnd))
				return true;

			if (dropDownForm != null && ControlContainsHandle(dropDownForm, hwnd))
				return true;

			if (simpleLabel != null && ControlContainsHandle(simpleLabel, hwnd))
				return true;

			return false;
		}

		private void PerformEditSetFocusEvent(ref Message m)
		{
			// wParam is the other window in the focus change; moves between this control's own
			// windows are not reported as focus events.
			if (IsOwnHandle(m.WParam))
				return;
			if (!isByScrollBar())
				OnGotFocus(EventArgs.Empty);
		}

		private void PerformEditKillFocusEvent(ref Message m)
		{
			if (IsOwnHandle(m.WParam))
				return;

			if (ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
			{
				DroppedDown = false;
				ButtonStateEnum state = ButtonState;
				state &= ~ButtonStateEnum.Pushed;
				state &= ~ButtonStateEnum.Hover;
				ButtonState = state;
			}

			OnLostFocus(EventArgs.Empty);
			this.ResetContentBackColor();
		}

		private bool isByScrollBar()
		{
			return CauseValidationByScroll(false);
		}

		/// <summary>
		/// When scroll bar is touched(not ready).
		/// </summary>
		/// <param name="ignoreParent">Whether the container's own validation setting is taken into account.</param>
		/// <returns>true when the event should be ignored; otherwise, false.</returns>
		private bool CauseValidationByScroll(bool ignoreParent)
		{
			if (DesignMode)
				return false;

			// Without validation nothing is ignored. Otherwise the answer depends on whether this
			// control or its edit is active.
			if (!((ignoreParent ? CausesValidation : false) || (editCtrl != null && editCtrl.CausesValidation)))
				return false;

			IContainerControl container = GetContainerControl();
			if (container != null && container.ActiveControl != null)
			{
				if (container.ActiveControl == editCtrl || container.ActiveControl == this)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <param name="m">The Windows <see cref="Message"/> to process.</param>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			Graphics g = null;
			switch (m.Msg)
			{
				case (int)Win32.WM.SETFOCUS:            // WM_SETFOCUS 
					// Content is redrawn as focused on focus changes without waiting for WM_PAINT.
					g = Graphics.FromHwnd(base.Handle);
					this.DrawContent(g, this.editRect, true);
					g.Dispose();

					// Focus sent to the container is passed to the edit in editable styles, except
					// during tab navigation.
					if (ComboStyle != ComboStyleEnum.DropdownList && editCtrl != null && !ignoreFocus)
						editCtrl.Focus();

					if (this.isByScrollBar())
						return;

					if (IsOwnHandle(m.WParam))
						return;

					break;
				case (int)Win32.WM.KILLFOCUS:			// WM_KILLFOCUS 
					g = Graphics.FromHwnd(base.Handle);
					this.DrawContent(g, this.editRect, false);
					g.Dispose();

					if (IsOwnHandle(m.WParam))
						return;

					if (ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
						DroppedDown = false;

					break;
				case 0x0300:	// WM_CUT
				case 0x0301:	// WM_COPY
				case 0x0302:	// WM_PASTE
				case 0x0303:	// WM_CLEAR
				case 0x0304:	// WM_UNDO
					// Clipboard and undo commands are forwarded to the edit and then also reach
					// base.WndProc.
					if (editCtrl != null && editCtrl.IsHandleCreated)
					{
						Win32.SendMessage(editCtrl.Handle, m.Msg, IntPtr.Zero, IntPtr.Zero);
					}
					break;
				case (int)Win32.WM.MOUSEWHEEL:
					if (allowMouseWheel)
					{
						this.PerformEditWheelMouseEvent(ref m);
						// A handled wheel does not reach base, so the event is not raised twice.
						return;
					}
					break;
			}
			base.WndProc(ref m);
			return;
		}

		internal bool InDesignMode
		{
			get { return base.DesignMode; }
		}

		internal object GetServiceObject(Type type)
		{
			return base.GetService(type);
		}

		#endregion

		private static class WindowMessenger
		{
			private const int EM_SETMARGINS = 0x00D3;
			private const int EC_LEFTMARGIN = 0x0001;
			private const int EC_RIGHTMARGIN = 0x0002;

			[System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
			public static extern IntPtr SendMessage(IntPtr hwnd, int message, IntPtr wParam, IntPtr lParam);

			public static void SetReadingOrder(System.Windows.Forms.Control control, int margin)
			{
				// Sets equal left and right margins on the edit: the margin goes in both 16-bit
				// halves of lParam, e.g. 2 becomes 0x00020002.
				WindowMessenger.SendMessage(
					control.Handle,
					EM_SETMARGINS,
					(IntPtr)(EC_LEFTMARGIN | EC_RIGHTMARGIN),
					(IntPtr)(margin << 16 | margin)
				);
			}
		}
	}
}
