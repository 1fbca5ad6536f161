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
        // Names of the kLib converter (209).
        ,X = PxRx,
        Y = PyRy,
        Z = PzRz,
        NegativeX = NxRx,
        NegativeY = NyRy,
        NegativeZ = NzRz,
        Positive_X = PxRx,
        Positive_Y = PyRy,
        Positive_Z = PzRz,
        Negative_X = NxRx,
        Negative_Y = NyRy,
        Negative_Z = NzRz
    }
}
