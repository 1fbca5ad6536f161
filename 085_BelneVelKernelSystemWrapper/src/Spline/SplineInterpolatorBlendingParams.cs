/*
 * Pins three doubles at byte offsets 0, 8 and 16, which makes 24 bytes in all.
 */
using System.Runtime.InteropServices;

namespace BelneVel.KernelSystemWrapper.Spline
{
	[StructLayout(LayoutKind.Explicit)]
	public struct SplineInterpolatorBlendingParams
	{
		[FieldOffset(0)]
		public double CDis;

		[FieldOffset(8)]
		public double COri;

		[FieldOffset(16)]
		public double CPtp;
	}
}
