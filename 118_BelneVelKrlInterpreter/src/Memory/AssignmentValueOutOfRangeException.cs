using System;

namespace BelneVel.KrlInterpreter.Memory
{
    /// <summary>
    /// Exception to indicate that a value was out of a certain range.
    /// Used in KRL to set a range of a variable.
    /// </summary>
    public class AssignmentValueOutOfRangeException : MemoryException
    {
        /// <summary>
        /// Builds the out-of-range error with integer bounds.
        /// </summary>
        public AssignmentValueOutOfRangeException(string variableName, int minimum, int maximum)
            : base(InterpreterError.AssignmentValueOutOfRange(variableName, minimum, maximum))
        {
        }

        /// <summary>
        /// Builds the out-of-range error with floating-point bounds.
        /// </summary>
        public AssignmentValueOutOfRangeException(string variableName, double minimum, double maximum)
            : base(InterpreterError.AssignmentValueOutOfRange(variableName, minimum, maximum))
        {
        }
    }
}
