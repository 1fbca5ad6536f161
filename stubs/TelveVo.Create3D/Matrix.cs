// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
namespace TelveVo.Create3D
{
    /// <summary>Homogeneous 4x4 transformation, row-major; P is the translation column.</summary>
    public class Matrix
    {
        private readonly double[] m;

        public Matrix(double[] values) => m = values;

        public double Px => m[3];
        public double Py => m[7];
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
