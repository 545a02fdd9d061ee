using System;

namespace C1.Win.List
{
	/// <summary>Horizontal alignment of the text in a cell.</summary>
	public enum AlignHorzEnum
	{
		/// <summary>Text left aligned, numbers right aligned.</summary>
		General,
		/// <summary>Aligned at the near edge.</summary>
		Near,
		/// <summary>Centered.</summary>
		Center,
		/// <summary>Aligned at the far edge.</summary>
		Far,
		/// <summary>Justified.</summary>
		Justify
	}

	/// <summary>Vertical alignment of the text in a cell.</summary>
	public enum AlignVertEnum
	{
		/// <summary>Top.</summary>
		Top,
		/// <summary>Center.</summary>
		Center,
		/// <summary>Bottom.</summary>
		Bottom
	}

	/// <summary>How a background picture fills a cell. Its values equal those of <see cref="Styles.AlignImageEnum"/>.</summary>
	public enum BackgroundPictureDrawModeEnum
	{
		/// <summary>Centered.</summary>
		Center,
		/// <summary>Tiled.</summary>
		Tile,
		/// <summary>Stretched to the cell.</summary>
		Stretch
	}

	/// <summary>Look of the cell borders.</summary>
	public enum BorderTypeEnum
	{
		/// <summary>No border.</summary>
		None,
		/// <summary>Flat lines.</summary>
		Flat,
		/// <summary>Raised 3D lines.</summary>
		Raised
	}

	/// <summary>State of the drop-down button.</summary>
	[Flags]
	internal enum ButtonStateEnum
	{
		Normal = 0,
		Hover = 1,
		Pushed = 2,
		Inactive = 4
	}

	/// <summary>Which cells a conditional cell style applies to.</summary>
	[Flags]
	public enum CellStyleFlag
	{
		/// <summary>Cells that are neither selected nor current.</summary>
		NormalCell = 0,
		/// <summary>The current cell.</summary>
		CurrentCell = 1,
		/// <summary>Cells of the marquee (current) row.</summary>
		MarqueeRow = 2,
		/// <summary>Cells of selected rows.</summary>
		SelectedRow = 4,
		/// <summary>All cells.</summary>
		AllCells = 8
	}

	/// <summary>How cell tips are shown.</summary>
	public enum CellTipEnum
	{
		/// <summary>No cell tips.</summary>
		NoCellTips,
		/// <summary>The tip is anchored to the cell.</summary>
		Anchored,
		/// <summary>The tip follows the mouse.</summary>
		Floating
	}

	/// <summary>Style of the combo box.</summary>
	public enum ComboStyleEnum
	{
		/// <summary>Editable text with a drop-down list.</summary>
		DropdownCombo,
		/// <summary>Editable text with a list that is always shown.</summary>
		SimpleCombo,
		/// <summary>Read-only text with a drop-down list.</summary>
		DropdownList
	}

	/// <summary>Where the list takes its rows from.</summary>
	public enum DataModeEnum
	{
		/// <summary>Bound to the DataSource.</summary>
		Normal,
		/// <summary>Unbound rows added by AddItem.</summary>
		AddItem
	}

	/// <summary>How rows are laid out.</summary>
	public enum DataViewEnum
	{
		/// <summary>One line per row.</summary>
		Normal,
		/// <summary>Several lines per row.</summary>
		MultipleLines
	}

	/// <summary>Who handles a drag operation.</summary>
	public enum DragModeEnum
	{
		/// <summary>The control starts the drag.</summary>
		Automatic,
		/// <summary>The program starts the drag.</summary>
		Manual
	}

	/// <summary>Who handles a drop operation.</summary>
	public enum DropModeEnum
	{
		/// <summary>The control handles the drop.</summary>
		Automatic,
		/// <summary>The program handles the drop.</summary>
		Manual
	}

