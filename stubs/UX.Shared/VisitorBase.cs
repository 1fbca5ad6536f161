// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    /// <summary>Visitor over the nodes of a host tree; each node calls Visit for itself.</summary>
    public abstract class VisitorBase
    {
        public abstract void Visit(TreeNode node);
    }
}
