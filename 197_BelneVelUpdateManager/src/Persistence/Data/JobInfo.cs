namespace BelneVel.UpdateManager.Persistence.Data
{
    using JetBrains.Annotations;
    using Update.Core;

    public class JobInfo
    {
        /// <summary>
        /// JobId is required and cannot change afterwards.
        /// </summary>
        public JobInfo([NotNull] string jobId)
        {
            if (jobId == null)
            {
                throw new System.ArgumentNullException(nameof(jobId));
            }

            JobId = jobId;
        }

        /// <summary>
        /// Gets or sets if this job was deleted on the controller (<value> <c>true</c> </value> if deleted, <value> <c>false</c> </value> otherwise)
        /// </summary>
        public bool Deleted { get; set; }

        public string JobId { get; }

        /// <summary>
        /// Null until a state is assigned.
        /// </summary>
        [CanBeNull]
        public UpdateJobState LastKnowState { get; set; }
    }
}
