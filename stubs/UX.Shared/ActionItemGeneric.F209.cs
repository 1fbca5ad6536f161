// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public abstract partial class ActionItem<T>
    {
        protected ActionItem(string id, string content, string icon, string shortcut, string controlType)
            : this(id, content, icon, shortcut, controlType, false, true)
        {
        }

        /// <summary>The application context (e.g. "Configure") in which the ribbon shows the item.</summary>
        public string ContextFilter { get; set; }
    }
}
