namespace BelneVel.KrlInterpreter.Memory
{
    using System;

    /// <summary>
    /// Exception raised when a variable could not be found.
    /// </summary>
    public class VariableNotFoundException : MemoryException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableNotFoundException"/> class.
        /// </summary>
        /// <param name="variableName">The name of the variable that could not be found.</param>
        /// <exception cref="ArgumentNullException"><paramref name="variableName"/> is <see langword="null"/>.</exception>
        public VariableNotFoundException(string variableName)
            : base(InterpreterError.DeclarationOfVariableNotFound(variableName))
        {
            // The message is built from the name before the null check runs.
            this.VariableName = variableName ?? throw new ArgumentNullException(nameof(variableName));
        }

        /// <summary>
        /// Gets the name of the variable that could not be found.
        /// </summary>
        public string VariableName { get; }
    }
}
