/*
 * Per-controller access to robot scene nodes (the flange, the root node and the world node) and to
 * the flange position in world coordinates.
 */
using TelveVo.Create3D;

namespace LanviTix.SafetyConfiguration.Contracts.Interfaces
{
    public interface IRobotPositionProvider
    {
        ISimNode GetFlange(string controllerId);

          Vector3 GetFlangePositionInWorld(string controllerId);

        ISimNode GetRobotRootNode(string controllerId);

        ISimNode GetRobotWorldNode(string controllerId);
    }
}
