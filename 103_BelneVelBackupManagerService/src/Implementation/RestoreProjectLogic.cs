/*
 * Restores a controller from a backup. It locates the working project file below the configured
 * backup directory, checks its firmware version against the controller, uploads missing options
 * and the project package, and writes the backup's cell and robot names to the controller. It can
 * also restore the initial and base projects and activate the restored project. Device information
 * is read once in the constructor and reused for path formatting, the firmware check and every
 * facade. RestoreProject is the entry point: a failure of the working project aborts at once,
 * while failures of the initial and base projects are collected and thrown together at the end.
 */
namespace BelneVel.BackupManagerService.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.BackupManagerService.Configuration;
    using BelneVel.BackupManagerService.Enums;
    using BelneVel.BackupManagerService.ErrorHandling;
    using BelneVel.BackupManagerService.Interfaces;
    using BelneVel.Contracts;
    using BelneVel.Contracts.DeviceInfoService;
    using BelneVel.CoreUtil.ExceptionHandling;
    using BelneVel.CoreUtil.IO;
    using BelneVel.CoreUtil.IO.Temp;
    using BelneVel.DeploymentPackage.Installer;
    using BelneVel.DeploymentPackage.OptionPackage;
    using BelneVel.OnlineServicesFacade;

    using ErrorCode = BelneVel.Contracts.OnlineService.Enums.ErrorCode;

    internal class RestoreProjectLogic : IRestoreProjectLogic
    {
        private readonly IFacadeFactory facadeFactory;

        private readonly IFileSystemAccess fileSystemAccess;

        private readonly FullDeviceInfo fullDeviceInfo;

        public RestoreProjectLogic(IBackupConfiguration backupConfiguration, IOptionManager optionManager, [NotNull] IFacadeFactory facadeFactory, [NotNull] IFileSystemAccess fileSystemAccess, [NotNull] IProjectManager projectManager)
        {
            this.Configuration = backupConfiguration;
            this.OptionManager = optionManager;
            this.ProjectManager = projectManager ?? throw new ArgumentNullException("projectManager");
            this.facadeFactory = facadeFactory ?? throw new ArgumentNullException("facadeFactory");
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException("fileSystemAccess");
            // The controller is queried once here at the configured IP address, and the result is
            // reused for all later facades and path formatting; Configuration must be assigned
            // above because it is read here.
            var deviceInfo = new DeviceInfo { BaseAddress = this.Configuration.IpAddress };
            using (var facade = facadeFactory.GetDeviceInfoFacade(deviceInfo))
            {
                this.fullDeviceInfo = facade.GetDeviceInfo();
            }
        }

        public RestoreResult RestoreProject()
        {
            var backupAggregateExceptions = new List<BackupException>();
            RestoreResult restoreResult;

            // The working project is restored first and any exception from it propagates
            // immediately, so the initial and base projects are not attempted after it fails.
            var restoredProjectFilePath = FindProjectToRestore(this.Configuration.ProjectBackupDirectoryPath);
            restoreResult = this.RestoreWorkingProject(restoredProjectFilePath);

            if (!this.Configuration.OnlySaveActiveProject)
            {
                // This path lookup sits outside the try blocks, so a RestoreProjectPathUnknown
                // exception from it is thrown directly instead of being collected.
                var configurationDirectoryPath = this.GetConfigurationDirectoryPath(this.Configuration.ProjectBackupDirectoryPath);
                try
                {
                    this.ProjectManager.RestoreInitialProject(Path.Combine(configurationDirectoryPath, "InitialProject.wvs"));
                }
                catch (BackupException inner)
                {
                    // Collected rather than thrown, so the base project is still restored after an
                    // initial project failure; exceptions that are not BackupException are not
                    // caught here.
                    backupAggregateExceptions.Add(inner);
                }

                try
                {
                    this.ProjectManager.RestoreBaseProject(Path.Combine(configurationDirectoryPath, "BaseProject.wvs"));
                }
                catch (BackupException inner)
                {
                    backupAggregateExceptions.Add(inner);
                }
            }

            // CanActivateProject either returns true or throws. With DoActivation set, an
            // uninstalled option therefore stops the restore with an activation exception before
            // any collected errors are reported.
            if (this.Configuration.DoActivation && this.CanActivateProject(restoreResult))
            {
                this.ActivateProject(restoreResult.Project, this.fullDeviceInfo);
            }

            // Collected errors are thrown only after activation has run. The caller then gets the
            // aggregate instead of the restore result, even though the working project was
            // uploaded.
            if (backupAggregateExceptions.Count > 0)
            {
                throw new BackupAggregateException(backupAggregateExceptions);
            }

            return restoreResult;
        }

        private IBackupConfiguration Configuration { get; }

        private IOptionManager OptionManager { get; }

        private IProjectManager ProjectManager { get; }

        /// <summary>
        /// Expands the configured backup path with the controller's device info through
        /// SubFolderPatternFormatter; FindProjectToRestore and GetConfigurationDirectoryPath both
        /// resolve their path through it.
        /// </summary>
        public string FormatProjectPath(string projectBackupDirectoryPath)
        {
            var formatter = new SubFolderPatternFormatter(projectBackupDirectoryPath);
            return formatter.Format(this.fullDeviceInfo);
        }

        private void ActivateProject(ProjectInfo projectToActivate, FullDeviceInfo deviceInfo)
        {
            LogHelper.WriteInfo("Start activating restored project '{0}'", projectToActivate);

            // The installation source is set and the activation option flags are cleared before
            // activation. The finally block clears the source and deletes the option history
            // whether activation succeeds or throws.
            var markerAccessor = new RegistrySetupOptionMarker();

            try
            {
                markerAccessor.SetInstallationSource(InstallationSource.NetworkInstallByRestore);
                markerAccessor.ClearAllActivationOptionFlags();

                using (var facade = this.facadeFactory.GetProjectActivationFacade(deviceInfo, projectToActivate))
                {
                    LogHelper.WriteInfo("Waiting for project activation...");
                    facade.ActivateComplete();
                }
            }
            catch (OnlineServiceFaultException onlineServiceFaultException)
            {
                // Known online fault codes map to specific BackupManagerError values, and any
                // other code maps to RestoreActivationOnlineError. The project name is passed as a
                // message argument except in the user-rights and pinned cases. Exceptions of other
                // types leave the method unchanged once the finally block has run.
                switch (onlineServiceFaultException.Error.Code)
                {
                    case (int)ErrorCode.NO_ACTIVATION_IN_AUT_EXT_MODE:
                        LogHelper.WriteError("The restored project {0} cannot be activated in automatic mode.", projectToActivate.Name);
                        throw new BackupActivationException(
                            BackupManagerError.RestoreNoActivationInAutExtMode,
                            onlineServiceFaultException,
                            projectToActivate.Name);

                    case (int)ErrorCode.CANCELED:
                        LogHelper.WriteError("Cannot activate restored project '{0}'. User does not agree.", projectToActivate.Name);
                        throw new BackupActivationException(
                            BackupManagerError.RestoreActivationUserNotAgree,
                            onlineServiceFaultException,
                            projectToActivate.Name);

                    case (int)ErrorCode.MODE_CHANGE_WITH_USER_GROUP_T1_T2_NOT_ALLOWED:
                        LogHelper.WriteError("The user has insufficient rights for activating the restored project.");
                        throw new BackupActivationException(
                            BackupManagerError.RestoreWrongUserModeForActivation,
                            onlineServiceFaultException);

                    case (int)ErrorCode.CONFIGURATION_PINNED:
                        LogHelper.WriteError("Installation prohibited! Project is pinned!");
                        throw new BackupActivationException(
                            BackupManagerError.RestoreActivationProjectIsPinned,
                            onlineServiceFaultException);

                    default:
                        LogHelper.WriteError(
                            "Unknown Online error during project activation of restored project {0}.",
                            projectToActivate.Name);
                        LogHelper.WriteError(onlineServiceFaultException);
                        throw new BackupActivationException(
                            BackupManagerError.RestoreActivationOnlineError,
                            onlineServiceFaultException,
                            projectToActivate.Name);
                }
            }
            finally
            {
                markerAccessor.ClearInstallationSource();
                markerAccessor.DeleteUseOptionsHistory();
            }
        }

        private void AdjustControllerProperties(RestoreProjectInfo info)
        {
            // A fresh device info is read through the facade, so only CellName and Name change,
            // taking the values from the backup, before it is written back.
            using (var facade = this.facadeFactory.GetDeviceInfoFacade(this.fullDeviceInfo))
            {
                var devInfo = facade.GetDeviceInfo();
                devInfo.CellName = info.CellName;
                devInfo.Name = info.ControllerName;
                facade.SetDeviceInfo(devInfo);
                LogHelper.WriteInfo(
                    $"Adjusted controller {facade}: Set robotName: {devInfo.Name} & cellName: {devInfo.CellName}");
            }
        }

        private bool CanActivateProject(RestoreResult restoreResult)
        {
            // An option blocks activation only if it is neither installed integrated nor
            // installed. The method never returns false: it either throws
            // BackupActivationException or returns true.
            if (restoreResult.MissingOptions.Any(
                x => (x.InstalledIntegrated == false) && (x.IsInstalled == false)))
            {
                LogHelper.WriteError(
                    "Cannot activate restored project '{0}' due to missing options on controller.",
                    restoreResult.Project.Name);
                throw new BackupActivationException(
                    BackupManagerError.RestoreActivationUninstalledOptions,
                    restoreResult.Project.Name);
            }

            return true;
        }

        private void EnsureCorrectFirmwareVersion(RestoreProjectInfo rpi)
        {
            // Both versions are reduced with ToString(3) and compared as strings, so they must
            // match exactly in what that formatting keeps.
            var requiredFirmwareVersion = rpi.FirmwareVersion.ToString(3);

            string buildVersion;
            var actualFirmwareVersion = BelneVel.Contracts.Version.ExtendedParse(this.fullDeviceInfo.FirmwareVersion, out buildVersion).ToString(3);

            if (!actualFirmwareVersion.Equals(requiredFirmwareVersion))
            {
                // The message arguments are the version from the backup first and the controller's
                // version second.
                throw new BackupException(
                    BackupManagerError.RestoreKrcVersionMismatch,
                    requiredFirmwareVersion,
                    actualFirmwareVersion);
            }
        }

        private string FindProjectToRestore(string projectPath)
        {
            // Resolution order: an existing .wvs or .asz file at the formatted path is used first;
            // otherwise the directory is searched; otherwise RestoreProjectFileNotFound is thrown.
            // EndsWith is case-sensitive here, so "X.WVS" is not accepted as a file.
            var project = this.FormatProjectPath(projectPath);

            if (this.fileSystemAccess.FileExists(project))
            {
                if (project.EndsWith(".wvs") || project.EndsWith(".asz"))
                {
                    return project;
                }
            }

            if (this.fileSystemAccess.DirectoryExists(project))
            {
                // The combined pattern is passed unchanged to IFileSystemAccess.GetFiles, and only
                // the top directory is searched.
                var matchingFiles = this.fileSystemAccess.GetFiles(project, "*.wvs|*.asz", SearchOption.TopDirectoryOnly).ToList();
                // A single match is returned without checking its name, so a directory that holds
                // only BaseProject.wvs yields that file.
                if (matchingFiles.Count == 1)
                {
                    return matchingFiles[0];
                }

                // With several files, BaseProject and InitialProject are dropped by name; for
                // example, BaseProject.wvs, InitialProject.wvs and Cell1.wvs leave Cell1.wvs. If
                // no candidate remains the result is null and the not-found error below is thrown,
                // while more than one remaining candidate makes SingleOrDefault throw
                // InvalidOperationException.
                var wvs = matchingFiles
                    .Select(f => new { f, fileName = Path.GetFileName(f) }).Where(d => d.fileName != null)
                    .Select(d => new { d, fileWithoutExtension = Path.GetFileNameWithoutExtension(d.fileName) })
                    .Where(d => d.fileWithoutExtension != null
                                && (!d.fileWithoutExtension.Equals("BaseProject")
                                    && !d.fileWithoutExtension.Equals("InitialProject")))
                    .Where(d => d.d.fileName.EndsWith(".wvs") || d.d.fileName.EndsWith(".asz"))
                    .Select(d => d.d.f)
                    .SingleOrDefault();

                if (wvs != null)
                {
                    return wvs;
                }
            }

            LogHelper.WriteError(
                " Error while restoring project {0}. Expected file is not available at {1}.",
                "WorkingProject",
                project);

            throw new BackupInvalidConfigurationException(
                BackupManagerError.RestoreProjectFileNotFound,
                "WorkingProject",
                project);
        }

        /// <summary>
        /// Checks for a directory before a file, the reverse of FindProjectToRestore. A directory
        /// is used as it is, a .wvs or .asz file gives its parent directory, and anything else
        /// throws RestoreProjectPathUnknown with the unformatted path.
        /// </summary>
        private string GetConfigurationDirectoryPath(string projectPath)
        {
            var project = this.FormatProjectPath(projectPath);

            if (this.fileSystemAccess.DirectoryExists(project))
            {
                return project;
            }

            if (this.fileSystemAccess.FileExists(project))
            {
                if (project.EndsWith(".wvs") || project.EndsWith(".asz"))
                {
                    return Path.GetDirectoryName(project);
                }
            }

            throw new BackupInvalidConfigurationException(
                BackupManagerError.RestoreProjectPathUnknown,
                projectPath);
        }

        private RestoreResult RestoreWorkingProject([NotNull] string projectToRestoreFilePath)
        {
            if (string.IsNullOrEmpty(projectToRestoreFilePath))
            {
                throw new ArgumentException("Value cannot be null or empty.", "projectToRestoreFilePath");
            }

            var restoreResult = new RestoreResult();

            try
            {
                // The backup is restored into a temporary directory under its original file name,
                // and every later read and upload uses that file rather than the backup location.
                using (var tempDirectory = new TempDirectory())
                {
                    LogHelper.WriteInfo("Start restore WorkingProject from ({0})", this.Configuration.ProjectBackupDirectoryPath);

                    var backupFilePath = Path.Combine(tempDirectory.Path, Path.GetFileName(projectToRestoreFilePath));
                    this.ProjectManager.RestoreProjectFile(projectToRestoreFilePath, backupFilePath);

                    var restoreProjectInfo = this.ProjectManager.GetProjectInfo(backupFilePath);

                    // The firmware check runs before anything is uploaded to the controller, so a
                    // version mismatch throws RestoreKrcVersionMismatch before options or the
                    // package are sent.
                    this.EnsureCorrectFirmwareVersion(restoreProjectInfo);

                    using (var facade = this.facadeFactory.GetOptionPackageFacade(this.fullDeviceInfo))
                    {
                        restoreResult.MissingOptions =
                            this.OptionManager.UploadMissingOptions(backupFilePath, facade);

                        // The option history is read from the original backup directory, not the
                        // temporary one, and uses the missing options just found.
                        this.OptionManager.UploadMissingOptionHistory(
                            Path.GetDirectoryName(projectToRestoreFilePath),
                            facade,
                            restoreResult.MissingOptions);
                    }

                    // The package is uploaded before the controller properties are adjusted, so
                    // the cell and robot names are set only once the project is in place.
                    restoreResult.Project = this.ProjectManager.UploadPackage(backupFilePath);
                    this.AdjustControllerProperties(restoreProjectInfo);
                    LogHelper.WriteInfo("Restore WorkingProject complete");

                    return restoreResult;
                }
            }
            catch (FileNotFoundException fileNotFoundException)
            {
                // A FileNotFoundException becomes a BackupIOException whose arguments are the
                // file's name without extension and its full name. A BackupException from the
                // firmware check is not caught and passes through unchanged.
                LogHelper.WriteWarning("File IO error while restore working project: {0}", fileNotFoundException);

                throw new BackupIOException(
                    BackupManagerError.RestoreProjectFileNotFound,
                    fileNotFoundException,
                    Path.GetFileNameWithoutExtension(fileNotFoundException.FileName),
                    fileNotFoundException.FileName);
            }
            catch (OnlineServiceFaultException ex)
            {
                // Online faults become a BackupOnlineServiceException carrying the fixed "'Working
                // Project'" label, the backup file path and the fault message.
                LogHelper.WriteWarning("{0}, Error: {1}", ex.Message, ex);
                throw new BackupOnlineServiceException(
                    BackupManagerError.RestoreFailed,
                    ex,
                    "'Working Project'",
                    projectToRestoreFilePath,
                    ex.Message);
            }
        }
    }
}
