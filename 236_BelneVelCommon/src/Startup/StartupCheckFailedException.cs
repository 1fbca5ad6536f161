/*
 * Exception for a failed startup check, carrying a message and optionally the exception that
 * caused it.
 */
using System;

namespace BelneVel.Common.Startup
{
    [Serializable]
    public class StartupCheckFailedException : Exception
    {
        public StartupCheckFailedException(string message)
            : base(message)
        {
        }

        public StartupCheckFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
