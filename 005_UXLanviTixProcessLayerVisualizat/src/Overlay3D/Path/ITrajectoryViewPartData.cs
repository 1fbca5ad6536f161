/*
 * Extends view part data with a target position statement, a robot controller, a base frame and
 * trajectory part info.
 */
namespace UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.Path
{
    using UX.LanviTix.ProcessLayer.Visualization3D.Overlay3D.ProcessPath;
    using TelveVo.Create3D;

    public interface ITrajectoryViewPartData : IViewPartData
    {
        IRobotFrame Base { get; }

        ITrajectoryViewPartInfo PartInfo { get; }

        IRobotController RobotController { get; }

        IPositionStatement TargetStatement { get; }
    }
}
