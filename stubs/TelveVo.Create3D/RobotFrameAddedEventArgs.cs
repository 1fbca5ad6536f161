// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Raised after a tool or base frame was added to a robot controller.</summary>
    public class RobotFrameAddedEventArgs : EventArgs
    {
        public RobotFrameAddedEventArgs(IRobotFrame robotFrame)
        {
            this.RobotFrame = robotFrame;
        }

        public IRobotFrame RobotFrame { get; }
    }
}
