/*
 * Event data for a job whose executing flag changed, carrying the job id and the new flag.
 */
namespace BelneVel.Update.Client.Notifications
{
    public class JobExecutingEventArgs : JobEventArgs
    {
        public JobExecutingEventArgs(string jobId, bool isExecuting) : base(jobId)
        {
            IsExecuting = isExecuting;
        }

        public bool IsExecuting { get; }
    }
}
