namespace BelneVel.FieldbusMerge.Interfaces
{
    /// <summary>
    ///     A proxy class for virtual node
    /// </summary>
    public interface IVirtualDtmTreeNodeProxy : IDtmTreeNodeProxy
    {
        /// <summary>
        ///     Gets a reference to the partner node proxy.
        /// </summary>
        IDtmTreeNodeProxy Partner { get; }
    }
}
