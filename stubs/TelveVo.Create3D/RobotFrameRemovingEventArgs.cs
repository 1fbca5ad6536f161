// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Raised before a tool or base frame is removed from a robot controller.</summary>
    public class RobotFrameRemovingEventArgs : EventArgs
    {
        public RobotFrameRemovingEventArgs(IRobotFrame robotFrame)
        {
            this.RobotFrame = robotFrame;
        }

        public IRobotFrame RobotFrame { get; }
    }
}
