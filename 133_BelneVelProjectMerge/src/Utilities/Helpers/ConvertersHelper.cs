/*
 * Decides whether the external files present on an archive file node were all added as extensions.
 */
using BelneVel.Atoms.Device;
using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;
using BelneVel.Controls.TreeList;
using BelneVel.Diff.MergeTools.Execution;
using BelneVel.ProjectMerge.Utilities.Helpers;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.MergeTools.DataContracts.Enums;
using BelneVel.Diff.MergeTools.DataContracts;
using BelneVel.Diff.ViewModels.Adapter;

namespace BelneVel.ProjectMerge.Utilities.Helpers
{
    /// <summary>
    /// Helpers for the converters.
    /// </summary>
    public static class ConvertersHelper
    {
        /// <summary>
        /// Returns true only when at least one file exists and every present file has AdditionType
        /// Extension. Both files null gives false, an offline Extension file with a null online
        /// file gives true, and an offline Extension file with an online file of another type gives
        /// false.
        /// </summary>
        internal static bool OnlineAndOfflineFilesAreAutomatic(ArchiveFileNode archiveFileNode)
        {
            if (archiveFileNode.OfflineExternalFile == null && archiveFileNode.OnlineExternalFile == null)
            {
                return false;
            }

            if (archiveFileNode.OfflineExternalFile != null
                && (archiveFileNode.OfflineExternalFile.Manifest.AdditionType != ExternalFileAdditionType.Extension))
            {               
                return false;
            }

            if (archiveFileNode.OnlineExternalFile != null
             && (archiveFileNode.OnlineExternalFile.Manifest.AdditionType != ExternalFileAdditionType.Extension))
            {
                return false;
            }

            return true;
        }
    }
}
