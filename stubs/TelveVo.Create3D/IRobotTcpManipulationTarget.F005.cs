// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial interface IRobotTcpManipulationTarget
    {
        /// <summary>The controller of the robot whose TCP the target moves.</summary>
        IRobotController Controller { get; }
    }
}
