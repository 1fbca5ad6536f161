/*
 * Read-only A, B, C triple, created by the kernel system from three angles or empty.
 */
namespace BelneVel.KernelSystem.Math
{
  public interface IEulerZYX
  {
    double A { get; }
    double B { get; }
    double C { get; }
  }
}
