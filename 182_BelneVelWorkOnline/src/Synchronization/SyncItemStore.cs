/*
 * Holds sync items keyed by their modification and keeps a queue of the same items for processing.
 * The type argument decides whether upload or download items are created from the modifications.
 * Dictionary and queue are filled together, but enumeration and Count use the dictionary only, so
 * taking items off the queue does not shrink the store.
 */
using System;
using System.Collections.Generic;
using BelneVel.WorkOnline.Contracts;

namespace BelneVel.WorkOnline.Synchronization
{
    internal class SyncItemStore<T> : IEnumerable<T> where T : SyncItem
    {
        private readonly Dictionary<Modification, T> items;

        private readonly Queue<T> queue;

        public SyncItemStore()
        {
            this.items = new Dictionary<Modification, T>();
            this.queue = new Queue<T>();
        }

        public SyncItemStore(IEnumerable<Modification> modifications)
        {
            this.items = new Dictionary<Modification, T>();
            foreach (var modification in modifications)
            {
                // Dictionary.Add throws if the same modification appears twice in the input.
                this.items.Add(modification, CreateSyncItem(modification));
            }

            // The queue starts with every item, in the dictionary's enumeration order.
            this.queue = new Queue<T>(this.items.Values);
        }

        public IDictionary<Modification, T> Items
        {
            get { return this.items; }
        }

        public Queue<T> Queue
        {
            get { return this.queue; }
        }

        public int Count
        {
            get
            {
                return this.items.Count;
            }
        }

        public T GetOrAdd(Modification modification)
        {
            T syncItem;
            // A modification already present returns its existing item and is not queued again;
            // only a new item is created, stored and queued.
            if (this.items.TryGetValue(modification, out syncItem))
            {
                return syncItem;
            }

            syncItem = CreateSyncItem(modification);
            this.items.Add(modification, syncItem);
            this.queue.Enqueue(syncItem);

            return syncItem;
        }

        public void Add(T item)
        {
            // Items without a modification cannot be keyed and are rejected; a modification that
            // is already stored makes Dictionary.Add throw.
            if (item.Modification == null)
            {
                throw new ArgumentException("Only items with modifications are allowed");
            }

            this.items.Add(item.Modification, item);
            this.queue.Enqueue(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this.items.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        private static T CreateSyncItem(Modification modification)
        {
            Type type = typeof(T);
            if (type == typeof(UploadSyncItem))
            {
                // An item counts as existing on the target for every modification type except
                // Added; IsDirectory follows the modification's class.
                bool existsOnTarget = modification.Type != ModificationType.Added;
                var syncItem = new UploadSyncItem(modification) 
                               {
                                    IsDirectory = modification is DirectoryModification, 
                                    ExistsOnTarget = existsOnTarget
                               } as T;
                return syncItem;
            }

            if (type == typeof(DownloadSyncItem))
            {
                bool existsOnTarget = modification.Type != ModificationType.Added;
                var syncItem = new DownloadSyncItem(modification)
                               {
                                    IsDirectory = modification is DirectoryModification, 
                                    ExistsOnTarget = existsOnTarget
                               } as T;
                return syncItem;
            }

            // Any other T yields null, and GetOrAdd and the constructor store that null as the
            // item.
            return null;
        }
    }
}
