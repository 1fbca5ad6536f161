/*
 * Exports stored rollouts to XML files at a place the user picks. Execute sends a selection of
 * more than one rollout to a folder-based export and any other selection to a save-file dialog.
 * Both paths check write rights, fetch the rollout directory infos from persistence, and copy the
 * first file of the directory whose name matches the rollout. The multi-export path stores the
 * names already in the target folder in reservedRolloutNames. It then asks whether clashing
 * rollouts get a new name or overwrite, and reads that field again when naming each target file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using JetBrains.Annotations;
using BelneVel.AFApplicationCore.View;
using BelneVel.Controls.MessageBox;
using BelneVel.CoreUtil.ExtensionMethods;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.UpdateManager.Persistence;
using BelneVel.UpdateManager.RolloutManagement.ViewModels;

namespace BelneVel.UpdateManager.Commands.RolloutManager
{
    public class ExportRolloutCommand : CommandWithParameterBase, IExportRolloutCommand
    {
        private const string xmlExtension = ".xml";
        private readonly IFileSystemAccess fileSystemAccess;
        private readonly IFileSystemRightsChecker fileSystemRightsChecker;
        private readonly IFolderBrowserDialog folderBrowserDialog;
        private readonly ILandaliaMessageBoxLauncher messageBox;
        private readonly ISaveFileDialog saveFileDialog;
        private readonly IUpdateManagerPersistence updateManagerPersistence;

        /// <summary>
        /// Starts empty and is replaced on each multi-export. ExportEachRollout and
        /// GetNextNotReservedName read it, so it must be set before they run. The single-export
        /// path neither sets nor reads it.
        /// </summary>
        private IEnumerable<string> reservedRolloutNames = new List<string>();

        public ExportRolloutCommand([NotNull] ISaveFileDialog saveFileDialog, [NotNull] IUpdateManagerPersistence updateManagerPersistence, [NotNull] IFileSystemAccess fileSystemAccess, [NotNull] IFileSystemRightsChecker fileSystemRightsChecker, [NotNull] ILandaliaMessageBoxLauncher messageBox, [NotNull] IFolderBrowserDialog folderBrowserDialog)
        {
            this.saveFileDialog = saveFileDialog ?? throw new ArgumentNullException(nameof(saveFileDialog));
            this.fileSystemAccess = fileSystemAccess ?? throw new ArgumentNullException(nameof(fileSystemAccess));
            this.updateManagerPersistence = updateManagerPersistence ?? throw new ArgumentNullException(nameof(updateManagerPersistence));
            this.fileSystemRightsChecker = fileSystemRightsChecker ?? throw new ArgumentNullException(nameof(fileSystemRightsChecker));
            this.messageBox = messageBox ?? throw new ArgumentNullException(nameof(messageBox));
            this.folderBrowserDialog = folderBrowserDialog ?? throw new ArgumentNullException(nameof(folderBrowserDialog));
        }

        /// <summary>
        /// This command can only be executed, if the modification state is "no validation error" and  "no unsaved modification".
        /// </summary>
        /// <param name="parameter">Represents the IEntityCollectionEditorViewModel.</param>
        /// <returns>The evaluation result.</returns>
        public override bool CanExecute(object parameter)
        {
            return RolloutCommandHelper.CanExecuteCommandIfNoValidationErrorAndNoUnSavedModifications(parameter);
        }

        /// <summary>
        /// Export the selected rollout as xml.
        /// </summary>
        /// <param name="parameter">Represents the selected rollout.</param>
        public override void Execute(object parameter)
        {
            if (!(parameter is IRolloutManagementViewModel rolloutManagementViewModel))
            {
                return;
            }

            // Zero or one selected rollout both go to the single path, which reads SelectedRollout
            // instead of SelectedRollouts.
            if (rolloutManagementViewModel.SelectedRollouts.Count() > 1)
            {
                ExportMultipleRollouts(rolloutManagementViewModel);
            }
            else
            {
                ExportSingleRollout(rolloutManagementViewModel);
            }
        }

        private void CopyRolloutFileFromRolloutDirectoryToDestinationDirectory(string rolloutName, string destinationFilePath, IEnumerable<IDirectoryInfo> rolloutDirectoryInfos)
        {
            // The match is exact, case-sensitive string equality on the directory name, and the
            // first match wins.
            var rolloutDirectoryInfo = rolloutDirectoryInfos.FirstOrDefault(x => x.Name == rolloutName);

            // The directory must exist and hold a first file with a non-empty full name; otherwise
            // the user sees a rollout-not-found error and nothing is copied. Only the first file
            // returned by GetFiles is exported, whatever its name.
            if (rolloutDirectoryInfo != null && !string.IsNullOrEmpty(rolloutDirectoryInfo.GetFiles().FirstOrDefault()?.FullName))
            {
                var rolloutFilePath = rolloutDirectoryInfo.GetFiles().First().FullName;
                fileSystemAccess.Copy(rolloutFilePath, destinationFilePath);
                
                // Success is only logged under the "General" category with the destination path;
                // no message box is shown.
                MessageLogger.WriteInfo("General", Properties.Resources.ExportRolloutToFolderSuccessfulMessage, null, destinationFilePath);
            }
            else
            {
                messageBox.Show(string.Format(Properties.Resources.UpdateManager_SessionManagement_RolloutNotFoundException, rolloutName), LandaliaMessageBoxMessageType.Error);
            }
        }

        private void ExportEachRollout(IEnumerable<string> multipleRolloutsToExport, string destinationFolder, bool overWrite, IEnumerable<IDirectoryInfo> rolloutDirectoryInfos)
        {
            foreach (string rolloutToExport in multipleRolloutsToExport)
            {
                // A rollout gets a new target name only when its name is reserved and overWrite is
                // false. For example, with reserved {"A"} and rollouts A and B, no overwrite sends
                // A to a name from GetNextNotReservedName and B to folder\B.xml.
                string destinationRolloutFilePath = reservedRolloutNames.Contains(rolloutToExport) && !overWrite
                    ? GetNextNotReservedName(rolloutToExport, destinationFolder)
                    : Path.Combine(destinationFolder, rolloutToExport) + xmlExtension;
                
                CopyRolloutFileFromRolloutDirectoryToDestinationDirectory(rolloutToExport, destinationRolloutFilePath, rolloutDirectoryInfos);
            }
        }

        private void ExportMultipleRollouts(IRolloutManagementViewModel rolloutManagementViewModel)
        {
            folderBrowserDialog.Description = Properties.Resources.ExportRolloutFolderBrowserDescription;
            // Any result other than OK ends the export without a message.
            if (folderBrowserDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            var destinationFolder = folderBrowserDialog.SelectedPath;

            // Missing write rights are logged as an error with the folder path, not shown in a
            // message box, and nothing is exported.
            if (!fileSystemRightsChecker.CanUserWriteToLocation(destinationFolder))
            {
                MessageLogger.WriteError("General", Properties.Resources.ErrorWhileExportingRolloutAccessDenied, null, destinationFolder);
                return;
            }

            // The infos are loaded into an array once, so every rollout lookup in
            // ExportEachRollout searches the same list.
            var rolloutDirectories = updateManagerPersistence.GetRollDirectoryInfos().ToArray();

            string[] multipleRolloutsToExport = rolloutManagementViewModel.SelectedRollouts.Select(x => x.Name).ToArray();

            reservedRolloutNames = fileSystemAccess.GetFileNamesFromDirectory(destinationFolder, true);
            // The clashes are the names present both in the folder listing and in the selection.
            var multipleRolloutNamesDuplicated = reservedRolloutNames.Intersect(multipleRolloutsToExport).ToList();

            if (multipleRolloutNamesDuplicated.Any())
            {
                // Yes maps to new names (overWrite false), No to overwriting (overWrite true), and
                // Cancel exports nothing. Any other result throws ArgumentOutOfRangeException.
                var userAction = ShowRenameOrOverWriteDuplicatedRolloutMessage(multipleRolloutNamesDuplicated);

                switch (userAction)
                {
                    case LandaliaMessageBoxResult.Cancel:
                        break;
                    case LandaliaMessageBoxResult.Yes:
                        ExportEachRollout(multipleRolloutsToExport, destinationFolder, false, rolloutDirectories);
                        break;
                    case LandaliaMessageBoxResult.No:
                        ExportEachRollout(multipleRolloutsToExport, destinationFolder, true, rolloutDirectories);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                // With no clashes, overWrite true skips the rename path, so every rollout goes to
                // folder\<name>.xml.
                ExportEachRollout(multipleRolloutsToExport, destinationFolder, true, rolloutDirectories);
            }
        }

        private void ExportSingleRollout(IRolloutManagementViewModel rolloutManagementViewModel)
        {
            var selectedRolloutName = rolloutManagementViewModel.SelectedRollout.Name;
            InitializeSaveFileDialog(selectedRolloutName);

            var dialogResult = saveFileDialog.ShowDialog();
            // ShowDialog returns a nullable bool, so both false and null end the export.
            if (dialogResult != true)
            {
                return;
            }

            var destinationFilePath = saveFileDialog.FileName;
            // Write rights are checked on the containing directory, while the error log entry
            // carries the full file path.
            var destinationDirectory = Path.GetDirectoryName(destinationFilePath);

            if (!fileSystemRightsChecker.CanUserWriteToLocation(destinationDirectory))
            {
                MessageLogger.WriteError("General", Properties.Resources.ErrorWhileExportingRolloutAccessDenied, null, destinationFilePath);
                return;
            }

            var rolloutDirectoryInfos = updateManagerPersistence.GetRollDirectoryInfos();

            CopyRolloutFileFromRolloutDirectoryToDestinationDirectory(selectedRolloutName, destinationFilePath, rolloutDirectoryInfos);
        }

        private string GetNextNotReservedName(string rolloutName, string destinationFolder)
        {
            // The helper picks the new name from the rollout name and the folder's reserved names,
            // and the .xml extension is appended to give folder\<new name>.xml.
            var nextRolloutName = RolloutCommandHelper.DetermineNextClonedRolloutName(rolloutName, reservedRolloutNames.ToArray());
            return Path.Combine(destinationFolder, nextRolloutName + xmlExtension);
        }

        private void InitializeSaveFileDialog(string selectedRolloutName)
        {
            // Reset clears settings left from an earlier export, because this command reuses the
            // same injected dialog on every run.
            saveFileDialog.Reset();
            saveFileDialog.Filter = "XmlFiles (*.xml)|*.xml;|All files (*.*)|*.*";
            var fileName = selectedRolloutName;
            // The dialog is prefilled with the bare rollout name, without an extension.
            saveFileDialog.FileName = fileName;
            saveFileDialog.Title = string.Format(Properties.Resources.SaveRolloutFileDialogCaption, selectedRolloutName);
        }

        private LandaliaMessageBoxResult ShowRenameOrOverWriteDuplicatedRolloutMessage(List<string> duplicatedNameList)
        {
            var stringBuilder = new StringBuilder();
            // Each clashing name goes on its own line of the list inserted into the message.
            duplicatedNameList.ForEach(name => { stringBuilder.AppendLine(name); });

            // The resource text is formatted invariantly with a newline and the built name list as
            // its two arguments.
            var duplicatedNamesMessage = CommonResources.RolloutManagement_Export_RolloutsAlreadyExists.FormatInvariant(Environment.NewLine, stringBuilder);
            var caption = CommonResources.FilesInFolderAlreadyExistTitle;

            // The three button captions are new name, overwrite and cancel. The result goes back
            // unchanged for ExportMultipleRollouts to map.
            var result = messageBox.Show(duplicatedNamesMessage, caption, LandaliaMessageBoxMessageType.Question, CommonResources.NewNameText, CommonResources.OverwriteText, CommonResources.CancelButtonText);
            return result;
        }
    }
}
