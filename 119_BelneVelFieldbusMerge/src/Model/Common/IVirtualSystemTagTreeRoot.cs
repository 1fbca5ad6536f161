namespace BelneVel.FieldbusMerge.Model.Common
{

    /// <summary>
    ///     It's an interface that defines a capabilities to provides the VirtualDtmTreeNodeProxyRoot and and
    ///     SystemTagTree from it.
    /// </summary>
    public interface IVirtualSystemTagTreeRoot
    {
        /// <summary>
        ///     Gets the system tag tree root.
        /// </summary>
        /// <value>
        ///     The system tag tree root.
        /// </value>
        SystemTagTree SystemTagTreeRoot { get; }

        /// <summary>
        ///     Gets the virtual node root.
        /// </summary>
        /// <value>
        ///     The virtual node root.
        /// </value>
        VirtualDtmTreeNodeProxy VirtualNodeRoot { get; }
    }
}
