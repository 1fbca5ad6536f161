namespace BelneVel.ProjectMerge.MergeHelpers
{
    using System.ComponentModel;

    using BelneVel.Contracts;

    using Syritia.UIFramework;

    /// <summary>
    /// What the merge managers and their tree nodes ask of the component that started the merge.
    /// </summary>
    public interface IProjectMergeManagerEnvironment
    {
        /// <summary>
        /// Gets the callback the managers report their progress to (a negative value begins, a
        /// value above 100 ends, 0 to 100 is the percentage).
        /// </summary>
        ProgressChangedEventHandler ReportProgressCallback { get; }

        /// <summary>
        /// Gets the workspace management of the shell.
        /// </summary>
        IWorkspaceManagement WorkspaceManagement { get; }

        /// <summary>
        /// Lets the user pick a project file to compare with.
        /// </summary>
        /// <returns>The picked project, or null when the user cancelled.</returns>
        ProjectInfo GetManualProjectFile();
    }
}
