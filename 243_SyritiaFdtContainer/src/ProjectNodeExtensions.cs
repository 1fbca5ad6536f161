namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Tells what a node of the FDT project tree is.
    /// </summary>
    public static class ProjectNodeExtensions
    {
        /// <summary>
        /// DTM nodes, channel nodes and the project (root) node; any other node is unknown.
        /// </summary>
        public static NodeType GetNodeType(this IProjectNode node)
        {
            if (node.IsRoot)
            {
                return NodeType.Project;
            }

            if (node is IDtmProxy)
            {
                return NodeType.DeviceTypeManager;
            }

            if (node is IFdtChannelProxy)
            {
                return NodeType.FdtChannel;
            }

            return NodeType.Unknown;
        }
    }
}
