/*
 * Numbering starts at 1, and the later members follow as 2 and 3.
 */
namespace BelneVel.KernelSystemWrapper.Spline
{
	public enum SplineTargetPointBehaviour
	{
		TARGET_PT_INVALID = 1,
		TARGET_PT_INTERPOLATE,
		TARGET_PT_EXTRAPOLATE
	}
}
