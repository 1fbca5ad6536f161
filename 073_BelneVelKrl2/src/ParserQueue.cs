/*
 * Runs jobs one at a time, in the order they were added, each on its own BackgroundWorker.
 * RunAsync wraps the work in a worker and queues it, and it starts the job at once only if nothing
 * else is queued. When a worker finishes, its completion handler reports the result, removes its
 * own job and starts the next one. When the queue empties, IsActive becomes false. The queue and
 * IsActive change only under one shared lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BelneVel.Krl2
{
    public class ParserQueue
    {
        public delegate void WorkerCompletedDelegate<in TK>(TK result, Exception error);

        private readonly Queue<object> queue = new Queue<object>();
        private readonly object queueLock = new object();

        public event EventHandler IsActiveChanged;

        public bool IsActive
        {
            get { return this.isActive; }
            private set
            {
                // Returns early when the value is unchanged, so IsActiveChanged fires only on a
                // real change between active and idle.
                if (value == this.isActive)
                {
                    return;
                }
                this.isActive = value;
                IsActiveChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void RunAsync<T>(Func<T, T> doWork, T inputArgument, WorkerCompletedDelegate<T> workerCompleted)
        {
            BackgroundWorker worker = this.GetBackgroundWorker(doWork, workerCompleted);

            lock (this.queueLock)
            {
                this.queue.Enqueue(new ParserJob(worker, inputArgument));
                // A count of one means the queue was empty, so no job is running and this one must
                // start here; otherwise the running job's completion handler starts it later.
                if (this.queue.Count == 1)
                {
                    this.IsActive = true;
                    ((ParserJob)this.queue.Peek()).RunWorkerAsync();
                }
            }
        }

        public void RunAsync<T>(Func<T, T> doWork, T inputArgument)
        {
            this.RunAsync(doWork, inputArgument, null);
        }

        private bool isActive;

        private BackgroundWorker GetBackgroundWorker<T>(Func<T, T> doWork, WorkerCompletedDelegate<T> workerCompleted)
        {
            var worker = new BackgroundWorker { WorkerReportsProgress = false, WorkerSupportsCancellation = false };
            // Each worker has its own error variable, shared by both handlers: DoWork sets it and
            // the completion handler passes it to the callback.
            Exception error = null;
            worker.DoWork += (sender, args) =>
            {
                if (doWork != null)
                {
                    try { args.Result = doWork((T)args.Argument); }
                    catch (Exception ex)
                    {
                        // The exception is caught here, so it never reaches the completion
                        // arguments; the callback receives the unchanged input as its result, with
                        // the exception in error.
                        args.Result = args.Argument;
                        error = ex;
                    }
                }
            };

            worker.RunWorkerCompleted += (sender, args) =>
                                         {
                                             workerCompleted?.Invoke((T)args.Result, error);

                                             lock (this.queueLock)
                                             {
                                                 // The finished job is still at the head, because
                                                 // only the head job is ever started.
                                                 this.queue.Dequeue();
                                                 if (this.queue.Count > 0)
                                                 {
                                                     ((ParserJob)this.queue.Peek()).RunWorkerAsync();
                                                 }
                                                 else
                                                 {
                                                     this.IsActive = false;
                                                 }
                                             }
                                         };

            return worker;
        }
    }
}
