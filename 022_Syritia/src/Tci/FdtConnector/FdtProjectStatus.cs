namespace Syritia.Tci.FdtConnector
{
    /// <summary>
    /// Whether the FDT project of a TCI invocation is open, exists or must be created.
    /// </summary>
    public enum FdtProjectStatus
    {
        /// <summary>
        /// No project of the invocation exists; a new one is created.
        /// </summary>
        NewOrNoProject,

        /// <summary>
        /// The project of the invocation exists and is opened.
        /// </summary>
        ExistingProject,

        /// <summary>
        /// The project of the invocation is the one open.
        /// </summary>
        CurrentProject,

        /// <summary>
        /// The invocation names a TCI project that does not exist.
        /// </summary>
        NonExistingTciProject,

        /// <summary>
        /// The open project could not be closed, so none was created.
        /// </summary>
        FDT_PROJECT_CREATION_FAILED,

        FDT_PROJECT_NEW = NewOrNoProject,

        FDT_PROJECT_LOAD = ExistingProject,

        FDT_PROJECT_ALREADY_LOADED = CurrentProject
    }
}
