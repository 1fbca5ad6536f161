/*
 * Exception type for parameter validation failures, providing the standard message,
 * inner-exception and serialization constructors.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace BelneVel.Common.Technology.Commands
{
    public class ParameterValidationException : Exception
    {
        public ParameterValidationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public ParameterValidationException()
        {
        }

        public ParameterValidationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Serialization constructor, used when an instance is rebuilt from SerializationInfo.
        /// </summary>
        protected ParameterValidationException([NotNullAttribute] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
