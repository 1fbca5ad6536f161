// Stand-in for the GoXam diagram library (a commercial WPF control library, not served): only the members this code calls.
using System;

namespace Northwoods.GoXam.Model
{
    /// <summary>Node data of a tree-less graph model: a key, and optionally a group (subgraph) holding other nodes by key.</summary>
    [Serializable]
    public class GraphModelNodeData<NodeKey> : GraphLinksModelNodeData<NodeKey>
    {
    }
}
