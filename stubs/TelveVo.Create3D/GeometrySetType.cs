// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public enum GeometrySetType
    {
        Line,
        Triangle,
        LineSet = Line,
        Mesh = 2
        // Name of the kLib modules (209).
        ,TriangleSet = Triangle
    }
}
