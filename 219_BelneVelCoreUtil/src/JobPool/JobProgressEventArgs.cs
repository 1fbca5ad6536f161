/*
 * Event data for a job together with the progress message parsed from its standard output.
 */
namespace BelneVel.CoreUtil.JobPool
{
    public class JobProgressEventArgs : JobEventArgs
    {
        public JobProgressEventArgs(Job job, ProgressMessage progress)
            : base(job)
        {
            this.Progress = progress;
        }

        public ProgressMessage Progress { get; }
    }
}
