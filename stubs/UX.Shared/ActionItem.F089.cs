// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public abstract partial class ActionItem<T>
    {
        /// <summary>A visible command.</summary>
        protected ActionItem(string id, string content, string icon, string shortcut, string controlType, bool background)
            : this(id, content, icon, shortcut, controlType, background, true)
        {
        }
    }
}
