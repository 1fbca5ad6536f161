/*
 * Exception for calls that need the update engine when it is not running; the parameterless
 * constructor takes its message from a resource string.
 */
using System;
using BelneVel.Update.Core.Properties;

namespace BelneVel.Update.Core
{
    public class UpdateEngineNotRunningException : Exception
    {
        public UpdateEngineNotRunningException() : this(Resources.UpdateEngineNotRunningExceptionMessage)
        {    
        }

        public UpdateEngineNotRunningException(string message) : base(message)
        {
        }

        public UpdateEngineNotRunningException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
