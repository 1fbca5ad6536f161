namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    using BelneVel.AtomsServices.Commands;
    using BelneVel.ProjectMerge.Properties;

    /// <summary>
    /// Provides a merge node for the external files part of the controller in the file system.
    /// </summary>
    internal class ControllerExternalFilesMergeNode : ArchiveFolderNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ControllerExternalFilesMergeNode"/> class.
        /// </summary>
        /// <param name="parentNode">
        /// The parent merge tree node
        /// </param>
        /// <param name="mergeManager">The project merge manager instance.</param>
        public ControllerExternalFilesMergeNode(
            MergeTreeBaseNode parentNode,
            ProjectMergeManager mergeManager)
            : base(
                  parentNode,
                  Resources.MergeNodeExternalFiles,
                  mergeManager,
                  ExternalFilesUtilities.GetExternalFilesRepository(mergeManager.OfflineObjectStore, mergeManager.OfflineController),
                  ExternalFilesUtilities.GetExternalFilesRepository(mergeManager.OnlineObjectStore, mergeManager.OnlineController))
        {
        }
    }
}
