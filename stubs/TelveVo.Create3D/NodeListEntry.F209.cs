// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class NodeListEntry
    {
        public ISimNode SimNode => this.Node;
        public NodeEntryScope EntryScope => this.Scope;
        public NodeEntryType EntryType => this.Type;
    }
}
