namespace LanviTix.ProgrammingCore.Tree
{
    using TelveVo.Create3D;

    /// <summary>
    ///     Represent a tree extension context.
    /// </summary>
    public interface ITreeExtensionContext
    {
        /// <summary>
        /// Gets the node that is being extended. The descriptions, contents and brush overrides
        /// added through this context are attached to this node.
        /// </summary>
        IExtensibleNode Node { get; }

        /// <summary>
        ///     Adds a property row.
        /// </summary>
        /// <param name="description">The description.</param>
        void AddDescription(IAdditionalNodeDescription description);

        /// <summary>
        ///     Adds an additional content.
        /// </summary>
        /// <param name="content">The content.</param>
        void AddContent(IAdditionalNodeContent content);

        /// <summary>
        ///     Adds an node brush override.
        /// </summary>
        /// <param name="brushOverride">The brush override.</param>
        void AddBrushOverride(INodeBrushOverride brushOverride);
    }
}
