/*
 * Result of ITransformations.TransformForward: a frame plus an integer status.
 */
using BelneVel.KernelSystemWrapper.Math;
namespace BelneVel.KernelSystemWrapper.Trafo
{
	public interface IForwardResult
	{
		int Status { get; }
		IFrame Position { get; }
	}
}
