// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>How a motion target's position is given.</summary>
    public enum TargetMode
    {
        Local,
        ABC,
        AxisAngle,
        TargetMatrix,
        // The modes the ILF touch-up (135) sets: a pose in the base frame, or in axis values.
        Base,
        Joint
    }
}
