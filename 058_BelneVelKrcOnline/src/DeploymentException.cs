/*
 * Exception type for deployment failures, built on LocalizableException so that it carries a
 * MessageInfo. The protected constructor restores an instance during serialization.
 */
using System;
using System.Runtime.Serialization;

using BelneVel.CoreUtil.ExceptionHandling;

namespace BelneVel.KrcOnline
{
    [Serializable]
    public class DeploymentException : LocalizableException
    {
        public DeploymentException()
        {
        }

        /// <summary>
        /// A message given alone defaults to Error severity and Debug log level.
        /// </summary>
        public DeploymentException(MessageInfo error)
            : this(error, SeverityLevel.Error, LogLevel.Debug)
        {
        }

        public DeploymentException(MessageInfo error, SeverityLevel severityLevel, LogLevel logLevel)
            : base(error, severityLevel, logLevel)
        {
        }

        public DeploymentException(MessageInfo error, Exception inner)
            : base(error, inner)
        {
        }

        protected DeploymentException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
