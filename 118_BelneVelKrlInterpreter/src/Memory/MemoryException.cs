using System;
using System.Runtime.Serialization;
using BelneVel.KrlInterpreter.Exceptions;

namespace BelneVel.KrlInterpreter.Memory
{
    [Serializable]
    public class MemoryException : InterpreterException
    {
        /// <summary>
        /// A message alone is reported as an unknown interpreter error.
        /// </summary>
        public MemoryException(string message) : this(new InterpreterError(ErrorType.UnknownInterpreterError, message))
        {
        }

        public MemoryException(InterpreterError error)
            : base(error)
        {
        }

        public MemoryException(InterpreterError error, Exception innerException)
            : base(error, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemoryException"/> class with serialized data.
        /// </summary>
        /// <param name="info">
        /// The <see cref="System.Runtime.Serialization.SerializationInfo"/> that holds the serialized object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        /// The <see cref="System.Runtime.Serialization.StreamingContext"/> that contains contextual information about the source or destination.
        /// </param>
        protected MemoryException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
