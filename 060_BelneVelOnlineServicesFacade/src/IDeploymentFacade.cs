using System;
using System.ComponentModel;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using System.IO;
using BelneVel.Contracts.Deployment;

namespace BelneVel.OnlineServicesFacade
{
    /// <summary>
    /// Interface that defines methods for the deployment.
    /// </summary>
    public interface IDeploymentFacade : IDisposable
    {
        #region Public Properties

        /// <summary>
        /// Gets the target.
        /// </summary>
        DeviceInfo Target { get; }

        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when the progress is changed.
        /// </summary>
        event ProgressChangedEventHandler ProgressChanged;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Copies the project.
        /// </summary>
        /// <param name="project">
        /// The source project.
        /// </param>
        /// <param name="newName">
        /// The new name of the project.
        /// </param>
        ProjectInfo CopyProject(ProjectInfo project, string newName);

        /// <summary>
        /// Copies a project with additional information.
        /// </summary>
        /// <param name="project">
        /// The source project.
        /// </param>
        /// <param name="newName">
        /// The new name of the project.
        /// </param>
        /// <param name="pinningAction">
        /// If set, it indicates whether the copied project should be pinned.
        /// </param>
        /// <param name="newDescription">
        /// If set, it defines the description of the new project.
        /// </param>
        ProjectInfo CopyProject(ProjectInfo project, string newName, ProjectPinningAction pinningAction, string newDescription);

        /// <summary>
        /// Deletes the given project.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the project deletion.</exception>
        /// <exception cref="InvalidCredentialsException">
        /// Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        void DeleteProject(ProjectInfo project);

        /// <summary>
        /// Downloads the given project to the given directory.
        /// </summary>
        /// <param name="directoryInfo">The directory where the downloaded project is stored.</param>
        /// <param name="project">The project info object.</param>
        /// <param name="setUseHistoryFlag">Whether the history flag should be set.</param>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the project download.</exception>
        /// <exception cref="InvalidCredentialsException">
        /// Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        string DownloadProject(DirectoryInfo directoryInfo, ProjectInfo project, bool setUseHistoryFlag);

        /// <summary>
        /// Downloads the given project to the specified zip.
        /// </summary>
        /// <param name="filePath">The path where the downloaded zip file is stored.</param>
        /// <param name="project">The project info object.</param>
        string DownloadProject(string filePath, ProjectInfo project);

        /// <summary>
        /// Gets the external file paths of the active project.
        /// </summary>
        /// <returns>an object containing the file paths</returns>
        /// <exception cref="OnlineServiceFaultException">Is thrown if an exception occurs, while receiving the file paths</exception>
        /// <exception cref="InvalidCredentialsException">
        /// Is thrown if the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        ProjectFilePathsResult GetActiveProjectExternalFilePaths();

        /// <summary>
        /// Pins the given project.
        /// </summary>
        /// <param name="project">The name of the project which should be pinned.</param>
        /// <param name="pinningAction">The different types of actions that can influence the pinning.</param>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the project pinning.</exception>
        /// <exception cref="InvalidCredentialsException">
        /// Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        void SetProjectProperties(ProjectInfo project, ProjectPinningAction pinningAction);

        /// <summary>
        /// Changes properties of the given project.
        /// </summary>
        /// <param name="project">The source project.</param>
        /// <param name="newName">The new name of the project.</param>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the project changing.</exception>
        /// <exception cref="InvalidCredentialsException">
        /// Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        void SetProjectProperties(ProjectInfo project, string newName);

        /// <summary>
        /// Changes properties of the given project.
        /// </summary>
        /// <param name="project">The source project.</param>
        /// <param name="pinningAction">The different types of actions that can influence the pinning.</param>
        /// <param name="newName">The new name of the project.</param>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the project changing.</exception>
        /// <exception cref="InvalidCredentialsException">
        /// Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        void SetProjectProperties(ProjectInfo project, ProjectPinningAction pinningAction, string newName);

        /// <summary>
        /// Uploads the given package.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the package upload.</exception>
        /// <exception cref="InvalidCredentialsException">
        /// Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        void UploadPackage(PackageInfo package);

        /// <summary>
        /// Uploads a package from the given path.
        /// </summary>
        /// <param name="packageInfo">The package information.</param>
        /// <param name="packagePath">The path of the package.</param>
        /// <exception cref="OnlineServiceFaultException">Is thrown in case that an exception occurs during the package upload.</exception>
        /// <exception cref="InvalidCredentialsException">
        /// Is thrown in case that the proxy factory's credential provider does not provide valid credentials for the target device
        /// </exception>
        void UploadPackage(PackageInfo packageInfo, string packagePath);

        #endregion
    }
}
