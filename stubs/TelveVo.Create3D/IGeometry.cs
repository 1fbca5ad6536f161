// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    /// <summary>Geometry of a node or a geometry feature: a list of geometry sets.</summary>
    public partial interface IGeometry
    {
        IList<IGeometrySet> GeometrySets { get; }

        IGeometrySet CreateGeometrySet(GeometrySetType type);

        void Clear();

        /// <summary>Adds copies of this geometry's sets to <paramref name="target"/>.</summary>
        void CloneGeometrySets(IGeometry target);
    }
}
