// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.

namespace TelveVo.UX.Shared
{
    public partial class ActionItem
    {

        public string IconName => this.Icon;

        public object Tag { get; set; }
    }
}
