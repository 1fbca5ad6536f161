namespace BelneVel.AtomsServices.Interfaces
{
    using Syritia.ObjectStore.Model;

    /// <summary>
    /// UserDeny is 0, so a default UpdateResult reads as a denial, not as Success.
    /// </summary>
    public enum UpdateResult
    {
        UserDeny,
        Success,
        Error,
        NotSupported,
        SolutionNewerThanApplication,
        Succeeded = Success,
        Failed = Error,
        Successful = Success,
        SolutionInFutureVersion = SolutionNewerThanApplication,
        UnsupportedUpdateVersion = NotSupported,
        None = 5,
        // Names used by the catalog editor's update: the catalog was changed (updated), the user cancelled,
        // the catalog's export version is too small, an update from version 2 is not supported.
        Changed = Success,
        CanceledUpdate = UserDeny,
        ExportVersionToSmall = 6,
        VersionTwoNotSupported = NotSupported
    }

    /// <summary>
    /// None is 0, the default before any update starts.
    /// </summary>
    public enum UpdateState
    {
        None,
        Started,
        Fished,
        Failed,
        Cancelled,
        InProgress = Started,
        Completed = Fished
    }

    /// <summary>
    /// ProjectNeedsUpdate accepts a file name or an open ISolution, while UpdateProject accepts
    /// only a file name.
    /// </summary>
    public interface IUpdateManager
    {
        /// <summary>
        /// Determines weather the given project needs an upgrade.
        /// </summary>
        /// <param name="projectFileName">The file of the project.</param>
        /// <returns>True if project needs a upgrade false otherwise.</returns>
        bool ProjectNeedsUpdate(string projectFileName);

        /// <summary>
        /// Determines weather the given project needs an upgrade.
        /// </summary>
        /// <param name="solution">The <see cref="ISolution"/> to check.</param>
        /// <returns>True if project needs a upgrade false otherwise.</returns>
        bool ProjectNeedsUpdate(ISolution solution);

        /// <summary>
        /// Tries to upgrade the given project.
        /// </summary>
        /// <param name="projectFileName">Name of the project file.</param>
        /// <param name="createBackup">if set to <c>true</c> [create backup].</param>
        /// <param name="interactive">if set to <c>true</c> [interactive].</param>
        /// <returns>UpdateResult - Determines the result of the update.</returns>
        UpdateResult UpdateProject(string projectFileName, bool createBackup, bool interactive);
    }
}
