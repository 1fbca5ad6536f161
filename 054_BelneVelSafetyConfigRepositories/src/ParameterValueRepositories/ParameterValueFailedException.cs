/*
 * Thrown by the binary parameter readers and writers on an unknown type or a non-zero start tag.
 * Both constructors only pass their arguments on to Exception.
 */
using System;

namespace BelneVel.SafetyConfig.Repositories.ParameterValueRepositories
{
    [Serializable()]
    public class ParameterValueFailedException : Exception
    {
        public ParameterValueFailedException(string message) : base(message)
        {
        }

        public ParameterValueFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
