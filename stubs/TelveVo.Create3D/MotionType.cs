// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>How the robot moves to a motion target.</summary>
    public enum MotionType
    {
        Joint,
        Linear
    }
}
