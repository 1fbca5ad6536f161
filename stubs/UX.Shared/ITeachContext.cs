// Stand-in for the 3D host shared UI API (the host program is not available here): only the members this code calls.
using System;
using TelveVo.UX.Shared;

namespace TelveVo.Create3D
{
    /// <summary>The host's teach context (the positions being taught).</summary>
    public partial interface ITeachContext
    {
        void ClearContext();

        /// <summary>Whether a teach action runs.</summary>
        bool IsActive { get; }

        event EventHandler<ActiveRobotChangeEventArgs> ActiveRobotChanged;

        /// <summary>Gets the robot being taught.</summary>
        IRobot ActiveRobot { get; }

        /// <summary>Gets the jog target that moves the active robot's TCP.</summary>
        IRobotTcpManipulationTarget ActiveRobotTarget { get; }
    }
}
