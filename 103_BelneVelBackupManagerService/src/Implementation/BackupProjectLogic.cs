/*
 * Backs up a device's projects in up to three phases chosen by the configured backup mode. Prepare
 * downloads the active, initial and base projects, plus Rdc data and option files unless
 * suppressed, into the history logic's temporary preparation folder. Commit has the history logic
 * store the previous backup files and move the prepared files into the backup directory. Cleanup
 * deletes the preparation folder. The constructor reads the full device info once, and every
 * facade used during prepare is built from it through the facade factory; online and access faults
 * are logged and rethrown as backup exceptions.
 */
using System;
using System.IO;
using BelneVel.BackupManagerService.Configuration;
using BelneVel.BackupManagerService.ErrorHandling;
using BelneVel.BackupManagerService.Enums;
using BelneVel.BackupManagerService.Interfaces;
using BelneVel.Contracts;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil;
using BelneVel.CoreUtil.IO;
using BelneVel.Atoms;
using BelneVel.DeploymentPackage;
using BelneVel.OnlineServicesFacade;
using Polly;

namespace BelneVel.BackupManagerService.Implementation
{
    /// <summary>
    /// Keeps the device info read at construction in fullDeviceInfo; the prepare phase builds all
    /// its facades from that value rather than from the configured address.
    /// </summary>
    internal class BackupProjectLogic : IBackupProjectLogic
    {
        readonly IOptionManager optionManager;
        readonly IRdcDataBackupManager rdcDataBackupManager;

        /// <summary>
        /// Assigned only in the constructor, and only when a GetDeviceInfo call succeeds; if every
        /// attempt fails, the constructor throws.
        /// </summary>
        FullDeviceInfo fullDeviceInfo;

        public BackupProjectLogic(IBackupConfiguration backupConfiguration, IOptionManager optionManager, IRdcDataBackupManager rdcDataBackupManager, IHistoryLogic historyLogic, IFacadeFactory factory, IFileSystemAccess fileSystemAccess)
        {
            this.optionManager = optionManager;
            this.rdcDataBackupManager = rdcDataBackupManager;
            
            Configuration = backupConfiguration;
            HistoryLogic = historyLogic;
            FileSystemAccess = fileSystemAccess;

            // Only the factory is null-checked, after the other arguments are stored; the check
            // has to come before the device-info call below, which uses the factory.
            if (factory == null)
                throw new ArgumentNullException(nameof(factory));
            FacadeFactory = factory;

            var policy = Policy.Handle<OnlineServiceFaultException>().Retry(3); // This will make sure, that our service is available state before we try something
            
            // Retry(3) means one attempt plus three retries, so up to four device-info calls are
            // made; the fourth fault, or any other exception type, escapes the constructor.
            policy.Execute(() =>
            {
                // This facade is built from the configured IP address alone and is disposed right
                // after the single GetDeviceInfo call.
                using (var deviceInfo = FacadeFactory.GetDeviceInfoFacade(new DeviceInfo { BaseAddress = Configuration.IpAddress }))
                    fullDeviceInfo = deviceInfo.GetDeviceInfo();
            });
        }


