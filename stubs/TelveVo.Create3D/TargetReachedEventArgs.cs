// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>The RRS controller reached a target.</summary>
    public class TargetReachedEventArgs : EventArgs
    {
        public TargetReachedEventArgs(int targetId, TargetReachedEventType eventType)
        {
            this.TargetId = targetId;
            this.EventType = eventType;
        }

        public int TargetId { get; }

        public TargetReachedEventType EventType { get; }
    }
}
