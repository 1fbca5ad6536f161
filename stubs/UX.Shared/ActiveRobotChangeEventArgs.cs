// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    /// <summary>Raised by the teach context when another robot becomes the active one.</summary>
    public class ActiveRobotChangeEventArgs : EventArgs
    {
        public ActiveRobotChangeEventArgs(IRobot oldRobot, IRobot newRobot)
        {
            this.NewRobot = newRobot;
        }

        public IRobot NewRobot { get; }
    }
}
