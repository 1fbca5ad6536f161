namespace Landalia.WorkVisual.Scripting.KrcOnline
{
    /// <summary>
    /// Defines the special types a project can have.
    /// </summary>
    public enum SpecialProjectType
    {
        /// <summary>
        /// The active project.
        /// In projects present in the workspace this type is the same as TPProgram.
        /// In projects on the controller this type is the actual active project,
        /// whereas TPProgram stands for the project in G_PRO/Online.
        /// </summary>
        ActiveProject = 0,

        /// <summary>
        /// The base project.
        /// Robot independent.
        /// </summary>
        BaseProject = 1,

        /// <summary>
        /// The initial project.
        /// In projects present in the workspace this is the same as TPProgram,
        /// whereas on the controller the initial project corresponds to what is
        /// displayed in the UserGUI, i.e. IProjectService.LastLoadedPrimaryProgram.
        /// Robot independent.
        /// </summary>
        InitialProject = 2,

        /// <summary>
        /// A not activated package.
        /// Could be created by a deployment.
        /// </summary>
        NotActivatedPackage = 3,
    }
}
