namespace BelneVel.ProjectMerge.UI
{
    /// <summary>
    /// The steps of the merge editor.
    /// </summary>
    internal enum MergerState
    {
        /// <summary>
        /// Nothing started yet.
        /// </summary>
        None,

        /// <summary>
        /// The user chooses the project each controller is compared with.
        /// </summary>
        GetDesiredMergeProjects,

        /// <summary>
        /// The compared projects are being fetched and opened.
        /// </summary>
        GetProjectsFromControllers,

        /// <summary>
        /// The differences are shown; the user chooses the side of each.
        /// </summary>
        GetDesiredUserChanges,

        /// <summary>
        /// The chosen values are merged into the project.
        /// </summary>
        Done,
    }
}
