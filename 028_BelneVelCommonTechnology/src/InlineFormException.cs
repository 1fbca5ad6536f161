namespace BelneVel.Common.Technology
{
    using System;
    using System.Runtime.Serialization;

    using JetBrains.Annotations;

    /// <summary>
    /// Occurs for general Exceptions in the InlineFormEngine.
    /// </summary>
    public class InlineFormException : Exception
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormException"/> class.
        /// </summary>
        public InlineFormException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public InlineFormException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public InlineFormException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineFormException"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected InlineFormException(
            [NotNull] SerializationInfo info,
            StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
