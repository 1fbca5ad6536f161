/*
 * Restores an option's user files from its history during installation, uninstallation or update.
 * Execute first asks the history manager whether a restore applies. If it does, Execute backs up
 * the given files into the session's backup path for compensation and then restores from history,
 * using the Backup history for uninstallation and the Restore history otherwise. Compensate leaves
 * the rollback to the compensate backup manager.
 */
using System.Collections.Generic;
using BelneVel.DeploymentPackage.Installer;
using BelneVel.DeploymentPackage.OptionPackage.UserFiles;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
  class RestoreUserFilesAction : InstallAction
  {
    private readonly IEnumerable<string> filesForCompensate;
    private readonly InstallationAction installationAction;
    private readonly IUserFilesHistoryManager userFilesHistoryManager;
    /// <summary>
    /// Files that are excluded from history handling; they are passed both to the should-restore
    /// check and to the restore itself.
    /// </summary>
    private readonly IEnumerable<string> userFilesToIgnoreHistory;
    private readonly string optionName;
    private readonly BackupSystemForCompensate.ICompensateBackupManager compensateBackupManager;

    internal RestoreUserFilesAction(BackupSystemForCompensate.ICompensateBackupManager compensateBackupManager, IEnumerable<string> filesForCompensate, InstallationAction installationAction, IEnumerable<string> userFilesToIgnoreHistory, string optionName, IUserFilesHistoryManager userFilesHistoryManager)
        : base(new PackageElementInfo(new global::BelneVel.Atoms.Device.ExternalFileManifest { Action = optionName, ElementType = nameof(global::BelneVel.DeploymentPackage.KrcElementType.Option) }), nameof(InstallSequence.UserFilesHandling), optionName, (int)InstallSequence.UserFilesHandling)
    {
      this.compensateBackupManager = compensateBackupManager;
      this.filesForCompensate = filesForCompensate;
      this.installationAction = installationAction;
      this.userFilesToIgnoreHistory = userFilesToIgnoreHistory;
      this.optionName = optionName;
      this.userFilesHistoryManager = userFilesHistoryManager;
    }

    public override void Compensate()
    {
      WriteCompensating(this);
      compensateBackupManager.Compensate();
    }

    public override void Execute(IInstallationSession session)
    {
      // Picks the history type by the same rule as the restore call below, so the check and the
      // restore look at the same history. Uninstallation uses Backup; Installation and Update use
      // Restore.
      if(!userFilesHistoryManager.ShouldBeRestored(this.userFilesToIgnoreHistory, this.installationAction, this.optionName, this.installationAction == InstallationAction.Uninstallation ? UserFilesHistoryType.Backup : UserFilesHistoryType.Restore))
      {
        WriteInfoToAllLogs("[{0}]\tShould not restore user files history", Name);
        return;
      }

      WriteExecuting(this);

      WriteInfoToAllLogs("[{0}]\tStart backup of user files", Name);
      // The current files are backed up before the restore overwrites them, so that Compensate has
      // something to put back.
      compensateBackupManager.SaveForCompensate(session.BackupPath, this.filesForCompensate);

      WriteInfoToAllLogs("[{0}]\tStart recovering user files of previous installation", Name);
      var historyType = this.installationAction == InstallationAction.Uninstallation ? UserFilesHistoryType.Backup : UserFilesHistoryType.Restore;
      this.userFilesHistoryManager.Restore(this.optionName, historyType, this.userFilesToIgnoreHistory);
    }

    public override void Initialize(IInstallationSession environment)
    {
      Modification = Contracts.Deployment.ModificationType.InstalledPackage;
    }
  }
}
