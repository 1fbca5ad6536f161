// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>The frame in which positions are edited.</summary>
    public enum CoordinateSystem
    {
        World,
        Parent,
        Object
    }
}
