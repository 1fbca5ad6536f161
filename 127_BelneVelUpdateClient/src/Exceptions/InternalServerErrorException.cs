using System;

namespace BelneVel.Update.Client
{
    /// <summary>
    /// The update service answered with a server error (5xx).
    /// </summary>
    public class InternalServerErrorException : Exception
    {
        public InternalServerErrorException(string message) : base(message)
        {
        }

        public InternalServerErrorException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
