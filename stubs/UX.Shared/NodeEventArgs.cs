// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    /// <summary>Raised by a tree view for one of its nodes.</summary>
    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeNodeEx node)
        {
            Node = node;
        }

        public TreeNodeEx Node { get; }
    }
}
