// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    public partial class Matrix
    {

        /// <summary>Moves the frame along the world axes.</summary>
        public void TranslateAbs(Vector3 translation)
        {
            m[3] += translation.X;
            m[7] += translation.Y;
            m[11] += translation.Z;
        }

        /// <summary>Rotates the frame about the world X axis (degrees).</summary>
        public void RotateAbsX(double degrees) => this.RotateAbs(0, degrees);

        /// <summary>Rotates the frame about the world Y axis (degrees).</summary>
        public void RotateAbsY(double degrees) => this.RotateAbs(1, degrees);

        /// <summary>Rotates the frame about the world Z axis (degrees).</summary>
        public void RotateAbsZ(double degrees) => this.RotateAbs(2, degrees);

        /// <summary>The point transformed by the matrix.</summary>
        public static Vector3 Transform(Matrix matrix, Vector3 point)
        {
            var a = matrix.m;
            return new Vector3(
                a[0] * point.X + a[1] * point.Y + a[2] * point.Z + a[3],
                a[4] * point.X + a[5] * point.Y + a[6] * point.Z + a[7],
                a[8] * point.X + a[9] * point.Y + a[10] * point.Z + a[11]);
        }

        private void RotateAbs(int axis, double degrees)
        {
            double c = System.Math.Cos(Rad(degrees)), s = System.Math.Sin(Rad(degrees));
            var rot = new Matrix();
            int a = (axis + 1) % 3, b = (axis + 2) % 3;
            rot.m[a * 4 + a] = c;
            rot.m[a * 4 + b] = -s;
            rot.m[b * 4 + a] = s;
            rot.m[b * 4 + b] = c;
            var r = rot * this;
            System.Array.Copy(r.m, m, 16);
        }
    }
}
