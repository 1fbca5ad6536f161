namespace BelneVel.ProjectAnalysis.Contracts
{
    /// <summary>
    /// The ResultType enumeration defines the different types of 
    /// analyzer results.
    /// </summary>
    public enum ResultType
    {
        #region Public Static

        /// <summary>
        /// Value which indicates a additional information.
        /// </summary>
        Info,

        /// <summary>
        /// Value which indicates a warning.
        /// </summary>
        Warning,

        /// <summary>
        /// Value which indicates an error.
        /// </summary>
        Error,

        /// <summary>
        /// Name of <see cref="Info"/> that the update notification uses.
        /// </summary>
        Informational = Info
    }

    #endregion Public Static
}
