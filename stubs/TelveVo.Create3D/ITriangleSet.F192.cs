// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;

namespace TelveVo.Create3D
{
    public partial interface ITriangleSet
    {
        bool IsVisible { get; set; }

        /// <summary>The point indices, three for each triangle.</summary>
        IList<int> Triangles { get; }

        void AddPoints(IEnumerable<Vector3> points);

        void AddTriangles(IEnumerable<int> pointIndices);

        /// <summary>Takes the other set's points and triangles into this one, if both have the same material.</summary>
        bool MergeSetBase(ITriangleSet other);
    }
}
