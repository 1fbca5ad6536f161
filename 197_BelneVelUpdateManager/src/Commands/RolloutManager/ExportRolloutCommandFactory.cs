/*
 * Builds ExportRolloutCommand instances from six services received once. The constructor rejects
 * any null service. Create passes the same service instances to every new command, so all commands
 * from one factory share the same dialogs, persistence and file system helpers.
 */
using System;
using System.Windows.Input;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.View;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.IO;
using BelneVel.UpdateManager.Persistence;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
    public class ExportRolloutCommandFactory : IExportRolloutCommandFactory
    {
        private readonly ILandaliaMessageBoxLauncher messageBox;
        private readonly IFolderBrowserDialog folderBrowserDialog;
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly IFileSystemRightsChecker fileSystemRightsChecker;
        private readonly ISaveFileDialog saveFileDialog;
        private readonly IUpdateManagerPersistence updateManagerPersistence;

        public ExportRolloutCommandFactory([NotNull] ISaveFileDialog saveFileDialog, [NotNull] IUpdateManagerPersistence updateManagerPersistence, [NotNull] IFileSystemAccess fileSystemAccess, [NotNull] IFileSystemRightsChecker fileSystemRightsChecker, [NotNull] ILandaliaMessageBoxLauncher messageBox, [NotNull] IFolderBrowserDialog folderBrowserDialog)
        {
            this.saveFileDialog = saveFileDialog ?? throw new ArgumentNullException(nameof(saveFileDialog));
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.updateManagerPersistence = updateManagerPersistence ?? throw new ArgumentNullException(nameof(updateManagerPersistence));
            this.fileSystemRightsChecker = fileSystemRightsChecker ?? throw new ArgumentNullException(nameof(fileSystemRightsChecker));
            this.messageBox = messageBox ?? throw new ArgumentNullException(nameof(messageBox));
            this.folderBrowserDialog = folderBrowserDialog ?? throw new ArgumentNullException(nameof(folderBrowserDialog));
        }

        /// <summary>
        /// Each call returns a new command. The reservedRolloutNames state of one command is
        /// therefore never seen by another, and callers get it only as a general ICommand.
        /// </summary>
        public ICommand Create()
        {
            return new ExportRolloutCommand(saveFileDialog, updateManagerPersistence, fileSystemAccess, fileSystemRightsChecker, messageBox, folderBrowserDialog);
        }
    }
}
