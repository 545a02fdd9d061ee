/*
 * Two helpers turn clicks and drags into contiguous selections. RangeSelectionTracker remembers an
 * anchor row and a fixed data column from its first Extend call. Whenever the current row or
 * column changes, it clears and refills the frame's selectedIndices or selectedColumns with the
 * span between the anchor and the current position. Reset drops both anchors and the simulated
 * mouse-down flag. RowSelectionHandler edits a SelectedRowCollection from a row click and the held
 * modifier keys: Shift selects a range from the anchor, Control adds a row, and a plain click
 * replaces the selection.
 */
using System;

class RangeSelectionTracker
{
	C1.Win.List.ListBase.Frame _frm;
	C1.Win.List.C1DataColumn _fixedDataColumn;
	C1.Win.List.C1DataColumn _currentDataColumn;
	/// <summary>
	/// -1 means no anchor yet; the first Extend call sets it, and only Reset returns it to -1.
	/// </summary>
	int _startRow = -1;
	int _oldCurrentRow = -1;

	internal RangeSelectionTracker(C1.Win.List.ListBase.Frame frame)
	{
		_frm = frame;
	}
	internal void ExtendSelection(C1.Win.List.ListBase.View view, int currentRow, int currentCol)
	{
		_frm.IsSimulatedMouseDown = true;
		if (_startRow == -1) 
			_startRow = currentRow;

		// The span is rebuilt only when the row changes, so repeated calls for the same row do no
		// clear-and-fill work.
		if (_oldCurrentRow != currentRow)
		{
			_oldCurrentRow = currentRow;
			SelectAllRow(_oldCurrentRow);
		}

		if (_fixedDataColumn == null)
			_fixedDataColumn = view.displayColumns[currentCol].dataColumn;

		if (_currentDataColumn != view.displayColumns[currentCol].dataColumn)
		{
			_currentDataColumn = view.displayColumns[currentCol].dataColumn;
			SelectAllCol(view, currentCol);
		}
	}

	internal void ExtendRowSelection(C1.Win.List.ListBase.View view, int currentRow)
	{
		_frm.IsSimulatedMouseDown = true;
		if (_startRow == -1) 
			_startRow = currentRow;

		if (_oldCurrentRow != currentRow)
		{
			_oldCurrentRow = currentRow;
			SelectAllRow(_oldCurrentRow);
		}
	}

	internal void ExtendColumnSelection(C1.Win.List.ListBase.View view, int currentCol)
	{
		_frm.IsSimulatedMouseDown = true;
		if (_fixedDataColumn == null)
			_fixedDataColumn = view.displayColumns[currentCol].dataColumn;

		if (_currentDataColumn != view.displayColumns[currentCol].dataColumn)
		{
			_currentDataColumn = view.displayColumns[currentCol].dataColumn;
			SelectAllCol(view, currentCol);
		}
	}

	internal bool IsEmpty
	{
		// ExtendRowSelection never sets a column, so the tracker stays empty after row-only
		// extension.
		get { return _startRow == -1 || _fixedDataColumn == null; }
	}

	private void SelectAllRow(int currentRow)
	{
		//Select All Rows
		int startRow, endRow;
		// With anchor 5 and current row 2 this selects rows 2 to 5, whichever way the drag runs.
		startRow = Math.Min(_startRow, currentRow);
		endRow = Math.Max(_startRow, currentRow);
		
		_frm.selectedIndices.Clear();
		for (int row = startRow; row <= endRow; row++)
		{
			_frm.selectedIndices.Add(row);
		}
		_frm.Invalidate();
	}

	private void SelectAllCol(C1.Win.List.ListBase.View view, int currentCol)
	{
		int idx = this.getFixedColIndex(view, currentCol);
		int startCol, endCol;
		startCol = Math.Min(idx, currentCol);
		endCol = Math.Max(idx, currentCol);

		_frm.selectedColumns.Clear();
		for (int col = startCol; col <= endCol; col++)
		{
			_frm.selectedColumns.Add(view.displayColumns[col].dataColumn);
		}
		_frm.Invalidate();
	}

	int getFixedColIndex(C1.Win.List.ListBase.View view, int currentCol)
	{
		// The fixed column is found by its data column, not its index, so it is still found after
		// columns are reordered; if it is absent, idx stays currentCol and only that column is
		// selected.
		int count = view.displayColumns.Count;
		int idx = currentCol;
		for (int i = 0; i < count; i++)
		{
			if (_fixedDataColumn == view.displayColumns[i].dataColumn)
			{
				idx = i;
				break;
			}
		}
		return idx;
	}

	internal void Reset()
	{
		_startRow = _oldCurrentRow = -1;
		_fixedDataColumn = _currentDataColumn = null;
		_frm.IsSimulatedMouseDown = false;
	}
}

class RowSelectionHandler
	{
		C1.Win.List.ListBase.View _view;
		C1.Win.List.SelectedRowCollection _selectedRows;
		int _startRow = -1;

		internal RowSelectionHandler(C1.Win.List.ListBase.View view, C1.Win.List.SelectedRowCollection selectedRows)
		{
			_view = view;	
			_selectedRows = selectedRows;
		}
		internal void HandleRowClick(int row)
		{
			System.Windows.Forms.Keys mod = System.Windows.Forms.Control.ModifierKeys;
			//シフトキーで選択
			if ((mod & System.Windows.Forms.Keys.Shift) != 0)
			{
				ExtendSelection(row);
			}
			// コントロールキーで選択
			else if ((mod & System.Windows.Forms.Keys.Control) != 0)
			{
				// Control-clicking a row that is already selected leaves it selected.
				if (_selectedRows.IndexOf(row) == -1) AddToSelection(row);
			}
			else
			{
				ClearSelection();
				AddToSelection(row);
			}
		}
		private void ExtendSelection(int row)
		{
			// With no anchor, Shift-click adds that row and makes it the anchor, keeping the rest
			// of the selection.
			if (_startRow == -1)
			{
				_startRow = row;
				_selectedRows.Add(row);
			}
			else
			{
				// The range replaces the whole selection, so rows added earlier with Control
				// outside the range are dropped.
				_selectedRows.Clear();

				// Add range
				int startRow = Math.Min(row, _startRow);
				int endRow = Math.Max(row, _startRow);
                    
				for (int i = startRow; i <= endRow; i++)
				{
					_selectedRows.Add(i);
				}
			}
		}
		internal void AddToSelection(int row)
		{
			// The anchor is set only when the collection is empty, so the first selected row stays
			// the Shift anchor.
			if (_selectedRows.Count > 0)
			{
				if (_selectedRows.IndexOf(row) == -1)
				{
					_selectedRows.Add(row);
				}
			}
			else
			{
				this._startRow = row;
				_selectedRows.Add(row);
			}
		}
		internal void RemoveFromSelection(int row)
		{
			int index = _selectedRows.IndexOf(row);
			if (index != -1)
			{
				_selectedRows.RemoveAt(index);
			}
		}
		internal void ClearSelection()
		{
			_startRow = -1;
			_selectedRows.Clear();
		}
	}
