namespace BelneVel.AtomsServices.Interfaces
{
    /// <summary>
    /// Provides the ability to open the project specified by the <code>startup_project</code>
    /// entry in the .config file.
    /// </summary>
    public interface IProjectManager
    {
        #region methods

        /// <summary>
        /// Opens the project specified by the <code>startup_project</code>
        /// entry in the .config file.
        /// </summary>
        void OpenConfiguredActiveProject();

        /// <summary>
        /// Closes the current opened active project.
        /// </summary>
        void CloseActiveProject();

        #endregion
    }
}
