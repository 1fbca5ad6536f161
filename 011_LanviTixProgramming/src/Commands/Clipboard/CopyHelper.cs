/*
 * Imports disk files and folders into a managed KRL directory behind a busy dialog that shows
 * progress. PerformUniversalImport asks for a folder when it has no paths, synchronises the
 * manager, and looks for name clashes; a Yes/No/Cancel answer then decides whether the clashing
 * destination files are deleted first or the import is abandoned. Progress comes from the static
 * FileCreatedInSim event, which the constructor subscribes to and Dispose unsubscribes from.
 * PerformUniversalImport disposes the instance in its finally block, so each instance serves
 * exactly one import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using LanviTix.ProgrammingCore.Programs;
using BelneVel.Krl2.Io;
using Microsoft.WindowsAPICodePack.Dialogs;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using Resources = LanviTix.Programming.Properties.Resources;

namespace LanviTix.Programming.Commands.Clipboard
{
    internal class CopyHelper : IDisposable
    {
        private readonly IManagedDirectory destinationDir;
        private readonly IApplication theApplication;
        /// <summary>
        /// Cancelled by a Cancel answer to the duplicate question, by the extra task handed to the
        /// busy dialog, or after an OperationCanceledException; the import task and the check after
        /// the question both watch its token.
        /// </summary>
        private readonly CancellationTokenSource tokenSource = new CancellationTokenSource();
        /// <summary>
        /// Number of files reported so far by OnFileAdded; together with completeFileNumber it
        /// gives the progress percentage.
        /// </summary>
        private double buffer;
        /// <summary>
        /// Total count of source files, including files that are not KRL files, set while clashes
        /// are checked.
        /// </summary>
        private double completeFileNumber;
        private BusyScope copyFileBusyScope;
        private IList<string> importObjects;
        private bool replaceExistingFiles;
        private CancellationToken token;

        public CopyHelper(IList<string> importObjects, bool replaceExistingFiles,
            IManagedDirectory destinationDir, IApplication theApplication)
        {
            this.importObjects = importObjects;
            this.replaceExistingFiles = replaceExistingFiles;
            this.destinationDir = destinationDir;
            this.theApplication = theApplication;

            // Static event: without the matching removal in Dispose it would keep this instance
            // reachable and keep calling it after the import.
            ImportExportExtension.FileCreatedInSim += OnFileAdded;
            token = tokenSource.Token;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void PerformUniversalImport()
        {
            // A null or empty list opens a folder picker; cancelling the picker leaves
            // importObjects null, and the method then returns inside the try block below.
            if (importObjects == null || importObjects.Count == 0)
            {
                var folder = BrowseForFolder();
                importObjects = folder == null ? null : new List<string>() { folder };
            }

            try
            {
                var destinationKrlDir = destinationDir.Manager.KrlFileSystem.Root.GetDirectory(destinationDir.FullPath);
                var description = Resources.ImportKrlDirectoryCommand;
                // The scope is created before the null check so that the finally block disposes it
                // on every path.
                copyFileBusyScope = new BusyScope(true, description, theApplication, true, false);
                if (importObjects == null)
                {
                    return;
                }

                // Its body only cancels the token; ShowDialog receives it alongside the import
                // task.
                var task = new Task(() => { tokenSource.Cancel(); });
                buffer = 0;
                destinationDir.Manager.SynchronizeToKrl(true);

                // The question may change replaceExistingFiles or cancel the token, and both are
                // read right after it.
                if (IsDuplicateInImportFolder(importObjects, destinationKrlDir, out var duplicateFilesList))
                {
                    ShowDuplicateMessagebox(duplicateFilesList);
                }

                if (token.IsCancellationRequested)
                {
                    return;
                }

                // When no clash was found, duplicateFilesList is empty and nothing is deleted.
                if (replaceExistingFiles)
                {
                    foreach (var file in duplicateFilesList)
                    {
                        file.Delete();
                    }
                }

                //Action executed in TaskContext
                var importTask = new Task(() =>
                {
                    ImportExportExtension.ImportDirectories(destinationKrlDir, importObjects,
                        replaceExistingFiles, token);
                }, token);
                copyFileBusyScope.UpdateProgress(Resources.CopyFiles, 0);
                copyFileBusyScope.ShowDialog(importTask, task);
            }
            catch (OperationCanceledException)
            {
                ShowMessageBox(Resources.OperationCancelledComplete, Resources.OperationCancelledTitle);
                tokenSource.Cancel();
            }
            catch (UnauthorizedAccessException)
            {
                ShowMessageBox(Resources.AccessDeniedComplete, Resources.AccessDeniedTitle);
            }
            catch (ArgumentException)
            {
                ShowMessageBox(Resources.PathNotValidComplete, Resources.PathNotValidTitle);
            }
            finally
            {
                // Removes the event handler and disposes the token source, so the instance is not
                // usable after this method.
                copyFileBusyScope?.Dispose();
                Dispose();
            }
        }

        /// <summary>
        /// The disposing flag is not consulted; both steps run on every call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            ImportExportExtension.FileCreatedInSim -= OnFileAdded;
            tokenSource.Dispose();
        }

        private static void ShowMessageBox(string messageText, string title)
        {
            IoC.Get<IMessageBoxService>().Show(messageText, title, MessageBoxButton.OK,
                    MessageBoxImage.Error);
        }

        private string BrowseForFolder()
        {
            var dialog = new CommonOpenFileDialog { IsFolderPicker = true };
            return dialog.ShowDialog() != CommonFileDialogResult.Ok ? null : dialog.FileName;
        }

        /// <summary>
        /// Builds a blank line, one full destination path per line, and then another blank line,
        /// which is inserted into the QuestionDuplicatesWithFiles text.
        /// </summary>
        private string ConvertNamesOfListToResource(List<IKrlFile> duplicateFiles)
        {
            var stringBuilder = new StringBuilder();
            {
                stringBuilder.AppendLine();

                foreach (var file in duplicateFiles)
                {
                    stringBuilder.AppendLine(file.FullPath);
                }

                stringBuilder.AppendLine();
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Clashes are matched by file name only, case-insensitively, against every file under the
        /// given destination directory.
        /// </summary>
        private bool IsDuplicateInImportFolder(IList<string> currentImportFolder, IKrlDirectory destinationKrlDir,
            out List<IKrlFile> fileList)
        {
            fileList = new List<IKrlFile>();
            var allSourceFileNames = new List<string>();
            var isDuplicateList = false;

            if (currentImportFolder != null)
            {
                foreach (var importObject in currentImportFolder)
                {
                    var attributeString = File.GetAttributes(importObject);
                    if (attributeString.HasFlag(FileAttributes.Directory))
                    {
                        allSourceFileNames.AddRange(Directory.GetFiles(importObject, @"*.*",
                            SearchOption.AllDirectories));
                    }
                    else
                    {
                        allSourceFileNames.Add(new FileInfo(importObject).Name);
                    }
                }
            }
            else
            {
                throw new ArgumentException();
            }

            completeFileNumber = allSourceFileNames.Count;

            // ReSharper disable once PossibleMultipleEnumeration
            var allDestinationFiles = destinationKrlDir.GetAllFiles();

            foreach (var sourceFileName in allSourceFileNames)
            {
                var currentFileName = new FileInfo(sourceFileName).Name.ToLowerInvariant();
                // ReSharper disable once PossibleMultipleEnumeration
                foreach (var existingFile in allDestinationFiles)
                {
                    if (!Equals(existingFile.Name.ToLowerInvariant(), currentFileName))
                    {
                        continue;
                    }

                    isDuplicateList = true;
                    fileList.Add(existingFile);
                }
            }

            return isDuplicateList;
        }

        private void OnFileAdded(object sender)
        {
            var filename = sender as string ?? @"Unknown file";

            // The percentage is taken before the increment, so with 4 files the updates show 0,
            // 25, 50 and 75.
            var current = (int)Math.Round(100 * buffer / completeFileNumber);

            buffer++;
            copyFileBusyScope?.UpdateProgress(string.Format(Resources.CopyFile, filename), current);
        }

        /// <summary>
        /// More than 5 clashes produce a question without names; 5 or fewer list their full paths.
        /// Yes sets replacement, No turns it off, and any other answer cancels the token, which
        /// ends the import.
        /// </summary>
        private void ShowDuplicateMessagebox(List<IKrlFile> duplicateFiles)
        {
            MessageBoxResult result;
            var msgBox = IoC.Get<IMessageBoxService>();

            if (duplicateFiles.Count > 5)
            {
                var message = string.Format(Resources.QuestionDuplicates);
                result = msgBox.Show(message, Resources.CopyFiles,
                    MessageBoxButton.YesNoCancel, MessageBoxImage.Information);
            }
            else
            {
                var destinationNames = ConvertNamesOfListToResource(duplicateFiles);
                var message = string.Format(Resources.QuestionDuplicatesWithFiles, destinationNames);
                result = msgBox.Show(message, Resources.CopyFiles,
                    MessageBoxButton.YesNoCancel, MessageBoxImage.Information);
            }

            if (result == MessageBoxResult.Yes)
            {
                replaceExistingFiles = true;
                return;
            }

            if (result == MessageBoxResult.No)
            {
                replaceExistingFiles = false;
                return;
            }

            tokenSource.Cancel();
        }
    }
}
