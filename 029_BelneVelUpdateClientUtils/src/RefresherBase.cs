using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Landalia.Logging;

namespace BelneVel.Update.ClientUtils
{
    /// <summary>
    /// A base class for classes that perform a refresh operation in regular intervals.
    /// </summary>
    /// <typeparam name="T">The type of the items that should be refreshed.</typeparam>
    public abstract class RefresherBase<T> : IRefresher<T>
        where T : class
    {
        /// <summary>
        /// Guarded by itemsLock. Items wraps this same list, so it reflects adds and removes
        /// without copying.
        /// </summary>
        private readonly IList<T> items;
        private readonly object itemsLock = new object();
        /// <summary>
        /// Guards TokenSource; a non-null TokenSource is what makes the instance active.
        /// </summary>
        private readonly object refreshLock = new object();
        private bool disposed;
        /// <summary>
        /// Rebuilt on every pass; the workers of that pass consume from this field.
        /// </summary>
        private BlockingCollection<T> itemsToRefresh;
        private ILogger logger;
        private IStopWatchSource stopWatch;
        private Task updateTask;

        /// <summary>
        /// Refreshes an item.
        /// </summary>
        /// <param name="item">The item to refresh.</param>
        /// <exception cref="OperationCanceledException">
        /// The refresh operation was canceled.
        /// </exception>
        protected abstract void RefreshItem([NotNull] T item);

        /// <summary>
        /// Determines whether a refresh of a specific item is required.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns>
        ///   <see langword="true" /> if a refresh is required; otherwise, <see langword="false" />.
        /// </returns>
        protected abstract bool RefreshRequired([NotNull] T item);

        /// <summary>
        /// Initializes a new instance of the <see cref="RefresherBase{T}" /> class.
        /// </summary>
        /// <param name="refreshItems">The items that should be refreshed.</param>
        protected RefresherBase([NotNull] IEnumerable<T> refreshItems)
            : this(refreshItems, TimeSpan.FromSeconds(15))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RefresherBase{T}" /> class.
        /// </summary>
        /// <param name="refreshItems">The items that should be refreshed.</param>
        /// <param name="updateInterval">The update interval.</param>
        protected RefresherBase([NotNull] IEnumerable<T> refreshItems, TimeSpan updateInterval)
            : this(refreshItems, updateInterval, 10)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RefresherBase{T}" /> class.
        /// </summary>
        /// <param name="refreshItems">The items that should be refreshed.</param>
        /// <param name="updateInterval">The update interval.</param>
        /// <param name="maximumRefreshTaskCount">
        /// The maximum number of tasks that should be used to perform a refresh.
        /// </param>
        /// <exception cref="ArgumentNullException">refreshItems</exception>
        /// <exception cref="ArgumentOutOfRangeException">
        /// maximumRefreshTaskCount
        /// </exception>
        protected RefresherBase([NotNull] IEnumerable<T> refreshItems, TimeSpan updateInterval, int maximumRefreshTaskCount)
        {
            if (refreshItems == null)
            {
                throw new ArgumentNullException(nameof(refreshItems));
            }

            // Rejected here, but the property setter does not check; ComputeRefreshTaskCount
            // raises values below 1 to 1.
            if (maximumRefreshTaskCount <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(maximumRefreshTaskCount));
            }

            // The items are copied, so later changes to the caller's sequence have no effect. Null
            // entries are not filtered here.
            this.items = new List<T>(refreshItems);
            this.Items = new ReadOnlyCollection<T>(this.items);
            this.UpdateInterval = updateInterval;
            this.MaximumRefreshTaskCount = maximumRefreshTaskCount;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RefresherBase{T}" /> class.
        /// </summary>
        protected RefresherBase()
            : this(Enumerable.Empty<T>())
        {
        }

        /// <summary>
        /// Releases the resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            CancellationTokenSource tokenSource;
            lock (this.refreshLock)
            {
                // Checking and setting under the lock makes repeated Start calls a no-op while the
                // refresher is active.
                if (this.TokenSource != null)
                {
                    return;
                }
                tokenSource = new CancellationTokenSource();
                this.TokenSource = tokenSource;
            }

            // OnRefreshStarted runs before the main task is scheduled.
            this.OnRefreshStarted();
            this.StartMainUpdateTask(tokenSource.Token);
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            lock (this.refreshLock)
            {
                CancellationTokenSource tokenSource = this.TokenSource;
                if (tokenSource == null)
                {
                    return;
                }
                
                // Stop only cancels and forgets the source. A later Start creates a new source and
                // a new main task.
                tokenSource.Cancel();
                this.TokenSource = null;
            }

            this.OnRefreshStopped();
        }

