using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.List
{
	/// <summary>
	/// The indexes of the selected rows of a list. A change repaints the list.
	/// </summary>
	public class SelectedRowCollection : IEnumerable
	{
		private readonly ListBase.Frame owner;
		private readonly List<int> rows = new List<int>();

		internal SelectedRowCollection(ListBase.Frame owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Gets the selected row at the given position.
		/// </summary>
		public int this[int index]
		{
			get { return rows[index]; }
		}

		/// <summary>
		/// Gets the number of selected rows.
		/// </summary>
		public int Count
		{
			get { return rows.Count; }
		}

		/// <summary>
		/// Adds a row to the selection.
		/// </summary>
		public int Add(int row)
		{
			rows.Add(row);
			owner.Invalidate();
			return rows.Count - 1;
		}

		/// <summary>
		/// Clears the selection.
		/// </summary>
		public void Clear()
		{
			Clear(false);
		}

		/// <summary>
		/// Clears the selection; a silent clear does not repaint the list.
		/// </summary>
		internal void Clear(bool silent)
		{
			rows.Clear();
			if (!silent)
				owner.Invalidate();
		}

		/// <summary>
		/// Tells whether a row is selected.
		/// </summary>
		public bool Contains(int row)
		{
			return rows.Contains(row);
		}

		/// <summary>
		/// Returns the position of a row in the selection, or -1.
		/// </summary>
		public int IndexOf(int row)
		{
			return rows.IndexOf(row);
		}

		/// <summary>
		/// Removes the selected row at the given position.
		/// </summary>
		public void RemoveAt(int index)
		{
			RemoveItem(index, false);
		}

		/// <summary>
		/// Removes the selected row at the given position; with <paramref name="notify"/> the list
		/// raises SelectionChanged.
		/// </summary>
		internal void RemoveItem(int index, bool notify)
		{
			rows.RemoveAt(index);
			owner.Invalidate();
			if (notify)
				owner.OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Adds a row to the selection; with <paramref name="notify"/> the list raises
		/// SelectionChanged.
		/// </summary>
		internal void SelectItem(int row, bool notify)
		{
			Add(row);
			if (notify)
				owner.OnSelectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Returns an enumerator over the selected rows.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return rows.GetEnumerator();
		}
	}
}
