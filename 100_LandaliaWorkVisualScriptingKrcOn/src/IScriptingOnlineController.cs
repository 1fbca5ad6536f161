namespace Landalia.WorkVisual.Scripting.KrcOnline
{
    /// <summary>
    /// An interface that provides procedures for handling and manipulating projects on controllers.
    /// </summary>
    public interface IScriptingOnlineController : IScriptingObject
    {
        /// <summary>
        /// Downloads a project with the specified name.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <param name="destinationFolder">The destination folder inside the workspace. Can be an empty string (which stands for the initial folder) or null.</param>
        /// <returns>The path to the downloaded project in the workspace</returns>
        string DownloadProject(string projectName, string destinationFolder);

        /// <summary>
        /// Downloads a project with the specified name.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <param name="overrideExisting">Overwrite the project in the initial folder if it already exists.</param>
        /// <returns>The path to the downloaded project in the workspace</returns>
        string DownloadProject(string projectName, bool overrideExisting);

        /// <summary>
        /// Downloads a project with the specified name.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <param name="destinationFolder">The absolute path to the folder inside the workspace. Can be an empty string (which stands for the initial folder) or null.</param>
        /// <param name="overrideExisting">Overwrite the project in the destination folder if it already exists.</param>
        /// <returns>The path to the downloaded project in the workspace</returns>
        string DownloadProject(string projectName, string destinationFolder, bool overrideExisting);

        /// <summary>
        /// Downloads a project with the specified name.
        /// </summary>
        /// <param name="projectName">Name of the project.</param>
        /// <returns>The path to the downloaded project in the workspace</returns>
        string DownloadProject(string projectName);

        /// <summary>
        /// Downloads a project of the specified type.
        /// </summary>
        /// <param name="specialProjectType">The special project type.</param>
        /// <returns>The path to the downloaded project in the workspace</returns>
        string DownloadProject(SpecialProjectType specialProjectType);

        /// <summary>
        /// Downloads a project of the specified type.
        /// </summary>
        /// <param name="specialProjectType">The special project type.</param>
        /// <param name="overrideExisting">Overwrite the project in the initial folder if it already exists.</param>
        /// <returns>The path to the downloaded project in the workspace</returns>
        string DownloadProject(SpecialProjectType specialProjectType, bool overrideExisting);

        /// <summary>
        /// Downloads a project of the specified type.
        /// </summary>
        /// <param name="specialProjectType">The special project type.</param>
        /// <param name="destinationFolder">The destination folder inside the workspace. Can be an empty string (which stands for the initial folder) or null.</param>
        /// <returns>The path to the downloaded project in the workspace</returns>
        string DownloadProject(SpecialProjectType specialProjectType, string destinationFolder);

        /// <summary>
        /// Downloads a project of the specified type.
        /// </summary>
        /// <param name="specialProjectType">The special project type.</param>
        /// <param name="destinationFolder">The destination folder inside the workspace. Can be an empty string (which stands for the initial folder) or null.</param>
        /// <param name="overrideExisting">Overwrite the project in the final folder if it already exists.</param>
        /// <returns>The path to the downloaded project in the workspace</returns>
        string DownloadProject(SpecialProjectType specialProjectType, string destinationFolder, bool overrideExisting);

        /// <summary>
        /// Gets information about the projects present on this device.
        /// </summary>
        /// <returns>An interface with information about projects on this device.</returns>
        IScriptingDeviceProjects GetProjects();
    }
}
