using System;
using System.Runtime.Serialization;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Exception thrown when MADA file generation fails.
    /// </summary>
    [Serializable]
    public class MadaGenerationException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MadaGenerationException"/> class.
        /// </summary>
        public MadaGenerationException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MadaGenerationException"/> class.
        /// </summary>
        /// <param name="message">Message that describes the error.</param>
        public MadaGenerationException(string message) : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MadaGenerationException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of this exception.</param>
        public MadaGenerationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MadaGenerationException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected MadaGenerationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