        /// <summary>
        /// Stops this instance and waits for the update task to end.
        /// </summary>
        public void StopAndWait()
        {
            this.Stop();

            if (this.updateTask != null)
            {
                // WaitAny returns in any final task state and does not rethrow. updateTask is an
                // OnlyOnFaulted continuation, which ends Canceled whenever the loop finishes
                // without a fault.
                Task.WaitAny(new[] { this.updateTask });
            }
        }

        /// <summary>
        /// Blocks the current thread until this instance finished its update task.
        /// </summary>
        public void Wait()
        {
            this.Wait(CancellationToken.None);
        }

        /// <summary>
        /// Blocks the current thread until this instance finished its update task or the specified token is canceled.
        /// </summary>
        /// <param name="cancellationToken">A cancellation token to observe.</param>
        public void Wait(CancellationToken cancellationToken)
        {
            Task task = this.updateTask;
            if (task == null)
            {
                return;
            }

            try
            {
                // WaitAny throws OperationCanceledException when the given token is canceled
                // before the task ends.
                Task.WaitAny(new[] { task }, cancellationToken);
            }
            catch (ObjectDisposedException)
            {
                this.Logger.Info("The task that should be waited for was disposed");
            }
            catch (OperationCanceledException)
            {
                this.Logger.Info("Waiting was canceled");
            }
        }

        /// <summary>
        /// Gets the items that are currently refreshed.
        /// </summary>
        /// <value>
        /// The items that are currently refreshed.
        /// </value>
        public IReadOnlyCollection<T> Items { get; }

        /// <summary>
        /// Adds an item to refresh to this instance.
        /// </summary>
        /// <param name="item">The item.</param>
        public void AddItem(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            lock (this.itemsLock)
            {
                this.items.Add(item);
            }
        }

        /// <summary>
        /// Removes an item from this instance.
        /// </summary>
        /// <param name="item">The item.</param>
        public void RemoveItem(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            lock (this.itemsLock)
            {
                this.items.Remove(item);
            }
        }

