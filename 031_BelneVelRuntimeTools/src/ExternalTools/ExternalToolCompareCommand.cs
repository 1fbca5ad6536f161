/*
 * Runs one tool's comparison for a given external file. It copies the file out of the archive into
 * the temporary folder, asks the user for a second file with an open-file dialog, and passes both
 * paths to ExternalFileTool.Compare. The command is enabled only while the tool's executable
 * exists on disk.
 */
using System.Windows.Forms;
using JetBrains.Annotations;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.Commands;
using System;
using System.IO;

namespace BelneVel.RuntimeTools.ExternalTools
{
    public class ExternalToolCompareCommand : Command
    {
        private readonly ExternalFileTool externalTool;
        private readonly IExternalFile selectedFile;
        public ExternalToolCompareCommand([NotNull] ExternalFileTool externalTool, IObjectStore objectStore, IExternalFile selectedFile)
        {
            ObjectStore = objectStore;
            // For a tool named "Diff" the system name becomes "RuntimeTools.Compare.Diff".
            OriginalName = "RuntimeTools.Compare." + externalTool.OriginalName;

            if (externalTool == null)
                throw new ArgumentNullException("externalTool");
            this.externalTool = externalTool;
            this.selectedFile = selectedFile;
        }

        public IObjectStore ObjectStore { get; set; }

        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            CommandStates commandState = CommandStates.Disabled;
            if (File.Exists(externalTool.ToolPath))
            {
                commandState = CommandStates.Enabled;
            }
            return commandState;
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            String extractPath;
            // A null selected file makes TryExtractFile return false, so nothing happens and no
            // dialog opens.
            if (TryExtractFile(selectedFile, out extractPath))
            {
                String comparePath = GetCompareFile();
                // Cancelling the dialog gives null, which ends the command without launching the
                // tool.
                if (comparePath == null)
                {
                    return;
                }
                // The extracted copy fills {0} and the user's chosen file fills {1} of the tool's
                // compare template.
                externalTool.Compare(extractPath, comparePath);
            }
        }

        private String GetCompareFile()
        {
            var openFileDialog = new OpenFileDialog();
            // ShowDialog is modal, so OnExecute waits here until the user picks a file or cancels.
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                return openFileDialog.FileName;
            }
            return null;
        }

        private bool TryExtractFile(IExternalFile externalFile, out String path)
        {
            if (externalFile != null)
            {
                IArchiveFile archiveFile = ExternalFilesUtilities.GetArchiveFile(externalFile, ObjectStore);
                string tempPath = Path.GetTempPath();
                // Only the last segment of the archive path is kept, so a/x.cfg and b/x.cfg both
                // map to x.cfg in the temporary folder.
                string fileName = Path.GetFileName(externalFile.ArchiveFolderPath);
                string combine = Path.Combine(tempPath, fileName);
                archiveFile.Copy(new FileInfo(combine), false, true);
                path = combine;
                return true;
            }
            path = null;
            return false;
        }
    }
}
