// Stand-in for the 3D host viewport (part of the host program, not available here): only the members this code calls.
using System.Windows.Media.Media3D;
using TelveVo.Create3D;

namespace TelveVo.UX.Viewport
{
    /// <summary>Conversions of the viewport's handles.</summary>
    public static class HandleHelpers
    {
        /// <summary>The host vector scaled by the factor, as a WPF point (e.g. millimetres to metres with 0.001).</summary>
        public static Point3D ScaledTo(Vector3 vector, double scale)
        {
            return new Point3D(vector.X * scale, vector.Y * scale, vector.Z * scale);
        }
    }
}
