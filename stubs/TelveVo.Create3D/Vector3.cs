// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Windows.Media.Media3D;
using System;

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

        public static explicit operator Point3D(Vector3 vector) => new Point3D(vector.X, vector.Y, vector.Z);

        public static explicit operator Vector3D(Vector3 vector) => new Vector3D(vector.X, vector.Y, vector.Z);

        /// <summary>The direction turned by the matrix's rotation (its translation is left out).</summary>
        public static Vector3 TransformDirection(Vector3 direction, Matrix matrix) => direction.TransformDirection(matrix);

        /// <summary>True when every coordinate differs from the other's by at most the threshold.</summary>
        public bool EqualsThreshold(Vector3 other, double threshold)
        {
            return other != null
                   && System.Math.Abs(this.X - other.X) <= threshold
                   && System.Math.Abs(this.Y - other.Y) <= threshold
                   && System.Math.Abs(this.Z - other.Z) <= threshold;
        }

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

        public static Vector3 Add(Vector3 a, Vector3 b) => a + b;

        public static Vector3 Subtract(Vector3 a, Vector3 b) => a - b;

        public static double Dot(Vector3 a, Vector3 b) => a * b;

        /// <summary>Equal within the host's default tolerance (1e-6).</summary>
        public bool EqualsThreshold(Vector3 other) => this.EqualsThreshold(other, 1e-6);

        /// <summary>The direction turned by the matrix's rotation (its translation is left out).</summary>
        public Vector3 TransformDirection(Matrix matrix)
        {
            return new Vector3(
                matrix.Nx * this.X + matrix.Ox * this.Y + matrix.Ax * this.Z,
                matrix.Ny * this.X + matrix.Oy * this.Y + matrix.Ay * this.Z,
                matrix.Nz * this.X + matrix.Oz * this.Y + matrix.Az * this.Z);
        }

        public static Vector3 Multiply(Vector3 v, double factor) => v * factor;

        public static Vector3 Divide(Vector3 v, double divisor) => v / divisor;

        /// <summary>The component 0 (X), 1 (Y), 2 (Z) or 3 (W).</summary>
        public double this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return this.X;
                    case 1: return this.Y;
                    case 2: return this.Z;
                    case 3: return this.W;
                    default: throw new ArgumentOutOfRangeException(nameof(index));
                }
            }

            set
            {
                switch (index)
                {
                    case 0: this.X = value; break;
                    case 1: this.Y = value; break;
                    case 2: this.Z = value; break;
                    case 3: this.W = value; break;
                    default: throw new ArgumentOutOfRangeException(nameof(index));
                }
            }
        }
    }
}
