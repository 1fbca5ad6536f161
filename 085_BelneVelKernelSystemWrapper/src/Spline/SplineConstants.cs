/*
 * Axis count limits; the total of 12 is six plus six.
 */
namespace BelneVel.KernelSystemWrapper.Spline
{
	public static class SplineConstants
	{
		public const int SPL_MAX_ROB_ACHS = 6;

		public const int SPL_MAX_EXT_ACHS = 6;

		public const int SPL_MAX_ACHS = 12;
	}
}
