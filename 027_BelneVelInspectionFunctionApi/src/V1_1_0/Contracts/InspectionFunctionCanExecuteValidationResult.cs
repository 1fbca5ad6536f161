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
    public sealed class InspectionFunctionCanExecuteValidationResult
    {
        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionCanExecuteValidationResult" /> class.
        /// </summary>
        public InspectionFunctionCanExecuteValidationResult()
            : this(false, new List<string>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionCanExecuteValidationResult"/> class.
        /// </summary>
        /// <param name="canExecute">if set to <c>true</c> [can execute].</param>
        public InspectionFunctionCanExecuteValidationResult(bool canExecute)
            : this(canExecute, new List<string>())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectionFunctionCanExecuteValidationResult"/> class.
        /// </summary>
        /// <param name="canExecute">if set to <c>true</c> [can execute].</param>
        /// <param name="messages">The messages.</param>
        /// <exception cref="System.ArgumentNullException">messages</exception>
        public InspectionFunctionCanExecuteValidationResult(bool canExecute, [NotNull] IList<string> messages)
        {
            // The messages list is stored, not copied. CanExecute stays settable after
            // construction, while Messages cannot be replaced.
            if (messages == null)
            {
                throw new ArgumentNullException(nameof(messages));
            }
            this.CanExecute = canExecute;
            this.Messages = messages;
        }

        #endregion

        /// <summary>
        /// Gets a list of messages, e.g. errors
        /// </summary>
        public IList<string> Messages { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can execute.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </value>
        public bool CanExecute { get; set; }
    }
}
