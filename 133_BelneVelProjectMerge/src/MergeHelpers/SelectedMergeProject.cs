namespace BelneVel.ProjectMerge.MergeHelpers
{
    /// <summary>
    /// Which project a controller's merge manager compares the open project with.
    /// </summary>
    public enum SelectedMergeProject
    {
        /// <summary>
        /// The project that is active on the controller.
        /// </summary>
        ActiveProject,

        /// <summary>
        /// A project file the user picked (<see cref="ProjectMergeManager.ManualProject"/>).
        /// </summary>
        ManualProject,

        /// <summary>
        /// The controller is left out of the merge.
        /// </summary>
        DontMerge,
    }
}
