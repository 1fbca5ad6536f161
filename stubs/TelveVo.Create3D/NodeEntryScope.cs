// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Which part of a node an entry of a node list takes (the node only or with its children).</summary>
    public enum NodeEntryScope
    {
        Node,
        NodeAndChildren,
        // Names of the collision detector's lists (147).
        OneObject = Node,
        Hierarchy = NodeAndChildren,
        // Names of the kLib collision detector (209).
        Geometry = 2,
        Box = 3,
        Exclusive = Node,
        // Names of the snapper's node lists (021).
        Self = Node,
        SelfAndChildren = NodeAndChildren,
    }
}
