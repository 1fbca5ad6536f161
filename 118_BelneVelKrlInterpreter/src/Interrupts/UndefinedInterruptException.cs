using System;
using System.Runtime.Serialization;

namespace BelneVel.KrlInterpreter.Interrupts
{
    /// <summary>
    /// The exception that is thrown when an undefined interrupt should be executed.
    /// </summary>
    [Serializable]
    public class UndefinedInterruptException : InterruptException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UndefinedInterruptException"/> class.
		/// </summary>
		public UndefinedInterruptException(int priority) : base(InterpreterError.UndefinedInterrupt(priority), priority)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="UndefinedInterruptException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext" /> that contains contextual information about the source or destination.</param>
        protected UndefinedInterruptException(SerializationInfo info, StreamingContext context) : base(info, context)
		{}
	}
}
