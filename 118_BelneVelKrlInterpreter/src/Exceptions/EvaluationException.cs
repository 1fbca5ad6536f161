using System;

namespace BelneVel.KrlInterpreter.Exceptions
{
	/// <summary>
	/// Errors raised while evaluating expressions; the string form reports an unknown interpreter
	/// error.
	/// </summary>
	internal class EvaluationException : InterpreterException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="EvaluationException"/> class with a
		/// specified error number.
		/// </summary>
		/// <param name="error">The interpreter error.</param>
		/// <exception cref="ArgumentNullException">error is <c>null</c>.</exception>
		public EvaluationException(InterpreterError error) : base(error)
		{}

        /// <summary>
        /// Wraps a plain message as UnknownInterpreterError.
        /// </summary>
        public EvaluationException(string message) : this(new InterpreterError(ErrorType.UnknownInterpreterError, message))
        {}
	}
}
