using System;
using System.Runtime.Serialization;

namespace BelneVel.KrlInterpreter.Interrupts
{
	/// <summary>
	/// The exception that is thrown when an interrupt is enabled or disabled without being activated.
	/// </summary>
	[Serializable]
	public class InvalidInterruptOperationException : InterruptException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidInterruptOperationException"/> class.
		/// </summary>
		public InvalidInterruptOperationException(int priority) : base(InterpreterError.InvalidInterruptOperation(priority), priority)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidInterruptOperationException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext" /> that contains contextual information about the source or destination.</param>
        protected InvalidInterruptOperationException(SerializationInfo info, StreamingContext context) : base(info, context)
		{}
	}
}
