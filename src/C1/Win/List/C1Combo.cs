using System;
using System.IO;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Data;
using C1.Framework;
using C1.Win.List.Localization;
using C1.Util;
using C1.Util.Win;
using C1.Win.List.Util;
using C1.Win.List.Util.Xml.Serialization;
using C1.Win.List.Styles;
using C1.Win.List.Design;
using C1.Win.Localization;
using C1.Win.Themes;
using C1.Win.Themes.Shared;
using C1.Util.Licensing;


namespace C1.Win.List
{
	/// <summary>
	/// Represents a multicolumn drop-down list box.
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1Combo), "C1Combo.png")]
	[DefaultEvent("TextChanged")]
	[DefaultProperty("Text")]
	[ComplexBindingProperties("DataSource", "DataMember")]
	[Designer("C1.Win.Design.C1ControlDesigner")]
	[C1Description("C1Combo", "Represents a multicolumn drop-down list box.")]
	public class C1Combo : ComboBoxContainer, ISupportInitialize, IC1ThemeControl
	{
		private const int WM_MBUTTONDOWN = 0x0207;
		private const int WM_MBUTTONUP = 0x0208;

		internal EditorCtrl editor;	// embedded edit box
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal DropDownList _dropDownList;	// listbox

		private DrawMode drawMode;
		internal bool superBack;
		private bool autoCompletion;
		private bool autoDropDown;
		private bool limitToList;
		/// <summary>
		/// Set by OnGotFocus and cleared by the next OnMouseDown, so only the first click after
		/// gaining focus selects all the editor text.
		/// </summary>
		private bool hadFocus;
		private bool keepForeColor;
		/// <summary>
		/// Holds the requested editor color. ResetContentBackColor may paint the editor with
		/// SystemColors.Control instead, so this can differ from editor.BackColor.
		/// </summary>
		private Color editorBackColor;
		private DragModeEnum dragMode;
		private DropModeEnum dropMode;
		private bool allowDrag;
		/// <summary>
		/// Zero or less means no explicit height, and ItemHeight then reports the list's value.
		/// </summary>
		private int itemHeight;
		private int columnCaptionHeight;
		private int columnFooterHeight;
		/// <summary>
		/// Set when the left button goes down over selected editor text. It lets WM_MOUSEMOVE start
		/// a drag and is cleared on button up or drop.
		/// </summary>
		internal bool dragging;
		/// <summary>
		/// Remembers the font applied by a theme, so ResetThemeFont resets Font only while it still
		/// equals the theme's font.
		/// </summary>
		private Font themeFont;
		private short maxDropDownItems = 5;
		/// <summary>
		/// While false, list row changes leave the editor text alone, and evt_RowChange returns
		/// before raising RowChange or SelectionChangeCommitted. Every place that clears it sets it
		/// back to true straight after the guarded call.
		/// </summary>
		private bool syncText = true;
		/// <summary>
		/// A negative value means no caption height was set on the combo, so CaptionHeight reports
		/// the list's own value and ShouldSerializeCaptionHeight returns false.
		/// </summary>
		private int captionHeight = -1;

		public C1Combo()
		{
			ProviderInfo.b(typeof(C1.Win.List.C1Combo), this);

			editor = new EditorCtrl();
			editor.AutoSize = false;
			editor.BorderStyle = BorderStyle.None;
			editor.CausesValidation = false;

			editorBackColor = editor.BackColor;

            VerticalAlign = this.GetVerticalAlign();

            AttachEditorEvents();

            ContentControl = editor;
            _dropDownList = new DropDownList(this);
            _dropDownList.Height = 200;

            // The list is configured before AttachListEvents runs, so property changes made during
            // setup reach none of the evt_ handlers below.
            InitDropDownList();
			AttachListEvents();

			DropDownControl = _dropDownList;
		}

		protected override void Dispose(bool disposing)
		{
			// Handlers are removed before base.Dispose, so a list or editor raising events during
			// disposal no longer calls back into this control.
			DetachEditorEvents();
			DetachListEvents();

			base.Dispose(disposing);
		}

		protected override AccessibleObject CreateAccessibilityInstance()
		{
            return new ComboAccessibleObject(this);
		}

		/// <summary>
		/// Loads a saved layout from the given file.
		/// </summary>
		/// <param name="filename">The name of the file to load the layout from.</param>
		[C1Description("C1Combo.LoadLayout", "Loads a saved layout from the given file")]
		public void LoadLayout(string filename)
		{
			if(_dropDownList != null)
			{
				_dropDownList.LoadLayout(filename);
			}
		}

		/// <summary>
		/// Loads a saved layout from the given stream.
		/// </summary>
		/// <param name="stream">The stream object used to load data from.</param>
		[C1Description("C1Combo.LoadLayout2", "Loads a saved layout from the given stream")]
		public void LoadLayout(Stream stream)
		{
			if(_dropDownList != null)
			{
				_dropDownList.LoadLayout(stream);
			}
		}

		/// <summary>
		/// Saves the grids layout to the given stream.
		/// </summary>
		/// <param name="stream"></param>
		[C1Description("C1Combo.SaveLayout", "Saves the grids layout to the given stream")]
		public void SaveLayout(Stream stream)
		{
			if(_dropDownList != null)
			{
				_dropDownList.SaveLayout(stream);
			}
		}

		[C1Description("C1Combo.SaveLayout2", "Saves the grids layout to the given file")]
		public void SaveLayout(string filename, bool defaultValues)
		{
			if(_dropDownList != null)
			{
				_dropDownList.SaveLayout(filename, defaultValues);
			}
		}

		[C1Description("C1Combo.SaveLayout", "Saves the grids layout to the given stream")]
		public void SaveLayout(Stream stream, bool defaultValues)
		{
			if(_dropDownList != null)
			{
				_dropDownList.SaveLayout(stream, defaultValues);
			}
		}

		/// <summary>
		/// Signals the object that initialization is starting.
		/// </summary>
		[C1Description("C1Combo.BeginInit", "Signals the object that initialization is starting.")]
		public void BeginInit()
		{
			if(_dropDownList != null)
			{
				_dropDownList._isComboList = true;
				((ISupportInitialize)_dropDownList).BeginInit();
			}
		}

		/// <summary>
		/// Signals the object that initialization is complete.
		/// </summary>
		[C1Description("C1Combo.EndInit", "Signals the object that initialization is complete.")]
		public void EndInit()
		{
			((ISupportInitialize)_dropDownList).EndInit();
			
			// shared functionality
			ConfigureContentControl(editor);

			// This runs after the list finishes initialization, so columns created by the designer
			// code get OwnerDraw set to match DrawMode.
			UpdateOwnerDraw();
		}

		#region properties

		#region OverrideProperties
		
		/// <summary>
		/// Indicates whether the control should perform autoscaling.
		/// </summary>
		protected override bool ScaleChildren
		{
			get
			{
				return false;
			}
		}

		[Browsable(false)]
		[C1Category("Data")]
		[C1Description("C1Combo.AddItemCols", "Returns or sets the column number for the AddItem mode.")]
		[DefaultValue(0)]
		public int AddItemCols
		{
			get
			{
				return _dropDownList.AddItemCols;
			}
			set
			{
				_dropDownList.AddItemCols = value;
			}
		}

		[C1Category("Data")]
		[C1Description("C1Combo.AddItemSeparator", "Determines the separation string for columns when using the AddItem method in AddItem mode.")]
		[DefaultValue(';')]
		public char AddItemSeparator
		{
			get
			{
				return _dropDownList.AddItemSeparator;
			} 
			set
			{
				_dropDownList.AddItemSeparator = value;
			}
		}

		[C1Category("Behavior")]
		[C1Description("C1Combo.AllowColMove","Enables/disables interactive column movement.")]
		[DefaultValue(true)]
		public bool AllowColMove
		{
			get
			{
				return _dropDownList.AllowColMove;
			}
			set
			{
				_dropDownList.AllowColMove = value;
			}
		}

		/// <summary>
		/// Enables/disables interactive column selections.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.AllowColSelect","Enables/disables interactive column selection.")]
        public bool AllowColSelect
        {
            get
            {
                return _dropDownList.AllowColSelect;
            }
            set
            {
                _dropDownList.AllowColSelect = value;
            }
        }

        /// <summary>
        /// Specifies if a user is allowed to create horizontal splits.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Display")]
        [C1Description("C1Combo.AllowHorizontalSplit", "Specifies if a user is allowed to create horizontal splits.")]
        public bool AllowHorizontalSplit
        {
            get
            {
                return _dropDownList.AllowHorizontalSplit;
            }
            set
            {
                _dropDownList.AllowHorizontalSplit = value;
            }
        }

        /// <summary>
        /// Specifies if a user is allowed to create vertical splits.
        /// </summary>
        [DefaultValue(false)]
        [C1Category("Display")]
        [C1Description("C1Combo.AllowVerticalSplit", "Specifies if a user is allowed to create vertical splits.")]
        public bool AllowVerticalSplit
        {
            get
            {
                return _dropDownList.AllowVerticalSplit;
            }
            set
            {
                _dropDownList.AllowVerticalSplit = value;
            }
        }

        /// <summary>
        /// Specifies if a user is allowed to resize the rows in the list.
        /// </summary>
        [Obsolete("To be deleted.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1Combo.AllowRowSizing", "Specifies if a user is allowed to resize the rows in the list.")]
        public RowSizingEnum AllowRowSizing
        {
            get
            {
                return _dropDownList.AllowRowSizing;
            }
            set
            {
                _dropDownList.AllowRowSizing = value;
            }
        }

		/// <summary>
		/// Returns or sets whether or not column sort is allowed.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1Combo.AllowSort", "Returns or sets whether or not column sort is allowed.")]
		[DefaultValue(true)]
		public bool AllowSort
		{
			get
			{
				return _dropDownList.AllowSort;
			}
			set
			{
				_dropDownList.AllowSort = value;
			}
		}

		/// <summary>
		/// Determines if a list or split displays odd-numbered rows in one style and 
		/// even-numbered rows in another.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.AlternatingRows","Determines if a list or split displays odd-numbered rows in one style and even-numbered rows in another.")]
		[DefaultValue(false)]
		public bool AlternatingRows
		{
			get
			{
				return _dropDownList.AlternatingRows;
			}
			set
			{
				_dropDownList.AlternatingRows = value;
			}
		}

		#endregion

		/// <summary>
		/// Determines whether matching incremental search values are automatically copied to the text portion of a 
		/// combo during editing. 
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.AutoCompletion","Determines whether matching incremental search values are automatically copied to the text portion of a combo during editing.")]
		public bool AutoCompletion
		{
			set
			{
				autoCompletion = value;
			}
			get
			{
				return autoCompletion;
			}
		}

		/// <summary>
		/// Determines whether the control automatically opens when the user types a character into a cell. 
		/// The default value is false.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.AutoDropDown","Determines whether the control automatically opens when the user types a character into a cell.")]
		public bool AutoDropDown
		{
			set
			{
				autoDropDown = value;
			}
			get
			{
				return autoDropDown;
			}
		}


		/// <summary>
		/// Returns or sets the flag indicating if text can be taken from the editor by drag and drop. Read/Write. 
		/// </summary>
		[C1Category("Drag and Drop")]
		[C1Description("C1Combo.AllowDrag","Returns or sets the flag indicating if text can be taken from the editor by drag and drop.")]
		[DefaultValue(false)]
		public bool AllowDrag
		{
			set 
			{
				allowDrag = value;
			}
			get
			{
				return allowDrag;
			}
		}

		/// <summary>
		/// Returns or sets the value that indicates whether the combo box or the programmer handles a drag operation. 
		/// Read/Write. 
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), C1Category("Drag and Drop")]
		[C1Description("C1Combo.DragMode","Returns or sets the value that indicates whether the combo box or the programmer handles a drag operation.")]
		[DefaultValue(DragModeEnum.Automatic)]
		public DragModeEnum DragMode
		{
			set
			{
				dragMode = value;
			}
			get
			{
				return dragMode;
			}
		}

		/// <summary>
		/// Returns or sets a value that indicates how the combo box handles drop operations. 
		/// Read/Write. [DropModeEnum] 
		/// </summary>		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), C1Category("Drag and Drop")]
		[C1Description("C1Combo.DropMode","Returns or sets a value that indicates how the combo box handles drop operations.")]
		[DefaultValue(DropModeEnum.Automatic)]
		public DropModeEnum DropMode
		{
			set
			{
				dropMode = value;
			}
			get
			{
				return dropMode;
			}
		}


		/// <summary>
		/// Controls the background color of the list portion of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.BackColor","Controls the background color of the list portion of the control.")]
		public Color BackColor
		{
			set 
			{
				_dropDownList.BackColor = value;
			}
			get
			{
				return _dropDownList.BackColor;
			}
		}

		/// <summary>
		/// Specifies whether the FetchRowStyle event will be fired.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(false)]
		[C1Description("C1Combo.FetchRowStyles","Specifies whether the FetchRowStyle event will be fired.")]
		public bool FetchRowStyles
		{
			get
			{
				return _dropDownList.FetchRowStyles;
			}
			set
			{
				_dropDownList.FetchRowStyles = value;
			}
		}



		/// <summary>
		/// Returns or sets the image used as the background in the list area.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override Image BackgroundImage
		{
			set 
			{
				base.BackgroundImage = value;
			}
			get
			{
				return base.BackgroundImage;
			}
		}

		/// <summary>
		/// Returns or sets the bookmark identifying the current row in the list.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1Combo.Bookmark","Returns or sets the bookmark identifying the current row in the list.")]
		public int Bookmark 
		{
			set 
			{
				_dropDownList.Bookmark = value;
			}
			get 
			{
				return _dropDownList.Bookmark;
			}
		}


		/// <summary>
		/// Returns or sets the caption for list.
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1Combo.Caption","Returns or sets the caption for list.")]
		[Localizable(true)]
		public string Caption
		{
			set 
			{
				_dropDownList.Caption = value;
				_dropDownList._layoutBounds = System.Drawing.Rectangle.Empty;
			}
			get
			{
				return _dropDownList.Caption;
			}
		}

		/// <summary>
		/// Returns or sets the height of the list caption area.
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1Combo.CaptionHeight","Returns or sets the height of the list caption area.")]
		public int CaptionHeight
		{
			set 
			{
				captionHeight = value;
				_dropDownList.CaptionHeight = value;
			}
			get
			{
				// A stored captionHeight of zero or more wins, even zero. CaptionVisible relies on
				// this to hide the caption with 0.
				return (captionHeight < 0) ? _dropDownList.CaptionHeight : captionHeight;
			}
		}

		/// <summary>
		/// Determines whether a property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted.</returns>
		protected virtual bool ShouldSerializeCaptionHeight()
		{
			return (captionHeight >= 0);
		}

		/// <summary>
		/// Resets the indent property to its default value.
		/// </summary>
		protected virtual void ResetCaptionHeight()
		{
			// This only applies while no explicit height is stored. -1 is passed to the list, and
			// the getter then reports whatever height the list keeps.
			if (!ShouldSerializeCaptionHeight())
				if (_dropDownList.CaptionStyle != null && _dropDownList.CaptionStyle.Font != null)
				{
					_dropDownList.CaptionHeight = -1;
				}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			// The inner list control does not automatically track changes of the style object;
			// this will need to be done manually.
			_dropDownList.Style.Font = this.Font;

			// The explicitly set heights survive these resets because each Reset checks its
			// ShouldSerialize first. The dropdown is resized after them because DropDownHeight
			// reads these heights.
			if (!ShouldSerializeItemHeight())
				this.ResetItemHeight();
			this.ResetCaptionHeight();
			this.ResetColumnCaptionHeight();
			this.ResetColumnFooterHeight();

			_dropDownList.Height = this.DropDownHeight;
			_dropDownList.Invalidate();
			this.Invalidate();
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of the caption area.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		[C1Description("C1Combo.CaptionStyle","Returns or sets the Style object that controls the appearance of the caption area.")]
		public Style CaptionStyle
		{
			set 
			{
				_dropDownList.CaptionStyle = value;
			}
			get
			{
				return _dropDownList.CaptionStyle;
			}
		}

		/// <summary>
		/// Returns or sets the flag indicating if list's caption is visible.
		/// </summary>
		/// <remarks>
		/// This property is obsolete. To hide list caption, set <see cref="CaptionHeight"/> property to 0.
		/// </remarks>
		[DefaultValue(true)]
		[C1Category("Display")]
		[C1Description("C1Combo.CaptionVisible","Returns or sets the flag indicating if list's caption is visible.")]
		[Obsolete("This property is obsolete. To hide list caption, set CaptionHeight property to 0.")]
		public bool CaptionVisible
		{
			set 
			{
				// The setter acts only when the requested visibility differs from the current one.
				// true maps to -1, which hands the height back to the list, and false maps to 0.
				if (value != CaptionHeight > 0)
					CaptionHeight = value ? -1 : 0;
			}
			get
			{
				return CaptionHeight != 0;
			}
		}

		/// <summary>
		/// Determines whether the list displays a pop-up text window when the cursor is idle. 
		/// </summary>
		[DefaultValue(CellTipEnum.NoCellTips)]
		[C1Category("Display")]
		[C1Description("C1Combo.CellTips","Determines whether the list displays a pop-up text window when the cursor is idle.")]
		public CellTipEnum CellTips
		{
			set
			{
				_dropDownList.CellTips = value;
			}
			get
			{
				return _dropDownList.CellTips;

			}
		}

		/// <summary>
		/// Determines the amount of time before the cell tip window is displayed.
		/// </summary>
		[C1Category("Display")]
		[DefaultValue(500)]
		[C1Description("C1Combo.CellTipsDelay","Determines the amount of time before the cell tip window is displayed.")]
		public int CellTipsDelay
		{
			set
			{
				_dropDownList.CellTipsDelay = value;
			}
			get
			{
				return _dropDownList.CellTipsDelay;

			}
		}

		/// <summary>
		/// Returns or sets the width of the cell tip window.
		/// </summary>
		[C1Description("C1Combo.CellTipsWidth","Returns or sets the width of the cell tip window.")]
		[C1Category("Display")]
		[DefaultValue(0)]
		public int CellTipsWidth
		{
			set
			{
				_dropDownList.CellTipsWidth = value;
			}
			get
			{
				return _dropDownList.CellTipsWidth;
			}
		}

		/// <summary>
		/// Returns or sets the column position of the current cell.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1Combo.Col","Returns or sets the column position of the current cell.")]
		public int Col 
		{
			set
			{
				_dropDownList.Col = value;
			}
			get
			{
				return _dropDownList.Col;
			}
		}

		/// <summary>
		/// Specifies whether footers are displayed.
		/// </summary>
		[C1Category("Display")]
		[DefaultValue(false)]
		[C1Description("C1Combo.ColumnFooters","Specifies whether footers are displayed.")]
		public bool ColumnFooters
		{
			set
			{
				_dropDownList.ColumnFooters = value;
			}
			get
			{
				return _dropDownList.ColumnFooters;
			}
		}

		/// <summary>
		/// Specifies whether headers are displayed.
		/// </summary>
		[C1Category("Display")]
		[DefaultValue(true)]
		[C1Description("C1Combo.ColumnHeaders","Specifies whether headers are displayed.")]
		public bool ColumnHeaders
		{
			set
			{
				_dropDownList.ColumnHeaders = value;
			}
			get
			{
				return _dropDownList.ColumnHeaders;
			}
		}

		/// <summary>
		/// Returns or sets the height of the column headers.
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1Combo.ColumnCaptionHeight", "Returns or sets the height of the column headers.")]
		public int ColumnCaptionHeight 
		{
			set 
			{
				columnCaptionHeight = value;
				_dropDownList.ColumnCaptionHeight = value;
			}
			get 
			{	
				// Unlike CaptionHeight, a stored 0 counts as unset here, so 0 cannot be kept as an
				// explicit header height.
				return (columnCaptionHeight > 0) ? columnCaptionHeight : _dropDownList.ColumnCaptionHeight;
			}
		}

		/// <summary>
		/// Determines whether a property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted.</returns>
		protected virtual bool ShouldSerializeColumnCaptionHeight()
		{
			return (columnCaptionHeight > 0);
		}

		/// <summary>
		/// Resets the indent property to its default value.
		/// </summary>
		protected virtual void ResetColumnCaptionHeight()
		{
			if (!ShouldSerializeColumnCaptionHeight())
				if (_dropDownList.HeadingStyle != null && _dropDownList.HeadingStyle.Font != null)
				{
					// The derived height is the font height plus 4. For example, a 15 pixel
					// heading font gives 19.
					_dropDownList.ColumnCaptionHeight = _dropDownList.HeadingStyle.Font.Height + 4;
				}
		}

		/// <summary>
		/// Returns or sets the height of the column footers.
		/// </summary>
		[C1Category("Display")]
		[C1Description("C1Combo.ColumnFooterHeight", "Returns or sets the height of the column footers.")]
		public int ColumnFooterHeight 
		{
			set 
			{
				columnFooterHeight = value;
				_dropDownList.ColumnFooterHeight = value;
			}
			get 
			{	
				return (columnFooterHeight > 0) ? columnFooterHeight : _dropDownList.ColumnFooterHeight;
			}
		}

		/// <summary>
		/// Determines whether a property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted.</returns>
		protected virtual bool ShouldSerializeColumnFooterHeight()
		{
			return (columnFooterHeight > 0);
		}

		/// <summary>
		/// Resets the indent property to its default value.
		/// </summary>
		protected virtual void ResetColumnFooterHeight()
		{
			if (!ShouldSerializeColumnFooterHeight())
				if (_dropDownList.FooterStyle != null && _dropDownList.FooterStyle.Font != null)
				{
					// The derived height is the font height plus 4. For example, a 13 pixel footer
					// font gives 17.
					_dropDownList.ColumnFooterHeight = _dropDownList.FooterStyle.Font.Height + 4;
				}
		}

		/// <summary>
		/// Returns a collection of C1DataColumn objects.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(true)]
		[C1Category("Data")]
		[C1Description("C1Combo.Columns","Returns a collection of C1DataColumn objects.")]
		public C1DataColumnCollection Columns
		{
			get 
			{
				return _dropDownList.Columns;
			}
		}

		/// <summary>
		/// Returns or sets the column width for each column in the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.ColumnWidth", "Returns or sets the column width for each column in the control.")]
		[DefaultValue(-1)]
		public int ColumnWidth
		{
			set
			{
				_dropDownList.ColumnWidth = value;
			}
			get
			{
				return _dropDownList.ColumnWidth;
			}
		}

		/// <summary>
		/// Indicates if all characters should be left alone or converted to uppercase or lowercase.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1Combo.CharacterCasing","Indicates if all characters should be left alone or converted to uppercase or lowercase.")]
		public CharacterCasing CharacterCasing
		{
			set
			{
				editor.CharacterCasing = value;
			}
			get
			{
				return editor.CharacterCasing;
			}
		}

		/// <summary>
		/// Specifies the normal or additem mode.
		/// </summary>
		[DefaultValue(DataModeEnum.Normal)]
		[C1Category("Data")]
		[C1Description("C1Combo.DataMode","Specifies the normal or additem mode.")]
		public DataModeEnum DataMode
		{
			set
			{
				_dropDownList.DataMode = value;
			}
			get
			{
				return _dropDownList.DataMode;
			}
		}

		/// <summary>
		/// Controls the background color of the dead area in the list.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.DeadAreaBackColor","Controls the background color of the dead area in the list.")]
		public Color DeadAreaBackColor
		{
			set 
			{
				_dropDownList.DeadAreaBackColor = value;
			}
			get
			{
				return _dropDownList.DeadAreaBackColor;
			}
		}

		/// <summary>
		/// Specifies column width for auto-created columns.
		/// </summary>
		[C1Description("C1Combo.DefColWidth","Specifies column width for auto-created columns.")]
		[C1Category("Data")]
		[DefaultValue(0)]
		public int DefColWidth
		{
			set
			{
				_dropDownList.DefColWidth = value;
			}
			get
			{
				return _dropDownList.DefColWidth;
			}
		}

		/// <summary>
		/// Returns or sets the DataSource field used for incremental search.
		/// </summary>
		[DefaultValue("")]
		[C1Category("Data")]
		[C1Description("C1Combo.DisplayMember", "Returns or sets the DataSource field used for incremental search.")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
		public string DisplayMember
		{
			get
			{
				return _dropDownList.DisplayMember;
			}
			set
			{
				_dropDownList.DisplayMember = value;
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether your code or the operating system will handle drawing of elements in the list.
		/// </summary>
		[DefaultValue(DrawMode.Normal)]
		[C1Category("Appearance")]
		[C1Description("C1Combo.DrawMode","Gets or sets a value indicating whether your code or the operating system will handle drawing of elements in the list.")]
		public DrawMode DrawMode
		{
			set	
			{
				if (value != drawMode)
				{
					drawMode = value;
					UpdateOwnerDraw();
				}
			}
			get
			{
				return drawMode;
			}
		}

		/// <summary>
		/// Determines the height of the dropdown portion of the combo box.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override int DropDownHeight 
		{
			get 
			{
				// The row count is clamped to maxDropDownItems. It is padded up to that maximum
				// only when EmptyRows is on. Example: 12 rows with max 5 gives 5 rows; 3 rows with
				// EmptyRows off gives 3.
				int dropCount = _dropDownList.ListCount;
				if (dropCount < this.maxDropDownItems)
				{
					if (this.EmptyRows)
						dropCount = this.maxDropDownItems;
				}
				else
					dropCount = this.maxDropDownItems;

				// Reached with an empty list and EmptyRows off, or when maxDropDownItems is 0. The
				// dropdown then gets a fixed 100 pixels.
				if (dropCount == 0)
					return 100;

				// Worked example: 5 rows with amz 18 gives 90. Column headers of 20 bring it to
				// 110, single dividers add 5 for 115, and the final +2 returns 117.
				int h = dropCount * _dropDownList._rowHeight;
			
				if (_dropDownList.HScrollBar.needed)
					h += _dropDownList.HScrollBar.Height;
			
				if (this.Caption != null && this.Caption.Length > 0)
					h += _dropDownList.CaptionHeight;

				// One caption height is added if any split has a caption, however many splits have
				// one.
				bool haveTabCaption = false;
				foreach (Split spt in this.Splits)
					if (spt.Caption.Length != 0)
					{
						haveTabCaption = true;
						break;
					}
				if (haveTabCaption)
					h += _dropDownList.CaptionHeight;
            

				if (this.ColumnHeaders)
					h += this.ColumnCaptionHeight;
            
				if (this.ColumnFooters)
					h += this.ColumnFooterHeight;
            
				// Divider pixels per row are 1 for Single, 2 for Raised or Inset, and 3 for
				// Double.
				if (RowDivider.Style != LineStyleEnum.None && dropCount > 0)
				{
					switch(RowDivider.Style)
					{
						case LineStyleEnum.Single:
							h += dropCount;
							break;
						case LineStyleEnum.Raised:
						case LineStyleEnum.Inset:
							h += 2 * dropCount;
							break;
						case LineStyleEnum.Double:
							h += 3 * dropCount;
							break;
					}
				}

				// Two extra pixels are added on top of the rows, headers, footers and dividers.
				return h + 2;
			}
		}

		/// <summary>
		/// Specifies the background color of the edit portion of the control
		/// </summary>
		[C1Description("C1Combo.EditorBackColor", "Controls the background color of the editor portion of the control.")]
		[C1Category("Appearance")]
		public Color EditorBackColor
		{
			set 
			{
				editorBackColor = value;
				editor.BackColor = editorBackColor;
				// This may replace the color just set with SystemColors.Control when the editor is
				// read-only or disabled. The getter still returns the requested color.
				ResetContentBackColor();
				Refresh();
			}
			get
			{
				return editorBackColor;
			}
		}

		/// <summary>
		/// Resets the <see cref="EditorBackColor"/> property to its default value.
		/// </summary>
		protected virtual void ResetEditorBackColor()
		{
			EditorBackColor = this.GetWindowColor();
		}

		/// <summary>
		/// Determines whether the <see cref="EditorBackColor"/> property should be persisted.
		/// </summary>
		/// <returns>True if the <see cref="EditorBackColor"/> property should be persisted.</returns>
		protected virtual bool ShouldSerializeEditorBackColor()
		{
			return !Object.Equals(EditorBackColor, this.GetWindowColor());
		}

		/// <summary>
		/// Controls the background color of the text area of the combo box.
		/// This property has been replaced with the EditorBackColor property.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use EditorBackColor")]
		public Color EditBackColor
		{
			get
			{
				return EditorBackColor;
			}
			set 
			{
				EditorBackColor = value;
			}
		}

		/// <summary>
		/// Controls the foreground color of the editor portion of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.EditorForeColor","Controls the foreground color of the editor portion of the control.")]
		public Color EditorForeColor
		{
			set
			{
				editor.ForeColor = value;
			}
			get 
			{
				return editor.ForeColor;
			}
		}

		/// <summary>
		/// Resets the <see cref="EditorForeColor"/> property to its default value.
		/// </summary>
		protected virtual void ResetEditorForeColor()
		{
			EditorForeColor = this.GetWindowTextColor();
		}

		/// <summary>
		/// Determines whether the <see cref="EditorForeColor"/> property should be persisted.
		/// </summary>
		/// <returns>True if the <see cref="EditorForeColor"/> property should be persisted.</returns>
		protected virtual bool ShouldSerializeEditorForeColor()
		{
			return !Object.Equals(EditorForeColor, this.GetWindowTextColor());
		}

		/// <summary>
		/// Controls the border color of the editor portion of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.EditorBorderColor","Controls the border color of the editor portion of the control.")]
		public Color EditorBorderColor
		{
			set
			{
				if (normalBorderColor != value)
				{
					normalBorderColor = value;
					activeBorderColor = value;

					// Any border color other than the default switches the control to a
					// FixedSingle border so that the color is visible.
					if (ShouldSerializeEditorBorderColor())
						this.BorderStyle = BorderStyle.FixedSingle;

					Invalidate();
				}
			}
			get 
			{
				return base.normalBorderColor;
			}
		}

		/// <summary>
		/// Resets the <see cref="EditorBorderColor"/> property to its default value.
		/// </summary>
		protected internal virtual void ResetEditorBorderColor()
		{
			EditorBorderColor = this.GetBorderColor();
		}

		/// <summary>
		/// Determines whether the <see cref="EditorBorderColor"/> property should be persisted.
		/// </summary>
		/// <returns>True if the <see cref="EditorBorderColor"/> property should be persisted.</returns>
		protected internal virtual bool ShouldSerializeEditorBorderColor()
		{
			return !Object.Equals(EditorBorderColor, this.GetBorderColor());
		}

		/// <summary>
		/// Controls the foreground color of the text area of the combo box.
		/// This property has been replaced by the EditorForeColor property
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use EditorForeColor")]
		public Color EditForeColor
		{
			get
			{
				return EditorForeColor;
			}
			set
			{
				EditorForeColor = value;
			}
		}

		/// <summary>
		/// Returns or sets the font associated with the text box portion of a C1Combo control.
		/// </summary>
		[C1Description("C1Combo.EditorFont", "Returns or sets the font associated with the text box portion of a C1Combo control.")]
		[C1Category("Appearance")]
		[RefreshProperties(RefreshProperties.All)]
		public Font EditorFont
		{
			set
			{
				editor.Font = value;
				UpdateHeight();
			}
			get
			{
				return editor.Font;
			}
		}

		/// <summary>
		/// Resets the <see cref="EditorFont"/> property to its default value.
		/// </summary>
		protected virtual void ResetEditorFont()
		{
			EditorFont = this.Font;
		}

		/// <summary>
		/// Determines whether the <see cref="EditorFont"/> property should be persisted.
		/// </summary>
		/// <returns>True if the <see cref="EditorFont"/> property should be persisted.</returns>
		protected virtual bool ShouldSerializeEditorFont()
		{
			// EditorFont counts as explicitly set only while it differs from the control's Font.
			return !Font.Equals(this.EditorFont);
		}

		/// <summary>
		/// Returns or sets the font associated with the text box portion of a C1Combo control. 
		/// This property has been replaced by the EditorFont property.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.EditFont", "Returns or sets the font associated with the text box portion of a C1Combo control.")]
		[RefreshProperties(RefreshProperties.All)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use EditorFont")]
		public Font EditFont
		{
			get
			{
				return this.EditorFont;
			}
			set 
			{
				this.EditorFont = value;
			}
		}

		/// <summary>
		/// Gets or sets the height of the editor portion.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.EditorHeight", "Gets/Sets the editor height.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int EditorHeight 
		{ 
			get 
			{
				return base.ContentHeight;
			}
			set 
			{
				base.ContentHeight = value;
			}
		}

		/// <summary>
		/// Determines whether a property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted.</returns>
		protected virtual bool ShouldSerializeEditorHeight()
		{
			return base.ShouldSerializeContentHeight();
		}

		/// <summary>
		/// Resets the indent property to its default value.
		/// </summary>
		protected virtual void ResetEditorHeight()
		{
			base.ResetContentHeight();
		}

		/// <summary>
		/// Gets or sets the height of the content area.
		/// This property is replaced with <see cref="EditorHeight"/>.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override int ContentHeight
		{
			get 
			{
				return base.ContentHeight;
			}
			set 
			{
				base.ContentHeight = value;
			}
		}

		/// <summary>
		/// Returns or sets a value that determines how the list displays rows below the last data row. 
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Display")]
		[C1Description("C1Combo.EmptyRows","Returns or sets a value that determines how the list displays rows below the last data row.")]
		public bool EmptyRows
		{
			set
			{
				_dropDownList.EmptyRows = value;
			}
			get
			{
				return _dropDownList.EmptyRows;
			}
		}

		/// <summary>
		/// Returns or sets a value indicating the control will extend the last column 
		/// to fill the dead area of the list.
		/// </summary>
		[C1Category("Display")]
		[DefaultValue(false)]
		[C1Description("C1Combo.ExtendRightColumn","Returns or sets whether the last column will extend to fill the dead area of the list.")]
		public bool ExtendRightColumn
		{
			set 
			{
				_dropDownList.ExtendRightColumn = value;
			}
			get
			{
				return _dropDownList.ExtendRightColumn;
			}
		}

		/// <summary>
		/// Determines the appearance of the list.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.FlatStyle","Determines the appearance of the list.")]
		[DefaultValue(FlatModeEnum.System)]
		public new FlatModeEnum FlatStyle
		{
			set 
			{
				if(value != FlatStyle)
				{
					_dropDownList.FlatStyle = value;
					base.FlatStyle = value;
				}
			}
			get
			{
				return base.FlatStyle;
			}
		}

		/// <summary>
		/// Controls the foreground color of the list portion of the control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.ForeColor","Controls the foreground color of the list portion of the control.")]
		public Color ForeColor
		{
			set 
			{
				_dropDownList.ForeColor = value;
			}
			get
			{
				return _dropDownList.ForeColor;
			}
		}

		/// <summary>
		/// Returns or sets the font associated with the list portion of a C1Combo control.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.Font", "Returns or sets the font associated with the list portion of a C1Combo control.")]
		[RefreshProperties(RefreshProperties.All)]
		public override Font Font
		{
			set
			{
				if (_dropDownList != null)
					_dropDownList.Font = value;

				// This must be read before base.Font changes. Afterwards ShouldSerializeEditorFont
				// would compare against the new Font and report true, so an editor font that was
				// following Font would stop following it.
				var serializeEditorFont = !ShouldSerializeEditorFont();
				base.Font = value;

				// if EditorFont is not explicitly set, it should be same with control.Font
				if (serializeEditorFont)
					EditorFont = value;

				if (_dropDownList != null)
				{
					// Resize the dropdown list width and height
					_dropDownList.Width  = GetDropDownWidth();
					// DropDownHeight is read after the list font has changed, so the new row
					// heights are used.
					_dropDownList.Height = DropDownHeight;
				}
			}
			get 
			{
				return base.Font;
			}
		}

		/// <summary>
		/// Sets or Returns the type face that the controls associated with the object of the 
		/// Font class.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ResetFont()
		{
			base.ResetFont();
			
			if (_dropDownList != null)
				_dropDownList.ResetFont();
		}


		/// <summary>
		/// Returns the Style object that controls the appearance of column footers.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		[C1Description("C1Combo.FooterStyle","Returns the Style object that controls the appearance of column footers.")]
		public Style FooterStyle
		{
			set 
			{
				_dropDownList.FooterStyle = value;
			}
			get
			{
				return _dropDownList.FooterStyle;
			}
		}

		/// <summary>
		/// Returns the split that contains the focus rectangle.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Split FocusedSplit
		{
			get
			{
				return _dropDownList.FocusedSplit;
			}
		}

		/// <summary>
		/// Returns the Style object that controls the appearance of column heading.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		[C1Description("C1Combo.HeadingStyle","Returns the Style object that controls the appearance of column heading.")]
		public Style HeadingStyle
		{
			set 
			{
				_dropDownList.HeadingStyle = value;
			}
			get
			{
				return _dropDownList.HeadingStyle;
			}
		}

		/// <summary>
		/// Returns the Style object that controls the appearance of hight light row.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		[C1Description("C1Combo.HighLightRowStyle","Returns the Style object that controls the appearance of hight light row.")]
		public Style HighLightRowStyle
		{
			set 
			{
				_dropDownList.HighLightRowStyle = value;
			}
			get
			{
				return _dropDownList.HighLightRowStyle;
			}
		}

		/// <summary>
		/// Returns the HBar object that controls the appearance of the horizontal scrollbar.
		/// </summary>
		[C1Description("C1Combo.HScrollBar", "Returns the HBar object that controls the appearance of the horizontal scrollbar.")]
		[C1Category("ScrollBars")]
		public C1.Win.List.Util.HBar HScrollBar
		{
			get
			{
				return _dropDownList.HScrollBar;
			}
		}

		/// <summary>
		/// Controls whether partial rows are displayed
		/// </summary>
		[C1Description("C1Combo.IntegralHeight", "Controls whether partial rows are displayed.")]
		[DefaultValue(false)]
		[Browsable(false)]
		public bool IntegralHeight
		{
			get 
			{
				return _dropDownList.IntegralHeight;
			}
			set 
			{
				_dropDownList.IntegralHeight = value;
			}
		}

		/// <summary>
		/// Returns or sets the height of all list rows.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.ItemHeight", "Returns or sets the height of all list rows.")]
		public int ItemHeight 
		{
			set 
			{
				itemHeight = value;
				_dropDownList.ItemHeight = value;
			}
			get 
			{
				// A stored value of 0 or less falls through to the list's height. ResetItemHeight
				// relies on this by storing 0.
				return (itemHeight > 0) ? itemHeight : _dropDownList.ItemHeight;
			}
		}

		/// <summary>
		/// Determines whether a property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted.</returns>
		protected virtual bool ShouldSerializeItemHeight()
		{
			return itemHeight > 0;
		}

		/// <summary>
		/// Resets the indent property to its default value.
		/// </summary>
		protected virtual void ResetItemHeight()
		{
			itemHeight = 0;
			_dropDownList.ResetItemHeight();
		}


		/// <summary>
		/// Determines whether the fore ground color of text box keeps unchanged when the combo is disabled,
		/// this only takes effect when the ComboStyle is DropdownList.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.KeepForeColor","Determines whether the fore ground color of text box keeps unchanged when the combo is disabled, this only takes effect when the ComboStyle is DropdownList.")]
		public bool KeepForeColor
		{
			get
			{
				return keepForeColor;
			}
			set
			{
				keepForeColor = value;
			}
		}


		/// <summary>
		/// Returns or sets the zero-based index of the leftmost column in a list or split.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1Combo.LeftCol","Returns or sets the zero-based index of the leftmost column in a list or split.")]
		public int LeftCol 
		{
			set
			{
				_dropDownList.LeftCol = value;
			}
			get
			{
				return _dropDownList.LeftCol;
			}
		}

		/// <summary>
		/// Determines if users can enter an entry which is not in the list.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.LimitToList","Determines if users can enter an entry which is not in the list.")]
		public bool LimitToList
		{
			set
			{
				limitToList = value;
			}
			get
			{
				return limitToList;
			}			
		}


		/// <summary>
		/// Returns the total row number for the control.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1Combo.ListCount", "Returns the total row number for the control.")]
		public int ListCount
		{
			get
			{
				return _dropDownList.ListCount;
			}
		}

		/// <summary>
		/// Specifies the column where the incremental search is performed on.
		/// </summary>
		[DefaultValue(MatchColEnum.DisplayMember)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.MatchCol","Specifies the column where the incremental search is performed on.")]
		public MatchColEnum MatchCol
		{
			set 
			{
				_dropDownList.MatchCol = value;
			}
			get 
			{
				return _dropDownList.MatchCol;
			}
		}

		/// <summary>
		/// Returns or sets the comparing mode for a search.
		/// </summary>
		[DefaultValue(MatchCompareEnum.PartiallyEqual)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.MatchCompare","Returns or sets the comparing mode for a search.")]
		public MatchCompareEnum MatchCompare
		{
			set 
			{
				_dropDownList.MatchCompare = value;
			}
			get 
			{
				return _dropDownList.MatchCompare;
			}
		}

		/// <summary>
		/// Returns or sets a value indicating how the control performs searches based on user's input.
		/// </summary>
		[DefaultValue(MatchEntryEnum.Standard)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.MatchEntry","Returns or sets a value indicating how the control performs searches based on user's input.")]
		public MatchEntryEnum MatchEntry
		{
			set 
			{
				_dropDownList.MatchEntry = value;
			}
			get 
			{
				return _dropDownList.MatchEntry;
			}
		}

		/// <summary>
		/// Returns or sets a value indicating the timeout, in milliseconds, for incremental searching.
		/// </summary>
		[DefaultValue(2000)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.MatchEntryTimeout","Returns or sets a value indicating the timeout, in milliseconds, for incremental searching.")]
		public long MatchEntryTimeout
		{
			set 
			{
				_dropDownList.MatchEntryTimeout = value;
			}
			get 
			{
				return _dropDownList.MatchEntryTimeout;
			}
		}

		/// <summary>
		/// The maximum number of items of in the drop-down portion of the combo box.
		/// </summary>
		[DefaultValue(5)]
		[C1Category("Display")]
		[C1Description("C1Combo.MaxDropDownItems","The maximum number of items of in the drop-down portion of the combo box.")]
		public short MaxDropDownItems
		{
			get 
			{
                return maxDropDownItems;
			}
			set 
			{
                maxDropDownItems = value;
				// The list is resized at once because DropDownHeight depends on maxDropDownItems.
				// Setting 0 yields the fixed 100 pixel height.
				_dropDownList.Height = this.DropDownHeight;
			}

		}

		/// <summary>
		/// Gets or sets the maximum number of characters allowed in the editable portion of a combo box.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("C1Combo.MaxLength","Gets or sets the maximum number of characters allowed in the editable portion of a combo box.")]
		public int MaxLength
		{
			get 
			{
				return editor.MaxLength;
			}
			set 
			{
				editor.MaxLength = value;
			}
		}
		
		/// <summary>
		/// Determines the style of the mouse cursor when it is over the list portion of the control.
		/// </summary>
		[C1Description("C1Combo.MouseCursor", "Determines the style of the mouse cursor when it is over list portion of the control.")]
		[C1Category("Appearance")]
		public Cursor MouseCursor
		{
			set 
			{
				_dropDownList.Cursor = value;
				dropDownForm.Cursor = value;
			}
			get
			{
				return _dropDownList.Cursor;
			}
		}

		/// <summary>
		/// Indicates whether the control is enabled.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.Enabled","Indicates whether the control is enabled.")]
		public new bool Enabled
		{
			set 
			{
				// The editor is updated before ResetContentBackColor runs, because that method
				// reads Enabled, and the getter reads editor.Enabled.
				editor.Enabled = value;
				base.Enabled = value;
				ResetContentBackColor();
				Refresh();
			}
			get 
			{
				return editor.Enabled;
			}
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of an even-numbered row.
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		[C1Description("C1Combo.EvenRowStyle","Returns or sets the Style object that controls the appearance of an even-numbered row.")]
		public Style EvenRowStyle
		{
			set 
			{
				_dropDownList.EvenRowStyle = value;
			}
			get
			{
				return _dropDownList.EvenRowStyle;
			}
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of an odd-numbered row.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		[C1Description("C1Combo.OddRowStyle","Returns or sets the Style object that controls the appearance of an odd-numbered row.")]
		public Style OddRowStyle
		{
			set 
			{
				_dropDownList.OddRowStyle = value;
			}
			get
			{
				return _dropDownList.OddRowStyle;
			}
		}

		/// <summary>
		/// True if rightmost column can be clipped to the edge of a split.
		/// </summary>
		[DefaultValue(false)]
		[Browsable(false)]
		[C1Description("C1Combo.PartialRightColumn","True if rightmost column can be clipped to the edge of a split.")]
		[Obsolete("This property is obsolete.")]
		public bool PartialRightColumn
		{
			set 
			{
				_dropDownList.PartialRightColumn = value;
			}
			get
			{
				return _dropDownList.PartialRightColumn;
			}
		}

		/// <summary>
		/// Gets the preferred height of the item area of the combo box.
		/// </summary>
		/// <value>9 + editor font height</value>
		[Browsable(false)]
		[C1Description("C1Combo.PreferredHeight", "Gets the preferred height of the item area of the combo box.")]
		public int PreferredHeight
		{
            // The float height is truncated. For example, a 15.6 pixel font gives 9 + 15.6 = 24.6,
            // which becomes 24.
            get { return (int)(9 + EditorFont.GetHeight()); }
		}

		/// <summary>
		/// Returns or sets the values of the non-bindable properties on the current object. 
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[PropBag]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public String PropBag
		{
			set
			{
				_dropDownList.PropBag = value;
				_dropDownList._layoutBounds = System.Drawing.Rectangle.Empty;
			}
			get
			{
				if (DesignMode)
				{
					_dropDownList._omitDefaultsInPropBag = true;
				}
				return _dropDownList.PropBag;
			}
		}

		/// <summary>
		/// Controls whether the text in the control can be changed or not.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.ReadOnly","Controls whether the text in the control can be changed or not.")]
		public new bool ReadOnly
		{
			set
			{
				// editor.ReadOnly must change before ResetContentBackColor, which reads it.
				// ReadOnlyChanged is raised before base.ReadOnly is assigned, so handlers that
				// read ReadOnly still get the previous value.
				editor.ReadOnly = value;
				ResetContentBackColor();
				OnReadOnlyChanged();
				base.ReadOnly = value;
			}
			get
			{
				return base.ReadOnly;
			}
		}

		/// <summary>
		/// Returns or sets the position of current list row relative to the first displayed row.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1Combo.Row","Returns or sets the position of current list row relative to the first displayed row.")]
		public int Row
		{
			set
			{
				_dropDownList.Row = value;
			}
			get
			{
				return _dropDownList.Row;
			}
		}

		/// <summary>
		/// Determines the style of the border drawn between list rows.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Appearance")]
		[C1Description("C1Combo.RowDivider","Determines the style of the border drawn between list rows.")]
		public GridLines RowDivider
		{
			set 
			{
				_dropDownList.RowDivider = value;
			}
			get
			{
				return _dropDownList.RowDivider;
			}
		}



		/// <summary>
		/// Returns or sets the color of a RowSubDivider. 
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.RowSubDividerColor","Returns or sets the color of a RowSubDivider.")]
		public Color RowSubDividerColor
		{
			set 
			{
				_dropDownList.RowSubDividerColor = value;
			}
			get
			{
				return _dropDownList.RowSubDividerColor;
			}
		}

		/// <summary>
		/// Controls whether rows are automatically highlighted as the mouse is moved over the C1List control.
		/// </summary>
		[DefaultValue(true)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.RowTracking","Controls whether rows are automatically highlighted as the mouse is moved over the C1List control.")]
		public bool RowTracking
		{
			set
			{
				_dropDownList.HotTracking = value;
			}
			get
			{
				return _dropDownList.HotTracking;
			}
		}

		/// <summary>
		/// Determines whether the list displays a pop-up text window when the scrollbar thumb is dragged.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Display")]
		[C1Description("C1Combo.ScrollTips","Determines whether the list displays a pop-up text window when the scrollbar thumb is dragged.")]
		public bool ScrollTips
		{
			set
			{
				_dropDownList.ScrollTips = value;
			}
			get
			{
				return _dropDownList.ScrollTips;
			}
		}

		/// <summary>
		/// Determines whether the list constantly displays information as it scrolls.
		/// </summary>
		[C1Category("Behavior")]
		[DefaultValue(true)]
		[C1Description("C1Combo.ScrollTrack","Determines whether the list constantly displays information as it scrolls.")]
		public bool ScrollTrack
		{
			set
			{
				_dropDownList.ScrollTrack = value;
			}
			get
			{
				return _dropDownList.ScrollTrack;
			}
		}

		/// <summary>
		/// Returns the SelectedColumnCollection object.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1Combo.SelectedCols","Returns the SelectedColumnCollection object.")]
		public SelectedColumnCollection SelectedCols
		{
			get {return _dropDownList.SelectedCols;}
		}

		/// <summary>
		/// Returns or sets the bookmark of the currently selected item.
		/// </summary>
		[Browsable(false)]
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1Combo.SelectedIndex","Returns or sets the bookmark of the currently selected item.")]
		public int SelectedIndex 
		{
			set 
			{
				// Valid values run from -1 (no selection) up to, but not including, the value of
				// _dropDownList.GetRowCount(). Anything else throws ArgumentOutOfRangeException.
				if (value < -1 || value >= _dropDownList.GetRowCount()) 
				{
					throw new ArgumentOutOfRangeException();
				}
				_dropDownList.SelectedIndex = value;
			}
			get 
			{
				return _dropDownList.SelectedIndex;
			}
		}

		/// <summary>
		/// Returns or sets the Style object that controls the appearance of selected cells.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		[C1Description("C1Combo.SelectedStyle","Returns the Style object that controls the appearance of selected cells.")]
		public Style SelectedStyle
		{
			set 
			{
				_dropDownList.SelectedStyle = value;
			}
			get
			{
				return _dropDownList.SelectedStyle;
			}
		}

		/// <summary>
		/// Returns or sets the string containing the currently selected text within the 
		/// combo box editing window.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1Combo.SelectedText","Returns or sets the string containing the currently selected text within the combo box editing window.")]
		public string SelectedText
		{
			set 
			{
				try 
				{
					// Any exception from the editor is swallowed, so this setter never throws.
					editor.SelectedText = value;
				} 
				catch 
				{
				}
			}
			get
			{
				return editor.SelectedText;
			}
		}

		/// <summary>
		/// Gets or sets the value of the member property specified by the ValueMember property.
		/// </summary>
		[Browsable(false)]
		[Bindable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1Combo.SelectedValue", "Gets or sets the value of the member property specified by the ValueMember property.")]
		public object SelectedValue
		{
			set 
			{
				_dropDownList.SelectedValue = value;
			}
			get 
			{
				return _dropDownList.SelectedValue;
			}
		}

		/// <summary>
		/// Returns or sets the number of characters selected within the editing window.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1Combo.SelectionLength","Returns or sets the number of characters selected within the editing window.")]
		public int SelectionLength 
		{
			set
			{
				editor.SelectionLength = value;
			}
			get
			{
				return editor.SelectionLength;
			}
		}

		/// <summary>
		/// Returns or sets the starting point of the text selection within the editing window.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1Combo.SelectionStart","Returns or sets the starting point of the text selection within the editing window.")]
		public int SelectionStart 
		{
			set 
			{
				editor.SelectionStart = value;
			}
			get
			{
				return editor.SelectionStart;
			}
		}

		/// <summary>
		/// Returns current split number.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1Combo.Split","Returns current split number.")]
		public int Split
		{
			get {return _dropDownList.Split;}
		}

		/// <summary>
		/// Returns a Collection of Split objects.
		/// </summary>
		[C1Description("C1Combo.Splits","Returns a Collection of Split objects.")]
		[C1Category("Display")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SplitCollection Splits
		{
			get {return _dropDownList.splits;}
		}

		/// <summary>
		/// Returns or sets the normal Style object for the list.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		[C1Description("C1Combo.Style","Returns or sets the normal Style object for the list.")]
		public Style Style
		{
			set 
			{
				_dropDownList.Style = value;
			}
			get
			{
				return _dropDownList.Style;
			}
		}

		/// <summary>
		/// Returns a collection of named Style objects.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Category("Styles")]
		[C1Description("C1Combo.Styles","Returns a collection of named Style objects.")]
		public GridStyleCollection Styles
		{
			get
			{
				return _dropDownList.Styles;
			}
		}

		/// <summary>
		/// Controls the BackSpace behavior when AutoCompletion and LimitToList are set to true.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.SuperBack","Controls the BackSpace behavior when AutoCompletion and LimitToList are set to true.")]
		public bool SuperBack
		{
			set
			{
				superBack = value;
			}
			get
			{
				return superBack;
			}
		}


		/// <summary>
		/// Returns or sets the text displayed in the editor.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.Text", "Returns or sets the text displayed in the editor.")]
		public override string Text
		{
			set 
			{
				editor.Text = value;

				string s = editor.Text;

				// The row is searched for only when the new text differs from the selected row's
				// display text. An exact match is tried first, then a prefix match for non-empty
				// text. With no match, idx stays -1 and the selection is cleared.
				if (s != GetSelectedItemText())
				{
					int idx = FindExactMatch(s);
					// match prefix
					if (idx == -1 && s.Length > 0)
					{
						idx = FindPrefixMatch(s);
					}

					// syncText is off here so that selecting a prefix-matched row does not
					// overwrite the text just assigned. For example, "ap" stays "ap" instead of
					// becoming "Apple". RowChange is not raised for this change.
					syncText = false;
					SelectedIndex = idx;
					syncText = true;
				}
			}
			get
			{
				return editor.Text;
			}
		}

		/// <summary>
		/// Determines how the text will be aligned within the editor.
		/// </summary>
		[C1Category("Appearance")]
		[DefaultValue(HorizontalAlignment.Left)]
		[C1Description("C1Combo.TextAlign","Determines how the text will be aligned within the editor.")]
		public HorizontalAlignment TextAlign
		{
			set 
			{
				editor.TextAlign = value;
				Refresh();
			}
			get
			{
				return editor.TextAlign;
			}
		}

		/// <summary>
		/// Returns or sets a value containing the bookmark for the first visible row in a list or split.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("C1Combo.TopIndex","Returns or sets a value containing the bookmark for the first visible row in a list or split.")]
		public int TopIndex
		{
			set 
			{
				_dropDownList.TopIndex = value;
			}
			get
			{
				return _dropDownList.TopIndex;
			}
		}

		/// <summary>
		/// Returns the bookmark identifying the will-be selected item in a control.
		/// </summary>
		[C1Description("C1Combo.WillChangeToIndex", "Returns the bookmark identifying the will-be selected item in a control.")]
		[Browsable(false)]
		public int WillChangeToIndex
		{
			get
			{
				return _dropDownList.WillChangeToIndex;
			}
		}

		/// <summary>
		/// Returns the string identifying the text for the item to be selected.
		/// </summary>
		[C1Description("C1Combo.WillChangeToText", "Returns the string identifying the text for the item to be selected.")]
		[Browsable(false)]
		public string WillChangeToText
		{
			get
			{
				return _dropDownList.WillChangeToText;
			}
		}

		/// <summary>
		/// Returns the object identifying the value to be selected.
		/// </summary>
		[C1Description("C1Combo.WillChangeToValue", "Returns the object identifying the value to be selected.")]
		[Browsable(false)]
		public object WillChangeToValue
		{
			get
			{
				return _dropDownList.WillChangeToValue;
			}
		}

		/// <summary>
		/// Returns the value of the selected item. This property has been replaced by SelectedValue.
		/// </summary>
		[Browsable(false)]
		[C1Category("Data")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Obsolete("Use SelectedValue")]
		public object Value
		{
			get
			{
				return SelectedValue;
			}
		}

		/// <summary>
		/// Returns or sets the vertical alignment of the content in the editor.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("C1Combo.VerticalAlign", "Specifies the vertical alignment of the content in the editor.")]
		[Localizable(true)]
		public VerticalAlignEnum VerticalAlign
		{
			set 
			{
				if (editor.VerticalAlign != value)
				{
					editor.VerticalAlign = value;
					Invalidate();
				}
			}
			get
			{
				return editor.VerticalAlign;
			}
		}

		/// <summary>
		/// Determines whether a property should be persisted.
		/// </summary>
		/// <returns>True if the property should be persisted.</returns>
		protected virtual bool ShouldSerializeVerticalAlign()
		{
			return !Object.Equals(VerticalAlign, this.GetVerticalAlign());
		}

		/// <summary>
		/// Resets the indent property to its default value.
		/// </summary>
		protected virtual void ResetVerticalAlign()
		{
			VerticalAlign = this.GetVerticalAlign();
		}

		/// <summary>
		/// Returns the number of visible columns in the current split.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1Combo.VisibleCols","Returns the number of visible columns in the current split.")]
		public int VisibleCols
		{
			get
			{
				return  _dropDownList.VisibleCols;
			}
		}

		/// <summary>
		/// Returns the number of visible rows in the list.
		/// </summary>
		[Browsable(false)]
		[C1Description("C1Combo.VisibleRows","Returns the number of visible rows in the list.")]
		public int VisibleRows
		{
			get
			{
				return _dropDownList.VisibleRows;
			}
		}

		/// <summary>
		/// Returns or sets the VBar object that controls the appearance of the vertical scrollbar.
		/// </summary>
		[C1Description("C1Combo.VScrollBar","Returns or sets the VBar object that controls the appearance of the vertical scrollbar.")]
		[C1Category("ScrollBars")]
		public C1.Win.List.Util.VBar VScrollBar
		{
			get
			{
				return _dropDownList.VScrollBar;
			}
		}

		/// <summary>
		/// Returns the collection of images used by the list.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[CollectionElementType(typeof(Image))]
		public C1PropImagesCollection Images
		{
			get
			{
				return _dropDownList._imgList;
			}
			set
			{
			}
		}

		/// <summary>
		/// Specifies the field name for binding purposes
		/// </summary>
		[DefaultValue("")]
		[C1Category("Data")]
		[C1Description("C1Combo.ValueMember", "Specifies the field name for binding purposes.")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor,System.Design", typeof(UITypeEditor))]
		public string ValueMember
		{
			get
			{
				return _dropDownList.ValueMember;
			}
			set
			{
				_dropDownList.ValueMember = value;
			}
		}

		/// <summary>
		/// Gets/Sets a value indicating wether automatically select is enabled or not.
		/// </summary>
		[DefaultValue(false)]
		[C1Category("Behavior")]
		[C1Description("C1Combo.AutoSelect", "Determines whether the combo sets its index to the current position of the datasource when it is firstly filled with data.")]
		public bool AutoSelect
		{
			set 
			{
				_dropDownList._autoSelect = value;
				if (value)
				{
					_dropDownList.SelectCurrentPosition();
				}
			}
			get 
			{
				return _dropDownList._autoSelect;
			}
		}

		/// <summary>
		/// Returns or sets the data source object used to bind the control to.
		/// </summary>
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Category("Data")]
		[C1Description("C1Combo.DataSource","Specifies the data source object used to bind the control to.")]
		[AttributeProvider(typeof(IListSource))]
		public object DataSource 
		{
			set 
			{
				_dropDownList.DataSource = value;

				// if datasource is empty, the dropdown size should have been resized
				if (!DesignMode)
					_dropDownList.Height = this.DropDownHeight;

				// OwnerDraw is reapplied to whatever columns exist after binding.
				UpdateOwnerDraw();
			}
			get 
			{
				return _dropDownList.DataSource;
			}
		}

		/// <summary>
		/// Returns or sets the name of the data member used to populate the control.
		/// </summary>
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]
		[C1Category("Data")]
		[C1Description("C1Combo.DataMember", "Returns or sets the name of the data member used to populate the control.")]
		public string DataMember 
		{
			set 
			{
				_dropDownList.DataMember = value;
				UpdateOwnerDraw();
			}
			get 
			{
				return _dropDownList.DataMember;
			}
		}




		#endregion

		/// <summary>
		/// Processes a notification that the value of a property has changed.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"></see> that contains the event data.</param>
		protected override void OnBindingContextChanged(EventArgs e)
		{	
			base.OnBindingContextChanged(e);

			// if the datasource is not set yet, the bindingcontext will be null, and after is set
			// the two bindingcontext won't be same
			if (_dropDownList != null && Parent != null)
			{
				// as the bindingcontext is changed, the index pointer and total count should be refreshed
				_dropDownList.FollowBindingContext();
				UpdateOwnerDraw();
			}
		}

		/// <summary>
		/// Processes a notification that the ReadOnly property is changed.
		/// </summary>
		protected virtual void OnReadOnlyChanged()
		{
			if (ReadOnlyChanged != null)
		    {
				ReadOnlyChanged(this, new EventArgs());
		    }
		}

		/// <summary>
		/// Processes a notification that the Change event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"></see> that contains the event data.</param>
		protected virtual void OnChange(EventArgs e)
		{
			if(Change != null)
			{
				Change(this, e);
			}
		}

		private void evt_LeftColChange(object sender, SplitEventArgs e) 
		{
			OnLeftColChange(e);	
		}

		/// <summary>
		/// Processes a notification that the LeftColChange event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="SplitEventArgs"/> that contains the event data.</param>
		protected virtual void OnLeftColChange(SplitEventArgs e) 
		{
			if(LeftColChange != null)
			{
				LeftColChange(this, e);
			}
		}

		#region Events
		/// <summary>
		/// This event is only used to notify the developer to update the C1Combo.FullRow and should be removed.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Use ComboStyleChanged")]
		public event EventHandler ComboStyleChange;

		/// <summary>
		/// Fires only if the ComboStyle property is set to 0-Dropdown Combo or 1-Simple Combo, 
		/// and the user changes the text by typing into the text box portion of the C1Combo control.
		/// </summary>
		[C1Description("C1Combo.Change", "Fires only if the ComboStyle property is set to 0-Dropdown Combo or 1-Simple Combo, and the user changes the text by typing into the text box portion of the C1Combo control.")]
		public event ChangeEventHandler Change;

		/// <summary>
		/// Fires when the user has finished moving the selected columns.
		/// </summary>
		[C1Description("C1Combo.ColMove", "Fires when the user has finished moving the selected columns.")]
		public event ColMoveEventHandler ColMove;

		/// <summary>
		/// Fires after the user has finished resizing a column.
		/// </summary>
		[C1Description("C1Combo.ColResize", "Fires after the user has finished resizing a column.")]
		public event ColResizeEventHandler ColResize;

		/// <summary>
		/// Fires when the footer of the control is clicked.
		/// </summary>
		[C1Description("C1Combo.ColFootClick", "Fires when the footer of the control is clicked.")]
		public event ColEventHandler ColFootClick;
		
		/// <summary>
		/// Fires when the headers of the control is clicked.
		/// </summary>
		[C1Description("C1Combo.ColHeadClick", "Fires when the headers of the control is clicked.")]
		public event ColEventHandler ColHeadClick;

		/// <summary>
		/// Fires after a column is sorted by clicking the column header.
		/// </summary>
		[C1Description("C1Combo.AfterSort", "Fires after a column is sorted by clicking the column header.")]
		public event FilterEventHandler AfterSort;

		/// <summary>
		/// Fires when the contents of the text box portion of a combo box and the current row in the list 
		/// portion change simultaneously. Also fires within the C1Combo control when both the text in the 
		/// ctlEdit portion and the current row are changed as a result of incremental search, scroll, 
		/// or row change events.
		/// </summary>
		[C1Description("C1Combo.ItemChanged", "Fires when the contents of the text box portion of a combo box and the current row in the list portion change simultaneously.")]
		public event EventHandler ItemChanged;

		/// <summary>
		/// Fires when the user scrolls the control horizontally or vertically using the scroll bars.
		/// </summary>
		[C1Description("C1Combo.Scroll", "Fires when the user scrolls the control horizontally or vertically using the scroll bars.")]
		public event CancelEventHandler Scroll;

		/// <summary>
		///  Fires when a bound data source is changed or requeried.
		/// </summary>
		[C1Description("C1Combo.DataSourceChanged", "Fires when a bound data source is changed or requeried.")]
		public event EventHandler DataSourceChanged;

		/// <summary>
		/// Fires when the first visible column of a list or split is changed.
		/// </summary>
		[C1Description("C1Combo.LeftColChange", "Fires when the first visible column of a list or split is changed.")]
		public event SplitEventHandler LeftColChange;

		/// <summary>
		/// Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.
		/// </summary>
		[C1Description("C1Combo.NotInList", "Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.")]
		public event NotInListEventHandler NotInList;

		/// <summary>
		/// Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.
		/// </summary>
		[C1Description("C1Combo.Mismatch", "Fires when the user enters a value in the text portion of a combo box that is not found in the list portion.")]
		public event MismatchEventHandler Mismatch;

		/// <summary>
		/// Fires when the user changes a row in the list.
		/// </summary>
		[C1Description("C1Combo.RowChange", "Fires when the user changes a row in the list.")]
		public event EventHandler RowChange;

		/// <summary>
		/// Fires when the user has finished resizing a list row. 
		/// </summary>
		[Obsolete("This event is obselected.")]
		[C1Description("C1Combo.RowResize", "Fires when the user has finished resizing a list row.")]
		public event CancelEventHandler RowResize;		

		/// <summary>
		/// Fires when the user selects a different range of rows or columns.
		/// </summary>
		[C1Description("C1Combo.SelChange", "Fires when the user selects a different range of rows or columns.")]
		[Obsolete("Please use SelectionChanging instead.")]
		public event CancelEventHandler SelChange;

		/// <summary>
		/// Fires when the user is being selects a different range of rows or columns.
		/// </summary>
		[C1Description("C1Combo.SelectionChanging", "Fires when the user is being selects a different range of rows or columns.")]
		public event CancelEventHandler SelectionChanging;

		/// <summary>
		/// Fires when the selected item has changed and that change is displayed.
		/// </summary>
		[C1Description("C1Combo.SelectionChangeCommitted", "Fires when the selected item has changed and that change is displayed.")]
		public event EventHandler SelectionChangeCommitted;

		/// <summary>
		/// Fires when the readonly property has changed.
		/// </summary>
		[C1Description("C1Combo.ReadOnlyChanged", "Fires when the readonly property has changed.")]
		public event EventHandler ReadOnlyChanged;

		#region Advanced Event List

		/// <summary>
		/// Fires when a data access error occurs.
		/// </summary>
		[C1Description("C1Combo.Error", "Fires when a data access error occurs.")]
		public event ErrorEventHandler Error;

		/// <summary>
		/// Fires when the list is about to display cell data in a column whose NumberFormat property is set.
		/// </summary>
		[C1Description("C1Combo.FormatText", "Fires when the list is about to display cell data in a column whose NumberFormat property is set.")]		
		public event FormatTextEventHandler FormatText;

		/// <summary>
		/// Fires when any cell is required to be redrawn and DrawMode is set to OwnerDrawFixed or OwnerDrawVariable.
		/// </summary>
		[C1Description("C1Combo.DrawItem", "Fires when any cell is required to be redrawn and DrawMode is set to OwnerDrawFixed or OwnerDrawVariable.")]
		public event OwnerDrawCellEventHandler DrawItem;

		/// <summary>
		/// Fires when the control needs to display the value of a cell in an unbound column.
		/// </summary>
		[C1Description("C1Combo.UnboundColumnFetch", "Fires when the control needs to display the value of a cell in an unbound column.")]
		public event UnboundColumnFetchEventHandler UnboundColumnFetch;

		/// <summary>
		/// Fires when the control has focus and the cursor is idle for a small amount of time 
		/// (defined by the CellTipsDelay property) over a data cell, column header, column footer, 
		/// split header or control caption bar
		/// </summary>
		[C1Description("C1Combo.FetchCellTips", "Fires when the control has focus and the cursor is idle for a small amount of time (defined by the CellTipsDelay property) over a data cell, column header, column footer, split header or control caption bar.")]
		public event FetchCellTipsEventHandler FetchCellTips;

		/// <summary>
		/// Fires when the list is about to display cell data in a column whose FetchStyle property is set to True. 
		/// </summary>
		[C1Description("C1Combo.FetchCellStyle", "Fires when the list is about to display cell data in a column whose FetchStyle property is set to True.")]
		public event FetchCellStyleEventHandler FetchCellStyle;

		/// <summary>
		/// Fires whenever the list is about to display a row of data and the FetchRowStyles property is True.
		/// </summary>
		[C1Description("C1Combo.FetchRowStyle", "Fires whenever the list is about to display a row of data and the FetchRowStyles property is True.")]
		public event FetchRowStyleEventHandler FetchRowStyle;

		/// <summary>
		/// Fires whenever the list has focus and the scrollbar thumb is moved using the mouse.
		/// </summary>
		[C1Description("C1Combo.FetchScrollTips", "Fires whenever the list has focus and the scrollbar thumb is moved using the mouse.")]
		public event FetchScrollTipsEventHandler FetchScrollTips;

		/// <summary>
		/// Fires when the first displayed row of a control or split is changed.
		/// </summary>
		[C1Description("C1Combo.TopIndexChange", "Fires when the first displayed row of a control or split is changed.")]
		public event SplitEventHandler TopIndexChange;

		/// <summary>
		/// Occurs when the <see cref="C1Combo.SelectedValue"/> property changes.
		/// </summary>
		[C1Description("C1Combo.SelectedValueChanged", "Occurs when the SelectedValue property changes.")]
		public event EventHandler SelectedValueChanged;

		/// <summary>
		/// Occurs when the <see cref="C1Combo.DisplayMember"/> property changes.
		/// </summary>
		[C1Description("C1Combo.DisplayMemberChanged", "Occurs when the DisplayMember property changes.")]
		public event EventHandler DisplayMemberChanged;
		
		/// <summary>
		/// Occurs when the <see cref="C1Combo.ValueMember"/> property changes.
		/// </summary>
		[C1Description("C1Combo.ValueMemberChanged", "Occurs when the ValueMember property changes.")]
		public event EventHandler ValueMemberChanged;
		#endregion

		private void evt_Click(object sender, EventArgs e)
		{
			if(_dropDownList._selectingByMouse)
			{
				DroppedDown = false;
			}

		}

		private void evt_DoubleClick(object sender, EventArgs e) 
		{
			if(ComboStyle == ComboStyleEnum.SimpleCombo)
			{
				OnDoubleClick(e);	// fire the event
			}
		}

		private void evt_ColFootClick(object sender, ColEventArgs e)
		{
			OnColFootClick(e);
		}
		/// <summary>
		/// Processes a notification that the ColFootClick event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="ColEventArgs"/> that contains the event data.</param>
		protected virtual void OnColFootClick(ColEventArgs e)
		{
			if(ColFootClick != null)
			{
				ColFootClick(this, e);
			}
		}

		private void evt_ColHeadClick(object sender, ColEventArgs e)
		{
			OnColHeadClick(e);
		}
		/// <summary>
		/// Processes a notification that the ColHeadClick event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="ColEventArgs"/> that contains the event data.</param>
		protected virtual void OnColHeadClick(ColEventArgs e)
		{
			if(ColHeadClick != null)
			{
				ColHeadClick(this, e);
			}
		}

		private void evt_AfterSort(object sender, FilterEventArgs e)
		{
			OnAfterSort(e);
		}
		/// <summary>
		/// Processes a notification that the AfterSort event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="FilterEventArgs"/> that contains the event data.</param>
		protected virtual void OnAfterSort(FilterEventArgs e)
		{
			if(AfterSort != null)
			{
				AfterSort(this, e);
			}
		}

		private void evt_ColMove(object sender, ColMoveEventArgs e)
		{
			OnColMove(e);
		}
		/// <summary>
		/// Processes a notification that the ColMove event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="ColMoveEventArgs"/> that contains the event data.</param>
		protected virtual void OnColMove(ColMoveEventArgs e)
		{
			if(ColMove != null)
			{
				ColMove(this, e);
			}
		}

		private void evt_ColResize(object sender, ColResizeEventArgs e)
		{
			OnColResize(e);
		}
		/// <summary>
		/// Processes a notification that the ColResize event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="ColResizeEventArgs"/> that contains the event data.</param>
		protected virtual void OnColResize(ColResizeEventArgs e)
		{
			if(ColResize != null)
			{
				ColResize(this, e);
			}
		}

		/// <summary>
		/// Performs additional custom processes when the <see cref="ComboBoxContainer.ComboStyle"/> property is changed.
		/// </summary>
		/// <param name="e">The empty event object.</param>
		protected override void OnComboBoxStyleChanged(EventArgs e)
		{
			base.OnComboBoxStyleChanged(e);
			OnComboBoxStyleChange(EventArgs.Empty);
		}

		/// <summary>
		/// Performs additional custom processes when the ComboStyle attribute has changed.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"></see> that contains the event data.</param>
		[Obsolete("Please use OnComboBoxStyleChanged(), this method will be removed in next release.")]
		protected virtual void OnComboBoxStyleChange(EventArgs e)
		{
			if(ComboStyleChange != null)
			{
				ComboStyleChange(this, e);
			}
		}

		private void evt_DataSourceChanged(object sender, EventArgs e)
		{
			OnDataSourceChanged(e);
		}
		/// <summary>
		/// Processes a notification that the value of the DataSource property changed.
		/// </summary>		
		/// <param name="e">An <see cref="EventArgs"></see> that contains the event data.</param>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if(DataSourceChanged != null)
			{
				DataSourceChanged(this, e);
			}
		}

		private void evt_DisplayMemberChanged(object sender, EventArgs e)
		{
			OnDisplayMemberChanged(e);
		}

		private void evt_OnError(object sender, ErrorEventArgs e)
		{
			OnError(e);
		}
		/// <summary>
		/// Processes a notification that the Error event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="ErrorEventArgs"/> that contains the event data.</param>
		protected virtual void OnError(ErrorEventArgs e)
		{
			if(Error != null)
			{
				Error(this, e);
			}
		}
		/// <summary>
		/// Processes a notification that the value of the DisplayMember property changed.
		/// </summary>		
		/// <param name="e">An <see cref="EventArgs"></see> that contains the event data.</param>
		protected virtual void OnDisplayMemberChanged(EventArgs e)
		{
			if(DisplayMemberChanged != null)
			{
				DisplayMemberChanged(this, e);
			}
		}

		private void evt_FetchRowStyle(object sender, FetchRowStyleEventArgs e)
		{
			OnFetchRowStyle(e);
		}
		/// <summary>
		/// Processes a notification that the FetchRowStyle event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="FetchRowStyleEventArgs"/> that contains the event data.</param>
		protected virtual void OnFetchRowStyle(FetchRowStyleEventArgs e)
		{
			if(FetchRowStyle != null)
			{
				FetchRowStyle(this, e);
			}
		}

		private void evt_FetchCellStyle(object sender, FetchCellStyleEventArgs e)
		{
			OnFetchCellStyle(e);
		}
		/// <summary>
		/// Processes a notification that the FetchCellStyle event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="FetchCellStyleEventArgs"/> that contains the event data.</param>
		protected virtual void OnFetchCellStyle(FetchCellStyleEventArgs e)
		{
			if(FetchCellStyle != null)
			{
				FetchCellStyle(this, e);
			}
		}

		private void evt_FetchCellTips(object sender, FetchCellTipsEventArgs e)
		{
			OnFetchCellTips(e);
		}
		/// <summary>
		/// Processes a notification that the FetchCellTips event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="FetchCellTipsEventArgs"/> that contains the event data.</param>
		protected virtual void OnFetchCellTips(FetchCellTipsEventArgs e)
		{
			if(FetchCellTips != null)
			{
				FetchCellTips(this, e);
			}
		}

		private void evt_FetchScrollTips(object sender, FetchScrollTipsEventArgs e)
		{
			OnFetchScrollTips(e);
		}
		/// <summary>
		/// Processes a notification that the FetchScrollTips event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="FetchScrollTipsEventArgs"/> that contains the event data.</param>
		protected virtual void OnFetchScrollTips(FetchScrollTipsEventArgs e)
		{
			if(FetchScrollTips != null)
			{
				FetchScrollTips(this, e);
			}
		}

		/// <summary>
		/// Processes a notification that the GotFocus event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			hadFocus = true;

			// In DropdownList style the editor is hidden, so focus stays on the control itself.
			if (ComboStyle != ComboStyleEnum.DropdownList)
			{
				editor.Focus();
				editor.SelectAll();	
				ResetContentBackColor();
			}
		}

		/// <summary>
		/// Processes a notification that the LostFocus event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			hadFocus = false;

			if (ComboStyle != ComboStyleEnum.DropdownList)
			{
				// Reset the editor so it doesn't look so strange when you tab over it.
				editor.SelectionLength = 0;
				editor.SelectionStart = 0;
			}

			ResetContentBackColor();
		}

		/// <summary>
		/// Processes a notification that the MouseDown event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// If we had the focus, select the editor text
			if (hadFocus)
			{
				// The hadFocus flag is consumed on this click even in DropdownList style, where
				// nothing is selected.
				if (ComboStyle != ComboStyleEnum.DropdownList)
				{
					editor.Focus();
					editor.SelectAll();
				}
				hadFocus = false;
			}
			
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Processes a notification that the MouseWheel event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			// With allowMouseWheel off, the wheel is ignored entirely and the base handler is not
			// called either.
			if (this.allowMouseWheel)
			{
				base.OnMouseWheel(e);
                HandledMouseEventArgs hE = e as HandledMouseEventArgs;

				if (ComboStyle != ComboStyleEnum.SimpleCombo)
				{  // DropdownCombo or DropdownList
					// While the list is open, the wheel scrolls the list instead of changing the
					// selection.
					if (DroppedDown)
					{
						_dropDownList.ForwardMouseWheel(e);
						return;
					}
                    else if (ReadOnly || hE != null && hE.Handled) 
					{
						return;
					}

					KeyEventArgs ke;
					// Closed dropdown styles turn the wheel into arrow keys. A negative Delta
					// (wheel toward the user) acts as Down, and a positive one acts as Up.
					// ReadOnly, or a base handler that set Handled, stops this.
					if (e.Delta < 0) // Down
					{
						ke = new KeyEventArgs(Keys.Down);
					}
					else	// Up
					{
						ke = new KeyEventArgs(Keys.Up);
					}
					_dropDownList.ForwardKeyDown(ke);
				}
				else
				{ // SimpleCombo
					_dropDownList.ForwardMouseWheel(e);
				}
			}
		}

		private void evt_FormatText(object sender, FormatTextEventArgs e)
		{
			OnFormatText(e);
		}
		/// <summary>
		/// Processes a notification that the FormatText event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="FormatTextEventArgs"/> that contains the event data.</param>
		protected virtual void OnFormatText(FormatTextEventArgs e)
		{
			if(FormatText != null)
			{
				FormatText(this, e);
			}
		}

		private void evt_CurrentItemChanged(object sender, EventArgs e)
		{
			if (DesignMode == true)
			{
				return;
			}
			// This sets the editor text whatever the value of syncText, so a current item change
			// from the list always rewrites the text.
			editor.Text = GetSelectedItemText();
			OnItemChanged(e);
		}
		/// <summary>
		/// Fires ItemChanged
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnItemChanged(EventArgs e)
		{
			if(ItemChanged != null)
			{
				ItemChanged(this, e);
			}
		}

		private void UpdateEditorText()
		{
			// While a caller has syncText off, the editor keeps the text it was given.
			if (!syncText)
			{
				return;
			}

			// Update the editor text
			String s = GetSelectedItemText();
			if(s != editor.Text)
			{
				editor.Text = s;
			}

			// Show off the changes...
			if(ComboStyle != ComboStyleEnum.DropdownList && !ContainsFocus)
			{
				// An editable combo without focus shows its text unselected with the caret at the
				// start. A focused combo, or a DropdownList, selects the whole text.
				editor.SelectionLength = 0;
				editor.SelectionStart = 0;
			}
			else
			{
				editor.SelectAll();
			}
		}

		private void evt_RowChange(object sender, EventArgs e)
		{
			if (DesignMode)
				return;

			if (!syncText)
			{
				return;
			}
			UpdateEditorText();
			// SelectionChangeCommitted is raised only when _dropDownList._selectingByMouse is set, or when
			// _dropDownList._selectingByKey is set while the list is closed. RowChange is raised in every case
			// that reaches here.
			if (_dropDownList._selectingByMouse || (_dropDownList._selectingByKey && !DroppedDown) )
			{
				OnSelectionChangeCommitted(EventArgs.Empty);
			}

			OnRowChange(e);
		}
		/// <summary>
		/// Fires RowChange
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnRowChange(EventArgs e)
		{
			if(RowChange != null)
			{
				RowChange(this, e);
			}
		}

		private void evt_RowResize(object sender, CancelEventArgs e)
		{
			OnRowResize(e);
		}

		[Obsolete("This method is obselected.")]
		protected virtual void OnRowResize(CancelEventArgs e)
		{
			if(RowResize != null)
			{
				RowResize(this, e);
			}
		}

		private void evt_Scroll(object sender, CancelEventArgs e)
		{
			OnScroll(e);
		}
		/// <summary>
		/// Fires Scroll
		/// </summary>
		/// <param name="e">An <see cref="CancelEventArgs"/> that contains the event data.</param>
		protected virtual void OnScroll(CancelEventArgs e)
		{
			if(Scroll != null)
			{
				Scroll(this, e);
			}
		}

		private void evt_OwnerDrawItem(object sender, OwnerDrawCellEventArgs e)
		{
			OnDrawItem(e);
		}
		/// <summary>
		/// Fires OwnerDrawItem
		/// </summary>
		/// <param name="e">An <see cref="OwnerDrawCellEventArgs"/> that contains the event data.</param>
		protected virtual void OnDrawItem(OwnerDrawCellEventArgs e)
		{
			if(DrawItem != null)
			{
				DrawItem(this, e);
			}
		}
	
		/// <summary>
		/// Processes a notification that the DragDrop event has been fired.
		/// </summary>
		/// <param name="drgevent">An <see cref="DragEventArgs"/> that contains the event data.</param>
		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			// Cleared first, so a drop always ends a drag started by WM_MOUSEMOVE, even when the
			// drop is then ignored.
			this.dragging = false;
			if(!AllowDrop || !editor.Visible)
			{
				return;
			}
			
			base.OnDragDrop(drgevent);

			// get position of mouse in client coordinates
			System.Drawing.Point pt = System.Windows.Forms.Control.MousePosition;
			// EM_CHARFROMPOS needs editor client coordinates, not screen coordinates.
			pt = editor.PointToClient(pt);								

			//resolve text
			string str;

			try
			{
				// GetData returns null for non-text data. The ToString call then throws and the
				// empty catch drops the drop.
				str = drgevent.Data.GetData(DataFormats.Text).ToString();

				if (str != null && str.Length > 0)
				{
					int i = this.GetCharIndexFromPosition(pt);

					if (i >= 0) // add it to the zero based list
					{
						// insert text on drag location
						string dst = editor.Text;
						// The text is inserted at the character under the mouse, and the caret is
						// left before it. For example, dropping "X" at index 1 of "abc" gives
						// "aXbc" with the caret at 1.
						dst = dst.Insert(i, str);
						editor.Text = dst;

						editor.SelectionLength = 0;
						editor.SelectionStart = i;
					}
				}
			}
			catch 
			{
			}			
		}

		private bool HandleAutomaticDrag(DragEventArgs e)
		{
			if(!AllowDrop || !editor.Visible)
			{
				return false;
			}
						
			if(this.dragMode == DragModeEnum.Automatic)
			{
				if (e.Data.GetDataPresent(DataFormats.Text))
				{
					// get position of mouse in client coordinates
					System.Drawing.Point pt = System.Windows.Forms.Control.MousePosition;
					pt = editor.PointToClient(pt);

					// Text dropped back onto the current selection is refused. Any other text is
					// accepted as a copy.
					if (IsPointInSelection(pt))
						e.Effect = DragDropEffects.None; // okay - this is our selectedtext
					else
						e.Effect = DragDropEffects.Copy;
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
				// A true result means the effect was decided here, and the callers then skip the
				// base DragEnter or DragOver. In any mode other than Automatic, the base events
				// run instead.
				return true;
			}
			
			return false;
		}
			
		/// <summary>
		/// Processes a notification that the DragEnter event has been fired.
		/// </summary>
		/// <param name="drgevent">An <see cref="DragEventArgs"/> that contains the event data.</param>
		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			if(!AllowDrop || !editor.Visible)
			{
				return;
			}

			if(!HandleAutomaticDrag(drgevent))
			{
				base.OnDragEnter(drgevent);
			}
		}

		/// <summary>
		/// Processes a notification that the DragOver event has been fired.
		/// </summary>
		/// <param name="drgevent">An <see cref="DragEventArgs"/> that contains the event data.</param>
		protected override void OnDragOver(DragEventArgs drgevent)
		{
			if(!AllowDrop || !editor.Visible)
			{
				return;
			}
			
			if(!HandleAutomaticDrag(drgevent))
			{
				base.OnDragOver(drgevent);
			}
		}

	
		/// <summary>
		/// Occurs when the user changes a row in the list.
		/// </summary>
		protected internal virtual void OnSelectionChanging(CancelEventArgs e)
		{
			if(SelectionChanging != null)
			{
				SelectionChanging(this, e);
			}
		}
		private void evt_SelectionChanging(object sender, CancelEventArgs e)
		{
			if (SelectionChanging != null)
			{
				SelectionChanging(this, e);
			}
		}

		private void evt_SelChange(object sender, CancelEventArgs e)
		{
			OnSelChange(e);					
		}

		/// <summary>
		/// Occurs when the user changes selection range
		/// </summary>
		/// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs" />.</param>
		[Obsolete("Please use OnSelectionChanging instead.")]
		protected virtual void OnSelChange(CancelEventArgs e)
		{
			if(SelChange != null)
			{
				SelChange(this, e);
			}
		}

		/// <summary>
		/// Fires the SelectionChangeCommitted event
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		protected virtual void OnSelectionChangeCommitted(EventArgs e) 
		{
			if (SelectionChangeCommitted != null) 
			{
				SelectionChangeCommitted(this, e);
			}
		}

		
		private void evt_SelectedValueChanged( object sender, EventArgs e )
		{
			OnSelectedValueChanged(e);
		}
		/// <summary>
		/// Processes a notification that the value of the SelectedValue property changed.
		/// </summary>		
		/// <param name="e">An <see cref="EventArgs"></see> that contains the event data.</param>
		protected virtual void OnSelectedValueChanged( EventArgs e )
		{
			if(SelectedValueChanged != null)
			{
				SelectedValueChanged( this, e );
			}
		}

		/// <summary>
		/// Notifies when TextChanged fired
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
		/// <param name="sender">An <see cref="object"/> that fires the event.</param>
		private void OnEditorTextChanged(object sender, EventArgs e)
		{
			if(sender is Control && ((Control)sender).Focused)	// tracking text changes by keyboard
			{
				// While the user types, TextChanged handlers that move the selection do not push
				// the row's text back into the editor.
				syncText = false;
				base.OnTextChanged(e);
				syncText = true;
			}
			else												// setting Text property by code
			{
				base.OnTextChanged(e);
			}
			OnChange(e);
			if (ComboStyle == ComboStyleEnum.DropdownList)
			{
				// In DropdownList style the hidden editor's text is painted by DrawContent, so the
				// area must be repainted here.
				Invalidate(editor.Bounds);
			}
		}

		private void evt_TopIndexChange(object sender, SplitEventArgs e)
		{
			OnTopIndexChange(e);
		}
		/// <summary>
		/// Processes a notification that the TopIndexChange event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="SplitEventArgs"/> that contains the event data.</param>
		protected virtual void OnTopIndexChange(SplitEventArgs e)
		{
			if(TopIndexChange != null)
			{
				TopIndexChange(this, e);
			}
		}
	

		private void evt_UnboundColumnFetch(object sender, UnboundColumnFetchEventArgs e)
		{
			OnUnboundColumnFetch(e);
		}
		/// <summary>
		/// Processes a notification that the UnboundColumnFetch event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="UnboundColumnFetchEventArgs"/> that contains the event data.</param>
		protected virtual void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e)
		{
			if(UnboundColumnFetch != null)
			{
				UnboundColumnFetch(this, e);
			}
		}
	
		private void evt_ValueMemberChange(object sender, EventArgs e)
		{
			OnValueMemberChanged(e);
		}

		private void evt_TextUpdated( object sender, EventArgs e )
		{
			UpdateEditorText();
		}	

		/// <summary>
		/// Fires NotInList event.
		/// </summary>
		protected void OnNotInList(NotInListEventArgs e)
		{
			if (NotInList != null)
				NotInList(this, e);
		}

		/// <summary>
		/// Fires Mismatch event.
		/// </summary>
		protected void OnMismatch(MismatchEventArgs e)
		{
			if (Mismatch != null)
				Mismatch(this, e);
		}

		/// <summary>
		/// Fires the ValueMemberChanged event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"></see> that contains the event data.</param>
		protected virtual void OnValueMemberChanged(EventArgs e)
		{
			if(ValueMemberChanged != null)
			{
				ValueMemberChanged(this, e);
			}
		}


		#endregion
		
		/// <summary>
		/// Processes a notification that the KeyDown event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="KeyEventArgs"/> that contains the event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if (ReadOnly || e.Handled) 
			{
				return;
			}

			switch(e.KeyCode) 
			{
				case Keys.Down:
				case Keys.Up:
					// Alt+Up or Alt+Down toggles the dropdown. The plain arrows move the list's
					// current row without opening it.
					if (e.Alt)
					{
						Capture = true;
						DroppedDown = !DroppedDown;
					}
					else
					{
						_dropDownList.ForwardKeyDown(e);
						e.Handled = true;
					}

					break;
				// F4 key - Toggle dropdown box
				case Keys.F4:	
					// Alt+F4 and Ctrl+F4 are left alone. Only a bare F4 (Shift allowed) toggles
					// the list.
					if (e.Alt || e.Control)
						break;
					Capture = true;
					DroppedDown = !DroppedDown;
					this.Cursor = Cursor;
					break;
				case Keys.PageUp:
				case Keys.PageDown:
					if (DroppedDown)
					{
						_dropDownList.ForwardKeyDown(e);
						e.Handled = true;
					}
					break;
				// Enter key
				case Keys.Enter:
					if (ComboStyle != ComboStyleEnum.SimpleCombo && DroppedDown)
					{	// DropdownCombo or DropdownList
						// SelectionChangeCommitted is raised and the list closes even when no row
						// is selected. The text is only copied from the row when one is selected.
						if (SelectedIndex >= 0)
						{
							Text = GetSelectedItemText();
						}
						OnSelectionChangeCommitted(EventArgs.Empty);
						DroppedDown = false;
					}
					else
					{	// SimpleCombo
						// This branch runs for SimpleCombo, and also for the other styles while
						// the list is closed. Empty text is ignored.
						if (editor.Text == "") 
						{
							return;
						}
			
						int i = -1;
						i = FindExactMatch(editor.Text);

						// Not found?
						if (i == -1) 
						{
							NotInListEventArgs e2 = new NotInListEventArgs(editor.Text, false);
							OnNotInList(e2);
							// A NotInList handler can add the item and set Retry, which repeats
							// the exact search once.
							if (e2.Retry)
								i = FindExactMatch(editor.Text);
						}

						// Did we find it this time?
						if (i >= 0)
						{
							SelectedIndex = i;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Processes a notification that the KeyPress event has been fired.
		/// </summary>
		/// <param name="e">An <see cref="KeyPressEventArgs"/> that contains the event data.</param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if (ReadOnly || e.Handled) 
			{
				return;
			}

			// ESC and Enter are excluded so that they do not trigger AutoDropDown.
			if(e.KeyChar == 27) // 27 = ESC
			{
				return;
			}

			if(e.KeyChar == 13) // 13 = Enter
			{
				return;
			}

			// with AutoDropDown, any key typed in the editor opens the dropdown list
			if (this.AutoDropDown && !this.DroppedDown)
			{
				this.DroppedDown = true;

				this.Capture = true;

				// let the cursor follow the captured control
				this.Cursor = null;
			}

			if (ComboStyle == ComboStyleEnum.DropdownList)
			{
				// The editor is hidden in DropdownList style, so typed characters go to the list
				// for its incremental search.
				_dropDownList.ForwardKeyPress(e);
			}
		}

		#region helper functions

		// matches incremental prefix
		private int FindPrefixMatch(string prefix)
		{
			// The prefix search uses the user's MatchCompare mode. FindExactMatch always forces
			// MatchCompareEnum.Equal.
			return _dropDownList.FindMatch(prefix, MatchCol, MatchCompare, false, true);
		}

		// exactly match
		private int FindExactMatch(string text)
		{
			return _dropDownList.FindMatch(text, MatchCol, MatchCompareEnum.Equal, false, true);
		}

		private string GetTextAfterBackspace()
		{
			String s = editor.Text, r = s;
			int begin = editor.SelectionStart;
			int length = editor.SelectionLength;
			
			// With a selection, Backspace removes the selection; otherwise it removes the
			// character before the caret. For example, "abcd" with the caret at 2 gives "acd".
			// Start 1 with length 2 gives "ad". At the start with no selection, the text is
			// unchanged.
			if(length > 0)
			{
				r = s.Remove(begin, length);
			}
			else if( begin > 0)
			{
				r = s.Remove(begin - 1, 1);
			}
			return r;
		}

		private string GetTextAfterKey(Keys key)
		{
			string s = editor.Text, r = s;
			int begin = editor.SelectionStart;
			int length = editor.SelectionLength;
			// Empty text stays empty for every key.
			if (s == string.Empty)
			{
				return string.Empty;
			}

			switch(key)
			{
				case Keys.Delete:
				{
					// Delete at the end of the text with no selection removes nothing.
					if (begin < s.Length)
					{
						r = s.Remove(begin, length > 0 ? length : 1);
					}
					break;
				}
				case Keys.Delete | Keys.Control:
				{
					if(length > 0)
					{
						r = s.Remove(begin, length);
					}
					else
					{
						r = s.Substring(0, begin);
					}
					break;
				}
				// Shift+Delete is treated like Backspace.
				case Keys.Delete | Keys.Shift:
				{
					r = GetTextAfterBackspace();
					break;
				}
			}

			return r;
		}

		private string GetTextAfterClipboard(string text, bool remove)
		{
			string s = editor.Text, r = s;
			int begin = editor.SelectionStart;
			int length = editor.SelectionLength;

			if (remove)
			{
				if (length > 0)
				{
					r = s.Remove(begin, length);
				}
			}
			else
			{
				// Paste replaces the selection and then inserts at the selection start. For
				// example, "abcd" with "bc" selected and "XY" pasted gives "aXYd". Cut or clear
				// with no selection leaves the text unchanged.
				if (length > 0)
				{
					r = s.Remove(begin, length);
				}
				r = r.Insert(begin, text);
			}

			return r;
		}

		private string GetTextAfterChar(char ch)
		{
			bool bBack = false;

			// 8: Back
			if(ch == 8) 
			{
				bBack = true;
			}

			// backspace
			if(bBack)
			{
				return GetTextAfterBackspace();
			}

			// any other
			string s = editor.Text, r = s;
			int begin = editor.SelectionStart;
			int length = editor.SelectionLength;

			// remove selected text
			if(length > 0)
			{
				// For example, "abcd" with "bc" selected and 'x' typed gives "axd".
				r = s.Remove(begin, length);
			}

			//  add new char
			r = r.Insert(begin, ch.ToString());
			return r;
		}

#endregion
		
		/// <summary>
		/// Provides the ability to prefilter keyboard and mouse messages and process windows messages that are received before they are dispatched
		/// </summary>
		/// <param name="m">A <see cref="Message"></see> by reference.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool PrefilterMsg(ref Message m)
		{
			// A message the base filter consumed is not looked at here.
			if (base.PrefilterMsg(ref m))
			{
				return true;
			}

			int x;
			int y;

			Point p;

			IDataObject o = null;

			switch(m.Msg)
			{
				case Win32.WM_CHAR:
				case Win32.WM_SYSCHAR:
				case Win32.WM_IME_CHAR:
				{
					char a = (char) m.WParam;
					return this.ProcessChar(a);
				}
				case Win32.WM_KEYDOWN:
				case Win32.WM_SYSKEYDOWN:
				{
					// The virtual key code is combined with the current modifiers, so
					// GetTextAfterKey can tell Delete, Ctrl+Delete and Shift+Delete apart.
					Keys a = ((Keys)(int)m.WParam);
					a |= ModifierKeys;
					return this.ProcessKeyDown(a);
				}
				case Win32.WM_PASTE:							// handle paste (clipboard)
				{
					o = Clipboard.GetDataObject();				// check that there is something in the clipboard
					// Only clipboard text is handled. Anything else falls through and returns
					// false.
					if (o != null && o.GetDataPresent(DataFormats.Text))
					{
						string t = (string)o.GetData(DataFormats.Text);	//get data from clipboard

						return this.ProcessClipboard(t, false);
					}
					break;
				}
				case Win32.WM_CUT:							// handle cut (clipboard)
				{
					o = Clipboard.GetDataObject();
			
					return this.ProcessClipboard(string.Empty, true);
				}
				case Win32.WM_CLEAR:							// handle clear
				{
					o = Clipboard.GetDataObject();

					return this.ProcessClipboard(string.Empty, true);
				}
				case Win32.WM_RBUTTONDOWN:
				case Win32.WM_RBUTTONUP:
				case WM_MBUTTONDOWN:
				case WM_MBUTTONUP:
					// With a ContextMenuStrip, right and middle button messages go straight to
					// WndProc. In design mode false is still returned, so the designer also sees
					// the message.
					if(ContextMenuStrip != null)
					{
						WndProc(ref m);
						if (DesignMode) 
						{
							return false;
						} 
						else 
						{
							return true;
						}
					}

					break;
				case Win32.WM_LBUTTONDOWN:					// Handle drag and drop (toolbox)
					{
						// The Arrow cursor is set by WM_MOUSEMOVE only over selected text when
						// AllowDrag is on. A press there starts a possible drag instead of
						// reaching the editor.
						if (editor.Visible && editor.Cursor == System.Windows.Forms.Cursors.Arrow)
						{
							dragging = true;
							return true;
						}						
					}
					break;
				case Win32.WM_LBUTTONUP:						// Drag and drop handling
					{
						// The button went up over the selection without a drag, so the caret is
						// placed at the click point and the selection is cleared.
						if (editor.Cursor == System.Windows.Forms.Cursors.Arrow)
						{
							x = Win32.GET_X_LPARAM(m.LParam);
							y = Win32.GET_Y_LPARAM(m.LParam);
							p = new System.Drawing.Point(x, y);

							try
							{
								int i = this.GetCharIndexFromPosition(p);
								if (i >= 0) // add it to the zero based list
								{
									editor.SelectionStart = i;
								}
							}
							catch 
							{
							}
							editor.SelectionLength = 0;
						}
						this.dragging = false;
					}
					break;
				case Win32.WM_MOUSEWHEEL:
				{
					// While allowMouseWheel is on, the wheel message is consumed here.
					// OnMouseWheel does the work.
					if(this.allowMouseWheel)
					{
						return true;
					}
					break;
				}
				case Win32.WM_MOUSEMOVE:
				{
					if (editor.Visible)
					{
						x = Win32.GET_X_LPARAM(m.LParam);
						y = Win32.GET_Y_LPARAM(m.LParam);

						p = new System.Drawing.Point(x, y);

						// With no button held, the editor cursor only marks whether the pointer is
						// over the draggable selection.
						if (Control.MouseButtons == MouseButtons.None)
						{
							if (IsPointInSelection(p)) 
							{
								// use default cursor
								editor.Cursor = System.Windows.Forms.Cursors.Arrow;
							}
							else
							{
								// use I cursor
								editor.Cursor = System.Windows.Forms.Cursors.IBeam;
							}
						}
						else if (dragging && editor.SelectionLength > 0)
						{
							// A move with a button held after a press on the selection starts the
							// drag of the selected text.
							editor.DoDragDrop(editor.SelectedText, DragDropEffects.Move | DragDropEffects.Copy);
						}
					}
					break;
				}
			}

			return false;
		}

		private bool ProcessChar(char ch)
		{
			if(ReadOnly)
			{
				return false;
			}

			// Control characters are left to default handling, except Backspace (8).
			if(ch < 32 && ch != 8)
			{
				return false;
			}

			// 8: Back
			bool back = false;
			if(ch == 8) 
			{
				back = true;
			}

			// Back and AutoCompletion (prefilter char)
			if(back && AutoCompletion && LimitToList && editor.Text.Length >= 1)
			{
				// With AutoCompletion and LimitToList, a Backspace whose result is not an exact
				// item is swallowed. Example: "Apple" with "ple" selected would become "Ap", which
				// is not an item.
				int i = FindExactMatch(GetTextAfterBackspace());
				if(i == -1)
				{
					// SuperBack widens the selection by one character to the left instead. In the
					// example above, start 2 length 3 becomes start 1 length 4, selecting "pple".
					if(SuperBack && editor.SelectionStart > 0)
					{
						editor.SelectionStart--;
						editor.SelectionLength++;
					}
					
					return true;
				}
			}

			// Any character
			string s = GetTextAfterChar(ch);
			if(s != editor.Text)
			{
				return ApplyEditText(s, back);
			}

			return false;
		}

		private bool ProcessKeyDown(Keys key)
		{
			if(ReadOnly)
			{
				return false;
			}
			
			// The mask keeps the low 16 bits, which drops the modifier flags. Delete therefore
			// matches with or without Shift or Control.
			if(((int)key & 65535) == (int)Keys.Delete)
			{
				string s = GetTextAfterKey(key);
				if(s != editor.Text)
				{
					bool b = ApplyEditText(s, true);

					// The key was taken over here, so OnKeyDown is raised with the full key so the
					// application's key handlers still see it.
					if(b)
					{
						//put the info back in the application
						OnKeyDown(new KeyEventArgs(key));
					}			

					return b;
				}
			}
			
			return false;
		}

		private bool ProcessClipboard(string text, bool remove)
		{
			if(ReadOnly)
			{
				return false;
			}
			string s = GetTextAfterClipboard(text, remove);
			// When the text would not change, nothing is searched and false is returned.
			return (s != editor.Text) && ApplyEditText(s, false);
        }

		private bool ApplyEditText(string text, bool removing)
		{
			// Null text clears the selection.
			if(text == null)
			{
				SelectedIndex = -1;
				return false;
			}

            // In Normal mode with no DataSource there are no rows to match.
            if (DataMode == DataModeEnum.Normal && DataSource == null) 
			{
				return false;		// for non additem mode, no data is bound
			}

			int i = -1;
			bool limittolist = LimitToList;
			bool autoComplete = AutoCompletion;
			bool bExactlyMatched = false;
	
			// exactly match
			i = FindExactMatch(text);	
			// An exact match is tried first, and a prefix match only for non-empty text. An empty
			// text with no exact match also passes through the else branch, but i stays -1.
			if(i == -1 && text.Length > 0)
			{
				i = FindPrefixMatch(text);
			}
			else
			{
				bExactlyMatched = true;
			}

			if(i == -1)
			{
				// With LimitToList on, a text that matches nothing is rejected with a true return,
				// after the Mismatch event.
				if(limittolist)
				{
					MismatchEventArgs e = new MismatchEventArgs(text, false);
					OnMismatch(e);
					if(e.Reposition)
					{
						// set to blank
						int newidx = ListCount > 0 ? 0 : -1;
						// Reposition moves to the first row, or to -1 for an empty list. If that
						// is already the selection, no row change happens, so the editor text is
						// restored directly.
						if (SelectedIndex != newidx)
							SelectedIndex = newidx;
						else 
							this.editor.Text = GetSelectedItemText();
					}
					else if(removing && text.Length == 0)
					{
						SelectedIndex = -1;				// deselect
						editor.Text = GetSelectedItemText();	// selected index has ben set, editor should be reverted to the current row
						return false;					// tell we've not really done this.
					}

					// The rejected text never reaches the editor.
					return true;
				}

				// Without LimitToList, unmatched text clears the selection but keeps the typed
				// text, because syncText is off.
				syncText = false;
				SelectedIndex = -1;
				syncText = true;
				return false;								// We did not change the index
			}

			// A prefix match is not accepted as input when LimitToList is on and AutoCompletion is
			// off.
			if(!bExactlyMatched && limittolist && !autoComplete)
			{
				MismatchEventArgs e = new MismatchEventArgs(text, false);
				OnMismatch(e);

				return true;
			}

			if(autoComplete)
			{
				if(removing)
				{
					// When deleting, only an exact match moves the selection, and the editor keeps
					// the shortened text.
					if(SelectedIndex != i && bExactlyMatched)
					{
						syncText = false;
						SelectedIndex = i;
						syncText = true;
						return false;
					}
					else if(limittolist)
					{
						// With LimitToList on, a deletion that leaves only a prefix match is
						// rejected.
						MismatchEventArgs e = new MismatchEventArgs(text, false);
						OnMismatch(e);

						return true;
					}

				}
				else
				{
					// Typing with AutoCompletion selects the matched row, and its display text
					// replaces the editor text.
					if(SelectedIndex != i)
					{
						SelectedIndex = i;			// this fires text changed
					}
					else
					{
						editor.Text = GetSelectedItemText();
					}
					if(editor.Text.Length > text.Length)
					{
						// The completed part after the typed text is selected, found
						// case-insensitively. For example, typing "ap" that completes to "Apple"
						// gives 0 + 2 = 2, selecting "ple". If the typed text is not found,
						// Max(-1, 0) makes the selection start at its length.
						int idx = Math.Max(editor.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase), 0) + text.Length; // which ever, so returning -1 will not cause crashes

						editor.Select(idx, editor.Text.Length - idx);
					}
					else
					{
						// The match is no longer than the typed text, so the caret goes to the end
						// with nothing selected.
						editor.Select(editor.Text.Length, 0);
					}

					return true;
				}
			}
			else
			{
				// Without AutoCompletion the row follows the typed text, but the text itself is
				// kept.
				syncText = false;
				SelectedIndex = i;
				syncText = true;
			}

			return false;				// We did not change the index
		}


		private void UpdateOwnerDraw()
		{
			if (_dropDownList != null)
			{
				foreach (Split split in _dropDownList.Splits)
				{
					foreach (C1DisplayColumn column in split.DisplayColumns)
					{
						// Every column in every split gets OwnerDraw whenever DrawMode is anything
						// other than Normal.
						column.OwnerDraw = (DrawMode != DrawMode.Normal);
					}
				}
			}
		}

		/// <summary>
		/// Select the ctlEdit or DropdownList.
		/// </summary>
		public new void Select()
		{
			base.Select();
			// In DropdownList style the editor is hidden, so only the control itself is selected.
			if(ComboStyle != ComboStyleEnum.DropdownList)
			{
				if (editor != null)
					editor.Select();
			}
		}

		/// <summary>
		/// Controls the font and color of cells within a list, column, or split according to value.
		/// </summary>
		[C1Description("C1Combo.AddCellStyle", "Controls the font and color of cells within a list, column, or split according to value.")]
		public void AddCellStyle(CellStyleFlag conditional, Style style)
		{
			_dropDownList.AddCellStyle(conditional, style);
		}

		/// <summary>
		/// Add a new item to the end in the AddItem mode.
		/// </summary>
		[C1Description("C1Combo.AddItem", "Add a new item to the end in the AddItem mode.")]
		public void AddItem(string newItem)
		{
			_dropDownList.AddItem(newItem);
		}

		/// <summary>
		/// Sets the column titles in the AddItem mode.
		/// </summary>
		[C1Description("C1Combo.AddItemTitles", "Sets the column titles in the AddItem mode.")]
		public void AddItemTitles(string titles)
		{
			_dropDownList.AddItemTitles(titles);
		}

		/// <summary>
		/// Starting bulk load operation in the AddItem mode.
		/// </summary>
		/// <remarks>
		/// For backward compatibility, simply redirects to SuspendBinding
		/// </remarks>
		[Obsolete("Please use SuspendBinding(), this method will be removed in next release.")]
		[Browsable(false)]
		public void AddItemBegin()
		{
			_dropDownList.SuspendBinding();
		}

		/// <summary>
		/// Adds a new item to the end in the AddItem mode.
		/// </summary>
		/// <remarks>
		/// For backward compatibility, simply redirects to AddItem
		/// </remarks>
		[Obsolete("Please use AddItem(), this method will be removed in next release.")]
		[Browsable(false)]
		public void AddItemF(string newItem)
		{
			AddItem(newItem);
		}

		/// <summary>
		/// Ending bulk load operation in the AddItem mode.
		/// </summary>
		/// <remarks>
		/// For backward compatibility, simply redirects to ResumeBinding
		/// </remarks>
		[Obsolete("Please use ResumeBinding(), this method will be removed in next release.")]
		[Browsable(false)]
		public void AddItemEnd()
		{
			_dropDownList.ResumeBinding();
		}

		/// <summary>
		/// Temporary suspension of data binding notifications from the datasource.
		/// </summary>
		[C1Description("C1Combo.SuspendBinding", "Temporary suspension of data binding notifications from the datasource.")]
		public void SuspendBinding()
		{
			_dropDownList.SuspendBinding();
		}

		/// <summary>
		/// Resumes data binding notification from the datasource.			
		/// </summary>
		[C1Description("C1Combo.ResumeBinding", "Resumes data binding notification from the datasource.")]
		public void ResumeBinding()
		{
			_dropDownList.ResumeBinding();
		}

		/// <summary>
		/// Controls the font and color of cells within a list, column, or split according to their contents.
		/// </summary>
		[C1Description("C1Combo.AddRegexCellStyle", "Controls the font and color of cells within a list, column, or split according to their contents.")]
		public void AddRegexCellStyle(CellStyleFlag conditional, Style style, string regex)
		{
			_dropDownList.AddRegexCellStyle(conditional, style, regex);
		}

		/// <summary>
		/// Remove the specific Regex format.
		/// </summary>
		/// <param name="condition"></param>
		public void ClearRegexCellStyle(CellStyleFlag condition)
		{
			_dropDownList.ClearRegexCellStyle(condition);
		}

		/// <summary>
		/// Clear the specific regex style.
		/// </summary>
		/// <param name="condition"></param>
		/// <param name="regex"></param>
		public void ClearRegexCellStyle(CellStyleFlag condition, string regex)
		{
			_dropDownList.ClearRegexCellStyle(condition, regex);
		}

		/// <summary>
		///  Returns an image of the drop down list control.
		/// </summary>
		[C1Description("C1Combo.CaptureImage", "Returns an image of the drop down list control.")]
		public void CaptureImage()
		{
			_dropDownList.CaptureImage();
		}

		/// <summary>
		/// Returns the cell position for a set of coordinates. 
		/// </summary>
		[C1Description("C1Combo.CellContaining", "Returns the cell position for a set of coordinates.")]
		public bool CellContaining(int x, int y, out int rowAt, out int colAt)
		{
			return _dropDownList.CellContaining(x, y, out rowAt, out colAt);
		}

		/// <summary>
		/// Returns the column index containing the specified coordinate. 
		/// </summary>
		[C1Description("C1Combo.ColContaining", "Returns the column index containing the specified coordinate.")]
		public int ColContaining(int x)
		{
			return _dropDownList.ColContaining(x);
		}

		/// <summary>
		/// Removes a cell condition established with a previous call to the AddCellStyle method. 
		/// </summary>
		[C1Description("C1Combo.ClearCellStyle", "Removes a cell condition established with a previous call to the AddCellStyle method.")]
		public void ClearCellStyle(CellStyleFlag conditional)
		{
			_dropDownList.ClearCellStyle(conditional);
		}

		/// <summary>
		/// Restores the default list layout. 
		/// </summary>
		[C1Description("C1Combo.ClearFields", "Restores the default list layout.")]
		public void ClearFields()
		{
			_dropDownList.ClearFields();
		}
    
		/// <summary>
		/// Clear all of the items in the AddItem mode. 
		/// </summary>
		[C1Description("C1Combo.ClearItems", "Clear all of the items in the AddItem mode.")]
		public void ClearItems()
		{
			_dropDownList.ClearItems();
		}

		/// <summary>
		/// Deselects all selected columns in the current split. 
		/// </summary>
		[C1Description("C1Combo.ClearSelCols", "Deselects all selected columns in the current split.")]
		public void ClearSelCols()
		{
			_dropDownList.ClearSelCols();	
		}

		/// <summary>
		/// Clears all selected rows.
		/// </summary>
		[C1Description("C1Combo.ClearSelected", "Clears all selected rows.")]
		public void ClearSelected()
		{
            // Both the current index and the multi-selection set are cleared.
            _dropDownList.SelectedIndex = -1;
			_dropDownList.SelectedIndices.Clear();
		}
    
		/// <summary>
		/// Closes the dropdown list of the combo.
		/// </summary>
		[C1Description("C1Combo.CloseCombo", "Closes the dropdown list of the combo.")]
		public void CloseCombo()
		{
			// this also resets the ComboState
			DroppedDown = false;
		}

		/// <summary>
		/// Finds the first (zero-based) row index such that the cell text populated in the column specified by 
		/// the DisplayMember property starts with string s. 
		/// </summary>
		[C1Description("C1Combo.FindString", "Finds the first row index such that the cell text starts with string s in the column specified by the DisplayMember property.")]
		public int FindString(string s)
		{
			return _dropDownList.FindString(s);
		}

		/// <summary>
		/// Starts a search with the row specified by the startIndex parameter and finds the first index such that
		/// the cell text populated in the column specified by the DisplayMember property starts with string s. 
		/// </summary>
		[C1Description("C1Combo.FindString2", "Finds the first row index after startIndex such that the cell text starts with string s in the column specified by the DisplayMember property.")]
		public int FindString(string s, int startIndex)
		{
			return _dropDownList.FindString(s, startIndex);
		}

		/// <summary>
		/// Starts a search with the row and column specified by the startIndex and col parameters 
		/// and finds the first row index such that the cell text starts with string s.
		/// </summary>
		[C1Description("C1Combo.FindString3", "Finds the first row index after startIndex such that the cell text starts with string s in the given column.")]
		public int FindString(string s, int startIndex, int col)
		{
			return _dropDownList.FindString(s, startIndex, col);
		}

		/// <summary>
		/// Starts a search with the row and column specified by the startIndex and field parameters 
		/// and finds the first row index such that the cell text starts with string s.
		/// </summary>
		[C1Description("C1Combo.FindString3", "Finds the first row index after startIndex such that the cell text starts with string s in the given column.")]
		public int FindString(string s, int startIndex, string field)
		{
			return _dropDownList.FindString(s, startIndex, field);
		}


		/// <summary>
		/// Finds the first row index such that the cell text is exactly same with string s in the column specified by
		/// the DisplayMember property.
		/// </summary>
		[C1Description("C1Combo.FindStringExact", "Finds the first row index such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
		public int FindStringExact(string s)
		{
			return _dropDownList.FindStringExact(s);
		}

		/// <summary>
		/// Finds the first row index after startIndex such that the cell text is exactly same with string s in the
		/// given column.
		/// </summary>
		[C1Description("C1Combo.FindStringExact2", "Finds the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
		public int FindStringExact(string s, int startIndex, int col)
		{
			return _dropDownList.FindStringExact(s, startIndex, col);
		}

		/// <summary>
		/// Finds the first row index after startIndex such that the cell text is exactly same with string s in the
		/// given column.
		/// </summary>
		[C1Description("C1Combo.FindStringExact2", "Finds the first row index after startIndex such that the cell text is exactly same with string s in the given column.")]
		public int FindStringExact(string s, int startIndex, string field)
		{
			return _dropDownList.FindStringExact(s, startIndex, field);
		}

		/// <summary>
		/// Finds the first row index after startIndex such that the cell text is exactly same with string s in the
		/// column specified by the DisplayMember property.
		/// </summary>
		[C1Description("C1Combo.FindStringExact3", "Finds the first row index after startIndex such that the cell text is exactly same with string s in the column specified by the DisplayMember property.")]
		public int FindStringExact(string s, int startIndex)
		{
			return _dropDownList.FindStringExact(s, startIndex);
		}

		/// <summary>
		/// Get the cell text for C1Combo.
		/// </summary>
		[C1Description("C1Combo.GetItemText", "Get the cell text for C1Combo.")]
		public string GetItemText(int rowIndex, int colIndex)
		{
			return _dropDownList.GetItemText(rowIndex, colIndex);
		}

		/// <summary>
		/// Gets the cell text for any cell.
		/// </summary>
		[C1Description("C1Combo.GetItemText2", "Gets the cell text for any cell.")]
		public string GetItemText(int rowIndex, string colName)
		{		
			return _dropDownList.GetItemText(rowIndex, colName);
		}

		/// <summary>
		/// Holds the current column/field layout.
		/// </summary>
		[C1Description("C1Combo.HoldFields", "Holds the current column/field layout.")]
		public void HoldFields()
		{
			_dropDownList.HoldFields();
		}

		/// <summary>
		/// Do not use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Will be removed in next release.")]
		public void HideDefaultContextMenu(){}

		/// <summary>
		/// Do not use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Obsolete("Will be removed in next release.")]
		public void ShowDefaultContextMenu(){}


		/// <summary>
		/// Inserts a horizontal split at the specified index.
		/// </summary>
		[C1Description("C1Combo.InsertHorizontalSplit", "Inserts a horizontal split at the specified index.")]
		public void InsertHorizontalSplit(int idx)
		{
			_dropDownList.InsertHorizontalSplit(idx);			
		}

		/// <summary>
		/// Inserts a new item at the index position in the AddItem mode.
		/// </summary>
		[C1Description("C1Combo.InsertItem", "Inserts a new item at the index position in the AddItem mode.")]		
		public  void InsertItem(string newItem, int index)
		{
			_dropDownList.InsertItem(newItem, index);
		}

		/// <summary>
		/// Inserts a vertical split at the specified index.
		/// </summary>
		[C1Description("C1Combo.InsertVerticalSplit", "Inserts a vertical split at the specified index.")]
		public void InsertVerticalSplit(int idx)
		{
			_dropDownList.InsertVerticalSplit(idx);
		}

		/// <summary>
		/// Drops down the list of the combo.
		/// </summary>
		[C1Description("C1Combo.OpenCombo", "Drops down the list of the combo.")]
		public void OpenCombo()
		{
			if(!Enabled) return;

			// Mouse capture is taken before the list opens, matching the keyboard paths.
			this.Capture = true;
			DroppedDown = true ;
		}
		
		/// <summary>
		/// Returns one of the PointAtEnum constants, which indicates the kind of 
		/// list element beneath the specified coordinate pair.
		/// </summary>
		[C1Description("C1Combo.PointAt", "Returns one of the PointAtEnum constants, which indicates the kind of list element beneath the specified coordinate pair.")]
		public PointAtEnum PointAt(int x, int y)
		{
			return _dropDownList.PointAt(x, y);
		}

		/// <summary>
		/// Re-establishes the connection with the bound data source.
		/// </summary>
		[C1Description("C1Combo.Rebind", "Re-establishes the connection with the bound data source.")]
		public void Rebind()
		{
			_dropDownList.Rebind();
			// The height is recomputed because the row count can change on rebind.
			DropDownControl.Height = DropDownHeight;
		}

		/// <summary>
		/// Re-establishes the connection with the bound data source.
		/// </summary>
		[C1Description("C1Combo.Rebind", "Re-establishes the connection with the bound data source.")]
		public void Rebind(bool holdFields)
		{
			_dropDownList.Rebind(holdFields);
			DropDownControl.Height = DropDownHeight;
		}

		/// <summary>
		/// Removes a horizontal split at the specified index.
		/// </summary>
		[C1Description("C1Combo.RemoveHorizontalSplit", "Removes a horizontal split at the specified index.")]
		public void RemoveHorizontalSplit(int idx)
		{
			_dropDownList.RemoveHorizontalSplit(idx);
		}

		/// <summary>
		/// Removes the item at the given position in the AddItem mode.
		/// </summary>
		[C1Description("C1Combo.RemoveItem", "Removes the item at the given position in the AddItem mode.")]
		public void RemoveItem(int index)
		{
			// This is a no-op outside AddItem mode.
			if(_dropDownList.DataMode != DataModeEnum.AddItem)
				return;

			// The index is read before removal, so the editor text is refreshed only when the
			// removed row was the selected one.
			int oldIdx = this.SelectedIndex;
			_dropDownList.RemoveItem(index);

			// if the removed item is the current item, the text should also be refreshed
			if (oldIdx >= 0 && oldIdx == index)
				this.UpdateEditorText();
		}

		/// <summary>
		/// Removes a vertical split at the specified index.
		/// </summary>
		[C1Description("C1Combo.RemoveVerticalSplit", "Removes a vertical split at the specified index.")]
		public void RemoveVerticalSplit(int idx)
		{
			_dropDownList.RemoveVerticalSplit(idx);
		}

		/// <summary>
		/// 	Returns the zero-based index of the display row containing the specified coordinate.
		/// </summary>
		[C1Description("C1Combo.RowContaining", "Returns the zero-based index of the display row containing the specified coordinate.")]
		public int RowContaining(int y)
		{
			return _dropDownList.RowContaining(y);
		}

		/// <summary>
		/// Returns the Y coordinate of the top of a visible row.
		/// </summary>
		[C1Description("C1Combo.RowTop", "Returns the Y coordinate of the top of a visible row.")]
		public int RowTop(int y)
		{
			return _dropDownList.RowTop(y);
		}

		/// <summary>
		/// Scrolls the list data area by the specified number of rows and columns.
		/// </summary>
		[C1Description("C1Combo.ScrollCtl", "Scrolls the list data area by the specified number of rows and columns.")]
		public void ScrollCtl(int cols, int rows)
		{
			_dropDownList.ScrollCtl(cols, rows);
		}

		/// <summary>
		/// Selects specified text in a combo box's text box.
		/// </summary>
		[C1Description("C1Combo.Select", "Selects specified text in a combo box's text box.")]
		public void Select(int start, int length)
		{
			editor.Focus();
			editor.Select(start, length);
		}

		/// <summary>
		/// Selects all of the text in a combo box's text box.
		/// </summary>
		[C1Description("C1Combo.SelectAll", "Selects all of the text in a combo box's text box.")]
		public void SelectAll()
		{
			editor.Focus();
			editor.SelectAll();	
		}

		/// <summary>
		/// Updates the cell data for the AddItem mode.
		/// </summary>
		[C1Description("C1Combo.SetAddItemData", "Updates the cell data for the AddItem mode.")]
		public void SetAddItemData(int row, int col, string data)
		{
			_dropDownList.SetAddItemData(row, col, data);
		}

		/// <summary>
		/// Sorts a specific column for the control.
		/// </summary>
		[C1Description("C1Combo.Sort", "Sorts a specific column for the control.")]
		public void Sort(int col, SortDirEnum dir)
		{
			_dropDownList.Sort( col, dir );
		}

		/// <summary>
		/// Sorts a specific column for the control.
		/// </summary>
		[C1Description("C1Combo.Sort", "Sorts a specific column for the control.")]
		public void Sort(string colName, SortDirEnum dir)
		{
			_dropDownList.Sort(colName, dir);
		}

		/// <summary>
		/// Returns the Index value of the split containing the specified coordinate pair.
		/// </summary>
		[C1Description("C1Combo.SplitContaining", "Returns the Index value of the split containing the specified coordinate pair.")]
		public int SplitContaining(int x, int y)
		{
			return _dropDownList.SplitContaining(x, y);	
		}


		#region internal property implementation

		/// <summary>
		/// Returns the width of the dropdown portion.
		/// </summary>
		internal override int GetDropDownWidth()
		{
			// A non-negative DropDownWidth uses the base width. A negative value takes the width
			// from _dropDownList.GetItemCount(). Both are capped at the largest window width the
			// system allows.
			if(DropDownWidth >= 0)
			{
				return Math.Min(base.GetDropDownWidth(), SystemInformation.MaxWindowTrackSize.Width);
			}
			else
			{
				return _dropDownList != null ? Math.Min(_dropDownList.GetItemCount(), SystemInformation.MaxWindowTrackSize.Width) : 0;
			}
		}

		#endregion internal property implementation

		private void InitDropDownList()
		{
			// The list starts hidden, outside the tab order, with single selection and no
			// validation.
			_dropDownList.Visible = false;
			_dropDownList.TabStop = false;
			_dropDownList.AllowColSelect = false;
			_dropDownList.Text = "_dropDownList";
			_dropDownList.SpringMode = false;
			_dropDownList.SelectionMode = SelectionModeEnum.One;

			_dropDownList.CausesValidation = false;

			_dropDownList._autoSelect = false;
			_dropDownList.AddItemSeparator = ';';
			_dropDownList.AllowRowSizing = RowSizingEnum.AllRows; 
			_dropDownList.BackColor = System.Drawing.SystemColors.Window;
			_dropDownList.Caption = "";
			_dropDownList.CaptionHeight = _dropDownList.CaptionStyle.Font.Height + 4;
			_dropDownList.DeadAreaBackColor = System.Drawing.Color.Empty;
			_dropDownList.MatchCompare = MatchCompareEnum.PartiallyEqual;
			_dropDownList.MatchEntry = MatchEntryEnum.Standard; 
			_dropDownList.ItemHeight = _dropDownList.Style.Font.Height + 2;
			_dropDownList.ScrollTips = false;
			_dropDownList.Size = new System.Drawing.Size(120, 160);
		}

		private void AttachListEvents()
		{
			_dropDownList.Click += new EventHandler(evt_Click); 
			_dropDownList.DoubleClick += new EventHandler(evt_DoubleClick);
			_dropDownList.ColFootClick += new ColEventHandler(evt_ColFootClick);
			_dropDownList.ColHeadClick += new ColEventHandler(evt_ColHeadClick);
			_dropDownList.ColMove += new ColMoveEventHandler(evt_ColMove);
			_dropDownList.ColResize += new ColResizeEventHandler(evt_ColResize);
			_dropDownList.AfterSort += new FilterEventHandler(evt_AfterSort);
			_dropDownList.DataSourceChanged += new EventHandler(evt_DataSourceChanged);
			_dropDownList.DisplayMemberChanged += new EventHandler(evt_DisplayMemberChanged);
			_dropDownList.Error += new ErrorEventHandler(evt_OnError);
			_dropDownList.FetchCellStyle += new FetchCellStyleEventHandler(evt_FetchCellStyle);
			_dropDownList.FetchCellTips += new FetchCellTipsEventHandler(evt_FetchCellTips);
			_dropDownList.FetchRowStyle += new FetchRowStyleEventHandler(evt_FetchRowStyle);
			_dropDownList.FetchScrollTips += new FetchScrollTipsEventHandler(evt_FetchScrollTips);
			_dropDownList.FormatText += new FormatTextEventHandler(evt_FormatText);
			_dropDownList.ChangeHandler += new EventHandler(evt_CurrentItemChanged);
			_dropDownList.LeftColChange += new SplitEventHandler(evt_LeftColChange);
			_dropDownList.RowChange += new EventHandler(evt_RowChange);
			_dropDownList.RowResize += new CancelEventHandler(evt_RowResize);
			_dropDownList.OnScroll += new CancelEventHandler(evt_Scroll);
			_dropDownList.OwnerDrawCell += new OwnerDrawCellEventHandler(evt_OwnerDrawItem);
			_dropDownList.SelChange += new CancelEventHandler(evt_SelChange);
			_dropDownList.SelectionChanging += new CancelEventHandler(evt_SelectionChanging);
			_dropDownList.SelectedValueChanged += new EventHandler(evt_SelectedValueChanged);
			_dropDownList.TopIndexChange += new SplitEventHandler(evt_TopIndexChange);
			_dropDownList.UnboundColumnFetch += new UnboundColumnFetchEventHandler(evt_UnboundColumnFetch);
			_dropDownList.ValueMemberChanged += new EventHandler(evt_ValueMemberChange);
			_dropDownList.SelectedTextChanged += new EventHandler(evt_TextUpdated);
		}

		private void DetachListEvents()
		{
			if (_dropDownList != null)
			{
				_dropDownList.Click -= new EventHandler(evt_Click);
				_dropDownList.DoubleClick -= new EventHandler(evt_DoubleClick);
				_dropDownList.ColFootClick -= new ColEventHandler(evt_ColFootClick);
				_dropDownList.ColHeadClick -= new ColEventHandler(evt_ColHeadClick);
				_dropDownList.ColMove -= new ColMoveEventHandler(evt_ColMove);
				_dropDownList.ColResize -= new ColResizeEventHandler(evt_ColResize);
				_dropDownList.AfterSort -= new FilterEventHandler(evt_AfterSort);
				_dropDownList.DataSourceChanged -= new EventHandler(evt_DataSourceChanged);
				_dropDownList.DisplayMemberChanged -= new EventHandler(evt_DisplayMemberChanged);
				_dropDownList.Error -= new ErrorEventHandler(evt_OnError);
				_dropDownList.FetchCellStyle -= new FetchCellStyleEventHandler(evt_FetchCellStyle);
				_dropDownList.FetchCellTips -= new FetchCellTipsEventHandler(evt_FetchCellTips);
				_dropDownList.FetchRowStyle -= new FetchRowStyleEventHandler(evt_FetchRowStyle);
				_dropDownList.FetchScrollTips -= new FetchScrollTipsEventHandler(evt_FetchScrollTips);
				_dropDownList.FormatText -= new FormatTextEventHandler(evt_FormatText);
				_dropDownList.ChangeHandler -= new EventHandler(evt_CurrentItemChanged);
				_dropDownList.LeftColChange -= new SplitEventHandler(evt_LeftColChange);
				_dropDownList.RowChange -= new EventHandler(evt_RowChange);
				_dropDownList.RowResize -= new CancelEventHandler(evt_RowResize);
				_dropDownList.OnScroll -= new CancelEventHandler(evt_Scroll);
				_dropDownList.OwnerDrawCell -= new OwnerDrawCellEventHandler(evt_OwnerDrawItem);
				_dropDownList.SelChange -= new CancelEventHandler(evt_SelChange);
				_dropDownList.SelectionChanging -= new CancelEventHandler(evt_SelectionChanging);
				_dropDownList.SelectedValueChanged -= new EventHandler(evt_SelectedValueChanged);
				_dropDownList.TopIndexChange -= new SplitEventHandler(evt_TopIndexChange);
				_dropDownList.UnboundColumnFetch -= new UnboundColumnFetchEventHandler(evt_UnboundColumnFetch);
				_dropDownList.ValueMemberChanged -= new EventHandler(evt_ValueMemberChange);
				_dropDownList.SelectedTextChanged -= new EventHandler(evt_TextUpdated);
			}
		}

		private void AttachEditorEvents()
		{
			editor.TextChanged += new System.EventHandler(this.OnEditorTextChanged);
		}

		private void DetachEditorEvents()
		{
            if ((object)editor != null)
			{
				editor.TextChanged -= new System.EventHandler(this.OnEditorTextChanged);
			}
		}
		
		#region abstract methods
		internal override void ConfigureContentControl(System.Windows.Forms.Control control)
		{
			var textEditor = control as EditorCtrl;
			if (textEditor == null)
				return;

            // The editor is shown for DropdownCombo and SimpleCombo only. DropdownList paints its
            // text in DrawContent.
            textEditor.Visible = !(ComboStyle == ComboStyleEnum.DropdownList);
            textEditor.Name = Name;
		}

		internal override void PrepareDropDownControl(System.Windows.Forms.Control control)
		{
            DropDownList dropDown	= control as DropDownList;

            if (dropDown == null) 
            {
                return;
            }

            if (ComboStyle == ComboStyleEnum.SimpleCombo)
            {
                dropDown.BorderStyle = BorderStyle.Fixed3D;
            }
            else
            {
                dropDown.BorderStyle = BorderStyle.FixedSingle;
            }
		}

		/// <summary>
		/// Sizes the combo around its parts when its list is resized; the list's height itself is
		/// set by the combo (DropDownHeight) rather than fitted to whole rows.
		/// </summary>
		internal void AutoSizeControlInternal()
		{
			UpdateHeight();
		}

		internal override void DrawContent(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds, bool focused)
		{
			// The text is painted here only in DropdownList style with the editor hidden.
			if (ComboStyle == ComboStyleEnum.DropdownList && editor != null && !editor.Visible)
			{
				// An empty or negative area has nothing to paint.
				if(bounds.Width <= 0 || bounds.Height <= 0)
				{
					return;
				}

                var drawCellHandled = false;
				Color backColor;
				// When disabled, a themed control (useCustomPaint) keeps EditorBackColor.
				// Otherwise SystemColors.Control is used. Focus always uses ActiveCaption.
				if (useCustomPaint)
					backColor = Enabled ? focused ? SystemColors.ActiveCaption : EditorBackColor : EditorBackColor;
				else
					backColor = Enabled ? focused ? SystemColors.ActiveCaption : EditorBackColor : SystemColors.Control;
				// Disabled text is GrayText unless KeepForeColor is on.
				var foreColor = Enabled ? focused ? SystemColors.ActiveCaptionText : EditorForeColor : KeepForeColor ? EditorForeColor : SystemColors.GrayText;
				var oHA = AlignHorzEnum.General;
				var tHA = StringAlignment.Near;
				var oTA = TextAlign;

				switch (oTA)
				{
					case HorizontalAlignment.Left:
						{
							tHA = StringAlignment.Near;
							oHA = AlignHorzEnum.Near;
							break;
						}
					case HorizontalAlignment.Center:
						{
							tHA = StringAlignment.Center;
							oHA = AlignHorzEnum.Center;
							break;
						}
					case HorizontalAlignment.Right:
						{
							tHA = StringAlignment.Far;
							oHA = AlignHorzEnum.Far;
							break;
						}
				}

				// DrawItem is raised only when DrawMode is not Normal and there is a current row.
				// A handler that sets Handled replaces the default painting below.
				if (DrawMode != DrawMode.Normal && Row >= 0)
				{
					Style ondrawStyle = new Style();
					ondrawStyle.BackColor = backColor;
					ondrawStyle.ForeColor = foreColor;
					ondrawStyle.Font = editor.Font;
					ondrawStyle.HorizontalAlignment = oHA;

					switch (VerticalAlign)
					{
						case VerticalAlignEnum.Top:
							ondrawStyle.VerticalAlignment = AlignVertEnum.Top;
							break;
						case VerticalAlignEnum.Middle:
							ondrawStyle.VerticalAlignment = AlignVertEnum.Center;
							break;
						case VerticalAlignEnum.Bottom:
							ondrawStyle.VerticalAlignment = AlignVertEnum.Bottom;
							break;
					}

					OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(graphics, bounds, Split, Row, Col, editor.Text, ondrawStyle);
					e.DrawCellFlags = DrawCellFlags.All;
					this.OnDrawItem(e);
					drawCellHandled = e.Handled;
				}

				if (!drawCellHandled)
				{
					// Text is drawn on one line, right to left when RightToLeft is Yes.
					StringFormat sf = new StringFormat(StringFormatFlags.NoWrap | ((this.RightToLeft == System.Windows.Forms.RightToLeft.Yes) ? StringFormatFlags.DirectionRightToLeft : 0));
					sf.Alignment = tHA;
					switch (VerticalAlign)
					{
						case VerticalAlignEnum.Top:
							sf.LineAlignment = StringAlignment.Near;
							break;
						case VerticalAlignEnum.Middle:
							sf.LineAlignment = StringAlignment.Center;
							break;
						case VerticalAlignEnum.Bottom:
							sf.LineAlignment = StringAlignment.Far;
							break;
					}

					using (System.Drawing.Brush backBrush = new SolidBrush(backColor))
						graphics.FillRectangle(backBrush, bounds);

					using (System.Drawing.Brush foreBrush = new SolidBrush(foreColor))
						graphics.DrawString(editor.Text, editor.Font, foreBrush, bounds, sf);
				}
			}
			else if (ComboStyle == ComboStyleEnum.DropdownCombo && editor != null)
			{
				// In DropdownCombo the visible editor paints its own text, so it is only
				// invalidated.
				editor.Invalidate();
			}
		}

		internal override void ResetContentBackColor() 
		{
			if (editor == null)
				return;

			Color defaultBackColor	= SystemColors.Window;
			Color backColor			= Color.Empty;
		
			// SystemColors.Control replaces the editor color only when the color is the default
			// Window and the editor is read-only or disabled. A custom color is kept in every
			// state.
			if (EditorBackColor == defaultBackColor && (editor.ReadOnly || !Enabled))
			{
				backColor = SystemColors.Control;
			}
			else
			{
				backColor = EditorBackColor;
			}
			if (editor.BackColor!= backColor)
			{
				editor.BackColor	= backColor;
			}

			Invalidate();
		}
		#endregion

		internal override bool IsOwnHandle(System.IntPtr handle)
		{
			// While the list has a mouse button down, any handle counts as this control's own.
			if(this._dropDownList.InMouseDown)
			{
				return true;
			}
			else
			{
				return base.IsOwnHandle(handle);
			}
		}

		#region mfc string emulation

		internal string GetLastMemberName(string memberName)
		{
			// Returns the part after the last dot. For example, "Orders.Name" gives "Name", and a
			// name without dots is returned as is.
			string[] array = memberName.Split('.');

			if(array.GetLength(0) > 0)
			{
				return array[array.GetLength(0) - 1];
			}
			else
			{
				return memberName;
			}
		}

		/// <summary>
		/// Returns the text that is in the row at the index parameter.
		/// </summary>
		private string GetItemDisplayText(int index)
		{
			// A negative index (no selection) gives empty text.
			if (index < 0)
			{
				return "";
			}
			try
			{
				string s = GetLastMemberName(DisplayMember);
				// With a DisplayMember, the text is read by the last member name. Otherwise it
				// falls back to _dropDownList.GetItemTextTranslated(index, 0).
				if (s != null && s.Length > 0)
				{
					return _dropDownList.GetItemTextTranslated(index, s);
				}
				else
				{
					return _dropDownList.GetItemTextTranslated(index, 0);
				}
			}
			catch
			{
				// Any failure while reading the row gives empty text instead of an exception.
				return "";
			}
		}

		private string GetSelectedItemText()
		{
			return GetItemDisplayText(SelectedIndex);
		}

		#endregion

		private int GetCharIndexFromPosition(Point point)
		{
			return Win32.SendMessage(editor.Handle, Win32.EM_CHARFROMPOS, 0, Win32.IntPtrFromPoint(point));
		}



		internal bool IsPointInSelection(Point point)
		{
			int begin = editor.SelectionStart;
			int length = editor.SelectionLength;

			// Only a non-empty selection with AllowDrag on can be hit.
			if (allowDrag && length > 0) 
			{
				try 
				{
					int cp = GetCharIndexFromPosition(point);
					// For an edit control, EM_CHARFROMPOS puts the character index in the low word
					// and the line index in the high word.
					cp = Win32.LOWORD(cp);

					// The end is inclusive. For example, begin 2 with length 3 matches character
					// positions 2 to 5.
					if (cp >= begin && cp <= begin + length)
						return true;
				} 
				catch 
				{
					return false;	// outside text
				}
			}

			return false;
		}

		internal void NotifyDesignChanged() 
		{
			// Outside design mode this does nothing. Changing and then changed is sent for the
			// whole component, and any exception from the service is swallowed.
			if (base.DesignMode)
			{
				IComponentChangeService uiService = (IComponentChangeService)this.Site.GetService(typeof(IComponentChangeService));
				if (uiService != null)
				{
					try
					{
						uiService.OnComponentChanging(this, null);
						uiService.OnComponentChanged(this, null, null, null);
					}
					catch
					{
					}
				}
			}
		}

        /// <summary>
        /// Hides the drop-down list and raises the <see cref="ComboBoxContainer.CloseUp"/> event.
        /// </summary>
        protected override void PerformCloseUp()
        {
            if (_dropDownList != null)
            {
                // Multi-selection is cleared on every close-up attempt, including one that is then
                // skipped.
                _dropDownList.SelectedIndices.Clear();

                // The base close-up is skipped while _dropDownList.TipWindow is visible and its _takingFocus is
                // set.
                if (_dropDownList.TipWindow != null && _dropDownList.TipWindow.Visible && _dropDownList.TipWindow._takingFocus)
                    return;
            }

            base.PerformCloseUp();
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void C1EditorInitialize(object value, IDictionary atts)
		{
            // An attribute in atts wins. Otherwise the parent's value is used, or this control's
            // own value when there is no parent.
            Font = (Font)Ensure(atts, "Font", (Parent != null ? Parent.Font : this.Font));
            BackColor = (Color)Ensure(atts, "BackColor", (Parent != null ? Parent.BackColor : this.BackColor));
            ForeColor = (Color)Ensure(atts, "ForeColor", (Parent != null ? Parent.ForeColor : this.ForeColor));
            Text = value is string ? value as string : value.ToString();
		}

		static object Ensure(IDictionary atts, string key, object value)
		{
			// A key that is present is returned as stored, even when its value is null.
			return atts.Contains(key) ? atts[key] : value;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public UITypeEditorEditStyle C1EditorGetStyle()
		{
			return UITypeEditorEditStyle.DropDown;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public object C1EditorGetValue()
		{
			return Text;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool C1EditorValueIsValid()
		{
			// The value is valid when a row is selected, or when free text is allowed.
			return SelectedIndex > -1 || !LimitToList;
        }

        /// <summary>
        /// Gets or sets the padding within the control.
        /// </summary>
        /// <value>Always return default value of the System.Windows.Forms.Control.Padding property.</value>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Padding Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }

        /// <summary>
        /// Occurs when the System.Windows.Forms.Control.Padding property value changes.
        /// The event is not available on Control.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new event EventHandler PaddingChanged
        {
            add { base.PaddingChanged += value; }
            remove { base.PaddingChanged -= value; }
        }

        /// <summary>
        /// Returns the value of the System.Windows.Forms.Control.BackgroundImageLayout
        /// property exclusively.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set { base.BackgroundImageLayout = value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new event EventHandler BackgroundImageLayoutChanged
        {
            add { base.BackgroundImageLayoutChanged += value; }
            remove { base.BackgroundImageLayoutChanged -= value; }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new event EventHandler BackgroundImageChanged
        {
            add { base.BackgroundImageChanged += value; }
            remove { base.BackgroundImageChanged -= value; }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object theme)
		{
			// A null theme restores the non-themed defaults.
			if (theme == null)
			{
				ResetTheme();
				return;
			}

			// copy theme attributes into self-defined
			ThemeAccessor tu = new ThemeAccessor(theme);

			// background color
			Color c = tu.GetColor("C1TrueDBGrid\\BaseControlProperties\\BackColor", SystemColors.Control);
			// The BackColor property of a Windows Forms control rejects colors with transparency
			// by throwing ArgumentException. The fallback keeps the RGB channels and makes the
			// color fully opaque.
			try
			{
				BackColor = c;
			}
			catch (ArgumentException)
			{
				BackColor = Color.FromArgb(255, c);
			}
			DeadAreaBackColor = BackColor;

			// fore color
			ForeColor = tu.GetColor("C1TrueDBGrid\\BaseControlProperties\\ForeColor", SystemColors.ControlText);

			// base font
			if (tu.HasValue("C1TrueDBGrid\\Styles\\Normal\\Font"))
				Font = themeFont = tu.GetFont("C1TrueDBGrid\\Styles\\Normal\\Font");
			else
				ResetThemeFont();

			// flat style
			FlatStyle = FlatModeEnum.Flat;

			// editor's border and fore color
			EditorForeColor = tu.GetColor("C1Input\\C1TextBox\\Default\\ForeColor", SystemColors.WindowText);
			// Only a brush that resolves to a SolidBrush gives the editor a background color. Any
			// other brush leaves EditorBackColor as it was.
			BackgroundStyle eb = tu.GetBackgroundBrush("C1Input\\C1TextBox\\Default\\Background", null);
			if (eb != null)
			{
				SolidBrush b0 = eb.CreateBrush(new Rectangle(0, 0, 1, 1)) as SolidBrush;

				if (b0 != null)
					EditorBackColor = b0.Color;
			}
			BorderStyle = BorderStyle.FixedSingle;

			// styles
			var ddc		= "C1Input\\C1DropDownControl";
			var ddb		= ddc + "\\Button";
			var default1= "\\Default";
			var hot		= "\\Hot";
			var hp		= "\\HotPressed";
			var focused	= "\\Focused";
			var ro		= "\\Readonly";
			var disabled= "\\Disabled";
			var ule		= ddc + "\\Underline";

			string bd0	= ddb + default1 + "\\BorderColor";
			string bk0	= ddb + default1 + "\\Background";
			string fr0	= ddb + default1 + "\\ForeColor";

			string bd1	= ddb + hot + "\\BorderColor";
			string bk1	= ddb + hot + "\\Background";
			string fr1	= ddb + hot + "\\ForeColor";

			string bd2	= ddb + hp + "\\BorderColor";
			string bk2	= ddb + hp + "\\Background";
			string fr2	= ddb + hp + "\\ForeColor";

			string bd3	= ddb + disabled + "\\BorderColor";
			string bk3	= ddb + disabled + "\\Background";
			string fr3	= ddb + disabled + "\\ForeColor";

			string bde = "C1Input\\C1DropDownControl\\Default\\BorderColor";
			string bdh = "C1Input\\C1DropDownControl\\Hot\\BorderColor";

			string und = ule + default1 + "\\Color";
			string ulh = ule + hot + "\\Color";
			string ulf = ule + focused + "\\Color";
			string ulr = ule + ro + "\\Color";
			string uld = ule + disabled + "\\Color";

			string caldate	= "C1CalendarView\\C1DateEdit\\Calendar\\Common\\Background";
			string calselectedDate = "C1CalendarView\\C1DateEdit\\Calendar\\Day\\Selected\\Background";

			// the width for underline
			ColorSchemes.Default.Width = tu.GetInt(ule + default1 + "\\Width", 0);
			ColorSchemes.Hot.Width = tu.GetInt(ule + hot + "\\Width", 0);
			ColorSchemes.Focused.Width = tu.GetInt(ule + focused + "\\Width", 0);
			ColorSchemes.ReadOnly.Width = tu.GetInt(ule + ro + "\\Width", 0);
			ColorSchemes.Disabled.Width = tu.GetInt(ule + disabled + "\\Width", 0);

			// corner
			Corners = tu.GetInt("BaseThemeProperties\\Geometry\\Corners\\Smallest", 0);
			DropDownCorners = tu.GetInt("BaseThemeProperties\\Geometry\\Corners\\Smallest", 0);
			
			// default
			ButtonImages.DefaultAppearance.ForeColor = tu.GetColor(fr0, SystemColors.ControlText);
			var bc = SystemColors.Control;
			var eu = tu.GetBackgroundBrush(bk0, null) as ThemeColorValue;

			if (eu != null)
			{
				ButtonImages.DefaultAppearance.BackColor = eu.Color;
			}
			else
			{
				// When the theme has no button background, the calendar background is used
				// instead.
				ThemeColorValue dtb = tu.GetBackgroundBrush(caldate, null) as ThemeColorValue;
				if (dtb != null)
				{
					ButtonImages.DefaultAppearance.BackColor = dtb.Color;
				}
			}

			if (ButtonImages.DefaultAppearance.BackColor == ButtonImages.DefaultAppearance.ForeColor)		// color invisible, use selecteddate background
			{
				ButtonImages.DefaultAppearance.BackColor = tu.GetColor(calselectedDate, SystemColors.Control);
			}

			bc = ButtonImages.DefaultAppearance.BackColor;

			// A missing border color falls back to the button's foreground color.
			ButtonImages.DefaultAppearance.BorderColor = tu.GetColor(bd0, ButtonImages.DefaultAppearance.ForeColor);
			ButtonImages.DefaultAppearance.Padding = 1;

			// hot
			eu = tu.GetBackgroundBrush(bk1, null) as ThemeColorValue;
			// do NOT make it inherit from hot as most claim transparency for Hot
			ButtonImages.FirstAppearance.BackColor = eu != null? eu.Color : bc;
			ButtonImages.FirstAppearance.ForeColor = tu.GetColor(fr1, SystemColors.ControlText);
			ButtonImages.FirstAppearance.BorderColor = tu.GetColor(bd1, ButtonImages.FirstAppearance.ForeColor);
			ButtonImages.FirstAppearance.Padding = 1;

			// hotpressed
			eu = tu.GetBackgroundBrush(bk2, null) as ThemeColorValue;
			ButtonImages.ThirdAppearance.BackColor = eu != null? eu.Color : bc;
			ButtonImages.ThirdAppearance.ForeColor = tu.GetColor(fr2, SystemColors.ControlText);
			ButtonImages.ThirdAppearance.BorderColor = tu.GetColor(bd2, ButtonImages.ThirdAppearance.ForeColor);
			ButtonImages.ThirdAppearance.Padding = 1;

			// disabled
			eu = tu.GetBackgroundBrush(bk3, null) as ThemeColorValue;
			// A missing disabled background reuses the default button background in bc.
			ButtonImages.SecondAppearance.BackColor = eu != null ? eu.Color : bc;
			ButtonImages.SecondAppearance.ForeColor = tu.GetColor(fr3, SystemColors.ControlText);
			ButtonImages.SecondAppearance.BorderColor = tu.GetColor(bd3, ButtonImages.SecondAppearance.ForeColor);
			ButtonImages.SecondAppearance.Padding = 1;

			// glyph
			ButtonImages.SourceImage = tu.GetImage("C1InputPanel\\Elements\\Miscellaneous\\ArrowDownGlyph", null);

			// underline color
			ColorSchemes.Default.Color = tu.GetColor(und, Color.Transparent);
			ColorSchemes.Hot.Color = tu.GetColor(ulh, Color.Transparent);
			ColorSchemes.Focused.Color = tu.GetColor(ulf, Color.Transparent);
			ColorSchemes.ReadOnly.Color = tu.GetColor(ulr, Color.Transparent);
			ColorSchemes.Disabled.Color = tu.GetColor(uld, Color.Transparent);

			// border color:
			if (!ShouldSerializeEditorBorderColor())
			{
				// When EditorBorderColor was not set by the user, the theme sets both the normal
				// and the active border. Otherwise only customBorderColor changes, so the user's
				// color stays.
				normalBorderColor = customBorderColor = tu.GetColor(bde,
					System.Drawing.SystemColors.ControlDarkDark);
				activeBorderColor = tu.GetColor(bdh, SystemColors.ControlDarkDark);
			}
			else
			{
				customBorderColor = tu.GetColor(bde,
					System.Drawing.SystemColors.ControlDarkDark);
			}

			// styles
			C1List.ApplyThemeToStyle(tu, Style, "C1TrueDBGrid\\Styles\\Normal\\");
			C1List.ApplyThemeToStyle(tu, EvenRowStyle, "C1TrueDBGrid\\Styles\\EvenRow\\");
			C1List.ApplyThemeToStyle(tu, FooterStyle, "C1TrueDBGrid\\Styles\\Footer\\");
			C1List.ApplyThemeToStyle(tu, HeadingStyle, "C1TrueDBGrid\\Styles\\Heading\\");
			C1List.ApplyThemeToStyle(tu, HighLightRowStyle, "C1TrueDBGrid\\Styles\\HighLightRow\\");
			C1List.ApplyThemeToStyle(tu, OddRowStyle, "C1TrueDBGrid\\Styles\\OddRow\\");
			C1List.ApplyThemeToStyle(tu, SelectedStyle, "C1TrueDBGrid\\Styles\\Selected\\");
			useCustomPaint = true;		// activate theme in case of normal painting
		}

		private void ResetThemeFont()
		{
			// The font is reset only if it is still the theme's font, so a font set after theming
			// survives.
			if (Object.Equals(Font, themeFont))
				ResetFont();
			themeFont = null;
		}

		private void ResetTheme()
		{
			// style
			Style.Reset();
			EvenRowStyle.Reset();
			FooterStyle.Reset();
			HeadingStyle.Reset();
			HighLightRowStyle.Reset();
			OddRowStyle.Reset();
			SelectedStyle.Reset();
			
			ResetThemeFont();	// font

			FlatStyle = FlatModeEnum.System;

			// editor's border and fore color
			if (!ShouldSerializeEditorBorderColor())
			{
				// The border color is reset only when the user did not set one explicitly.
				useCustomPaint = false;	// reset border color
				ResetEditorBorderColor();
			}

			// back colors
			BackColor = Color.FromArgb(0xf0, 0xf0, 0xf0);
			ForeColor = SystemColors.ControlText;

			RowDivider.Style = LineStyleEnum.Single;
			RowDivider.Color = Color.DarkGray;
			RowSubDividerColor = Color.DarkGray;

			EditorForeColor = SystemColors.WindowText;
			EditorBackColor = SystemColors.Window;

			FlatStyle = FlatModeEnum.System;

			DeadAreaBackColor = this.BackColor;
			useCustomPaint = false;
		}
	}
}
