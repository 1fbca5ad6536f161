// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>What the host's manipulator moves: a frame, the robot by jogging, by joints, in world coordinates.</summary>
    public enum ManipulationMode
    {
        Default,
        Translate,
        Jog,
        JointManipulation,
        World,
        TransRot,
        TeachPoint,
    }
}
