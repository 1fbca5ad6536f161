// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Windows.Media.Media3D;

namespace TelveVo.Create3D
{
    public partial interface ITriangleSet
    {
        /// <summary>The set's points and triangles as a WPF mesh.</summary>
        MeshGeometry3D ToMeshGeometry3D();
    }
}
