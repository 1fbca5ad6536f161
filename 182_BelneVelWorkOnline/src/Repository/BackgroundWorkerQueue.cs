using System;
using System.Collections.Generic;
using System.Threading;

namespace BelneVel.WorkOnline.Repository
{
    using System.ComponentModel;

    /// <summary>Represents a background worker queue for handling asynchronous file system methods.</summary>
    public class BackgroundWorkerQueue
    {
        /// <summary>
        /// The head item is the worker that is running now; it is dequeued only when it completes.
        /// </summary>
        private readonly Queue<object> queue = new Queue<object>();
        private readonly object queueLock = new object();
        /// <summary>
        /// Starts signalled because the queue is empty; it is reset on each enqueue and set again
        /// when the queue drains.
        /// </summary>
        private ManualResetEvent isBusy = new ManualResetEvent(true);

        /// <summary>Delegate for when a worker in the queue is completed.</summary>
        /// <param name="result">Returned result of queued task.</param>
        /// <param name="error">Error that occurred while executing the queued task.</param>
        public delegate void WorkerCompletedDelegate<in K>(K result, Exception error);

        /// <summary>Returns true if queue is busy or false if queue is not busy.</summary>
        /// <returns>True if queue is busy otherwise false.</returns>
        public bool IsBusy()
        {
            lock (this.queueLock)
            {
                // Counts the running item too, so this returns true until the last completion
                // callback has finished.
                return this.queue.Count > 0;
            }
        }

        /// <summary>
        /// Waits at most two seconds and returns false if the queue has not drained by then.
        /// </summary>
        public bool WaitWhileBusy()
        {
            return this.isBusy.WaitOne(2000);
        }

        /// <summary>Enqueues the delegate and its argument as backgroundworker background process.</summary>
        /// <typeparam name="T">Type of the input parameter.</typeparam>
        /// <typeparam name="K">Type of the output parameter.</typeparam>
        /// <param name="doWork">Function to execute as background worker.</param>
        /// <param name="inputArgument">Background workers input argument.</param>
        /// <param name="workerCompleted">Delegate for when background worker is completed.</param>
        public void RunAsync<T, K>(Func<T, K> doWork, T inputArgument, WorkerCompletedDelegate<K> workerCompleted)
        {
            BackgroundWorker backgroundWorker = GetBackgroundWorker(doWork, workerCompleted);
            lock (this.queueLock)
            {
                // Reset and enqueue happen under the same lock as dequeue, so a completing worker
                // cannot set the event after new work was added.
                this.isBusy.Reset();
                this.queue.Enqueue(new QueueItem(backgroundWorker, inputArgument));
                // Only the first item is started; later ones are started by the previous item's
                // completion, which keeps execution strictly sequential.
                if (queue.Count == 1)
                {
                    ((QueueItem)queue.Peek()).RunWorkerAsync();
                }
            }
        }

        /// <summary>Enqueues the delegate and its argument as background worker.</summary>
        /// <typeparam name="T">Type of the input parameter.</typeparam>
        /// <typeparam name="K">Type of the output parameter.</typeparam>
        /// <param name="doWork">Function to execute as background worker.</param>
        /// <param name="inputArgument">Background workers input argument.</param>
        public void RunAsync<T, K>(Func<T, K> doWork, T inputArgument)
        {
            this.RunAsync(doWork, inputArgument, null);
        }

        /// <summary>Gets the Configured BackgroundWorker instance.</summary>
        /// <typeparam name="T">Type of the input parameter.</typeparam>
        /// <typeparam name="K">Type of the output parameter.</typeparam>
        /// <param name="doWork">Function to execute in background.</param>
        /// <param name="workerCompleted">Delegate for when background worker is completed.</param>
        /// <returns>The Configured BackgroundWorker instance.</returns>
        private BackgroundWorker GetBackgroundWorker<T, K>(Func<T, K> doWork, WorkerCompletedDelegate<K> workerCompleted)
        {
            var backgroundWorker = new BackgroundWorker { WorkerReportsProgress = false, WorkerSupportsCancellation = false };
            // Each worker has its own captured error variable, because one BackgroundWorker is
            // built for every call.
            Exception error = null;

            backgroundWorker.DoWork += (sender, args) =>
            {
                if (doWork != null)
                {
                    try { args.Result = doWork.Invoke((T)args.Argument); }
                    catch (Exception ex)
                    {
                        // On failure the argument is returned as the result, so the completion
                        // callback still sees which input failed.
                        args.Result = args.Argument;
                        error = ex;
                    }
                }
            };
            backgroundWorker.RunWorkerCompleted += (sender, args) =>
            {
                // On failure the result is the input; it is passed on when it is a K, otherwise
                // the default of K is passed.
                if (workerCompleted != null) { workerCompleted.Invoke(args.Result is K ? (K)args.Result : default(K), error); }

                // The next item is started only after the callback returns, so callbacks never
                // overlap.
                lock (this.queueLock)
                {
                    queue.Dequeue();
                    if (queue.Count > 0) { ((QueueItem)queue.Peek()).RunWorkerAsync(); }
                    else { isBusy.Set(); }
                }
            };
            return backgroundWorker;
        }
    }
}
