/*
 * Declares a serializable exception that adds no state of its own; each constructor passes its
 * arguments straight to the matching Exception constructor.
 */
using System;
using System.Runtime.Serialization;

namespace LanviTix.ProgrammingCore.Programs
{
    [Serializable]
    public class ConflictException : Exception
    {
        public ConflictException()
        {
        }

        public ConflictException(string message) : base(message)
        {
        }

        public ConflictException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Deserialization constructor; it restores only the base Exception state, since this type
        /// adds no fields.
        /// </summary>
        protected ConflictException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
