// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface ITeachContext
    {
        /// <summary>Gets the robot being taught.</summary>
        IRobot ActiveRobot { get; }

        /// <summary>Gets the jog target that moves the active robot's TCP.</summary>
        IRobotTcpManipulationTarget ActiveRobotTarget { get; }
    }
}
