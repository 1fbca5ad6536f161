// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public abstract partial class ActionItem
    {
        /// <summary>A command that sets its texts itself.</summary>
        protected ActionItem()
            : this(null, null, null)
        {
        }
    }
}
