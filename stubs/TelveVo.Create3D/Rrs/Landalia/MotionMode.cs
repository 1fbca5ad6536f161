// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs.Landalia
{
    /// <summary>The motion modes of the robot controller simulation (standard, dynamic, path, eco).</summary>
    public enum MotionMode
    {
        MVP,
        MVD,
        MVPT,
        MVE
    }
}
