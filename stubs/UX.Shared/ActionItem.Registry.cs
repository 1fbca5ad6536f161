// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using Caliburn.Micro;

namespace TelveVo.UX.Shared
{
    public partial class ActionItem
    {
        /// <summary>The host's command registry.</summary>
        protected ICommandRegistry CommandRegistry => IoC.Get<ICommandRegistry>();
    }
}
