// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>A position of a snapped path, with the normals of the surfaces it lies on.</summary>
    public partial interface ISnapperPosition : IPosition, ISnapperPropertyContainer
    {
        IList<Vector3> SurfaceNormals { get; }

        ISnapperPosition Clone();

        /// <summary>The node of the scene the position was snapped on (null when none).</summary>
        ISimNode Node { get; set; }
    }
}
