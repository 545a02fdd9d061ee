// Stand-in for the data interfaces of the C1.Data library, which is outside code that cannot be
// had. The list reaches such a data source only through the late-binding wrappers in
// src/C1/Data/LateBindingIC1Data.cs, which implement these interfaces by reflection.
namespace C1.Data
{
	/// <summary>
	/// A data source that fetches rows on demand for the controls bound to it.
	/// </summary>
	public interface IC1DataSource
	{
		/// <summary>Tells the source which control (null: none) shows the named table.</summary>
		void SetBoundControl(object control, string tabName);
		/// <summary>Returns the number of rows the source fetches at a time.</summary>
		int GetVirtualSegmentSize();
		/// <summary>Tells the source how many rows the bound control shows.</summary>
		void SetVisibleRowCount(int count, string visibilityTag);
		/// <summary>Tells the source that the bound control has scrolled.</summary>
		void BoundControlScrolled();
	}

	/// <summary>
	/// A control bound to an <see cref="IC1DataSource"/> that tells it which rows it shows.
	/// </summary>
	public interface IC1ComplexBoundControl
	{
		/// <summary>Returns the first row the control shows.</summary>
		int GetFirstVisibleRow();
		/// <summary>Returns the number of rows the control shows.</summary>
		int GetVisibleRowCount();
		/// <summary>Scrolls the control to a row.</summary>
		void ScrollToRow(int row, int count);
	}

	/// <summary>
	/// A data view that filters and sorts its rows.
	/// </summary>
	public interface IC1DataView
	{
		/// <summary>Shows only the rows that match the filter.</summary>
		void SetRowFilter(string filter);
		/// <summary>Sorts the rows by the given order.</summary>
		void SetSort(string order);
		/// <summary>Reads the rows again.</summary>
		void Refresh();
	}
}
