// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D.Rrs
{
    /// <summary>The interpolation of an RRS motion target.</summary>
    public enum RrsMotionType
    {
        JointInterpolation,
        LinearInterpolation,
        CircularVia,
    }
}
