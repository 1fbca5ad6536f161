namespace BelneVel.KrlInterpreter.Memory
{
    using System;

    /// <summary>
    /// Exception raised when the value of a variable was read before it has been initialized.
    /// </summary>
    public class VariableNotInitializedException : MemoryException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VariableNotInitializedException"/> class.
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <exception cref="ArgumentNullException"><paramref name="variableName"/> is <see langword="null"/>.</exception>
        public VariableNotInitializedException(string variableName)
            : base(InterpreterError.VariableNotInitialized(variableName))
        {
            // The message is built from the name before the null check runs.
            this.VariableName = variableName ?? throw new ArgumentNullException(nameof(variableName));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableNotInitializedException"/> class.
        /// </summary>
        /// <param name="variableName">The name of the variable.</param>
        /// <param name="indices">The index of the array member.</param>
        /// <exception cref="ArgumentNullException"><paramref name="variableName"/>,<paramref name="indices"/> is <see langword="null"/>.</exception>
        public VariableNotInitializedException(string variableName, int[] indices)
            : base(InterpreterError.ArrayIndexNotInitialized(variableName, indices))
        {
            // Both arguments reach the message builder before being checked for null.
            this.VariableName = variableName ?? throw new ArgumentNullException(nameof(variableName));
            this.Indices = indices ?? throw new ArgumentNullException(nameof(indices));
        }

        /// <summary>
        /// Gets the name of the variable.
        /// </summary>
        public string VariableName { get; }

        /// <summary>
        /// Null when the exception was created for a plain variable instead of an array element.
        /// </summary>
        public int[] Indices { get; }
    }
}
