/*
 * Keeps objects in a List ordered by IComparable.CompareTo and finds them by binary search, so the
 * IList Add, IndexOf and Remove members locate items in logarithmic time. Add throws for an item
 * that compares equal to one already held. The positional IList Insert and the indexer setter
 * throw NotSupportedException. AppendItem adds at the end without sorting, so its callers must
 * supply items already in ascending order for later searches to stay correct.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace C1.C1PreviewClient.Util
{
  /// <summary>
  /// Implements an array-based list, where objects are sorted in the ascending order
  /// according their <see cref="IComparable.CompareTo">IComparable.CompareTo</see>.
  /// This class has a fast Contains method.
  /// </summary>
  internal class FastList : IList
  {
    List<object> _items = new List<object>();

    /// <summary>
    /// Binary search over the sorted items. It returns true with pos at the matching index, or
    /// false with pos at the index where obj would be inserted to keep the order. For example, with
    /// items 10, 20, 30 and obj 25, pos 1 gives 20 &lt; 25 so lo becomes 2, then pos 2 gives 30
    /// &gt; 25 so hi becomes 1, and the loop ends with pos = 2.
    /// </summary>
    protected bool FindSortedIndex(object obj, out int pos)
    {
      if (_items.Count == 0)
      {
        pos = 0;
        return false;
      }
      int lo = 0;
      int hi = _items.Count - 1;

      while (lo <= hi)
      {
        // Taking half the gap and adding lo keeps the midpoint calculation from overflowing the
        // way lo + hi could.
        pos = ((hi - lo) >> 1) + lo;
        int res = ((IComparable)_items[pos]).CompareTo(obj);

        if (res == 0)
          return true;

        if (res < 0)
          lo = pos + 1;
        else
          hi = pos - 1;
      }
      pos = lo;
      return false;
    }

    protected int AddSorted(IComparable obj)
    {
      int pos;
      if (FindSortedIndex(obj, out pos))
        throw new Exception("Same object already exists.");
      Insert(pos, obj);
      return pos;
    }

    protected void RemoveSorted(object obj)
    {
      int index;
      if (FindSortedIndex(obj, out index))
        RemoveAt(index);
    }

    /// <summary>
    /// Sorted adds and removes go through these virtual members, so an override sees each of them.
    /// </summary>
    protected virtual void Insert(int index, object o)
    {
      _items.Insert(index, o);
    }

    protected virtual void RemoveAt(int index)
    {
      _items.RemoveAt(index);
    }

    protected List<object> Items { get { return _items; } }

    internal void AppendItem(object o)
    {
      Items.Add(o);
    }

    public virtual void Clear()
    {
      _items.Clear();
    }

    public int IndexOfItem(object o)
    {
      int index;
      if (FindSortedIndex(o, out index))
        return index;
      return -1;
    }

    #region IEnumerable Members
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return _items.GetEnumerator();
    }
    #endregion

    #region ICollection Members

    void ICollection.CopyTo(System.Array array, int index)
    {
      _items.CopyTo((object[])array, index);
    }

    int ICollection.Count
    {
      get { return _items.Count; }
    }

    bool ICollection.IsSynchronized
    {
      get { return ((ICollection)_items).IsSynchronized; }
    }

    object ICollection.SyncRoot
    {
      get { return ((ICollection)_items).SyncRoot; }
    }

    #endregion

    #region IList Members

    int IList.Add(object value)
    {
      return AddSorted((IComparable)value);
    }

    void IList.Clear()
    {
      Clear();
    }

    bool IList.Contains(object value)
    {
      return _items.Contains(value);
    }

    int IList.IndexOf(object value)
    {
      return IndexOfItem(value);
    }

    void IList.Insert(int index, object value)
    {
      throw new NotSupportedException();
    }

    bool IList.IsFixedSize
    {
      get { return false; }
    }

    bool IList.IsReadOnly
    {
      get { return false; }
    }

    void IList.Remove(object value)
    {
      RemoveSorted(value);
    }

    void IList.RemoveAt(int index)
    {
      RemoveAt(index);
    }

    object IList.this[int index]
    {
      get
      {
        return _items[index];
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    #endregion
  }
}
