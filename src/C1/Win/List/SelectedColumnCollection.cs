using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Win.List
{
	/// <summary>
	/// The selected data columns of a list. A column in the collection is marked selected, and a
	/// change repaints the list.
	/// </summary>
	public class SelectedColumnCollection : IEnumerable
	{
		private readonly ListBase.Frame owner;
		private readonly List<C1DataColumn> columns = new List<C1DataColumn>();

		internal SelectedColumnCollection(ListBase.Frame owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Gets the selected column at the given position.
		/// </summary>
		public C1DataColumn this[int index]
		{
			get { return columns[index]; }
		}

		/// <summary>
		/// Gets the number of selected columns.
		/// </summary>
		public int Count
		{
			get { return columns.Count; }
		}

		/// <summary>
		/// Adds a column to the selection.
		/// </summary>
		public int Add(C1DataColumn column)
		{
			column.mb_Selected = true;
			columns.Add(column);
			owner.Invalidate();
			return columns.Count - 1;
		}

		/// <summary>
		/// Removes a column from the selection.
		/// </summary>
		public void Remove(C1DataColumn column)
		{
			if (columns.Remove(column))
			{
				column.mb_Selected = columns.Contains(column);
				owner.Invalidate();
			}
		}

		/// <summary>
		/// Clears the selection.
		/// </summary>
		public void Clear()
		{
			foreach (C1DataColumn column in columns)
				column.mb_Selected = false;
			columns.Clear();
			owner.Invalidate();
		}

		/// <summary>
		/// Returns the position of a column in the selection, or -1.
		/// </summary>
		public int IndexOf(C1DataColumn column)
		{
			return columns.IndexOf(column);
		}

		/// <summary>
		/// Returns an enumerator over the selected columns.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return columns.GetEnumerator();
		}
	}
}
