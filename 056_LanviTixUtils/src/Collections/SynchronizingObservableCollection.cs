/*
 * Mirrors an IList<TObserved> into an observable list of T by passing each source item through
 * createItemFunc. The constructor copies the current source items once, then subscribes to the
 * source only if it is an ObservableCollection. Each source change event is dispatched by its
 * action to a handler that repeats the same index-based change on this collection, so the handlers
 * rely on positions lining up with the source. Items that are removed, replaced or cleared can
 * also be disposed. Dispose detaches from the source and drops the references it holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace LanviTix.Utils.Collections
{
    /// <summary>
    /// Class representing a spezialized <see cref="ObservableCollection{T}"/>.
    /// Any changes of the the observed collection will be synchronized with this collection.
    /// </summary>
    public class SynchronizingObservableCollection<T, TObserved> : ObservableCollection<T>, IDisposable
        where T : class
        where TObserved : class
    {
        #region Private Fields

        /// <summary>
        /// When true, every item that leaves this collection through Remove, Replace, Reset or
        /// Dispose is disposed if it implements IDisposable.
        /// </summary>
        private readonly bool isDisposeCalledOnItems;
        private Func<TObserved, T> createItemFunc;
        private bool disposed;
        private IList<TObserved> observedCollection;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizingObservableCollection{T, TObserved}"/> class.
        /// </summary>
        /// <param name="observedCollection">The collection, whose changes will be synchronized.</param>
        /// <param name="createItemFunc">A function which creates a new item <see cref="T"/> for <see cref="TObserved"/>.</param>
        /// <param name="isDisposeCalledOnItems">Indicates, whether this instance, when disposed, should dispose its items, if they are <see cref="IDisposable"/>.</param>
        public SynchronizingObservableCollection(IList<TObserved> observedCollection,
                                                 Func<TObserved, T> createItemFunc,
                                                 bool isDisposeCalledOnItems)
        {
            this.observedCollection = observedCollection;
            this.createItemFunc = createItemFunc ?? throw new ArgumentNullException(nameof(createItemFunc));
            this.isDisposeCalledOnItems = isDisposeCalledOnItems;

            // The initial copy runs before subscribing, so it reflects the source as it is at
            // construction.
            SynchronizeCollections();

            // A source that is only an IList raises no change events, so it is copied once and not
            // followed afterwards.
            if (observedCollection is ObservableCollection<TObserved> oc)
            {
                oc.CollectionChanged += OnObservedCollectionChanged;
            }
        }

        #endregion Public Constructors

        #region Destructors

        /// <summary>
        /// Finalizes an instance of the <see cref="SynchronizingObservableCollection{T, TObserved}"/> class.
        /// </summary>
        ~SynchronizingObservableCollection()
        {
            // The finalizer passes false, so only the unsubscribe and the reference clearing run,
            // and the items are left alone.
            Dispose(false);
        }

        #endregion Destructors

        #region Public Methods

        /// <summary>
        /// Disposes the instance and suppresses its finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Disposes the instance.
        /// Managed resources must always be disposed, if <paramref name="disposing"/> is <c>true</c>.
        /// Unmanaged resources must always be disposed.
        /// </summary>
        /// <param name="disposing"><c>true</c>, if the object is disposed by user code via <see cref="IDisposable.Dispose()"/>; <c>false</c>, if it is disposed by the garbage collector.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls, or a later finalizer run, do
            // nothing.
            if (!disposed)
            {
                if (disposing)
                {
                    DisposeManagedResources();
                }

                DisposeUnmanagedResources();

                disposed = true;
            }
        }

        /// <summary>
        /// Disposes managed resources.
        /// </summary>
        protected virtual void DisposeManagedResources()
        {
            // The items are copied before Clear, so each one can still be disposed after this
            // collection is empty.
            var items = this.ToList();
            Clear();

            if (isDisposeCalledOnItems)
            {
                foreach (var item in items)
                {
                    (item as IDisposable)?.Dispose();
                }
            }
        }

        /// <summary>
        /// Disposes unmanaged resources.
        /// </summary>
        protected virtual void DisposeUnmanagedResources()
        {
            if (observedCollection is ObservableCollection<TObserved> oc)
            {
                oc.CollectionChanged -= OnObservedCollectionChanged;
            }

            // Clearing both references after unsubscribing lets the source and the factory be
            // collected independently of this instance.
            observedCollection = null;
            createItemFunc = null;
        }

        #endregion Protected Methods

        #region Private Methods

        private void HandleCollectionChangedEvent<TTarget, TSource>(NotifyCollectionChangedEventArgs e, IList<TTarget> collection, Func<TSource, TTarget> createCollectionItemFunc) where TTarget : class where TSource : class
        {
            // A null event or target list is ignored rather than raising an error.
            if (e == null || collection == null)
            {
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    HandleCollectionChangedEventAdd(e, collection, createCollectionItemFunc);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    HandleCollectionChangedEventRemove(e, collection);
                    break;
                case NotifyCollectionChangedAction.Move:
                    HandleCollectionChangedEventMove(e, collection);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    HandleCollectionChangedEventReplace(e, collection, createCollectionItemFunc);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    HandleCollectionChangedEventReset(collection);
                    break;
                // Any other action value is ignored, so the collection is left unchanged.
                default:
                    break;
            }
        }

        private void HandleCollectionChangedEventAdd<TTarget, TSource>(NotifyCollectionChangedEventArgs e, IList<TTarget> collection, Func<TSource, TTarget> createCollectionItemFunc) where TTarget : class where TSource : class
        {
            // A starting index of -1 means the position is unknown, and it is treated as 0 here
            // and in the other handlers.
            var index = e.NewStartingIndex > -1 ? e.NewStartingIndex : 0;

            foreach (var newitem in e.NewItems)
            {
                // The newly created item is inserted at the position indicated by e.NewStartingIndex
                var newItem = createCollectionItemFunc.Invoke(newitem as TSource);
                // Incrementing the index keeps several added items in their source order, starting
                // at NewStartingIndex.
                collection.Insert(index, newItem);
                index++;
            }
        }

        private void HandleCollectionChangedEventMove<TTarget>(NotifyCollectionChangedEventArgs e, IList<TTarget> collection) where TTarget : class
        {
            var oldIndex = e.OldStartingIndex > -1 ? e.OldStartingIndex : 0;
            var newIndex = e.NewStartingIndex > -1 ? e.NewStartingIndex : 0;
            // For a block move, the target index is shifted to the block's last slot, because each
            // pass takes the item at oldIndex and moves it there. For example, moving b,c from
            // index 1 to 3 in a,b,c,d,e,f gives newIndex 4: the first pass gives a,c,d,e,b,f and
            // the second gives a,d,e,b,c,f.
            newIndex += e.OldItems.Count - 1;

            foreach (var olditem in e.OldItems)
            {
                if (collection is ObservableCollection<TTarget> oc)
                {
                    // An ObservableCollection target raises a single Move event, whereas the
                    // fallback below raises a separate removal and insertion.
                    oc.Move(oldIndex, newIndex);
                }
                else
                {
                    var item = collection[oldIndex];
                    collection.RemoveAt(oldIndex);
                    collection.Insert(newIndex, item);
                }
            }
        }

        private void HandleCollectionChangedEventRemove<TTarget>(NotifyCollectionChangedEventArgs e, IList<TTarget> collection) where TTarget : class
        {
            // The index is never advanced, because each removal shifts the next item into the same
            // slot. Removing two items at index 1 from a,b,c,d removes b and then c.
            var index = e.OldStartingIndex > -1 ? e.OldStartingIndex : 0;

            foreach (var olditem in e.OldItems)
            {
                // The item is read before RemoveAt so that it can still be disposed afterwards.
                var leftover = collection[index];
                collection.RemoveAt(index);

                if (isDisposeCalledOnItems)
                {
                    (leftover as IDisposable)?.Dispose();
                }
            }
        }

        private void HandleCollectionChangedEventReplace<TTarget, TSource>(NotifyCollectionChangedEventArgs e, IList<TTarget> collection, Func<TSource, TTarget> createCollectionItemFunc) where TTarget : class where TSource : class
        {
            // The counter i pairs each old item with the new item at the same position in
            // NewItems.
            var i = 0;
            var index = e.OldStartingIndex > -1 ? e.OldStartingIndex : 0;

            foreach (var olditem in e.OldItems)
            {
                var leftover = collection[index];
                var newItem = createCollectionItemFunc.Invoke(e.NewItems[i] as TSource);
                // The new item is stored before the old one is disposed, so the list never holds
                // an item that has already been disposed.
                collection[index] = newItem;
                i++;
                index++;

                if (isDisposeCalledOnItems)
                {
                    (leftover as IDisposable)?.Dispose();
                }
            }
        }

        private void HandleCollectionChangedEventReset<TTarget>(ICollection<TTarget> collection) where TTarget : class
        {
            // The snapshot lets the items be disposed after Clear has emptied the collection.
            var items = collection.ToList();
            collection.Clear();

            if (isDisposeCalledOnItems)
            {
                foreach (var item in items)
                {
                    (item as IDisposable)?.Dispose();
                }
            }
        }

        private void OnObservedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            HandleCollectionChangedEvent(e, this, createItemFunc);
        }

        private void SynchronizeCollections()
        {
            if (observedCollection == null)
            {
                return;
            }

            foreach (var observedItem in observedCollection)
            {
                var newItem = createItemFunc.Invoke(observedItem);

                // Null results from the factory are skipped during the initial copy.
                if (newItem != null)
                {
                    Add(newItem);
                }
            }
        }

        #endregion Private Methods
    }
}
