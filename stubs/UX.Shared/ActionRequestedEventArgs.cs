// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.UX.Shared
{
    /// <summary>Raised by a tree view before it runs a clipboard or delete action; Handled stops its own action.</summary>
    public class ActionRequestedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}
