/*
 * Holds one run of a job request with its process; the pool fills in start and exit times and the
 * exit code, which is -1 when the process could not start.
 */
namespace BelneVel.CoreUtil.JobPool
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// One run of a <see cref="JobRequest"/>.
    /// </summary>
    public class Job
    {
        internal Job(JobRequest request, Process process)
        {
            this.Request = request;
            this.Process = process;
        }

        public JobRequest Request { get; }

        public DateTime StartTime { get; internal set; }

        public DateTime ExitTime { get; internal set; }

        public int ExitCode { get; internal set; }

        internal Process Process { get; }
    }
}
