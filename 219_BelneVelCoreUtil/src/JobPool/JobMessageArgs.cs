namespace BelneVel.CoreUtil.JobPool
{
    using System.Diagnostics;

    /// <summary>
    /// A line a job wrote: standard output as information, standard error as error.
    /// </summary>
    public class JobMessageArgs : JobEventArgs
    {
        public JobMessageArgs(Job job, string message, TraceEventType eventType)
            : base(job)
        {
            this.Message = message;
            this.EventType = eventType;
        }

        public string Message { get; }

        public TraceEventType EventType { get; }
    }
}
