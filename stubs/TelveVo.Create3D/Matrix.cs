// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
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
    }
}
