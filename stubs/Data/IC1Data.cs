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
		void SetBoundControl(object control, string tabName);
		int GetVirtualSegmentSize();
		void SetVisibleRowCount(int count, string visibilityTag);
		void BoundControlScrolled();
	}

	/// <summary>
	/// A control bound to an <see cref="IC1DataSource"/> that tells it which rows it shows.
	/// </summary>
	public interface IC1ComplexBoundControl
	{
		int GetFirstVisibleRow();
		int GetVisibleRowCount();
		void ScrollToRow(int row, int count);
	}

	/// <summary>
	/// A data view that filters and sorts its rows.
	/// </summary>
	public interface IC1DataView
	{
		void SetRowFilter(string filter);
		void SetSort(string order);
		void Refresh();
	}
}
