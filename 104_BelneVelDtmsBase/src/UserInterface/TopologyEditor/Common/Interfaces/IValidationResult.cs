using System.Collections.Generic;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces
{
    /// <summary>
    /// A name validation result, which contains a few additional information.
    /// </summary>
    public interface IValidationResult
    {
        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Gets the validation errors.
        /// </summary>
        /// <value>
        /// The validation errors.
        /// </value>
        IEnumerable<string> ValidationErrors { get; }

        /// <summary>
        /// Returns a string that contains all the validation errors.
        /// </summary>
        string ValidationErrorsAsString { get; }
    }
}
