namespace BelneVel.Debugging.Watch
{
    /// <summary>
    /// Defines the type of a watch variable.
    /// </summary>
    public enum VariableType
    {
        /// <summary>
        /// Invalid
        /// </summary>
        None,

        /// <summary>
        /// The watched entry is a variable.
        /// </summary>
        Variable,

        /// <summary>
        /// The watched entry is a signal.
        /// </summary>
        Signal,

        /// <summary>
        /// The watched entry is an expression.
        /// </summary>
        Expression
    }
}
