// Stand-in for HelixToolkit.Wpf (its WPF package is not served here): only the members this code calls.
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    /// <summary>Matrix helpers.</summary>
    public static class Matrix3DExtensions
    {
        /// <summary>The inverse of the matrix (the matrix itself stays; a singular matrix comes back unchanged).</summary>
        public static Matrix3D Inverse(this Matrix3D matrix)
        {
            if (!matrix.HasInverse)
            {
                return matrix;
            }

            Matrix3D inverse = matrix;
            inverse.Invert();
            return inverse;
        }
    }
}
