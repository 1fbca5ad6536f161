using System;

namespace BelneVel.KernelSystemWrapper.Math
{
	/// <summary>
    /// TCP orientations in Euler angles (Z-Y-X notation)
	/// </summary>
    public interface IEulerZYX
	{
        /// <summary>
        /// Angles in Z-Y-X order: A about Z, B about Y, C about X.
        /// </summary>
        double A { get; }
        double B { get; }
        double C { get; }
	}
}
