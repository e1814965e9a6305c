/*
 * A list whose Add only pushes items onto a ConcurrentQueue without locking, while indexed and
 * structural operations work on a backing List<T> guarded by a FastResourceLock. Pending queue
 * items logically follow the list items and are drained into the list on demand, when an index
 * beyond the list's end is touched or an operation needs every item. Readers take the lock shared
 * and writers take it exclusive. The indexer upgrades its shared lock to exclusive only for the
 * drain. The list field stays null until something forces it to exist, so every member handles the
 * null case.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ProcessHacker.Common.Threading;

namespace NorroRix
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class ConcurrentList<T> : IList<T>, IList, IDisposable
    {
        private List<T> list;
        private const int MaxIndexFudge = 100;
        /// <summary>
        /// Initial capacity for the backing list when it is first created; zero unless the capacity
        /// constructor is used.
        /// </summary>
        private readonly int capacity;

        private object syncRoot = new object();
        private bool bDisposed;

        /// <summary>
        /// Items added by Add and not yet moved into the list; they count as coming after all list
        /// items.
        /// </summary>
        private ConcurrentQueue<T> queue = new ConcurrentQueue<T>();

        private FastResourceLock rwLock = new FastResourceLock();

        public ConcurrentList()
        {
            
        }

        public ConcurrentList(int capacity)
        {
            this.capacity = capacity;
        }

        public ConcurrentList(IEnumerable<T> items) {
            list = new List<T>(items);
        }

        /// <summary>
        /// Tests the queue before locking so that nothing is locked when there is nothing to move.
        /// </summary>
        private void UpdateList(int maxIndexRequired = int.MaxValue)
        {
            if (queue.IsEmpty) return;
            
            using (rwLock.AcquireExclusive())
            {
                UpdateListNoLock(maxIndexRequired);
            }
        }
        
        /// <summary>
        /// Caller must hold the lock exclusively. A first drain always moves the whole queue. Later
        /// drains are skipped when the requested index is already inside the list: with 5 list
        /// items, index 3 returns at once, while index 5 moves every queued item.
        /// </summary>
        private void UpdateListNoLock(int maxIndexRequired = int.MaxValue)
        {
            if (queue.IsEmpty) return;

            if (list == null)
            {
                list = new List<T>(Math.Max(capacity, queue.Count));
            }
            else if (maxIndexRequired < list.Count)
            {
                return;
            }
            
            while (queue.TryDequeue(out var item))
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// Caller holds the lock shared; it is switched to exclusive only for the drain and
        /// returned to shared afterwards. The indexer retests its condition in a loop after each
        /// call.
        /// </summary>
        private void UpdateListSharedLock(int maxIndexRequired = int.MaxValue)
        {
            if (queue.IsEmpty || (list != null && maxIndexRequired < list.Count)) return;

            rwLock.ConvertSharedToExclusiveWithRelease();
            
            try
            {
                UpdateListNoLock(maxIndexRequired);
            }
            finally
            {
                rwLock.ConvertExclusiveToShared();
            }
        }

        /// <summary>
        /// The lock is taken per item rather than across the yield, so other threads can change the
        /// list between items. Items may then be skipped or repeated as indices shift.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            {
                var ix = 0;
                while (true)
                {
                    T item;
                    using (rwLock.AcquireShared())
                    {
                        if (list == null || ix >= list.Count) break;
                        item = list[ix++];
                    }
                    
                    yield return item;
                }
            }

            // Queue items are yielded after the list is exhausted, matching the order they would
            // have once drained.
            foreach (var item in queue)
            {
                yield return item;
            }
        }

        public int IndexOf(T item)
        {
            using (rwLock.AcquireShared())
            {
                int count;

                if (list == null)
                {
                    count = 0;
                }
                else
                {
                    var index = list.IndexOf(item);
                    if (index != -1) return index;
                    count = list.Count;
                }
                
                // Counting continues through the queue so the result is the position the item will
                // have after draining. For example, with 3 list items, the second queued item
                // gives 4.
                foreach (var queued in queue)
                {
                    if (EqualityComparer<T>.Default.Equals(queued, item)) return count;
                    count++;
                }

                return -1;
            }
        }

        public void Insert(int index, T item)
        {
            using (rwLock.AcquireExclusive())
            {
                // Pending items are drained first when the index reaches past the list, so the
                // insert position counts queued items too.
                if (list == null || index >= list.Count)
                {
                    UpdateListNoLock(index);
                }

                if (list == null)
                {
                    // Reached when nothing has ever been stored; only index 0 is then accepted by
                    // List.Insert.
                    list = new List<T>(capacity);
                }
                
                list.Insert(index, item);
            }
        }

        public void RemoveAt(int index)
        {
            using (rwLock.AcquireExclusive())
            {
                if (list == null || index >= list.Count)
                {
                    UpdateListNoLock(index);
                }
                
                // A null list here means both the list and the queue are empty, so no index is
                // valid.
                if (list == null) throw new ArgumentOutOfRangeException(nameof(index));
                list.RemoveAt(index);
            }
        }

        public T this[int index]
        {
            get
            {

                using (rwLock.AcquireShared())
                {
                    // Drains until the index is covered or the queue is empty. An index that is
                    // still out of range then throws from the list access.
                    while ((list == null || index >= list.Count) && !queue.IsEmpty)
                    {
                        UpdateListSharedLock(index);
                    }

                    return list[index];
                }
            }
            set
            {
                using (rwLock.AcquireShared())
                {
                    while ((list == null || index >= list.Count) && !queue.IsEmpty)
                    {
                        UpdateListSharedLock(index);
                    }

                    list[index] = value;
                }
            }
        }

        public void Add(T item)
        {
            // No lock is taken, so adding stays cheap; the item is placed in the list later, by
            // whatever operation drains the queue.
            queue.Enqueue(item);
        }

        public void Clear()
        {
            using (rwLock.AcquireExclusive())
            {
                if (list != null)
                {
                    list.Clear();
                    // Resetting to null returns the list to its never-created state, so the next
                    // drain sizes it from capacity again.
                    list = null;
                }

                while (queue.TryDequeue(out _)) ;
            }
        }

        public bool Contains(T item)
        {
            // The queue is searched without the lock. Only the list search is done under the
            // shared lock.
            if (queue.Contains(item)) return true;

            using (rwLock.AcquireShared())
            {
                if (list == null) return false;
                
                return list.Contains(item);
            }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            using (rwLock.AcquireShared())
            {
                list?.CopyTo(array, arrayIndex);
                // Queued items are copied right after the list items, in the same order as
                // enumeration.
                queue.CopyTo(array, arrayIndex + (list?.Count ?? 0));
            }
        }

        public int Count
        {
            get { 
                using (rwLock.AcquireShared())
                {
                    return (list?.Count ?? 0) + queue.Count; 
                }
            }
        }
        public bool IsReadOnly => false;
        public bool Remove(T item)
        {
            using (rwLock.AcquireExclusive())
            {
                // Every pending item is drained first so the search covers all items.
                UpdateListNoLock();
                return list?.Remove(item) ?? false;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Add(object value)
        {
            if (!(value is T))
            {
                throw new InvalidCastException($"Cannot cast value to type {typeof(T).Name}");
            }

            using (rwLock.AcquireExclusive())
            {
                // Draining first makes the returned index count every item. With 2 list items and
                // 3 queued, the value lands at index 5 and 5 is returned.
                UpdateListNoLock();

                if (list == null)
                {
                    list = new List<T>(capacity);
                }

                list.Add((T)value);
                return list.Count - 1;
            }
        }

        public bool Contains(object value)
        {
            if (!(value is T)) return false;

            return Contains((T)value);
        }

        public int IndexOf(object value)
        {
            if (!(value is T)) return -1;

            return IndexOf((T)value);
        }

        public void Insert(int index, object value)
        {
            Insert(index, (T)value);
        }

        public bool IsFixedSize => false;

        public void Remove(object value)
        {
            Remove((T)value);
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (T)value; }
        }

        public void CopyTo(Array array, int index)
        {
            CopyTo((T[])array, index);
        }

        public bool IsSynchronized => true;

        public object SyncRoot
        {
            get { return syncRoot; }
        }

        ~ConcurrentList()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the resources.
        /// </summary>
        public void Dispose(bool disposing)
        {
            // The finalizer passes false, which returns here and releases nothing. Only an
            // explicit Dispose frees the lock and clears the fields.
            if (bDisposed) return;
            if (!disposing) return;

            bDisposed = true;
            list = null;
            queue = null;
            rwLock.Dispose();
            rwLock = null;
            syncRoot = null;
        }

        /// <summary>
        /// Disposes the resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
