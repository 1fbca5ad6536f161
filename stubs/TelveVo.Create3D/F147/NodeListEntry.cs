// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A node in a collision detector's list, with how much of it is tested.</summary>
    public class NodeListEntry
    {
        public NodeListEntry(ISimNode node, NodeEntryScope scope, NodeEntryType type)
        {
            this.Node = node;
            this.Scope = scope;
            this.Type = type;
        }

        public ISimNode Node { get; }

        public NodeEntryScope Scope { get; }

        public NodeEntryType Type { get; }
    }
}
