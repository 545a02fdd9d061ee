namespace C1.Win.List
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Win.List.ListBase;
    using C1.Win.List.Localization;
    using C1.Win.List.Util;
    using View = C1.Win.List.ListBase.View;

    /// <summary>
    /// Represents a multi-column list box bound to a data source or filled with items.
    /// </summary>
    [ToolboxItem(true)]
    [ComplexBindingProperties("DataSource", "DataMember")]
    [C1Description("C1List", "Represents a multi-column list box.")]
    public partial class C1List : C1ListBase
    {
        private PrintInfo _printInfo;
        private bool _selectionEventsSuspended;

        /// <summary>
        /// Set by the accessibility objects while they look up a neighbouring split, and restored
        /// after.
        /// </summary>
        internal bool _accessibilityNavigating;

        /// <summary>
        /// AutoSelect: when data arrives, the row at the data source's current position is
        /// selected.
        /// </summary>
        internal bool _autoSelect;

        /// <summary>
        /// True while the current selection change comes from a mouse press on a row of this
        /// list; it stays set until the click that ends the press has been raised.
        /// </summary>
        internal bool _selectingByMouse;

        /// <summary>
        /// True while the current selection change comes from a key handled by this list.
        /// </summary>
        internal bool _selectingByKey;

        /// <summary>
        /// Raised when the text of the selected row may have changed while its index stayed the
        /// same (new data, a new sort order).
        /// </summary>
        internal event EventHandler SelectedTextChanged;

        #region Constructors

        /// <summary>
        /// Creates a list with one split.
        /// </summary>
        public C1List() : base()
        {
        }

        /// <summary>
        /// Creates the list that a <see cref="C1Combo"/> drops down; the derived list keeps its
        /// owner.
        /// </summary>
        /// <param name="owner">The combo that owns the list.</param>
        protected internal C1List(C1Combo owner) : this()
        {
        }

        #endregion

        #region Views

        /// <summary>
        /// The list's splits select rows on clicks and keys, so they are list views; in
        /// MultipleLines mode they show each row on several lines.
        /// </summary>
        internal override View CreateView()
        {
            if (dataViewMode == DataViewEnum.MultipleLines)
                return new SubLineColumnSplit(this);
            return new ListBoxView(this);
        }

        internal override View CreateView(View view)
        {
            if (dataViewMode == DataViewEnum.MultipleLines)
                return new SubLineColumnSplit(view);
            return new ListBoxView(view);
        }

        /// <summary>
        /// The list itself, in the role in which the drop-down reads it: its splits with their
        /// scroll bars, and the width it needs.
        /// </summary>
        internal C1List ListBoxEx
        {
            get { return this; }
        }

        /// <summary>
        /// The splits, each with its own scroll bars.
        /// </summary>
        internal IEnumerable ListBars
        {
            get { return _splits; }
        }

        /// <summary>
        /// The width in pixels that shows every visible column of every split column: record
        /// selectors, columns and vertical scroll bar of each, plus the list's border.
        /// </summary>
        internal int GetWindowStyle()
        {
            int width = Width - ClientRect.Width;
            for (int col = 0; col < _splits.Columns; col++)
            {
                View view = _splits[0, col];
                width += view.RecordSelectorWidth + view.ComputeColumnsWidth() + SystemInformation.VerticalScrollBarWidth;
            }
            return width;
        }

        /// <summary>
        /// The divider drawn between the lines of one row in MultipleLines mode.
        /// </summary>
        internal GridLines SubLineDivider
        {
            get { return GridLinesOverride; }
        }

        #endregion

        #region Selection

        /// <summary>
        /// Number of rows in the list.
        /// </summary>
        internal int GetListCount()
        {
            return ListCount;
        }

        /// <summary>
        /// The selection mode in force: none in the designer, else <see cref="C1ListBase.SelectionMode"/>.
        /// </summary>
        internal SelectionModeEnum EffectiveSelectionMode
        {
            get { return IsDesignTime() ? SelectionModeEnum.None : SelectionMode; }
        }

        /// <summary>
        /// Takes one row out of the selection; while selection events are suspended the removal
        /// raises no SelectionChanged.
        /// </summary>
        internal void DeselectRow(int row)
        {
            int pos = selectedIndices.IndexOf(row);
            if (pos >= 0)
                selectedIndices.RemoveItem(pos, !_selectionEventsSuspended);
        }

        internal void SuspendSelectionEvents()
        {
            _selectionEventsSuspended = true;
        }

        internal void ResumeSelectionEvents()
        {
            _selectionEventsSuspended = false;
        }

        /// <summary>
        /// Selects the row at the data source's current position.
        /// </summary>
        internal void SelectCurrentPosition()
        {
            if (_currencyManager != null && _currencyManager.Position >= 0 && _currencyManager.Position < ListCount)
                SelectedIndex = _currencyManager.Position;
        }

        /// <summary>
        /// Gets or sets whether a user can select columns by clicking their headers.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1List.AllowColSelect", "Enables/disables interactive column selection.")]
        public bool AllowColSelect
        {
            get { return _splitter.ActiveView.allowHeaderClick; }
            set
            {
                foreach (Split split in _splits)
                    split.AllowColSelect = value;
            }
        }

        /// <summary>
        /// Gets or sets whether a click on a column header sorts the list by that column.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("C1List.AllowSort", "Specifies if a user is allowed to sort by clicking a column header.")]
        public bool AllowSort
        {
            get { return _allowSort; }
            set { _allowSort = value; }
        }

        /// <summary>
        /// Removes every column; the next binding creates its columns again.
        /// </summary>
        [C1Description("C1List.ClearFields", "Clears the current column/field layout.")]
        public void ClearFields()
        {
            columns.Clear();
            _splitter.ClearDisplayColumns();
            autoCreateColumns = true;
            Invalidate();
        }

        #endregion

        #region Mouse and keyboard

        /// <summary>
        /// A left press on a row, on its record selector or on the select-all box of the header
        /// selects as the selection mode says.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            _selectingByMouse = false;
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
                return;
            Point pt = new Point(e.X, e.Y);
            ListBoxView view = _splitter.GetViewAt(pt) as ListBoxView;
            // A press that started a resize or a column move selects nothing.
            if (view == null || view.dragState != DragState.None)
                return;
            int row, col;
            if (!view.HitTestAll(pt, out row, out col))
            {
                col = 0;
                if (!view.HitTestRecordSelector(pt, out row))
                {
                    if (SelectionMode != SelectionModeEnum.CheckBox || !ShowHeaderCheckBox || !view.getRecordSelectorRect(-1).Contains(pt))
                        return;
                    row = -1;
                }
            }
            _selectingByMouse = true;
            view.OnListClick(pt, row, col);
        }

        /// <summary>
        /// The click that ends a press on a row is the last step that belongs to that press.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            _selectingByMouse = false;
        }

        /// <summary>
        /// Tracks the row under the mouse.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ListBoxView view = _splitter.GetViewAt(new Point(e.X, e.Y)) as ListBoxView;
            if (view != null)
                view.HandleMouseMove(new Point(e.X, e.Y), _hotTracking);
        }

        /// <summary>
        /// Up, Down, PageUp, PageDown and Space move or toggle the selection of a list view;
        /// other keys go to the split.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            _selectingByMouse = false;
            _selectingByKey = true;
            try
            {
                ListBoxView view = _splitter.ActiveView as ListBoxView;
                switch (e.KeyCode)
                {
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.PageUp:
                    case Keys.PageDown:
                    case Keys.Space:
                    case Keys.Enter:
                    case Keys.End:
                    case Keys.Home:
                    case Keys.Left:
                    case Keys.Right:
                        if (view != null)
                        {
                            view.OnListKeyDown(e);
                            e.Handled = true;
                        }
                        break;
                }
                base.OnKeyDown(e);
            }
            finally
            {
                _selectingByKey = false;
            }
        }

        #endregion

        #region Data

        /// <summary>
        /// New data changes the text of the selected row; with AutoSelect the data source's
        /// current row is selected.
        /// </summary>
        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);
            if (_autoSelect)
                SelectCurrentPosition();
            if (SelectedTextChanged != null)
                SelectedTextChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// A new sort order puts another row under the selected index.
        /// </summary>
        protected override void OnAfterSort(FilterEventArgs e)
        {
            base.OnAfterSort(e);
            if (SelectedTextChanged != null)
                SelectedTextChanged(this, EventArgs.Empty);
        }

        #endregion

        #region Printing

        /// <summary>
        /// Gets the settings and commands for printing, previewing and saving the list.
        /// </summary>
        [C1Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("C1List.PrintInfo", "Returns a PrintInfo object that controls printing of the list.")]
        public PrintInfo PrintInfo
        {
            get
            {
                if (_printInfo == null)
                    _printInfo = new PrintInfo(this);
                return _printInfo;
            }
        }

        /// <summary>
        /// Occurs when a cell whose column is owner-drawn is printed.
        /// </summary>
        [C1Description("C1List.OwnerDrawCellPrint", "Fires when a cell of an owner-drawn column is printed.")]
        public event OwnerDrawCellEventHandler OwnerDrawCellPrint;

        /// <summary>
        /// Occurs when the page header is printed and <see cref="C1.Win.List.PrintInfo.OwnerDrawPageHeader"/> is set.
        /// </summary>
        [C1Description("C1List.OwnerDrawPageHeader", "Fires when the page header is printed and PrintInfo.OwnerDrawPageHeader is True.")]
        public event OwnerDrawPageEventHandler OwnerDrawPageHeader;

        /// <summary>
        /// Occurs when the page footer is printed and <see cref="C1.Win.List.PrintInfo.OwnerDrawPageFooter"/> is set.
        /// </summary>
        [C1Description("C1List.OwnerDrawPageFooter", "Fires when the page footer is printed and PrintInfo.OwnerDrawPageFooter is True.")]
        public event OwnerDrawPageEventHandler OwnerDrawPageFooter;

        internal void RaiseOwnerDrawCellPrint(OwnerDrawCellEventArgs e)
        {
            if (OwnerDrawCellPrint != null)
                OwnerDrawCellPrint(this, e);
        }

        internal void RaiseOwnerDrawPageHeader(OwnerDrawPageEventArgs e)
        {
            if (OwnerDrawPageHeader != null)
                OwnerDrawPageHeader(this, e);
        }

        internal void RaiseOwnerDrawPageFooter(OwnerDrawPageEventArgs e)
        {
            if (OwnerDrawPageFooter != null)
                OwnerDrawPageFooter(this, e);
        }

        #endregion

        #region Accessibility and themes

        /// <summary>
        /// Creates the accessible object of the list, whose children are its splits.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            return new ListAccessibleObject(this);
        }

        /// <summary>
        /// Copies what a theme holds under <paramref name="path"/> into a style: background,
        /// fore colour, font, alignment, padding and borders. What the theme does not hold stays
        /// as it was.
        /// </summary>
        internal static void ApplyThemeToStyle(ThemeAccessor tu, Style style, string path)
        {
            BackgroundStyle back = tu.GetBackgroundBrush(path + "Background", null);
            if (back != null)
            {
                using (Brush brush = back.CreateBrush(new Rectangle(0, 0, 1, 1)))
                {
                    if (brush is SolidBrush)
                        style.BackColor = ((SolidBrush)brush).Color;
                }
            }
            if (tu.HasValue(path + "ForeColor"))
                style.ForeColor = tu.GetColor(path + "ForeColor");
            if (tu.HasValue(path + "Font"))
                style.Font = tu.GetFont(path + "Font");
            if (tu.HasValue(path + "HorizontalAlignment"))
                style.HorizontalAlignment = tu.GetEnum(path + "HorizontalAlignment", style.HorizontalAlignment);
            if (tu.HasValue(path + "VerticalAlignment"))
                style.VerticalAlignment = tu.GetEnum(path + "VerticalAlignment", style.VerticalAlignment);
            if (tu.HasValue(path + "Padding"))
            {
                Padding pad = tu.GetThickness(path + "Padding");
                style.Padding = new System.Drawing.Printing.Margins(pad.Left, pad.Right, pad.Top, pad.Bottom);
            }
            if (tu.HasValue(path + "BorderColor"))
                style.Borders.Color = tu.GetColor(path + "BorderColor");
            if (tu.HasValue(path + "Borders"))
            {
                Padding borders = tu.GetThickness(path + "Borders");
                style.Borders.Left = borders.Left;
                style.Borders.Top = borders.Top;
                style.Borders.Right = borders.Right;
                style.Borders.Bottom = borders.Bottom;
            }
        }

        #endregion
    }
}
