// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.Generic;
using System.Windows.Media.Media3D;

namespace TelveVo.Create3D
{
    public partial interface ITriangleSet : IGeometrySet
    {
        IList<Vector3> Points { get; }

        int PointCount { get; }

        void AddPoint(Vector3 point);

        void AddTriangle(int first, int second, int third);

        /// <summary>The set's points and triangles as a WPF mesh.</summary>
        MeshGeometry3D ToMeshGeometry3D();

        bool IsVisible { get; set; }

        /// <summary>The point indices, three for each triangle.</summary>
        IList<int> Triangles { get; }

        void AddPoints(IEnumerable<Vector3> points);

        void AddTriangles(IEnumerable<int> pointIndices);

        /// <summary>Takes the other set's points and triangles into this one, if both have the same material.</summary>
        bool MergeSetBase(ITriangleSet other);

        int TriangleCount { get; }
    }
}
