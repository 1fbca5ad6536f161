/*
 * Queues job requests and runs each one as a child process, with at most maxJobs running at once.
 * Add, the timer callback and each finished job all call StartWaitingJobs. Under the sync lock it
 * moves due requests from waiting to running and re-arms the timer for a request not yet due, then
 * starts the processes outside the lock. An exit, a failed start and Dispose all end with the job
 * leaving the running list, which WaitAll watches through Monitor pulses. With output redirected,
 * lines become JobMessage events, and stdout lines holding a serialized ProgressMessage become
 * JobProgress events.
 */
namespace BelneVel.CoreUtil.JobPool
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Threading;

    using BelneVel.CoreUtil.IO;

    /// <summary>
    /// Runs job processes, at most a given number at the same time, in the order they were added
    /// (a retry waits for its start time). Events are raised on worker threads.
    /// </summary>
    public class JobPool : IDisposable
    {
        /// <summary>
        /// At least one, even for zero or negative input.
        /// </summary>
        private readonly int maxJobs;

        private readonly bool redirectOutput;

        private readonly object sync = new object();

        /// <summary>
        /// Requests in the order added; one leaves only when it is due and a slot is free.
        /// </summary>
        private readonly List<JobRequest> waiting = new List<JobRequest>();

        private readonly List<Job> running = new List<Job>();

        /// <summary>
        /// One-shot: created unarmed and re-armed by StartWaitingJobs for the earliest waiting
        /// request.
        /// </summary>
        private readonly Timer startTimer;

        private bool disposed;

        /// <param name="maxJobs">How many jobs run at the same time.</param>
        /// <param name="redirectOutput">Whether the jobs' output is read and reported as messages and progress.</param>
        public JobPool(int maxJobs, bool redirectOutput)
        {
            this.maxJobs = Math.Max(1, maxJobs);
            this.redirectOutput = redirectOutput;
            this.startTimer = new Timer(_ => this.StartWaitingJobs());
        }

        public event EventHandler<JobEventArgs> JobStarted;

        public event EventHandler<JobEventArgs> JobExited;

        /// <summary>
        /// A job still running when the pool is disposed was stopped.
        /// </summary>
        public event EventHandler<JobEventArgs> JobTimeout;

        public event EventHandler<JobMessageArgs> JobMessage;

        public event EventHandler<JobProgressEventArgs> JobProgress;

        public void Add(JobRequest request)
        {
            lock (this.sync)
            {
                this.waiting.Add(request);
            }

            // Called after the lock is released; starting processes and raising events happen
            // outside it.
            this.StartWaitingJobs();
        }

        /// <summary>
        /// Waits until every job added (retries included) has exited; false on timeout.
        /// </summary>
        public bool WaitAll(TimeSpan timeout)
        {
            var end = DateTime.Now + timeout;
            lock (this.sync)
            {
                while (this.waiting.Count > 0 || this.running.Count > 0)
                {
                    var rest = end - DateTime.Now;
                    if (rest <= TimeSpan.Zero)
                    {
                        return false;
                    }

                    // Monitor.Wait releases the lock while waiting and wakes on a pulse from
                    // Finish or Dispose, or after at most a second; a 2.5 s timeout is waited out
                    // as 1, 1 and 0.5 s.
                    Monitor.Wait(this.sync, rest < TimeSpan.FromSeconds(1) ? rest : TimeSpan.FromSeconds(1));
                }

                return true;
            }
        }

        public bool WaitForExit(int milliseconds)
        {
            return this.WaitAll(TimeSpan.FromMilliseconds(milliseconds));
        }

        /// <summary>
        /// Drops the jobs not started and stops the running ones (raising <see cref="JobTimeout"/>).
        /// </summary>
        public void Dispose()
        {
            List<Job> stopped;
            lock (this.sync)
            {
                if (this.disposed)
                {
                    return;
                }

                this.disposed = true;
                this.waiting.Clear();
                // Clearing running makes Finish ignore these jobs when their processes exit, so
                // they raise JobTimeout here instead of JobExited.
                stopped = this.running.ToList();
                this.running.Clear();
                Monitor.PulseAll(this.sync);
            }

            this.startTimer.Dispose();
            foreach (var job in stopped)
            {
                try
                {
                    // Kill throws InvalidOperationException when the process has already exited;
                    // the job is still reported.
                    job.Process.Kill();
                }
                catch (InvalidOperationException)
                {
                }

                job.ExitTime = DateTime.Now;
                this.JobTimeout?.Invoke(this, new JobEventArgs(job));
            }
        }

        private void StartWaitingJobs()
        {
            var started = new List<Job>();
            lock (this.sync)
            {
                while (!this.disposed && this.running.Count < this.maxJobs)
                {
                    // The first due request in add order; a later request may start before an
                    // earlier one that is not yet due.
                    var request = this.waiting.FirstOrDefault(r => r.NotBefore <= DateTime.Now);
                    if (request == null)
                    {
                        break;
                    }

                    this.waiting.Remove(request);
                    var job = this.CreateJob(request);
                    this.running.Add(job);
                    started.Add(job);
                }

                if (!this.disposed && this.waiting.Count > 0)
                {
                    var due = this.waiting.Min(r => r.NotBefore) - DateTime.Now;
                    // When the earliest request is already due but every slot is busy, due is not
                    // positive and the timer retries after 100 ms.
                    this.startTimer.Change(due > TimeSpan.Zero ? due : TimeSpan.FromMilliseconds(100), Timeout.InfiniteTimeSpan);
                }
            }

            // Processes start and JobStarted is raised outside the lock.
            foreach (var job in started)
            {
                this.Start(job);
            }
        }

        private Job CreateJob(JobRequest request)
        {
            // EnableRaisingEvents is needed for Exited to fire; the window is suppressed only when
            // output is redirected.
            var process = new Process
            {
                StartInfo = new ProcessStartInfo(request.ProcessPath, request.Arguments)
                {
                    UseShellExecute = false,
                    CreateNoWindow = this.redirectOutput,
                    RedirectStandardOutput = this.redirectOutput,
                    RedirectStandardError = this.redirectOutput
                },
                EnableRaisingEvents = true
            };
            var job = new Job(request, process);
            process.Exited += (s, e) => this.OnExited(job);
            if (this.redirectOutput)
            {
                process.OutputDataReceived += (s, e) => this.OnOutput(job, e.Data, TraceEventType.Information);
                process.ErrorDataReceived += (s, e) => this.OnOutput(job, e.Data, TraceEventType.Error);
            }

            return job;
        }

        private void Start(Job job)
        {
            job.StartTime = DateTime.Now;
            try
            {
                job.Process.Start();
            }
            catch (Exception exception) when (exception is System.ComponentModel.Win32Exception || exception is InvalidOperationException)
            {
                // A process that fails to start is reported as an error message and finished with
                // exit code -1, raising JobExited but never JobStarted.
                this.OnOutput(job, exception.Message, TraceEventType.Error);
                job.ExitCode = -1;
                this.Finish(job);
                return;
            }

            this.JobStarted?.Invoke(this, new JobEventArgs(job));
            if (this.redirectOutput)
            {
                // Asynchronous reading may begin only after Start.
                job.Process.BeginOutputReadLine();
                job.Process.BeginErrorReadLine();
            }
        }

        private void OnOutput(Job job, string line, TraceEventType eventType)
        {
            // Blank lines and the null that marks the end of a stream are dropped.
            if (string.IsNullOrWhiteSpace(line))
            {
                return;
            }

            // Only standard output is checked; a line beginning with "<ProgressMessage" is
            // deserialized with DataContractSerializerHelper.
            if (eventType == TraceEventType.Information && line.TrimStart().StartsWith("<" + nameof(ProgressMessage), StringComparison.Ordinal))
            {
                this.JobProgress?.Invoke(this, new JobProgressEventArgs(job, DataContractSerializerHelper.DeserializeFromString<ProgressMessage>(line)));
                return;
            }

            this.JobMessage?.Invoke(this, new JobMessageArgs(job, line, eventType));
        }

        private void OnExited(Job job)
        {
            // Waiting once more lets the redirected output be read to its end.
            job.Process.WaitForExit();
            job.ExitCode = job.Process.ExitCode;
            this.Finish(job);
        }

        private void Finish(Job job)
        {
            lock (this.sync)
            {
                // A job that Dispose has already removed raises no JobExited.
                if (!this.running.Contains(job))
                {
                    return;
                }
            }

            job.ExitTime = DateTime.Now;
            // The job stays in running while JobExited handlers run, so WaitAll cannot return
            // before them, and a retry added by a handler is already waiting when the job is
            // removed.
            this.JobExited?.Invoke(this, new JobEventArgs(job));
            lock (this.sync)
            {
                this.running.Remove(job);
                Monitor.PulseAll(this.sync);
            }

            // Fills the freed slot.
            this.StartWaitingJobs();
        }
    }
}
