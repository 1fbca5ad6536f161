/*
 * Wraps its message in an interpreter error of type DuplicateVariableDeclaration and raises it as
 * a memory exception.
 */
namespace BelneVel.KrlInterpreter.Memory
{
    public class DuplicateVariableDeclarationException : MemoryException
    {
        public DuplicateVariableDeclarationException(string message)
            : base(new InterpreterError(ErrorType.DuplicateVariableDeclaration, message))
        {
        }
    }
}
