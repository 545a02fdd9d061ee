using System;

namespace C1.Win.List
{
	/// <summary>Handles an event about a column.</summary>
	public delegate void ColEventHandler(object sender, ColEventArgs e);
	/// <summary>Handles a column move.</summary>
	public delegate void ColMoveEventHandler(object sender, ColMoveEventArgs e);
	/// <summary>Handles a column resize.</summary>
	public delegate void ColResizeEventHandler(object sender, ColResizeEventArgs e);
	/// <summary>Handles an event about a split.</summary>
	public delegate void SplitEventHandler(object sender, SplitEventArgs e);
	/// <summary>Handles the fetch of an unbound column's value.</summary>
	public delegate void UnboundColumnFetchEventHandler(object sender, UnboundColumnFetchEventArgs e);
	/// <summary>Handles the owner drawing of a cell.</summary>
	public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
	/// <summary>Handles the owner drawing of a printed page header or footer.</summary>
	public delegate void OwnerDrawPageEventHandler(object sender, OwnerDrawPageEventArgs e);
	/// <summary>Handles the formatting of a cell's text.</summary>
	public delegate void FormatTextEventHandler(object sender, FormatTextEventArgs e);
	/// <summary>Handles a filter or sort change.</summary>
	public delegate void FilterEventHandler(object sender, FilterEventArgs e);
	/// <summary>Handles the fetch of a cell's style.</summary>
	public delegate void FetchCellStyleEventHandler(object sender, FetchCellStyleEventArgs e);
	/// <summary>Handles the fetch of a row's style.</summary>
	public delegate void FetchRowStyleEventHandler(object sender, FetchRowStyleEventArgs e);
	/// <summary>Handles the fetch of a cell tip.</summary>
	public delegate void FetchCellTipsEventHandler(object sender, FetchCellTipsEventArgs e);
	/// <summary>Handles the fetch of a scroll tip.</summary>
	public delegate void FetchScrollTipsEventHandler(object sender, FetchScrollTipsEventArgs e);
	/// <summary>Handles a change of the current row or column.</summary>
	public delegate void RowColChangeEventHandler(object sender, RowColChangeEventArgs e);
	/// <summary>Handles an error of the control.</summary>
	public delegate void ErrorEventHandler(object sender, ErrorEventArgs e);
	/// <summary>Handles text that is not in the list.</summary>
	public delegate void NotInListEventHandler(object sender, NotInListEventArgs e);
	/// <summary>Handles text that matches no item.</summary>
	public delegate void MismatchEventHandler(object sender, MismatchEventArgs e);
	/// <summary>Handles a change of the text or selection.</summary>
	public delegate void ChangeEventHandler(object sender, EventArgs e);
	/// <summary>Handles the opening of the drop-down.</summary>
	public delegate void OpenEventHandler(object sender, EventArgs e);
	/// <summary>Handles the closing of the drop-down.</summary>
	public delegate void CloseEventHandler(object sender, EventArgs e);
	/// <summary>Handles a change of a style's attribute.</summary>
	internal delegate void StyleChangedHandler(object sender, AttributeFlagsEventArgs e);
	/// <summary>Handles a change of a style in a style set.</summary>
	internal delegate void StyleChangedHandler2(object sender, StyleEventArgs e);
	/// <summary>Handles a change of a style's borders.</summary>
	public delegate void BordersChangedHandler(object sender, EventArgs e);
}
