/*
 * Plain exception for an invalid assertion, carrying only a message and an optional inner
 * exception; unlike the interpreter exceptions it holds no InterpreterError.
 */
using System;
using System.Runtime.Serialization;

namespace BelneVel.KrlInterpreter.Exceptions
{
    [Serializable]
    public class InvalidAssertionException : Exception
    {
        public InvalidAssertionException()
        { }

        public InvalidAssertionException(string message) : base(message)
        { }

        public InvalidAssertionException(string message, Exception innerException) : base(message, innerException)
        { }

        /// <summary>
        /// Rebuilds the exception from serialized data so it can cross serialization boundaries.
        /// </summary>
        protected InvalidAssertionException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
