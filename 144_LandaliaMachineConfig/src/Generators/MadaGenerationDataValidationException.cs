using System;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Exception thrown when semantic validation fails during MADA generation.
    /// </summary>
    public class MadaGenerationDataValidationException : MadaGenerationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MadaGenerationDataValidationException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="error">The semantic data validation error.</param>
        public MadaGenerationDataValidationException(string message, DataValidationError error) : base(message)
        {
            // The structured error is kept so callers can act on the specific validation failure,
            // not just the message text.
            this.Error = error;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MadaGenerationDataValidationException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of this exception.</param>
        /// <param name="error">The semantic data validation error.</param>
        public MadaGenerationDataValidationException(string message, Exception innerException, DataValidationError error) : base(message, innerException)
        {
            // Same as the other constructor; the inner exception goes to the base while Error is
            // stored here.
            this.Error = error;
        }

        /// <summary>
        /// Gets the semantic data validation error.
        /// </summary>
        public DataValidationError Error { get; }
    }
}
