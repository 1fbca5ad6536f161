namespace BelneVel.KrlInterpreter.Stacks
{
    /// <summary>
    /// Represents the types of <see cref="ICallStack"/> changes.
    /// </summary>
    public enum StackChangeType
    {
        /// <summary>
        /// A new <see cref="IFunctionStack"/> was created by a function call.
        /// </summary>
        Push,

        /// <summary>
        /// A <see cref="IFunctionStack"/> was deleted.
        /// </summary>
        Pop,

        /// <summary>
        /// The current selected <see cref="ICallStack"/> was changed.
        /// </summary>
        Changed,

        /// <summary>
        /// A new <see cref="ICallStack"/> was created or the current one was reset.
        /// </summary>
        Reset
    }
}
