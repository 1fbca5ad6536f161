/*
 * Reaches simulation nodes of the robot the kinematic tracker currently holds for a controller,
 * and computes a flange position as the flange node's world position minus the robot world node's
 * world position.
 */
using System.ComponentModel.Composition;
using LanviTix.SafetyConfiguration.Contracts.Interfaces;
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.InfrastructureServices
{
    [Export(typeof(IRobotPositionProvider))]
    public sealed class RobotPositionProvider : IRobotPositionProvider
    {
        private readonly IKinematicTracker kinematicTracker;
        [ImportingConstructor]
        public RobotPositionProvider(
            [Import] IKinematicTracker kinematicTracker)
        {
            this.kinematicTracker = kinematicTracker;
        }

        public ISimNode GetFlange(string controllerId)
        {
            // Returns null when the tracker has no current robot for the identifier.
            return kinematicTracker.GetCurrentRobot(controllerId)?.Controller.FlangeNode;
        }

        public Vector3 GetFlangePositionInWorld(string controllerId)
        {
            // Both positions come from world transformations; for example, a flange at (1, 2, 3)
            // and a robot world node at (1, 0, 0) give (0, 2, 3).
            var flangeNodePosition = GetFlange(controllerId).TransformationInWorld.GetP();
            var worldNodePosition = GetRobotWorldNode(controllerId).TransformationInWorld.GetP();
            var robotPosition = flangeNodePosition - worldNodePosition;
            return robotPosition;
        }

        public ISimNode GetRobotRootNode(string controllerId)
        {
            return kinematicTracker.GetCurrentRobot(controllerId)?.Component.RootNode;
        }

        public ISimNode GetRobotWorldNode(string controllerId)
        {
            return kinematicTracker.GetCurrentRobot(controllerId)?.RobotController.RobotWorldNode;
        }
    }
}
