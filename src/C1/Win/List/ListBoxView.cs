/*
 * Turns list keystrokes, clicks and mouse movement into changes of the focused row and the
 * selection, with a separate path for each SelectionModeEnum value. OnListKeyDown and OnListClick
 * check their inputs and dispatch to the key and click handlers. Those handlers funnel into
 * HandleMultiSelectOne, HandleMultiExtended, HandleMultiSimple or HandleMultiCheckBox. The field
 * _shiftStart carries the anchor of a Shift range between calls, and FindTopSel and FindBottomSel
 * let later Shift moves tell which edge of that range is moving. Selection is held in
 * columnSelectTracker and in the C1List's SelectedIndex and SelectedIndices, and modifier keys are
 * read live from Control.ModifierKeys instead of from the event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.List.Util.Xml.Serialization;

namespace C1.Win.List
{
    internal class ListBoxView : ListViewBase
    {
        /// <summary>
        /// Anchor row of the current Shift range, or -1 when no range is in progress;
        /// HandleMultiExtended sets it on the first Shift move, and the MultiExtended plain and
        /// Control paths reset it.
        /// </summary>
        int _shiftStart = -1;

		internal ListBoxView()
            : base()
        {
        }

		internal ListBoxView(C1.Win.List.ListBase.Frame f)
            : base(f)
        {
        }

		internal ListBoxView(C1.Win.List.ListBase.View other)
			: base(other)
		{
		}

		#region Base Methods Exposed for Printing (and more)
		/// <summary>
		/// Marked DesignerSerializationVisibility.Visible so the designer writes the rectangle as a
		/// value; both accessors pass straight through to the base.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal override System.Drawing.Rectangle ClientRect
		{
			get { return base.ClientRect; }
			set { base.ClientRect = value; }
		}

		/// <summary>
		/// Marked as Content with C1DisplayColumn elements, so the designer serializes the items of
		/// displayColumns instead of replacing the collection object.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		CollectionElementType(typeof(C1DisplayColumn))]
		internal override C1DisplayColumnCollection internalCols
		{
			get { return displayColumns; }
			set { displayColumns = value; }
		}
		#endregion
        #region Single Select and Keyboard handling and multiselect handling
        /// <summary>
        /// Space only acts in CheckBox mode, where it toggles the focused row; with no focused row
        /// (-1) it does nothing.
        /// </summary>
        internal void HandleKeySpace()
        {
			if (currentRow < 0)
                return;

			if (((C1List)grid).SelectionMode == SelectionModeEnum.CheckBox)
				ToggleSelect(currentRow);
        }

        internal void HandleKeyUp()
        {
			// With a Shift anchor, row 0 may still proceed because the range edge chosen below,
			// not currentRow, decides the next row; without an anchor, row 0 has nowhere to go.
			int newRow = currentRow;
			if (_shiftStart != -1)
			{
				if (newRow < 0)
					return;
			}
			else
			{
				if (newRow <= 0)
					return;
			}

            C1List list = (C1List)grid;
            int row = currentRow;
            switch (list.SelectionMode)
            {
                case SelectionModeEnum.One:
                    HandleMultiSelectOne(currentRow - 1);
                    break;
                case SelectionModeEnum.MultiExtended:
					Keys modifiers = Control.ModifierKeys;
					if ((modifiers & Keys.Shift) != 0)
					{
						int bottomsel = FindBottomSel();
						int topsel = FindTopSel();
						if (_shiftStart != -1)
						{
							// The edge away from the anchor moves. Example: anchor 5 with rows
							// 5..8 selected gives newRow 8 and SelectRange(5, 7); anchor 5 with
							// rows 2..5 selected gives newRow 2 and SelectRange(5, 1), which
							// selects rows 1..5.
							if (_shiftStart > topsel)
								newRow = topsel;
							else if (_shiftStart <= bottomsel)
								newRow = bottomsel;
						}
						HandleMultiExtended(newRow - 1);
						currentRow = newRow;
					}
					else
					{
						// A plain Up drops the anchor, so the next Shift press starts a new range
						// at the then selected row.
						_shiftStart = -1;
						HandleMultiSelectOne(newRow- 1);
					}
					break;
                // CheckBox mode moves only the focus row and repaints the old and new rows; the
                // selection waits for Space.
                case SelectionModeEnum.CheckBox:
                    newRow = Math.Max(row - 1, 0);              // keep in range 0..
                    if (newRow != row)
                    {
                        currentRow = newRow;
						EnsureRowVisible(newRow);
						InvalidateRowCells(row);
						InvalidateRowCells(newRow);
                    }
                    break;
                case SelectionModeEnum.MultiSimple:
                    break;
            }
        }

        internal void HandleKeyDown()
        {
            C1List list = this.grid as C1List;
			int cnt = list.GetListCount();
            // An empty selection forces currentRow to -1, so Down from nothing lands on row 0.
            if (list.SelectedIndex < 0)
                currentRow = -1;

			int newRow = currentRow;
			// With an anchor the last row may still proceed, since the range edge chosen below can
			// be above it; without one, the last row cannot move down.
			if (_shiftStart != -1)
			{
				if (newRow > cnt - 1)
					return;
			}
			else
			{
                if (newRow >= cnt - 1)
                    return;
			}

            if (currentRow < 0)
				currentRow = -1;

			newRow = currentRow;
            int row = newRow;
            switch (list.SelectionMode)
            {
                case SelectionModeEnum.One:
                    HandleMultiSelectOne(currentRow + 1);
                    break;
                case SelectionModeEnum.MultiExtended:
					Keys modifiers = Control.ModifierKeys;
					if ((modifiers & Keys.Shift) != 0)
					{
						int bottomsel = FindBottomSel();
						int topsel = FindTopSel();
						if (_shiftStart != -1)
						{
							// Mirrors HandleKeyUp. Example: anchor 3 with rows 3..6 selected gives
							// row 6 and SelectRange(3, 7).
							if (_shiftStart > topsel)
								row = topsel;
							else if (_shiftStart <= bottomsel)
								row = bottomsel;
						}
						HandleMultiExtended(row + 1);
						currentRow = row;
					}
					else
					{
						_shiftStart = -1;
						HandleMultiSelectOne(row + 1);
					}
					break;
				case SelectionModeEnum.CheckBox:
					// Clamped to the last item, so at the end nothing changes or repaints.
					row = Math.Min(newRow + 1, cnt - 1);
					if (row != newRow)
					{
						currentRow = row;
						EnsureRowVisible(row);
						InvalidateRowCells(newRow);
						InvalidateRowCells(row);
					}
                    break;
                case SelectionModeEnum.MultiSimple:
                    break;
            }
        }

        internal void HandleKeyPageDown()
        {

            C1List list = this.grid as C1List;
            int olditemcount = list.GetListCount();
            int oldrow = currentRow;
            // As with Down, an empty selection restarts from -1, and the key does nothing at the
            // last item.
            if (list.SelectedIndex < 0)
                currentRow = -1;

            if (currentRow >= olditemcount - 1)
                return;
            if (currentRow < 0)
                currentRow = -1;

            // When a Shift range is being extended, the view first scrolls to its moving edge, so
            // the page is measured from that edge instead of from currentRow.
            if (list.EffectiveSelectionMode == SelectionModeEnum.MultiExtended && _shiftStart != -1)
            {
                int bottomsel = FindBottomSel();
                int topsel = FindTopSel();
                if (_shiftStart > topsel)
                    ScrollToRowIndex(topsel);
                else if (_shiftStart < bottomsel)
                    ScrollToRowIndex(bottomsel);
            }

            int bottomrow = GetBottomRow();

            // if partial row selected, select one less
            if (partialRow(bottomrow))
                bottomrow--;

            // If the focus is already on the last fully visible row, the view scrolls and is
            // measured again; an unchanged bottom row after scrolling means there is no further
            // page, so the key does nothing.
            if (currentRow == bottomrow)
            {
				ScrollToRowIndex(bottomrow);

				bottomrow = GetBottomRow();

                if (partialRow(bottomrow))
                    bottomrow--;

                if (currentRow == bottomrow)
                    return;
            }

            Keys modifiers = Control.ModifierKeys;

            // The target is the last fully visible row. In MultiExtended mode Shift extends the
            // range from the anchor, and CheckBox mode only moves the focus.
            switch (list.SelectionMode)
            {
				case SelectionModeEnum.One:
					HandleMultiSelectOne(bottomrow);
					break;
				case SelectionModeEnum.MultiSimple:
					HandleMultiSimple(bottomrow);
					break;
				case SelectionModeEnum.MultiExtended:
					if ((modifiers & Keys.Shift) != 0)
						HandleMultiExtended(bottomrow);
					else
					{
						_shiftStart = -1;
						HandleMultiSelectOne(bottomrow);
					}
					break;
				case SelectionModeEnum.CheckBox:
					if (bottomrow != oldrow)
					{
						currentRow = bottomrow;
						EnsureRowVisible(bottomrow);
						InvalidateRowCells(oldrow);
						InvalidateRowCells(bottomrow);
					}
					break;
            }
        }

		/// <summary>
		/// Passes row to adjustBottomRow, then, if the resulting bottom row is only partly shown,
		/// calls EnsureRowVisible on it.
		/// </summary>
		private void SetBottomRow(int row)
		{
			adjustBottomRow(row);
			int bottomRow = GetBottomRow();
			if (partialRow(bottomRow))
				EnsureRowVisible(bottomRow);
		}

        internal void HandleKeyPageUp()
        {
			// Unlike PageDown, PageUp with no focused row does nothing.
			if (currentRow < 0)
				return;

            C1List list = (C1List)grid;
			int olddropdownindex = currentRow;
			// Pages from the moving edge of a Shift range by handing that edge to SetBottomRow.
			if (list.EffectiveSelectionMode == SelectionModeEnum.MultiExtended && _shiftStart != -1)
			{
				int bottomsel = FindBottomSel();
				int topsel = FindTopSel();
				if (_shiftStart > topsel)
					SetBottomRow(topsel);
				else if (_shiftStart < bottomsel)
					SetBottomRow(bottomsel);
			}

			int toprow = GetTopRow();
			int current = currentRow;

			// Already at the top?
			if (current == toprow && toprow > 0)
			{
				// When the focus is already the top visible row, SetBottomRow(toprow) pages the
				// view and the top row is read again; an unchanged top row means there is no
				// earlier page. At row 0 this step is skipped and row 0 stays the target.
				SetBottomRow(toprow);
				toprow = GetTopRow();

				if (current == toprow)
					return;
			}

			// The top visible row is the target, applied by mode as in HandleKeyPageDown.
			int newrow = toprow;

			Keys modifiers = Control.ModifierKeys;
			switch (list.SelectionMode)
			{
				case SelectionModeEnum.One:
					HandleMultiSelectOne(newrow);
					break;
				case SelectionModeEnum.MultiSimple:
					HandleMultiSimple(newrow);
					break;
				case SelectionModeEnum.MultiExtended:
					if ((modifiers & Keys.Shift) != 0)
						HandleMultiExtended(newrow);
					else
					{
						_shiftStart = -1;
						HandleMultiSelectOne(newrow);
					}
					break;
				case SelectionModeEnum.CheckBox:
					if (newrow != olddropdownindex)
					{
						currentRow = newrow;
						EnsureRowVisible(newrow);
						InvalidateRowCells(olddropdownindex);
						InvalidateRowCells(newrow);
					}
					break;
			}
		}

		/// <summary>
		/// Makes newRow the only selected row; nothing happens when it is already SelectedIndex and
		/// present in selectedIndices.
		/// </summary>
		internal void HandleMultiSelectOne(int newRow)
		{
			C1List list = this.grid as C1List;
			if (list.SelectedIndex != newRow || !grid.selectedIndices.Contains(newRow))
			{
				// The veto is asked before the old selection is cleared, so a cancel keeps it.
				if (!list.TrySelectIndex(newRow))
					return;
				UnSelectAll();
				list.BeginSuppressSelection();
				list.SelectedIndex = newRow;
				list.EndSuppressSelection();
			}
		}

		/// <summary>
		/// Control toggles newRow as in CheckBox mode and drops the anchor. Shift selects
		/// everything from the anchor to newRow. No modifier makes newRow the single selection.
		/// </summary>
		internal void HandleMultiExtended(int newRow)
		{
			C1List list = this.grid as C1List;

			Keys modifiers = Control.ModifierKeys;
			if ((modifiers & Keys.Control) != 0)
			{
				_shiftStart = -1;
				HandleMultiCheckBox(newRow);
				return;
			}
			else if ((modifiers & Keys.Shift) != 0)
			{
				if (_shiftStart == -1)
				{
					// The first Shift move anchors at the current SelectedIndex, or at newRow
					// itself when nothing is selected, so a lone Shift+click selects just that
					// row.
					_shiftStart = list.SelectedIndex;
					if (_shiftStart == -1)
						_shiftStart = newRow;
				}
				SelectRange(_shiftStart, newRow);
				((C1.Win.List.ListBase.C1ListBase)list).EnsureItemIsVisible(newRow);
				return;
			}

			_shiftStart = -1;
			list.SelectedIndex = newRow;
			return;
		}

		internal void HandleMultiSimple(int newRow)
		{
			HandleMultiCheckBox(newRow);
		}

		/// <summary>
		/// Toggles one row's selection, or, with a negative newRow, the whole list through the
		/// header check box.
		/// </summary>
		internal void HandleMultiCheckBox(int newRow)
		{
			C1List list = this.grid as C1List;
			Keys modifiers = Control.ModifierKeys;
			int rows = 0;
			if (newRow < 0)
			{
				// user clicked on header
				if (!list.ShowHeaderCheckBox)
					return;
				if (!((C1.Win.List.ListBase.C1ListBase)list).BeginSelectionChange())
					return;
				rows = list.SelectedIndices.Count;
				// Normal selects all and Checked clears all; any other state also selects all, so
				// a partly selected list becomes fully selected.
				ButtonState state = GetSelectAllState();
				if (state == ButtonState.Normal)
					SelectAll();
				else if (state == ButtonState.Checked)
					UnSelectAll();
				else
					SelectAll();
				list.OnSelectionChanged(EventArgs.Empty);
				InvalidateRecordSelector(-1);
				return;
			}

			_shiftStart = -1;

			// Deselection runs with selection events suspended, raises one SelectionChanged
			// itself, and happens only when EnsureItemIsVisible returns true. If the removed row
			// was SelectedIndex, focus moves to the last entry of SelectedIndices, or to -1 when
			// none remain.
			if (list.IsRowSelected(newRow))
			{
				list.SuspendSelectionEvents();
				if (((C1.Win.List.ListBase.C1ListBase)list).EnsureItemIsVisible(newRow))
				{
					list.DeselectRow(newRow);
					if (list.SelectedIndex == newRow)
					{
						if (list.SelectedIndices.Count > 0)
							currentRow = list.SelectedIndices[list.SelectedIndices.Count - 1];
						else
							currentRow = -1;
					}
					list.OnSelectionChanged(EventArgs.Empty);
				}
				list.ResumeSelectionEvents();
			}
			else
				list.SelectedIndex = newRow;

			if (list.ShowHeaderCheckBox)
				InvalidateRecordSelector(-1);
		}

		/// <summary>
		/// Returns the largest selected index, or -1 when nothing is selected.
		/// </summary>
		internal int FindBottomSel()
		{
			C1List c1List = this.grid as C1List;
			int count = c1List.GetListCount();
			int largestindex = -1;
			foreach (int value in c1List.SelectedIndices)
			{
				if (value >= largestindex)
					largestindex = value;
			}
			return largestindex;
		}

		/// <summary>
		/// Returns the smallest selected index. The seed is the item count, which no index reaches,
		/// so an unchanged seed means an empty selection and yields -1.
		/// </summary>
		internal int FindTopSel()
		{
			C1List c1List = this.grid as C1List;
			int count = c1List.GetListCount();
			int smallestindex = count;
			foreach (int value in c1List.SelectedIndices)
			{
				if (value <= smallestindex)
					smallestindex = value;
			}
			if (smallestindex == c1List.GetListCount())
				smallestindex = -1;
			return smallestindex;
		}

        internal void OnListKeyDown(KeyEventArgs e)
        {
            if (!allowRowSelectClick)
                return;

			if (!allowFocus)
				return;

            C1List list = grid as C1List;

            // Modifiers are stripped so that Shift+Up still routes to HandleKeyUp; the handlers
            // read Shift and Control again from Control.ModifierKeys. Enter, End, Home, Left and
            // Right fall into cases that do nothing.
            Keys key = e.KeyData;
            key &= ~(Keys.Shift | Keys.Control | Keys.Alt);

            switch (key)
            {
                case Keys.Up:
                    HandleKeyUp();
                    break;
                case Keys.Down:
                    HandleKeyDown();
                    break;
                case Keys.PageDown:
                    HandleKeyPageDown();
                    break;
                case Keys.PageUp:
                    HandleKeyPageUp();
                    break;
                case Keys.Space:
                    HandleKeySpace();
                    break;
                case Keys.Enter:
                    break;
                case Keys.End:
                    break;
                case Keys.Home:
                    break;
                case Keys.Left:
                    break;
                case Keys.Right:
                    break;
            }
        }

		internal void OnListClick(Point p, int row, int col)
		{
			if (!allowRowSelectClick)
				return;

			// Clicks past the last row or column are ignored. A negative row still reaches the
			// mode handlers, and HandleMultiCheckBox treats it as a header check box click.
			if (row > this.RowCount - 1 || col > ColumnCount - 1)
				return;

            // When header-click sorting is on, a header click is consumed by sorting, and one with a
            // negative column does nothing.
            if (this.grid.SortOnHeaderClick && row < 0)
            {
				if (col < 0)
					return;

				SortByHeaderClick(col);
				return;
			}

			C1List list = (C1List)grid;

			// rowSelectTracker is cleared on each click before the mode handler runs.
			rowSelectTracker.ClearSelection();

			switch (list.SelectionMode)
			{
				case SelectionModeEnum.One:
					HandleMultiSelectOne(row);
					break;

				case SelectionModeEnum.MultiSimple:
					HandleMultiSimple(row);
					break;

				case SelectionModeEnum.MultiExtended:
					HandleMultiExtended(row);
					break;

				case SelectionModeEnum.CheckBox:
					HandleMultiCheckBox(row);
					break;
			}
		}

		/// <summary>
		/// Flips row in columnSelectTracker, repaints the header check box when shown, scrolls the
		/// row into view, and ends with EndSelectionChange.
		/// </summary>
		private void ToggleSelect(int row)
		{
			if (IsRowSelected(row))
				columnSelectTracker.RemoveFromSelection(row);
			else
				columnSelectTracker.AddToSelection(row);

			if (grid.ShowHeaderCheckBox)
				InvalidateRecordSelector(-1);

			C1List list = this.grid as C1List;
			((C1.Win.List.ListBase.C1ListBase)list).EnsureItemIsVisible(row);
			((C1.Win.List.ListBase.C1ListBase)list).EndSelectionChange();
		}

		private void SelectAll()
		{
			// Counts the view's rows, not the list items, and selects 0 through the last of them;
			// an empty view selects nothing.
			int rows = this.rows.Count;
			if (rows > 0)
				SelectRange(0, rows - 1);
		}

		private void UnSelectAll()
		{
			columnSelectTracker.ClearSelection();
		}

		/// <summary>
		/// Replaces the selection with the inclusive range between the two rows, given in either
		/// order. Example: SelectRange(5, 2) swaps to 2..5 and adds rows 2, 3, 4 and 5.
		/// </summary>
		private void SelectRange(int oldRow, int newRow)
		{
			int temp;
			if (newRow < oldRow)
			{
				temp = oldRow;
				oldRow = newRow;
				newRow = temp;
			}

			columnSelectTracker.ClearSelection();
			for (int i = oldRow; i <= newRow; i++)
			{
				columnSelectTracker.AddToSelection(i);
			}
		}
		#endregion

		/// <summary>
		/// Tests the point against a rectangle for each visible scroll bar, built from its location
		/// and from Width with BarHeight, or BarWidth with Height.
		/// </summary>
		internal bool OverScrollBars(Point pt)
		{
			if (VScrollBar.Visible)
			{
				Rectangle vbarsel = new Rectangle(VScrollBar.Location, new Size(VScrollBar.Width, VScrollBar.BarHeight));
				if (vbarsel.Contains(pt))
					return true;
			}
			if (HScrollBar.Visible)
			{
				Rectangle hbarsel = new Rectangle(HScrollBar.Location, new Size(HScrollBar.BarWidth, HScrollBar.Height));
				if (hbarsel.Contains(pt))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the row where the pointer is over.
		/// </summary>
		/// <param name="p">Point to check</param>
		/// <returns>The row under the pointer, or -1 if pointer is not over a row.</returns>
		internal int HandleMouseMove(Point p, bool isRowTracking)
		{
			// During any drag other than OverScrollRow, no row is tracked.
			if (dragState != DragState.None && dragState != DragState.OverScrollRow)
				return -1;

			if (!GetClientRect().Contains(p))
				return -1;

			int row = -1;
			bool overrow = HitTestRow(p, out row);
			if (row >= 0 && overrow)
			{
				if (grid.SelectOnHotTrack)
				{
					// Caption tracking
					if (isRowTracking)
					{
						UnSelectAll();
						columnSelectTracker.AddToSelection(row);
						InvalidateRowCells(currentRow);
					}
				}
				else
				{
					// Row (record) tracking
					SetHotRow(row);
				}

				StopInsertion();
			}
			else
			{
				// Off the rows, the hot row is cleared, and a held left button starts the
				// OverScrollRow state, which the drag check above still lets through on later
				// moves.
				ClearHotRow();
				if ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left)
					StartInsertion(DragState.OverScrollRow);
			}

			return row;
		}

		/// <summary>
		/// Moves a single selection by key. Up and Down ask BeginSelectionChange first and stop on
		/// a veto, then select only the adjacent row. PageDown and PageUp call keyPgDown and
		/// keyPgUp and then set SelectedIndex to the resulting currentRow.
		/// </summary>
		internal void HandleKeyDown(KeyEventArgs e)
		{
			Keys key = e.KeyData;
			key &= ~(Keys.Shift | Keys.Control | Keys.Alt);

			int newRow = currentRow;
			if (newRow < 0)
				newRow = -1;

			C1.Win.List.ListBase.C1ListBase cb = (C1.Win.List.ListBase.C1ListBase)grid;
			int count = this.RowCount;
			int row = -1;

			switch (key)
			{
				case Keys.Up:
					if (newRow >= 1)
					{
						row = newRow - 1;
						if (!cb.BeginSelectionChange())
							return;		// Cancel means don't do downstream processing
						cb.EndSelectionChange();
						UnSelectAll();
						columnSelectTracker.AddToSelection(row);
						currentRow = row;
					}
					break;

				case Keys.Down:
					if (newRow < count - 1)
					{
						row = newRow + 1;
						if (!cb.BeginSelectionChange())
							return;		// Cancel means don't do downstream processing
						cb.EndSelectionChange();
						UnSelectAll();
						columnSelectTracker.AddToSelection(row);
						currentRow = row;
					}
					break;

				case Keys.PageDown:
						keyPgDown(false);
						cb.SelectedIndex = currentRow;
					break;

				case Keys.PageUp:
						keyPgUp(false);
						cb.SelectedIndex = currentRow;
					break;
			}
		}
    }
}