	/// <summary>Where the drop-down opens relative to the control.</summary>
	public enum DropdownPositionEnum
	{
		/// <summary>Below, or above where there is no room below.</summary>
		DefaultPosition,
		/// <summary>Aligned at the left edge, opening down.</summary>
		LeftDown,
		/// <summary>Aligned at the left edge, opening up.</summary>
		LeftUp,
		/// <summary>Aligned at the right edge, opening down.</summary>
		RightDown,
		/// <summary>Aligned at the right edge, opening up.</summary>
		RightUp
	}

	/// <summary>Visual style of the control.</summary>
	public enum FlatModeEnum
	{
		/// <summary>Classic 3D look.</summary>
		Standard,
		/// <summary>Flat look.</summary>
		Flat,
		/// <summary>Flat, raised under the mouse.</summary>
		Popup,
		/// <summary>The system's visual styles.</summary>
		System
	}

	/// <summary>Where a foreground picture stands relative to the text.</summary>
	public enum ForeGroundPicturePositionEnum
	{
		/// <summary>At the near edge.</summary>
		Near,
		/// <summary>At the far edge.</summary>
		Far,
		/// <summary>Left of the text.</summary>
		LeftOfText,
		/// <summary>Right of the text.</summary>
		RightOfText,
		/// <summary>Above the text.</summary>
		TopOfText,
		/// <summary>Below the text.</summary>
		BottomOfText,
		/// <summary>The picture alone.</summary>
		PictureOnly,
		/// <summary>The text alone.</summary>
		TextOnly
	}

	/// <summary>Direction of a background gradient.</summary>
	public enum GradientModeEnum
	{
		/// <summary>No gradient.</summary>
		None,
		/// <summary>Left to right.</summary>
		Horizontal,
		/// <summary>Top to bottom.</summary>
		Vertical,
		/// <summary>Top left to bottom right.</summary>
		ForwardDiagonal,
		/// <summary>Top right to bottom left.</summary>
		BackwardDiagonal
	}

	/// <summary>Style of a grid line.</summary>
	public enum LineStyleEnum
	{
		/// <summary>No line.</summary>
		None,
		/// <summary>A single line.</summary>
		Single,
		/// <summary>A double line.</summary>
		Double,
		/// <summary>A raised 3D line.</summary>
		Raised,
		/// <summary>An inset 3D line.</summary>
		Inset
	}

	/// <summary>The column searched while typing.</summary>
	public enum MatchColEnum
	{
		/// <summary>The column named by DisplayMember.</summary>
		DisplayMember
	}

	/// <summary>How a search compares the cell text.</summary>
	public enum MatchCompareEnum
	{
		/// <summary>The cell text equals the search text.</summary>
		Equal,
		/// <summary>The cell text starts with the search text.</summary>
		PartiallyEqual
	}

	/// <summary>How typed keys search the list.</summary>
	public enum MatchEntryEnum
	{
		/// <summary>No search while typing.</summary>
		None,
		/// <summary>Each key searches for the next row starting with that character.</summary>
		Standard,
		/// <summary>The keys typed within the timeout form the search text.</summary>
		Extended
	}

	/// <summary>The part of the list at a point.</summary>
	public enum PointAtEnum
	{
		/// <summary>Not in the list.</summary>
		NotInList,
		/// <summary>The caption.</summary>
		AtCaption,
		/// <summary>A split header.</summary>
		AtSplitHeader,
		/// <summary>A split size box.</summary>
		AtSplitSizeBox,
		/// <summary>A row selector.</summary>
		AtRowSelect,
		/// <summary>A row size border.</summary>
		AtRowSize,
		/// <summary>A column header.</summary>
		AtColumnHeader,
		/// <summary>A column footer.</summary>
		AtColumnFooter,
		/// <summary>A column size border.</summary>
		AtColumnSize,
		/// <summary>The data area.</summary>
		AtDataArea
	}

