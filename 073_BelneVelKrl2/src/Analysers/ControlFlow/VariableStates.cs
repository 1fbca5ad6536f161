namespace BelneVel.Krl2.Analysers.ControlFlow
{
    /// <summary>
    /// Confirmed values are never overwritten by assumptions in IfScopeInitializer.
    /// </summary>
    internal enum VariableStates
    {
        /// <summary>
        /// The state is unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// The state is assumed, from knowledge about the invoked code.
        /// </summary>
        Assumed,

        /// <summary>
        /// The state has been confirmed by logical computing.
        /// </summary>
        Confirmed,

        /// <summary>
        /// The state of the variable cannot be determined, because it is set dynamically 
        /// by user input or generated output.
        /// </summary>
        Dynamic,

        /// <summary>
        /// The variable has no value yet.
        /// </summary>
        Uninitialized
    }
}
