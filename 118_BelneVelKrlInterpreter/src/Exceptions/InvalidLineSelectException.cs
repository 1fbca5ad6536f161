/*
 * Interpreter exception for an invalid line selection; the parameterless form uses
 * InterpreterError.InvalidLineSelect.
 */
namespace BelneVel.KrlInterpreter.Exceptions
{
    public class InvalidLineSelectException : InterpreterException
	{
		public InvalidLineSelectException(InterpreterError interpreterError) : base(interpreterError)
		{}

		public InvalidLineSelectException() : base(InterpreterError.InvalidLineSelect)
		{}
	}
}
