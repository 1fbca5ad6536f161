// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>A manipulation target that moves a robot position (a statement's frame).</summary>
    public interface IRobotPositionManipulationTarget : IManipulationTarget
    {
    }
}
