namespace BelneVel.DeploymentPackage.Installer
{
    /// <summary>
    /// Defines the states of project installation process.
    /// </summary>
    public enum InstallationState
    {

        /// <summary>
        /// Default unknown state.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The project is installing.
        /// </summary>
        Preparing = 1,

        /// <summary>
        /// The project is prepared.
        /// </summary>
        Prepared = 2,

        /// <summary>
        /// The projects preparing is aborted.
        /// </summary>
        PreparationAborted = 3,

        /// <summary>
        /// The project is installing.
        /// </summary>
        Installing = 4,

        /// <summary>
        /// The project is installed.
        /// </summary>
        Installed = 5,

        /// <summary>
        /// The projects installation process is aborted.
        /// </summary>
        InstallationAborted = 6,

        /// <summary>
        /// The project is completing.
        /// </summary>
        Completing = 7,

        /// <summary>
        /// The project is completed.
        /// </summary>
        Completed = 8,

        /// <summary>
        /// The projects installation process could not be completed.
        /// </summary>
        CompletionAborted = 9
    }
}
