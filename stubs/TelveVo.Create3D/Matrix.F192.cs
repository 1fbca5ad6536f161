// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial class Matrix
    {
        /// <summary>The matrix itself (the host's matrix is a value type, read through nullable values).</summary>
        public Matrix Value => this;

        /// <summary>Rotates the frame about the point by the quaternion (scalar part in X, axis part in Y, Z, W).</summary>
        public void RotateAt(Vector3 quaternion, Vector3 center)
        {
            double w = quaternion.X, x = quaternion.Y, y = quaternion.Z, z = quaternion.W;
            var rotation = new Matrix(new[]
            {
                1 - 2 * (y * y + z * z), 2 * (x * y - w * z), 2 * (x * z + w * y), 0,
                2 * (x * y + w * z), 1 - 2 * (x * x + z * z), 2 * (y * z - w * x), 0,
                2 * (x * z - w * y), 2 * (y * z + w * x), 1 - 2 * (x * x + y * y), 0,
                0, 0, 0, 1,
            });
            this.Assign(Translation(center) * rotation * Translation(new Vector3(-center.X, -center.Y, -center.Z)) * this);
        }

        /// <summary>Rotates the frame about its own X axis.</summary>
        public void RotateAroundX(double degrees) => this.Assign(this * AxisRotation(0, degrees));

        /// <summary>Rotates the frame about its own Y axis.</summary>
        public void RotateAroundY(double degrees) => this.Assign(this * AxisRotation(1, degrees));

        private static Matrix Translation(Vector3 p)
        {
            var t = new Matrix();
            t.SetP(p);
            return t;
        }

        private static Matrix AxisRotation(int axis, double degrees)
        {
            double r = degrees * Math.PI / 180.0, c = Math.Cos(r), s = Math.Sin(r);
            switch (axis)
            {
                case 0:
                    return new Matrix(new double[] { 1, 0, 0, 0, 0, c, -s, 0, 0, s, c, 0, 0, 0, 0, 1 });
                default:
                    return new Matrix(new double[] { c, 0, s, 0, 0, 1, 0, 0, -s, 0, c, 0, 0, 0, 0, 1 });
            }
        }

        private void Assign(Matrix other) => Array.Copy(other.m, this.m, 16);
    }
}
