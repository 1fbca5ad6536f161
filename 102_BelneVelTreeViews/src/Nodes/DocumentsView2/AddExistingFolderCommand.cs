using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.UIFramework;

using BelneVel.AFApplicationCore;
using BelneVel.TreeViews.EditCommands;
using BelneVel.TreeViews.StructureProviders;

namespace BelneVel.TreeViews.Nodes.DocumentsView2
{
    /// <summary>
    /// reprentes a command of menu to open a folder
    /// </summary>
    class AddExistingFolderCommand : EditBaseCommand
    {
        #region Fields

        /// <summary>
        /// 50 MiB = 52,428,800 bytes; larger directories are refused before any import starts.
        /// </summary>
        private const int maxDirSizeForImport = 50 * 1024 * 1024;
        private string lastSelectedDirectory;

        /// <summary>
        /// Any directory path containing one of these characters makes the whole import fail with
        /// an ArgumentException.
        /// </summary>
        static readonly char[] InvalidPathChars = new char[]
        {
            '\"', '<', '>', '|', '\0', (Char)001, (Char)002, (Char)003, (Char)004, (Char)005, (Char)006, (Char)007,
            (Char)008, (Char)009, (Char)010, (Char)011, (Char)012, (Char)013, (Char)014, (Char)015, (Char)016,
            (Char)017, (Char)018, (Char)019, (Char)020, (Char)021, (Char)022, (Char)023, (Char)024, (Char)025,
            (Char)026, (Char)027, (Char)028, (Char)029, (Char)030, (Char)031
        };

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AddExistingFolderCommand"/> class
        /// </summary>
        /// <param name="site">The site to use for this command handler</param>
        /// <param name="originalCommandName">The original command name</param>
        public AddExistingFolderCommand(ISite site, String originalCommandName)
            : base(site, originalCommandName)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the command state for the current context of the archive browser.
        /// </summary>
        /// <param name="context">command context</param>
        /// <param name="parameters">addition parameters</param>
        /// <returns>the command state</returns>
        public override CommandStates GetCommandState(Object context, params Object[] parameters)
        {
            // Only folder nodes can receive an imported directory.
            return GetSelectedLandaliaTreeBaseNode() is ArchiveFolderNode ? CommandStates.Enabled : CommandStates.Nothing;
        }

