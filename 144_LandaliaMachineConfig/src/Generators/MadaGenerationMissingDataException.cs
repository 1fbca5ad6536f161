using System;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Exception thrown when required data is not present during MADA generation.
    /// </summary>
    public class MadaGenerationMissingDataException : MadaGenerationException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MadaGenerationMissingDataException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public MadaGenerationMissingDataException(string message) : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="MadaGenerationMissingDataException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of this exception.</param>
        public MadaGenerationMissingDataException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
