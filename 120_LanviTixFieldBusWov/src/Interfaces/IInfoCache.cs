/*
 * Contract that looks up the KRC node for a node type.
 */
namespace LanviTix.FieldBus.Wov.Interfaces
{
    using LanviTix.FieldBus.Interfaces;

    public interface IInfoCache
    {
        INode GetKrcNode(NodeType nodeType);
    }
}