	/// <summary>How the values of a column are presented.</summary>
	public enum PresentationEnum
	{
		/// <summary>As text.</summary>
		None,
		/// <summary>As radio buttons.</summary>
		RadioButton,
		/// <summary>As a check box.</summary>
		CheckBox
	}

	/// <summary>Which rows an export writes.</summary>
	public enum RowSelectorEnum
	{
		/// <summary>All rows.</summary>
		AllRows,
		/// <summary>The selected rows.</summary>
		SelectedRows,
		/// <summary>The current row.</summary>
		CurrentRow
	}

	/// <summary>How the user may size rows.</summary>
	public enum RowSizingEnum
	{
		/// <summary>Rows can't be sized.</summary>
		None,
		/// <summary>Sizing one row sizes all.</summary>
		AllRows,
		/// <summary>Each row is sized on its own.</summary>
		IndividualRows
	}

	/// <summary>A scroll bar.</summary>
	public enum ScrollBarEnum
	{
		/// <summary>The horizontal scroll bar.</summary>
		Horizontal,
		/// <summary>The vertical scroll bar.</summary>
		Vertical
	}

	/// <summary>When a scroll bar is shown.</summary>
	public enum ScrollBarStyleEnum
	{
		/// <summary>Never.</summary>
		None,
		/// <summary>Always.</summary>
		Always,
		/// <summary>When needed.</summary>
		Automatic
	}

	/// <summary>How rows are selected.</summary>
	public enum SelectionModeEnum
	{
		/// <summary>No selection.</summary>
		None,
		/// <summary>One row.</summary>
		One,
		/// <summary>Several rows, each click toggles.</summary>
		MultiSimple,
		/// <summary>Several rows with Ctrl and Shift.</summary>
		MultiExtended,
		/// <summary>Several rows by check boxes.</summary>
		CheckBox
	}

	/// <summary>How a split's size is given.</summary>
	public enum SizeModeEnum
	{
		/// <summary>Relative to the other scalable splits.</summary>
		Scalable,
		/// <summary>In pixels.</summary>
		Exact,
		/// <summary>In columns.</summary>
		NumberOfColumns
	}

	/// <summary>Sort direction of a column.</summary>
	public enum SortDirEnum
	{
		/// <summary>Not sorted.</summary>
		None,
		/// <summary>Ascending.</summary>
		ASC,
		/// <summary>Descending.</summary>
		DESC
	}

	/// <summary>Vertical alignment of the editor's text.</summary>
	public enum VerticalAlignEnum
	{
		/// <summary>Top.</summary>
		Top,
		/// <summary>Middle.</summary>
		Middle,
		/// <summary>Bottom.</summary>
		Bottom
	}

	/// <summary>Kind of a conditional cell style rule.</summary>
	internal enum CellStyleKind
	{
		Simple,
		Condition,
		Regex
	}

	/// <summary>How a column is brought into view.</summary>
	internal enum ColumnShowEnum
	{
		PartiallyVisible,
		FullyVisible
	}

	/// <summary>Drag state of a view and of the frame.</summary>
	internal enum DragState
	{
		None,
		ColumnResizePending, ColumnResizing, RowResizing,
		dropMove,
		moveColumn,
		SelectionPending, Selecting,
		OverScrollRow,
		HSplit, VSplit
	}

	/// <summary>How the current row and cell are marked.</summary>
	internal enum MarqueeMode
	{
		DottedCellBorder, SolidCellBorder, HighlightCell, HighlightRow, HighlightRowRaiseCell, g, DottedRowBorder
	}

	/// <summary>What a pressed header resizes or presses.</summary>
	internal enum ResizeTarget
	{
		None, HeaderButton, FooterButton
	}
}

namespace C1.Win.List.ListBase
{
	/// <summary>Where the current cell moves after Enter; None leaves it where it is.</summary>
	internal enum DirectionAfterEnter
	{
		None, Right, Down, Left, Up
	}
}
