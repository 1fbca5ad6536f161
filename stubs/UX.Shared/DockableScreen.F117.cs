// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using Caliburn.Micro;

namespace TelveVo.UX.Shared
{
    public abstract partial class DockableScreen
    {
        /// <summary>The host's screen is of Caliburn.Micro 3: its deactivation event takes synchronous handlers.</summary>
        public new event EventHandler<DeactivationEventArgs> Deactivated;
    }
}
