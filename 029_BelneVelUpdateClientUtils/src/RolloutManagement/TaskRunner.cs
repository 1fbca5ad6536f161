/*
 * Runs one delegate as several thread-pool tasks, either all at once or through
 * CreateAndStartSynchronizedTasks, which caps how many run together. A one-slot gate lets only one
 * call dispatch a batch at a time, while a counting semaphore sized by the constructor holds one
 * slot per running task. Each task's continuation gives its slot back, and a lock shared by that
 * release and Dispose keeps the two from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    internal class TaskRunner : IDisposable
    {
        private readonly int parallelTaskCount;
        private readonly SemaphoreSlim executionSemaphore = new SemaphoreSlim(1, 1);
        private readonly object executionSemaphoreLock = new object();
        private readonly object parallelTaskSemaphoreLock = new object();
        private readonly SemaphoreSlim parallelTaskSemaphore;
        private bool disposed;

        public TaskRunner(int parallelTaskCount)
        {
            this.parallelTaskCount = parallelTaskCount;
            this.parallelTaskSemaphore = new SemaphoreSlim(parallelTaskCount, parallelTaskCount);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Executes tasks construct by delegates in parallel.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="taskCount">The task count.</param>
        public static Task[] CreateAndStartTasks(Action target, int taskCount)
        {
            var tasks = new List<Task>();

            for (var i = 0; i < taskCount; i++)
            {
                // No slot limit or cancellation applies here, so all taskCount tasks start at
                // once.
                tasks.Add(Task.Run(target));
            }

            return tasks.ToArray();
        }

        /// <summary>
        /// Executes tasks construct by delegates in parallel asynchronized.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="taskCount">The task count.</param>
        public async Task<Task[]> CreateAndStartSynchronizedTasks(Action target, int taskCount, CancellationToken cancellationToken)
        {
            var tasks = new List<Task>();
            var executionSemaphoreAcquired = false;
            try
            {
                // Serializes batches, so a second caller waits here until the first has dispatched
                // every task.
                await this.executionSemaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
                executionSemaphoreAcquired = true;
                for (var i = 0; i < taskCount; i++)
                {
                    // With parallelTaskCount 2 and taskCount 5, the third task starts only when
                    // one of the first two ends, so this call returns only after three tasks have
                    // finished.
                    await this.parallelTaskSemaphore.WaitAsync(cancellationToken).ConfigureAwait(false);
                    // The array holds the continuations, so each returned task completes only
                    // after its slot is given back, even if the task faulted or was cancelled.
                    tasks.Add(Task.Run(target, cancellationToken).ContinueWith(ReleaseParallelTaskSlot));
                }
            }
            catch (OperationCanceledException)
            {
                // gracefully ignore operation cancel
            }
            finally
            {
                lock (this.executionSemaphoreLock)
                {
                    // The batch gate is released only if this call entered it. If the wait was
                    // cancelled before it was entered, another caller may hold it.
                    if (executionSemaphoreAcquired)
                    {
                        this.executionSemaphore.Release();
                    }
                }
            }

            // After a cancellation, only the tasks started so far are returned, which can be fewer
            // than taskCount.
            return tasks.ToArray();
        }

        protected virtual void Dispose(bool disposing)
        {
            lock (this.parallelTaskSemaphoreLock)
            {
                if (this.disposed)
                {
                    return;
                }

                if (disposing)
                {
                    this.executionSemaphore?.Dispose();
                    this.parallelTaskSemaphore?.Dispose();
                }

                this.disposed = true;
            }
        }

        private void ReleaseParallelTaskSlot(Task t)
        {
            lock (this.parallelTaskSemaphoreLock)
            {
                // After Dispose the semaphore has been disposed, so the slot is not returned.
                if (this.disposed)
                {
                    return;
                }

                // Keeps Release from pushing the count past its maximum, which would throw.
                if (this.parallelTaskSemaphore.CurrentCount < this.parallelTaskCount)
                {
                    this.parallelTaskSemaphore?.Release();
                }
            }
        }
    }
}
