/*
 * Thread-shared FIFO backed by a List, where every member except the enumerators takes one private
 * lock. Items join at the tail, or just behind the head through EnqueueAtTop, and leave from index
 * 0. Dequeue throws on an empty queue while Peek returns default(T). A check of Count followed by
 * Dequeue is only atomic when the caller holds SyncRoot around both.
 */
using System;
using System.Collections.Generic;

namespace IxneMex.General
{
    /// <summary>
    /// A queue which is accessed by multiple threads. We have to use a lock.
    /// </summary>
    public class PELRIMEXQueue<T> : ICollection<T>
    {
        #region Fields
        private object _syncRoot = new object();
        private List<T> _items = new List<T>();
        #endregion	

        #region Methods
        public void Enqueue(T item)
        {
            //use of granular event synchronization is necessary when we need a core object that
            //will be used within the sync block.
            lock (_syncRoot)
                _items.Add(item);
        }

        public void EnqueueAtTop(T item)
        {
            lock (_syncRoot)
            {
                if (_items.Count > 0)
                    _items.Insert(1, item); //insert item at the 2nd position
                else
                    _items.Add(item); //but if the list is empty then just the item cos there's no top
            }
        }


        public T Dequeue()
        {
            T ret = default(T);
            lock (_syncRoot)
            {
                // Throws a plain Exception here, unlike Peek, which returns a default on empty.
                if (_items.Count == 0)
                    throw new Exception("Dequeue failed.  No items in queue.");

                ret = _items[0];
                _items.RemoveAt(0);
            }

            return ret;
        }

        public T Peek()
        {
            lock (_syncRoot)
            {
                // An empty queue and a stored default value both yield default(T), e.g. null for
                // reference types.
                if (_items.Count == 0)
                    return default(T);

                return _items[0];
            }
        }


        public void Clear()
        {
            lock (_syncRoot)
                _items.Clear();
        }
        #endregion

        #region Properties
        public int Count
        {
            get
            {
                int count;
                lock (_syncRoot)
                    count = _items.Count;

                return count;
            }
        }

        public object SyncRoot
        {
            get { return _syncRoot; }
        }

        #endregion	

        #region IEnumerable members
        public IEnumerator<T> GetEnumerator()
        {
            // Returns the list's own enumerator without taking the lock.
            return _items.GetEnumerator();
        }
        #endregion

        #region ICollection members

        public void Add(T item)
        {
            // Appends at the tail through Enqueue, which takes the lock.
            this.Enqueue(item);
        }

        public bool Contains(T item)
        {
            bool ret;
            lock (_syncRoot)
                ret = _items.Contains(item);

            return ret;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (_syncRoot)
                _items.CopyTo(array, arrayIndex);
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            bool ret;
            try
            {
                lock (_syncRoot)
                    ret = _items.Remove(item);
                return ret;
            }
            catch (Exception e)
            {
                // Any failure is written to the trace and reported as false, the same result as an
                // item not found.
                System.Diagnostics.Trace.WriteLine(e.Message + "\n" + e.StackTrace);
            }
            return false;
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerable)_items).GetEnumerator();
        }

        #endregion
    }
}
