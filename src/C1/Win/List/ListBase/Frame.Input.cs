namespace C1.Win.List.ListBase
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using C1.Win.List.Localization;

    public abstract partial class Frame
    {
        #region fields

        internal int _cellTipDelay = 500;
        private Timer _tipTimer;
        private CellTipWindow _tipWindow;
        // Where the mouse rests in the list (client coordinates); the cell tip is shown there.
        private Point _tipPoint = new Point(-1, -1);
        // The cursor of the list while a view shows a sizing or moving cursor.
        private Cursor _savedCursor;
        private bool _scrollTrack = true;
        // While _currentCursor is HSplit or VSplit: the bar dragged (its index), -1 for a split box.
        private int _splitBar;

        /// <summary>
        /// Arrow keys and Tab past the last column move on to the next row (WrapCellPointer).
        /// </summary>
        internal bool _wrapCellPointer;

        /// <summary>
        /// Where the current cell moves after Enter.
        /// </summary>
        internal DirectionAfterEnter _directionAfterEnter;

        /// <summary>
        /// The row under the mouse becomes the selection.
        /// </summary>
        internal bool SelectOnHotTrack;

        /// <summary>
        /// A click on a column header that reaches the list view sorts by that column.
        /// </summary>
        internal bool SortOnHeaderClick;

        #endregion

        #region cell tips

        /// <summary>
        /// Counts down CellTipsDelay while the mouse rests; the tip is shown when it fires.
        /// </summary>
        internal Timer _cellTipTimer
        {
            get
            {
                if (_tipTimer == null)
                {
                    _tipTimer = new Timer();
                    _tipTimer.Interval = _cellTipDelay;
                    _tipTimer.Tick += new EventHandler(OnCellTipTimer);
                    Disposed += delegate { _tipTimer.Dispose(); };
                }
                return _tipTimer;
            }
        }

        /// <summary>
        /// The window that shows cell tips and scroll tips.
        /// </summary>
        internal CellTipWindow TipWindow
        {
            get
            {
                if (_tipWindow == null)
                {
                    _tipWindow = new CellTipWindow();
                    Disposed += delegate { _tipWindow.Dispose(); };
                }
                return _tipWindow;
            }
        }

        /// <summary>
        /// The host control that keeps the focus while a cell tip is shown (none normally).
        /// </summary>
        internal Control _focusHost;

        private void OnCellTipTimer(object sender, EventArgs e)
        {
            _tipTimer.Stop();
            if (_cellTips == CellTipEnum.NoCellTips || _splitter.HasLockedView || !ClientRectangle.Contains(_tipPoint))
                return;
            if (!ContainsFocus && !Ctrl.ContainsFocus)
                return;
            View view = _splitter.GetViewAt(_tipPoint);
            if (view != null)
                view.ShowCellTip(_tipPoint);
        }

        private void HideCellTip()
        {
            if (_tipWindow != null && _tipWindow.Visible)
                _tipWindow.Visible = false;
        }

        #endregion

        #region scrolling and cursor

        /// <summary>
        /// Gets or sets whether the rows scroll while the scroll thumb is dragged.
        /// </summary>
        [DefaultValue(true)]
        [C1Category("Behavior")]
        [C1Description("Frame.ScrollTrack", "Determines whether the list constantly displays information as it scrolls.")]
        public bool ScrollTrack
        {
            get => _scrollTrack;
            set => _scrollTrack = value;
        }

        /// <summary>
        /// Scrolls the focused split by <paramref name="cols"/> columns and <paramref name="rows"/>
        /// rows.
        /// </summary>
        internal void ScrollCore(int cols, int rows)
        {
            View view = _splitter.ActiveView;
            if (rows != 0 && view.RowCount > 0)
                view.ScrollToRow(Math.Max(0, Math.Min(view.GetLastFullyVisibleRow(), view.GetTopRow() + rows)));
            if (cols != 0 && view.ColumnCount > 0)
                view.ScrollToColumn(Math.Max(0, Math.Min(view.ColumnCount - 1, view.GetFirstColumnIndex() + cols)));
        }

        /// <summary>
        /// Scrolls the row into view in the focused split; false when there is no such row.
        /// </summary>
        internal bool EnsureItemIsVisible(int row)
        {
            View view = _splitter.ActiveView;
            if (row < 0 || row >= view.RowCount)
                return false;
            view.EnsureRowVisible(row);
            return true;
        }

        /// <summary>
        /// Shows the cursor of a view operation (sizing, moving) over the list.
        /// </summary>
        internal void ShowOperationCursor(Cursor cursor)
        {
            if (_savedCursor == null)
                _savedCursor = Cursor;
            Cursor = cursor;
        }

        /// <summary>
        /// Gives the list its own cursor back.
        /// </summary>
        internal void RestoreCursor()
        {
            if (_savedCursor != null)
            {
                Cursor = _savedCursor;
                _savedCursor = null;
            }
        }

        /// <summary>
        /// Ends whatever the mouse was doing in the list (tip, drag, sizing) when it is hidden.
        /// </summary>
        internal void LeaveEditMode()
        {
            if (_tipTimer != null)
                _tipTimer.Stop();
            HideCellTip();
            _splitter.UnlockView();
            foreach (View view in splits)
            {
                view.EndDragOperation();
                view.StopInsertion();
            }
        }

        #endregion

        #region mouse

        /// <summary>
        /// The drag a press at (x, y) starts: HSplit on the horizontal split box (where the user
        /// may create splits) or a bar between split columns, VSplit on the vertical split box or
        /// a bar between split rows; <paramref name="bar"/> is the bar's index, -1 for a box.
        /// </summary>
        private DragState SplitDragAt(int x, int y, out int bar)
        {
            bar = -1;
            if (canCreateSplits() && _splitter.LastRowSplitBounds.Contains(x, y))
                return DragState.HSplit;
            if (canCreateSplits() && _splitter.FirstColumnSplitBounds.Contains(x, y))
                return DragState.VSplit;
            if ((bar = SplitBarAt(x, y, false)) >= 0)
                return DragState.HSplit;
            if ((bar = SplitBarAt(x, y, true)) >= 0)
                return DragState.VSplit;
            return DragState.None;
        }

        private static Cursor SplitCursor(DragState drag)
        {
            return (Cursor)s_cursors[drag == DragState.HSplit ? ImageKeys.ColumnResizeCursor : ImageKeys.RowResizeCursor];
        }

        /// <summary>
        /// Ends a split drag at (x, y): a split box dropped in the data area inserts a split
        /// before the first one, sized by the drop point; a bar moves to it.
        /// </summary>
        private void EndSplitDrag(int x, int y)
        {
            bool rows = _currentCursor == DragState.VSplit;
            // A box released on itself (a click) or outside the data area creates nothing.
            bool create = _splitBar < 0 && DataBounds.Contains(x, y) && !(SplitDragAt(x, y, out int bar) == _currentCursor && bar < 0);
            _currentCursor = DragState.None;
            RestoreCursor();
            if (create)
            {
                if (rows)
                    ((C1ListBase)this).InsertVerticalSplit(0);
                else
                    ((C1ListBase)this).InsertHorizontalSplit(0);
                _splitBar = 0;
            }
            if (_splitBar >= 0)
                MoveSplitBar(rows, _splitBar, rows ? y : x);
        }

        /// <summary>
        /// A press on a split box or a bar between splits starts a split drag; elsewhere makes
        /// the split under the mouse the focused one and sends it the press (sizing, moving,
        /// pressed buttons); it keeps the mouse until the button is released.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            HideCellTip();
            if (e.Button == MouseButtons.Left && (_currentCursor = SplitDragAt(e.X, e.Y, out _splitBar)) != DragState.None)
            {
                ShowOperationCursor(SplitCursor(_currentCursor));
                return;
            }
            View view = _splitter.GetViewAt(e.Location);
            if (view == null)
                return;
            _splitter.TrySetActiveView(view);
            _splitter.LockView(view);
            _splitter.ForwardMouseUp(e);
        }

        /// <summary>
        /// Drives sizing, moving, cursors and hover looks in the split under the mouse, and
        /// restarts the cell tip delay.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_currentCursor != DragState.None)
                return;
            if (e.Location != _tipPoint)
            {
                HideCellTip();
                _tipPoint = e.Location;
                if (_cellTips != CellTipEnum.NoCellTips)
                {
                    _cellTipTimer.Stop();
                    _cellTipTimer.Start();
                }
            }
            _splitter.ForwardMouseDown(e);
            DragState over = _splitter.HasLockedView ? DragState.None : SplitDragAt(e.X, e.Y, out _);
            if (over != DragState.None)
                ShowOperationCursor(SplitCursor(over));
        }

        /// <summary>
        /// Ends the operation the press started and lets the mouse go to any split again.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_currentCursor != DragState.None)
            {
                EndSplitDrag(e.X, e.Y);
                return;
            }
            _splitter.ForwardMouseWheel(e);
            _splitter.UnlockView();
        }

        /// <summary>
        /// A click on a header or footer raises ColHeadClick or ColFootClick, selects or sorts the
        /// column.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (_currentCursor == DragState.None)       // not the release of a split drag
                _splitter.ForwardContextMenu(e.Location);
        }

        /// <summary>
        /// A double click on a column edge sizes the column to its contents.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            _splitter.ForwardClick(e.Location);
        }

        /// <summary>
        /// Scrolls the split under the mouse (or the focused one).
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            HideCellTip();
            _splitter.ForwardMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            _tipPoint = new Point(-1, -1);
            if (_tipTimer != null)
                _tipTimer.Stop();
            HideCellTip();
            _splitter.ForwardMouseLeave();
        }

        #endregion

        #region keyboard and focus

        /// <summary>
        /// The arrow keys, Home, End and the page keys navigate in the list.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if ((keyData & Keys.Alt) == 0)
            {
                switch (keyData & Keys.KeyCode)
                {
                    case Keys.Up:
                    case Keys.Down:
                    case Keys.Left:
                    case Keys.Right:
                    case Keys.PageUp:
                    case Keys.PageDown:
                    case Keys.Home:
                    case Keys.End:
                        return true;
                }
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Sends the key to the focused split.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            HideCellTip();
            if (!e.Handled)
                _splitter.ForwardKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled)
                _splitter.ForwardKeyPress(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            _splitter.ForwardKeyUp(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // The tip itself takes the focus for a moment when the list hosts it for a combo.
            if (_tipWindow == null || !_tipWindow._takingFocus)
                HideCellTip();
            _splitter.NotifyViewsFocusLost();
        }

        #endregion
    }
}
