using System;
using BelneVel.KrlInterpreter.Exceptions;

namespace BelneVel.KrlInterpreter.Processing
{
    /// <summary>
    /// The exception that is thrown when an invalid invocation detected.
    /// </summary>
    public class InvalidInvocationException : InterpreterException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidInvocationException"/> class.
        /// </summary>
        /// <param name="error">The error.</param>
        public InvalidInvocationException(InterpreterError error) : base(error)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidInvocationException"/> class.
        /// </summary>
        /// <param name="error">The message that describes the error.</param>
        /// <param name="innerException">The inner exception.</param>
        public InvalidInvocationException(InterpreterError error, Exception innerException) : base(error, innerException)
        {
        }
    }
}
