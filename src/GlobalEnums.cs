/// <summary>Visual state of a button or cell; Highlight and Selected stand for Hot and Pressed.</summary>
internal enum AppearanceState
{
	Normal,
	Hot, Highlight = Hot,
	Pressed, Selected = Pressed,
	Inactive
}

/// <summary>Which button a hover or press tracks: none, a column header, a column footer, an in-cell button or a list.</summary>
internal enum DropDownMode
{
	None, ColumnHeader, ColumnFooter, CellButton, ListBox
}

/// <summary>Result of opening a file.</summary>
internal enum OpenResult
{
	Ok, NotFound, Error
}

/// <summary>Kind of a value written to or read from a binary data file.</summary>
internal enum BinaryValueKind
{
	bool_t, int_t, long_t, Int16_t, float_t, double_t, byte_t, char_t, bytearr_t, chararr_t
}
