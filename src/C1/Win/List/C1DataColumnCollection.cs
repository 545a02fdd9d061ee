using System;
using System.Collections;

namespace C1.Win.List
{
	/// <summary>
	/// The data columns of a list. Adding or removing a column adds or removes its display column
	/// in every split.
	/// </summary>
	public class C1DataColumnCollection : CollectionBase
	{
		private readonly ListBase.Frame owner;

		internal C1DataColumnCollection(ListBase.Frame owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Gets the column at the given position.
		/// </summary>
		public C1DataColumn this[int index]
		{
			get { return (C1DataColumn)InnerList[index]; }
		}

		/// <summary>
		/// Gets the column of the given field name or caption (case-insensitive), or null.
		/// </summary>
		public C1DataColumn this[string name]
		{
			get
			{
				foreach (C1DataColumn col in InnerList)
				{
					if (col.IsNamed(name))
						return col;
				}
				return null;
			}
		}

		/// <summary>
		/// Adds a column at the end.
		/// </summary>
		public int Add(C1DataColumn column)
		{
			return List.Add(column);
		}

		/// <summary>
		/// Inserts a column at the given position.
		/// </summary>
		public void Insert(int index, C1DataColumn column)
		{
			List.Insert(index, column);
		}

		/// <summary>
		/// Removes a column.
		/// </summary>
		public void Remove(C1DataColumn column)
		{
			List.Remove(column);
		}

		/// <summary>
		/// Returns the position of a column, or -1.
		/// </summary>
		public int IndexOf(C1DataColumn column)
		{
			return InnerList.IndexOf(column);
		}

		/// <summary>
		/// Accepts only <see cref="C1DataColumn"/> objects.
		/// </summary>
		protected override void OnValidate(object value)
		{
			if (!(value is C1DataColumn))
				throw new ArgumentException("C1DataColumn expected", "value");
		}

		/// <summary>
		/// Joins an added column to the list and gives every split a display column for it.
		/// </summary>
		protected override void OnInsertComplete(int index, object value)
		{
			C1DataColumn col = (C1DataColumn)value;
			col.owner = owner;
			if (owner._splitter != null)
				owner._splitter.ForwardColumnAdded(col);
		}

		/// <summary>
		/// Takes a removed column out of the splits and the column selection.
		/// </summary>
		protected override void OnRemoveComplete(int index, object value)
		{
			Detach((C1DataColumn)value);
		}

		/// <summary>
		/// Takes every column out of the splits and the column selection.
		/// </summary>
		protected override void OnClear()
		{
			foreach (C1DataColumn col in InnerList)
				Detach(col);
		}

		// takes a removed column out of the views and the column selection
		private void Detach(C1DataColumn col)
		{
			if (owner._splitter != null)
				owner._splitter.ForwardColumnRemoved(col);
			owner.selectedColumns.Remove(col);
			col.owner = null;
		}
	}
}
