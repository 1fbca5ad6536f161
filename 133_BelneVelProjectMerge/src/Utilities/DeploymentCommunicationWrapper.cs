namespace BelneVel.ProjectMerge.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Threading;

    using BelneVel.CoreUtil.Logging;
    using BelneVel.Online;
    using BelneVel.OnlineServicesFacade;
    using BelneVel.ProjectMerge.MergeHelpers;

    /// <summary>
    ///    Class for deploy and download projects
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed. Suppression is OK here.")]
    internal class DeploymentCommunicationWrapper
    {
        private readonly IOnlineDevices onlineDevices;

        private readonly string projectExtension;

        /// <summary>
        /// Any messages that need to be logged can go here
        /// </summary>
        private static MessageLogger logger;

        /// <summary>
        /// The file extension of a deployed project file
        /// </summary>
        private static string deployedProjectExtension;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentCommunicationWrapper"/> class.
        /// </summary>
        /// <param name="onlineDevices">The online devices instance.</param>
        /// <param name="theDeployedProjectExtension"> The extension of a deoplyed project</param>
        /// <param name="projectExtension"> The extension of a project</param>
        /// <param name="theLogger">The logger instance.</param>
        public DeploymentCommunicationWrapper(IOnlineDevices onlineDevices, string theDeployedProjectExtension, string projectExtension, MessageLogger theLogger)
        {
            this.onlineDevices = onlineDevices;
            this.projectExtension = projectExtension;
            deployedProjectExtension = theDeployedProjectExtension;
            logger = theLogger;
        }

        /// <summary>
        /// Delete both the deploy and original version of the specified project.
        /// </summary>
        /// <param name="connectionString">The name of the project to delete.</param>
        internal static void DeleteAll(string connectionString)
        {
            DeleteFile(connectionString);
            // The deployed copy shares the base name and differs only in extension.
            DeleteFile(Path.ChangeExtension(connectionString, deployedProjectExtension));
        }

        /// <summary>
        /// Ensures that a file is free (ie not in use).
        /// </summary>
        /// <param name="fileName">
        /// Name of the file to check.
        /// </param>
        /// <returns>
        /// True if the file was freed, otherwise false.
        /// </returns>
        private static bool EnsureFileIsFree(string fileName)
        {
            try
            {
                var file = new FileInfo(fileName);
                if (file.Exists)
                {
                    // Clearing attributes first lets read-only files be deleted as well.
                    file.Attributes = FileAttributes.Normal;
                    file.Delete();
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
                logger.AddError(ex.ToString());
                // Failures are logged and turned into false, so callers can give up without an
                // exception.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Deletes a deployed project.
        /// </summary>
        /// <param name="deployedProject">Name of the deployed project.</param>
        private static void DeleteFile(string deployedProject)
        {
            try
            {
                // After EnsureFileIsFree succeeds the file is gone, so this Delete acts only on a
                // file that has come back since.
                if (File.Exists(deployedProject) && EnsureFileIsFree(deployedProject))
                {
                    File.Delete(deployedProject);
                }
            }
            catch (Exception ex)
            {
                DebugLogger.WriteError(ex);
            }
        }

        /// <summary>
        /// Downloads a project from the robot.
        /// </summary>
        /// <param name="mergeManager">
        /// The merge manager.
        /// </param>
        /// <param name="projectInfo">
        /// Information about the project.
        /// </param>
        /// <returns>
        /// A FileInfo object
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// Could not find the device.
        /// </exception>
        /// <exception cref="FileNotFoundException">
        /// projectInfo is null.
        /// </exception>
        internal FileInfo DownloadProjectVersionFromController(ProjectMergeManager mergeManager, BelneVel.Contracts.ProjectInfo projectInfo)
        {
            if (projectInfo == null)
            {
                // A missing project info is reported as FileNotFoundException, as documented
                // above.
                throw new FileNotFoundException();
            }

            // A progress of -1 is passed while connecting, because no percentage is known yet.
            mergeManager.ReportProgress(Properties.Resources.AttemptToConnectToTarget, -1);

            BelneVel.Contracts.DeviceInfoService.DeviceInfo deviceInfo;
            // The cached lookup is made under a lock on the shared devices object. An entry
            // without a base address cannot be reached, so it counts as not found.
            lock (this.onlineDevices)
            {
                deviceInfo = this.onlineDevices.GetKnownTargetInfo(mergeManager.OfflineController);
                if (deviceInfo != null && string.IsNullOrEmpty(deviceInfo.BaseAddress))
                {
                    deviceInfo = null;
                }
            }

            if (deviceInfo == null)
            {
                try
                {
                    // When the device is missing, the watcher is reset and the list is read again
                    // after a short wait. Any failure is logged and treated as device not found.
                    var currentTargets = this.onlineDevices.GetTargetDevices();
                    if (!currentTargets.Contains(mergeManager.OfflineController.Identifier))
                    {
                        this.onlineDevices.AllDeviceWatcher.Reset();
                        Thread.Sleep(750);

                        currentTargets = this.onlineDevices.GetTargetDevices();
                    }

                    if (currentTargets.Contains(mergeManager.OfflineController.Identifier))
                    {
                        deviceInfo = currentTargets[mergeManager.OfflineController.Identifier];
                    }
                }
                catch (Exception communicationException)
                {
                    DebugLogger.WriteError(communicationException);
                    deviceInfo = null;
                }
            }

            if (deviceInfo == null)
            {
                // The device could not be found either in the cache or in a fresh scan.
                throw new InvalidOperationException();
            }

            mergeManager.DeviceInfo = new DeviceInfoFacade(deviceInfo).GetDeviceInfo();
            mergeManager.ProgressText = Properties.Resources.DownloadProject;

            return this.DownloadProjectFile(mergeManager.DeviceInfo, projectInfo);
        }

        /// <summary>
        /// Gets the projects information.
        /// </summary>
        /// <param name="projectMergeManager">The project merge manager.</param>
        /// <param name="deviceInfoFacade">The device information facade.</param>
        /// <returns>The projects information</returns>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1652:EnableXmlDocumentationProcessing", Justification = "Reviewed. Suppression is OK here.")]
        internal DeviceProjects GetProjectsInformation(ProjectMergeManager projectMergeManager, DeviceInfoFacade deviceInfoFacade)
        {
            return deviceInfoFacade.GetProjects();
        }

        /// <summary>
        /// Download a given project file to the <see cref="ProjectMergeComponent.GetMergeTempDir()"/>.
        /// </summary>
        /// <param name="deviceInfo">
        /// The device Info.
        /// </param>
        /// <param name="projectInfo">
        /// The project Info.
        /// </param>
        /// <returns>
        /// The downloaded file, or null if a target file could not be freed.
        /// </returns>
        private FileInfo DownloadProjectFile(BelneVel.Contracts.DeviceInfoService.DeviceInfo deviceInfo, BelneVel.Contracts.ProjectInfo projectInfo)
        {
            using (var deploymentFacade = new DeploymentFacade(deviceInfo))
            {
                // A random name in the merge temp folder keeps downloads from clashing with one
                // another.
                var proposedName = Path.Combine(ProjectMergeComponent.GetMergeTempDir(), Path.GetRandomFileName());
                var downloadPath = deploymentFacade.DownloadProject(proposedName, projectInfo);
                // The final name keeps the random base but takes the extension that the download
                // actually produced.
                var fileName = Path.ChangeExtension(proposedName, Path.GetExtension(downloadPath));

                if (!EnsureFileIsFree(fileName))
                {
                    return null;
                }

                // The dots are stripped so that "x.ext" and "ext" forms of the extension both
                // match. For deployed files, the plain project file with the same base name must
                // also be freed.
                if (Path.GetExtension(fileName).Contains(deployedProjectExtension.Replace(".", string.Empty)))
                {
                    var deployedFileName = Path.ChangeExtension(fileName, this.projectExtension);
                    if (!EnsureFileIsFree(deployedFileName))
                    {
                        return null;
                    }
                }

                // The file is moved from the proposed name to its final name. Returns null when a
                // target could not be freed.
                new FileInfo(proposedName).MoveTo(fileName);
                return new FileInfo(fileName);
            }
        }
    }
}
