// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public abstract partial class ActionItem<T>
    {
        /// <summary>Name of the icon shown for the command.</summary>
        public string IconName { get; protected set; }

        public object Tag { get; set; }
    }
}
