namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    using BelneVel.ProjectMerge.Properties;

    /// <summary>
    /// Provides a merge node for the PLC project of a controller (the data of the MP tool), which
    /// is merged only in whole.
    /// </summary>
    internal class PlcNode : ControllerExternalToolMergeNode
    {
        /// <summary>
        /// The name of the tool whose repository holds the PLC project.
        /// </summary>
        private static readonly string[] PlcToolNames = { "MP" };

        /// <summary>
        /// The display name of the node.
        /// </summary>
        private const string PlcDisplayName = "PLC";

        /// <summary>
        /// Initializes a new instance of the <see cref="PlcNode"/> class.
        /// </summary>
        /// <param name="parentNode">The parent merge tree node.</param>
        /// <param name="mergeManager">The project merge manager instance.</param>
        public PlcNode(MergeTreeBaseNode parentNode, ProjectMergeManager mergeManager)
            : base(parentNode, mergeManager, PlcDisplayName, Resources.MergeNodeIOConfigIcon, PlcToolNames)
        {
        }
    }
}
