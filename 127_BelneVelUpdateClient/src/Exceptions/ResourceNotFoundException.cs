using System;

namespace BelneVel.Update.Client
{
    /// <summary>
    /// The update service answered 404 for a resource other than an update job.
    /// </summary>
    public class ResourceNotFoundException : Exception
    {
        public ResourceNotFoundException(string message) : base(message)
        {
        }

        public ResourceNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
