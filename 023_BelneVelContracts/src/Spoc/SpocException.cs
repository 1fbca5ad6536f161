namespace BelneVel.Contracts.Spoc
{
    using System;
    using System.Runtime.Serialization;
    using BelneVel.CoreUtil.ExceptionHandling;

    /// <summary>
    /// Represents the command with simple pro cell (spoc) exception.
    /// </summary>
    /// <seealso cref="BelneVel.CoreUtil.ExceptionHandling.LocalizableException" />
    public class SpocException : LocalizableException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpocException"/> class.
        /// </summary>
        /// <remarks>
        /// This constructor initializes the Message property of the new instance to a system-supplied message that describes the error. This message takes into account the current system culture. 
        /// Because no error message is specified in the constructor call, the message string is a system-supplied message that describes the error.
        /// </remarks>
        public SpocException()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpocException"/> class.
        /// </summary>
        /// <param name="error">Localizable message with the error which should be displayed to the end user.</param>
        public SpocException(MessageInfo error)
            : base(error)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpocException"/> class.
        /// </summary>
        /// <param name="error">Localizable message with the error which should be displayed to the end user.</param>
        /// <param name="severityLevel">Severity level of the error.</param>
        /// <param name="logLevel">Logging information level.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if error is null.</exception>
        public SpocException(MessageInfo error, LocalizableException.SeverityLevel severityLevel, LocalizableException.LogLevel logLevel)
            : base(error, severityLevel, logLevel)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpocException"/> class.
        /// </summary>
        /// <param name="error">Localizable message with the error which should be displayed to the end user.</param>
        /// <param name="inner">The exception that is the cause of the current exception. If the innerException parameter is not a null reference, the current exception is raised in a catch block that handles the inner exception.</param>
        /// <exception cref="System.ArgumentNullException">Thrown if error is null.</exception>
        public SpocException(MessageInfo error, Exception inner)
            : base(error, inner)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpocException" /> class.
        /// </summary>
        /// <param name="info">The data.</param>
        /// <param name="context">The context.</param>
        protected SpocException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
