using System;
using System.Runtime.Serialization;
using BelneVel.KrlInterpreter.Exceptions;

namespace BelneVel.KrlInterpreter.Interrupts
{
	/// <summary>
	/// Base for interrupt errors; carries the priority of the interrupt involved.
	/// </summary>
	[Serializable]
	public class InterruptException : InterpreterException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InterruptException"/> class.
		/// </summary>
		public InterruptException(int priority)
		{
			this.Priority = priority;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InterruptException"/> class with a
		/// specified error number and priority.
		/// </summary>
		/// <param name="error">The interpreter error.</param>
		/// <param name="priority">The causing interrupt priority.</param>
		/// <exception cref="ArgumentNullException">error is <c>null</c>.</exception>
		public InterruptException(InterpreterError error, int priority) : base(error)
		{
			// The base constructor throws ArgumentNullException for a null error before this line
			// runs.
			this.Priority = priority;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InterruptException"/> class with a
		/// specified error number and priority and a reference to the inner exception that is the
		/// cause of this exception.
		/// </summary>
		/// <param name="error">The interpreter error.</param>
		/// <param name="innerException">The exception that is the cause of the current exception,
		/// or a null reference if no inner exception is specified.</param>
		/// <param name="priority">The causing interrupt priority.</param>
		/// <exception cref="ArgumentNullException">error is <c>null</c>.</exception>
		public InterruptException(InterpreterError error, Exception innerException, int priority) : base(error, innerException)
		{
			this.Priority = priority;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InterruptException"/> class with serialized data.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext" /> that contains contextual information about the source or destination.</param>
		protected InterruptException(SerializationInfo info, StreamingContext context) : base(info, context)
        {}

        /// <summary>
        /// Gets the priority from which the exception was thrown.
        /// </summary>
        public int Priority { get; }
	}
}
