// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    /// <summary>Homogeneous 4x4 transformation, row-major; P is the translation column.</summary>
    public partial class Matrix
    {
        private readonly double[] m;

        public Matrix(double[] values) => m = values;

        /// <summary>A frame from its axis vectors (columns N, O, A) and position P.</summary>
        public Matrix(Vector3 n, Vector3 o, Vector3 a, Vector3 p)
        {
            m = new double[]
            {
                n.X, o.X, a.X, p.X,
                n.Y, o.Y, a.Y, p.Y,
                n.Z, o.Z, a.Z, p.Z,
                0, 0, 0, 1
            };
        }

        /// <summary>The all-zero matrix.</summary>
        public static Matrix Zero => new Matrix(new double[16]);

        public double Nx => m[0];
        public double Ny => m[4];
        public double Nz => m[8];
        public double Ox => m[1];
        public double Oy => m[5];
        public double Oz => m[9];
        public double Ax => m[2];
        public double Ay => m[6];
        public double Az => m[10];

        public Vector3 GetN() => new Vector3(Nx, Ny, Nz);
        public Vector3 GetO() => new Vector3(Ox, Oy, Oz);
        public Vector3 GetA() => new Vector3(Ax, Ay, Az);
        public Vector3 GetP() => new Vector3(Px, Py, Pz);

        /// <summary>
        /// The orientation as W, P, R angles in degrees: rotations about the fixed X, Y and Z axes,
        /// applied in that order (rotation = Rz(R) * Ry(P) * Rx(W)).
        /// </summary>
        public Vector3 GetWPR()
        {
            double p = System.Math.Asin(System.Math.Max(-1, System.Math.Min(1, -m[8])));
            double w, r;
            if (System.Math.Abs(System.Math.Cos(p)) > 1e-9)
            {
                w = System.Math.Atan2(m[9], m[10]);
                r = System.Math.Atan2(m[4], m[0]);
            }
            else
            {
                w = 0;
                r = System.Math.Atan2(-m[1], m[5]);
            }

            return new Vector3(Deg(w), Deg(p), Deg(r));
        }

        /// <summary>Sets the orientation from W, P, R angles in degrees (see <see cref="GetWPR"/>); the position stays.</summary>
        public void SetWPR(Vector3 wpr)
        {
            double w = Rad(wpr.X), p = Rad(wpr.Y), r = Rad(wpr.Z);
            double cw = System.Math.Cos(w), sw = System.Math.Sin(w);
            double cp = System.Math.Cos(p), sp = System.Math.Sin(p);
            double cr = System.Math.Cos(r), sr = System.Math.Sin(r);
            m[0] = cr * cp; m[1] = cr * sp * sw - sr * cw; m[2] = cr * sp * cw + sr * sw;
            m[4] = sr * cp; m[5] = sr * sp * sw + cr * cw; m[6] = sr * sp * cw - cr * sw;
            m[8] = -sp;     m[9] = cp * sw;                m[10] = cp * cw;
        }

        private static double Deg(double radians) => radians * 180.0 / System.Math.PI;

        private static double Rad(double degrees) => degrees * System.Math.PI / 180.0;

        public double Px { get => m[3]; set => m[3] = value; }
        public double Py { get => m[7]; set => m[7] = value; }
        public double Pz => m[11];

        public static Matrix operator *(Matrix a, Matrix b)
        {
            var r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    for (int k = 0; k < 4; k++)
                        r[i * 4 + j] += a.m[i * 4 + k] * b.m[k * 4 + j];
            return new Matrix(r);
        }

        /// <summary>The identity matrix.</summary>
        public Matrix()
            : this(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 })
        {
        }

        public static Matrix Identity => new Matrix();

        /// <summary>Whether every element differs from the other matrix by at most the threshold.</summary>
        public bool EqualsThreshold(Matrix other, double threshold)
        {
            if (other == null)
            {
                return false;
            }

            for (int i = 0; i < 16; i++)
            {
                if (Math.Abs(this.m[i] - other.m[i]) > threshold)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>The inverse frame (rotation transposed, position turned back); this matrix stays.</summary>
        public Matrix Inverse()
        {
            double[] r = this.m;
            var inverse = new double[16];
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    inverse[i * 4 + j] = r[j * 4 + i];
                }

                inverse[i * 4 + 3] = -(r[0 * 4 + i] * r[3] + r[1 * 4 + i] * r[7] + r[2 * 4 + i] * r[11]);
            }

            inverse[15] = 1;
            return new Matrix(inverse);
        }

        /// <summary>Makes the rotation orthonormal again (A from N and O, O from A and N).</summary>
        public void Uniform()
        {
            Vector3 n = this.GetN();
            n.Normalize();
            Vector3 a = Vector3.Cross(n, this.GetO());
            a.Normalize();
            Vector3 o = Vector3.Cross(a, n);
            this.SetAxes(n, o, a);
        }

        public void SetP(Vector3 p)
        {
            this.m[3] = p.X;
            this.m[7] = p.Y;
            this.m[11] = p.Z;
        }

        /// <summary>Moves the position along the frame's own axes.</summary>
        public void TranslateRelative(double x, double y, double z)
        {
            this.m[3] += this.m[0] * x + this.m[1] * y + this.m[2] * z;
            this.m[7] += this.m[4] * x + this.m[5] * y + this.m[6] * z;
            this.m[11] += this.m[8] * x + this.m[9] * y + this.m[10] * z;
        }

        /// <summary>The orientation as a unit quaternion (X, Y, Z and the scalar part W).</summary>
        public Vector3 GetQuaternion()
        {
            double trace = this.m[0] + this.m[5] + this.m[10];
            double w, x, y, z;
            if (trace > 0)
            {
                double s = Math.Sqrt(trace + 1.0) * 2;
                w = 0.25 * s;
                x = (this.m[9] - this.m[6]) / s;
                y = (this.m[2] - this.m[8]) / s;
                z = (this.m[4] - this.m[1]) / s;
            }
            else if (this.m[0] > this.m[5] && this.m[0] > this.m[10])
            {
                double s = Math.Sqrt(1.0 + this.m[0] - this.m[5] - this.m[10]) * 2;
                w = (this.m[9] - this.m[6]) / s;
                x = 0.25 * s;
                y = (this.m[1] + this.m[4]) / s;
                z = (this.m[2] + this.m[8]) / s;
            }
            else if (this.m[5] > this.m[10])
            {
                double s = Math.Sqrt(1.0 + this.m[5] - this.m[0] - this.m[10]) * 2;
                w = (this.m[2] - this.m[8]) / s;
                x = (this.m[1] + this.m[4]) / s;
                y = 0.25 * s;
                z = (this.m[6] + this.m[9]) / s;
            }
            else
            {
                double s = Math.Sqrt(1.0 + this.m[10] - this.m[0] - this.m[5]) * 2;
                w = (this.m[4] - this.m[1]) / s;
                x = (this.m[2] + this.m[8]) / s;
                y = (this.m[6] + this.m[9]) / s;
                z = 0.25 * s;
            }

            return new Vector3(x, y, z, w);
        }

        /// <summary>Sets the orientation from a unit quaternion (see <see cref="GetQuaternion"/>); the position stays.</summary>
        public void SetQuaternion(Vector3 q)
        {
            double x = q.X, y = q.Y, z = q.Z, w = q.W;
            this.m[0] = 1 - 2 * (y * y + z * z); this.m[1] = 2 * (x * y - z * w); this.m[2] = 2 * (x * z + y * w);
            this.m[4] = 2 * (x * y + z * w); this.m[5] = 1 - 2 * (x * x + z * z); this.m[6] = 2 * (y * z - x * w);
            this.m[8] = 2 * (x * z - y * w); this.m[9] = 2 * (y * z + x * w); this.m[10] = 1 - 2 * (x * x + y * y);
        }

        private void SetAxes(Vector3 n, Vector3 o, Vector3 a)
        {
            this.m[0] = n.X; this.m[4] = n.Y; this.m[8] = n.Z;
            this.m[1] = o.X; this.m[5] = o.Y; this.m[9] = o.Z;
            this.m[2] = a.X; this.m[6] = a.Y; this.m[10] = a.Z;
        }
    }
}