        /// <summary>
        /// Runs the requested phases in the order prepare, commit, cleanup; commit moves what
        /// prepare wrote, so the order matters. Example with prepare and commit both requested:
        /// prepare yields ProjectPath '&lt;temp&gt;\name', commit returns the backup folder D, and
        /// ProjectPath becomes 'D\name'.
        /// </summary>
        public BackupResult BackupProject()
        {
            var result = new BackupResult();

            // None is written back to the shared configuration as Auto, so every later read of
            // BackupMode, including the one in finally, sees Auto.
            if (Configuration.BackupMode == BackupType.None)
            {
                Configuration.BackupMode = BackupType.Auto;
            }

            try
            {
                if (Configuration.BackupMode.Is(BackupType.Prepare))
                    result = PrepareBackup();

                // When commit runs without prepare, result is still a fresh BackupResult with a
                // null ProjectPath, so the active project is located inside the committed folder
                // instead.
                if (Configuration.BackupMode.Is(BackupType.Commit))
                {
                    var previousPreparationPath = CommitBackup();
                    if (previousPreparationPath != null)
                    {
                        result.BackupDirectory = previousPreparationPath;

                        if (result.ProjectPath != null)
                        {
                            // Only the file name is kept and rebased onto the committed folder,
                            // because the prepared file has been moved out of the preparation
                            // folder.
                            result.ProjectPath = Path.Combine(previousPreparationPath, Path.GetFileName(result.ProjectPath));
                        }
                        else
                        {
                            try
                            {
                                result.ProjectPath = RestorePointHelper.GetActiveProjectFilePath(this.FileSystemAccess, previousPreparationPath);
                            }
                            catch (Exception pathException)
                            {
                                LogHelper.WriteError($"Cant determine active project in prepared backup");
                                // A failure to locate the active project becomes a
                                // BackupException; it leaves this method unchanged, because the
                                // catches below only handle online and access faults.
                                throw new BackupException(BackupManagerError.BackupFailed, pathException);
                            }
                        }
                    }
                }
                else if (Configuration.BackupMode.Is(BackupType.Prepare))
                    LogHelper.AddPreferedLogPath(HistoryLogic.PreparationPath);

                return result;
            }
            catch (OnlineServiceFaultException ex)
            {
                LogHelper.WriteError("Online Error while backup project. Error: {0}", ex);
                // Online faults from any phase are wrapped with BackupFailed and keep the original
                // as inner exception; exception types not caught here propagate as they are.
                throw new BackupOnlineServiceException(BackupManagerError.BackupFailed, ex, "ex");
            }
            catch (UnauthorizedAccessException ex)
            {
                LogHelper.WriteError("UnauthorizedAccessException while backup project. Error: {0}", ex);
                throw new BackupPermissionException(BackupManagerError.BackupFailed, ex, "ex");
            }
            finally
            {
                // Because this runs in finally, the preparation folder is also removed after a
                // failed prepare or commit, unless HistoryLogic recorded a failed move.
                if (Configuration.BackupMode.Is(BackupType.Cleanup))
                {
                    CleanupBackup();
                    // When cleanup is the only requested phase, the literal '__Cleanup__' is
                    // registered as the preferred log path instead of a folder.
                    if (Configuration.BackupMode.IsExact(BackupType.Cleanup))
                        LogHelper.AddPreferedLogPath("__Cleanup__");
                }
            }
        }



        IProgressSink progressSink;
        /// <summary>
        /// Optional; when it is unset, FireProgress does nothing, so progress reporting can be
        /// skipped entirely.
        /// </summary>
        public IProgressSink ProgressSink
        {
            get { return progressSink; }
            set { progressSink = value; }
        }

        /// <summary>
        /// Set once in the constructor; BackupProject may overwrite its BackupMode.
        /// </summary>
        IBackupConfiguration Configuration { get; }
        IFacadeFactory FacadeFactory { get; }
        IFileSystemAccess FileSystemAccess { get; }
        IHistoryLogic HistoryLogic { get; }

        /// <summary>
        /// Downloads one project into the given folder and returns the string DownloadProject gives
        /// back, which DownloadProjects treats as a file name under that folder. Online faults are
        /// retried three times with waits of 2, 4 and 6 seconds (attempt number times two), so one
        /// call can make four attempts and wait about 12 seconds; the last fault is rethrown.
        /// </summary>
        string BackupProjectFile(IDeploymentFacade deploymentFacade, DirectoryInfo projectDirectoryInfo, ProjectInfo project, bool useHistory = false)
        {
            try
            {
                string result = String.Empty;

                LogHelper.WriteInfo($"Start download Project: '{project.Name}' Version {project.Version}");

                Policy
                    .Handle<OnlineServiceFaultException>(ex =>
                    {
                        LogHelper.WriteWarning($"{ex.GetType()} while download project '{project.Name}'. Retry ...");
                        return true;
                    })
                    .WaitAndRetry(3, delay => TimeSpan.FromSeconds(2 * delay))
                    .Execute(() => result = deploymentFacade.DownloadProject(projectDirectoryInfo, project, useHistory));

                LogHelper.WriteInfo($"Download project '{project.Name}' complete");

                return result;
            }
            catch (FileNotFoundException ex)
            {
                // FileNotFoundException is caught ahead of IOException, its base type, only to log
                // a more specific message; both become the same BackupIOException.
                LogHelper.WriteError("FileNotFoundException while backup project file '{0}' to '{1}'! Error: {2}",
                    projectDirectoryInfo, project, ex);
                throw new BackupIOException(BackupManagerError.BackupFailed, ex, "ex");
            }
            catch (IOException ex)
            {
                LogHelper.WriteError("IOException while backup project file '{0}' to '{1}'! Error: {2}",
                    projectDirectoryInfo, project, ex);
                throw new BackupIOException(BackupManagerError.BackupFailed, ex, "ex");
            }
            catch (UnauthorizedAccessException ex)
            {
                LogHelper.WriteError("UnauthorizedAccessException while backup project file '{0}' to '{1}'! Error: {2}",
                    projectDirectoryInfo, project, ex);
                throw new BackupPermissionException(BackupManagerError.BackupFailed, ex, "ex");
            }
        }

