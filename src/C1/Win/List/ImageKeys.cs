namespace C1.Win.List
{
	/// <summary>
	/// The keys of the frame's image tables (Frame.apt, Frame.apu, Frame.s_flatImage) and of its
	/// cursor table (Frame.apv).
	/// </summary>
	internal static class ImageKeys
	{
		// record selector glyphs: current row, row being edited, add-new row
		internal const string a = "RecordSelectorCurrent";
		internal const string b = "RecordSelectorEdit";
		internal const string c = "RecordSelectorAddNew";
		// record selector filler below the last row, top-left and bottom-left corners
		internal const string d = "RecordSelectorFiller";
		internal const string e = "TopLeftCorner";
		internal const string f = "BottomLeftCorner";
		// the record selector of the filter bar
		internal const string g = "FilterBar";
		// cursors: column move, header click, column resize, row resize, hand
		internal const string h = "MoveColumnCursor";
		internal const string i = "HeaderCursor";
		internal const string j = "ColumnResizeCursor";
		internal const string k = "RowResizeCursor";
		internal const string l = "HandCursor";
		// group open and closed; the column drop marker
		internal const string m = "GroupOpened";
		internal const string n = "GroupClosed";
		internal const string o = "ColumnDropMarker";
		// sort arrows: ascending and descending
		internal const string q = "SortAscending";
		internal const string r = "SortDescending";
		// size boxes
		internal const string BoxImage = "SizeBox";
		internal const string BoxPressedImage = "SizeBoxPressed";
	}
}
