using System.Threading;

namespace BelneVel.KrlInterpreter
{
    /// <summary>
    /// Defines further members for an requester.
    /// </summary>
    public interface IInterpreterRequester : IRequester
    {
        /// <summary>
        /// Gets the cancellation token.
        /// </summary>
        CancellationToken CancellationToken { get; }

        /// <summary>
        /// Gets the interpreter which is executing the statement.
        /// </summary>
        IKrlInterpreter Interpreter { get; }
        
        /// <summary>
        /// Gets the type of the interpreter.
        /// </summary>
        InterpreterType InterpreterType { get; }
    }
}
