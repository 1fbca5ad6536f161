// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Collections.ObjectModel;

namespace TelveVo.Create3D
{
    /// <summary>One result of a collision or distance test between two nodes.</summary>
    public interface ICollisionRecord
    {
        ISimNode NodeA { get; }
        IFeature FeatureA { get; }
        IGeometrySet GeometrySetA { get; }
        Vector3 PointA { get; }
        ISimNode NodeB { get; }
        IFeature FeatureB { get; }
        IGeometrySet GeometrySetB { get; }
        Vector3 PointB { get; }
        bool IsMinimumDistance { get; }
        double Distance { get; }
        ReadOnlyCollection<IntersectingGeometry> Intersections { get; }
    }
}
