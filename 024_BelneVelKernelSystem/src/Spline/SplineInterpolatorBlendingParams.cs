using System.Runtime.InteropServices;

namespace BelneVel.KernelSystem.Spline
{
    /// <summary>
    /// Parameters for blending two splines.
    /// </summary>
    [StructLayout( LayoutKind.Explicit )]
    public struct SplineInterpolatorBlendingParams
    {
        /// <summary>
        /// Blend distance
        /// </summary>
        [FieldOffset( 0 )]
        public double CDis;
        /// <summary>
        /// Blend orientation
        /// </summary>
        [FieldOffset( 8 )]
        public double COri;
        /// <summary>
        /// Blend joint angle
        /// </summary>
        [FieldOffset( 16 )]
        public double CPtp;
    }
}
