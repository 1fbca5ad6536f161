// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Raised by a tree view when the mouse enters or leaves a node.</summary>
    public class NodeMouseEventArgs : NodeEventArgs
    {
        public NodeMouseEventArgs(TreeNodeEx node)
            : base(node)
        {
        }
    }
}
