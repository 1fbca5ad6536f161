/*
 * Exports the selected KRL programs and directories to a folder the user picks, while a progress
 * dialog is shown. ExecuteCommand asks for the folder and looks for name collisions there. If any
 * are found, it asks whether to overwrite: Yes or No sets the overwrite choice, and any other
 * answer aborts. DoExport then runs as a task inside a BusyScope dialog, together with a cancel
 * task that trips the cancellation token. Progress comes from the static
 * ImportExportExtension.FileInFileSystemCreated event: each created file reports buffer divided by
 * completeFileNumber, and both fields are set during the collision check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Threading.Tasks;
using System.Threading;
using System.ComponentModel.Composition;

using BelneVel.Krl2.Io;

using Microsoft.WindowsAPICodePack.Dialogs;

using LanviTix.Programming.Icons;

using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Execution;
using LanviTix.ProgrammingCore.Programs;

using TelveVo.UX.Shared;
using TelveVo.Create3D;

using IoC = Caliburn.Micro.IoC;
using Res = LanviTix.Programming.Properties.Resources;

namespace LanviTix.Programming.Commands
{
    using System.IO;
    using System.Text;

    /// <summary>
    /// With a shared creation policy, the MEF container supplies one instance; CreateForContext
    /// makes further copies.
    /// </summary>
    [Export(typeof(IActionItem))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ExportKrlCommand : ProgramCommandBase
    {
        /// <summary>
        /// The progress numerator. It is reset to 0 for each run, incremented once per selected
        /// item during the collision check, and then once per created file.
        /// </summary>
        private double buffer;
        /// <summary>
        /// The progress denominator: the number of colliding file names counted by the collision
        /// check.
        /// </summary>
        private int completeFileNumber;
        /// <summary>
        /// Exists only during one ExecuteCommand. While it is null the event handler skips the
        /// progress update, although it still increments buffer.
        /// </summary>
        private BusyScope copyFileBusyScope;
        private bool isOverwriteExistingFilesSelected;

        #region Constructors

        [ImportingConstructor]
        public ExportKrlCommand(
             ISelectionManager selectionManager,
             IProgrammingEnvironment programmingEnvironment)
            : this(selectionManager, programmingEnvironment as IProgrammingContext)
        {
        }

        public ExportKrlCommand(
             ISelectionManager selectionManager,
             IProgrammingContext programmingContext)
            : base(
                selectionManager,
                programmingContext,
                "ExportKrlCommand",
                Properties.Resources.ExportKrlCommand,
                Properties.Resources.ExportKrlCommandToolTip,
                IconNames.ExportKrlIcon)
        {
            this.ControlType = "BigButtonTool";

            // Subscribe to event, if a .src /.dat / .sub was copied
            ImportExportExtension.FileInFileSystemCreated += this.OnFileCreatedOnFileSystem;
        }
        #endregion

        public void CancelAction()
        {
        }

        public override IProgrammingActionItem CreateForContext(IProgrammingContext programmingContext)
        {
            return new ExportKrlCommand(this.SelectionManager, programmingContext);
        }

        protected override void OnDispose()
        {
            // Unsubscribe from event, if a .src /.dat / .sub was copied
            ImportExportExtension.FileInFileSystemCreated -= this.OnFileCreatedOnFileSystem;
        }

        protected override bool CanExecuteCommand()
        {
            if (this.KrlRobotExecutor == null)
            {
                return false;
            }

            var programsSelection = this.SelectionManager.GetSelection<IManagedProgram>();
            // The command is enabled when at least one selected program or directory belongs to
            // this executor; other selected items do not have to.
            if (programsSelection.Any(p => this.KrlRobotExecutor.Equals(p.Manager?.KrlExecutor)))
            {
                return true;
            }

            var directoriesSelection = this.SelectionManager.GetSelection<IManagedDirectory>();
            if (directoriesSelection.Any(p => this.KrlRobotExecutor.Equals(p.Manager?.KrlExecutor)))
            {
                return true;
            }

            return false;
        }

        protected override void ExecuteCommand()
        {
            // The result is null when the dialog is not confirmed. In that case the try block
            // returns early and the finally block still disposes the token source.
            string sourceFolder = this.BrowseForFolder(isFolderPicker: true);
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            CancellationToken token = tokenSource.Token;

            try
            {
                if (sourceFolder == null)
                {
                    return;
                }

                // Running this task only sets the token. DoExport checks the token between items,
                // so an item that is already exporting finishes.
                var cancelTask = new Task(() => tokenSource.Cancel());
                this.buffer = 0;
                this.copyFileBusyScope = new BusyScope(true, Properties.Resources.ExportKrlCommand, this.Application, true, false);
                this.completeFileNumber = 0;

                // Besides detecting collisions, this call advances buffer and sets
                // completeFileNumber, which the progress calculation later uses.
                if (IsDuplicateInExportFolder(sourceFolder, this.SelectionManager.GetAllSelected(), out var duplicateFiles))
                {
                    var messageBox = IoC.Get<IMessageBoxService>();

                    string message;
                    // With more than five colliding names the question is generic. With three, for
                    // example, the names are listed one per line.
                    if (duplicateFiles.Count > 5)
                    {
                        message = string.Format(Res.QuestionDuplicates);
                    }
                    else
                    {
                        var singleFiles = this.ConvertNamesOfListToResource(duplicateFiles);
                        message = string.Format(Res.QuestionDuplicatesWithFiles, singleFiles);
                    }

                    MessageBoxResult messageBoxResult = messageBox.Show(message, Res.ExportKrl, MessageBoxButton.YesNoCancel, MessageBoxImage.Asterisk);
                    switch (messageBoxResult)
                    {
                        case MessageBoxResult.Yes:
                            this.isOverwriteExistingFilesSelected = true;
                            break;
                        case MessageBoxResult.No:
                            this.isOverwriteExistingFilesSelected = false;
                            break;
                        // Cancel, or any other result, ends the run without exporting; the finally
                        // block still cleans up.
                        default:
                            return;
                    }
                }

                // Passing the token to the Task constructor means the task does not start if
                // cancellation was requested before it was scheduled.
                var exportTask = new Task(() => this.DoExport(sourceFolder, token), token);
                this.copyFileBusyScope.UpdateProgress(Res.ExportKrl, 0);
                this.copyFileBusyScope.ShowDialog(exportTask, cancelTask);
            }
            catch (UnauthorizedAccessException)
            {
                ShowMessageBox(Res.AccessDeniedComplete, Res.AccessDeniedTitle);
            }
            catch (ArgumentException)
            {
                ShowMessageBox(Res.PathNotValidComplete, Res.PathNotValidTitle);
            }
            catch (AggregateException e)
            {
                ShowMessageBox(e.InnerExceptions.FirstOrDefault()?.Message, e.Message);
            }
            finally
            {
                // Setting the scope to null afterwards stops the file-created handler from
                // updating a disposed dialog.
                tokenSource.Dispose();
                this.copyFileBusyScope?.Dispose();
                this.copyFileBusyScope = null;
            }
        }

        /// <summary>
        /// Compares the program name with the part of each top-level file name before the first
        /// dot, ignoring case. Subfolders are not searched. For example, program "Main" matches
        /// both "main.src" and "MAIN.dat", and both names are added. The method only ever sets
        /// result to true.
        /// </summary>
        private static string[] CheckDuplicatesInFile(string sourceFolder, List<string> fileList, IManagedProgram program, ref bool result)
        {
            var files  = Directory.GetFiles(sourceFolder, "*.*", SearchOption.TopDirectoryOnly);
            if (files.Length != 0)
            {
                foreach (var file in files)
                {
                    var flInfo = new FileInfo(file);
                    if (string.Equals(program.Name,flInfo.Name.Split('.').FirstOrDefault(),System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        result = true;
                        fileList.Add(flInfo.Name);
                    }
                }
            }
            return files;
        }

        private static void ShowMessageBox(string messageText, string title)
        {
            var messageBox = IoC.Get<IMessageBoxService>();
            messageBox.Show(messageText, title, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// Returns the chosen path, or null when the dialog ends with anything other than OK.
        /// </summary>
        private string BrowseForFolder(bool isFolderPicker)
        {
#pragma warning disable S3375 // Deprecated method in referenced assembly.
            var folderDialog = new CommonOpenFileDialog
            {
                IsFolderPicker = isFolderPicker,
            };

            var dialogResult = folderDialog.ShowDialog();

            if (dialogResult != CommonFileDialogResult.Ok)
            {
                return null;
            }

            return folderDialog.FileName;
#pragma warning restore S3375 // Deprecated method in referenced assembly.
        }

        /// <summary>
        /// Builds the list that goes into the question text: a blank line, one name per line, then
        /// a blank line.
        /// </summary>
        private string ConvertNamesOfListToResource(IEnumerable<string> duplicateFiles)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine();

            foreach (var duplicateFile in duplicateFiles)
            {
                stringBuilder.AppendLine(duplicateFile);
            }

            stringBuilder.AppendLine();

            return stringBuilder.ToString();
        }

        private void DoExport(string sourceFolder, CancellationToken token)
        {
            object[] destinationDirectories = this.SelectionManager.GetAllSelected();
            // When there are no active settings, the extended programs view flag defaults to
            // false.
            var exportSettings = new ExportSettings(sourceFolder, this.ProgrammingContext.ActiveSettings?.IsExtendedProgramsViewActive ?? false, this.isOverwriteExistingFilesSelected);

            foreach (object destinationDirectory in destinationDirectories)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Selected objects that are neither a directory nor a program are skipped.
                if (destinationDirectory is IManagedDirectory directory)
                {
                    directory.Export(exportSettings);
                }
                else if (destinationDirectory is IManagedProgram program)
                {
                    program.Export(exportSettings);
                }
            }
        }

        /// <summary>
        /// Visits every selected item and increments buffer once per item. A directory is checked
        /// only if a subfolder with the same name exists in the chosen folder; a program is checked
        /// by name against the folder's top-level files. Found names accumulate in fileList.
        /// </summary>
        private bool IsDuplicateInExportFolder(string sourceFolder, object[] destinationDirectories, out List<string> fileList)
        {
            bool result = false;
            fileList = new List<string>();

            foreach (var destinationDirectory in destinationDirectories)
            {
                this.buffer++;
                if (destinationDirectory is IManagedDirectory directory)
                {
                    if (Directory.Exists(Path.Combine(sourceFolder, directory.Name)))
                    {
                        // Finds the matching KRL directory by its full path, starting from the
                        // root of the manager's KRL file system.
                        var krlDirectory = directory.Manager.KrlFileSystem.Root.GetDirectory(directory.FullPath);
                        // Each directory's result and file list are added to those of earlier
                        // items.
                        result |= this.IsDuplicateInExportFolder(sourceFolder, krlDirectory, out var innerFiles);
                        fileList.AddRange(innerFiles);
                    }
                    else
                    {
                        // A selected directory that is missing from the folder has no duplicates
                        // and is skipped.
                        continue;
                    }
                }
                else if (destinationDirectory is IManagedProgram program)
                {
                    var files = CheckDuplicatesInFile(sourceFolder, fileList, program, ref result);
                    // completeFileNumber becomes the number of names collected so far.
                    this.completeFileNumber = fileList.Count;
                }
            }

            return result;
        }

        /// <summary>
        /// Lists every file in importFolder and all of its subfolders. Each file is compared by
        /// full name, including the extension and ignoring case, against every file of the KRL
        /// directory. A name that matches two destination files is added twice. When GetAllFiles
        /// returns null, nothing matches.
        /// </summary>
        private bool IsDuplicateInExportFolder(string importFolder, IKrlDirectory destinationKrlDir, out List<string> fileList)
        {
            string[] files = Directory.GetFiles(importFolder, "*.*", SearchOption.AllDirectories);
            bool result = false;
            fileList = new List<string>();
            var destinationFiles = destinationKrlDir.GetAllFiles()?.ToList();

            foreach (var file in files)
            {
                var flInfo = new FileInfo(file);

                if (destinationFiles != null)
                {
                    foreach (var destinationFile in destinationFiles)
                    {
                        if (string.Equals(destinationFile.Name, flInfo.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            result = true;
                            fileList.Add(flInfo.Name);
                        }
                    }
                }
            }

            // completeFileNumber becomes the count of this directory's own list.
            this.completeFileNumber = fileList.Count;
            return result;
        }

        /// <summary>
        /// Progress bar in ExportKrlCommand shows the process of data exchange
        /// </summary>
        /// <param name="sender">File or folder to copy</param>
        private void OnFileCreatedOnFileSystem(object sender)
        {
            // The sender can be a FileInfo or a string; anything else is reported as "Unknown
            // file".
            string fileName;
            var fileInfo = sender as FileInfo;
            if (fileInfo != null)
            {
                fileName = fileInfo.Name;
            }
            else
            {
                var tempString = sender as string;
                fileName = tempString ?? "Unknown file";
            }

            // completeFileNumber is zero when nothing matched, and then the progress value stays
            // at 0. With buffer 3 and 6 files, 100 * 0.5 gives 50.
            var calc = this.completeFileNumber == 0 ? 0 : Math.Round(100 * (this.buffer / this.completeFileNumber));
            // The percentage uses buffer before this file is counted; the increment on the next
            // line affects only the following report.
            int complete = (int)calc;
            this.buffer++;

            this.copyFileBusyScope?.UpdateProgress(string.Format(Res.CopyFile, fileName), complete);
        }
    }
}