        /// <summary>
        /// Adds an existing a folder from archive browser.
        /// </summary>
        /// <param name="context">command context</param>
        /// <param name="parameters">addition parameters</param>
        protected override void DoExecute(Object context, params Object[] parameters)
        {
            try
            {
                ArchiveFolderNode parentNode = GetSelectedLandaliaTreeBaseNode() as ArchiveFolderNode;
                if (parentNode == null)
                {
                    return;
                }

                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog
                {
                    ShowNewFolderButton = false,
                    Description = string.Format(Resources.ImportExistingFolderDescription, parentNode.DisplayName),
                    SelectedPath = lastSelectedDirectory
                };

                DialogResult dr = folderBrowserDialog.ShowDialog(TheApplication.MainUIParent);
                if (dr != DialogResult.OK)
                {
                    return;
                }

                DirectoryInfo selectedFolderInfo = new DirectoryInfo(folderBrowserDialog.SelectedPath);
                if (!selectedFolderInfo.Exists)
                {
                    return;
                }

                lastSelectedDirectory = selectedFolderInfo.FullName;

                // A drive root has no parent and is refused, which also avoids sizing and
                // importing an entire drive.
                if (selectedFolderInfo.Parent == null)
                {
                    // Root directory selected
                    MessageBox.Show(TheApplication.MainUIParent, Resources.SelectedDirectoryIsRoot,
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // The size walk stops early once the limit is passed, so huge trees do not have to
                // be scanned in full.
                if (GetDirectorySize(selectedFolderInfo, 0) > maxDirSizeForImport)
                {
                    MessageBox.Show(TheApplication.MainUIParent, Resources.SelectedDirectoryIsTooBig,
                        Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return;
                }

                // An existing folder with the same name only needs confirmation; the import then
                // adds another folder beside it.
                if (parentNode.GetFolderNode(selectedFolderInfo.Name) != null)
                {
                    if (MessageBox.Show(TheApplication.MainUIParent,
                            string.Format(CultureInfo.CurrentUICulture,
                                Resources.AskToImportExistingDirectory, selectedFolderInfo.Name),
                            Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                            MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                    {
                        return;
                    }
                }

                // Lets pending paint messages run so the closed dialog is cleared before the
                // blocking import.
                Application.DoEvents();
                Cursor currentCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                parentNode.Expand();
                // Tree refresh stays suspended during the import and is switched back on before
                // the final select and refresh; an ArgumentException also performs that reset,
                // the progress end and the cursor restore.
                LandaliaTreeBaseViewProvider.RefreshSuspended = true;
                Progress.Begin(Resources.ImportingFile, 1);

                ArchiveFolderNode node;
                try
                {
                    node = ImportDirectory(parentNode, selectedFolderInfo);
                }
                catch (ArgumentException)
                {
                    LandaliaTreeBaseViewProvider.RefreshSuspended = false;
                    parentNode.SuspendAddChildRefresh = false;
                    Progress.End();
                    Cursor.Current = currentCursor;
                    throw;
                }

                LandaliaTreeBaseViewProvider.RefreshSuspended = false;
                //Select the imported folder after finishing operation.
                UIFramework2.SelectedObject = new SelectionObject(node.ArchiveObject);
                parentNode.RefreshNode();
                Progress.End();
                Cursor.Current = currentCursor;
            }
            catch (ArgumentException exception)
            {
                MessageBox.Show(TheApplication.MainUIParent, exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        //Calculates the size of a given directory.
        //Returns a size that is greater than the max size for the import directory, if the max size is exceeded. 
        static long GetDirectorySize(DirectoryInfo directoryInfo, long size)
        {
            long folderSize = 0;
            foreach (FileInfo fileInfo in directoryInfo.GetFiles())
            {
                folderSize = folderSize + fileInfo.Length;
                if (size + folderSize > maxDirSizeForImport)
                {
                    return size + folderSize;
                }
            }

            foreach (DirectoryInfo directory in directoryInfo.GetDirectories())
            {
                // The child call starts from the same running total but returns running total plus
                // its own size, so the parent's sum counts that total again; the check can trip
                // sooner than the true size would.
                folderSize = folderSize + GetDirectorySize(directory, size);
                if (size + folderSize > maxDirSizeForImport)
                {
                    return size + folderSize;
                }
            }

            return size + folderSize;
        }

        //Determines whether the folders under the specified path have valid directory names.
        static bool IsDirectoryNameValid(string path, bool redundant)
        {
            SearchOption searchOption = redundant ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;
            // With AllDirectories every nested directory path is checked, not just the direct
            // children.
            return Directory.GetDirectories(path, "*", searchOption).Select(folder => folder.IndexOfAny(InvalidPathChars) < 0).All(result => result);
        }

        //Recursively imports the given directory.
        ArchiveFolderNode ImportDirectory(ArchiveFolderNode parentNode, DirectoryInfo directoryInfo)
        {
            // Every recursive call checks its whole subtree again, so deep trees are scanned
            // repeatedly.
            if (IsDirectoryNameValid(directoryInfo.FullName, true))
            {
                // Child-add refresh is suspended only on this level's parent and restored after
                // all children are added.
                parentNode.SuspendAddChildRefresh = true;

                var childDirectories = directoryInfo.GetDirectories();
                var childFiles = directoryInfo.GetFiles();

                ReportImportingProgress(0, directoryInfo.FullName);

                ArchiveFolderNode node = parentNode.AddNewFolder(directoryInfo.Name);

                int progress = 0;
                // If no files or folders exists in the directory then the progress count should be 1 but it should be shown as not begin 0 ;
                int progressMultiplier = 100 / Math.Max(1, childDirectories.Length + childFiles.Length);

                foreach (DirectoryInfo childDirectory in childDirectories)
                {
                    ReportImportingProgress(progress += progressMultiplier, childDirectory.FullName);
                    ImportDirectory(node, childDirectory);

                }

                foreach (FileInfo childFile in childFiles)
                {
                    ReportImportingProgress(progress += progressMultiplier, childFile.FullName);
                    // The true argument is passed through to AddExternalFile for each imported
                    // file.
                    node.AddExternalFile(childFile, true);
                }


                parentNode.SuspendAddChildRefresh = false;
                return node;
            }
            else
            {
                //The selected directory contains names that are not valid.
                throw new ArgumentException(Resources.ErrorInvalidPathName);
            }
        }

        void ReportImportingProgress(int progress, string fullName)
        {
            // Maps the 0–100 count to the 0.0–1.0 fraction passed to Progress.
            Progress.Progress((float)(progress / 100.0), fullName);     
        }

        #endregion
    }
}
