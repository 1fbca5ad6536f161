// Stand-in for the 3D host application API (the host program is not available here): only the members this code calls.
using System.Windows.Media.Media3D;

namespace TelveVo.Create3D
{
    public partial class Matrix
    {
        /// <summary>The frame as a WPF matrix (WPF's rows are this matrix's N, O, A columns; the offset is P).</summary>
        public static Matrix3D ToMedia3D(Matrix matrix)
        {
            double[] r = matrix.m;
            return new Matrix3D(
                r[0], r[4], r[8], 0,
                r[1], r[5], r[9], 0,
                r[2], r[6], r[10], 0,
                r[3], r[7], r[11], 1);
        }
    }
}
