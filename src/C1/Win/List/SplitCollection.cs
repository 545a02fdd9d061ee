using System;
using System.Collections;
using System.Collections.Generic;

using C1.Win.List.ListBase;

namespace C1.Win.List
{
	/// <summary>
	/// The splits of a list, in rows of splits: the split at (row, col) is at index
	/// Columns * row + col.
	/// </summary>
	public class SplitCollection : IEnumerable
	{
		private readonly List<Split> splits = new List<Split>();
		private int rows = 1;
		private int columns = 1;

		internal SplitCollection(Frame owner)
		{
		}

		/// <summary>
		/// Gets the split at the given position.
		/// </summary>
		public Split this[int index]
		{
			get { return splits[index]; }
			internal set { splits[index] = value; }
		}

		/// <summary>
		/// Gets the split in the given row and column of splits.
		/// </summary>
		public Split this[int row, int col]
		{
			get { return splits[columns * row + col]; }
			internal set { splits[columns * row + col] = value; }
		}

		/// <summary>
		/// Gets the number of splits.
		/// </summary>
		public int Count
		{
			get { return splits.Count; }
		}

		// the names the other classes use for the number of rows and columns of splits
		internal int RowCount
		{
			get { return rows; }
		}

		internal int ColCount
		{
			get { return columns; }
		}

		internal int Rows
		{
			get { return rows; }
			set { rows = value; }
		}

		internal int Columns
		{
			get { return columns; }
			set { columns = value; }
		}

		internal int AcrossSplits
		{
			get { return rows; }
		}

		internal int DownSplits
		{
			get { return columns; }
		}

		/// <summary>
		/// Returns the position of a split, or -1.
		/// </summary>
		public int IndexOf(View split)
		{
			return splits.IndexOf(split as Split);
		}

		internal Split First(int row, int col)
		{
			return this[row, col];
		}

		internal void Add(View split)
		{
			splits.Add((Split)split);
		}

		internal void Insert(int index, View split)
		{
			splits.Insert(index, (Split)split);
		}

		internal void RemoveAt(int index)
		{
			splits.RemoveAt(index);
		}

		/// <summary>
		/// Returns an enumerator over the splits.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return splits.GetEnumerator();
		}
	}
}
