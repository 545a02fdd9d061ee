namespace C1.Win.List
{
	/// <summary>
	/// The keys of the frame's image tables (Frame.DefaultImages, Frame._customImages, Frame.s_flatImage) and of its
	/// cursor table (Frame.s_cursors).
	/// </summary>
	internal static class ImageKeys
	{
		// record selector glyphs: current row, row being edited, add-new row
		internal const string RecordSelectorCurrent = "RecordSelectorCurrent";
		internal const string RecordSelectorEdit = "RecordSelectorEdit";
		internal const string RecordSelectorAddNew = "RecordSelectorAddNew";
		// record selector filler below the last row, top-left and bottom-left corners
		internal const string RecordSelectorFiller = "RecordSelectorFiller";
		internal const string TopLeftCorner = "TopLeftCorner";
		internal const string BottomLeftCorner = "BottomLeftCorner";
		// the record selector of the filter bar
		internal const string FilterBar = "FilterBar";
		// cursors: column move, header click, column resize, row resize, hand
		internal const string MoveColumnCursor = "MoveColumnCursor";
		internal const string HeaderCursor = "HeaderCursor";
		internal const string ColumnResizeCursor = "ColumnResizeCursor";
		internal const string RowResizeCursor = "RowResizeCursor";
		internal const string HandCursor = "HandCursor";
		// group open and closed; the column drop marker
		internal const string GroupOpened = "GroupOpened";
		internal const string GroupClosed = "GroupClosed";
		internal const string ColumnDropMarker = "ColumnDropMarker";
		// sort arrows: ascending and descending
		internal const string SortAscending = "SortAscending";
		internal const string SortDescending = "SortDescending";
		// size boxes
		internal const string BoxImage = "SizeBox";
		internal const string BoxPressedImage = "SizeBoxPressed";
	}
}
