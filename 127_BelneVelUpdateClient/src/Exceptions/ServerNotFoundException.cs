using System;

namespace BelneVel.Update.Client
{
    /// <summary>
    /// The update service could not be reached (no response, refused connection or timeout).
    /// </summary>
    public class ServerNotFoundException : Exception
    {
        public ServerNotFoundException(string message) : base(message)
        {
        }

        public ServerNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
