// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>A behavior is about to be removed from a component.</summary>
    public class BehaviorRemovingEventArgs : EventArgs
    {
        public BehaviorRemovingEventArgs(IBehavior behavior)
        {
            this.Behavior = behavior;
        }

        public IBehavior Behavior { get; }
    }
}
