// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.ComponentModel;

namespace TelveVo.Create3D
{
    /// <summary>The host's move/rotate tool: the frame in which it edits positions.</summary>
    public partial interface ITranslationRotationService : INotifyPropertyChanged
    {
        CoordinateSystem CoordinateSystem { get; set; }

        IManipulationTarget CreateRobotManipulationTarget(IRobot robot);

        /// <summary>A jog target that moves the TCP of the controller's robot.</summary>
        IRobotTcpManipulationTarget CreateRobotManipulationTarget(IRobotController controller);

        /// <summary>The object the move/rotate tool is shown on; null hides the tool.</summary>
        object Target { get; set; }
    }
}
