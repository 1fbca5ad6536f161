// Stand-in for the 3D host viewport (part of the host program, not available here): only the members this code calls.
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace TelveVo.UX.Viewport
{
    /// <summary>Geometry of the viewport's labels (the host renders the text; here the label is an empty model in its colours).</summary>
    public static class GeometryCreator
    {
        public static GeometryModel3D CreateTextLabelModel3D(string text, Brush foreground, Brush background, double fontSize, double padding, bool isWireFrame,
            Point3D position, Vector3D horizontalDirection, Vector3D verticalDirection, double horizontalAlignment, double verticalAlignment, bool isDoubleSided)
        {
            var material = new DiffuseMaterial(foreground);
            return new GeometryModel3D(new MeshGeometry3D(), material) { BackMaterial = new DiffuseMaterial(background) };
        }
    }
}
