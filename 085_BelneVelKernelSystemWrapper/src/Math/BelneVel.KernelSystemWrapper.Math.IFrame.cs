/*
 * Pose made of a position and an orientation; Invert returns nothing, while Multiply returns a
 * frame.
 */
using System;

namespace BelneVel.KernelSystemWrapper.Math
{
    public interface IFrame
	{
        void Invert();
        IFrame Multiply(IFrame frame);

        IVector3 Pos { get; }
        IOrientation Ori { get; }
	}
}
