using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.C1PreviewClient.Util
{
    /// <summary>
    /// A list whose items belong to an owner object. A derived collection attaches each added
    /// item to the owner in <see cref="OnInsert"/> and gives typed access to the items.
    /// </summary>
    internal abstract class OwnedCollectionBase : IList
    {
        private readonly List<object> items = new List<object>();

        /// <summary>
        /// The object the items belong to.
        /// </summary>
        public object Owner { get; set; }

        public int Count
        {
            get { return items.Count; }
        }

        public void Clear()
        {
            items.Clear();
        }

        public int Add(object value)
        {
            OnInsert(value);
            items.Add(value);
            return items.Count - 1;
        }

        protected object GetItem(int index)
        {
            return items[index];
        }

        /// <summary>
        /// Called before an item is added, so that a derived collection can attach it to the owner.
        /// </summary>
        protected virtual void OnInsert(object value)
        {
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        void IList.Insert(int index, object value)
        {
            OnInsert(value);
            items.Insert(index, value);
        }

        bool IList.Contains(object value)
        {
            return items.Contains(value);
        }

        int IList.IndexOf(object value)
        {
            return items.IndexOf(value);
        }

        void IList.Remove(object value)
        {
            items.Remove(value);
        }

        void IList.RemoveAt(int index)
        {
            items.RemoveAt(index);
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }

        object IList.this[int index]
        {
            get { return items[index]; }
            set
            {
                OnInsert(value);
                items[index] = value;
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)items).CopyTo(array, index);
        }

        object ICollection.SyncRoot
        {
            get { return ((ICollection)items).SyncRoot; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }
    }
}
