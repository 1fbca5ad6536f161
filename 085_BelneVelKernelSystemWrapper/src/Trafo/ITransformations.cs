/*
 * Converts axis values to a frame and back, relative to a base frame and a tool; the backward call
 * also takes a status.
 */
using BelneVel.KernelSystemWrapper.Math;

namespace BelneVel.KernelSystemWrapper.Trafo
{
	public interface ITransformations
	{
		IForwardResult TransformForward(double[] axes, IFrame baseFrame, IFrame tool);
		double[] TransformBackward(IFrame position, double[] extAxes, int status, IFrame baseFrame, IFrame tool);
	}
}
