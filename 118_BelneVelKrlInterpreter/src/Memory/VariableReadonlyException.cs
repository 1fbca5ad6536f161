namespace BelneVel.KrlInterpreter.Memory
{
    using System;

    /// <summary>
    /// Exception raised when the value of a readonly variable has been changed.
    /// </summary>
    public class VariableReadonlyException : MemoryException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableReadonlyException"/> class.
        /// </summary>
        /// <param name="variableName">The name of the variable which is readonly.</param>
        public VariableReadonlyException(string variableName)
            : base(InterpreterError.VariableIsReadonly(variableName))
        {
        }
    }
}
