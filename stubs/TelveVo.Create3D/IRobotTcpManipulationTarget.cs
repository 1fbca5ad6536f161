// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A manipulation target that moves a robot's TCP to a frame or an item's position.</summary>
    public partial interface IRobotTcpManipulationTarget : IManipulationTarget
    {
        /// <summary>The controller of the robot whose TCP the target moves.</summary>
        IRobotController RobotController { get; }

        void MoveToFrame(IPositionFrame frame);

        void MoveToItem(object item);

        /// <summary>The controller of the robot whose TCP the target moves.</summary>
        IRobotController Controller { get; }
    }
}
