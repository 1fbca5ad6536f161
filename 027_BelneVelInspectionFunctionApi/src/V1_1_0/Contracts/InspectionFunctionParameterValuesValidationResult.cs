namespace BelneVel.InspectionFunctionApi.V1_1_0.Contracts
{
    using JetBrains.Annotations;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Result object returned by instances of the InspectionFunctionParameterValuesValidationService class.
    /// </summary>
    public sealed class InspectionFunctionParameterValuesValidationResult
    {
        /// <summary>
        /// Internal, so only this assembly can produce results; it starts with an empty, writable
        /// message list.
        /// </summary>
        internal InspectionFunctionParameterValuesValidationResult(bool succeeded)
            : this(succeeded, new List<string>())
        {
        }

        internal InspectionFunctionParameterValuesValidationResult(bool succeeded, [NotNull] IList<string> messages)
        {
            if (messages == null)
            {
                throw new ArgumentNullException(nameof(messages));
            }

            this.Succeeded = succeeded;
            // The list is stored, not copied; the caller's later changes show in Messages.
            this.Messages = messages;
        }

        /// <summary>
        /// Gets a list of validation messages.
        /// </summary>
        public IList<string> Messages { get; private set; }

        /// <summary>
        /// Gets a value indicating whether validation succeeded.
        /// </summary>
        /// <remarks>
        /// Returns because messages does provide only a description for requirements that are not fulfilled.
        /// </remarks>
        public bool Succeeded { get; private set; }
    }
}