        /// <summary>
        /// Removes all items from this refresher.
        /// </summary>
        public void Clear()
        {
            lock (this.itemsLock)
            {
                this.items.Clear();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is active.
        /// </summary>
        /// <value>
        ///   <see langword="true" /> if this instance is active; otherwise, <see langword="false" />.
        /// </value>
        public bool IsActive
        {
            get
            {
                bool result;
                lock (this.refreshLock)
                {
                    result = this.TokenSource != null;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of tasks that should be used to perform a refresh.
        /// </summary>
        /// <value>
        /// The maximum number of tasks that should be used to perform a refresh.
        /// </value>
        public int MaximumRefreshTaskCount { get; set; }

        /// <summary>
        /// Gets or sets the update interval.
        /// </summary>
        /// <value>
        /// The update interval.
        /// </value>
        public TimeSpan UpdateInterval { get; set; }
        
        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        internal ILogger Logger
        {
            // Created lazily so that a logger set beforehand replaces the default.
            get { return this.logger ?? (this.logger = LoggerFactory.GetLogger<RefresherBase<T>>()); }
            set { this.logger = value; }
        }

        /// <summary>
        /// Gets or sets the stop watch source.
        /// </summary>
        /// <value>
        /// The stop watch source.
        /// </value>
        internal IStopWatchSource StopWatch
        {
            get { return this.stopWatch ?? (this.stopWatch = new StopWatchSource()); }
            set { this.stopWatch = value; }
        }
        
        /// <summary>
        /// Gets or sets the token source.
        /// </summary>
        /// <value>
        /// The token source.
        /// </value>
        protected CancellationTokenSource TokenSource { get; set; }

        /// <summary>
        /// Computes the number of refresh tasks from the item count and the maximum number of refresh tasks.
        /// </summary>
        /// <param name="itemCount">The item count.</param>
        /// <returns>
        /// The number of refresh tasks to use in the refresh.
        /// </returns>
        protected virtual int ComputeRefreshTaskCount(int itemCount)
        {
            // With a maximum of 10: 3 items use 3 tasks, 0 items use 1 task, 25 items use 10
            // tasks.
            if (itemCount < this.MaximumRefreshTaskCount)
            {
                return Math.Max(itemCount, 1);
            }
            return Math.Max(this.MaximumRefreshTaskCount, 1);
        }

        /// <summary>
        /// Creates a <see cref="BlockingCollection{T}" /> from the current items.
        /// </summary>
        /// <returns>The created <see cref="BlockingCollection{T}" />.</returns>
        protected BlockingCollection<T> CreateBlockingCollection()
        {
            BlockingCollection<T> blockingCollection;
            lock (this.itemsLock)
            {
                // A bounded capacity must be positive, so an empty list gets an unbounded
                // collection.
                blockingCollection = this.items.Count == 0 ? new BlockingCollection<T>() : new BlockingCollection<T>(this.items.Count);

                // This is a snapshot taken under itemsLock; items added during a pass are
                // refreshed on the next one.
                foreach (T item in this.items)
                {
                    blockingCollection.Add(item);
                }

                // Completing adding lets the workers' consuming loops end once the items are
                // drained instead of blocking.
                blockingCollection.CompleteAdding();
            }
            return blockingCollection;
        }
        
        /// <summary>
        /// Executed when the item refresh was completed.
        /// </summary>
        /// <param name="item">The item that was refreshed.</param>
        protected virtual void OnItemRefreshCompleted(T item)
        {
        }
        
        /// <summary>
        /// Executed when the item refresh failed.
        /// </summary>
        /// <param name="item">The item on which the failing refresh was attempted.</param>
        /// <param name="exception">The exception that occured while refreshing the item.</param>
        protected virtual void OnItemRefreshFailed(T item, Exception exception)
        {
        }

        /// <summary>
        /// Executed when the refresh was completed.
        /// </summary>
        protected virtual void OnRefreshCompleted()
        {
        }
        
        /// <summary>
        /// Executed when the refresh failed.
        /// </summary>
        /// <param name="exception">The exception that caused the refresh to fail.</param>
        protected virtual void OnRefreshFailed(Exception exception)
        {
        }

        /// <summary>
        /// Executed when the refresh is started.
        /// </summary>
        protected virtual void OnRefreshStarted()
        {
        }
        
        /// <summary>
        /// Executed when the refresh is stopped.
        /// </summary>
        protected virtual void OnRefreshStopped()
        {
        }

        private string GetItemsCout(int itemsCount)
        {
            if (itemsCount == 1)
            {
                return "1 item";
            }

            return $"{itemsCount} items";
        }

        private string GetFormatedTime(TimeSpan timeSpan)
        {
            if (timeSpan < TimeSpan.FromSeconds(1))
            {
                // Examples: 250 ms gives "250.00 ms", and 12.5 s gives "12.50 s".
                return $"{timeSpan.TotalMilliseconds:F} ms";
            }

            if (timeSpan < TimeSpan.FromMinutes(1))
            {
                return $"{timeSpan.TotalSeconds:F} s";
            }

            return $"more than {timeSpan.TotalMinutes} minutes";
        }

        private void RefreshFailed(Task task)
        {
            // GetBaseException unwraps the AggregateException to the exception that ended the
            // loop.
            if (task.Exception != null)
            {
                Exception ex = task.Exception.GetBaseException();
                this.Logger.Error("Refresher was stopped to an exception.", ex);
                this.OnRefreshFailed(ex);
            }
        }

        private int RefreshInternal(CancellationToken cancellationToken)
        {
            this.itemsToRefresh = this.CreateBlockingCollection();
            // The count is read before the workers start taking items out.
            int itemCount = this.itemsToRefresh.Count;

            int refreshTaskCount = this.ComputeRefreshTaskCount(this.itemsToRefresh.Count);

            Task[] updateTasks = this.StartUpdateTasks(refreshTaskCount, cancellationToken);

            this.Logger.Trace($"Refreshing with {updateTasks.Length} tasks.");

            // When stopped, this throws OperationCanceledException for the loop's token, which
            // ends the main task as canceled, not faulted.
            Task.WaitAll(updateTasks, cancellationToken);
            return itemCount;
        }

        private void StartMainUpdateTask(CancellationToken cancellationToken)
        {
            // RefreshFailed runs only if UpdateInternal faults; a normal stop or cancellation
            // skips it.
            this.updateTask = Task.Run(() => this.UpdateInternal(cancellationToken), cancellationToken)
                                  .ContinueWith(this.RefreshFailed, TaskContinuationOptions.OnlyOnFaulted);
        }

        private Task[] StartUpdateTasks(int refreshTaskCount, CancellationToken cancellationToken)
        {
            List<Task> refreshTasks = new List<Task>();
            for (int i = 0; i < refreshTaskCount; i++)
            {
                // Workers are not given the token; they read TokenSource themselves. A token that
                // is already canceled keeps them from starting.
                refreshTasks.Add(Task.Run(() => this.UpdateItemInternal(), cancellationToken));
            }
            return refreshTasks.ToArray();
        }

        private void UpdateInternal(CancellationToken cancellationToken)
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                IStopWatch stopWatch = this.StopWatch.Start();
                int itemCount = this.RefreshInternal(cancellationToken);
                // After a stop the pass is not timed, logged or reported as completed.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
                TimeSpan elapsed = stopWatch.Stop();

                this.Logger.Trace("The refresh of " + this.GetItemsCout(itemCount) + " took " + this.GetFormatedTime(elapsed) + ".");

                // With a 15 s interval, a 4 s refresh waits 11 s. An 18 s refresh does not wait
                // and warns about 3 s over.
                if (elapsed <= this.UpdateInterval)
                {
                    TimeSpan delay = this.UpdateInterval - elapsed;
                    if (delay != TimeSpan.Zero)
                    {
                        try
                        {
                            Task task = Task.Delay(delay, cancellationToken);
                            Task.WaitAny(new[] { task }, cancellationToken);
                        }
                        catch (OperationCanceledException)
                        {
                            // Leaving here skips OnRefreshCompleted for the interrupted pass.
                            break;
                        }
                    }
                }
                else
                {
                    TimeSpan exceed = elapsed - this.UpdateInterval;
                    this.Logger.Warn("The refresh operation took " + this.GetFormatedTime(exceed) 
                                     + " longer than the specified interval of " + this.GetFormatedTime(this.UpdateInterval) + ".");
                }

                // Runs once per pass, after the wait.
                this.OnRefreshCompleted();
            }
        }

        private void UpdateItemInternal()
        {
            CancellationTokenSource tokenSource;
            lock (this.refreshLock)
            {
                // If Stop already ran, the worker ends without consuming any items.
                tokenSource = this.TokenSource;
            }
            if (tokenSource == null)
            {
                return;
            }
            
            foreach (T item in this.itemsToRefresh.GetConsumingEnumerable())
            {
                if (tokenSource.IsCancellationRequested)
                {
                    return;
                }
                // The constructor accepts null entries, so they are skipped here.
                if (item == null)
                {
                    continue;
                }

                // Each item's exceptions are caught, so one failing item neither ends the pass nor
                // stops the refresher.
                try
                {
                    if (this.RefreshRequired(item))
                    {
                        this.RefreshItem(item);
                        this.OnItemRefreshCompleted(item);
                    }
                }
                catch (Exception ex)
                {
                    this.OnItemRefreshFailed(item, ex);
                    this.Logger.Error("Error during item refresh", ex);
                }
                if (tokenSource.IsCancellationRequested)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Clean-up managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true" /> if the work to dispose managed resources should be done.
        /// <see langword="false" /> if only unmanaged resources should be disposed.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Stop cancels without waiting for the running pass; Clear then empties the
                    // list for later passes.
                    this.Stop();
                    this.Clear();
                    this.DisposeOverride();
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Clean-up managed resources.
        /// </summary>
        /// <para/>
        /// This method will only be called if <see cref="Dispose(bool)"/> is called with <c>disposing = true</c>.
        protected virtual void DisposeOverride()
        {
        }
    }
}
