/*
 * Numbering starts at 1, so zero is not a defined member.
 */
namespace BelneVel.KernelSystemWrapper.Spline
{
	public enum SplineAuxPointBehaviour
	{
		AUX_PT_INVALID = 1,
		AUX_PT_CONSIDER = 2,
		AUX_PT_IGNORE = 3,
		AUX_PT_INTERPOLATE = 4
	}
}
