using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Exceptions
{
	/// <summary>
	/// The exception that is thrown when an unknown statement is encountered.
	/// </summary>
	public class UnknownStatementException : InterpreterException
	{
		/// <summary>
		/// Statement must not be null; ToKrl is called on it while the message is built.
		/// </summary>
		public UnknownStatementException(IKrlNode statement) : this($"An unknown statement was found: {statement.ToKrl()}")
		{
			// The other constructors leave Statement null.
			this.Statement = statement;
		}

        public UnknownStatementException(InterpreterError error) : base(error)
        {
        }

		protected UnknownStatementException(string message) : this(new InterpreterError(ErrorType.UnknownInterpreterError, message))
		{
		}

		/// <summary>
		/// Gets the <see cref="IKrlNode"/> which could not be evaluated.
		/// </summary>
		public IKrlNode Statement { get; }
	}
}
