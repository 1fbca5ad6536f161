namespace LanviTix.FieldBus.Wov.Interfaces
{
    using Syritia.SignalConnection.Bus;
    using LanviTix.FieldBus.Interfaces;
    using LanviTix.FieldBus.Implementation.PluginManagement;

    /// <summary>
    /// Looks up the KRC node for a given node type.
    /// </summary>
    public interface IInfoCache
    {
        INode GetKrcNode(NodeType nodeType);
    }
}
