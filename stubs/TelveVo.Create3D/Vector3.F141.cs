// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Vector3
    {
        /// <summary>The dot product a . b.</summary>
        public static double operator *(Vector3 a, Vector3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;

        /// <summary>The angle between two vectors in radians (0 when one of them has no length).</summary>
        public static double AngleBetween(Vector3 a, Vector3 b)
        {
            double lengths = a.Length * b.Length;
            if (lengths <= 0)
            {
                return 0;
            }

            return System.Math.Acos(System.Math.Max(-1, System.Math.Min(1, (a * b) / lengths)));
        }
    }
}
