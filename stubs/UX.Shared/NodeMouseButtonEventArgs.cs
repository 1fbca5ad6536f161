// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    /// <summary>Raised by a tree view when a node was clicked.</summary>
    public partial class NodeMouseButtonEventArgs : EventArgs
    {
        public NodeMouseButtonEventArgs(TreeNodeEx node)
        {
            Node = node;
        }

        public TreeNodeEx Node { get; }

        /// <summary>Set by a handler that has dealt with the click; the tree then does nothing more.</summary>
        public bool Handled { get; set; }
    }
}
