// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
namespace TelveVo.UX.Shared
{
    public partial class ActionItem
    {
        /// <summary>An item named after its type (e.g. "GetVersionCommand"), shown as a button.</summary>
        protected ActionItem()
            : this(string.Empty, string.Empty, null)
        {
            this.Id = this.GetType().Name;
            this.Content = this.Id;
        }
    }
}
