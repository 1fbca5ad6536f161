namespace BelneVel.CoreUtil.MultiThreading
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// A batch of running tasks that can be awaited or cancelled together. The tasks themselves watch
    /// <see cref="CancellationRequested"/> and <see cref="StopFurtherTasks"/>.
    /// </summary>
    public class BatchedTasks
    {
        private readonly List<Task> tasks = new List<Task>();

        public event EventHandler CancellationRequested;

        /// <summary>
        /// Set by a cancellation that asked for it: no further task of this batch should start.
        /// </summary>
        public bool StopFurtherTasks { get; private set; }

        public void AddTask(Task task)
        {
            lock (this.tasks)
            {
                this.tasks.RemoveAll(t => t.IsCompleted);
                this.tasks.Add(task);
            }
        }

        /// <summary>
        /// Completes when every task added so far has ended (faulted or cancelled ones too).
        /// </summary>
        public Task WaitForCompletionAsync()
        {
            Task[] running;
            lock (this.tasks)
            {
                running = this.tasks.ToArray();
            }

            return Task.WhenAll(running.Select(t => t.ContinueWith(_ => { }, TaskScheduler.Default)));
        }

        public void CancelTasks(bool stopFurtherTasks)
        {
            this.CancelTasksAsync(stopFurtherTasks).Wait();
        }

        public Task CancelTasksAsync(bool stopFurtherTasks)
        {
            this.StopFurtherTasks = stopFurtherTasks;
            this.CancellationRequested?.Invoke(this, EventArgs.Empty);
            return this.WaitForCompletionAsync();
        }
    }
}
