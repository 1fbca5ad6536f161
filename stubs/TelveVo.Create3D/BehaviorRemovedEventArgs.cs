// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Raised after a behaviour was removed from a component.</summary>
    public class BehaviorRemovedEventArgs : EventArgs
    {
        public BehaviorRemovedEventArgs(string behaviorName)
        {
            BehaviorName = behaviorName;
        }

        public string BehaviorName { get; }
    }
}
