// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial interface IRobotController
    {
        /// <summary>Raised when the robot is attached to another world node.</summary>
        event EventHandler RobotWorldNodeChanged;

        /// <summary>The node the robot's base stands on.</summary>
        ISimNode RobotWorldNode { get; }

        /// <summary>The robot's root node.</summary>
        ISimNode RootNode { get; }

        /// <summary>The robot's flange node (where tools are attached).</summary>
        ISimNode FlangeNode { get; }
    }
}
