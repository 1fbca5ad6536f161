namespace Syritia.Tci.FdtConnector
{
    /// <summary>
    /// How the TCI project creation assistant ended.
    /// </summary>
    public enum WizardExecutionMode
    {
        /// <summary>
        /// The project is updated from the invocation.
        /// </summary>
        ProjectUpdate,

        /// <summary>
        /// The user finished the assistant.
        /// </summary>
        OperationSuccessful = ProjectUpdate,

        /// <summary>
        /// The user cancelled the assistant; the project stays as it is.
        /// </summary>
        OperationCancelled
    }
}
