// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>One set of a geometry (lines, triangles ...).</summary>
    public partial interface IGeometrySet
    {
        /// <summary>The feature that produced the set.</summary>
        IFeature Feature { get; }

        bool IsValid { get; }

        IMaterial Material { get; set; }

        /// <summary>Removes the set from its feature.</summary>
        void Delete();

        BoundBox BoundBox { get; }
        bool IsVisible { get; }
    }
}
