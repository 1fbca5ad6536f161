/*
 * Orientation read by two indices; Invert returns nothing, while MultiplyInverseOf returns an
 * orientation.
 */
using System;

namespace BelneVel.KernelSystemWrapper.Math
{
    public interface IOrientation
	{
        void Invert();

        IOrientation MultiplyInverseOf(IOrientation ori);

        double this[int index1, int index2] { get; }
	}
}
