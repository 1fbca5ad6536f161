/*
 * Runs queued work items strictly one at a time, each on its own BackgroundWorker. The shared
 * queue, guarded by a lock on itself, holds each worker with its argument. RunAsync starts a
 * worker only when its item is alone in the queue. Every completion handler calls the item's
 * callback, removes its own entry and starts the next waiting worker, so order follows enqueue
 * order.
 */
namespace BelneVel.CoreUtil.Collections
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Runs queued work items one after the other on background workers; the completion callback of an item
    /// runs before the next item starts.
    /// </summary>
    public class BackgroundWorkerQueue
    {
        /// <summary>
        /// The head is always the item that is running; an item leaves only through its own
        /// completion handler.
        /// </summary>
        private readonly Queue<KeyValuePair<BackgroundWorker, object>> queue = new Queue<KeyValuePair<BackgroundWorker, object>>();

        public delegate void WorkerCompletedDelegate<in TResult>(TResult result, Exception error);

        public void RunAsync<TArgument, TResult>(Func<TArgument, TResult> doWork, TArgument inputArgument, WorkerCompletedDelegate<TResult> workerCompleted)
        {
            var worker = new BackgroundWorker();
            // Captured by both handlers, so a failed run is reported by this variable and
            // args.Result is never read after a failure.
            Exception error = null;
            worker.DoWork += (sender, args) =>
            {
                try
                {
                    args.Result = doWork((TArgument)args.Argument);
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            };
            worker.RunWorkerCompleted += (sender, args) =>
            {
                // On failure the callback gets default(TResult) together with the exception; a
                // null callback is skipped and the queue still advances.
                workerCompleted?.Invoke(error == null ? (TResult)args.Result : default(TResult), error);
                lock (this.queue)
                {
                    // Removes the finished head, then starts the next waiting worker with its
                    // stored argument.
                    this.queue.Dequeue();
                    if (this.queue.Count > 0)
                    {
                        var next = this.queue.Peek();
                        next.Key.RunWorkerAsync(next.Value);
                    }
                }
            };

            lock (this.queue)
            {
                this.queue.Enqueue(new KeyValuePair<BackgroundWorker, object>(worker, inputArgument));
                // Only an item that arrives at an empty queue starts at once; every later one
                // waits for the completion chain.
                if (this.queue.Count == 1)
                {
                    worker.RunWorkerAsync(inputArgument);
                }
            }
        }
    }
}
