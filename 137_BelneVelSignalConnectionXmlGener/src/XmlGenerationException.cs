/*
 * Exception type for failures in XML generation, with the standard constructors for no message, a
 * message, a message with an inner exception, and deserialization.
 */
using BelneVel.CoreUtil.Attributes;
using System;
using System.Runtime.Serialization;

namespace BelneVel.SignalConnection.XmlGeneration
{
    [Serializable]
    public class XmlGenerationException : Exception
    {
        public XmlGenerationException()
        {
        }

        /// <summary>
        /// The attributes mark the message as possibly null or empty.
        /// </summary>
        public XmlGenerationException([CanBeNull]
                                       [CanBeEmpty]
                                       string message)
            : base(message)
        {
        }

        public XmlGenerationException([CanBeNull]
                                       [CanBeEmpty]
                                      string message,
                                       [CanBeNull]
                                      Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor that the runtime uses to rebuild this exception type, which
        /// is marked [Serializable].
        /// </summary>
        protected XmlGenerationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
