/*
 * Gives the program a generic list that records its own changes and tells listeners, with the
 * change tracking shared through ConsistencyBase. Every mutating member of CoreList marks the
 * object changed. Unless checking is suspended, that sets HasChanged and calls the added
 * delegates; MakeConsistent clears the flag. Subclasses shape the list through the V-prefixed
 * hooks: they can veto additions, make their own clone and add fields to serialization.
 * Serialization writes the items as one array under a fixed key and restores them only after the
 * whole stream is read, in OnDeserialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Agilent.MassSpectrometry.DataAnalysis
{
    /// <summary>
    /// Tracks whether an object changed since it was last made consistent.
    /// </summary>
    public interface IConsistency
    {
        /// <summary>True when the object changed since the last <see cref="MakeConsistent"/>.</summary>
        bool HasChanged { get; }

        /// <summary>While true, changes are not recorded.</summary>
        bool CheckingSuspended { get; set; }

        /// <summary>Marks the object as unchanged.</summary>
        void MakeConsistent();
    }

    /// <summary>Called when an object changes.</summary>
    public delegate void ChangeNotifyDelegate(object changedObject);

    /// <summary>Calls delegates when the object changes.</summary>
    public interface IChangeNotify
    {
        void AddDelegate(ChangeNotifyDelegate del);

        void RemoveDelegate(ChangeNotifyDelegate del);
    }

    /// <summary>
    /// Records changes (<see cref="MarkAsChanged"/>) and tells the delegates added by
    /// <see cref="AddDelegate"/> about each.
    /// </summary>
    [Serializable]
    public abstract class ConsistencyBase : IConsistency, IChangeNotify
    {
        /// <summary>
        /// Not serialized: a deserialized object starts unchanged, with checking on and no
        /// delegates.
        /// </summary>
        [NonSerialized]
        private bool m_hasChanged;
        [NonSerialized]
        private bool m_checkingSuspended;
        [NonSerialized]
        private ChangeNotifyDelegate m_delegates;

        /// <summary>Records that the object changed and tells the delegates.</summary>
        protected void MarkAsChanged()
        {
            if (m_checkingSuspended)
            {
                // While checking is suspended a change is neither recorded nor reported.
                return;
            }
            m_hasChanged = true;
            // The field is read once, so the null test and the call use the same delegate list.
            ChangeNotifyDelegate delegates = m_delegates;
            if (delegates != null)
            {
                delegates(this);
            }
        }

        /// <summary>Marks this object changed whenever the item (when it tells of its changes) changes.</summary>
        protected void RegisterItemForChangeNotification(object item)
        {
            // An item that cannot report changes is passed over without error.
            IChangeNotify notify = item as IChangeNotify;
            if (notify != null)
            {
                notify.AddDelegate(ItemChanged);
            }
        }

        private void ItemChanged(object changedObject)
        {
            // Delegates receive this object, not the item that changed.
            MarkAsChanged();
        }

        public bool HasChanged
        {
            get { return m_hasChanged; }
        }

        public bool CheckingSuspended
        {
            get { return m_checkingSuspended; }
            set { m_checkingSuspended = value; }
        }

        public virtual void MakeConsistent()
        {
            // Clears only this object's flag; items registered for notification keep their own.
            m_hasChanged = false;
        }

        public void AddDelegate(ChangeNotifyDelegate del)
        {
            // Delegates are multicast: adding one twice makes it run twice, and each removal drops
            // one call.
            m_delegates += del;
        }

        public void RemoveDelegate(ChangeNotifyDelegate del)
        {
            m_delegates -= del;
        }
    }

    /// <summary>
    /// An ordered list that can be cloned, serialized and checked for changes.
    /// </summary>
    public interface ICoreList<T> : IList<T>, ICloneable, IConsistency, IChangeNotify
    {
        /// <summary>A copy of the list holding the same items.</summary>
        new ICoreList<T> Clone();

        void Reverse();

        void Sort();

        void Sort(IComparer<T> comparer);

        T[] ToArray();

        bool Exists(Predicate<T> match);

        T Find(Predicate<T> match);

        int FindIndex(Predicate<T> match);
    }

    /// <summary>
    /// The program's list: an ordered collection whose subclasses may veto or number added items
    /// (<see cref="VAddingItem"/>), that serializes its items and records changes.
    /// </summary>
    [Serializable]
    public class CoreList<T> : ConsistencyBase, ICoreList<T>, IList, ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// Callers reach the items only through the members and enumerators, so every write passes
        /// the change marking.
        /// </summary>
        private List<T> m_items;

        public CoreList()
        {
            m_items = new List<T>();
        }

        public CoreList(IEnumerable<T> items)
        {
            // Items are taken as given, without VAddingItem and without marking a change; the copy
            // constructor comes here too.
            m_items = new List<T>();
            if (items != null)
            {
                m_items.AddRange(items);
            }
        }

        /// <summary>Copy constructor: the copy holds the same items.</summary>
        public CoreList(CoreList<T> source)
            : this((IEnumerable<T>)source)
        {
        }

        /// <summary>
        /// The key must match the one VGetObjectData writes.
        /// </summary>
        protected CoreList(SerializationInfo info, StreamingContext context)
        {
            // The array's items may not be read yet while this list is made: they are taken when
            // the whole stream has been read.
            m_deserializedItems = (T[])info.GetValue("CoreList+m_items", typeof(T[]));
            m_items = new List<T>();
        }

        [NonSerialized]
        private T[] m_deserializedItems;

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Fills the list once and drops the array, without VAddingItem and without marking a
            // change.
            if (m_deserializedItems != null)
            {
                m_items.AddRange(m_deserializedItems);
                m_deserializedItems = null;
            }
        }

        #region Hooks for subclasses
        /// <summary>Called before an item is added; returning false keeps it out.</summary>
        protected virtual bool VAddingItem(T item)
        {
            // The default accepts everything. When an override returns false, Add and Insert skip
            // the item, and so do AddRange and the untyped IList members.
            return true;
        }

        /// <summary>Creates the copy <see cref="Clone"/> returns.</summary>
        protected virtual object VMakeClone()
        {
            // Subclasses override this to copy their own type; Clone casts the result to
            // ICoreList<T>.
            return new CoreList<T>(this);
        }

        /// <summary>Writes the list to a serialization stream; subclasses add their fields.</summary>
        protected virtual void VGetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Overrides should call this to keep the items in the stream under the key the
            // serialization constructor reads.
            info.AddValue("CoreList+m_items", m_items.ToArray(), typeof(T[]));
        }
        #endregion


        #region List members
        public T this[int index]
        {
            get { return m_items[index]; }
            set
            {
                // Replacing an item counts as a change.
                m_items[index] = value;
                MarkAsChanged();
            }
        }

        public int Count
        {
            get { return m_items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public virtual void Add(T item)
        {
            // A vetoed item leaves both the list and the changed flag untouched.
            if (VAddingItem(item))
            {
                m_items.Add(item);
                MarkAsChanged();
            }
        }

        public void AddRange(IEnumerable<T> items)
        {
            // Items go one at a time through Add, so each one can be vetoed and each one marks a
            // change.
            foreach (T item in items)
            {
                Add(item);
            }
        }

        public virtual void Insert(int index, T item)
        {
            if (VAddingItem(item))
            {
                m_items.Insert(index, item);
                MarkAsChanged();
            }
        }

        public virtual bool Remove(T item)
        {
            // Removes the first equal item only; nothing is marked when none matched.
            bool removed = m_items.Remove(item);
            if (removed)
            {
                MarkAsChanged();
            }
            return removed;
        }

        public virtual void RemoveAt(int index)
        {
            // A bad index throws before anything is marked.
            m_items.RemoveAt(index);
            MarkAsChanged();
        }

        public void RemoveRange(int index, int count)
        {
            m_items.RemoveRange(index, count);
            MarkAsChanged();
        }

        public int RemoveAll(Predicate<T> match)
        {
            int count = m_items.RemoveAll(match);
            if (count > 0)
            {
                MarkAsChanged();
            }
            return count;
        }

        public virtual void Clear()
        {
            // Marks a change even when the list was already empty.
            m_items.Clear();
            MarkAsChanged();
        }

        public bool Contains(T item)
        {
            return m_items.Contains(item);
        }

        public int IndexOf(T item)
        {
            return m_items.IndexOf(item);
        }

        public int FindIndex(Predicate<T> match)
        {
            return m_items.FindIndex(match);
        }

        public T Find(Predicate<T> match)
        {
            return m_items.Find(match);
        }

        public List<T> FindAll(Predicate<T> match)
        {
            return m_items.FindAll(match);
        }

        public bool Exists(Predicate<T> match)
        {
            return m_items.Exists(match);
        }

        public void ForEach(Action<T> action)
        {
            m_items.ForEach(action);
        }

        public void Sort()
        {
            // Sorting always counts as a change, even when the order stays the same.
            m_items.Sort();
            MarkAsChanged();
        }

        public void Sort(Comparison<T> comparison)
        {
            m_items.Sort(comparison);
            MarkAsChanged();
        }

        public void Sort(IComparer<T> comparer)
        {
            m_items.Sort(comparer);
            MarkAsChanged();
        }

        public void Reverse()
        {
            m_items.Reverse();
            MarkAsChanged();
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            m_items.CopyTo(array, arrayIndex);
        }

        public T[] ToArray()
        {
            return m_items.ToArray();
        }

        public bool IsEmpty()
        {
            return m_items.Count == 0;
        }

        public bool ContentsAreEqual(IList<T> other)
        {
            if (other == null || other.Count != Count)
            {
                return false;
            }
            // Compares position by position with the default equality, so the same items in
            // another order are not equal.
            EqualityComparer<T> comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < Count; i++)
            {
                if (!comparer.Equals(m_items[i], other[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Changing the list while enumerating makes the enumerator throw.
            return m_items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_items.GetEnumerator();
        }
        #endregion

        #region Clone and serialization
        public ICoreList<T> Clone()
        {
            return (ICoreList<T>)VMakeClone();
        }

        object ICloneable.Clone()
        {
            return VMakeClone();
        }

        /// <summary>
        /// Routed to the virtual hook so subclasses can add their own data.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            VGetObjectData(info, context);
        }
        #endregion

        #region IList (untyped, for data binding)
        object IList.this[int index]
        {
            get { return this[index]; }
            // A value of another type throws on the cast.
            set { this[index] = (T)value; }
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        int IList.Add(object value)
        {
            Add((T)value);
            return Count - 1;
        }

        bool IList.Contains(object value)
        {
            // A null or wrongly typed value is never found.
            return value is T && Contains((T)value);
        }

        int IList.IndexOf(object value)
        {
            return value is T ? IndexOf((T)value) : -1;
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (T)value);
        }

        void IList.Remove(object value)
        {
            // Values of other types are ignored rather than rejected.
            if (value is T)
            {
                Remove((T)value);
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection)m_items).CopyTo(array, index);
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return ((ICollection)m_items).SyncRoot; }
        }
        #endregion
    }
}
