/*
 * Exports selected archive files and folders from the folder view to a directory on disk.
 * DoExecute first collects the multi-selection; with more than one object, MultiSelectExport asks
 * once for a destination and copies each object with overwrite set, reporting failures one object
 * at a time. Otherwise the single selected tree node is exported in a loop: ExportArchiveFolder
 * and ExportArchiveFile return true when the command should stop, and false when the user picks OK
 * after an error, which reopens the folder dialog. lastSelecteddirectory keeps the last path
 * chosen in the single-object path and is the starting point of both dialogs.
 */
using Syritia.Archive;
using Syritia.Components;
using Syritia.UIFramework;
using BelneVel.AFApplicationCore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using BelneVel.CoreUtil.Logging;
using BelneVel.TreeViews.EditCommands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BelneVel.TreeViews.Nodes.DocumentsView2
{
    /// <summary>
    /// The command to export archive objects in folder view.
    /// </summary>
    class ExportFolderCommand : EditBaseCommand
    {
        /// <summary>
        /// Written only by the single-object export, after a directory that exists is picked; both
        /// folder dialogs start from it.
        /// </summary>
        private string lastSelecteddirectory;

        public ExportFolderCommand(ISite site, string originalCommandName) : base(site, originalCommandName)
        {
        }

        /// <summary>
        /// Get the command state for the current selection.
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="parameters">parameters</param>
        /// <returns>The status of the command based on the selected tree node</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            // Enabled for any archive object node, file or folder alike; for any other node the
            // state is Nothing.
            ArchiveObjectNode selectedTreeNode = GetSelectedLandaliaTreeBaseNode() as ArchiveObjectNode;
            return selectedTreeNode != null ? CommandStates.Enabled : CommandStates.Nothing;
        }

        /// <summary>
        /// Export all archive objects in folder view.
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="parameters">parameters</param>
        protected override void DoExecute(object context, params object[] parameters)
        {
            // The selection is turned into a list so it can be counted; with zero or one objects
            // the command falls back to the selected tree node instead of this list.
            List<IArchiveObject> objectsToExport = GetSelectedArchiveObjects().ToList();
            if (objectsToExport.Count > 1)
            {
                MultiSelectExport(objectsToExport);
                return;
            }

            ArchiveObjectNode selectedTreeNode = GetSelectedLandaliaTreeBaseNode() as ArchiveObjectNode;
            if (selectedTreeNode == null)
            {
                return;
            }

            // export is set only on the two continue paths; continue in a do-while jumps to the
            // condition, so true reopens the dialog and false ends the loop.
            bool export;
            do
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog
                {
                    ShowNewFolderButton = true,
                    Description = string.Format(Resources.ExportFolderFileDescription, selectedTreeNode.DisplayName),
                    SelectedPath = lastSelecteddirectory
                };

                DialogResult dialogResult = folderBrowserDialog.ShowDialog(TheApplication.MainUIParent);
                if (dialogResult != DialogResult.OK)
                {
                    return;
                }

                DirectoryInfo directoryInfo = new DirectoryInfo(folderBrowserDialog.SelectedPath);
                if (!directoryInfo.Exists)
                {
                    return;
                }

                lastSelecteddirectory = folderBrowserDialog.SelectedPath;

                // A folder is tested before a file; an object that is neither ends the command
                // without exporting anything.
                IArchiveFolder archiveFolder = selectedTreeNode.ArchiveObject as IArchiveFolder;
                if (archiveFolder != null)
                {
                    // Example: a copy error followed by OK in the error box makes
                    // ExportArchiveFolder return false, export becomes true and the user picks
                    // another directory; Cancel returns true and the loop ends.
                    export = !ExportArchiveFolder(archiveFolder, directoryInfo);
                    continue;
                }

                IArchiveFile file = selectedTreeNode.ArchiveObject as IArchiveFile;
                if (file != null)
                {
                    export = !ExportArchiveFile(file, directoryInfo);
                    continue;
                }
                
                return;
            } while (export);
        }

        //Gets all selected archive objects in the folder view.
        IEnumerable<IArchiveObject> GetSelectedArchiveObjects()
        {
            // Only a selection that implements ISelectedObject yields anything; otherwise, or when
            // its list is null, the sequence is empty.
            ISelectedObject selectedObject = UIFramework2.SelectedObject as ISelectedObject;
            if (selectedObject != null)
            {
                if (selectedObject.SelectedObjects == null)
                {
                    yield break;
                }
                foreach (object fileOrFolder in selectedObject.SelectedObjects)
                {
                    // External files are mapped to their archive file and left out when no archive
                    // file is found for them.
                    IExternalFile externalFile = fileOrFolder as IExternalFile;
                    if (externalFile != null)
                    {
                        IArchiveFile archivedFile = ExternalFilesUtilities.GetArchiveFile(externalFile);
                        if (archivedFile != null)
                        {
                            yield return archivedFile;
                        }
                    }

                    IArchiveFolder archivedFolder = fileOrFolder as IArchiveFolder;
                    if (archivedFolder != null)
                    {
                        yield return archivedFolder;
                    }
                }
            }
        }

        //Display a folder browser dialog to select the path to export multiple files.
        void MultiSelectExport(IList<IArchiveObject> objectsToExport)
        {
            // Unlike the single-object path, the directory chosen here is not stored in
            // lastSelecteddirectory.
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog
            {
                ShowNewFolderButton = true,
                Description = Resources.DestinationFolder,
                SelectedPath = lastSelecteddirectory
            };

            DialogResult dialogResult = folderBrowserDialog.ShowDialog(TheApplication.MainUIParent);
            if (dialogResult != DialogResult.OK)
            {
                return;
            }

            DirectoryInfo directoryInfo = new DirectoryInfo(folderBrowserDialog.SelectedPath);
            if (!directoryInfo.Exists)
            {
                return;
            }

            // Every object is exported with overwrite set and without asking about existing
            // targets; a failure shows a message and the loop goes on with the next object.
            foreach (IArchiveObject archiveObject in objectsToExport)
            {
                IArchiveFile archiveFile = archiveObject as IArchiveFile;
                if (archiveFile != null)
                {
                    ExportFile(archiveFile, directoryInfo, true);
                }

                IArchiveFolder archiveFolder = archiveObject as IArchiveFolder;
                if (archiveFolder != null)
                {
                    ExportFolder(archiveFolder, directoryInfo, true);
                }
            }
        }

        //Export an archived folder to the file system.
        void ExportFolder(IArchiveFolder archiveFolder, DirectoryInfo exportDirectory, bool overwrite)
        {
            try
            {
                // The folder is copied into a subfolder named after the archive folder, e.g.
                // exporting Docs to C:\Out targets C:\Out\Docs.
                DirectoryInfo destinationFolder = new DirectoryInfo(Path.Combine(exportDirectory.FullName, archiveFolder.Name));

                archiveFolder.Copy(destinationFolder, false, overwrite);
                Logger.AddInfo("DirectoryExported", archiveFolder.Name, destinationFolder.FullName);
            }
            catch(Exception exception)
            {
                // The error is logged and shown but not rethrown, so MultiSelectExport continues
                // with the remaining objects.
                DebugLogger.WriteError(exception);
                MessageBox.Show(TheApplication.MainUIParent, Resources.ErrorCannotExportToPath, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        //Export an archived file to the file system.
        void ExportFile(IArchiveFile archiveFile, DirectoryInfo exportDirectory, bool overwrite)
        {
            try
            {
                // The second argument is true only when the ReadOnly bit is set in the file's
                // attributes, tested by masking.
                archiveFile.Copy(exportDirectory, (archiveFile.Attributes & FileAttributes.ReadOnly) != 0, overwrite);
                Logger.AddInfo("FileExported", archiveFile.Name, exportDirectory.FullName);
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
                // The message names the target as the chosen directory plus the archive file's
                // name.
                FileInfo exportFile = new FileInfo(Path.Combine(exportDirectory.FullName, archiveFile.Name));
                MessageBox.Show(TheApplication.MainUIParent, string.Format(Resources.ErrorCannotExportToFile, exportFile.FullName), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }

        //Export an archived file to the file system.
        bool ExportArchiveFile(IArchiveFile archiveFile, DirectoryInfo directoryInfo)
        {
            // The result tells DoExecute whether to stop: true after a copy or after the user
            // declines to overwrite, false only when the user picks OK in the error box to choose
            // another directory.
            FileInfo exportFile = new FileInfo(Path.Combine(directoryInfo.FullName, archiveFile.Name));
            try
            {
                // Answering No to the overwrite question ends the command without copying; Yes
                // falls through to a copy with overwrite set.
                if (exportFile.Exists &&
                    DialogResult.No == MessageBox.Show(TheApplication.MainUIParent, string.Format(Resources.WarningFileAlreadyExists, exportFile.FullName), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
                {
                    return true;
                }

                archiveFile.Copy(directoryInfo, (archiveFile.Attributes & FileAttributes.ReadOnly) != 0, true);
                Logger.AddInfo("FileExported", archiveFile.Name, directoryInfo.FullName);
                return true;
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
                // OKCancel turns the error box into a retry choice: OK returns false so the folder
                // dialog opens again, Cancel returns true.
                return MessageBox.Show(TheApplication.MainUIParent, string.Format(Resources.ErrorCannotExportToFile, exportFile.FullName), Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) != DialogResult.OK;
            }
        }

        //Export an archived folder to the file system.
        bool ExportArchiveFolder(IArchiveFolder archiveFolder, DirectoryInfo directoryInfo)
        {
            // Same return rule as ExportArchiveFile. When the target subfolder exists, Yes deletes
            // it with its contents before copying, No copies into it with overwrite set, and
            // Cancel stops without copying.
            try
            {
                string exportPath = Path.Combine(directoryInfo.FullName, archiveFolder.Name);
                DirectoryInfo exportDirecrotyInfo = new DirectoryInfo(exportPath);

                if (exportDirecrotyInfo.Exists)
                {
                    DialogResult dialogResult = MessageBox.Show(TheApplication.MainUIParent, string.Format(Resources.WarningNamedFolderExists, exportPath), Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                    if (dialogResult == DialogResult.Cancel)
                    {
                        return true;
                    }

                    if (dialogResult == DialogResult.Yes)
                    {
                        try
                        {
                            // Recursive delete removes the whole existing export folder; if that
                            // fails the user may retry with another directory (OK) or stop
                            // (Cancel).
                            Directory.Delete(exportPath, true);
                        }
                        catch (Exception exception)
                        {
                            DebugLogger.WriteError(exception);
                            return MessageBox.Show(TheApplication.MainUIParent, string.Format(Resources.ErrorCannotDeleteExportDirectory, exportPath), Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) != DialogResult.OK;
                        }
                    }
                }

                archiveFolder.Copy(exportDirecrotyInfo, false, true);
                // The log entry names the chosen parent directory, whereas ExportFolder logs the
                // full destination subfolder.
                Logger.AddInfo("DirectoryExported", archiveFolder.Name, directoryInfo.FullName);
                return true;
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
                // Any other failure, the copy included, offers the same choice: OK to pick another
                // directory, Cancel to stop.
                return MessageBox.Show(TheApplication.MainUIParent, Resources.ErrorCannotExportToPath, Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) != DialogResult.OK;
            }
        }
    }
}
