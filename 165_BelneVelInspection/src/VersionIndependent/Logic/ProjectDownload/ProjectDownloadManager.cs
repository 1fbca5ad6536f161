/*
 * Downloads device projects into a local folder tree and can delete that tree again. The async
 * entry points wrap the synchronous methods in Task.Run. DownloadActiveProjects looks up each
 * device's active project and downloads them one at a time through DownloadProject.
 * DownloadProject fetches into a temporary file, names it from the project name and the downloaded
 * extension, and moves it to targetDirectory\CellName. Failures are logged and become a false
 * result rather than an exception.
 */
using Syritia.ObjectStore;
using JetBrains.Annotations;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.BrisaLio.ProjectManager;
using BelneVel.Inspection.VersionIndependent.Logic.ProjectDownload;
using BelneVel.OnlineServicesFacade;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace BelneVel.Inspection.VersionIndependent.Logic.ProjectDownload
{
    public class ProjectDownloadManager : IProjectDownloadManager
    {
        #region Members and constructor

        private readonly IObjectStore objectStore;
        private readonly ICredentialProvider credentialProvider;
        private readonly IProjectExplorerUtilitiesProvider projectExplorerUtilitiesProvider;
        private readonly IFileSystemAccess fileSystemAccess;

        public ProjectDownloadManager([NotNull] IObjectStore objectStore,
                                      [NotNull] ICredentialProvider credentialProvider,
                                      [NotNull] IProjectExplorerUtilitiesProvider projectExplorerUtilitiesProvider,
                                      IFileSystemAccess fileSystemAccess)
        {
            this.objectStore = objectStore ?? throw new ArgumentNullException(nameof(objectStore));
            this.credentialProvider = credentialProvider ?? throw new ArgumentNullException(nameof(credentialProvider));
            this.projectExplorerUtilitiesProvider = projectExplorerUtilitiesProvider ?? throw new ArgumentNullException(nameof(projectExplorerUtilitiesProvider));
            // fileSystemAccess has no NotNull annotation but is null-checked like the others.
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
        }

        #endregion

        private bool DownloadActiveProjects(IEnumerable<FullDeviceInfo> deviceInfos, string targetDirectory)
        {
            // Stops at the first device whose download fails and returns false; later devices are
            // skipped and files already downloaded stay in place. An empty sequence returns true.
            foreach (var deviceInfo in deviceInfos) {
                var projectInfoForDevice = this.projectExplorerUtilitiesProvider.GetAvailableProjects(deviceInfo);
                var projectInfo = projectInfoForDevice.ActiveProject;

                if (!DownloadProject(deviceInfo, projectInfo, targetDirectory)) {
                    return false;
                }
            }

            return true;
        }

        #region IProjectDownloadManager implementation

        /// <inheritdoc />
        public Task<bool> DownloadActiveProjectsAsync(IEnumerable<FullDeviceInfo> deviceInfos, string targetDirectory)
        {
            return Task.Run(() => this.DownloadActiveProjects(deviceInfos, targetDirectory));
        }

        private bool DownloadProject(FullDeviceInfo deviceInfo, ProjectInfo projectInfo, string targetDirectory)
        {
            // A new facade is created for each download and disposed when the method returns,
            // whether it succeeds or fails.
            using (var deploymentFacade = new DeploymentFacade(deviceInfo, this.credentialProvider)) {
                try {
                    // Path.GetTempFileName creates an empty file with a unique name. The file
                    // moved afterwards is this temporary path, not downloadedFileName.
                    var temporaryFileName = Path.GetTempFileName();
                    var downloadedFileName = deploymentFacade.DownloadProject(temporaryFileName, projectInfo);
                    // Only the extension of the returned name is used.
                    string downloadedFileExtension = Path.GetExtension(downloadedFileName);

                    // NOTE: The extension from the downloaded file is required instead of the project info. 
                    string projectFileName = GetProjectFileName(projectInfo.Name, downloadedFileExtension, this.objectStore.Configuration.ProjectExtension, this.objectStore.Configuration.DeployedProjectExtension);

                    // The cell name becomes a subfolder, so devices in different cells end up in
                    // separate folders.
                    var newProjectPath = Path.Combine(targetDirectory, deviceInfo.CellName, projectFileName);
                    FileExtended.Move(temporaryFileName, newProjectPath);

                    return true;
                }
                catch (OnlineServiceFaultException faultException) {
                    DebugLogger.WriteError(faultException);
                    // Service faults are also reported to the user with the error's own message
                    // key, resource and arguments; other exceptions go only to the debug log.
                    MessageLogger.WriteError(
                                             MessageCategories.General,
                                             faultException.Error.MessageKey,
                                             faultException.Error.MessageResource,
                                             faultException.Error.MessageArguments.OfType<object>().ToArray());
                }
                catch (Exception exception)
                {
                    DebugLogger.WriteError(exception);
                }
            }

            // Reached only after one of the exceptions was caught.
            return false;
        }

        /// <inheritdoc />
        public Task<bool> DownloadProjectAsync(FullDeviceInfo deviceInfo, ProjectInfo projectInfo, string targetDirectory)
        {
            return Task.Run(() => this.DownloadProject(deviceInfo, projectInfo, targetDirectory));
        }

        /// <inheritdoc />
        public void CleanUpFiles(string path)
        {
            // Returns without touching the file system for a path that IsNullOrWhiteSpace rejects.
            // An existing directory is removed with all its contents, and a missing one is left
            // alone.
            if (path.IsNullOrWhiteSpace()) {
                return;
            }

            if (this.fileSystemAccess.DirectoryExists(path)) {
                this.fileSystemAccess.DeleteDirectoryFailSafe(path, recursive: true);
            }
        }

        private static string GetProjectFileName([NotNull] string projectName, [NotNull] string fileExtension, params string[] extensions)
        {
            if (string.IsNullOrWhiteSpace(projectName)) {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(projectName));
            }

            if (string.IsNullOrWhiteSpace(fileExtension)) {
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(fileExtension));
            }

            if (extensions.Length == 0) {
                throw new ArgumentException("Value cannot be an empty collection.", nameof(extensions));
            }

            // Leading dots are trimmed so that exactly one dot separates the name and the
            // extension.
            var extension = fileExtension.TrimStart('.');
            // Removes one trailing match of any of the given extensions, ignoring case, then
            // appends the download's extension. Example: "Cell.abc" with extensions ".abc" and
            // ".xyz" and file extension ".zip" becomes "Cell.zip", and "Cell" becomes "Cell.zip".
            // The extensions are joined into the pattern without escaping.
            string projectFileName = Regex.Replace(projectName, "(?i:(" + string.Join("|", extensions) + ")$)", string.Empty) + "." + extension;

            return projectFileName;
        }

        #endregion
    }
}