        /// <summary>
        /// HistoryLogic keeps the folder when the latest commit failed to move a file.
        /// </summary>
        void CleanupBackup()
        {
            HistoryLogic.Cleanup();
        }

        /// <summary>
        /// Returns null when nothing was prepared or a file could not be moved, which tells
        /// BackupProject to leave the result unchanged.
        /// </summary>
        string CommitBackup()
        {
            if (!FileSystemAccess.DirectoryExists(HistoryLogic.PreparationPath))
            {
                LogHelper.WriteError("Can not commit backup! Directory '" + HistoryLogic.PreparationPath + "' doesn't exist!");
                return null;
            }

            // StoreHistory must run before Commit: it moves or deletes the files in
            // latestBackupFiles before the new files are moved in.
            HistoryLogic.StoreHistory();
            var path = HistoryLogic.Commit();

            // Only a destination other than the configured backup directory, such as a dated
            // commit folder, is registered as a preferred log path.
            if (path != Configuration.ProjectBackupDirectoryPath)
                LogHelper.AddPreferedLogPath(path);

            // The preparation folder is emptied by the moves, and it is deleted here even when
            // BackupProject also runs Cleanup; after a failed move it is kept.
            HistoryLogic.Cleanup();

            return path;
        }

        /// <summary>
        /// Downloads the active project and, unless OnlySaveActiveProject is set, the initial and
        /// base projects, all into preparePath. Progress goes 20, 40, 60, or straight to 60 when
        /// only the active project is saved. The returned result points at the preparation folder
        /// and at the active project file inside it.
        /// </summary>
        BackupResult DownloadProjects(IDeploymentFacade deploymentFacade, DeviceProjects deviceProjects, string preparePath)
        {
            var result = new BackupResult
            {
                BackupDirectory = preparePath,
            };

            var folder = new DirectoryInfo(preparePath);

            LogHelper.WriteInfo($"Start download Active Project Version {deviceProjects.ActiveProject.Version} ");
            var activeProjectFileName = BackupProjectFile(deploymentFacade, folder, deviceProjects.ActiveProject, useHistory: true);
            LogHelper.WriteInfo("Download Active Project complete");
            // ProjectPath always refers to the copy in preparePath, even when a second copy is
            // written below.
            result.ProjectPath = Path.Combine(folder.FullName, activeProjectFileName);

            // When ProjectAccess reports an active project path, the active project is downloaded
            // again into that path's folder; the returned file name is discarded.
            var overridePath = ProjectAccess.Instance.ActiveProjectPath;

            if (!string.IsNullOrEmpty(overridePath))
            {
                LogHelper.WriteInfo("Start download Active Project again deu to external files");
                var externalFolder = new DirectoryInfo(overridePath.GetDirectoryName());

                BackupProjectFile(deploymentFacade, externalFolder, deviceProjects.ActiveProject, useHistory: true);
                LogHelper.WriteInfo("Download Active Project complete");
            }

            FireProgress(Configuration.OnlySaveActiveProject ? 60 : 20);

            if (! Configuration.OnlySaveActiveProject)
            {
                // A missing initial or base project only logs a warning, so the backup continues
                // and progress still advances.
                if (deviceProjects.InitialProject == null)
                {
                    LogHelper.WriteWarning("Could not backup initialproject, because it is not available.");
                }
                else
                { 
                    // Secondary projects are downloaded with useHistory false, unlike the active
                    // project.
                    BackupProjectFile(deploymentFacade, folder, deviceProjects.InitialProject, false);
                }

                FireProgress(40);

                if (deviceProjects.BaseProject == null)
                {
                    LogHelper.WriteWarning("Could not backup baseproject, because it is not available.");
                }
                else
                { 
                    BackupProjectFile(deploymentFacade, folder, deviceProjects.BaseProject, false);
                }

                FireProgress(60);
            }

            return result;
        }

