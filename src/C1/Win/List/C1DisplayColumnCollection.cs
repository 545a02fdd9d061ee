using System;
using System.Collections;

using C1.Win.List.ListBase;

namespace C1.Win.List
{
	/// <summary>
	/// The display columns of a split, in display order.
	/// </summary>
	public class C1DisplayColumnCollection : CollectionBase
	{
		private readonly View owner;

		internal C1DisplayColumnCollection(View owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Copies every column of <paramref name="source"/> into the view <paramref name="owner"/>.
		/// </summary>
		internal C1DisplayColumnCollection(View owner, C1DisplayColumnCollection source) : this(owner)
		{
			foreach (C1DisplayColumn dc in source)
				InnerList.Add(new C1DisplayColumn(owner, dc));
		}

		/// <summary>
		/// Gets the display column at the given position, or null when there is none.
		/// </summary>
		public C1DisplayColumn this[int index]
		{
			get { return index >= 0 && index < InnerList.Count ? (C1DisplayColumn)InnerList[index] : null; }
		}

		/// <summary>
		/// Gets the display column of the given field name or caption (case-insensitive), or null.
		/// </summary>
		public C1DisplayColumn this[string name]
		{
			get
			{
				foreach (C1DisplayColumn dc in InnerList)
				{
					if (dc.dataColumn != null && dc.dataColumn.IsNamed(name))
						return dc;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the display column of a data column, or null.
		/// </summary>
		public C1DisplayColumn this[C1DataColumn column]
		{
			get
			{
				int index = IndexOf(column);
				return index < 0 ? null : this[index];
			}
		}

		/// <summary>
		/// Returns the position of a display column, or -1.
		/// </summary>
		public int IndexOf(C1DisplayColumn column)
		{
			return InnerList.IndexOf(column);
		}

		/// <summary>
		/// Returns the position of the display column of a data column, or -1.
		/// </summary>
		public int IndexOf(C1DataColumn column)
		{
			for (int i = 0; i < InnerList.Count; i++)
			{
				if (((C1DisplayColumn)InnerList[i]).dataColumn == column)
					return i;
			}
			return -1;
		}

		/// <summary>
		/// Inserts a display column at the given position; the view is laid out again unless a
		/// column move in progress does that itself.
		/// </summary>
		public void Insert(int index, C1DisplayColumn column)
		{
			List.Insert(index, column);
			if (!owner.columnMovedFlag)
				owner.RecalcLayout();
		}

		// adds a display column at the end
		internal int Add(C1DisplayColumn column)
		{
			return List.Add(column);
		}

		/// <summary>
		/// Accepts only <see cref="C1DisplayColumn"/> objects.
		/// </summary>
		protected override void OnValidate(object value)
		{
			if (!(value is C1DisplayColumn))
				throw new ArgumentException("C1DisplayColumn expected", "value");
		}

		/// <summary>
		/// Tells the split that its display columns were cleared.
		/// </summary>
		protected override void OnClearComplete()
		{
			owner.displayCollectionClearedComplete(this);
		}
	}
}
