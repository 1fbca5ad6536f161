// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using TelveVo.Create3D;

namespace TelveVo.UX.Shared
{
    public partial interface ITeachContext
    {
        event EventHandler<ActiveRobotChangeEventArgs> ActiveRobotChanged;

        /// <summary>Gets the robot being taught.</summary>
        IRobot ActiveRobot { get; }

        /// <summary>Gets the jog target that moves the active robot's TCP.</summary>
        IRobotTcpManipulationTarget ActiveRobotTarget { get; }
    }
}
