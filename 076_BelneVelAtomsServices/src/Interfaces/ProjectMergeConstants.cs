namespace BelneVel.AtomsServices.Interfaces
{
    /// <summary>
    /// Defines constants used by the ProjectMergeTool.
    /// </summary>
    public static class ProjectMergeConstants
    {
        /// <summary>
        /// Holds the command name of the merge project command coming from the ProjectMergeTool.
        /// </summary>
        public const string OpenProjectMergeCommandName = "BelneVel.ProjectMerge";
    }
}
