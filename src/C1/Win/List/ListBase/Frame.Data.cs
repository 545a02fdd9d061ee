namespace C1.Win.List.ListBase
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.Windows.Forms;
    using C1.Data;
    using C1.Win.List.Localization;

    public abstract partial class Frame
    {
        #region data fields

        /// <summary>
        /// The manager of the bound list (null while unbound).
        /// </summary>
        internal CurrencyManager _currencyManager;
        // The frame's own calls on the manager.
        private BindingManagerAdapter _binding;
        internal IBindingList _bindingList;
        internal IList _dataList;

        internal bool _holdFields;
        internal int _tempPosition = -1;
        internal bool _localUsed;
        internal bool _resumebinding;
        internal bool _errorShown;

        /// <summary>
        /// Cells may be edited (toggled check boxes, cycled values) and rows deleted.
        /// </summary>
        internal bool _allowEdit = true;

        /// <summary>
        /// The views show an add-new row after the data rows.
        /// </summary>
        internal bool _allowAddNew;

        private string _dataMember = string.Empty;
        // A data source set between BeginInit and EndInit is bound in EndInit.
        private bool _bindingPending;
        // Used for the lookup while the host control has no binding context yet.
        private BindingContext _ownContext;
        private PropertyDescriptorCollection _fields;
        // Row count the views were last given; a position change that comes with another count
        // belongs to a list change and is followed there.
        private int _knownCount;
        private bool _addNewPending;
        private IC1DataSource _lateSource;
        private IC1DataView _lateView;

        private static readonly object EventBeforeDelete = new object();
        private static readonly object EventAfterDelete = new object();

        #endregion

        #region data source

        /// <summary>
        /// Gets or sets the data source that the list is bound to.
        /// </summary>
        [DefaultValue(null)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [AttributeProvider(typeof(IListSource))]
        [C1Category("Data")]
        [C1Description("Frame.DataSource", "Specifies the data source object used to bind the control to.")]
        public object DataSource
        {
            get => ((C1ListBase)this)._dataSource;
            set => SetDataSource(value, new BindingMemberInfo(_dataMember), false);
        }

        /// <summary>
        /// Gets or sets the list of the data source (a table or relation name) that the list shows.
        /// </summary>
        [DefaultValue("")]
        [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        [C1Category("Data")]
        [C1Description("Frame.DataMember", "Returns or sets the name of the data member used to populate the control.")]
        public string DataMember
        {
            get => _dataMember;
            set => SetDataSource(DataSource, new BindingMemberInfo(value ?? string.Empty), false);
        }

        /// <summary>
        /// The object that holds the data connection (its DataSource is the bound source).
        /// </summary>
        internal Frame DataConnection => this;

        /// <summary>
        /// Binds the list to <paramref name="dataSource"/> and the list named by
        /// <paramref name="member"/>; with <paramref name="force"/> it binds again even when
        /// nothing changed.
        /// </summary>
        protected virtual void SetDataSource(object dataSource, BindingMemberInfo member, bool force)
        {
            string dataMember = member.BindingMember ?? string.Empty;
            if (!force && dataSource == DataSource && dataMember == _dataMember)
                return;

            ((C1ListBase)this)._dataSource = dataSource;
            _dataMember = dataMember;
            if (!_initialized)
            {
                _bindingPending = true;
                return;
            }

            Unbind();
            Connect(FindCurrencyManager());
            RebuildColumns();
            OnDataSourceChanged(EventArgs.Empty);
        }

        /// <summary>
        /// The manager of the current source in the host's binding context, or null when the
        /// source is not a list or cannot be reached (the Error event then tells why).
        /// </summary>
        private CurrencyManager FindCurrencyManager()
        {
            object source = DataSource;
            if (source == null)
                return null;
            Control host = Ctrl ?? this;
            BindingContext context = host.BindingContext;
            if (context == null)
            {
                if (_ownContext == null)
                    _ownContext = new BindingContext();
                context = _ownContext;
            }
            try
            {
                return context[source, _dataMember] as CurrencyManager;
            }
            catch (Exception ex)
            {
                RaiseError(ex);
                return null;
            }
        }

        private void Connect(CurrencyManager manager)
        {
            _currencyManager = manager;
            if (manager == null)
                return;
            _binding = new BindingManagerAdapter(manager);
            _dataList = _binding.ItemList;
            _bindingList = _dataList as IBindingList;
            _fields = _binding.GetItemDescriptors();
            _knownCount = _binding.Count;
            _binding.AddPositionChangedHandler(new EventHandler(OnPositionChanged));
            if (_bindingList != null)
                _bindingList.ListChanged += new ListChangedEventHandler(OnListChanged);

            // Sources that expose a data source or a data view by late binding are told of this
            // control, of its visible rows and of its scrolling; they also apply the filter.
            _lateSource = LateBindingIC1DataSource.GetDataSource(DataSource);
            _lateView = LateBindingIC1DataView.GetDataView(_dataList);
            if (_lateSource != null)
            {
                _lateSource.SetBoundControl(this, _dataMember);
                NotifyVisibleRows();
            }
        }

        private void Unbind()
        {
            if (_binding != null)
                _binding.RemovePositionChangedHandler(new EventHandler(OnPositionChanged));
            if (_bindingList != null)
                _bindingList.ListChanged -= new ListChangedEventHandler(OnListChanged);
            if (_lateSource != null)
                _lateSource.SetBoundControl(null, _dataMember);
            _currencyManager = null;
            _binding = null;
            _bindingList = null;
            _dataList = null;
            _fields = null;
            _lateSource = null;
            _lateView = null;
            _addNewPending = false;
        }

        /// <summary>
        /// Takes the currency manager from the (new) binding context and refreshes the rows;
        /// called when the binding context changes.
        /// </summary>
        internal void FollowBindingContext()
        {
            // Only a binding in place follows (a context the lookup itself creates raises this
            // while the first binding is being made).
            if (_binding == null || !_initialized)
                return;
            CurrencyManager manager = FindCurrencyManager();
            if (_binding.IsWrapping(manager))
                return;
            _tempPosition = _splitter.ActiveView.currentRow;
            Unbind();
            Connect(manager);
            BindColumns();
            ResetRows();
        }

        /// <summary>
        /// Raises BindingContextChanged and follows the new context.
        /// </summary>
        protected override void OnBindingContextChanged(EventArgs e)
        {
            base.OnBindingContextChanged(e);
            FollowBindingContext();
        }

        /// <summary>
        /// Binds to the same source again; the columns are kept when fields are held.
        /// </summary>
        internal void Rebinding()
        {
            Rebinding(_holdFields);
        }

        internal void Rebinding(bool holdFields)
        {
            bool held = _holdFields;
            _holdFields = holdFields || held;
            _tempPosition = _splitter.ActiveView.currentRow;
            try
            {
                SetDataSource(DataSource, new BindingMemberInfo(_dataMember), true);
            }
            finally
            {
                _holdFields = held;
            }
        }

        /// <summary>
        /// Suspends the data binding notifications of the currency manager.
        /// </summary>
        public virtual void SuspendBinding()
        {
            if (_binding != null)
                _binding.SuspendBinding2();
        }

        /// <summary>
        /// Resumes the data binding notifications of the currency manager.
        /// </summary>
        public virtual void ResumeBinding()
        {
            if (_binding != null)
                _binding.ResumeBinding2();
        }

        internal bool HasCurrencyManager()
        {
            return _currencyManager != null;
        }

        #endregion

        #region columns

        /// <summary>
        /// Makes the data columns follow the bound fields: unless fields are held or automatic
        /// columns are off, a set of columns that no longer matches the fields is created anew.
        /// Then the rows are reset.
        /// </summary>
        internal void RebuildColumns()
        {
            if (!_holdFields && ((C1ListBase)this).autoCreateColumns && _fields != null && _fields.Count > 0 && !ColumnsMatchFields())
            {
                columns.Clear();
                EnsureDefaultColumns();
            }
            else if (_splitter.ActiveView.displayColumns.Count == 0)
            {
                EnsureDefaultColumns();
            }
            BindColumns();
            ResetRows();
        }

        /// <summary>
        /// Creates one column for each shown field when there are no columns, and gives the views
        /// display columns for all the columns.
        /// </summary>
        internal virtual void EnsureDefaultColumns()
        {
            if (columns.Count == 0 && _fields != null)
            {
                foreach (PropertyDescriptor field in _fields)
                {
                    if (IsChildList(field))
                        continue;
                    C1DataColumn column = new C1DataColumn();
                    column.DataField = field.Name;
                    column.Caption = field.DisplayName;
                    columns.Add(column);
                }
            }
            BindColumns();
            _splitter.ClearDisplayColumns();
            _splitter.ForwardColumnsChanged(columns);
        }

        /// <summary>
        /// AddItem mode: the columns follow the columns of the list's own table by position, named
        /// and captioned after them, and the views show them again.
        /// </summary>
        internal void InitNamedColumns()
        {
            DataTable table = ((C1ListBase)this).dataTable;
            if (_binding != null)
                _fields = _binding.GetItemDescriptors();
            for (int i = 0; i < table.Columns.Count; i++)
            {
                string name = table.Columns[i].ColumnName;
                if (i < columns.Count)
                {
                    columns[i].DataField = name;
                    columns[i].Caption = name;
                }
                else
                {
                    C1DataColumn column = new C1DataColumn();
                    column.DataField = name;
                    column.Caption = name;
                    columns.Add(column);
                }
            }
            while (columns.Count > table.Columns.Count)
                columns.RemoveAt(columns.Count - 1);
            BindColumns();
            _splitter.ClearDisplayColumns();
            _splitter.ForwardColumnsChanged(columns);
            Invalidate();
        }

        /// <summary>
        /// True when the columns are exactly the shown fields, in order.
        /// </summary>
        private bool ColumnsMatchFields()
        {
            int i = 0;
            foreach (PropertyDescriptor field in _fields)
            {
                if (IsChildList(field))
                    continue;
                if (i >= columns.Count || string.Compare(columns[i].DataField, field.Name, StringComparison.OrdinalIgnoreCase) != 0)
                    return false;
                i++;
            }
            return i == columns.Count;
        }

        // Child lists (relations) are not shown as columns.
        private static bool IsChildList(PropertyDescriptor field)
        {
            return typeof(IList).IsAssignableFrom(field.PropertyType);
        }

        /// <summary>
        /// Gives each column the type of its field and, when the list sorts, the field to sort by.
        /// A column whose field the source does not hold is unbound: text, no sorting.
        /// </summary>
        private void BindColumns()
        {
            bool sorts = CanSort();
            foreach (C1DataColumn column in columns)
            {
                PropertyDescriptor field = FindField(column);
                Type type = field != null ? field.PropertyType : typeof(string);
                column.dataType = Nullable.GetUnderlyingType(type) ?? type;
                column.SortField = (field != null && sorts) ? field : null;
            }
        }

        private PropertyDescriptor FindField(C1DataColumn column)
        {
            if (_fields == null || column == null || string.IsNullOrEmpty(column.DataField))
                return null;
            return _fields.Find(column.DataField, true);
        }

        /// <summary>
        /// The data column at <paramref name="index"/>, or null.
        /// </summary>
        internal C1DataColumn GetDataColumn(int index)
        {
            if (index < 0 || index >= columns.Count)
                return null;
            return columns[index];
        }

        /// <summary>
        /// A display column made for a newly added data column is shown.
        /// </summary>
        internal bool AutoShowColumns()
        {
            return ((C1ListBase)this).autoCreateColumns;
        }

        #endregion

        #region rows

        internal int GetRowCount()
        {
            return _binding != null ? _binding.Count : 0;
        }

        internal int GetItemsCount()
        {
            return GetRowCount();
        }

        /// <summary>
        /// Gives the views the rows again; a position saved before rebinding is restored.
        /// </summary>
        private void ResetRows()
        {
            int count = GetRowCount();
            int position = _tempPosition;
            _tempPosition = -1;
            ResetViewRows(count, position);
            _knownCount = count;
            if (position >= 0 && position < count)
                _binding.PositionIndex = position;
            DropSelectionBeyond(count);
            NotifyVisibleRows();
            Invalidate();
        }

        /// <summary>
        /// The views get <paramref name="count"/> rows, with <paramref name="position"/> as the
        /// current row when the list has it, and are laid out again.
        /// </summary>
        private void ResetViewRows(int count, int position)
        {
            if (position >= 0 && position < count)
                _splitter.ForwardScrollPosition(count, position);
            else
                _splitter.ForwardScrollOffset(count);
            _splitter.RefreshLayouts();
        }

        private void DropSelectionBeyond(int count)
        {
            for (int i = selectedIndices.Count - 1; i >= 0; i--)
            {
                if (selectedIndices[i] >= count)
                    selectedIndices.RemoveAt(i);
            }
        }

        /// <summary>
        /// The views follow a change of the bound list.
        /// </summary>
        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            // While binding is suspended the rows are given again when it resumes.
            if (_resumebinding || _binding == null)
                return;
            int count = GetRowCount();
            // A current row stays on its item: it moves with rows added or deleted before it.
            int current = _splitter.ActiveView.currentRow;
            int target = current;
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    if (e.NewIndex <= current)
                        target++;
                    if (count == _knownCount + 1)
                        _splitter.NotifyColumnInsertedAt(e.NewIndex);
                    else
                        ResetViewRows(count, target);
                    break;
                case ListChangedType.ItemDeleted:
                    if (e.NewIndex < current)
                        target--;
                    if (count == _knownCount - 1)
                        _splitter.NotifyColumnIndexChanged(e.NewIndex);
                    else
                        ResetViewRows(count, target);
                    DropSelectionBeyond(count);
                    break;
                case ListChangedType.ItemChanged:
                    C1DataColumn column = e.PropertyDescriptor != null ? columns[e.PropertyDescriptor.Name] : null;
                    if (column != null)
                        _splitter.NotifyColumnInserted(e.NewIndex, column);
                    else
                        _splitter.NotifyColumnRemovedAt(e.NewIndex);
                    break;
                case ListChangedType.ItemMoved:
                    _splitter.NotifyColumnRemovedAt(e.OldIndex);
                    _splitter.NotifyColumnRemovedAt(e.NewIndex);
                    break;
                case ListChangedType.PropertyDescriptorAdded:
                case ListChangedType.PropertyDescriptorDeleted:
                case ListChangedType.PropertyDescriptorChanged:
                    _fields = _binding.GetItemDescriptors();
                    BindColumns();
                    break;
                default:
                    // A reset keeps the current row where the list still has it.
                    _fields = _binding.GetItemDescriptors();
                    BindColumns();
                    target = Math.Min(current, count - 1);
                    ResetViewRows(count, target);
                    DropSelectionBeyond(count);
                    break;
            }
            _knownCount = count;
            target = Math.Min(target, count - 1);
            if (current >= 0 && (target != _splitter.ActiveView.currentRow || target != _binding.PositionIndex))
                SetSelectedIndexInternal(target);
            Invalidate();
        }

        /// <summary>
        /// The list follows a move of the data position made elsewhere.
        /// </summary>
        private void OnPositionChanged(object sender, EventArgs e)
        {
            _addNewPending = false;
            if (_resumebinding || _binding == null || _binding.Count != _knownCount)
                return;
            if (_binding.PositionIndex != _splitter.ActiveView.currentRow)
                SetSelectedIndexInternal(_binding.PositionIndex);
        }

        /// <summary>
        /// Moves the data position to <paramref name="row"/>; false when the source refuses.
        /// -1, no current row, leaves the position where it is.
        /// </summary>
        internal bool SetDataPosition(int row)
        {
            if (_binding == null || row == -1)
                return true;
            if (row < 0 || row >= _binding.Count)
                return false;
            try
            {
                _binding.PositionIndex = row;
            }
            catch (Exception ex)
            {
                RaiseError(ex);
                return false;
            }
            return _binding.PositionIndex == row;
        }

        /// <summary>
        /// True while a row added by <see cref="AddNewRow"/> is not yet committed.
        /// </summary>
        internal bool IsAddNewPending()
        {
            return _addNewPending;
        }

        /// <summary>
        /// Adds a new row to the source; false when it cannot.
        /// </summary>
        internal bool AddNewRow()
        {
            if (_binding == null || _bindingList == null || !_bindingList.AllowNew)
                return false;
            try
            {
                _binding.AddNewItem();
            }
            catch (Exception ex)
            {
                RaiseError(ex);
                return false;
            }
            _addNewPending = true;
            return true;
        }

        /// <summary>
        /// Esc: the pending changes of the current row are cancelled.
        /// </summary>
        internal void CancelRowEdit(C1DataColumn column)
        {
            if (_binding == null || _binding.PositionIndex < 0)
                return;
            int position = _binding.PositionIndex;
            _binding.CancelEdit();
            _addNewPending = false;
            _splitter.NotifyColumnInserted(position, column);
        }

        /// <summary>
        /// Delete key: the current row is removed when editing is allowed and the source allows
        /// it, unless a BeforeDelete handler cancels.
        /// </summary>
        internal void DeleteCurrentRow()
        {
            if (!_allowEdit || _bindingList == null || !_bindingList.AllowRemove || _binding.PositionIndex < 0)
                return;
            CancelEventArgs cancel = new CancelEventArgs();
            OnBeforeDelete(cancel);
            if (cancel.Cancel)
                return;
            try
            {
                _binding.RemoveItemAt(_binding.PositionIndex);
            }
            catch (Exception ex)
            {
                RaiseError(ex);
                return;
            }
            OnAfterDelete(EventArgs.Empty);
        }

        #endregion

        #region cells

        /// <summary>
        /// The text of a cell: the field's value (DBNull and null give ""), or for an unbound
        /// column what UnboundColumnFetch handlers supply.
        /// </summary>
        internal string GetCellText(int row, C1DataColumn column)
        {
            object value = GetCellValue(row, column);
            if (value == null || Convert.IsDBNull(value))
                return string.Empty;
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value of a cell; an unbound column gives its fetched text.
        /// </summary>
        internal object GetCellValue(int row, C1DataColumn column)
        {
            PropertyDescriptor field = FindField(column);
            if (field == null)
                return FetchUnbound(row, column);
            return ReadField(row, field);
        }

        private object ReadField(int row, PropertyDescriptor field)
        {
            if (_dataList == null)
                return null;
            try
            {
                return field.GetValue(_dataList[row]);
            }
            catch (Exception ex)
            {
                RaiseError(ex);
                return null;
            }
        }

        private string FetchUnbound(int row, C1DataColumn column)
        {
            UnboundColumnFetchEventArgs e = new UnboundColumnFetchEventArgs(row, columns.IndexOf(column));
            OnUnboundColumnFetch(e);
            return e.Value ?? string.Empty;
        }

        /// <summary>
        /// The text shown for a cell; C1ListBase applies the column's number format.
        /// </summary>
        internal virtual string GetFormattedText(int row, C1DataColumn column)
        {
            return GetCellText(row, column);
        }

        /// <summary>
        /// The text of a cell addressed by the rows of a multi-line record; its first entry is the
        /// data row.
        /// </summary>
        internal string GetFormattedRecordText(int[] rows, C1DataColumn column)
        {
            return GetFormattedText(rows[0], column);
        }

        /// <summary>
        /// Writes <paramref name="text"/>, converted to the field's type, into the current row;
        /// false when nothing was written.
        /// </summary>
        internal bool WriteCurrentRowText(C1DataColumn column, string text)
        {
            PropertyDescriptor field = FindField(column);
            if (field == null || field.IsReadOnly || _binding == null || _binding.PositionIndex < 0)
                return false;
            try
            {
                object value;
                if (field.PropertyType == typeof(string))
                    value = text;
                else if (string.IsNullOrEmpty(text))
                    value = _dataList is DataView ? (object)DBNull.Value : null;
                else
                    value = field.Converter.ConvertFromString(null, CultureInfo.InvariantCulture, text);
                field.SetValue(_binding.Current, value);
                _binding.EndEdit();
                _addNewPending = false;
            }
            catch (Exception ex)
            {
                RaiseError(ex);
                return false;
            }
            return true;
        }

        internal bool WriteRecordText(int[] rows, C1DataColumn column, string text)
        {
            return SetDataPosition(rows[0]) && WriteCurrentRowText(column, text);
        }

        #endregion

        #region sort and filter

        /// <summary>
        /// The bound list can sort.
        /// </summary>
        internal bool CanSort()
        {
            return _bindingList != null && _bindingList.SupportsSorting;
        }

        /// <summary>
        /// Sorts the list by <paramref name="column"/> in the direction it holds, then raises
        /// AfterSort.
        /// </summary>
        internal void SortByColumn(C1DataColumn column)
        {
            if (_bindingList == null || column.SortField == null)
                return;
            BeginIndexChunk();
            try
            {
                if (column.Sortdir == SortDirEnum.None)
                {
                    if (_bindingList.IsSorted)
                        _bindingList.RemoveSort();
                    return;
                }
                _bindingList.ApplySort(column.SortField, column.Sortdir == SortDirEnum.ASC ? ListSortDirection.Ascending : ListSortDirection.Descending);
            }
            catch (Exception ex)
            {
                RaiseError(ex);
                return;
            }
            OnAfterSort(new FilterEventArgs(""));
        }

        /// <summary>
        /// Starts a new row order: the pending edit of the current row is committed and a saved
        /// position no longer applies.
        /// </summary>
        internal void BeginIndexChunk()
        {
            _tempPosition = -1;
            CommitEdit();
        }

        /// <summary>
        /// The filter is about to change: the pending edit of the current row is committed.
        /// </summary>
        internal void BeginFilterChange(EventArgs e)
        {
            CommitEdit();
        }

        private void CommitEdit()
        {
            if (_binding == null)
                return;
            try
            {
                _binding.EndEdit();
                _addNewPending = false;
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
        }

        /// <summary>
        /// Shows only the rows that match <paramref name="filter"/> ("" shows all).
        /// </summary>
        internal void ApplyFilter(string filter)
        {
            try
            {
                if (_lateView != null)
                    _lateView.SetRowFilter(filter);
                else if (_dataList is IBindingListView view && view.SupportsFiltering)
                    view.Filter = filter;
            }
            catch (Exception ex)
            {
                RaiseError(ex);
            }
        }

        #endregion

        #region late-bound sources

        /// <summary>
        /// Tells a late-bound source how many rows the list shows.
        /// </summary>
        private void NotifyVisibleRows()
        {
            if (_lateSource != null)
                _lateSource.SetVisibleRowCount(((C1ListBase)this).VisibleRows, _dataMember);
        }

        /// <summary>
        /// Tells a late-bound source that the rows shown have scrolled.
        /// </summary>
        internal void NotifyScrolled()
        {
            if (_lateSource != null)
                _lateSource.BoundControlScrolled();
        }

        /// <summary>
        /// Raises SizeChanged and tells a late-bound source the rows now shown.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            NotifyVisibleRows();
        }

        #endregion

        #region events

        private void RaiseError(Exception ex)
        {
            // No second report while the first one's message box is open.
            if (!_errorShown)
                OnError(new ErrorEventArgs(ex));
        }

        /// <summary>
        /// Raised after the data source changed.
        /// </summary>
        protected virtual void OnDataSourceChanged(EventArgs e)
        {
        }

        /// <summary>
        /// Raised for each cell of an unbound column to get its text.
        /// </summary>
        protected virtual void OnUnboundColumnFetch(UnboundColumnFetchEventArgs e)
        {
        }

        /// <summary>
        /// Raised when reading or writing the data source failed.
        /// </summary>
        protected virtual void OnError(ErrorEventArgs e)
        {
        }

        /// <summary>
        /// Occurs before a row is deleted; a handler can cancel the deletion.
        /// </summary>
        [C1Category("Action")]
        [C1Description("Frame.BeforeDelete", "Occurs before a row is deleted.")]
        public event CancelEventHandler BeforeDelete
        {
            add => Events.AddHandler(EventBeforeDelete, value);
            remove => Events.RemoveHandler(EventBeforeDelete, value);
        }

        /// <summary>
        /// Occurs after a row was deleted.
        /// </summary>
        [C1Category("Action")]
        [C1Description("Frame.AfterDelete", "Occurs after a row is deleted.")]
        public event EventHandler AfterDelete
        {
            add => Events.AddHandler(EventAfterDelete, value);
            remove => Events.RemoveHandler(EventAfterDelete, value);
        }

        /// <summary>
        /// Raises the BeforeDelete event.
        /// </summary>
        protected virtual void OnBeforeDelete(CancelEventArgs e)
        {
            (Events[EventBeforeDelete] as CancelEventHandler)?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the AfterDelete event.
        /// </summary>
        protected virtual void OnAfterDelete(EventArgs e)
        {
            (Events[EventAfterDelete] as EventHandler)?.Invoke(this, e);
        }

        #endregion
    }
}
