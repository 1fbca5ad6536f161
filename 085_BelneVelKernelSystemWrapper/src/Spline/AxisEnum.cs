/*
 * Flag values for up to six axes; combine them with bitwise OR.
 */
using System;
namespace BelneVel.KernelSystemWrapper.Spline
{
	[Flags]
	public enum AxisEnum
	{
		None = 0,
		Axis1 = 1,
		Axis2 = 2,
		Axis3 = 4,
		Axis4 = 8,
		Axis5 = 0x10,
		Axis6 = 0x20,
	}
}
