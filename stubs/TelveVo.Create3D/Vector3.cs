// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Vector3
    {
        public Vector3()
        {
        }

        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>A vector with a fourth (homogeneous) component.</summary>
        public Vector3(double x, double y, double z, double w)
            : this(x, y, z)
        {
            W = w;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double W { get; set; }

        /// <summary>The cross product a x b.</summary>
        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        }

        public double Length => System.Math.Sqrt(this.X * this.X + this.Y * this.Y + this.Z * this.Z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        public static Vector3 operator *(double factor, Vector3 v) => new Vector3(factor * v.X, factor * v.Y, factor * v.Z);

        public static Vector3 operator *(Vector3 v, double factor) => factor * v;

        public static Vector3 operator /(Vector3 v, double divisor) => new Vector3(v.X / divisor, v.Y / divisor, v.Z / divisor);

        /// <summary>Scales this vector to length 1 (the zero vector stays).</summary>
        public void Normalize()
        {
            double length = this.Length;
            if (length > 0)
            {
                this.X /= length;
                this.Y /= length;
                this.Z /= length;
            }
        }
    }
}
