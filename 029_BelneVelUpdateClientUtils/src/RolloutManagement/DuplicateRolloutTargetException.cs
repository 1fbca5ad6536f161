namespace BelneVel.Update.ClientUtils.RolloutManagement
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using JetBrains.Annotations;

    /// <summary>
    /// Sepcifies an exception that occurs when a rollout target is added to a rollout controller while another
    /// target with the same identifier is already known to the rollout controller.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DuplicateRolloutTargetException : RolloutException
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateRolloutTargetException" /> class.
        /// </summary>
        public DuplicateRolloutTargetException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateRolloutTargetException" /> class with the
        /// specified exception message.
        /// </summary>
        /// <param name="message">
        /// The exception message.
        /// </param>
        public DuplicateRolloutTargetException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateRolloutTargetException" /> class with the
        /// specified exception message and inner exception.
        /// </summary>
        /// <param name="message">
        /// The exception message.
        /// </param>
        /// <param name="innerException">
        /// The inner exception.
        /// </param>
        public DuplicateRolloutTargetException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DuplicateRolloutTargetException" /> class with the
        /// specified serialization information and streaming context information.
        /// </summary>
        /// <param name="info">
        /// The serialization information.
        /// </param>
        /// <param name="context">
        /// The streaming context.
        /// </param>
        protected DuplicateRolloutTargetException([NotNull] SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion
    }
}
