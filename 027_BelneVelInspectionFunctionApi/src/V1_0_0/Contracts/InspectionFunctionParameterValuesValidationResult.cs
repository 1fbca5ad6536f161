/*
 * Reports whether a set of parameter values passed validation, with messages explaining the
 * outcome.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.InspectionFunctionApi.V1_0_0.Contracts
{
    public sealed class InspectionFunctionParameterValuesValidationResult
    {
        /// <summary>
        /// The constructors are internal, so only code in this assembly creates these results.
        /// </summary>
        internal InspectionFunctionParameterValuesValidationResult(bool succeeded)
            : this(succeeded, new List<string>())
        {
        }

        internal InspectionFunctionParameterValuesValidationResult(
            bool succeeded,
            [NotNull] IList<string> messages)
        {
            if (messages == null)
            {
                throw new ArgumentNullException(nameof(messages));
            }

            this.Succeeded = succeeded;
            // The list is stored as passed, not copied, so the caller and the result share it.
            this.Messages = messages;
        }

        public IList<string> Messages { get; private set; }

        public bool Succeeded { get; private set; }
    }
}
