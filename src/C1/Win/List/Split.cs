namespace C1.Win.List;

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Globalization;
using C1.Win.List.Localization;

    /// <summary>
    /// A Split is a division on a List object.
    /// </summary>
	public class Split : ListBase.View
	{
		internal int SplitWidth { get { return this.ClientRect.Width; } }

		/// <summary>
		/// Padding added to the height of the filter bar.
		/// </summary>
		internal const int FilterBarPadding = 4;

		/// <summary>
		/// Indicate whether the Filter bar is visible for each column
		/// </summary>
		internal bool FilterBarEnabled;

		/// <summary>
		/// Indicate whether the FilterBar is active
		/// </summary>
		internal bool FilterEditing;

		/// <summary>
		/// Indicate if FilterBar was active before a marquee was formed to ignore it.
		/// </summary>
		internal bool FilterJustClosed;

		/// <summary>
		/// Filterbar style
		/// </summary>
		private Style filterBarStyle;

		/// <summary>
		/// FilterBar section of Split
		/// </summary>
		internal Rectangle FilterArea = Rectangle.Empty;

		/// <summary>
		/// the aggregate for all the column headings on this side of the split
		/// </summary>
		internal Size FilterSize = Size.Empty;

		/// <summary>
		/// Bounds of the split.
		/// </summary>
		internal Rectangle SplitRect = Rectangle.Empty;

        /// <summary>
        /// Allows cell buttons to be hidden while the filter bar is edited;
        /// cleared while the filter bar itself is painted.
        /// </summary>
        private bool hideButtonsWhileFiltering = true;

        /// <summary>
        /// Initializes a <see cref="Split"/>.
        /// </summary>
        internal Split()
            : base()
		{
		}

        internal Split(ListBase.Frame parent)
            : base(parent)
        {
        }

        internal Split(ListBase.View parent)
            : base(parent)
		{
			this.listIndex = parent.listIndex;
			this.listIndexCopy = parent.listIndexCopy;
		}

		/// <summary>
		/// Clones the split.
		/// </summary>
		/// <returns>A clone of the split.</returns>
		internal Split Clone()
		{
			Split split = new Split();
			int count = this.DisplayColumns.Count;

			for(int j = 0; j < count; j++)
				split.DisplayColumns.Add(this.DisplayColumns[j].Clone());

			return split;
		}

		/// <summary>
		/// Clones the split properties.
		/// </summary>
		/// <param name="split">the source split for cloning</param>
        internal void CopyFrom(Split split)
		{
			int thisCount = this.DisplayColumns.Count;
			int sourceCount = split.DisplayColumns.Count;

			if (thisCount != sourceCount)
				return;

			for (int j = 0; j < thisCount; j++)
				this.DisplayColumns[j].CopyFrom(split.DisplayColumns[j]);
		}

		/// <summary>
		/// Computes the size of the string using the specified style.
		/// </summary>
		protected override void computeColHeaderArea()
		{
			base.computeColHeaderArea();
			if (FilterBar)
			{
				// The filter bar takes the top of the data area, so rows start below it and the
				// data area shrinks by the same height. Layout reads filterBarStyle here, so it
				// must be set before FilterBar is turned on.
				this.FilterArea = this.dataRect;
				// Filter bar height is the filter style's font height plus 2 plus
				// FilterBarPadding; a 13 px font gives 13 + 2 + 4 = 19 px.
				this.FilterArea.Height = filterBarStyle.Font.Height + 2 + FilterBarPadding;
				this.dataRect.Y += this.FilterArea.Height;
				this.dataRect.Height -= this.FilterArea.Height;
			}
		}

		/// <summary>
		/// Gets area of horz scrollbar and if set will remove the 
		/// filterbar rect
		/// </summary>
		/// <returns></returns>
		protected override Rectangle getHScrollRect()
		{
			Rectangle rect = base.getHScrollRect();
			if (this.FilterBar)
			{
				// The base scroll rectangle is moved up and grown by the filter bar height, so the
				// bar's height is added back into this area.
				rect.Y-=this.FilterArea.Height;
				rect.Height+=this.FilterArea.Height;
			}
			return rect;
		}

		/// <summary>
		/// Returns the entire rectangle in which the currently active filter cell is found
		/// within the current split.
		/// </summary>
		/// <returns></returns>
		internal Rectangle GetFilterEditRect()
		{
			C1DisplayColumn col = displayColumns[currentColumn];

			Rectangle rect = getFilterTextRect(currentColumn);
			rect = filterBarStyle.GetInnerBounds(rect);
			rect.Width -= GetScrollBarOffset(currentRow,currentColumn,col.Filtered,col.Sorted,true);

			return rect;
		}

		/// <summary>
		/// Gets the rectangle where the filter text is found for the specified
		/// column.
		/// </summary>
		/// <param name="col">Column to get the rect for</param>
		/// <returns></returns>
		protected virtual Rectangle getFilterTextRect(int col)
		{
			Rectangle rect = getFilterRect(col);

			rect.Width -= displayColumns[col].ColumnDivider.Width;
			rect.Height -= GridLines.Width;
			
			return rect;
		}

		/// <summary>
		/// Called to retrieve the rectangle for the FilterBar editing box for the specified
		/// column.
		/// </summary>
		/// <param name="col"></param>
		/// <returns></returns>
		protected virtual Rectangle getFilterRect(int col)
		{
			Rectangle rc = this.FilterArea;
			C1DisplayColumn dc = this.displayColumns[col];
			// The cell's X is the client left plus the record selector width (RecordSelectorWidth), plus the
			// column offset, minus the horizontal scroll offset, so filter cells scroll with their
			// columns.
			rc.X = this.ClientRect.Left + this.RecordSelectorWidth + dc.OffsetX - this.leftColumnOffset;

			rc.Width = dc.Width + dc.ColumnDivider.Width;

			// When ExtendRightColumn is on and the columns are narrower than the data area, the
			// last visible column's filter cell takes the leftover width, the same as its data
			// cell. For example, columns totalling 300 in a 340 wide area give it 40 more.
			if(this.stretchLastColumn && this.totalColumnWidth < this.dataRect.Width)
				if(col == this.GetLastVisibleCol(this.ColumnCount - 1))
					rc.Width += this.dataRect.Width - this.totalColumnWidth;

			// Four pixels are taken off the bottom to leave room for the raised 3D band drawn
			// between the filter bar and the data rows.
			rc.Height -= 4;

			return rc;
		}

		/// <summary>
		/// Draws the FilterBar cells for this Split.
		/// </summary>
		/// <param name="e"></param>
		private void DrawFilterBar(PaintEventArgs e)
		{
			if(this.FilterBar && this.ColumnCount > 0)
			{
                // While the bar paints, the cell-button hiding in renderInnerCell is turned off so
                // the filter cells keep their buttons. It is turned back on at the end so data
                // cells drawn during filter editing still hide theirs.
                hideButtonsWhileFiltering = false;

                System.Drawing.Rectangle rc;
				System.Drawing.Image img;

				for(int col = this.GetFirstColumnIndex(); col <= this.GetLastColumnIndex(); col++)
				{
					C1DisplayColumn dc = this.displayColumns[col];
					if(!dc.Visible)
						continue;


					rc = this.getFilterRect(col);
					
					// The brush is created for each cell and disposed right after the fill. If it
					// is made outside the loop, it must still be disposed once at the end.
					Brush b = new SolidBrush(filterBarStyle.BackColor);

					e.Graphics.FillRectangle(b, rc);
					b.Dispose();

					// The style is cloned so that setting BorderType to None below changes only
					// this cell's text drawing and not the shared filter bar style.
					Style style = this.filterBarStyle.Clone2();
					Rectangle cellrc = this.getFilterTextRect(col);

					// Borders are drawn on the full text rectangle first. After that the inner
					// bounds are taken, and text is drawn with borders off so they are not drawn
					// twice.
					style.Borders.Draw(e.Graphics, cellrc);

					cellrc = style.GetInnerBounds(cellrc);

					style.Borders.BorderType = BorderTypeEnum.None;

					bool activecell = this.FilterEditing && col == this.currentColumn;

                    string val = this.GetFilterText(dc);
                    this.renderInnerCell(e.Graphics, style, ref cellrc, col, 0,
                        val, dc.Filtered, false, dc.Sorted, activecell,
                        dc.dataColumn.filterButtonPicture
                        );

                    style.DrawText(e.Graphics, cellrc, val);

					this.drawCellLines(e, rc, dc);
				}
					
				// This is the record selector area to the left of the filter bar, the width of
				// RecordSelectorWidth, where the filter image is drawn.
				rc = this.FilterArea;
				rc.X = this.ClientRect.X;
				rc.Width = this.RecordSelectorWidth;

				img = (System.Drawing.Image)this.grid.DefaultImages[ImageKeys.FilterBar];
				this.recordSelectorStyle.DrawImage(e.Graphics, rc, img);

				// The raised band is the 4 px strip just above the data rows, the strip left free
				// by getFilterRect.
				rc = this.dataRect;
				rc.Y-=4;
				rc.Height = 4;
				// Without ExtendRightColumn, the band ends at the right edge of the last filter
				// cell so it does not reach into empty space.
				if (!this.stretchLastColumn)
				{
					Rectangle lastCellRect = this.getFilterRect(this.GetLastColumnIndex());
					if (lastCellRect.Right < rc.Right)
                    {
						rc.Width -= rc.Right - lastCellRect.Right;
                    }
				}
				
				ControlPaint.DrawBorder3D(e.Graphics, rc, Border3DStyle.Raised, Border3DSide.Top | Border3DSide.Bottom);

                hideButtonsWhileFiltering = true;
            }
		}

		/// <summary>
		/// Draws the marquee.
		/// </summary>
		/// <param name="e"></param>
		protected override void drawMarquee(System.Windows.Forms.PaintEventArgs e)
		{
			if(!this.marqueeVisible)
				return;

			// The marquee is drawn only by the split that _splitter.ActiveView points to, so other splits skip
			// it.
			if((object)this.grid._splitter.ActiveView != (object)this)
				return;

			if(this.FilterEditing)
			{
				// During filter editing the focus rectangle goes around the current filter cell.
				// It is clipped to FilterArea so it cannot draw over the data rows.
				Rectangle rc = this.getFilterTextRect(this.currentColumn);

				rc.Intersect(this.FilterArea);
				ControlPaint.DrawFocusRectangle(e.Graphics, rc);
			}
			else
				base.drawMarquee(e);
		}

		/// <summary>
		/// Draws the background.
		/// </summary>
		/// <param name="m"></param>
		internal override void OnPaintView(PaintEventArgs m)
		{
			// The filter bar is painted before the base view so that base painting draws over it
			// where they overlap.
			this.DrawFilterBar(m);
			base.OnPaintView(m);
		}

		protected override bool renderInnerCell(Graphics g, Style style, ref Rectangle r, int col, int row, 
			string val, bool button, bool buttonText, bool buttonAlways, bool activecell, Image buttonPicture)
		{
			var handled = false;
			var valueItems = this.displayColumns[col].dataColumn.ValueItems;
			// Value item columns with radio buttons, check boxes or translation are drawn by the
			// value items. Other columns go to the base renderer.
			if (valueItems != null && (valueItems.Presentation == PresentationEnum.RadioButton || valueItems.Presentation == PresentationEnum.CheckBox || valueItems.Translate))
			{
				// While the filter bar is edited, data cells drop their button unless buttonAlways
				// is set. hideButtonsWhileFiltering is false while the bar paints its own cells.
				if (this.FilterEditing && this.hideButtonsWhileFiltering && !buttonAlways)
				{
					button = false;
				}

				string text = val;
				// Translation maps the stored value to its display text. Radio buttons keep the
				// raw value, and the text is used only when the display value is a string.
				if (valueItems.Translate && valueItems.Presentation != PresentationEnum.RadioButton)
				{
					var vi = valueItems.FindItem(text);
					if (vi != null && vi.DisplayValue is string)
					{
						text = vi.DisplayValue.ToString();
					}
				}

				if (button | buttonText)
				{
					handled = base.renderInnerCell(g, style, ref r, col, row, text, button, buttonText, buttonAlways, activecell, buttonPicture);
					// When the base draws button text it has drawn the whole cell, so value item
					// drawing is skipped.
					if (handled && buttonText)
					{
						return true;
					}
				}

				// This draws the value item's presentation for the cell, and the method then
				// reports the cell as handled.
				valueItems.PaintCell(g, text, r, style);

				return true;
			}

			if (this.FilterEditing && this.hideButtonsWhileFiltering && !buttonAlways)
			{
				button = false;
			}
			
			handled = base.renderInnerCell(g, style, ref r, col, row, val, button, buttonText, buttonAlways, activecell, buttonPicture);
			return handled;
		}

		/// <summary>
		/// Used to determine if the data values are the same for the specified cell.
		/// </summary>
		/// <param name="val"></param>
		/// <param name="row"></param>
		/// <param name="col"></param>
		/// <returns></returns>
		private bool IsSameValue(string val, int row, int col)
        {
			return this.GetCellText(row, this.displayColumns[col]) == val;
        }

		/// <summary>
		/// Finds the first and last row of a group of cells with duplicate string values.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="col"></param>
		/// <returns></returns>
		private SpanRange GetSpanRange(int row, int col)
		{
			string text = this.GetCellText(row, this.displayColumns[col]);
			SpanRange e = new SpanRange(row, col);
            // The span grows up while the row above shows the same text, but never above row GetTopRow(),
            // the row returned by FirstRow.
            while (e.StartRow > this.GetTopRow() && this.IsSameValue(text, e.StartRow - 1, col))
            {
                e.StartRow--;
            }
			// The span grows down while the next row shows the same text, bounded by the last
			// row.
			while (e.EndRow < this.RowCount - 1 && this.IsSameValue(text, e.EndRow + 1, col))
            {
                e.EndRow++;
            }
			return e;
		}

		/// <summary>
		/// Returns a value indicating whether duplicate cell values are not hidden in the specified
		/// column.
		/// </summary>
		/// <param name="col"></param>
		/// <returns></returns>
		internal virtual bool IsSpanned(int col)
        {
			// With no display columns (ColumnCount is 0) there is nothing to index, so the method returns
			// false.
			if (this.ColumnCount == 0)
            {
				return false;
            }
			return this.displayColumns[col].Linked;
		}

		/// <summary>
		/// Returns a rectangle scoped to include duplicate cells.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="col"></param>
		/// <returns></returns>
		internal override Rectangle GetCellBounds(int row, int col)
		{
			if (!this.IsSpanned(col))
			{
				return base.GetCellBounds(row, col);
			}
			SpanRange cell = this.GetSpanRange(row, col);
			// A merged cell is clipped to the span of the column to its left, so merges nest
			// inside the groups on their left. For example, rows 2 to 7 here with rows 4 to 9 on
			// the left become rows 4 to 7.
			if (col > 0)
			{
				SpanRange prev = this.GetSpanRange(row, col - 1);
				if (cell.StartRow < prev.StartRow)
                {
					cell.StartRow = prev.StartRow;
                }
				if (cell.EndRow > prev.EndRow)
                {
					cell.EndRow = prev.EndRow;
                }
			}
			// The bounds join the first and last row of the span, so the rectangle covers every
			// merged row.
			Rectangle rect2 = base.GetCellBounds(cell.StartRow, cell.StartCol);
			Rectangle rect1 = base.GetCellBounds(cell.EndRow, cell.StartCol);
			return Rectangle.Union(rect2, rect1);
		}

		/// <summary>
		/// Sets the current cell.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="col"></param>
		protected override void setCurrentCell(int row, int col)
		{
			int curcol = this.currentColumn;
			
			base.setCurrentCell(row, col);

			// When the current column changes during filter editing, both the new and the old
			// filter cell are redrawn to move the active look.
			if(curcol != col && this.FilterEditing)
			{
				this.InvalidateFilterCell(col);
				this.InvalidateFilterCell(curcol);
			}
		}		

		/// <summary>
		/// Builds the filter string for this grid.
		/// </summary>
		private string BuildFilter()
		{
			string filter = string.Empty;

			// Each visible column with filter text adds one clause, and clauses are joined with
			// AND. An empty result means no filter.
			for(int col = 0; col < this.ColumnCount; col++)
			{
				C1DisplayColumn dc = this.displayColumns[col];
				if(!dc.Visible)
					continue;
				
				C1DataColumn dce = dc.dataColumn;
				if(dce.FilterText.Length > 0)
				{
					int start = filter.Length;
					if(filter.Length > 0)
						filter += " AND ";

					if(dce.dataType == typeof(string))
						filter += dce.DataField + " Like '" + dce.FilterText.Replace("'", "''") + "*'";
					else if(dce.dataType == typeof(DateTime))
					{
						DateTime dt;
						try
						{
							// Date text that fails to parse leaves this column out of the filter.
							// Text that parses is inserted in invariant form between # marks.
							dt = DateTime.Parse(dce.FilterText);
						}
						catch(Exception)
						{
							filter = filter.Substring(0, start);
							continue;
						}
						filter += dce.DataField + " = #" + dt.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#";
					}
					else
					{
						// Other types are inserted as typed, with no quoting.
						filter += dce.DataField + " = " + dce.FilterText;
					}
				}
			}
			return filter;
		}		

		/// <summary>
		/// Reads the data column of the current column.
		/// </summary>
		private void CheckCurrentColumn()
		{
			C1DisplayColumn dc = this.displayColumns[this.currentColumn];
			C1DataColumn dce = dc.dataColumn;
		}

		/// <summary>
		/// Notifies the list of the filter change and applies the new filter.
		/// </summary>
		protected virtual void OnFilterChanged()
        {
			this.CheckCurrentColumn();

			// Listeners are told about the filter change before the new filter string is built and
			// handed to the list.
			this.grid.BeginFilterChange(EventArgs.Empty);

			string filter = this.BuildFilter();
			this.grid.ApplyFilter(filter);
		}

		/// <summary>
		/// Returns the filter bar background color.
		/// </summary>
		internal Color FilterBackColor
		{
			get
			{
				return this.grid._filterBarBackColor;
			}
		}

		/// <summary>
		/// Returns the filter text of the column.
		/// </summary>
		/// <param name="dc"></param>
		/// <returns></returns>
		internal string GetFilterText(C1DisplayColumn dc)
		{
			return dc.dataColumn.FilterText;
		}

		/// <summary>
		/// Marks the current cell as invalid.
		/// </summary>
		protected override void invalidateCurrentCell()
		{
			if (this.displayColumns.Count == 0)
			{
				return;
			}
			if (this.FilterEditing)
			{
				this.InvalidateFilterCell(this.currentColumn);
				return;
			}
			
			base.invalidateCurrentCell();
		}

		/// <summary>
		/// Invalidates the cell.
		/// </summary>
		/// <param name="col"></param>
		internal void InvalidateFilterCell(int col)
		{
			Rectangle rc = this.getFilterRect(col);
			this.InvalidateRect(rc);
		}

		private void BeginFilterEdit()
		{
		}

		/// <summary>
		/// Ends the editing
		/// </summary>
		private void EndFilterEdit()
		{
			// FilterJustClosed records whether editing was active, so that the next
			// CanReceiveFocus call can drop one mouse press.
			this.FilterJustClosed = this.FilterEditing;
			if(this.FilterEditing)
			{
				this.FilterEditing = false;
				// The marquee is turned back on, and both the filter cell and the data cell are
				// redrawn so the focus moves back to the rows.
				this.marqueeVisible = true;

				this.InvalidateFilterCell(this.currentColumn);
				this.InvalidateCell(this.currentRow, this.currentColumn);
			}
		}

		/// <summary>
		/// Returns the dc and column with the position given. False if none found.
		/// </summary>
        protected virtual bool FilterColumnAt(Point p, out int col)
        {
            return this.HitTestCellFromPoint(p, out col);
        }

		/// <summary>
		/// Returns true or false if a column was found with the x coordiante at the y coordinate range
		/// of the one specified in p.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		private bool HitTestFilterBar(Point point, out int col)
		{
			col = -1;
			return this.FilterArea.Contains(point) && this.FilterColumnAt(point, out col);
		}

		/// <summary>
		/// Returns true if the position given corresponds to the position in the cell
		/// of the filter bar that is active.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		private bool IsActiveFilterCell(Point point)
		{
			int nCol;
			if(this.HitTestFilterBar(point, out nCol) && nCol == this.currentColumn && this.FilterEditing) 
				return true;
			return false;
		}

		/// <summary>
		/// Intercepts mousedown messages so that filter text can be edited.
		/// </summary>
		/// <param name="point"></param>
		/// <returns></returns>
		internal override bool CanReceiveFocus(Point point)
		{
			// The press that closed the filter editor does not also move focus into a cell. The
			// flag is cleared so it applies only once.
			if (this.FilterJustClosed)
			{
				this.FilterJustClosed = false;
				return false;
			}

			return base.CanReceiveFocus(point);
		}

		/// <summary>
		/// Handles mouse down events on the split. This is interrupted by the filter bar.
		/// </summary>
		/// <param name="point"></param>
		internal override void OnMouseDownHeader(Point point)
		{
			// A click on the filter cell already being edited only clears the selection and resets
			// row selection tracking.
			if(this.FilterEditing && this.IsActiveFilterCell(point))
			{
				this.ClearSelectionState();

				this.rowSelectTracker.ClearSelection();
				return;
			}

			int col = -1;
			//Check to see if the user clicked the filter column.
			if(this.HitTestFilterBar(point, out col))
			{
				// Clicking another filter cell ends the current edit before the column changes, so
				// the old cell is redrawn in its inactive look.
				this.EndFilterEdit();

				this.SetCurrentColumn(col);
				
				this.BeginFilterEdit();
				return;
			}

			this.EndFilterEdit();

			base.OnMouseDownHeader(point);
		}

		/// <summary>
		/// Provides different behavior when the Escape key is pressed. This will leave
		/// edit mode or turn filter mode to off when the Escape key is pressed.
		/// </summary>
		internal override void CancelEdit()
		{
			if (this.FilterBar && this.FilterEditing)
			{
				// Escape during filter editing goes back to the top row (GetTopRow()) and leaves the
				// filter bar, and the base cancel is not run.
				this.SetCurrentRowIndex(this.GetTopRow());
				this.EndFilterEdit();
				return;
			}
			base.CancelEdit();
		}

		/// <summary>
		/// Called when the up arrow is pressed. Turns off filter mode when in the filter
		/// bar mode.
		/// </summary>
		protected override void keyUp()
		{
			// Up or PgUp on row 0 with the filter bar shown goes to the filter bar instead of
			// scrolling.
			if(this.FilterBar && !this.FilterEditing && this.currentRow == 0)
			{
				this.BeginFilterEdit();
				return;
			}
			base.keyUp();
		}

		/// <summary>
		/// Called when the Left arrow key is pressed.
		/// </summary>
		protected override void keyLeft()
		{
			base.keyLeft();
		}

		/// <summary>
		/// Called when the Right arrow key is pressed.
		/// </summary>
		protected override void keyRight()
		{
			base.keyRight();
		}

		/// <summary>
		/// Called when the PgDn key is pressed. Will end the filter edit filter
		/// when on the filter bar.
		/// </summary>
		protected override void keyPgDown()
		{
			// The page moves first and the filter edit ends after it.
			base.keyPgDown();
			this.EndFilterEdit();
		}

		/// <summary>
		/// Called when the PgUp key is pressed. Will end the filter edit filter
		/// when on the filter bar.
		/// </summary>
		protected override void keyPgUp()
		{
			if(this.FilterBar && !this.FilterEditing && this.currentRow == 0)
			{
				this.BeginFilterEdit();
				return;
			}
			base.keyPgUp();
		}

		/// <summary>
		/// Properly sets the data value when in edit mode.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="dc"></param>
		/// <param name="data"></param>
		internal override bool ValidateCell(int row, C1DisplayColumn dc, string data)
		{
			C1DataColumn dce = dc.dataColumn;
			// With translation on, typed display text is mapped back to the stored value before
			// validation.
			if (dce.ValueItems.Translate)
				data = dce.ValueItems.GetStoredValue(data);

			return base.ValidateCell(row, dc, data);
		}

		/// <summary>
		/// Redraws the cells after the split bounds have changed.
		/// </summary>
		internal void ApplyScrollSync()
		{
			if(this.grid != null)
			{
				this.grid._splitter.RefreshLayouts();
				this.InvalidateGrid();
			}
		}

		/// <summary>
		/// Gets the current cell content. Used to start edit mode.
		/// </summary>
		/// <param name="row"></param>
		/// <param name="dc"></param>
		/// <returns></returns>
		protected override string getEditData(int row, C1DisplayColumn dc)
		{
			string editdata = base.getEditData(row, dc);
			var valueItems = dc.dataColumn.ValueItems;
			// The editor shows the translated display text only when a value item matches and its
			// display value is a string. Otherwise it shows the raw data.
			if (valueItems != null && valueItems.Translate && valueItems.Values.Count > 0)
			{
				ValueItem vi = valueItems.FindItem(editdata);
				if (vi != null && vi.DisplayValue.GetType() == typeof(string))
				{
					return vi.DisplayValue.ToString();
				}
			}
			return editdata;
		}


	#region " Properties "

		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
		internal override Rectangle ClientRect
		{
			get
			{
				return base.ClientRect;
			}
			set
			{
				base.ClientRect = value;
			}
		}

		/// <summary>
		/// Specifies the height of the split.
		/// </summary>
		public int Height
		{
			set
			{
				// A height is applied only when the layout has more than one row. The row of this
				// split in aom is found and resized, and a single-row layout ignores the value.
				if(this.grid != null && this.grid.splits.RowCount > 1)
				{
					int i = this.grid.splits.RowCount;
					int j = this.grid.splits.ColCount;
					int y,x;
					for(y = 0; y < i; y++)
						for(x = 0; x < j; x++)
                            if (this == this.grid.splits[y, x])
                            {
                                this.grid.SetSplitRowHeight(y, value);
                                return;
                            }
				}
			}
			get
			{
				return this.ClientRect.Height;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal override Border3DSide BorderSide
		{
			set
			{
				base.BorderSide = value;
			}
			get
			{
				return base.BorderSide;
			}
		}

		/// <summary>
		/// Determines if the split allows focus.
		/// </summary>
		[DefaultValue(true),
		XmlAttribute,
		C1Description("Split.AllowFocus", "Allows/disallows cells within a split to receive focus.")]
		public bool AllowFocus
		{
			set
			{
				this.allowFocus = value;
			}
			get
			{
				return this.allowFocus;
			}
		}

		/// <summary>
		/// Determines if a column can be moved.
		/// </summary>
		[DefaultValue(true),
		XmlAttribute,
		C1Description("Split.AllowColMove", "Enables interactive column movement for all columns in a split.")]
		public bool AllowColMove
		{
			set
			{
				this.allowColumnMove = value;
			}
			get
			{
				return this.allowColumnMove;
			}
		}

		/// <summary>
		/// Determines if a user is allowed to select columns with the mouse.
		/// </summary>
		[DefaultValue(true),
		XmlAttribute,
		C1Description("Split.AllowColSelect", "Enables/disables interactive column selection for all columns in a split.")]
		public bool AllowColSelect
		{
			set
			{
				this.allowHeaderClick = value;
			}
			get
			{
				return this.allowHeaderClick;
			}
		}

		/// <summary>
		/// Determines if a user is allowed to select rows with the mouse.
		/// </summary>
		[DefaultValue(true),
        XmlAttribute,
		C1Description("Split.AllowRowSelect", "Enables interactive row selection for all columns in a split.")]
		internal bool AllowRowSelect
		{
			set
			{
				this.allowRowSelectClick = value;
			}
			get
			{
				return this.allowRowSelectClick;
			}
		}

		/// <summary>
		/// Retrieves or sets the name of the split
		/// </summary>
		[XmlAttribute, 
		C1Description("Split.Name", "Sets or retrieves the name of the split.")]
		public string Name
		{
			get
			{
				// The name is kept in emptyCellText and falls back to emptyRowText when empty.
				// Setting it to the emptyRowText value is ignored, so the fallback stays in
				// effect.
				if(this.emptyCellText.Length > 0)
					return this.emptyCellText;
				return this.emptyRowText;
			}
			set
			{
				if (value != this.emptyRowText)
					this.emptyCellText = value;
			}
		}

		/// <summary>
		/// Allows the user to resize rows/columns with the mouse.
		/// </summary>
		[XmlAttribute,
		DefaultValue(RowSizingEnum.AllRows),
		C1Description("Split.AllowRowSizing", "Enables interactive row resizing.")]
		public RowSizingEnum AllowRowSizing
		{
			set
			{
				if(value != this.rowSizingMode)
				{
					this.rowSizingMode = value;
					this.rowSizingPending = true;
				}
			}
			get
			{
				return this.GetRowSizingMode();
			}
		}

		/// <summary>
		/// Determines if a user is allowed to resize horizontal splits.
		/// </summary>
		[XmlAttribute,
		DefaultValue(true),
		C1Description("Split.AllowHorizontalSizing", "Specifies if a user is allowed to resize horizontal splits.")]
		public bool AllowHorizontalSizing
		{
			set
			{
				this.allowColumnSizing = value;
			}
			get
			{
				return this.allowColumnSizing;
			}
		}

		/// <summary>
		/// Determines if a user is allowed to resize vertical splits.
		/// </summary>
		[XmlAttribute,
		DefaultValue(true),
		C1Description("Split.AllowVerticalSizing", "Specifies if a user is allowed to resize vertical splits.")]
		public bool AllowVerticalSizing
		{
			set
			{
				this.allowColumnSelect = value;
			}
			get
			{
				return this.allowColumnSelect;
			}
		}

		/// <summary>
		/// Determines if alternating row styles are applied.
		/// </summary>
		[XmlAttribute,
		DefaultValue(false),
		C1Description("Split.AlternatingRowStyle", "Controls whether the EvenRow/OddRow styles are applied for the grid.")]
		public bool AlternatingRowStyle
		{
			set
			{
				this.alternatingRows = value;
				this.InvalidateGrid();
			}
			get
			{
				return this.alternatingRows;
			}
		}

		/// <summary>
		/// Sets of retrieves the caption text of the split.
		/// </summary>
		[DefaultValue(""),
		C1Description("Split.Caption", "Sets or retrieves the splits caption text.")]
		public string Caption
		{
			set
			{
				this.splitHeaderText = value;
				this.RecalcLayout();
				this.InvalidateGrid();
			}
			get
			{
				return this.splitHeaderText;
			}

		}

		/// <summary>
		/// Gets or sets the height of the caption area.
		/// </summary>
		[XmlAttribute,
		C1Description("Split.CaptionHeight", "Sets or retrieves the height of the caption.")]
		public int CaptionHeight
		{
			set
			{
				// Negative values throw. Zero means the default, which is the heading font height
				// plus 4 (a 13 px font gives 17).
				if(value < 0)
					throw new ArgumentOutOfRangeException(Strings.ValueGreaterZeroIsValid);

				if(this.columnFooterHeight != value)
				{
					if(value == 0)
						this.columnFooterHeight = this.headingStyle.Font.Height + 4;
					else
						this.columnFooterHeight = value;
					this.RecalcLayout();
					this.InvalidateGrid();
				}
			}
			get
			{
				return this.columnFooterHeight;
			}
		}

		/// <summary>
		/// Serialization method for the designer 
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeCaptionHeight()
		{
			bool shouldSerialize = true;
			// The value is serialized only when it differs from the font-based default. Without a
			// style or font it is always serialized.
			if (this.headingStyle != null && this.headingStyle.Font != null)
				shouldSerialize = (this.columnFooterHeight != this.headingStyle.Font.Height + 4);
			return shouldSerialize;
		}

		/// <summary>
		/// Reset method for the designer
		/// </summary>
		public void ResetCaptionHeight()
		{
			if (this.headingStyle != null && this.headingStyle.Font != null)
				this.columnFooterHeight = this.headingStyle.Font.Height + 4;
		}

		/// <summary>
		/// Determines whether or not the column headers are visible.
		/// </summary>
		[DefaultValue(true),
		XmlAttribute]
		internal bool ColumnHeaders
		{
			set
			{
				if(value != this.showColumnHeaders)
				{
					this.showColumnHeaders = value;
					this.RecalcLayout();
					this.InvalidateGrid();
				}
			}
			get
			{
				return this.showColumnHeaders;
			}
		}

		/// <summary>
		/// Gets or sets the column caption height.
		/// </summary>
		[XmlAttribute,
		C1Description("Split.ColumnCaptionHeight", "Sets or retrieves the height of the column captions.")]
		public int ColumnCaptionHeight
		{
			set
			{
				if(value < 0)
					throw new ArgumentOutOfRangeException("Value can not be less than zero.");

				if(this.columnHeaderHeight != value)
				{
					if(value == 0)
						this.columnHeaderHeight = this.headingStyle.Font.Height + 4;
					else
						this.columnHeaderHeight = value;
					this.RecalcLayout();
					this.InvalidateGrid();
				}
			}
			get
			{
				return this.columnHeaderHeight;
			}
		}

		/// <summary>
		/// Serialization method for the designer
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeColumnCaptionHeight()
		{
			bool shouldSerialize = true;
			// This checks against evenRowStyle's font, the style HeadingStyle returns, and not the
			// font the setter uses for zero.
			if (this.evenRowStyle != null && this.evenRowStyle.Font != null)
				shouldSerialize = (this.columnHeaderHeight != this.evenRowStyle.Font.Height + 4);
			return shouldSerialize;
		}

		/// <summary>
		/// Reset method for the designer
		/// </summary>
		public void ResetColumnCaptionHeight()
		{
			if (this.evenRowStyle != null && this.evenRowStyle.Font != null)
				this.columnHeaderHeight = this.evenRowStyle.Font.Height + 4;
		}

		/// <summary>
		/// Determines whether or not the column footers are visible.
		/// </summary>
		[DefaultValue(false),
		XmlAttribute]
		internal bool ColumnFooters
		{
			set
			{
				if(this.showFooter != value)
				{
					this.showFooter = value;
					this.RecalcLayout();
					this.InvalidateGrid();
				}
			}
			get
			{
				return this.showFooter;
			}
		}

		/// <summary>
		/// Gets or sets the height of the footer area if visible.
		/// </summary>
		[XmlAttribute,
		C1Description("Split.ColumnFooterHeight", "Sets or retrieves the height of the column footers.")]
		public int ColumnFooterHeight
		{
			set
			{
				if(this.footerRowHeight != value)
				{
					// Unlike the other heights, negative values are not rejected. Zero falls back
					// to the footer font height plus 4.
					if(value == 0)
						this.footerRowHeight = this.footerStyle.Font.Height + 4;
					else
						this.footerRowHeight = value;
					this.RecalcLayout();
					this.InvalidateGrid();
				}
			}
			get
			{
				return this.footerRowHeight;
			}
		}

		/// <summary>
		/// Serialization method for the designer
		/// </summary>
		/// <returns></returns>
		public bool ShouldSerializeColumnFooterHeight()
		{
			bool shouldSerialize = true;
			if (this.footerStyle != null && this.footerStyle.Font != null)
				shouldSerialize = (this.footerRowHeight != this.footerStyle.Font.Height + 4);
			return shouldSerialize;
		}

		/// <summary>
		/// Reset method for the designer
		/// </summary>
		public void ResetColumnFooterHeight()
		{
			if (this.footerStyle != null && this.footerStyle.Font != null)
				this.footerRowHeight = this.footerStyle.Font.Height + 4;
		}

		/// <summary>
		/// Determines whether or not the current cell is visible.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		C1Description("Split.CurrentCellVisible", "Gets or sets a value indicating the visibility of the current cell in a split.")]
		public bool CurrentCellVisible
		{
			set
			{
				// Setting false does nothing; only true scrolls the current column into view.
				if(value)
					this.EnsureColumnVisible(this.currentColumn);
			}
			get
			{
				// The getter is true when the current column lies between the first and last
				// column indexes, checked horizontally only.
				return this.currentColumn >= this.GetFirstColumnIndex() && this.currentColumn <= this.GetLastColumnIndex();
			}
		}

		/// <summary>
		/// Indicates whether the rightmost column is extended to fill unused area.
		/// </summary>
		[DefaultValue(false),
		XmlAttribute,
		C1Description("Split.ExtendRightColumn", "Enables/disables extension of the rightmost column to fill unused area of the split.")]
		public bool ExtendRightColumn
		{
			set
			{
				if(this.stretchLastColumn != value)
				{
					this.stretchLastColumn = value;
					this.RecalcLayout();
					this.InvalidateGrid();
				}
			}
			get
			{
				return this.stretchLastColumn;
			}
		}

		/// <summary>
		/// If true, FetchRowStyle event will be raised in case when style of one or more rows requested.
		/// </summary>
		[DefaultValue(false),
		XmlAttribute,
		C1Description("Split.FetchRowStyles", "Controls whether the FetchRowStyle event will be fired")]
		public bool FetchRowStyles
		{
			set
			{
				this.fetchRowStyles = value;
			}
			get
			{
				return this.fetchRowStyles;
			}
		}

		/// <summary>
		/// Gets or sets whether the filterbar is being edited.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		internal bool FilterActive
		{
			set
			{
				if(this.FilterEditing != value)
				{
					if (this.FilterBar)
					{
						if (value)
						{
							this.BeginFilterEdit();
						}
						else
						{
							this.EndFilterEdit();
						}
					}
				}
			}
			get
			{
				return this.FilterEditing;
			}
		}

		/// <summary>
		/// Indicates whether or not the filter bar is visible in the split.
		/// </summary>
		[XmlAttribute,
		DefaultValue(false)]
		internal virtual bool FilterBar
		{
			set
			{
				this.FilterBarEnabled = value;
				this.RecalcLayout();
				this.InvalidateGrid();
			}
			get
			{
				return this.FilterBarEnabled;
			}
		}

		/// <summary>
		/// Gets or sets the top row.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public int FirstRow
		{
			set
			{
				this.ScrollToRowIndex(value);
			}
			get
			{
				return this.GetTopRow();
			}
		}

		/// <summary>
		/// Contains the collection of group columns for a Split.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1DisplayColumnCollection GroupColumns
		{
			get
			{
				return this.secondaryColumns;
			}
		}

		/// <summary>
		/// Used for serialization: Returns the GroupColumns collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.List.Util.Xml.Serialization.CollectionElementType(typeof(C1DisplayColumn)),
		C1.Win.List.Util.Xml.Serialization.TypeSerialization(C1.Win.List.Util.Xml.Serialization.TypeSerialization.FullName)]
		internal C1DisplayColumnCollection internalGroups
		{
			set
			{
				this.secondaryColumns = value;
			}
			get
			{
				return this.secondaryColumns;
			}
		}

		/// <summary>
		/// Gets or sets the leftmost column.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public int LeftCol
		{
			set
			{
				this.ScrollToColumn(value);
			}
			get
			{
				return this.GetFirstColumnIndex();
			}
		}

		/// <summary>
		/// Gets a value indicating the appearance of current row/cell when MarqueeStyle set to Highlight Row/Cell.
		/// </summary>
		[XmlAttribute]
		internal MarqueeMode MarqueeStyle
		{
			set
			{
				if (this.marqueeStyle != value)
				{
					MarqueeMode old = this.marqueeStyle;
					this.marqueeStyle = value;
					// Leaving marquee mode d redraws the whole current row, since that mode styled
					// the entire row.
					if (old == MarqueeMode.HighlightRow)
					{
						this.InvalidateRowCells(this.currentRow);
					}
					this.invalidateCurrentCell();
				}
			}
			get
			{
				return this.marqueeStyle;
			}
		}

		/// <summary>
		/// Determines whether a split is locked through a key press.
		/// </summary>
		[XmlAttribute,
		DefaultValue(false)]
		internal bool Locked
		{
			set
			{
				this.readOnlyView = value;
			}
			get
			{
				return this.readOnlyView;
			}
		}

		/// <summary>
		/// Gets the default record selector width, which is the width of the
		/// system's vertical scroll bar.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
		XmlAttribute]
		internal virtual int DefRecSelWidth
		{
			get
			{
				// The getter always returns the system scroll bar width, and the stored value is
				// not read back here.
				return SystemInformation.VerticalScrollBarWidth;
			}
			set
			{
				this.defaultScrollBarWidth = value;
			}
		}

		/// <summary>
		/// This value allows scrolling between splits to be in sync.
		/// </summary>
		[XmlAttribute, 
		C1Category("Scrolling"),
		C1Description("Split.VerticalScrollGroup", "Synchronizes vertical scrolling between splits.")]
		public int VerticalScrollGroup
		{
			set
			{
				// Changing the group re-syncs scrolling with splits in the same group and redraws.
				this.listIndex = value;
				this.ApplyScrollSync();
			}
			get
			{
				return this.listIndex;
			}
		}

		/// <summary>
		/// This value allows scrolling between splits to be in sync.
		/// </summary>
		[XmlAttribute, 
		C1Category("Scrolling"),
		C1Description("Split.HorizontalScrollGroup", "Synchronizes horizontal scrolling between splits.")]
		public int HorizontalScrollGroup
		{
			set
			{
				this.listIndexCopy = value;
				this.ApplyScrollSync();
			}
			get
			{
				return this.listIndexCopy;
			}
		}

		/// <summary>
		/// Specifies if the columns in the split will automatically increase and
		/// decrease size based on which takes up more space: the columns, or the 
		/// border.
		/// </summary>
		[XmlAttribute,
		DefaultValue(false),
		C1Description("Split.SpringMode", "Sets or retrieves how columns size when the split is resized."), 
        Browsable(false), 
        EditorBrowsable(EditorBrowsableState.Never)]
		public bool SpringMode
		{
			set
			{
				this.resizeOnLayout = value;
			}
			get
			{
				return this.resizeOnLayout;
			}
		}

		/// <summary>
		/// Defines the width of the vertical scroll bar.
		/// </summary>
		[
		C1Category("Scrolling"),
		C1Description("Split.VScrollBar", "Vertical Scroll Bar.")]
		public C1.Win.List.Util.VBar VScrollBar
		{
			set
			{
				if(value != null)
				{
					// Only Width and Style are copied into the existing bar; the passed object is
					// not kept.
					if(this.verticalScrollBar != null)
					{
						this.verticalScrollBar.Width = value.Width;
						this.verticalScrollBar.Style = value.Style;
					}
				}
			}
			get
			{
				return this.verticalScrollBar;
			}
		}

		/// <summary>
		/// Defines the height of the horizontal scroll bar.
		/// </summary>
		[C1Category("Scrolling"),
		C1Description("Split.HScrollBar", "Horizontal Scroll Bar.")]
		public C1.Win.List.Util.HBar HScrollBar
		{
			set
			{
				if(value != null)
				{
					if(this.horizontalScrollBar != null)
					{
						this.horizontalScrollBar.Height = value.Height;
						this.horizontalScrollBar.Style = value.Style;
					}
				}
			}
			get
			{
				return this.horizontalScrollBar;
			}
		}

		/// <summary>
		/// Sets or retrieves the size of a split.
		/// </summary>
		[DefaultValue(1),
		C1Description("Split.SplitSize", "Sets or retrieves the size of a split.")]
		public int SplitSize
		{
			set
			{
				this.fixedSizeValue = value;
				// Size changes reach the layout only when there is more than one split (adj > 1).
				// Otherwise the value is just stored.
				if(this.grid != null && this.grid.splits.DownSplits > 1)
				{
					this.grid._splitter.SetColumnSizeOf(this, this.fixedSizeValue, this.sizeMode);
					this.grid._splitter.DistributeWidths();
					this.grid._splitter.RefreshLayouts();

                    this.InvalidateGrid();
                }
			}
			get
			{
				return this.fixedSizeValue;
			}
		}

		/// <summary>
		/// Sets or retrieves how SplitSize is utilized by the layout.
		/// </summary>
		[DefaultValue(SizeModeEnum.Scalable),
		C1Description("Split.SplitSizeMode", "Determines how the SplitSize property is used to determine the actual size of a split.")]
		public SizeModeEnum SplitSizeMode
		{
			set
			{
				this.sizeMode = value;
				if(this.grid != null && this.grid.splits.DownSplits > 1)
				{					
					this.grid._splitter.SetColumnSizeOf(this, this.fixedSizeValue, this.sizeMode);
					this.grid._splitter.DistributeWidths();
					this.grid._splitter.RefreshLayouts();

                    this.InvalidateGrid();
                }
			}
			get
			{
				return this.sizeMode;
			}
		}

		/// <summary>
		/// Specifies the caption style.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Split.CaptionStyle", "Controls the caption style for the split")]
		public Style CaptionStyle
		{
			set
			{
				this.headingStyle = value;
			}
			get
			{
				return this.headingStyle;
			}
		}

		/// <summary>
		/// Specifies the even row style.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Split.EvenRowStyle", "Controls the row style for even numbered rows")]
		public Style EvenRowStyle
		{
			set
			{
				this.alternateEvenStyle = value;
			}
			get
			{
				return this.alternateEvenStyle;
			}
		}

		/// <summary>
		/// Specifies the filter bar style.
		/// </summary>
		[C1Category("Styles")]
		internal Style FilterBarStyle
		{
			set
			{
				this.filterBarStyle = value;
			}
			get
			{
				return this.filterBarStyle;
			}
		}

		/// <summary>
		/// Specifies the footer style.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Split.FooterStyle", "Controls the footer style for all columns in the split")]
		public Style FooterStyle
		{
			set
			{
				this.footerStyle = value;
			}
			get
			{
				return this.footerStyle;
			}
		}

		/// <summary>
		/// Specifies the group style.
		/// </summary>
		[C1Category("Styles"),
  		Browsable(false), 
  		EditorBrowsable(EditorBrowsableState.Never)]
		public Style GroupStyle
		{
			set
			{
				this.highlightStyle = value;
			}
			get
			{
				return this.highlightStyle;
			}
		}

		/// <summary>
		/// Specifies the heading style.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Split.HeadingStyle", "Controls the heading style for the split")]
		public Style HeadingStyle
		{
			set
			{
				this.evenRowStyle = value;
			}
			get
			{
				return this.evenRowStyle;
			}
		}

		/// <summary>
		/// Specifies the appearance of current row/cell when MarqueeStyle set to Highlight Row/Cell.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Split.HighLightRowStyle", "Controls appearance of current row/cell in the grid when MarqueeStyle set to Highlight Row/Cell")]
		public Style HighLightRowStyle
		{
			set
			{
				this.currentStyle = value;
			}
			get
			{
				return this.currentStyle;
			}
		}

		/// <summary>
		/// Specifies the inactive style.
		/// </summary>
		[C1Category("Styles"),
		Browsable(false), 
		EditorBrowsable(EditorBrowsableState.Never), 
		Obsolete("This property is obsolete.")]
		public Style InactiveStyle
		{
			set
			{
				this.oddRowStyle = value;
			}
			get
			{
				return this.oddRowStyle;
			}
		}

		/// <summary>
		/// Specifies the odd row style.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Split.OddRowStyle", "Controls the row style for odd numbered rows")]
		public Style OddRowStyle
		{
			set
			{
				this.alternateOddStyle = value;
			}
			get
			{
				return this.alternateOddStyle;
			}
		}

		/// <summary>
		/// Specifies the record selector style.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Split.RecordSelectorStyle", "Controls the record selector style for the split")]
		public Style RecordSelectorStyle
		{
			set
			{
				this.recordSelectorStyle = value;
			}
			get
			{
				return this.recordSelectorStyle;
			}
		}

		/// <summary>
		/// Specifies the selected style.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Split.SelectedStyle", "Controls the selected row/column style for the split")]
		public Style SelectedStyle
		{
			set
			{
				this.selectedStyle = value;
			}
			get
			{
				return this.selectedStyle;
			}
		}

		/// <summary>
		/// Specifies the standard style.
		/// </summary>
		[C1Category("Styles"),
		C1Description("Split.Style", "Controls the selected row style for the split")]
		public Style Style
		{
			set
			{
				this.defaultStyle = value;
			}
			get
			{
				return this.defaultStyle;
			}
		}

		/// <summary>
		/// Contains the collection of C1DisplayColumn objects. Display columns specify columns
		/// on the List object to display within a split in a certain order and a certain way.
		/// C1DisplayColumn objects wrap a C1DataColumn object to also contain display related
		/// functionality capabilities and traits.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		C1Description("Split.DisplayColumns", "Returns a collection of C1DisplayColumn objects.")]
		public C1DisplayColumnCollection DisplayColumns
		{
			get
			{
				return this.displayColumns;
			}
		}

		/// <summary>
		/// Used for serialization: Returns the DisplayColumns collection.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.List.Util.Xml.Serialization.CollectionElementType(typeof(C1DisplayColumn))]
		internal virtual C1DisplayColumnCollection internalCols
		{
			set
			{
				this.displayColumns = value;
			}
			get
			{
				return this.displayColumns;
			}
		}

	#endregion

	#region " Methods Exposed "

		/// <summary>
		/// Adds a new cell style.
		/// </summary>
		/// <param name="condition"></param>
		/// <param name="style"></param>
		public void AddCellStyle(CellStyleFlag condition, Style style)
		{
			this.defaultStyle.AddCellCondition(condition, style);
			this.InvalidateRect(this.ClientRect);
		}

		/// <summary>
		/// Adds a new regex cell style.
		/// </summary>
		/// <param name="condition"></param>
		/// <param name="style"></param>
		/// <param name="regex"></param>
		public void AddRegexCellStyle(CellStyleFlag condition, Style style, string regex)
		{
			this.defaultStyle.AddNamedCellCondition(condition, regex, style);
			this.InvalidateRect(this.ClientRect);
		}

		/// <summary>
		/// Clears cell style for given condition.  If no more flags are set for the style, the style is removed.
		/// </summary>
		/// <param name="condition"></param>
		public void ClearCellStyle(CellStyleFlag condition)
		{
			this.defaultStyle.RemoveCondition(condition);
			this.InvalidateRect(this.ClientRect);
		}

		/// <summary>
		/// REmoves regex cell style for condition.  If no more flags are set for the style, the style is removed.
		/// </summary>
		/// <param name="condition"></param>
		public void ClearRegexCellStyle(CellStyleFlag condition)
		{
			// An empty pattern is passed for the condition with no regex argument.
			this.defaultStyle.RemoveNamedCondition(condition, "");
			this.InvalidateRect(this.ClientRect);
		}

		/// <summary>
		/// Removes regex cell style for condition.  If no more flags are set for the style, the style is removed.
		/// </summary>
		/// <param name="condition"></param>
		/// <param name="regex"></param>
		public void ClearRegexCellStyle(CellStyleFlag condition, string regex)
		{
			this.defaultStyle.RemoveNamedCondition(condition, regex);
			this.InvalidateRect(this.ClientRect);
		}

	#endregion

		/// <summary>
		/// Defines a range in a list
		/// </summary>
		internal struct SpanRange
		{
			public int StartRow;
			public int StartCol;
			public int EndRow;
			public int EndCol;

			/// <summary>
            /// Initializes a <see cref="SpanRange"/> structure.
			/// </summary>
			/// <param name="row"></param>
			/// <param name="col"></param>
			public SpanRange(int row, int col)
			{
				// A single-cell range starts and ends at the same row and column.
				this.StartRow = this.EndRow = row;
				this.StartCol = this.EndCol = col;
			}

			/// <summary>
            /// Initializes a <see cref="SpanRange"/> structure.
			/// </summary>
			/// <param name="r0"></param>
			/// <param name="c0"></param>
			/// <param name="r1"></param>
			/// <param name="c1"></param>
			public SpanRange(int r0, int c0, int r1, int c1)
			{
				this.StartRow = r0;
				this.StartCol = c0;
				this.EndRow = r1;
				this.EndCol = c1;
			}

			/// <summary>
			/// Returns a value indicating whether the range covers a single cell.
			/// </summary>
			/// <returns></returns>
			public bool IsSingleCell()
			{
				return this.StartRow == this.EndRow && this.StartCol == this.EndCol;
			}
		}		
	}
