/*
 * Flag set of six axes with one bit each; for example, Axis1 | Axis3 equals 5.
 */
using System;

namespace BelneVel.KernelSystem.Spline
{
  [Flags]
  public enum AxisEnum { None = 0, Axis1 = 1, Axis2 = 2,Axis3 = 4,Axis4 = 8,Axis5 = 16,Axis6 = 32 }
}
