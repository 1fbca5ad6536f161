namespace BelneVel.InspectionFunctionApi.V1_1_0.Contracts
{
    #region

    using JetBrains.Annotations;
    using System;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    ///     Return value object of an inspection function.
    /// </summary>
    public sealed class InspectionFunctionValidationResult
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionValidationResult" /> class.
        /// </summary>
        public InspectionFunctionValidationResult()
            : this(false, new List<string>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionValidationResult" /> class.
        /// </summary>
        /// <param name="succeeded">if set to <c>true</c> [succeeded].</param>
        public InspectionFunctionValidationResult(bool succeeded)
            : this(succeeded, new List<string>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionValidationResult" /> class.
        /// </summary>
        /// <param name="succeeded">if set to <c>true</c> [succeeded].</param>
        /// <param name="messages">The messages.</param>
        /// <exception cref="System.ArgumentNullException">messages</exception>
        public InspectionFunctionValidationResult(bool succeeded, [NotNull] IList<string> messages)
        {
            if (messages == null)
            {
                throw new ArgumentNullException(nameof(messages));
            }

            // Succeeded stays publicly settable, so it can drift from the messages. The list is
            // stored, not copied.
            this.Succeeded = succeeded;
            this.Messages = messages;
        }

        #endregion

        /// <summary>
        ///     Gets a list of messages, e.g. errors
        /// </summary>
        public IList<string> Messages { get; private set; }

        /// <summary>
        ///     The validation succeeded, which means that all requirements have been fulfilled.
        /// </summary>
        public bool Succeeded { get; set; }
    }
}
