using System;
using System.Runtime.Serialization;

namespace BelneVel.KrlInterpreter.Exceptions
{
	/// <summary>
	/// The exception that is thrown by the <see cref="KrlInterpreter"/>.
	/// </summary>
	[Serializable]
	public class InterpreterException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="InterpreterException"/> class with an
		/// unknown error.
		/// </summary>
		public InterpreterException() : this(InterpreterError.Unknown)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InterpreterException"/> class with a
		/// specified error number.
		/// </summary>
		/// <param name="error">The interpreter error number.</param>
		/// <exception cref="ArgumentNullException">error is <c>null</c>.</exception>
		public InterpreterException(InterpreterError error) : base(error?.Message)
		{
			// error?.Message passes null to the base when error is null, so this throw decides the
			// outcome; Message is read before the check.
			this.Error = error ?? throw new ArgumentNullException(nameof(error));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InterpreterException"/> class with a
		/// specified error number and a reference to the inner exception that is the cause of this
		/// exception.
		/// </summary>
		/// <param name="error">The interpreter error number.</param>
		/// <param name="innerException">The exception that is the cause of the current exception,
		/// or a null reference if no inner exception is specified.</param>
		/// <exception cref="ArgumentNullException">error is <c>null</c>.</exception>
		public InterpreterException(InterpreterError error, Exception innerException) : base(error?.Message, innerException)
		{
			// Same null handling as the single-argument constructor.
			this.Error = error ?? throw new ArgumentNullException(nameof(error));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="InterpreterException"/> class with serialized data.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo" /> that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The <see cref="StreamingContext" /> that contains contextual information about the source or destination.</param>
		/// <exception cref="ArgumentNullException">
		/// The <paramref name="info" /> parameter is null.
		/// </exception>
		protected InterpreterException(SerializationInfo info, StreamingContext context) : base(info, context)
		{}

		/// <summary>
		/// Gets the ID for the error found.
		/// </summary>
		public InterpreterError Error { get; }

        /// <summary>
        /// Gets the error number for the error found.
        /// </summary>
        /// <value>
        /// The error number.
        /// </value>
        public int ErrorNumber => (int)this.Error.ErrorType;

        /// <summary>
        /// Gets the type of the error.
        /// </summary>
        public ErrorType ErrorType => this.Error.ErrorType;

        /// <summary>
        /// Creates a new <see cref="InterpreterException"/> with type <see cref="ErrorType.UnknownInterpreterError"/>.
        /// </summary>
        /// <param name="message">The error message.</param>
        /// <returns></returns>
        public static InterpreterException Unknown(string message)
        {
            // Shortcut for errors with no specific ErrorType.
            return new InterpreterException(new InterpreterError(ErrorType.UnknownInterpreterError, message));
        }
    }
}
