/*
 * Exception carrying the exit code of a failed projector run and, when given, the Error parsed
 * from its output. Overloads without an error pass null, and overloads with an inner exception
 * keep it as InnerException.
 */
namespace Landalia.Projector.Service.Execution
{
    using System;

    using Landalia.Projector.Model;

    public class ProjectorExecutionFailedException : Exception
    {
        public ProjectorExecutionFailedException(string message, int exitCode)
            : this(message, exitCode, null)
        {
        }

        public ProjectorExecutionFailedException(string message, int exitCode, Error error)
            : base(message)
        {
            this.ExitCode = exitCode;
            this.Error = error;
        }

        public ProjectorExecutionFailedException(string message, Exception innerException, int exitCode, Error error)
            : base(message, innerException)
        {
            this.ExitCode = exitCode;
            this.Error = error;
        }

        public ProjectorExecutionFailedException(string message, Exception innerException, int exitCode)
            : this(message, innerException, exitCode, null)
        {
        }

        /// <summary>
        /// Null when thrown through an overload without an error; each throw in ProjectorService
        /// passes GetError's result.
        /// </summary>
        public Error Error { get; }

        public int ExitCode { get; }
    }
}
