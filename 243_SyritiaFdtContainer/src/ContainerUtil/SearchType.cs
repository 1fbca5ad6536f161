namespace Syritia.Fdt.ContainerUtil
{
    /// <summary>
    /// How <see cref="TreeMethods.TraversingTree"/> walks the project tree.
    /// </summary>
    public enum SearchType
    {
        /// <summary>Depth first: a node's whole subtree before its next sibling.</summary>
        TopDown,

        /// <summary>Level by level: all nodes of one depth before the next depth.</summary>
        BreadthFirst,
    }
}
