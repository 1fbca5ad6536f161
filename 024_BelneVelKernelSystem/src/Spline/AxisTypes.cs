/*
 * Axis kinds with explicit values 0 to 4; unlike AxisEnum these are not flags.
 */
namespace BelneVel.KernelSystem.Spline
{
  public enum AxisTypes { Linear = 0, Spindel = 1, Rotary = 2, Ending = 3, Endless = 4 }
}
