// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public abstract partial class ActionItem<T>
    {
        /// <summary>A visible button command without icon or shortcut.</summary>
        protected ActionItem(string id, string content)
            : this(id, content, null, null, "Button", false, true)
        {
        }
    }
}
