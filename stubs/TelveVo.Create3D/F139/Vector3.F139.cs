// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Vector3
    {
        /// <summary>The vector scaled by a factor.</summary>
        public static Vector3 operator *(Vector3 v, double factor) => new Vector3(v.X * factor, v.Y * factor, v.Z * factor);

        /// <summary>The difference of two vectors.</summary>
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        /// <summary>True when every coordinate differs from the other's by at most the threshold.</summary>
        public bool EqualsThreshold(Vector3 other, double threshold)
        {
            return other != null
                   && System.Math.Abs(this.X - other.X) <= threshold
                   && System.Math.Abs(this.Y - other.Y) <= threshold
                   && System.Math.Abs(this.Z - other.Z) <= threshold;
        }
    }
}
