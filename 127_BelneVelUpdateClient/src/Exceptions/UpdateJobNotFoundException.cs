using System;

namespace BelneVel.Update.Client
{
    /// <summary>
    /// The update service answered 404 for an update job (or there is no active job).
    /// </summary>
    public class UpdateJobNotFoundException : Exception
    {
        public UpdateJobNotFoundException(string message) : base(message)
        {
        }

        public UpdateJobNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
