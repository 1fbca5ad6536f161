namespace BelneVel.Debugging.Watch
{
    /// <summary>
    /// Defines the state of an watched variable.
    /// </summary>
    public enum VariableState
    {
        /// <summary>
        /// The variable is not initialized.
        /// </summary>
        NotInitialized,

        /// <summary>
        /// The variable is not defined in the program.
        /// </summary>
        VariableNotExists,

        /// <summary>
        /// The variable has no data.
        /// </summary>
        DataNotAvailable,

        /// <summary>
        /// Indicates an unknown error.
        /// </summary>
        UnknownError,

        /// <summary>
        /// The variable has been read successfully.
        /// </summary>
        Read
    }
}