        void FireProgress(int percent)
        {
            ProgressSink?.OnProgressChanged(percent, new ProgressInfo(BackupActivity.Backup));
        }

        /// <summary>
        /// Queries the paths of the active project's external files only for firmware from 8.3.26
        /// up to but excluding 8.4, or 8.5 and later. For example, 8.3.30 and 8.6 query the device,
        /// while 8.3.20 and 8.4.2 get an empty array. An empty firmware string or an online fault
        /// also yields an empty array.
        /// </summary>
        string[] GetExternalProjectFilePaths(FullDeviceInfo fdi)
        {
            if (!string.IsNullOrEmpty(fdi.FirmwareVersion))
            {
                var actVersion = BelneVel.Contracts.Version.ExtendedParse(fdi.FirmwareVersion, out string _).ToSystemVersion();

                if ((actVersion >= new System.Version(8, 3, 26) && actVersion < new System.Version(8, 4))
                    || (actVersion >= new System.Version(8, 5)))
                {
                    try
                    {
                        // A separate deployment facade is opened for this one query and disposed
                        // before the method returns.
                        using (var df = this.FacadeFactory.GetDeploymentFacade(fdi))
                        {
                            return df.GetActiveProjectExternalFilePaths().ProjectFilePaths;
                        }
                    }
                    catch (OnlineServiceFaultException)
                    {
                        return new string[0];
                    }
                }
            }

            return new string[0];
        }

        /// <summary>
        /// Refreshes the project list from the device, then downloads projects, Rdc data and option
        /// files into HistoryLogic.PreparationPath, which is the same folder CommitBackup later
        /// moves from.
        /// </summary>
        BackupResult PrepareBackup()
        {
            LogHelper.WriteInfo("Start creating Backup: {0}, {1}. {2}", fullDeviceInfo.Type, fullDeviceInfo.FirmwareVersion, fullDeviceInfo);

            DeviceProjects deviceProjects = null;

            // Up to four attempts, as in the constructor; a final fault propagates to
            // BackupProject, which wraps it.
            Policy
                .Handle<OnlineServiceFaultException>()
                .Retry(3)
                .Execute(() =>
                {
                    using (var facade = FacadeFactory.GetDeviceInfoFacade(fullDeviceInfo))
                        deviceProjects = facade.GetProjects();
                });

            // Later steps only add option data to this result; its paths come from
            // DownloadProjects.
            BackupResult result;
            using (var deploymentFacade = FacadeFactory.GetDeploymentFacade(fullDeviceInfo)) // here we need to use Old interface to work with all controller types
                result = DownloadProjects(deploymentFacade, deviceProjects, HistoryLogic.PreparationPath);

            if (!Configuration.SuppressRdcData)
            {
                using (var archiveFacade = FacadeFactory.GetArchiveFacade(fullDeviceInfo))
                    rdcDataBackupManager.DownloadRdcData(archiveFacade, HistoryLogic.PreparationPath);
            }

            // Only export if not supressed
            if (!Configuration.SuppressOptions)
            {
                // MissingOptions and OptionHistory keep their default values when options are
                // suppressed.
                result.MissingOptions = optionManager.DownloadMissingOptions(fullDeviceInfo);

                // The option package facade is created inline for this call, and the external file
                // paths come from a second device query.
                result.OptionHistory = optionManager.DownloadOptionHistories
                    (
                        HistoryLogic.PreparationPath,
                        deviceProjects.ActiveProject,
                        FacadeFactory.GetOptionPackageFacade(fullDeviceInfo),
                        FileSystemAccess,
                        GetExternalProjectFilePaths(fullDeviceInfo)
                    );
            }

            return result;
        }
    }
}
