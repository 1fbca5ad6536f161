/*
 * Runs a configured external merge tool on an archive file node's files and stores the tool's
 * output path as the node's merge temp path. The first run merges the offline file with the online
 * file. Once a temp path is stored, later runs merge that earlier output with the online file, so
 * successive runs build on each other.
 */
using System.IO;
using System.Windows;
using Syritia.ObjectStore;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Windows.Input;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.MergeTools.Execution;
using BelneVel.Diff.MergeTools.Views;
using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;

namespace BelneVel.ProjectMerge.Utilities.Commands
{
    internal class ExecuteMergeToolCommand : ParameterlessCommandBase
    {
        #region Fields

        private readonly ArchiveFileNode archiveFileNode;

        private readonly IObjectStore objectStore;

        private readonly ExternalTool externalToolConfiguration;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteMergeToolCommand"/> class.
        /// </summary>
        /// <param name="externalToolConfiguration">The external tool configuration.</param>
        /// <param name="archiveFileNode">The archive file node.</param>
        /// <param name="objectStore">The object store.</param>
        public ExecuteMergeToolCommand(ExternalTool externalToolConfiguration, ArchiveFileNode archiveFileNode, IObjectStore objectStore)
        {
            this.externalToolConfiguration = externalToolConfiguration;
            this.archiveFileNode = archiveFileNode;
            this.objectStore = objectStore;
        }

        #endregion

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public override void Execute()
        {
            if (archiveFileNode == null)
            {
                return;
            }
            
            string result;
            string displayName;
            var mergeExecutor = new MergeExecutor();

            // No stored temp path means no earlier merge output exists, so the offline file is the
            // first input and supplies the dialog's display name.
            if (string.IsNullOrEmpty(archiveFileNode.MergeFileTempPath))
            {
                result = mergeExecutor.StartMergeProcessFromProjectMerge(externalToolConfiguration, archiveFileNode.OfflineExternalFile, archiveFileNode.OnlineExternalFile, objectStore);
                displayName = archiveFileNode.OfflineExternalFile.DisplayName;
            }
            else
            {
                // An earlier result replaces the offline file as input, and the display name then
                // comes from the online file.
                result = mergeExecutor.StartMergeProcessFromProjectMerge(externalToolConfiguration, archiveFileNode.MergeFileTempPath, archiveFileNode.OnlineExternalFile, objectStore);
                displayName = archiveFileNode.OnlineExternalFile.DisplayName;
            }

            // An empty result string means no output path was returned, so no dialog is shown and
            // the stored path is left as is.
            if (string.IsNullOrEmpty(result))
            {
                return;
            }

            TheApplication.ShowWpfDialog(new ExternalToolDialog(mergeExecutor, displayName));
            // If no file exists at the returned path, the earlier temp file and stored path are
            // kept untouched.
            if (!File.Exists(result))
            {
                return;
            }

            // The previous temp file is deleted before the new path replaces it, so only the
            // latest output stays on disk.
            if (!string.IsNullOrEmpty(archiveFileNode.MergeFileTempPath))
            {
                FileExtended.DeleteIfExisting(archiveFileNode.MergeFileTempPath);
            }

            archiveFileNode.MergeFileTempPath = result;
        }
    }
}
