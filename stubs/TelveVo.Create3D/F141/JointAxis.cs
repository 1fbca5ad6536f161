// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Axis and direction of a rotational joint (P = positive, N = negative).</summary>
    public enum JointAxis
    {
        PxRx,
        PyRy,
        PzRz,
        NxRx,
        NyRy,
        NzRz
    }
}
