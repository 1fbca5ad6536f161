/*
 * Wraps its message in an interpreter error of type UnknownInterpreterError for a duplicate type
 * definition.
 */
namespace BelneVel.KrlInterpreter.Memory
{
    public class DuplicateTypeDefinitionException : MemoryException
    {
        public DuplicateTypeDefinitionException(string message)
            : base(new InterpreterError(ErrorType.UnknownInterpreterError, message))
        {
        }
    }
}
