/*
 * Exception for a failed solution copy; it carries the caller's message and wraps the underlying
 * cause.
 */
using System;

namespace BelneVel.InspectionCore.VersionIndependent.Contracts.Data.Exceptions
{
    public class CopySolutionException : Exception
    {
        public CopySolutionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
