/*
 * Holds validation error messages. A result is valid exactly when its list is empty, and the
 * messages can be joined one per line. ValidResult is a single shared instance with an empty list,
 * built by the static constructor.
 */
using System.Collections.Generic;
using System.Linq;
using BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.TopologyEditor.Common.Infrastructure
{
    public class ValidationResult : IValidationResult
    {
        static ValidationResult()
        {
            ValidResult = new ValidationResult();
        }

        /// <summary>
        /// The sequence is stored as given and enumerated again on each read of IsValid or
        /// ValidationErrorsAsString.
        /// </summary>
        public ValidationResult(IEnumerable<string> validationErrors)
        {
            ValidationErrors = validationErrors;
        }

        public ValidationResult(string validationError)
        {
            ValidationErrors = new List<string> { validationError };
        }

        private ValidationResult()
        {
            ValidationErrors = new List<string>();
        }

        public static IValidationResult ValidResult { get; }

        #region Implementation of IValidationResult
        
        public bool IsValid => !ValidationErrors.Any();

        public IEnumerable<string> ValidationErrors { get; }

        /// <summary>
        /// The errors "a" and "b" join into "a", a newline, then "b".
        /// </summary>
        public string ValidationErrorsAsString => string.Join(System.Environment.NewLine, ValidationErrors);

        #endregion
    }
}
