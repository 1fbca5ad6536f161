/*
 * Keeps at most Size items in first-in, first-out order, dropping the oldest items when a new one
 * would go past that bound. Each change is reported through CollectionChanged, so bound views see
 * removals at the front and additions at the back, and Add also raises PropertyChanged for Count.
 * Membership checks, copying and enumeration pass straight through to the inner Queue<T>.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace LanviTix.Utils.Collections
{
    public class FixedSizeQueue<T> : ICollection<T>, INotifyPropertyChanged, INotifyCollectionChanged
    {
        private readonly Queue<T> queue = new Queue<T>();

        public FixedSizeQueue(int size)
        {
            // A size of zero or less is rejected, because Add could then never keep the new item
            // within the bound.
            if (size <= 0)
            {
                throw new ArgumentException("The size of queue must be greater than 0");
            }

            Size = size;
        }

        public int Size { get; }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public void Add(T item)
        {
            // Each item dropped from the front is reported as a Remove at index 0, then this list
            // holds the new item, reported as an Add at the end. Example: with Size 3
            // holding a,b,c, Add(d) drops a (Remove a) and then reports Add d.
            var enqueuedItems = new List<T>();

            // Count only grows through Add, which keeps it at or below Size, so this loop drops at
            // most one item per call.
            while (queue.Count >= Size)
            {
                var removedItem = queue.Dequeue();
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedItem, 0));
            }

            queue.Enqueue(item);
            enqueuedItems.Add(item);
            // The new item sits at the back, so its index is Count - 1; with Size 3 and a full
            // queue, Count is 3 after the drop and the enqueue, so the index is 2.
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, enqueuedItems, queue.Count - 1));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
        }

        public void Clear()
        {
            queue.Clear();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool Contains(T item)
        {
            return queue.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            queue.CopyTo(array, arrayIndex);
        }

        public int Count => queue?.Count ?? 0;
        public bool IsReadOnly => true;
        IEnumerator<T> IEnumerable<T>.GetEnumerator() => queue.GetEnumerator();
        public IEnumerator GetEnumerator() => queue.GetEnumerator();

        /// <summary>
        /// Items leave only by being pushed out in Add or by Clear, so removing a chosen item
        /// always throws.
        /// </summary>
        [Obsolete("Queue doesn't support item removal. The items exceeding the capacity are dequeued automatically.")]
        public bool Remove(T item)
        {
            throw new NotSupportedException("Queue doesn't support item removal. The items exceeding the capacity are dequeued automatically.");
        }
    }
}
