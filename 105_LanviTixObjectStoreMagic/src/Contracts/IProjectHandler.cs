using System;

namespace LanviTix.ObjectStoreMagic.Contracts
{
    /// <summary>
    /// Provides services to open and save projects on a file system level.
    /// </summary>
    public interface IProjectHandler
    {
        /// <summary>
        /// Ensures that the project for the given directory and layout is open.
        /// </summary>
        /// <param name="wovMappedProjectDirectory">The mapped project directory located in the ProjectDirectory.</param>
        /// <param name="layoutName">The layout name configured for components in WoV.</param>
        void EnsureOpenProject(string wovMappedProjectDirectory, string layoutName);

        /// <summary>
        /// Gets the file path of the deployed project for the given directory and layout.
        /// </summary>
        /// <param name="wovMappedProjectDirectory">The mapped project directory located in the ProjectDirectory.</param>
        /// <param name="layoutName">The layout name configured for components in WoV.</param>
        string GetDeployedProjectFilePath(string wovMappedProjectDirectory, string layoutName);

        /// <summary>
        /// Transforms a compressed project and packs the layout into it.
        /// </summary>
        /// <param name="compressedProjectFilePath">A file path to a compressed project file.</param>
        /// <param name="applicationLayoutUri">The location of the current application layout.</param>
        /// <returns>The resulting project file path.</returns>
        string TransformProjectAndPackLayout(string compressedProjectFilePath, Uri applicationLayoutUri);

        /// <summary>
        /// Opens the project at the given file path.
        /// </summary>
        void OpenProject(string projectFilePath);

        bool IsProjectOpen { get; }

        void CloseProject();

        /// <summary>
        /// Saves the project for the mapped directory and layout.
        /// </summary>
        void SaveProject(string wovMappedDirectory, string layoutName);
    }
}
