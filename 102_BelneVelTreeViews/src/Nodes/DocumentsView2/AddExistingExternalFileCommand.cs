using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.Archive;
using BelneVel.AFApplicationCore;
using BelneVel.TreeViews.EditCommands;
using BelneVel.TreeViews.StructureProviders;

namespace BelneVel.TreeViews.Nodes.DocumentsView2
{
    /// <summary>
    /// Adds an existing file from archive browser.
    /// </summary>
    class AddExistingExternalFileCommand : EditBaseCommand
    {
        private string externalFileOpenDialogInitialDir;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddExistingExternalFileCommand"/> class
        /// </summary>
        /// <param name="site">The site to use for this command handler</param>
        /// <param name="originalCommandName">The original command name</param>
        public AddExistingExternalFileCommand(ISite site, String originalCommandName)
            : base(site, originalCommandName)
        {
        }

        /// <summary>
        /// Gets the command state for the current context of the archive browser
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="parameters">parameters</param>
        /// <returns>the command state</returns>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            return GetSelectedLandaliaTreeBaseNode() is ArchiveFolderNode ? CommandStates.Enabled : CommandStates.Nothing;
        }

        /// <summary>
        /// Adds an existing file from archive browser
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="parameters">parameters</param>
        protected override void DoExecute(object context, params object[] parameters)
        {
            ArchiveFolderNode folderNode = GetSelectedLandaliaTreeBaseNode() as ArchiveFolderNode;
            if (folderNode == null)
            {
                return;
            }

            // The object store has to be an archive folder to reach the archive that wraps the
            // batch update.
            IArchiveFolder archiveDocuments = ObjectStore as IArchiveFolder;

            if (archiveDocuments == null)
            {
                folderNode.Provider.Logger.AddError("ErrorAddingFileInternal");
                return;
            }

            OpenFileDialog ofd = new OpenFileDialog
                                 {
                                     Multiselect = true,
                                     Filter = Resources.TxtAddExternalFileMaskImport,
                                     FilterIndex = 1,
                                     CheckPathExists = false,
                                     CheckFileExists = true,
                                     Title = Resources.TxtCaptionImportExternal
                                 };
            ofd.FileOk += (sender, cancelEventArgs) =>
                            {
                                // Check max file count, mustn't be over the given limit
                                var of = sender as OpenFileDialog;
                                // Cancelling in FileOk keeps the dialog open, so the user can
                                // narrow a selection above 200 files without starting over.
                                if (of != null && of.FileNames.Length <= 200)
                                {
                                    // All is well, continue processing
                                    return;
                                }
                                cancelEventArgs.Cancel = true;
                                MessageBox.Show(TheApplication.MainUIParent,
                                    string.Format(Resources.ErrorTooManyFiles, 200),
                                    folderNode.Provider.CommonResources.GetString("Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                            };

            if (!string.IsNullOrEmpty(externalFileOpenDialogInitialDir))
            {
                ofd.InitialDirectory = externalFileOpenDialogInitialDir;
            }

            if (ofd.ShowDialog(UIFramework2.UIParent as IWin32Window) != DialogResult.OK)
            {
                return;
            }

            int numFiles = ofd.FileNames.Length;
            // Progress counts from 1, matching the total file count passed to Begin.
            int progress = 1;
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            LandaliaTreeBaseViewProvider.RefreshSuspended = true;
            Progress.Begin(Resources.ImportingFile, numFiles);
            IArchive archive = archiveDocuments.Archive;
            try
            {
                // The file additions are batched inside BeginUpdate, and EndUpdate runs in the
                // finally even when an add throws.
                archive.BeginUpdate();
                foreach (var file in ofd.FileNames)
                {
                    Progress.Progress(progress++, file);

                    FileInfo f = new FileInfo(file);
                    folderNode.AddExternalFile(f);

                    // save initial dir only after successful add,
                    // since the user shouldnt have to open all files in one go
                    externalFileOpenDialogInitialDir = f.DirectoryName;
                }
            }
            finally
            {
                archive.EndUpdate();
            }
            // Skipped if an add throws, which leaves refresh suspended and the progress display
            // open.
            LandaliaTreeBaseViewProvider.RefreshSuspended = false;
            folderNode.RefreshNode(true);
            Cursor.Current = currentCursor;
            Progress.End();
            UIFramework2.StatusText = "Done";
        }
    }
}
