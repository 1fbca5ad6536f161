/*
 * Event data carrying the job that a pool event concerns.
 */
namespace BelneVel.CoreUtil.JobPool
{
    using System;

    public class JobEventArgs : EventArgs
    {
        public JobEventArgs(Job job)
        {
            this.Job = job;
        }

        public Job Job { get; }
    }
}
