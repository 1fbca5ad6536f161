// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>One node of a node list handed to a geometry operation.</summary>
    public partial class NodeListEntry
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

        public ISimNode SimNode => this.Node;
        public NodeEntryScope EntryScope => this.Scope;
        public NodeEntryType EntryType => this.Type;
    }
}
