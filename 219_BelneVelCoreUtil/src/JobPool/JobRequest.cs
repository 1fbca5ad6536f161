namespace BelneVel.CoreUtil.JobPool
{
    using System;

    /// <summary>
    /// A process to run in a <see cref="JobPool"/>.
    /// </summary>
    public class JobRequest
    {
        public string JobId { get; set; }

        public string ProcessPath { get; set; }

        public string Arguments { get; set; }

        /// <summary>
        /// How often this job has been tried again.
        /// </summary>
        public int Retries { get; private set; }

        /// <summary>
        /// The pool starts the job no earlier than this time.
        /// </summary>
        public DateTime NotBefore { get; private set; }

        /// <summary>
        /// A request for the next try, started after <paramref name="delay"/>; null once
        /// <paramref name="retryCount"/> retries have been made.
        /// </summary>
        public JobRequest GetRetry(TimeSpan delay, int retryCount)
        {
            if (this.Retries >= retryCount)
            {
                return null;
            }

            return new JobRequest
            {
                JobId = this.JobId,
                ProcessPath = this.ProcessPath,
                Arguments = this.Arguments,
                Retries = this.Retries + 1,
                NotBefore = DateTime.Now + delay
            };
        }
    }
}
