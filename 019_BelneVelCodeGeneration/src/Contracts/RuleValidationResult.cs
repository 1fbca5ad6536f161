using System.Collections.Generic;

namespace BelneVel.CodeGeneration.Contracts
{
    /// <summary>
    /// Result of the <see cref="IRule"/> validation.
    /// </summary>
    public class RuleValidationResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RuleValidationResult"/> class. 
        /// </summary>
        public RuleValidationResult()
        {
            // Starts as an empty list so that parameters can be appended without a null check.
            Parameters = new List<object>();
            // A new result counts as an error until IsError is cleared, so a result that is never
            // filled in never passes.
            IsError = true;
        }

        /// <summary>
        /// Gets or sets if the validation result is an error.
        /// </summary>
        public bool IsError { get; set; }

        /// <summary>
        /// Gets or sets the error key.
        /// </summary>
        public string MessageKey { get; set; }

        /// <summary>
        /// Gets or sets the message parameters.
        /// </summary>
        public List<object> Parameters { get; set; }
    }
}
