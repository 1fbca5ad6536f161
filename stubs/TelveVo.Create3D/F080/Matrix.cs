// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial class Matrix
    {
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
