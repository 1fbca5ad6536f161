/*
 * Supplies the requester objects that go along with requests: two shared singletons and, on each
 * call, a new one bound to an interpreter and a cancellation token.
 */
using System.Threading;

namespace BelneVel.KrlInterpreter
{
    public static class Requesters
    {
        public static IRequester Default { get; } = new DefaultRequestor();
        /// <summary>
        /// Returns the same instance on every access. It differs from Default by implementing
        /// ISystemRequester.
        /// </summary>
        public static IRequester System { get; } = new SystemRequestor();
        
        public static IRequester ForInterpreter(IKrlInterpreter interpreter, CancellationToken cancellationToken)
        {
            return new InterpreterRequester(interpreter, cancellationToken);
        }

        private class DefaultRequestor : IRequester
        {

        }

        private class SystemRequestor : ISystemRequester
        {

        }

        private class InterpreterRequester : IInterpreterRequester
        {
            public InterpreterRequester(IKrlInterpreter interpreter, CancellationToken cancellationToken)
            {
                Interpreter = interpreter;
                // The type is read once here, so the interpreter must not be null, and the stored
                // value is a snapshot taken at construction.
                InterpreterType = interpreter.InterpreterType;
                CancellationToken = cancellationToken;
            }
            
            public IKrlInterpreter Interpreter { get; }
            public InterpreterType InterpreterType { get; }
            public CancellationToken CancellationToken { get; }
        }
    }
}
