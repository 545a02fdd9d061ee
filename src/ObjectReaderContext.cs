using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using C1.C1PreviewClient.NativeSerialization;

/// <summary>
/// The object tables shared by a serialization writer and reader: the writer numbers the objects
/// and types it puts into the stream (<see cref="Written"/>), the reader keeps the objects it has read
/// under those numbers (<see cref="Objects"/>), so that an id read later resolves to the same
/// instance.
/// </summary>
internal abstract class ObjectReaderContext
{
    /// <summary>
    /// The writer's table of object ids and type ids.
    /// </summary>
    internal readonly WrittenObjects Written = new WrittenObjects();

    /// <summary>
    /// The reader's table of objects by id, and the stack of objects being read.
    /// </summary>
    internal readonly ReadObjects Objects = new ReadObjects();

    /// <summary>
    /// Object ids and type ids handed out while writing. Ids start at 1; 0 means none.
    /// </summary>
    internal class WrittenObjects
    {
        private readonly Dictionary<object, int> ids = new Dictionary<object, int>(new ReferenceComparer());
        private readonly HashSet<object> written = new HashSet<object>(new ReferenceComparer());
        private readonly Dictionary<Type, int> typeIds = new Dictionary<Type, int>();

        /// <summary>
        /// Returns the id of the object, giving it the next free id the first time.
        /// </summary>
        public int GetObjectId(object value)
        {
            int id;
            if (!ids.TryGetValue(value, out id))
            {
                id = ids.Count + 1;
                ids.Add(value, id);
            }
            return id;
        }

        /// <summary>
        /// Returns the id of a type whose name is already in the stream, or 0.
        /// </summary>
        public int GetTypeId(Type type)
        {
            int id;
            return typeIds.TryGetValue(type, out id) ? id : 0;
        }

        /// <summary>
        /// Returns the name under which a type is written and gives the type the next type id, so
        /// that later writes of the same type only need the id. The reader numbers the names it
        /// reads in the same order.
        /// </summary>
        public string RegisterType(Type type)
        {
            if (!typeIds.ContainsKey(type))
                typeIds.Add(type, typeIds.Count + 1);
            return type.FullName;
        }

        /// <summary>
        /// Records that the object is completely in the stream.
        /// </summary>
        public void MarkWritten(object value)
        {
            written.Add(value);
        }

        /// <summary>
        /// True when the object has been written completely, so a reference by id resolves on read.
        /// </summary>
        public bool IsWritten(object value)
        {
            return written.Contains(value);
        }
    }

    /// <summary>
    /// Objects read so far, by id, and the stack of objects whose contents are being read.
    /// </summary>
    internal class ReadObjects
    {
        private readonly Dictionary<int, object> byId = new Dictionary<int, object>();
        private readonly List<object> reading = new List<object>();

        /// <summary>
        /// Keeps the object under its id (0 is no id and is ignored); a later object with the same
        /// id replaces it.
        /// </summary>
        public void Add(int id, object value)
        {
            if (id != 0)
                byId[id] = value;
        }

        /// <summary>
        /// Returns the object read under the id, or null.
        /// </summary>
        public object Get(int id)
        {
            object value;
            return byId.TryGetValue(id, out value) ? value : null;
        }

        /// <summary>
        /// Provides the object to read into: the given one, else the one already read under the
        /// id, else a new instance of the named type (or of expectedType when the stream has no
        /// type name). noAdd is true when no new object was created.
        /// </summary>
        public void CreateObject(string typeName, int id, Type expectedType, ref object obj, out bool noAdd)
        {
            noAdd = true;
            if (obj == null)
                obj = Get(id);
            if (obj == null)
            {
                obj = Activator.CreateInstance(SerializationReader.ResolveType(typeName, expectedType), true);
                noAdd = false;
            }
            Add(id, obj);
        }

        /// <summary>
        /// Marks the object as being read: its contents follow in the stream.
        /// </summary>
        public void RegisterObject(object value)
        {
            reading.Add(value);
        }

        /// <summary>
        /// Ends the object registered last.
        /// </summary>
        public void UnregisterObject()
        {
            reading.RemoveAt(reading.Count - 1);
        }

        /// <summary>
        /// The innermost native-serializable object being read: the owner of the collections and
        /// items read for it. Collections registered while their items are read are not owners.
        /// </summary>
        public object Owner
        {
            get
            {
                for (int i = reading.Count - 1; i >= 0; i--)
                {
                    if (reading[i] is IC1NativeSerializable)
                        return reading[i];
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Compares by reference, so that equal but distinct objects get distinct ids.
    /// </summary>
    private class ReferenceComparer : IEqualityComparer<object>
    {
        bool IEqualityComparer<object>.Equals(object x, object y)
        {
            return ReferenceEquals(x, y);
        }

        int IEqualityComparer<object>.GetHashCode(object obj)
        {
            return RuntimeHelpers.GetHashCode(obj);
        }
    }
}
