/*
 * Lists the kinds an axis can have; values run from 0 to 5.
 */
namespace BelneVel.KernelSystemWrapper.Spline
{
	public enum AxisTypes
	{
		Linear,
		Spindel,
		Rotary,
		Ending,
		Endless,
		SCARA
	}
}
