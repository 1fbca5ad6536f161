/*
 * Segment kinds passed to ISplineInterpolator.AddSegment, with values 0 to 3.
 */
namespace BelneVel.KernelSystemWrapper.Spline
{
	public enum SegmentType
	{
		Spl,
		SLin,
		SCirc,
		SPtp
	}
}
