/*
 * Builds a fresh backup or restore logic object for one configuration on each call, and hands
 * every one of them the same injected facade factory and file-system access. Backup logic gets a
 * history over the backup directory's existing files and restore points, an RDC data backup
 * manager and the progress sink. Restore logic gets its own project manager instead. Each call
 * also builds a new option manager over the shared option package access.
 */
using System;
using System.IO;
using Syritia.Components;
using BelneVel.BackupManagerService.Configuration;
using BelneVel.BackupManagerService.Interfaces;
using BelneVel.CoreUtil.IO;
using BelneVel.DeploymentPackage;
using BelneVel.DeploymentPackage.OptionPackage;

namespace BelneVel.BackupManagerService.Implementation
{
    /// <summary>
    /// Builds the backup and restore logic of one run from its configuration: the history of the
    /// backup directory, the option and RDC data handling and the project manager.
    /// </summary>
    public class LogicFactory : ILogicFactory
    {
        private readonly IFacadeFactory facadeFactory;
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly ISyritiaComponentFramework componentFramework;
        private readonly IProgressSink progressSink;

        public LogicFactory(IFacadeFactory facadeFactory, IFileSystemAccess fileSystemAccess, ISyritiaComponentFramework componentFramework, IProgressSink progressSink)
        {
            // Only the facade factory and the file-system access are required; the component
            // framework and the progress sink may be null and are passed on as they are.
            this.facadeFactory = facadeFactory ?? throw new ArgumentNullException(nameof(facadeFactory));
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.componentFramework = componentFramework;
            this.progressSink = progressSink;
        }

        /// <inheritdoc />
        public IBackupProjectLogic GetBackupLogic(IBackupConfiguration backupConfiguration)
        {
            var backupDirectory = new DirectoryInfo(backupConfiguration.ProjectBackupDirectoryPath);
            // The existing backups are read once, when this method runs. A directory that does not
            // exist yet gives empty arrays, so a first backup starts with an empty history.
            var historyLogic = new HistoryLogic(
                backupConfiguration.ProjectBackupDirectoryPath,
                backupConfiguration.HistoryCount,
                backupDirectory.Exists ? RestorePointHelper.GetLatestBackupFiles(backupDirectory) : new FileInfo[0],
                backupDirectory.Exists ? RestorePointHelper.GetRestorePointDirectories(backupDirectory) : new DirectoryInfo[0],
                this.fileSystemAccess)
            {
                SuppressHistory = backupConfiguration.SuppressHistory
            };

            return new BackupProjectLogic(
                backupConfiguration,
                this.CreateOptionManager(),
                new RdcDataBackupManager(this.facadeFactory, backupConfiguration),
                historyLogic,
                this.facadeFactory,
                this.fileSystemAccess)
            {
                ProgressSink = this.progressSink
            };
        }

        /// <inheritdoc />
        public IRestoreProjectLogic GetRestoreLogic(IBackupConfiguration backupConfiguration)
        {
            // The project manager is built only for restore, with a new package builder factory
            // each time.
            var projectManager = new ProjectManager(this.facadeFactory, this.fileSystemAccess, new ProjectPackageBuilderFactory());
            return new RestoreProjectLogic(backupConfiguration, this.CreateOptionManager(), this.facadeFactory, this.fileSystemAccess, projectManager);
        }

        private IOptionManager CreateOptionManager()
        {
            return new OptionManager(
                this.componentFramework,
                new OptionPackageRepository(OptionPackageAccess.Instance, this.fileSystemAccess),
                this.fileSystemAccess,
                this.facadeFactory);
        }
    }
}
