/*
 * Exception for failures while obtaining parameter information, carrying a message and optionally
 * the exception that caused it.
 */
using System;

namespace BelneVel.SafetyConfig.Repositories.ParameterInfoRepositories
{
    [Serializable]
    public class ParameterInfoFailedException : Exception
    {
        public ParameterInfoFailedException(string message) : base(message)
        {
        }

        public ParameterInfoFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
