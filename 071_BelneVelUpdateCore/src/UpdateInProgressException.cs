/*
 * Exception signalling that an update is already in progress; without arguments, its message comes
 * from a resource string.
 */
using System;
using BelneVel.Update.Core.Properties;

namespace BelneVel.Update.Core
{
    public class UpdateInProgressException : Exception
    {
        public UpdateInProgressException() : this(Resources.UpdateInProgressExceptionMessage)
        {
        }

        public UpdateInProgressException(string message) : base(message)
        {
        }

        public UpdateInProgressException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
