// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial class TreeNodeEx
    {
        /// <summary>Called when the node has been expanded.</summary>
        public virtual void OnExpanded()
        {
        }

        /// <summary>Called when the node has been collapsed.</summary>
        public virtual void OnCollapsed()
        {
        }
    }
}
