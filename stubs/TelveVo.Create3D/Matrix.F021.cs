// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System;

namespace TelveVo.Create3D
{
    public partial class Matrix
    {
        /// <summary>Rotates the frame about its own Z axis.</summary>
        public void RotateAroundZ(double degrees)
        {
            double r = degrees * Math.PI / 180.0, c = Math.Cos(r), s = Math.Sin(r);
            var result = this * new Matrix(new double[] { c, -s, 0, 0, s, c, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });
            Array.Copy(result.m, this.m, 16);
        }

        /// <summary>Moves the position along the frame's own axes by the vector.</summary>
        public void TranslateRelative(Vector3 offset) => this.TranslateRelative(offset.X, offset.Y, offset.Z);

        /// <summary>Equal within the host's default tolerance.</summary>
        public bool EqualsThreshold(Matrix other) => this.EqualsThreshold(other, 1e-6);
    }
}
