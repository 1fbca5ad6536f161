using System;
using System.Runtime.Serialization;

namespace Landalia.MachineConfig.Catalogs.Machines.ModelProcessing
{
    /// <summary>
    /// Occurs when model processing raised some errors.
    /// </summary>
    [Serializable]
    public class ModelProcessorException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModelProcessorException"/> class.
        /// </summary>
        public ModelProcessorException()
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ModelProcessorException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public ModelProcessorException(string message)
            : base(message)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ModelProcessorException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The inner exception.</param>
        public ModelProcessorException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelProcessorException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext" /> that contains contextual information about the source or destination.</param>
        protected ModelProcessorException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
