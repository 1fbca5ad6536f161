// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>A behavior was added to a component.</summary>
    public class BehaviorAddedEventArgs : EventArgs
    {
        public BehaviorAddedEventArgs(IBehavior behavior)
        {
            this.Behavior = behavior;
        }

        public IBehavior Behavior { get; }
    }
}
