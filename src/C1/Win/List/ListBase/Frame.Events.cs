namespace C1.Win.List.ListBase
{
    using System;
    using System.ComponentModel;
    using C1.Win.List.Localization;

    public abstract partial class Frame
    {
        #region selection

        /// <summary>
        /// A selection target kept until the rows are in place (SelectedIndexToChange is applied by
        /// ApplyPendingSelection while _hasSelectedIndexToChange is set).
        /// </summary>
        internal bool _hasSelectedIndexToChange;
        internal int SelectedIndexToChange = -1;

        /// <summary>
        /// A cell counts as selected only when both its row and its column are selected.
        /// </summary>
        internal bool _intersectSelection;

        /// <summary>
        /// Set while a drag extends the selection over a range of rows and columns.
        /// </summary>
        internal bool IsSimulatedMouseDown;

        private static readonly object EventSelectionChanging = new object();
        private static readonly object EventSelectionChanged = new object();

        /// <summary>
        /// Occurs before the selection changes; setting Cancel keeps the old selection.
        /// </summary>
        [C1Description("Frame.SelectionChanging", "Fires when the user is about to select a different range of rows or columns.")]
        public event CancelEventHandler SelectionChanging
        {
            add => base.Events.AddHandler(EventSelectionChanging, value);
            remove => base.Events.RemoveHandler(EventSelectionChanging, value);
        }

        /// <summary>
        /// Occurs after the selection has changed.
        /// </summary>
        [C1Description("Frame.SelectionChanged", "Fires when the user has selected a different range of rows or columns.")]
        public event EventHandler SelectionChanged
        {
            add => base.Events.AddHandler(EventSelectionChanged, value);
            remove => base.Events.RemoveHandler(EventSelectionChanged, value);
        }

        /// <summary>
        /// Raises the <see cref="SelectionChanging"/> event.
        /// </summary>
        protected internal virtual void OnSelectionChanging(CancelEventArgs e)
        {
            CancelEventHandler handler = base.Events[EventSelectionChanging] as CancelEventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Raises the <see cref="SelectionChanged"/> event.
        /// </summary>
        protected internal virtual void OnSelectionChanged(EventArgs e)
        {
            EventHandler handler = base.Events[EventSelectionChanged] as EventHandler;
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Asks the SelChange and SelectionChanging handlers before a change of the selection; false
        /// when one of them cancels it.
        /// </summary>
        internal bool BeginSelectionChange()
        {
            return ((C1ListBase)this).TrySelectionChange();
        }

        /// <summary>
        /// Tells the SelectionChanged handlers that the selection has changed.
        /// </summary>
        internal void EndSelectionChange()
        {
            OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The selection is saved before a change so that a SelChange handler can cancel it; the
        /// designer raises no SelChange.
        /// </summary>
        internal bool ShouldSaveSelection()
        {
            return !IsDesignMode();
        }

        /// <summary>
        /// Makes <paramref name="index"/> the current row: the data position and the views follow,
        /// then <see cref="OnChange"/> tells that the current item changed.
        /// </summary>
        internal virtual void SetSelectedIndexInternal(int index)
        {
            if (_currencyManager != null && index >= 0 && index < _currencyManager.Count && _currencyManager.Position != index)
                _currencyManager.Position = index;
            if (_splitter.ActiveView.currentRow != index)
                _splitter.SetViewsCurrentRow(index);
            OnChange(EventArgs.Empty);
        }

        /// <summary>
        /// Applies a selection deferred until the rows are in place; the list selects
        /// SelectedIndexToChange.
        /// </summary>
        internal virtual void ApplyPendingSelection()
        {
        }

        /// <summary>
        /// Signals that the current item (SelectedIndex) has changed.
        /// </summary>
        protected virtual void OnChange(EventArgs e)
        {
        }

        #endregion

        #region the names the views call

        internal void RaiseBeforeRowColChange(CancelEventArgs e) { OnBeforeRowColChange(e); }
        internal void RaiseRowColChange(RowColChangeEventArgs e) { OnRowColChange(e); }
        internal void RaiseRowResize(CancelEventArgs e) { OnRowResize(e); }
        internal void RaiseScroll(CancelEventArgs e) { OnScroll1(e); }
        internal void RaiseSelChange(CancelEventArgs e) { OnSelChange(e); }
        internal void RaiseTopIndexChange(SplitEventArgs e) { NotifyScrolled(); OnTopIndexChange(e); }
        internal void RaiseFetchCellStyle(FetchCellStyleEventArgs e) { OnFetchCellStyle(e); }
        internal void RaiseFetchRowStyle(FetchRowStyleEventArgs e) { OnFetchRowStyle(e); }
        internal void RaiseFetchCellTips(FetchCellTipsEventArgs e) { OnFetchCellTips(e); }
        internal void RaiseOwnerDrawCell(OwnerDrawCellEventArgs e) { OnOwnerDrawCell(e); }
        internal void RaiseColResize(ColResizeEventArgs e) { OnColResize(e); }
        internal void RaiseFetchScrollTips(FetchScrollTipsEventArgs e) { OnFetchScrollTips(e); }
        internal void RaiseBeforeColEdit(BeforeColEditEventArgs e) { OnBeforeColEdit(e); }
        internal void RaiseColEdit(ColEventArgs e) { OnColEdit(e); }
        internal void RaiseBeforeColUpdate(BeforeColUpdateEventArgs e) { OnBeforeColUpdate(e); }
        internal void RaiseAfterColUpdate(ColEventArgs e) { OnAfterColUpdate(e); }
        internal void RaiseAfterColEdit(ColEventArgs e) { OnAfterColEdit(e); }

        internal void FireHeaderClick(ColEventArgs e) { OnHeadClick(e); }
        internal void FireFooterClick(ColEventArgs e) { OnFootClick(e); }
        internal void FireColumnMove(ColMoveEventArgs e) { OnColMove(e); }
        internal void BaseOnColHead(ColEventArgs e) { OnHeadClick(e); }
        internal void BaseOnColFoot(ColEventArgs e) { OnFootClick(e); }
        internal void OnSelectedColsChanged(ColEventArgs e) { OnColSelected(e); }

        /// <summary>
        /// The first visible column of a split was hidden, shown or resized.
        /// </summary>
        internal void OnScrollValueChanged(SplitEventArgs e) { OnLeftColChange(e); }

        #endregion

        #region raisers (the list raises its public events from its overrides)

        /// <summary>Raised after a column has been sorted.</summary>
        protected virtual void OnAfterSort(FilterEventArgs e) { }
        /// <summary>Raised when a column header is clicked.</summary>
        protected virtual void OnHeadClick(ColEventArgs e) { }
        /// <summary>Raised when a column footer is clicked.</summary>
        protected virtual void OnFootClick(ColEventArgs e) { }
        /// <summary>Raised when the user has moved a column; Cancel keeps it in place.</summary>
        protected virtual void OnColMove(ColMoveEventArgs e) { }
        /// <summary>Raised when a column is selected.</summary>
        protected virtual void OnColSelected(ColEventArgs e) { }
        /// <summary>Raised when the user has resized a column; Cancel restores its width.</summary>
        protected virtual void OnColResize(ColResizeEventArgs e) { }
        /// <summary>Raised when the user has resized rows; Cancel restores their height.</summary>
        protected virtual void OnRowResize(CancelEventArgs e) { }
        /// <summary>Raised before the user scrolls; Cancel keeps the position.</summary>
        protected virtual void OnScroll1(CancelEventArgs e) { }
        /// <summary>Raised before the current cell moves; Cancel keeps it.</summary>
        protected virtual void OnBeforeRowColChange(CancelEventArgs e) { }
        /// <summary>Raised after the current cell has moved.</summary>
        protected virtual void OnRowColChange(RowColChangeEventArgs e) { }
        /// <summary>Raised when the first displayed row of a split changes.</summary>
        protected virtual void OnTopIndexChange(SplitEventArgs e) { }
        /// <summary>Raised when the first visible column of a split changes.</summary>
        protected virtual void OnLeftColChange(SplitEventArgs e) { }
        /// <summary>Raised when the user selects other rows or columns; Cancel restores the selection.</summary>
        protected virtual void OnSelChange(CancelEventArgs e) { }
        /// <summary>Raised when another split gets the focus.</summary>
        protected virtual void OnSplitChange(EventArgs e) { }
        /// <summary>Raised when a split has been removed.</summary>
        protected virtual void OnSplitRemoved(EventArgs e) { }
        /// <summary>Raised before a row is drawn, for rows that fetch their style.</summary>
        protected virtual void OnFetchRowStyle(FetchRowStyleEventArgs e) { }
        /// <summary>Raised before a cell is drawn, for columns that fetch their style.</summary>
        protected virtual void OnFetchCellStyle(FetchCellStyleEventArgs e) { }
        /// <summary>Raised before a cell tip is shown; its text can be set.</summary>
        protected virtual void OnFetchCellTips(FetchCellTipsEventArgs e) { }
        /// <summary>Raised to format the text of a column with the FormatText number format.</summary>
        protected virtual void OnFormatText(FormatTextEventArgs e) { }
        /// <summary>Raised to draw a cell of an owner-drawn column.</summary>
        protected virtual void OnOwnerDrawCell(OwnerDrawCellEventArgs e) { }
        /// <summary>Raised when a layout has been loaded.</summary>
        protected virtual void OnLayoutReady(EventArgs e) { }
        /// <summary>Raised while the scroll thumb is dragged; the scroll tip text can be set.</summary>
        protected virtual void OnFetchScrollTips(FetchScrollTipsEventArgs e) { }
        /// <summary>Raised before a cell edit starts; Cancel prevents it.</summary>
        protected virtual void OnBeforeColEdit(BeforeColEditEventArgs e) { }
        /// <summary>Raised when a cell edit has started.</summary>
        protected virtual void OnColEdit(ColEventArgs e) { }
        /// <summary>Raised before an edited value is stored; Cancel keeps the old value.</summary>
        protected virtual void OnBeforeColUpdate(BeforeColUpdateEventArgs e) { }
        /// <summary>Raised after an edited value has been stored.</summary>
        protected virtual void OnAfterColUpdate(ColEventArgs e) { }
        /// <summary>Raised when a cell edit has ended.</summary>
        protected virtual void OnAfterColEdit(ColEventArgs e) { }

        #endregion
    }
}
