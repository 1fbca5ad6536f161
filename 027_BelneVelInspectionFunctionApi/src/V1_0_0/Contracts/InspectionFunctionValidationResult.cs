using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.InspectionFunctionApi.V1_0_0.Contracts
{
    /// <summary>
    ///     Returns the result of the validation. Please keep in mind, this result is valid at the time of check.
    /// </summary>
    public sealed class InspectionFunctionValidationResult
    {
        /// <summary>
        /// Defaults to failed with no messages, so success must be set explicitly.
        /// </summary>
        public InspectionFunctionValidationResult()
            : this(false, new List<string>())
        {
        }

        public InspectionFunctionValidationResult(bool succeeded)
            : this(succeeded, new List<string>())
        {
        }

        public InspectionFunctionValidationResult(bool succeeded, [NotNull] IList<string> messages)
        {
            if (messages == null)
            {
                throw new ArgumentNullException("messages");
            }

            this.Succeeded = succeeded;
            this.Messages = messages;
        }

        public IList<string> Messages { get; private set; }

        /// <summary>
        /// Unlike Messages, this can be changed after construction. The Messages list itself can
        /// still be added to.
        /// </summary>
        public bool Succeeded { get; set; }
    }
}
