/*
 * Interpreter exception for a failed KRL assertion, always of ErrorType.AssertionFailed. Its
 * message is built from a resource format with the assertion text, and optionally with the
 * resolved form as well.
 */
using BelneVel.KrlInterpreter.Properties;

namespace BelneVel.KrlInterpreter.Exceptions
{
    public class KrlAssertionException : InterpreterException
	{
        public KrlAssertionException(string assertion) : base(new InterpreterError(ErrorType.AssertionFailed, string.Format(Resources.AssertionFailed, assertion)))
		{}

        public KrlAssertionException(string assertion, string resolvedAssertion) : base(new InterpreterError(ErrorType.AssertionFailed, string.Format(Resources.AssertionFailedWithResolvedExpression, assertion, resolvedAssertion)))
        { }
    }
}
